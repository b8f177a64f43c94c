// Stand-in for the DIGI scale (a device): a TCP server on 127.0.0.1 that keeps each file's records by
// code in memory for as long as it runs, and answers the Digi.Tws clients' reads, writes, deletes of one
// record and clears of a file (wire format: Digi.Tws.Protocol). It refuses a record written with a code
// below 1. Start it with: mono ScaleStandIn.exe [port], 2247 by default.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Digi.Tws.Protocol;

namespace ScaleStandIn
{
    public sealed class Scale : IDisposable
    {
        readonly Dictionary<int, SortedDictionary<int, byte[]>> _files = new Dictionary<int, SortedDictionary<int, byte[]>>();
        readonly TcpListener _listener;

        // Port 0 takes a free port.
        public Scale(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        // The codes that a file holds now.
        public int[] Codes(int fileNumber)
        {
            lock (_files)
                return _files.TryGetValue(fileNumber, out var records) ? records.Keys.ToArray() : new int[0];
        }

        void Listen()
        {
            try
            {
                while (true)
                {
                    var client = _listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new BinaryReader(stream);
                var writer = new BinaryWriter(stream);
                try
                {
                    while (true)
                    {
                        var command = (TwsCommand)reader.ReadByte();
                        int fileNumber = reader.ReadInt32(), code = reader.ReadInt32();
                        var record = reader.ReadBytes(reader.ReadInt32());
                        Answer(writer, command, fileNumber, code, record);
                        writer.Flush();
                    }
                }
                catch (EndOfStreamException) { }
                catch (IOException) { }
            }
        }

        void Answer(BinaryWriter writer, TwsCommand command, int fileNumber, int code, byte[] record)
        {
            lock (_files)
            {
                if (!_files.TryGetValue(fileNumber, out var records))
                    _files[fileNumber] = records = new SortedDictionary<int, byte[]>();
                if (command == TwsCommand.WriteRecord && code < 1)
                {
                    writer.Write(false);
                    writer.Write("Code " + code + " hors plage pour le fichier " + fileNumber);
                    return;
                }
                var answer = command == TwsCommand.ReadFile ? records.ToList() : new List<KeyValuePair<int, byte[]>>();
                if (command == TwsCommand.WriteRecord)
                    records[code] = record;
                else if (command == TwsCommand.DeleteRecord)
                    records.Remove(code);
                else if (command == TwsCommand.DeleteFile)
                    records.Clear();
                writer.Write(true);
                writer.Write(answer.Count);
                foreach (var r in answer)
                {
                    writer.Write(r.Key);
                    writer.Write(r.Value.Length);
                    writer.Write(r.Value);
                }
            }
        }

        public void Dispose() { _listener.Stop(); }

        static void Main(string[] args)
        {
            using (var scale = new Scale(args.Length > 0 ? int.Parse(args[0]) : 2247))
            {
                Console.WriteLine("Balance de test à l'écoute sur 127.0.0.1:{0} (Entrée pour arrêter)", scale.Port);
                if (Console.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
