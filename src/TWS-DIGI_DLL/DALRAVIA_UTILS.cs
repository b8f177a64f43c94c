/*
 * Helpers that act on the receipt and weighing files of a scale through a TwsClient built by
 * TwsClientFactory for the given host, port and ScaleType. Each call opens its own client inside a
 * using block, so the connection is disposed when the call ends. Most methods report success as
 * the string "1" and turn a TwsException into "Exception : " plus its text. The exception is the
 * reader, which returns an ArrayList and lets errors propagate. A receipt converter flattens a PC
 * receipt into a struct and a pipe-separated string.
 */
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using DALRAVIA_DLL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static TWS.DALRAVIA.DALRAVIA_UTILS;

namespace TWS.DALRAVIA
{
    public class DALRAVIA_UTILS
    {
        public static string modele(ScaleType st)
        {
            try
            {
                switch(st)
                {
                    case ScaleType.Ms5:

                        break;

                    case ScaleType.Sm5:

                        break;
                    case ScaleType.Sm5100:

                        break;
                }
            }
            catch (TwsException ex)
            {
                return "Exception : " + ex.ToString();
            }
            return "1";
        }

        /// <summary>
        /// Flat copy of a PC receipt; tailleID and tailleIDItem are never set by
        /// getStruct_ticketSM_PC and stay 0.
        /// </summary>
        public struct ticketSM_PC
        {
            public int idTicket;
            public string dateTicket;
            public int remiseTicket;
            public int totalTicket;
            public int tailleID;
            public int tailleIDItem;
            public string nomVendeur;
            public string chaineRetour;
        }

        public static ticketSM_PC getStruct_ticketSM_PC(TwsPCReceipt o)
        {
            ticketSM_PC ret = new ticketSM_PC();
            ret.idTicket = o.Code;
            // The date is formatted as eight digits, year then month then day, with no separators.
            ret.dateTicket = o.TotalRealTimeDate.ToString("yyyyMMdd");
            ret.remiseTicket = o.TotalDiscount;
            ret.totalTicket = o.TotalNet;
            ret.nomVendeur = o.TotalClerkName;
            // Field order is date|discount|net|code|clerk; for example a discount of 50, a net of
            // 1250 and a code of 7 give "yyyyMMdd|50|1250|7|" followed by the clerk name. A null
            // name adds nothing after the last pipe.
            ret.chaineRetour = ret.dateTicket + "|" + ret.remiseTicket.ToString() + "|" + ret.totalTicket.ToString() + "|" + ret.idTicket.ToString() + "|" + ret.nomVendeur;

            return ret;
        }

        public static string PeseesEnCours_Purge_BalPC(string hostName, int port, bool isSM5100, ScaleType st)
        {
            try
            {
                using (TwsClient twsClient = DALRAVIA_DLL.TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, st))
                {
                    // Removes the whole PC receipt file first, then the PC weighing file, in one
                    // connection.
                    twsClient.DeleteFile<TwsPCReceipt>();
                    twsClient.DeleteFile<TwsPCWeighing>();
                }
            }
            catch (TwsException ex)
            {
                return "Exception : " + ex.ToString();
            }
            return "1";
        }
        public static string PeseesEnCours_Purge(string hostName, int port, bool isSM5100, ScaleType st)
        {
            try
            {
                using (TwsClient twsClient = DALRAVIA_DLL.TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, st))
                {
                    // Same purge as the PC variant but on the ordinary receipt and weighing files.
                    twsClient.DeleteFile<TwsReceipt>();
                    twsClient.DeleteFile<TwsWeighing>();
                }
            }
            catch (TwsException ex)
            {
                return "Exception : " + ex.ToString();
            }
            return "1";
        }

        /// <summary>
        /// Binds this empty coded entity to scale file 97 so ReadFile can fetch its records without
        /// a dedicated entity type.
        /// </summary>
        [TwsFile(97)]
        private sealed class ClerkReceiptBuffer : TwsCodedEntity { }

        /// <summary>
        /// There is no try/catch here, so a TwsException reaches the caller instead of becoming a
        /// string; an empty file gives an empty list.
        /// </summary>
        public static ArrayList PeseesEnCours_lecture(string hostName, int port, bool isSM5100, ScaleType st, bool arrayOfObjet)
        {
            ArrayList aRet = new ArrayList();

            using (TwsClient twsClient = DALRAVIA_DLL.TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, st))
            {
                // ToList reads every record before the loop starts.
                List<ClerkReceiptBuffer> receiptBuffers = twsClient.ReadFile<ClerkReceiptBuffer>().ToList();
                foreach (ClerkReceiptBuffer receiptBuffer in receiptBuffers)
                {
                    if (arrayOfObjet)
                        aRet.Add(receiptBuffer);
                    else
                    {
                        // When arrayOfObjet is false each record is serialised to JSON on its own,
                        // with a new serializer per record.
                        string jsonText = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(receiptBuffer);

                        aRet.Add(jsonText);
                    }
                }
            }
            return aRet;
        }
    }
}
