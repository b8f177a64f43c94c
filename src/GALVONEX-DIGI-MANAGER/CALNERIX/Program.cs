/*
 * Entry point. It takes the host from the first argument and the port from the second, using
 * built-in defaults when they are missing, then runs chosen samples until the user enters an empty
 * line. Each run is isolated by a catch, so a failing sample only prints its error and the loop
 * carries on.
 */
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using CALNERIX.Infrastructure;
using System;
using System.Net.Sockets;
using System.Web.Script.Serialization;

namespace CALNERIX
{
	internal static class Program
	{
        internal static void Main(string[] args)
        {

            string hostName = args.Length > 0 ? args[0] : "192.168.3.247";
            // int.Parse throws on a non-numeric port argument, and nothing catches it, so the
            // program stops.
            int port = args.Length > 1 ? int.Parse(args[1]) : 2247;

            var sampleManager = new SampleManager();
            SampleDefinition sampleDefinition;
            while (sampleManager.PromptForSample(out sampleDefinition))
            {
                // A null definition means the entry was invalid, so nothing runs but the separator
                // is still printed.
                if (sampleDefinition != null)
                    ExecuteSample(sampleDefinition, hostName, port);

                Console.WriteLine("----------------------------------------------------------------------");
            }

        }

        private static void ExecuteSample(SampleDefinition sampleDefinition, string hostName, int port)
        {
            // Any exception from the sample is reduced to its message, and the early return skips
            // the success line.
            try
            {
                sampleDefinition.CreateAndExecuteSample(hostName, port);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Une erreur est survenue lors de l'exemple : {0}", ex.Message);
                return;
            }

            Console.WriteLine("L'exemple s'est exécuté avec succès.");
        }

     }
}
