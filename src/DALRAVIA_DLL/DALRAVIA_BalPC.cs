/*
 * Reads, writes and deletes records on a networked scale through the Digi TWS client: articles
 * (PLU), article groups, departments, clerks, preset keys, trace countries, and receipt headers
 * with their weighing lines. Each method that reaches the scale opens its own client with
 * `TwsClientFactory.CreateTwsClient` and disposes it when done, so no connection or state is
 * shared between calls. Read methods copy a whole scale file into a list, then return it either as
 * entity objects, as JSON strings, or as pipe-separated text with one record per line. Write
 * methods set the effective record size from the default metadata manager before `WriteEntity`,
 * and delete methods remove single entities or whole files.
 */
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using System;
using System.Collections;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.IO.Ports;
using System.Web.Script.Serialization;
namespace DALRAVIA_DLL
{
    /// <summary>
    /// Stateless static class: every call takes the scale address and port, and most also take the
    /// `ScaleType` used to build the client.
    /// </summary>
    public class DALRAVIA_BalPC
    {

        /// <summary>
        /// Returns every weighing line (`TwsPCWeighing`) on the scale, for all receipts, with no
        /// filtering by ticket.
        /// </summary>
        public static ArrayList Lecture_TicketsLignes(String hostName, Int32 port, ScaleType typ, Boolean arrayOfObjet)
        {
            // The returned list holds `TwsPCWeighing` objects when `arrayOfObjet` is true,
            // otherwise one JSON string per record; the two kinds are never mixed in one call.
            var _arrayObj = new ArrayList();
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                // `ToList` pulls the whole file while the client is still open, so the loop below
                // works on a complete in-memory copy.
                var twsWeighingFileEntities = twsClient.ReadFile<TwsPCWeighing>().ToList();
                foreach (var item in twsWeighingFileEntities)
                {
                    if (arrayOfObjet)
                    {
                        _arrayObj.Add(item);
                    }
                    else
                    {
                        // A new `JavaScriptSerializer` is built for each record; the JSON carries
                        // the entity's public properties.
                        var serializer = new JavaScriptSerializer();
                        var serializedResult = serializer.Serialize(item);
                        _arrayObj.Add(serializedResult);
                    }
                }
            }
            return _arrayObj;
        }

        /// <summary>
        /// Builds one text line per receipt header, seven fields joined by '|', with lines
        /// separated by `Environment.NewLine` and no trailing newline; an empty file yields "".
        /// </summary>
        public static string Lecture_TicketsEntete_RetourChaine(String hostName, Int32 port, ScaleType typ)
        {
            string resultat = "";
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                var twsReceiptFileEntities = twsClient.ReadFile<TwsPCReceipt>().ToList();
            
                // `prems` becomes true after the first record, so a newline goes between records
                // but never before the first one.
                Boolean prems = false;
                foreach (var item in twsReceiptFileEntities)
                {
                    if (prems)
                    {
                        resultat = resultat + Environment.NewLine;
                    }

                    // `BitConverter.ToString` gives "20-12-34-56-78-90-10" for bytes
                    // 0x20,0x12,0x34,0x56,0x78,0x90,0x10; the first 19 characters with dashes
                    // removed give "2012345678901", that is 13 hex digits taken from the first
                    // seven bytes. Fewer than seven bytes makes `Substring` throw.
                    var TotalBarCodeData = BitConverter.ToString(item.TotalBarCodeData).Substring(0, 19);
                    TotalBarCodeData = TotalBarCodeData.Replace("-", "");

                    // Permet de formater l'information dans une chaine Détail
                    resultat = resultat
                                                     + item.Code.ToString()                  // 1 : Numéro du ticket
                                                     + "|" + TotalBarCodeData               // 2 : Numéro code barre (le code est un byte[] il faut donc le convertir en chaine)
                                                     + "|" + item.TotalRealTimeDate.ToString("yyMMdd")     // 3 : Date  'format string (année Mois Jour)
                                                     + "|" + item.TotalNet.ToString()        // 4 : Prix net
                                                     + "|" + item.TotalRealTimeTime.ToString() // 5 : Heure
                                                     + "|" + item.TotalClerkName             // 6 : Nom vendeur
                                                     + "|" + item.TotalDiscount.ToString()   // 7 : Total remise
                                                     ;
                    prems = true;
                }
            }
            return resultat;
        }

        /// <summary>
        /// Builds one '|' separated text line per weighing line, with 13 fields. It returns either
        /// all lines or only those of ticket `idTicket`, depending on `toutesLignes`.
        /// </summary>
        public static string Lecture_TicketsLignes_RetourChaine(String hostName, Int32 port, String idTicket, ScaleType typ, Boolean toutesLignes)
        {
            string resultat = "";
            string codePesee = "";
            Boolean prems = false;
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                var twsWeighingFileEntities = twsClient.ReadFile<TwsPCWeighing>().ToList();
                foreach (TwsPCWeighing item in twsWeighingFileEntities)
                {
                    Boolean insert = false;
                    // `codePesee` is the line's code as text; it decides the filter below and is
                    // also written out as field 12.
                    codePesee = item.GetCode().ToString();
                    if (toutesLignes)
                    {
                        insert = true;
                    }
                    else
                    {
                        // A line belongs to the ticket when its code divided by 1000 equals
                        // `idTicket` as text. For example, code 12003 gives 12 and matches "12",
                        // while "012" never matches. With `toutesLignes` false, a null `idTicket`
                        // throws here.
                        if (codePesee.Length > idTicket.Length)
                        {
                            if ((item.GetCode() / 1000).ToString().Equals(idTicket))
                            {
                                insert = true;
                            }
                        }
                    }

                    if (insert)
                    {
                        if (prems)
                        {
                            resultat = resultat + Environment.NewLine;
                        }

                        // Bit 2 (value 4) of `Flags` marks a correction line; the bit is tested on
                        // the binary string counted from the right.
                        int flags = (int)item.Flags; // Le flag se true en hexa (besoin de conversion)
                        string s = Convert.ToString(flags, 2); // On passe le nombre en binaire et on le met en string
                        String resultFlag = "";
                        // Test si ce binaire c'est un ticket de correction
                        //   00000100 -----------> c'est un ticket de correction 
                        if (!(s.Length < 3))
                        {
                            if (s.Substring(s.Length - 3, 1).Equals("1"))
                            {
                                resultFlag = "Correction";
                            }
                        }

                        // Same 13-hex-digit barcode extraction as for receipt headers; this needs
                        // at least seven bytes in `BarCodeData`.
                        var BarCodeData = BitConverter.ToString(item.BarCodeData).Substring(0, 19);
                        BarCodeData = BarCodeData.Replace("-", "");

                        // Permet de formater une ligne ticket
                        resultat = resultat
                                                         + item.PluCode.ToString()              // 1 : CODE PLU ex: 3325
                                                         + "|" + item.Weight.ToString()         // 2 : Poids
                                                         + "|" + item.Quantity.ToString()           // 3 : Quantité
                                                         + "|" + item.PriceAfterUnitPriceOverride.ToString() //4 : Prix à la piece
                                                         + "|" + item.ActualPrice.ToString()      //5 : Prix Final quantité x goodproduct net selon Poids ou non
                                                         + "|" + item.ItemName              //6 : Nom de l'article
                                                         + "|" + item.TaxRate.ToString()   //7 : Taux de TVA
                                                         + "|" + resultFlag           //8 : Ticket de correction
                                                         + "|" + item.MarkdownType.ToString()      //9 : Type de démarque
                                                         + "|" + item.UnitPriceAfterDiscount.ToString()   //10 : Remise à l'article 
                                                         + "|" + item.ItemCode.ToString()        
                                                         + "|" + codePesee
                                                         + "|" + BarCodeData
                                                         ;
                        // Set only when a line was appended, so filtered-out lines never produce
                        // blank lines.
                        prems = true;
                    }
                   
                }
            }
            return resultat;
        }

        /// <summary>
        /// Returns every receipt header (`TwsPCReceipt`), either as objects or as JSON strings
        /// depending on `arrayOfObjet`.
        /// </summary>
        public static ArrayList Lecture_TicketsEntete(String hostName, Int32 port, ScaleType typ, Boolean arrayOfObjet)
        {
            var _arrayObj = new ArrayList();
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                var twsReceiptFileEntities = twsClient.ReadFile<TwsPCReceipt>().ToList();
                foreach (var item in twsReceiptFileEntities)
                {
                    if (arrayOfObjet)
                    {
                        _arrayObj.Add(item);
                    }
                    else
                    {
                        var serializer = new JavaScriptSerializer();
                        var serializedResult = serializer.Serialize(item);
                        _arrayObj.Add(serializedResult);
                    }
                }
            }
            return _arrayObj;
        }

        /// <summary>
        /// Returns every article (`TwsPlu`) record, either as objects or as JSON strings.
        /// </summary>
        public static ArrayList Lecture_PLU(String hostName, Int32 port, ScaleType typ, Boolean arrayOfObjet)       
        {
            var _arrayObj = new ArrayList();
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                var twsPluFileEntities = twsClient.ReadFile<TwsPlu>().ToList();

                foreach (var item in twsPluFileEntities)
                {
                    if (arrayOfObjet)
                    {
                        _arrayObj.Add(item);
                    }
                    else
                    {
                        var serializer = new JavaScriptSerializer();
                        var serializedResult = serializer.Serialize(item);
                        _arrayObj.Add(serializedResult);
                    }
                }
            }
            return _arrayObj;
        }


        /// <summary>
        /// Returns every clerk (`TwsClerk`) record, either as objects or as JSON strings.
        /// </summary>
        public static ArrayList Lecture_Vendeurs(String hostName, Int32 port, ScaleType typ, Boolean arrayOfObjet)
        {
            var _arrayObj = new ArrayList();
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                var twsClerkFileEntities = twsClient.ReadFile<TwsClerk>().ToList();

                foreach (var item in twsClerkFileEntities)
                {
                    if (arrayOfObjet)
                    {
                        _arrayObj.Add(item);
                    }
                    else
                    {
                        var serializer = new JavaScriptSerializer();
                        var serializedResult = serializer.Serialize(item);
                        _arrayObj.Add(serializedResult);
                    }
                }
            }
            return _arrayObj;
        }

        /// <summary>
        /// Returns every article group (`TwsPluGroup`) record; `Supprime_RayonsFamilles_ALL` calls
        /// it with objects requested.
        /// </summary>
        public static ArrayList Lecture_Famille(String hostName, Int32 port, ScaleType typ, Boolean arrayOfObjet)
        {
            var _arrayObj = new ArrayList();
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                var twsPluGroupFileEntities = twsClient.ReadFile<TwsPluGroup>().ToList();

                foreach (var item in twsPluGroupFileEntities)
                {
                    if (arrayOfObjet)
                    {
                        _arrayObj.Add(item);
                    }
                    else
                    {
                        var serializer = new JavaScriptSerializer();
                        var serializedResult = serializer.Serialize(item);
                        _arrayObj.Add(serializedResult);
                    }
                }
            }
            return _arrayObj;
        }


        /// <summary>
        /// Returns every department (`TwsDepartment`) record; `Supprime_RayonsFamilles_ALL` calls
        /// it with objects requested.
        /// </summary>
        public static ArrayList Lecture_Rayon(String hostName, Int32 port, ScaleType typ, Boolean arrayOfObjet)
        {
            var _arrayObj = new ArrayList();
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                var twsDepartmentFileEntities = twsClient.ReadFile<TwsDepartment>().ToList();

                foreach (var item in twsDepartmentFileEntities)
                {
                    if (arrayOfObjet)
                    {
                        _arrayObj.Add(item);
                    }
                    else
                    {
                        var serializer = new JavaScriptSerializer();
                        var serializedResult = serializer.Serialize(item);
                        _arrayObj.Add(serializedResult);
                    }
                }
            }
            return _arrayObj;
        }

        /// <summary>
        /// Returns every preset key (`TwsPCPresetKey`) record, either as objects or as JSON
        /// strings.
        /// </summary>
        public static ArrayList Lecture_Touche(String hostName, Int32 port, ScaleType typ, Boolean arrayOfObjet)
        {
            var _arrayObj = new ArrayList();
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                var twsPresetKeyFileEntities = twsClient.ReadFile<TwsPCPresetKey>().ToList();

                foreach (var item in twsPresetKeyFileEntities)
                {
                    if (arrayOfObjet)
                    {
                        _arrayObj.Add(item);
                    }
                    else
                    {
                        var serializer = new JavaScriptSerializer();
                        var serializedResult = serializer.Serialize(item);
                        _arrayObj.Add(serializedResult);
                    }
                }
            }
            return _arrayObj;
        }
    



        /// <summary>
        /// Reads the maximum size of `TwsPlu.Name` from the default metadata, without contacting
        /// the scale; the multi-line helpers use it as their width.
        /// </summary>
        public static int GetPluNameMaxSize()
        {
            return TwsMetadataManager.Default.GetPropertyMetadataFor<TwsPlu, string>(p => p.Name).MaxSize;
        }

        // Description : Découpe le nom du produit en 5 lignes maximum
        public static string GetCreateTwsMultiLineText(String s)
        {
            int _limite_Row = 5;
            // Wraps the text into at most 5 rows, each no wider than the article name's maximum
            // size.
            return TwsExtensions.CreateTwsMultiLineText(s, _limite_Row, GetPluNameMaxSize()); // On passe le maximum nom produit à la fonction qui insert un retour charriot chaque X caractères 
        }

        // Ecriture objet entity touché en paramètre pour tout faire passer par l'objet
        public static void Ecriture_objEntity(String hostName, Int32 port, TwsEntity objTwsEntity, ScaleType enumScaleType)
        {
            // Writes any TWS entity as given; the caller picks the entity type and the scale type.
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, enumScaleType))
            {
                // The record size is set from the entity's current content just before the write,
                // so changes made by the caller are included.
                objTwsEntity.SetEffectiveRecordSize(TwsMetadataManager.Default);
                twsClient.WriteEntity(objTwsEntity);
            }
        }

        // Ecriture objet entity touché en paramètre pour tout faire passer par l'objet
        public static void Ecriture_RayonFamille(String hostName, Int32 port, TwsEntity objTwsEntity, ScaleType enumScaleType)
        {
            // Same steps as `Ecriture_objEntity`: record size first, then write.
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, enumScaleType))
            {
                objTwsEntity.SetEffectiveRecordSize(TwsMetadataManager.Default);
                twsClient.WriteEntity(objTwsEntity);
            }
        }


        /// <summary>
        /// Always writes for `ScaleType.NTEP_862`, whatever the scale really is.
        /// </summary>
        public static void Ecriture_PLU(String hostName, Int32 port, TwsPlu plu)
        {
            var metadataManager = TwsMetadataManager.Default;
            // Structure flags are synced to the set properties for NTEP_862, then the record size
            // is set. Both happen before the client opens, so a failure there never opens a
            // connection.
            plu.SynchronizeStructureFlagsWithProperties(ScaleType.NTEP_862);
            plu.SetEffectiveRecordSize(metadataManager);
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, metadataManager, ScaleType.NTEP_862))
            {
                twsClient.WriteEntity(plu);
            }
        }

        /// <summary>
        /// Gives the same wrapping as `GetCreateTwsMultiLineText`, but returns the text as stored
        /// in a temporary `TwsPlu`'s `Name`; nothing is sent to the scale.
        /// </summary>
        public static String MultiLine(String str)
        {
            TwsMetadataManager metadataManager = TwsMetadataManager.Default;
            int pluNameMaxSize = metadataManager.GetPropertyMetadataFor<TwsPlu, string>(p => p.Name).MaxSize;
            int max_row = 5;                                 // Nombre maximum de lignes d'affichage         
            TwsPlu pluGrdAff = new TwsPlu
            {
                Name = str.CreateTwsMultiLineText(max_row, pluNameMaxSize) // On passe le maximum nom produit à la fonction qui insert un retour charriot chaque X caractères 
            };
            return pluGrdAff.Name;
        }

        /// <summary>
        /// Creates one preset key from loose values and writes it with the NTEP_862 scale type.
        /// </summary>
        public static void Ecriture_TOUCHE(String hostName, Int32 port, int package, int group, int number, int codeEntity, string libTouche, int valEnumkeytype)
        {
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, ScaleType.NTEP_862))
            {
                TwsPCPresetKeyType keyType;

                // Values 0, 1, 2, 5 and 6 map to named key types. Any other value is cast straight
                // to the enum, so unnamed numbers pass through unchecked.
                switch (valEnumkeytype)
                {
                    case 0:
                        keyType = TwsPCPresetKeyType.MenuItem;
                        break;
                    case 1:
                        keyType = TwsPCPresetKeyType.CategoryItem;
                        break;
                    case 2:
                        keyType = TwsPCPresetKeyType.SpecialItem;
                        break;
                    case 5:
                        keyType = TwsPCPresetKeyType.FunctionItem;
                        break;
                    case 6:
                        keyType = TwsPCPresetKeyType.MessageItem;
                        break;
                    default:
                        keyType = (TwsPCPresetKeyType)valEnumkeytype;
                        break;
                }

                // Code = package·100000 + (group−1)·1000 + number; package 2, group 3, key 15
                // gives 202015. `group` counts from 1, and `number` must stay below 1000 or it
                // runs into the next group.
                var twsPreKey = new TwsPCPresetKey
                {
                    Code = package * 100000 + (group - 1) * 1000 + number, // Code de la touche : paquet, groupe et numéro
                    KeyType = keyType, // EntityItem = Plu car code lu va chercher ensuite le bon libelle en faisant au '4', SpecialItem = Plu cretion , FunctionItem : Plu précrée pour faire un #, MenuGroup regroupement de group
                    SwitchNumber = codeEntity, // Code de l'entité liée à la touche
                    Name = libTouche
                };
                // The record size is set after all properties are filled, so the name length is
                // counted.
                twsPreKey.SetEffectiveRecordSize(TwsMetadataManager.Default);
                twsClient.WriteEntity(twsPreKey);
            }

        }


        /// <summary>
        /// Writes a preset key built by the caller, always with the NTEP_862 scale type.
        /// </summary>
        public static void Ecriture_TOUCHE_OBJ(String hostName, Int32 port, TwsPCPresetKey presetKey)
        {
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, ScaleType.NTEP_862))
            {
                presetKey.SetEffectiveRecordSize(TwsMetadataManager.Default);
                twsClient.WriteEntity(presetKey);

            }

        }

        

        /// <summary>
        /// Creates one trace country with the given code and name and writes it with the NTEP_862
        /// scale type.
        /// </summary>
        public static void Ecriture_Traca_Country(String hostname, Int32 port, int CodeCountry, String NameCountry)
        {
            #region Création et Ecriture du pays traca dans la balance
            var metadataManager = TwsMetadataManager.Default;

            var countryTraca = new TwsCountry
            {
                Code = CodeCountry,
                Name = NameCountry
            };
            // The record size is set before the connection opens, once `Code` and `Name` are
            // filled.
            countryTraca.SetEffectiveRecordSize(metadataManager);

            using (var twsClient = TwsClientFactory.CreateTwsClient(hostname, port, metadataManager, ScaleType.NTEP_862))
            {
                twsClient.WriteEntity(countryTraca);
            }

            #endregion
        }

        /// <summary>
        /// Decodes packed BCD, two decimal digits per byte with the high nibble first, from byte
        /// `payloadStartByte` up to `payloadLengthInDigits` digits. Returns null on a null array or
        /// on any nibble above 9.
        /// </summary>
        public static String ToNumericBarCode(byte[] barCodeData, int payloadStartByte, int payloadLengthInDigits)
        {
            // If the array ends before enough digits are read, the loop stops at the array end and
            // returns the shorter string.
            if (barCodeData == null || payloadLengthInDigits - payloadStartByte > barCodeData.Length*2)
                return null;

            var result = new StringBuilder(payloadLengthInDigits);
            // Example: bytes {0x12, 0x34}, start 0, length 3 → '1', '2', '3', and the check after
            // the high nibble stops there, giving "123".
            for (int i = payloadStartByte; i < barCodeData.Length ; ++i)
            {
                var ch = barCodeData[i];
                
                if (payloadLengthInDigits == result.Length)
                {
                    break;
                }
                
                var numericDigit = ch >> 4;
                
                // A nibble of A–F is not a decimal digit, so the whole result is rejected rather
                // than truncated.
                if (numericDigit > 9)
                    return null;
                
                result.Append((char)('0' + numericDigit));

                // This second check lets odd lengths end after a high nibble, so the unused low
                // nibble is never read.
                if (payloadLengthInDigits == result.Length)
                {
                    break;
                }
                
                numericDigit = ch & 0x0F;
                
                if (numericDigit > 9)
                    return null; //Not numeric
                
                result.Append((char)('0' + numericDigit));
            }

            return result.ToString();
        }

        // Description : Suppression d'un article
        public static void Supprime_PLU(String hostName, Int32 port, int pluCode, ScaleType typ)
        {
            var twsPluFileEntity = new TwsPlu
            {
                Code = pluCode
            };

            var twsPluStuctureFileEntity = new TwsPCPlu2()
            {
                Code = pluCode
            };

            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                // Both deletes run on the same client; if the first throws, the second does not
                // run.
                twsClient.DeleteEntity(twsPluFileEntity);
                twsClient.DeleteEntity(twsPluStuctureFileEntity);
            }
        }

        // Description : Suppression complete des articles
        public static void Supprime_PLU_ALL(String hostName, Int32 port, ScaleType typ)
        {
            // Clears the article, article group and `TwsPCPlu2` files, in that order; the article
            // groups go too.
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                twsClient.DeleteFile<TwsPlu>();
                twsClient.DeleteFile<TwsPluGroup>();
                twsClient.DeleteFile<TwsPCPlu2>();            
            }
        }

        // Description : Suppression complete des touches
        public static void Supprime_Touche_ALL(String hostName, Int32 port, ScaleType typ)
        {
            // Clears the whole preset key file.
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                twsClient.DeleteFile<TwsPCPresetKey>();
            
            }
        }

        // Description : Suppression complete des TICKET (entête et ligne)
        public static void Supprime_Ticket_ALL(String hostName, Int32 port, ScaleType typ)
        {
            // Clears receipt headers first, then all weighing lines.
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                twsClient.DeleteFile<TwsPCReceipt>();
                twsClient.DeleteFile<TwsPCWeighing>();
            }
        }

        /// <summary>
        /// Deletes one ticket's lines and header only when both the header code and its
        /// 13-hex-digit barcode match. Both files are read before any delete, so the loops run on
        /// copies and are not affected by the deletions.
        /// </summary>
        public static void Supprime_Ticket_ParcoursComplet_EntetEtLigne_ById(String hostName, Int32 port , int idTicket, String cdBarreScan, ScaleType typ)
        {
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                // Récupération des tickets en entêtes 
                var twsReceiptFileEntities = twsClient.ReadFile<TwsPCReceipt>().ToList();
            
                // Récupération des tickets en lignes 
                var twsWeighingFileEntities = twsClient.ReadFile<TwsPCWeighing>().ToList();
               
                // On rentre dans les tickets en entêtes pour controler le code (idTicket) et le code barre du ticket
                // ATTENTION : Il faut faire un boucle, Twsweighing permet de récupérer les lignes sauf qu'elle récupère tous les tickets
                // donc impossible de les dissocier une à une. De plus quand en supprime les lignes puis l'entête la balance freeze
                // il faut le faire en même temps
                foreach (var item in twsReceiptFileEntities)
                {
                
                    // On reconstitue le message du ticket
                    var TotalBarCodeData = BitConverter.ToString(item.TotalBarCodeData).Substring(0, 19);
                    // Same transformation as in `Lecture_TicketsEntete_RetourChaine`, so
                    // `cdBarreScan` must be given in that 13-hex-digit form to match.
                    TotalBarCodeData = TotalBarCodeData.Replace("-", "");

                    // If several headers match, each one is processed, and the lines pass runs
                    // again for each.
                    if ((item.Code == idTicket) && (TotalBarCodeData == cdBarreScan))
                    {
                        foreach (var itemLigne in twsWeighingFileEntities)
                        {
                            // va supprimer toutes les lignes du transaction dans le groupe 
                            if (itemLigne.Code / 1000 == idTicket)
                            {
                                twsClient.DeleteEntity(itemLigne);
                            }
                        }
                        // On supprime l'entête
                        twsClient.DeleteEntity(item);
                    
                       
                    }
                }
            }
        }


        // Suppression de l'objet entity passé en paramètre
        public static void Supprime_OBJ(String hostName, Int32 port, TwsEntity objTwsEntity, ScaleType typ)
        {
            // Deletes whatever entity is passed in, with the scale type given by the caller.
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {
                twsClient.DeleteEntity(objTwsEntity);
            }
        }

        /// <summary>
        /// Empties departments, then article groups. The first pass deletes every record read on
        /// one connection; the second pass reads both files again and deletes what remains.
        /// </summary>
        public static void Supprime_RayonsFamilles_ALL(String hostName, Int32 port, ScaleType typ)
        {
            using (var twsClient = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, typ))
            {            
                var twsDepartmentFileEntities = twsClient.ReadFile<TwsDepartment>().ToList();
                foreach (var item in twsDepartmentFileEntities)
                {
                    twsClient.DeleteEntity(item);
                }


                // Suppression des familles
                var twsPluGroupFileEntities = twsClient.ReadFile<TwsPluGroup>().ToList();
                foreach (var item in twsPluGroupFileEntities)
                {
                    twsClient.DeleteEntity(item);
                }

            }

            // The second pass opens a new connection for the read and another for each deletion,
            // so each leftover record costs one more connection.
            var _arrayObjRayons = Lecture_Rayon(hostName, port, typ, true);
            foreach (TwsDepartment item in _arrayObjRayons)
            {
                Supprime_OBJ(hostName, port, item, typ);
            }


            var _arrayObjFamilles = Lecture_Famille(hostName, port, typ, true);
            foreach (TwsPluGroup item in _arrayObjFamilles)
            {
                Supprime_OBJ(hostName, port, item, typ);
            }
        }







    }
}
