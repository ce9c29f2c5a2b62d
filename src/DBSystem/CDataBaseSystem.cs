/*
 * The table store. Initial loads each table that DBStruct.s_dbToLoad declares: the text of its file
 * holds one row per line, such as {id:0,levelId:20001,hardType:0}, with a trailing comma allowed
 * and blank lines skipped. Each row is read into an instance of the table's record class and kept
 * under the value of that class's first field (id, or level, PlayerType, animID).
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DBC;
using DBSystem;
using Newtonsoft.Json;

namespace DBSystem
{
    public class CDataBaseSystem
    {
        static readonly CDataBaseSystem instance = new CDataBaseSystem();
        public static CDataBaseSystem Instance
        {
            get { return instance; }
        }

        Dictionary<int, COMMON_DBC> allDataBase = new Dictionary<int, COMMON_DBC>();

        /// <summary>
        /// Loads every table in defines, reading each file's text through loadText (which gets
        /// FileName, e.g. "Config/LevelConfig").
        /// </summary>
        public void Initial(_DATABASE_DEFINE[] defines, Func<string, string> loadText)
        {
            foreach (_DATABASE_DEFINE define in defines)
            {
                allDataBase[define.StructEnum] = COMMON_DBC.Load(define, loadText(define.FileName));
            }
        }

        /// <summary>
        /// The table loaded under this DataBaseStruct value, or null when none was.
        /// </summary>
        public COMMON_DBC GetDataBase(int id)
        {
            COMMON_DBC dataBase;
            allDataBase.TryGetValue(id, out dataBase);
            return dataBase;
        }
    }
}

namespace DBC
{
    public class COMMON_DBC
    {
        /// <summary>
        /// The rows by key; Values runs in key order, and a missing key gives null.
        /// </summary>
        public class RowDictionary
        {
            internal SortedDictionary<int, object> rows = new SortedDictionary<int, object>();

            public int Count
            {
                get { return rows.Count; }
            }

            public IEnumerable<object> Values
            {
                get { return rows.Values; }
            }

            public object this[int key]
            {
                get
                {
                    object row;
                    rows.TryGetValue(key, out row);
                    return row;
                }
            }
        }

        RowDictionary dicts = new RowDictionary();

        public RowDictionary Dicts
        {
            get { return dicts; }
        }

        /// <summary>
        /// The row whose first field equals key, or null when there is none.
        /// </summary>
        public T Search_Index_EQU<T>(int key) where T : class
        {
            return dicts[key] as T;
        }

        internal static COMMON_DBC Load(_DATABASE_DEFINE define, string text)
        {
            COMMON_DBC table = new COMMON_DBC();
            // The key field is the first one declared; metadata tokens follow declaration order.
            FieldInfo keyField = null;
            foreach (FieldInfo field in define.StructType.GetFields())
            {
                if (keyField == null || field.MetadataToken < keyField.MetadataToken)
                {
                    keyField = field;
                }
            }

            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line.EndsWith(","))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                object row = JsonConvert.DeserializeObject(line, define.StructType);
                table.dicts.rows[Convert.ToInt32(keyField.GetValue(row))] = row;
            }
            return table;
        }
    }
}
