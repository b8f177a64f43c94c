// Replacement for the wire code of the Digi.Tws client library (no registry serves it). A request is
// [command byte][file int][code int][record length int][record]; the scale answers [accepted bool], then
// either the refusal's message or [count int] and, for each record, [code int][length int][record].
// A record holds its entity's fields by name, so each model reads the fields it has.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;

namespace Digi.Tws.Protocol
{
    public enum TwsCommand : byte { ReadFile = 1, WriteRecord, DeleteRecord, DeleteFile }

    public static class TwsRecord
    {
        public static readonly Encoding Win1252 = Encoding.GetEncoding(1252);

        static IEnumerable<PropertyInfo> Fields(Type entityType)
        {
            return entityType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                             .Where(p => p.CanWrite && p.Name != nameof(TwsCodedEntity.Code));
        }

        // A field with a fixed size: text cut at that size, bytes padded or cut to it.
        static object Fit(PropertyInfo field, object value, TwsMetadataManager metadataManager)
        {
            int size = metadataManager.GetPropertyMetadata(field).MaxSize;
            if (size == 0)
                return value;
            if (value is string text)
                return text.Length > size ? text.Substring(0, size) : text;
            if (field.PropertyType != typeof(byte[]))
                return value;
            var bytes = new byte[size];
            if (value != null)
                Array.Copy((byte[])value, bytes, Math.Min(size, ((byte[])value).Length));
            return bytes;
        }

        public static byte[] Encode(TwsEntity entity, TwsMetadataManager metadataManager)
        {
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream, Win1252))
                foreach (var field in Fields(entity.GetType()))
                {
                    object value = Fit(field, field.GetValue(entity), metadataManager);
                    if (value == null)
                        continue;
                    writer.Write(field.Name);
                    switch (value)
                    {
                        case string text: writer.Write('s'); writer.Write(text); break;
                        case byte[] bytes: writer.Write('b'); writer.Write(bytes.Length); writer.Write(bytes); break;
                        case DateTime date: writer.Write('d'); writer.Write(date.ToBinary()); break;
                        case TimeSpan time: writer.Write('t'); writer.Write(time.Ticks); break;
                        default: writer.Write('n'); writer.Write(Convert.ToInt64(value)); break;
                    }
                }
            return stream.ToArray();
        }

        public static T Decode<T>(int code, byte[] record, TwsMetadataManager metadataManager) where T : TwsCodedEntity, new()
        {
            var entity = new T { Code = code };
            using (var reader = new BinaryReader(new MemoryStream(record), Win1252))
                while (reader.BaseStream.Position < record.Length)
                {
                    var field = typeof(T).GetProperty(reader.ReadString());
                    object value;
                    switch (reader.ReadChar())
                    {
                        case 's': value = reader.ReadString(); break;
                        case 'b': value = reader.ReadBytes(reader.ReadInt32()); break;
                        case 'd': value = DateTime.FromBinary(reader.ReadInt64()); break;
                        case 't': value = TimeSpan.FromTicks(reader.ReadInt64()); break;
                        default: value = reader.ReadInt64(); break;
                    }
                    if (field == null || !field.CanWrite)
                        continue;
                    if (value is long number)
                        value = field.PropertyType.IsEnum ? Enum.ToObject(field.PropertyType, number) : Convert.ChangeType(number, field.PropertyType);
                    field.SetValue(entity, value);
                }
            foreach (var field in Fields(typeof(T)))
                field.SetValue(entity, Fit(field, field.GetValue(entity), metadataManager));
            return entity;
        }
    }

    // One exchange with the scale on an open stream.
    internal sealed class TwsConnection : IDisposable
    {
        readonly Stream _stream;
        readonly BinaryReader _reader;
        readonly BinaryWriter _writer;

        public TwsConnection(Stream stream)
        {
            _stream = stream;
            _reader = new BinaryReader(stream);
            _writer = new BinaryWriter(stream);
        }

        public List<KeyValuePair<int, byte[]>> Send(TwsCommand command, int fileNumber, int code = 0, byte[] record = null)
        {
            record = record ?? new byte[0];
            _writer.Write((byte)command);
            _writer.Write(fileNumber);
            _writer.Write(code);
            _writer.Write(record.Length);
            _writer.Write(record);
            _writer.Flush();

            if (!_reader.ReadBoolean())
                throw new TwsException(_reader.ReadString());
            var records = new List<KeyValuePair<int, byte[]>>();
            for (int count = _reader.ReadInt32(); count > 0; count--)
                records.Add(new KeyValuePair<int, byte[]>(_reader.ReadInt32(), _reader.ReadBytes(_reader.ReadInt32())));
            return records;
        }

        public void Dispose() { _stream.Dispose(); }
    }
}
