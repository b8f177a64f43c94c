/*
 * Reads every receipt from an SM-5100 scale and prints the count, then the code and flags of each
 * receipt.
 */
using System;
using System.Linq;
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using CALNERIX.Infrastructure;
using DALRAVIA_DLL;
using static System.Linq.Enumerable;

namespace CALNERIX
{
    
    [Sample(5, "Lecture de tickets (SM-5100)")]
    public class ReadReceiptFileSample : ISample
    {
        public void Execute(string hostName, int port)
        {
            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, ScaleType.SM5100))
            {
                // ToList reads the whole file while the client is still open and gives the count
                // before the loop.
                var receipts = client.ReadFile<TwsReceipt>().ToList();
                Console.WriteLine("{0} ticket(s) lu(s)", receipts.Count);

                foreach (var receipt in receipts)
                {
                    Console.WriteLine(" - Ticket {0} : flags: {1}", receipt.Code, receipt.Flags);
                }
            }
        }
    }
}
