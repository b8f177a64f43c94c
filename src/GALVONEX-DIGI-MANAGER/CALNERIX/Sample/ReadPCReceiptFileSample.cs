/*
 * Reads SM-5500 ticket lines through DALRAVIA_BalPC and prints each returned string. It lists
 * nothing when the list is empty.
 */
using System;
using System.Collections;
using System.Linq;
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using CALNERIX.Infrastructure;
using DALRAVIA_DLL;
using static System.Linq.Enumerable;

namespace CALNERIX
{
    
    [Sample(6, "Lecture de tickets (SM-5500)")]
    public class ReadPCReceiptFileSample : ISample
    {
        public void Execute(string hostName, int port)
        {
            // The scale type is fixed to SM5500 here, unlike the SM5100-only helpers.
            ArrayList aRet = DALRAVIA_BalPC.Lecture_TicketsLignes(hostName, port, ScaleType.SM5500, false);
            foreach (string sret in aRet)
            {
                Console.WriteLine(" - Ticket {0} ", sret);
            }
        }
    }
}
