/*
 * Reads the SM-120 weighing lines through DALRAVIA_SM120 and prints each returned string on its
 * own console line.
 */
using CALNERIX.Infrastructure;
using DALRAVIA_DLL;
using System;
using System.Collections;
using System.Linq;
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using static System.Linq.Enumerable;

namespace CALNERIX
{
    [Sample(9, "Lecture de pesées (SM-120)")]
    public class Read120WeighingFileSample : ISample
    {

                public void Execute(string hostName, int port)
                {
                    // The ArrayList is iterated as strings, so every element must be a string or
                    // the loop throws an InvalidCastException.
                    ArrayList aRet = DALRAVIA_SM120.Lecture_TicketsLignes(hostName, port, false);
                    foreach (string sret in aRet)
                    {
                        Console.WriteLine(" - Ticket {0} ", sret);
                    }


                }
            
    }



}
