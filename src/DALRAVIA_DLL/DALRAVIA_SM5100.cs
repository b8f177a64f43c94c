/*
 * Reads and writes records on a networked scale through TwsClient, opening a fresh connection per
 * method via TwsClientFactory and disposing it when the using block ends. Readers load a whole
 * file with ReadFile. They return either one JSON string per record in an ArrayList or
 * pipe-separated records joined by newlines. Writers size the entity's record before WriteEntity,
 * and deleters remove single entities or whole files. The methods share no state, so each call
 * stands alone.
 */
using System;
using System.Collections;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Sockets;
using System.Web.Script.Serialization;
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;

namespace DALRAVIA_DLL
{
    public class DALRAVIA_SM5100
    {

        /// <summary>
        /// Returns every weighing record on an SM5100 scale as a JavaScriptSerializer JSON string,
        /// in the order ReadFile yields them; an empty file gives an empty list.
        /// </summary>
        public static ArrayList SM5100_Lecture_TicketsLignes(string hostName, int port, byte filenumber)
        {
            ArrayList aRet = new ArrayList();

            // The connection is disposed when the block ends, so the records are copied into a
            // list first.
            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, ScaleType.SM5100))
            {
                var entities = client.ReadFile<TwsWeighing>().ToList();
                foreach (var sample in entities)
                {
                    // Each record is serialized on its own, so the list holds one JSON object
                    // string per entry rather than a single JSON array.
                    string myJSON = new JavaScriptSerializer().Serialize(sample);
                    aRet.Add(myJSON);
                }
            }

            return aRet;
        }

        /// <summary>
        /// Same pattern as the weighing reader, but over receipt records.
        /// </summary>
        public static ArrayList SM5100_Lecture_TicketsEntete(string hostName, int port, byte filenumber)
        {
            ArrayList aRet = new ArrayList();

            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, ScaleType.SM5100))
            {
                var entities = client.ReadFile<TwsReceipt>().ToList();
                foreach (var sample in entities)
                {
                    string myJSON = new JavaScriptSerializer().Serialize(sample);
                    aRet.Add(myJSON);
                }
            }

            return aRet;
        }

        /// <summary>
        /// Builds one text line per receipt with fields separated by '|', and lines separated by
        /// Environment.NewLine with no trailing separator; an empty receipt file yields "".
        /// </summary>
        public static string Lecture_TicketsEntete_RetourChaine(string hostName, int port, ScaleType typ)
        {
            string sRet = "";

            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                var entities = client.ReadFile<TwsReceipt>().ToList();
                // Stays false until the first record is written, so the newline goes before every
                // record except the first.
                bool bPremierPassage = false;
                foreach (var sample in entities)
                {
                    if (bPremierPassage)
                    {
                        sRet += Environment.NewLine;
                    }
                    // BitConverter.ToString gives hyphen-separated hex pairs, and 19 characters
                    // cover six bytes plus the first digit of the seventh: bytes 02 12 34 56 78 90
                    // 12 become "02-12-34-56-78-90-1" and then "0212345678901". The data must hold
                    // at least seven bytes or Substring throws.
                    string BarCode = BitConverter.ToString(sample.TotalBarCodeData).Substring(0, 19);
                    BarCode = BarCode.Replace("-", "");
                    // Field order is code, barcode, date as yyyyMMdd, net total, time, clerk name,
                    // discount; values use their default ToString formatting.
                    sRet += sample.Code + "|" + BarCode + "|" + sample.TotalRealTimeDate.ToString("yyyyMMdd") + "|" + sample.TotalNet + "|" + sample.TotalRealTimeTime.ToString() + "|" + sample.TotalClerkName + "|" + sample.TotalDiscount;
                    bPremierPassage = true;
                }
            }

            return sRet;
        }


        /// <summary>
        /// Returns weighing lines in the same '|' and newline format, either for all records or
        /// only those whose receipt code matches idTicket.
        /// </summary>
        public static string Lecture_TicketsLignes_RetourChaine(string hostName, int port, string idTicket, ScaleType typ, bool toutesLignes)
        {
            string sRet = "";
            bool bPremierPassage = false;

            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                var entities = client.ReadFile<TwsWeighing>().ToList();
                foreach (var sample in entities)
                {
                    bool bTraite = false;
                    // When toutesLignes is true, every record is kept whatever idTicket holds.
                    if (toutesLignes)
                    {
                        bTraite = true;
                    }
                    // The match is an exact string comparison of the numeric receipt code, so
                    // "0042" does not match receipt 42.
                    string codeTicket = sample.TotalReceiptCode.ToString();
                    if (codeTicket == idTicket)
                    {
                        bTraite = true;
                    }
                    if (bTraite)
                    {
                        if (bPremierPassage)
                        {
                            sRet += Environment.NewLine;
                        }

                        // Same 13-hex-digit barcode extraction as for receipts, which needs at
                        // least seven bytes of BarCodeData.
                        string BarCode = BitConverter.ToString(sample.BarCodeData).Substring(0, 19);
                        BarCode = BarCode.Replace("-", "");
                        sRet += sample.PluCode + "|" + sample.Weight + "|" + sample.Quantity + "|" + sample.UnitPrice + "|" + sample.UnitPrice + "|" + sample.ItemName + "|" + sample.TaxRate + "|" + sample.Flags + "|" + sample.MarkdownType + "|" + sample.UnitPriceAfterDiscount + "|" + codeTicket + "|" + sample.ItemReceiptCode + "|" + BarCode;
                        bPremierPassage = true;
                    }
                }
            }

            return sRet;
        }


        /// <summary>
        /// Returns every PLU record on an SM5100 scale as a list of JSON strings.
        /// </summary>
        public static ArrayList SM5100_Lecture_PLU(string hostName, int port, byte filenumber)
        {
            ArrayList aRet = new ArrayList();

            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, ScaleType.SM5100))
            {
                var entities = client.ReadFile<TwsPlu>().ToList();
                foreach (var sample in entities)
                {
                    string myJSON = new JavaScriptSerializer().Serialize(sample);
                    aRet.Add(myJSON);
                }
            }

            return aRet;
        }

        /// <summary>
        /// Returns every clerk record on an SM5100 scale as a list of JSON strings.
        /// </summary>
        public static ArrayList SM5100_Lecture_Vendeurs(string hostName, int port, byte filenumber)
        {
            ArrayList aRet = new ArrayList();

            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, ScaleType.SM5100))
            {
                var entities = client.ReadFile<TwsClerk>().ToList();
                foreach (var sample in entities)
                {
                    string myJSON = new JavaScriptSerializer().Serialize(sample);
                    aRet.Add(myJSON);
                }
            }

            return aRet;
        }


        /// <summary>
        /// Returns every preset key record on an SM5100 scale as a list of JSON strings.
        /// </summary>
        public static ArrayList SM5100_Lecture_Touche(string hostName, int port, byte filenumber)
        {
            ArrayList aRet = new ArrayList();

            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, ScaleType.SM5100))
            {
                var entities = client.ReadFile<TwsPresetKey>().ToList();
                foreach (var sample in entities)
                {
                    string myJSON = new JavaScriptSerializer().Serialize(sample);
                    aRet.Add(myJSON);
                }
            }

            return aRet;
        }

        /// <summary>
        /// Prepares the caller's PLU in place (flags, then record size from the default metadata)
        /// and only then connects and writes it.
        /// </summary>
        public static void Ecriture_PLU(string hostName, int port, TwsPlu plu)
        {
            var metadataManager = TwsMetadataManager.Default;
            plu.SynchronizeStructureFlagsWithProperties(ScaleType.SM5100);
            plu.SetEffectiveRecordSize(metadataManager);

            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, metadataManager, ScaleType.SM5100))
            {
                client.WriteEntity(plu);
            }
        }

        /// <summary>
        /// Builds a preset key from its position and target and writes it to an SM5100 scale.
        /// </summary>
        public static void Ecriture_TOUCHE(string hostName, int port, int package, int group, int number, int codeEntity, string libTouche, int valEnumkeytype)
        {
            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, ScaleType.SM5100))
            {
                TwsPresetKeyType vKeyType = TwsPresetKeyType.FreeArticle;
                // Only 0, 1, 2 and 6 are mapped; any other value keeps FreeArticle.
                switch (valEnumkeytype)
                {
                    case 0:
                        vKeyType = TwsPresetKeyType.FreeArticle;
                        break;
                    case 1:
                        vKeyType = TwsPresetKeyType.Subtotal;
                        break;
                    case 2:
                        vKeyType = TwsPresetKeyType.Discount;
                        break;
                    case 6:
                        vKeyType = TwsPresetKeyType.Clerk;
                        break;
                }
                // The code packs position as package*100000 + (group-1)*1000 + number, so package
                // 1, group 2, number 5 gives 101005; group is one-based here.
                var presetKey = new TwsPresetKey
                {
                    Code = package * 100000 +(group-1)*1000 + number,
                    KeyType = vKeyType,
                    SwitchNumber = codeEntity,
                    Name = libTouche
                };
                // The record size is set from the same default metadata the client uses, before
                // the write.
                presetKey.SetEffectiveRecordSize(TwsMetadataManager.Default);

                client.WriteEntity(presetKey);
            }
        }


        /// <summary>
        /// Writes a caller-built preset key, setting its record size in place first.
        /// </summary>
        public static void Ecriture_TOUCHE_OBJ(string hostName, int port, TwsPresetKey presetKey)
        {
            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, ScaleType.SM5100))
            {
                presetKey.SetEffectiveRecordSize(TwsMetadataManager.Default);
                client.WriteEntity(presetKey);
            }
        }

        /// <summary>
        /// Only Code is filled in, so the delete identifies the PLU by its code alone.
        /// </summary>
        public static void Supprime_PLU(string hostName, int port, int pluCode, ScaleType typ)
        {
            TwsPlu objPlu = new TwsPlu { Code = pluCode };

            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                client.DeleteEntity(objPlu);
            }
        }


        /// <summary>
        /// Clears both the PLU file and the PLU group file over one connection, PLUs first.
        /// </summary>
        public static void Supprime_PLU_ALL(string hostName, int port, ScaleType typ)
        {
            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                client.DeleteFile<TwsPlu>();
                client.DeleteFile<TwsPluGroup>();
            }
        }


        /// <summary>
        /// Clears the whole preset key file.
        /// </summary>
        public static void Supprime_Touche_ALL(string hostName, int port, ScaleType typ)
        {
            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                client.DeleteFile<TwsPresetKey>();
            }
        }

        /// <summary>
        /// Clears receipts and then weighing lines over one connection.
        /// </summary>
        public static void Supprime_Ticket_ALL(string hostName, int port, ScaleType typ)
        {
            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                client.DeleteFile<TwsReceipt>();
                client.DeleteFile<TwsWeighing>();
            }
        }


        /// <summary>
        /// Deletes a receipt whose code equals idTicket and whose 13-digit barcode equals
        /// cdBarreScan, together with its weighing lines.
        /// </summary>
        public static void Supprime_Ticket_ParcoursComplet_EntetEtLigne_ById(string hostName, int port, int idTicket, string cdBarreScan, ScaleType typ)
        {
            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {

                // Both files are read into lists before any delete is sent, so the loops walk
                // snapshots taken before the changes.
                var entities = client.ReadFile<TwsReceipt>().ToList();
                var entitiesWeighing = client.ReadFile<TwsWeighing>().ToList();
                foreach (var sample in entities)
                {
                    string BarCode = BitConverter.ToString(sample.TotalBarCodeData).Substring(0, 19);
                    BarCode = BarCode.Replace("-", "");

                    // Both conditions must hold; a receipt with the right code but another barcode
                    // is left alone.
                    if (sample.Code == idTicket && BarCode == cdBarreScan)
                    {
                        // Lines are matched on receipt code only, and each is deleted before its
                        // receipt.
                        foreach (var weighing in entitiesWeighing)
                        {
                            if (weighing.TotalReceiptCode == idTicket)
                            {
                                client.DeleteEntity(weighing);
                            }
                        }

                        client.DeleteEntity(sample);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes any entity the caller supplies, using whatever key fields it carries.
        /// </summary>
        public static void Supprime_OBJ(string hostName, int port, TwsEntity objTwsEntity, ScaleType typ)
        {
            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                client.DeleteEntity(objTwsEntity);
            }
        }


    }
}
