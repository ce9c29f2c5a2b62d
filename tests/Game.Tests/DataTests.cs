// The table store and the shipped data: every row loads, and every id the game's code names
// resolves, following the data's own cross references. Tests that change the game's singletons run
// in a fresh load context (Fresh.Run).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DBC;
using DBSystem;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the shipped tables in two passes. The first checks row counts and a few known rows. The
/// second gathers ids from new-game info, levels, waves, boss AIs, monsters and skills, and checks
/// that each one resolves.
/// </summary>
public class DataTests
{
    /// <summary>
    /// Looks up a table by casting its DataBaseStruct value to the int key that the store takes.
    /// </summary>
    static COMMON_DBC Table(DataBaseStruct table)
    {
        return CDataBaseSystem.Instance.GetDataBase((int)table);
    }

    /// <summary>
    /// Both tests call this first, so every table is filled before any lookup.
    /// </summary>
    static void LoadShipped()
    {
        CDataBaseSystem.Instance.Initial(DBStruct.s_dbToLoad, DBStruct.GetResources);
    }

    /// <summary>
    /// A key counts as localized when Get returns something other than the key itself, so a missing
    /// entry shows up as its own key.
    /// </summary>
    static bool Localized(string key)
    {
        return Localization.instance.Get(key) != key;
    }

    [Fact]
    public void ShippedTablesLoadEveryRow()
    {
        LoadShipped();
        foreach (_DATABASE_DEFINE define in DBStruct.s_dbToLoad)
        {
            // Counts the non-blank lines of the table's text. The store must hold exactly one row
            // per such line, so a line that adds no row, or two lines with the same key, would
            // make the counts differ.
            int rows = DBStruct.GetResources(define.FileName).Split('\n').Count(l => l.Trim().Length > 0);
            Assert.True(rows > 0, define.FileName);
            Assert.Equal(rows, CDataBaseSystem.Instance.GetDataBase(define.StructEnum).Dicts.Count);
        }

        DBC_WEAPON sword = Table(DataBaseStruct._DBC_WEAPON).Search_Index_EQU<DBC_WEAPON>(0);
        Assert.Equal(new[] { 0, -1, -1, -1 }, sword.stoneIds);
        // Keyed by the first field: level in the level table, PlayerType in the attribute table.
        DBC_PlayerLevelConfig top = Table(DataBaseStruct._DBC_PlayerLevelConfig).Search_Index_EQU<DBC_PlayerLevelConfig>(9);
        Assert.Equal(9, top.level);
        Assert.Equal(3, top.HP.Length);
        Assert.Equal(4.5f, Table(DataBaseStruct._DBC_PLAYER_ATTRIBUTE_CONFIG).Search_Index_EQU<DBC_PLAYER_ATTRIBUTE_CONFIG>(2).moveSpeed);
        // A missing key gives null rather than throwing, and the later null checks rely on this.
        Assert.Null(Table(DataBaseStruct._DBC_WEAPON).Search_Index_EQU<DBC_WEAPON>(99));
    }

    [Fact]
    public void EveryIdTheGameNamesResolves()
    {
        // Runs in a fresh load context because the walk sets LevelManager's difficulty and creates
        // a Main object with VersionControl.
        Fresh.Run(WalkIds);
    }

    static void WalkIds()
    {
        LoadShipped();
        COMMON_DBC skills = Table(DataBaseStruct._DBC_SKILL_CFG);
        COMMON_DBC monsters = Table(DataBaseStruct._DBC_MONSTER_CFG);
        // These are the seed lists of ids the game's code names. The walk appends the ids it finds
        // in the data, then resolves every entry.
        List<int> skillIds = new List<int> { 300, 301, 302, 303, 1000 };
        List<int> monsterIds = new List<int> { 0, 4 };
        List<int> buffIds = new List<int> { 11, 12, 13, 15, 20, 25, 30, 35, 113, 200, 201, 202, 300 };

        // A new game's hero skills; the role window raises each non-common one to levels 2 and 3.
        new GameObject("Main").AddComponent<VersionControl>();
        GameBaseInfo info = new GameBaseInfo();
        info.StartNewGame();
        Assert.Equal(0, info.levelsEnable[1]);
        // Each GameBaseInfo property whose name holds "_Skill_" is a starting skill id. Its levels
        // sit at consecutive ids, so id 10 at levels 1 to 3 means rows 10, 11 and 12.
        foreach (PropertyInfo p in typeof(GameBaseInfo).GetProperties().Where(p => p.Name.Contains("_Skill_")))
        {
            int id = (int)p.GetValue(info);
            int levels = p.Name.Contains("Common") ? 1 : 3;
            for (int i = 0; i < levels; i++)
            {
                Assert.Equal(i + 1, skills.Search_Index_EQU<DBC_SKILL_CFG>(id + i).level);
                skillIds.Add(id + i);
            }
            // For a non-common skill the row at id + 3 must be empty, so the level chain stops at
            // 3.
            Assert.True(levels == 1 || skills.Dicts[id + 3] == null, p.Name);
        }

        HashSet<int> aiIndexes = new HashSet<int>();
        foreach (DBC_LEVEL_LIST level in Table(DataBaseStruct._DBC_LEVEL_LIST).Dicts.Values)
        {
            Assert.True(Localized(level.dicSceneName) && Localized(level.dicSceneDesc) && Localized(level.scenePic));
            DBC_SCENE_CONFIG scene = Table(DataBaseStruct._DBC_SCENE_CONFIG).Search_Index_EQU<DBC_SCENE_CONFIG>(level.sceneId);
            Assert.Equal(8, scene.getAllBornPos().Count);
            buffIds.Add(scene.dropBufIndex);
            // A level's waves are the rows that match both its scene id and its difficulty.
            List<DBC_LEVEL_CFG> waves = Table(DataBaseStruct._DBC_LEVEL_CFG).Dicts.Values.Cast<DBC_LEVEL_CFG>()
                .Where(w => w.levelId == level.sceneId && w.hardType == level.sceneHard).ToList();
            Assert.Contains(waves, w => w.waveId == 0);
            foreach (DBC_LEVEL_CFG wave in waves)
            {
                // Each wave's enemy must already exist here, because its aiIndex is read without a
                // null check.
                aiIndexes.Add(monsters.Search_Index_EQU<DBC_MONSTER_CFG>(wave.enemyId).aiIndex);
            }
            monsterIds.AddRange(waves.Select(w => w.enemyId));

            // The bosses' AIs look up their skills and summons by the level's difficulty.
            LevelManager.Instance.CurrentLevelHard = level.sceneHard;
            // New instances are made for each level, so any field they fill from the difficulty
            // just set belongs to this level.
            AIBase[] ais = { new AISuicide(), new AIBossSiZu(), new AIBossKuLouLong(), new AIZhiZhu(), new AIDuYan(), new AIBossSuicide() };
            foreach (AIBase ai in ais)
            {
                foreach (FieldInfo f in ai.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic))
                {
                    // Every non-public DBC_SKILL_CFG field except currentSkill must be filled. A
                    // field whose name ends in "uppetId" holds a monster id for a summon.
                    if (f.FieldType == typeof(DBC_SKILL_CFG) && f.Name != "currentSkill")
                    {
                        DBC_SKILL_CFG skill = (DBC_SKILL_CFG)f.GetValue(ai);
                        Assert.True(skill != null, ai + "." + f.Name);
                        skillIds.Add(skill.id);
                    }
                    else if (f.Name.EndsWith("uppetId"))
                    {
                        monsterIds.Add((int)f.GetValue(ai));
                    }
                }
            }
        }
        // The waves' monsters must use exactly AI indexes 0 to 8, with no gap and nothing beyond.
        Assert.Equal(Enumerable.Range(0, 9), aiIndexes.OrderBy(i => i));

        foreach (int id in monsterIds)
        {
            DBC_MONSTER_CFG monster = monsters.Search_Index_EQU<DBC_MONSTER_CFG>(id);
            Assert.True(monster != null, "monster " + id);
            // A slot of -1 holds no skill and is skipped.
            skillIds.AddRange(new[] { monster.skill1, monster.skill2, monster.skillSpecial }.Where(s => s != -1));
        }
        foreach (int id in skillIds)
        {
            DBC_SKILL_CFG skill = skills.Search_Index_EQU<DBC_SKILL_CFG>(id);
            Assert.True(skill != null, "skill " + id);
            // A particleId of -1 means no particle. Any other value must resolve through
            // GetParticle.
            Assert.True(skill.particleId == -1 || skill.GetParticle() != null, "particle of skill " + id);
            // Only non-negative buff indexes are kept.
            buffIds.AddRange(new[] { skill.selfBufferIndex, skill.buffIndex }.Where(b => b >= 0));
        }
        foreach (int id in buffIds)
        {
            DBC_BUFF_CFG buff = Table(DataBaseStruct._DBC_BUFF_CFG).Search_Index_EQU<DBC_BUFF_CFG>(id);
            Assert.True(buff != null && Localized(buff.buffName), "buff " + id);
        }

        // New game and purchases equip by type (0 warrior, 1 wizard, 2 summoner); drops take 0..max-1.
        COMMON_DBC weapons = Table(DataBaseStruct._DBC_WEAPON);
        foreach (int id in new[] { 0, 1, 2, 100, 101, 102 })
        {
            DBC_WEAPON weapon = weapons.Search_Index_EQU<DBC_WEAPON>(id);
            // id % 100 must equal the weapon type, so both 101 and 1 are type 1, the wizard.
            Assert.Equal(id % 100, weapon.type);
            Assert.True(Localized(weapon.name), weapon.name);
        }
        // The drop count is read from the localization table as text. Every weapon id from 0 to
        // that count minus one must exist.
        int drops = Convert.ToInt32(Localization.instance.Get("BonusWeaponMaxCount"));
        Assert.All(Enumerable.Range(0, drops), id => Assert.NotNull(weapons.Dicts[id]));

        // Player levels 0 to 9 must all be present.
        Assert.All(Enumerable.Range(0, 10), level => Assert.NotNull(Table(DataBaseStruct._DBC_PlayerLevelConfig).Dicts[level]));
        Assert.NotNull(Table(DataBaseStruct._DBC_CAMERA_CFG).Dicts[0]);
        COMMON_DBC preload = Table(DataBaseStruct._DBC_PRELOAD);
        // Preload rows must be keyed 0 to count - 1, so a gap or an out-of-range key leaves some
        // id in that range empty.
        Assert.All(Enumerable.Range(0, preload.Dicts.Count), id => Assert.NotNull(preload.Dicts[id]));
        int tips = Convert.ToInt32(Localization.instance.Get("Tips_Count"));
        // Tip keys use two-digit numbers, so a count of 8 checks Tips_00 through Tips_07.
        Assert.All(Enumerable.Range(0, tips), i => Assert.True(Localized("Tips_" + i.ToString("D2"))));
    }
}
