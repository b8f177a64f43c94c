// Replacement for the clients of the Digi.Tws client library (no registry serves it): each call is sent
// to the scale over the stream, and a refusal from the scale comes back as a TwsException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using Digi.Tws.Protocol;

namespace Digi.Tws
{
    public enum ScaleType { SM120, SM5100, Sm5100, Sm5, Ms5, SM5500, PC_N4, NTEP_862, LP_SC3 }

    public class TwsException : Exception
    {
        public TwsException(string message) : base(message) { }
    }

    public class TwsClient : IDisposable
    {
        readonly TwsConnection _connection;
        readonly TwsMetadataManager _metadataManager;

        public TwsClient(Stream stream, TwsMetadataManager metadataManager, ScaleType scaleType)
        {
            _connection = new TwsConnection(stream);
            _metadataManager = metadataManager;
            ScaleType = scaleType;
        }

        public ScaleType ScaleType { get; }

        public IEnumerable<T> ReadFile<T>() where T : TwsCodedEntity, new()
        {
            return _connection.Send(TwsCommand.ReadFile, _metadataManager.GetFileNumber(typeof(T)))
                              .Select(r => TwsRecord.Decode<T>(r.Key, r.Value, _metadataManager)).ToList();
        }

        public void WriteEntity(TwsEntity entity)
        {
            _connection.Send(TwsCommand.WriteRecord, _metadataManager.GetFileNumber(entity.GetType()), entity.GetCode(),
                             TwsRecord.Encode(entity, _metadataManager));
        }

        public void DeleteEntity(TwsEntity entity)
        {
            _connection.Send(TwsCommand.DeleteRecord, _metadataManager.GetFileNumber(entity.GetType()), entity.GetCode());
        }

        public void DeleteFile<T>() where T : TwsEntity
        {
            _connection.Send(TwsCommand.DeleteFile, _metadataManager.GetFileNumber(typeof(T)));
        }

        public void Dispose() { _connection.Dispose(); }
    }

    // The SM-120's client: its records are CSV text, in the file that the metadata names.
    public class TwsBasicClient : IDisposable
    {
        readonly TwsConnection _connection;

        public TwsBasicClient(Stream stream, ScaleType scaleType)
        {
            _connection = new TwsConnection(stream);
            ScaleType = scaleType;
        }

        public ScaleType ScaleType { get; }

        public IEnumerable<TwsEntity> ReadFile(TwsEntityMetadata metadata)
        {
            return _connection.Send(TwsCommand.ReadFile, metadata.FileNumber)
                              .Select(r => new Tws120Entity { Code = r.Key, CsvData = r.Value }).ToList();
        }

        public void WriteEntity(TwsEntity entity, TwsEntityMetadata metadata)
        {
            _connection.Send(TwsCommand.WriteRecord, metadata.FileNumber, entity.GetCode(), ((Tws120Entity)entity).CsvData);
        }

        public void DeleteEntity(TwsEntity entity, TwsEntityMetadata metadata)
        {
            _connection.Send(TwsCommand.DeleteRecord, metadata.FileNumber, entity.GetCode());
        }

        public void DeleteFile(TwsEntityMetadata metadata)
        {
            _connection.Send(TwsCommand.DeleteFile, metadata.FileNumber);
        }

        public void Dispose() { _connection.Dispose(); }
    }

    public static class TwsExtensions
    {
        // The text as the scale shows it: each of its lines led by its character size, the lines
        // parted by a carriage return, the whole cut at maxSize.
        public static string CreateTwsMultiLineText(this string text, int charSize, int maxSize)
        {
            var lines = text.Replace("\r\n", "\n").Split('\n').Select(line => (char)charSize + line);
            var multiLineText = string.Join("\r", lines);
            return multiLineText.Length > maxSize ? multiLineText.Substring(0, maxSize) : multiLineText;
        }
    }
}
