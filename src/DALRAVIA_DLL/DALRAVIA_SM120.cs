/*
 * Reads, writes and deletes records in numbered entity files on an SM120 device through the
 * Digi.Tws client, with one public wrapper per file number. Reads go through EntiTy_SM120_Lecture,
 * which loads a whole file using BCD2 metadata and turns each record's bytes into Windows-1252
 * text, returned either as a CSV line with the record code appended or as a JSON string. Writes
 * and deletes go through EntiTy_SM120_Ecriture, which uses BCD4 metadata, and its two flags choose
 * between deleting one record, deleting the whole file or writing the record. Efface_TicketsEntete
 * deletes by first reading file 82 and then removing each record whose code matches. Every call
 * opens and disposes its own client, so no connection or state is shared between calls and they
 * need no set order.
 */
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;

namespace DALRAVIA_DLL
{
    /// <summary>
    /// Holds no fields; every member is static and opens its own connection, so calls are
    /// independent and may run in any order.
    /// </summary>
    public class DALRAVIA_SM120
    {
        /// <summary>
        /// Each Lecture_ wrapper differs only in the file number it hands to EntiTy_SM120_Lecture;
        /// passing true returns CSV strings and false returns JSON strings.
        /// </summary>
        public static ArrayList Lecture_TicketsLignes(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            // The int literal converts implicitly to the byte parameter because it is a constant
            // between 0 and 255; a file number above 255 would not compile here.
            return EntiTy_SM120_Lecture(hostName, port, 81, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_TicketsEntete(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 82, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_PLU(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 37, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_vendeurs(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 68, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Races(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 4, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Barquette(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 9, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Espece(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 16, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Cetegorie(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 17, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_RaceBreed(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 18, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_TypeBreed(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 18, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_PCInventaire(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 29, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Departement(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 32, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Famille(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 35, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Image(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 55, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Texte(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 56, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Ingredients(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 58, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_MessageSpecial(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 59, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Magasin(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 61, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Touche(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 65, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Taxe(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 74, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_AtelierAbatage(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 84, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Pays(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 85, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_AtelierDecoupe(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 86, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Tracabilite(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 87, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Stock(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            // File numbers above 127 still fit, since byte is unsigned and reaches 255.
            return EntiTy_SM120_Lecture(hostName, port, 162, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_FamilleInfoSup(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 163, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_PLU_InfoSup(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 165, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_PLU_InfoSup2(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 174, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Allergenes_5100(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 178, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_PLU_InfoPROD(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 184, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Allergenes(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 203, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_E_Label(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 217, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Couleur(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 218, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Container(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 223, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Infocard(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 230, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_PlaylistElement(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 231, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Playlist(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 232, ArrayCsvDAtaOrJsonEntity);
        }
        
        public static ArrayList Lecture_Infomat(string hostName, int port, bool ArrayCsvDAtaOrJsonEntity)
        {
            return EntiTy_SM120_Lecture(hostName, port, 234, ArrayCsvDAtaOrJsonEntity);
        }

        /// <summary>
        /// Returns one string per record of the file, in the order the client yields them, and an
        /// empty list if the file has no records. The connection is opened before the metadata is
        /// built and is disposed when the method returns, including when the return happens inside
        /// the using block or an exception escapes.
        /// </summary>
        public static ArrayList EntiTy_SM120_Lecture(string hostName, int port, byte filenumber, bool ArrayCsvDAtaOrJsonEntity)
        {
            // The using block closes the client even if ReadFile or the decoding throws, so a
            // failed read leaves no open connection behind.
            using (var client = TwsClientFactory.CreateSm120Client(hostName, port))
            {
                ArrayList RetourMessage = new ArrayList();
                // Builds the file description with BCD2 integral encoding; the write paths below
                // use BCD4 for the same file numbers.
                TwsEntityMetadata metadata = Tws120MetadataFactory.CreateMetadata(filenumber, IntegralEncoding.BCD2);
                // ToList reads the whole file before any record is processed, and Cast throws
                // InvalidCastException if the client yields an element that is not a Tws120Entity.
                List<Tws120Entity> entities = client.ReadFile(metadata).Cast<Tws120Entity>().ToList();

                // Code page 1252 is used both here and in EntiTy_SM120_Ecriture, so text written
                // through this class reads back with the same characters.
                var win1252 = Encoding.GetEncoding(1252);    // Western Europe
                foreach (Tws120Entity entity in entities)
                {
                    // true selects plain CSV lines, false selects JSON strings; each record yields
                    // one entry in the result either way.
                    if (ArrayCsvDAtaOrJsonEntity == true)
                    {
                        // A record with no data bytes gives null here rather than an empty string.
                        string csvData = entity.CsvData != null ? win1252.GetString(entity.CsvData) : null;
                        // The record code is appended as the last CSV field. For example, data
                        // decoding to "12,Boeuf" with Code 5 gives "12,Boeuf,5"; when csvData is
                        // null, C# concatenation treats it as empty and the result is ",5".
                        csvData = csvData + "," + entity.Code.ToString();
                        RetourMessage.Add(csvData);
                    }
                    else
                    {
                        // The JSON path fills a fresh EntiTy_SM120 object per record with the code
                        // from GetCode and the decoded text, here kept null when the record has no
                        // data.
                        EntiTy_SM120 EntiTy_SM120EntityJson = new EntiTy_SM120();
                        EntiTy_SM120EntityJson.code = entity.GetCode();
                        EntiTy_SM120EntityJson.csvdata = entity.CsvData != null ? win1252.GetString(entity.CsvData) : null;
                        // A new JavaScriptSerializer is created per record and turns the object
                        // into a JSON object string, so each list entry is a separate JSON
                        // document and not one array.
                        string csvData = new JavaScriptSerializer().Serialize(EntiTy_SM120EntityJson);
                        RetourMessage.Add(csvData);
                    }
                }
                // The ArrayList holds only strings, in CSV or JSON form according to the flag.
                return RetourMessage;
            }
        }

        /// <summary>
        /// Despite the name, this goes through the general write path, so with both flags false it
        /// writes csvLigne as record entityCode into file 81 instead of deleting.
        /// </summary>
        public static void Efface_TicketsLignes(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 81, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }
        /// <summary>
        /// With deleteEntity true, removes every record of file 82 whose code equals entityCode and
        /// ignores csvLigne and deleteFileAll; otherwise hands everything to EntiTy_SM120_Ecriture,
        /// which then deletes the whole file or writes the record.
        /// </summary>
        public static void Efface_TicketsEntete(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            if (deleteEntity == true)
            {
                // Uses the same BCD2 metadata as the read path, so the entities read back and the
                // deletes match the way they were read.
                TwsEntityMetadata metadata = Tws120MetadataFactory.CreateMetadata(82, IntegralEncoding.BCD2);

                using (var client = TwsClientFactory.CreateSm120Client(hostName, port))
                {
                    // The records are copied into a local list first, so deleting on the device
                    // while looping does not change the collection being enumerated.
                    List<Tws120Entity> entities = client.ReadFile(metadata).Cast<Tws120Entity>().ToList();

                    foreach (Tws120Entity entity in entities)
                    {
                        // Every matching record is deleted, not just the first, so duplicates of
                        // the same code all go; if none matches, nothing is sent and no error is
                        // raised.
                        if (entity.Code == entityCode)
                        {
                            // The data bytes are dropped before the delete request, so only the
                            // code and the metadata go with it.
                            entity.CsvData = null;
                            client.DeleteEntity(entity, metadata);
                        }
                    }
                }
            }
            else
            {
                // On this path deleteEntity is false, so the general method either deletes the
                // whole file 82 or writes csvLigne under entityCode.
                EntiTy_SM120_Ecriture(hostName, port, 82, csvLigne, entityCode, deleteEntity, deleteFileAll);
            }
        }

        /// <summary>
        /// Each Ecrire_Effacer_ wrapper fixes only the file number; the flags then choose, in
        /// order, single-record delete, whole-file delete or write, as set out in
        /// EntiTy_SM120_Ecriture.
        /// </summary>
        public static void Ecrire_Effacer_PLU(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 37, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_vendeurs(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 68, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Races(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 4, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Barquette(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 9, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Espece(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 16, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Categorie(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 17, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_RaceBreed(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 18, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_TypeBreed(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            // Passes file number 18, the same number used by Ecrire_Effacer_RaceBreed.
            EntiTy_SM120_Ecriture(hostName, port, 18, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_PCInventaire(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 29, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Departement(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 32, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Famille(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 35, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Image(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 55, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Texte(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 56, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Ingredients(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 58, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_MessageSpecial(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 59, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Magasin(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 61, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Touche(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 65, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Taxe(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 74, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_AtelierAbatage(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 84, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Pays(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 85, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_AtelierDecoupe(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 86, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Tracabilite(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 87, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Stock(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 162, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_FamilleInfoSup(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 163, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_PLU_InfoSup(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 165, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_PLU_InfoSup2(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 174, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Allergenes_5100(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 178, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_PLU_InfoPROD(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 184, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Allergenes(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 203, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_E_Label(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 217, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Couleur(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 218, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Container(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 223, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Infocard(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 230, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_PlaylistElement(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 231, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Playlist(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 232, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        public static void Ecrire_Effacer_Infomat(string hostName, int port, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            EntiTy_SM120_Ecriture(hostName, port, 234, csvLigne, entityCode, deleteEntity, deleteFileAll);
        }

        /// <summary>
        /// Builds one record from csvLigne and entityCode, then opens a client and performs exactly
        /// one of three actions. deleteEntity takes priority over deleteFileAll, and the record is
        /// written only when both are false. For example, deleteEntity false with deleteFileAll
        /// true empties the whole file and ignores the record content, while both true deletes just
        /// the one record.
        /// </summary>
        public static void EntiTy_SM120_Ecriture(string hostName, int port, byte byteTypeEntity, string csvLigne, int entityCode, bool deleteEntity, bool deleteFileAll)
        {
            // BCD4 encoding is used here and in EntiTy_SM120_Ecriture_Multi, unlike the BCD2 used
            // by the read path and by the code-matching delete in Efface_TicketsEntete.
            TwsEntityMetadata metadata = Tws120MetadataFactory.CreateMetadata(byteTypeEntity, IntegralEncoding.BCD4);

            // The record is built before the branch, so csvLigne is encoded even when only a
            // delete is requested; Encoding.GetBytes throws ArgumentNullException for a null
            // string, so callers must pass a string, possibly empty, on every path.
            Tws120Entity entity = new Tws120Entity
            {
                Code = entityCode,
                CsvData = Encoding.GetEncoding(1252).GetBytes(csvLigne)
            };
            // Runs after Code and CsvData are set and before the client is opened, so the size
            // applied comes from the final record and a failure here happens before any connection
            // exists.
            entity.SetEffectiveRecordSize(metadata);

            using (var client = TwsClientFactory.CreateSm120Client(hostName, port))
            {
                // Deleting a single record sends the entity built above, so entityCode picks which
                // record is removed on the device.
                if (deleteEntity == true)
                {
                    client.DeleteEntity(entity, metadata);
                }
                else
                {
                    if (deleteFileAll == true)
                    {
                        // Removes the whole file described by the metadata; entityCode and
                        // csvLigne have no effect on this path.
                        client.DeleteFile(metadata);
                    }
                    else
                    {
                        // Writes the record under entityCode in the file chosen by byteTypeEntity.
                        client.WriteEntity(entity, metadata);
                    }
                }
            }
        }

        /// <summary>
        /// Writes every entity of the list into one file over a single connection, one WriteEntity
        /// call per item in list order. An empty list opens and closes the client without writing;
        /// a null list throws when the foreach starts. If a write throws, the items before it have
        /// already been sent and the rest are skipped, and the using block still disposes the
        /// client.
        /// </summary>
        public static void EntiTy_SM120_Ecriture_Multi(string hostName, int port, string csvLigne, byte byteTypeEntity, List<Tws120Entity> ListObjetsTws120Entity)
        {
            // Uses the same BCD4 metadata as the single-record write, so both write paths describe
            // the file the same way.
            TwsEntityMetadata metadata = Tws120MetadataFactory.CreateMetadata(byteTypeEntity, IntegralEncoding.BCD4);
            using (var client = TwsClientFactory.CreateSm120Client(hostName, port))
            {
                // The connection is opened once for the whole list instead of once per record, as
                // the single-record path does.
                foreach (Tws120Entity EntityFrom in ListObjetsTws120Entity)
                {
                    // A fresh entity is built from only Code and CsvData of each source item, and
                    // the CsvData bytes are sent as given, with no Windows-1252 conversion, so
                    // callers must supply already encoded bytes.
                    Tws120Entity entity = new Tws120Entity
                    {
                        Code = EntityFrom.Code,
                        CsvData = EntityFrom.CsvData,
                    };
                    // Sets the record size on the new entity against this file's metadata before
                    // each write, as the single-record path does.
                    entity.SetEffectiveRecordSize(metadata);
                    client.WriteEntity(entity, metadata);
                }
            }
        }
    }
}
