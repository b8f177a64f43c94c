/*
 * Reads every weighing record from an SM-5100 scale, prints how many there are, then prints the
 * PLU code, weight, quantity and flags of each record.
 */
using CALNERIX.Infrastructure;
using DALRAVIA_DLL;
using System;
using System.Linq;
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using static System.Linq.Enumerable;

namespace CALNERIX
{
    [Sample(2, "Lecture de pesées (SM-5100)")]
    public class ReadWeighingFileSample : ISample
    {

        public void Execute(string hostName, int port)
        {
            

            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, ScaleType.SM5100))
            {
                // Materialized inside the using block so the read completes before the client is
                // disposed.
                var weighings = client.ReadFile<TwsWeighing>().ToList();
                Console.WriteLine("{0} pesée(s) lue(s)", weighings.Count);

                foreach (var weighing in weighings)
                {
                    // D3 pads the weight to at least three digits, so an integer weight of 45
                    // prints as 045.
                    Console.WriteLine(" - Pesée sur le PLU {0} : {1:D3}g, quantité {2}, flags: {3}",
                                      weighing.PluCode, weighing.Weight, weighing.Quantity, weighing.Flags);
                }

            }
            


        }
    }



}
