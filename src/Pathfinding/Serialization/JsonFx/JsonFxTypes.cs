/*
 * Declares the contracts for JSON input and output: readers chosen by content type, writers chosen
 * by file extension or by accept and content-type headers, a hook for types that read and write
 * themselves, the internal token kinds, and a typed write callback.
 */
using System;
using System.IO;
using System.Text;

namespace Pathfinding.Serialization.JsonFx
{
    public interface IDataReader
    {
        string ContentType
        {
            get;
        }

        object Deserialize(TextReader input, Type data);
    }

    public interface IDataReaderProvider
    {
        IDataReader Find(string contentTypeHeader);
    }

    public interface IDataWriter
    {
        Encoding ContentEncoding
        {
            get;
        }

        string ContentType
        {
            get;
        }

        string FileExtension
        {
            get;
        }

        void Serialize(TextWriter output, object data);
    }

    public interface IDataWriterProvider
    {
        IDataWriter DefaultDataWriter
        {
            get;
        }

        IDataWriter Find(string extension);

        /// <summary>
        /// Picks a writer from request headers rather than from a file extension.
        /// </summary>
        IDataWriter Find(string acceptHeader, string contentTypeHeader);
    }

    public interface IJsonSerializable
    {
        void ReadJson(JsonReader reader);

        void WriteJson(JsonWriter writer);
    }

    /// <summary>
    /// Keeps NaN and both infinities apart from Number, and UnquotedName apart from String.
    /// </summary>
    internal enum JsonToken
    {
        End,
        Undefined,
        Null,
        False,
        True,
        NaN,
        PositiveInfinity,
        NegativeInfinity,
        Number,
        String,
        ArrayStart,
        ArrayEnd,
        ObjectStart,
        ObjectEnd,
        NameDelim,
        ValueDelim,
        UnquotedName,
    }

    /// <summary>
    /// Writes one value of type T through the given writer.
    /// </summary>
    public delegate void WriteDelegate<T>(JsonWriter writer, T value);
}
