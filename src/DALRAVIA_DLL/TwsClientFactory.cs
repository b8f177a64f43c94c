/*
 * Opens a blocking TCP connection to a scale and wraps its network stream in either a full
 * TwsClient for a given scale type or a basic SM120 client. Progress is written to the console,
 * and each call opens a new connection.
 */
using Digi.Tws;
using Digi.Tws.Metadata;
using System;
using System.Net.Sockets;

namespace DALRAVIA_DLL
{

    public static class TwsClientFactory
    {
        public static TwsClient CreateTwsClient(string hostName, int port, TwsMetadataManager metadataManager, ScaleType scaleType)
        {

            var tcpClient = CreateConnectedTcpClient(hostName, port);
            return new TwsClient(tcpClient.GetStream(), metadataManager, scaleType);
        }

        public static TwsBasicClient CreateSm120Client(string hostName, int port)
        {
            var tcpClient = CreateConnectedTcpClient(hostName, port);
            return new TwsBasicClient(tcpClient.GetStream(), ScaleType.SM120);
        }

        /// <summary>
        /// Connect blocks until the socket connects; a failure surfaces as a SocketException before
        /// any console success message.
        /// </summary>
        private static TcpClient CreateConnectedTcpClient(string hostName, int port)
        {
            Console.WriteLine("Connexion à {0}:{1}...", hostName, port);

            var tcpClient = new TcpClient();
            tcpClient.Connect(hostName, port);
            Console.WriteLine("Connecté.");
            return tcpClient;
        }
    }
}
