/*
 * Calls the static methods of the three scale classes against the scale on Host and Port. Where a
 * method reads or deletes, Write first puts records in place with a client. Each test then checks
 * what the method returned, or the codes that Scale.Codes reports for each file. SM-120 methods
 * take and return CSV text, while SM5100 and PC methods take entities and return JSON (parsed by
 * Json), pipe-separated text, or, for the PC class with a true flag, the entities. File numbers
 * follow the TwsFile attributes: 37 PLU, 38 second PLU, 35 groups, 32 departments, 65 keys, 68
 * clerks, 81 lines, 82 receipts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using DALRAVIA_DLL;
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using Xunit;

namespace DALRAVIA.Tests
{
    // DALRAVIA_SM120, DALRAVIA_SM5100 and DALRAVIA_BalPC called as another program calls them.
    public class ScaleClassesTests : ScaleTest
    {
        /// <summary>
        /// These seven bytes hold fourteen hexadecimal digits. Read as decimal and cut to thirteen,
        /// they give 2012345678901, the bar code that the receipt tests print and match when
        /// deleting.
        /// </summary>
        static readonly byte[] ReceiptBarCode = { 0x20, 0x12, 0x34, 0x56, 0x78, 0x90, 0x12 };

        static Dictionary<string, object> Json(object text)
        {
            // JavaScriptSerializer returns whole numbers that fit an int as boxed ints, which is
            // why Assert.Equal(12, json[...]) matches.
            return new JavaScriptSerializer().Deserialize<Dictionary<string, object>>((string)text);
        }

        void Write(ScaleType scaleType, params TwsEntity[] entities)
        {
            // One client of the given type writes every entity, each to the file its type's
            // TwsFile attribute names.
            using (var client = Client(scaleType))
                foreach (var entity in entities)
                    client.WriteEntity(entity);
        }

        [Fact]
        public void Sm120_ReadsRecordsAsCsvAndAsJson()
        {
            // After the CSV come the code (7) and two flags. Both false means write; later tests
            // set the first flag to delete one code and the second to clear the file.
            DALRAVIA_SM120.Ecrire_Effacer_PLU(Host, Port, "12,Pâté,3€", 7, false, false);

            // The text read back is the record's CSV with its code appended after a comma. With
            // false the same record comes as JSON with csvdata and code. The tax file holds
            // nothing, so its read is empty.
            Assert.Equal(new[] { "12,Pâté,3€,7" }, DALRAVIA_SM120.Lecture_PLU(Host, Port, true).Cast<string>());
            var json = Json(DALRAVIA_SM120.Lecture_PLU(Host, Port, false).Cast<string>().Single());
            Assert.Equal("12,Pâté,3€", json["csvdata"]);
            Assert.Equal(7, json["code"]);
            Assert.Empty(DALRAVIA_SM120.Lecture_Taxe(Host, Port, true));
        }

        [Fact]
        public void Sm120_WritesDeletesAndClears()
        {
            // Writes clerks 1 to 3 and then deletes code 2. The read lists codes in order because
            // the scale keeps each file sorted by code.
            foreach (int code in new[] { 1, 2, 3 })
                DALRAVIA_SM120.Ecrire_Effacer_vendeurs(Host, Port, "v" + code, code, false, false);
            DALRAVIA_SM120.Ecrire_Effacer_vendeurs(Host, Port, "", 2, true, false);
            Assert.Equal(new[] { "v1,1", "v3,3" }, DALRAVIA_SM120.Lecture_vendeurs(Host, Port, true).Cast<string>());

            // The clear flag empties the whole clerk file, 68.
            DALRAVIA_SM120.Ecrire_Effacer_vendeurs(Host, Port, "", 0, false, true);
            Assert.Empty(Scale.Codes(68));

            var list = new List<Tws120Entity>
            {
                new Tws120Entity { Code = 10, CsvData = new byte[] { 0x41 } },
                new Tws120Entity { Code = 11, CsvData = new byte[] { 0x42 } }
            };
            // Each entity of the list goes into file 82, the number passed, under its own code.
            DALRAVIA_SM120.EntiTy_SM120_Ecriture_Multi(Host, Port, "", 82, list);
            Assert.Equal(new[] { 10, 11 }, Scale.Codes(82));

            // Deleting code 10 leaves 11. The lines call, with both flags false, writes "ligne" as
            // code 4.
            DALRAVIA_SM120.Efface_TicketsEntete(Host, Port, "", 10, true, false);
            Assert.Equal(new[] { 11 }, Scale.Codes(82));
            DALRAVIA_SM120.Efface_TicketsLignes(Host, Port, "ligne", 4, false, false);
            Assert.Equal(new[] { "ligne,4" }, DALRAVIA_SM120.Lecture_TicketsLignes(Host, Port, true).Cast<string>());
        }

        [Fact]
        public void Sm5100_ReadsFilesAsJson()
        {
            // Each of the five files holds one record, so each read below returns exactly one JSON
            // string. The file number is passed to every read.
            Write(ScaleType.SM5100,
                  new TwsWeighing { Code = 1, PluCode = 12 }, new TwsReceipt { Code = 2, TotalNet = 300 },
                  new TwsPlu { Code = 3, Name = "Rôti" }, new TwsClerk { Code = 4, Name = "Marie" },
                  new TwsPresetKey { Code = 5, SwitchNumber = 9 });

            Assert.Equal(12, Json(DALRAVIA_SM5100.SM5100_Lecture_TicketsLignes(Host, Port, 81).Cast<string>().Single())["PluCode"]);
            Assert.Equal(300, Json(DALRAVIA_SM5100.SM5100_Lecture_TicketsEntete(Host, Port, 82).Cast<string>().Single())["TotalNet"]);
            Assert.Equal("Rôti", Json(DALRAVIA_SM5100.SM5100_Lecture_PLU(Host, Port, 37).Cast<string>().Single())["Name"]);
            Assert.Equal("Marie", Json(DALRAVIA_SM5100.SM5100_Lecture_Vendeurs(Host, Port, 68).Cast<string>().Single())["Name"]);
            Assert.Equal(9, Json(DALRAVIA_SM5100.SM5100_Lecture_Touche(Host, Port, 65).Cast<string>().Single())["SwitchNumber"]);
        }

        [Fact]
        public void Sm5100_ReceiptsAndLinesAsText()
        {
            Write(ScaleType.SM5100,
                  new TwsReceipt { Code = 42, TotalBarCodeData = ReceiptBarCode, TotalRealTimeDate = new DateTime(2026, 12, 11),
                                   TotalRealTimeTime = new TimeSpan(10, 30, 5), TotalNet = 1250, TotalClerkName = "Marie", TotalDiscount = 50 },
                  new TwsWeighing { Code = 1, PluCode = 12, Weight = 500, Quantity = 1, UnitPrice = 990, ItemName = "Pâté", TaxRate = 55,
                                    Flags = 4, MarkdownType = TwsMarkdownType.Start1, UnitPriceAfterDiscount = 900, TotalReceiptCode = 42,
                                    ItemReceiptCode = 3, BarCodeData = new byte[] { 0x02, 0x00, 0x12 } },
                  new TwsWeighing { Code = 2, PluCode = 13, TotalReceiptCode = 43 });

            // Fields are code, 13-digit bar code, date as yyyyMMdd, TotalNet, time as HH:mm:ss,
            // clerk name and TotalDiscount. Only receipt 42 exists, so there is one line.
            Assert.Equal("42|2012345678901|20261211|1250|10:30:05|Marie|50",
                         DALRAVIA_SM5100.Lecture_TicketsEntete_RetourChaine(Host, Port, ScaleType.SM5100));
            // The order is PluCode, Weight, Quantity, 990 in both the fourth and fifth fields,
            // ItemName, TaxRate, Flags, the markdown's name, UnitPriceAfterDiscount,
            // TotalReceiptCode, ItemReceiptCode and bar code. Fit pads the three bar code bytes to
            // the seven of TwsSize (02 00 12 00 00 00 00), and their first 13 digits are
            // 0200120000000.
            const string line42 = "12|500|1|990|990|Pâté|55|4|Start1|900|42|3|0200120000000";
            // With "42" and false, only the weighing whose TotalReceiptCode is 42 is listed.
            Assert.Equal(line42, DALRAVIA_SM5100.Lecture_TicketsLignes_RetourChaine(Host, Port, "42", ScaleType.SM5100, false));
            // With "" and true, every line comes, in code order, joined by Environment.NewLine.
            // The second weighing's MarkdownType of 0 has no name, so it prints as 0, and its
            // unset bar code becomes seven zero bytes.
            Assert.Equal(line42 + Environment.NewLine + "13|0|0|0|0||0|0|0|0|43|0|0000000000000",
                         DALRAVIA_SM5100.Lecture_TicketsLignes_RetourChaine(Host, Port, "", ScaleType.SM5100, true));
        }

        [Fact]
        public void Sm5100_WritesPluAndKeyObject()
        {
            DALRAVIA_SM5100.Ecriture_PLU(Host, Port, new TwsPlu { Code = 3, UnitPrice = 250, Ingredient = "sel" });
            DALRAVIA_SM5100.Ecriture_TOUCHE_OBJ(Host, Port, new TwsPresetKey { Code = 8, KeyType = TwsPresetKeyType.Clerk });

            using (var client = Client())
            {
                var plu = client.ReadFile<TwsPlu>().Single();
                Assert.Equal(250, plu.UnitPrice);
                // SynchronizeStructureFlagsWithProperties yields 1 here: 1 for the ingredient, 0
                // for a DiscountDayOfWeek of 0, and 0 for the default ManualMode traceability. The
                // entity was passed with 0, so the write must set the flags.
                Assert.Equal(1, plu.StructureFlags);
                Assert.Equal(TwsPresetKeyType.Clerk, client.ReadFile<TwsPresetKey>().Single(k => k.Code == 8).KeyType);
            }
        }

        [Theory]
        [InlineData(0, TwsPresetKeyType.FreeArticle)]
        [InlineData(1, TwsPresetKeyType.Subtotal)]
        [InlineData(2, TwsPresetKeyType.Discount)]
        [InlineData(6, TwsPresetKeyType.Clerk)]
        [InlineData(4, TwsPresetKeyType.FreeArticle)]
        public void Sm5100_KeyTypeMapping(int value, TwsPresetKeyType keyType)
        {
            // Arguments 1, 3 and 7 are expected to give key code 100000 + 2000 + 7 = 102007, with
            // 55 as SwitchNumber. Values 0, 1, 2 and 6 map to the key type of the same number.
            // Value 4, which TwsPresetKeyType lacks, falls back to FreeArticle.
            DALRAVIA_SM5100.Ecriture_TOUCHE(Host, Port, 1, 3, 7, 55, "Jambon", value);

            using (var client = Client())
            {
                var key = client.ReadFile<TwsPresetKey>().Single();
                Assert.Equal(100000 + 2000 + 7, key.Code);
                Assert.Equal(keyType, key.KeyType);
                Assert.Equal(55, key.SwitchNumber);
                Assert.Equal("Jambon", key.Name);
            }
        }

        [Fact]
        public void Sm5100_DeletesWhatItNames()
        {
            Write(ScaleType.SM5100,
                  new TwsPlu { Code = 1 }, new TwsPlu { Code = 2 }, new TwsPluGroup { Code = 3 }, new TwsPresetKey { Code = 4 },
                  new TwsClerk { Code = 5 }, new TwsClerk { Code = 6 },
                  new TwsReceipt { Code = 42, TotalBarCodeData = ReceiptBarCode }, new TwsReceipt { Code = 43 },
                  new TwsWeighing { Code = 1, TotalReceiptCode = 42 }, new TwsWeighing { Code = 2, TotalReceiptCode = 42 },
                  new TwsWeighing { Code = 3, TotalReceiptCode = 43 });

            DALRAVIA_SM5100.Supprime_PLU(Host, Port, 1, ScaleType.SM5100);
            Assert.Equal(new[] { 2 }, Scale.Codes(37));
            DALRAVIA_SM5100.Supprime_OBJ(Host, Port, new TwsClerk { Code = 5 }, ScaleType.SM5100);
            Assert.Equal(new[] { 6 }, Scale.Codes(68));
            // A bar code differing from receipt 42's in its last digit deletes nothing. The
            // matching one removes the receipt and weighings 1 and 2, whose TotalReceiptCode is
            // 42, leaving weighing 3.
            DALRAVIA_SM5100.Supprime_Ticket_ParcoursComplet_EntetEtLigne_ById(Host, Port, 42, "2012345678900", ScaleType.SM5100);
            Assert.Equal(new[] { 42, 43 }, Scale.Codes(82));
            DALRAVIA_SM5100.Supprime_Ticket_ParcoursComplet_EntetEtLigne_ById(Host, Port, 42, "2012345678901", ScaleType.SM5100);
            Assert.Equal(new[] { 43 }, Scale.Codes(82));
            Assert.Equal(new[] { 3 }, Scale.Codes(81));

            // Together the three clears empty the PLU, group, key, line and receipt files, but
            // clerk 6 stays in file 68.
            DALRAVIA_SM5100.Supprime_PLU_ALL(Host, Port, ScaleType.SM5100);
            DALRAVIA_SM5100.Supprime_Touche_ALL(Host, Port, ScaleType.SM5100);
            DALRAVIA_SM5100.Supprime_Ticket_ALL(Host, Port, ScaleType.SM5100);
            foreach (int file in new[] { 37, 35, 65, 81, 82 })
                Assert.Empty(Scale.Codes(file));
            Assert.Equal(new[] { 6 }, Scale.Codes(68));
        }

        [Fact]
        public void PC_ReadsFilesAsObjectsAndAsJson()
        {
            // A PC weighing's code begins with its receipt's number, so 42001 is a line of receipt
            // 42. With true each PC read returns the entities, cast here to their PC types; with
            // false it returns their JSON.
            Write(ScaleType.PC_N4,
                  new TwsPCWeighing { Code = 42001, ItemCode = 8 }, new TwsPCReceipt { Code = 42, TotalNet = 300 },
                  new TwsPlu { Code = 3, Name = "Rôti" }, new TwsClerk { Code = 4, Name = "Marie" },
                  new TwsPluGroup { Code = 5, Name = "Porc" }, new TwsDepartment { Code = 6, Name = "Boucherie" },
                  new TwsPCPresetKey { Code = 7, SwitchNumber = 3, KeyType = TwsPCPresetKeyType.MessageItem });

            Assert.Equal(8, ((TwsPCWeighing)DALRAVIA_BalPC.Lecture_TicketsLignes(Host, Port, ScaleType.PC_N4, true)[0]).ItemCode);
            Assert.Equal(8, Json(DALRAVIA_BalPC.Lecture_TicketsLignes(Host, Port, ScaleType.PC_N4, false)[0])["ItemCode"]);
            Assert.Equal(300, ((TwsPCReceipt)DALRAVIA_BalPC.Lecture_TicketsEntete(Host, Port, ScaleType.PC_N4, true)[0]).TotalNet);
            Assert.Equal(300, Json(DALRAVIA_BalPC.Lecture_TicketsEntete(Host, Port, ScaleType.PC_N4, false)[0])["TotalNet"]);
            Assert.Equal("Rôti", ((TwsPlu)DALRAVIA_BalPC.Lecture_PLU(Host, Port, ScaleType.PC_N4, true)[0]).Name);
            Assert.Equal("Rôti", Json(DALRAVIA_BalPC.Lecture_PLU(Host, Port, ScaleType.PC_N4, false)[0])["Name"]);
            Assert.Equal("Marie", Json(DALRAVIA_BalPC.Lecture_Vendeurs(Host, Port, ScaleType.PC_N4, false)[0])["Name"]);
            Assert.Equal("Porc", Json(DALRAVIA_BalPC.Lecture_Famille(Host, Port, ScaleType.PC_N4, false)[0])["Name"]);
            Assert.Equal("Boucherie", Json(DALRAVIA_BalPC.Lecture_Rayon(Host, Port, ScaleType.PC_N4, false)[0])["Name"]);
            Assert.Equal(3, Json(DALRAVIA_BalPC.Lecture_Touche(Host, Port, ScaleType.PC_N4, false)[0])["SwitchNumber"]);
            Assert.Equal(TwsPCPresetKeyType.MessageItem, ((TwsPCPresetKey)DALRAVIA_BalPC.Lecture_Touche(Host, Port, ScaleType.PC_N4, true)[0]).KeyType);
        }

        [Fact]
        public void PC_ReceiptsAndLinesAsText()
        {
            Write(ScaleType.PC_N4,
                  new TwsPCReceipt { Code = 42, TotalBarCodeData = ReceiptBarCode, TotalRealTimeDate = new DateTime(2026, 12, 11),
                                     TotalRealTimeTime = new TimeSpan(9, 5, 0), TotalNet = 1250, TotalClerkName = "Marie", TotalDiscount = 50 },
                  new TwsPCWeighing { Code = 42001, PluCode = 3325, Weight = 500, Quantity = 1, PriceAfterUnitPriceOverride = 990,
                                      ActualPrice = 495, ItemName = "Pâté", TaxRate = 55, Flags = 4, UnitPriceAfterDiscount = 900, ItemCode = 8 },
                  new TwsPCWeighing { Code = 42002, PluCode = 12, Flags = 3 },
                  new TwsPCWeighing { Code = 4300, PluCode = 13 },
                  new TwsPCWeighing { Code = 42, PluCode = 14 },
                  new TwsPCWeighing { Code = 420001, PluCode = 15 });

            // The PC header prints the date as yyMMdd (261211), where the SM5100 header prints
            // 20261211.
            Assert.Equal("42|2012345678901|261211|1250|09:05:00|Marie|50",
                         DALRAVIA_BalPC.Lecture_TicketsEntete_RetourChaine(Host, Port, ScaleType.PC_N4));
            // The lines expected for "42" are those whose code divided by 1000 is 42: 42001 and
            // 42002, not 4300 (4), 42 (0) or 420001 (420). PriceAfterUnitPriceOverride and
            // ActualPrice fill the fourth and fifth fields. Flags 4 shows as Correction and Flags
            // 3 as an empty field. ItemCode and the weighing's code come before the bar code.
            Assert.Equal("3325|500|1|990|495|Pâté|55|Correction|0|900|8|42001|0000000000000" + Environment.NewLine
                         + "12|0|0|0|0||0||0|0|0|42002|0000000000000",
                         DALRAVIA_BalPC.Lecture_TicketsLignes_RetourChaine(Host, Port, "42", ScaleType.PC_N4, false));
            // With true, all five weighings come back whatever receipt is passed. There is no
            // trailing newline, so the split gives five parts.
            Assert.Equal(5, DALRAVIA_BalPC.Lecture_TicketsLignes_RetourChaine(Host, Port, "42", ScaleType.PC_N4, true)
                                          .Split(new[] { Environment.NewLine }, StringSplitOptions.None).Length);
        }

        [Fact]
        public void PC_PluNameHelpers()
        {
            int maxSize = DALRAVIA_BalPC.GetPluNameMaxSize();
            Assert.Equal(TwsMetadataManager.Default.GetPropertyMetadataFor<TwsPlu, string>(p => p.Name).MaxSize, maxSize);
            // Both helpers lead each line with character 5 and join the lines with \r, whether the
            // input separates them with \r\n or \n.
            Assert.Equal("\u0005Jambon\r\u0005blanc", DALRAVIA_BalPC.GetCreateTwsMultiLineText("Jambon\r\nblanc"));
            Assert.Equal("\u0005Jambon\r\u0005blanc", DALRAVIA_BalPC.MultiLine("Jambon\nblanc"));
            // The text becomes one line of 1 + maxSize + 10 characters, which is cut back to
            // maxSize.
            Assert.Equal(maxSize, DALRAVIA_BalPC.MultiLine(new string('x', maxSize + 10)).Length);
        }

        [Fact]
        public void PC_WritesEntities()
        {
            DALRAVIA_BalPC.Ecriture_objEntity(Host, Port, new TwsClerk { Code = 4 }, ScaleType.PC_N4);
            DALRAVIA_BalPC.Ecriture_RayonFamille(Host, Port, new TwsPluGroup { Code = 5, DepartmentCode = 6 }, ScaleType.PC_N4);
            DALRAVIA_BalPC.Ecriture_PLU(Host, Port, new TwsPlu { Code = 3 });
            DALRAVIA_BalPC.Ecriture_TOUCHE_OBJ(Host, Port, new TwsPCPresetKey { Code = 9, KeyType = TwsPCPresetKeyType.MessageItem });
            // Writes country 250, France, to file 85 (TwsCountry's file), and it is read back
            // below by its code.
            DALRAVIA_BalPC.Ecriture_Traca_Country(Host, Port, 250, "France");

            Assert.Equal(new[] { 4 }, Scale.Codes(68));
            Assert.Equal(new[] { 5 }, Scale.Codes(35));
            Assert.Equal(new[] { 3 }, Scale.Codes(37));
            Assert.Equal(new[] { 9 }, Scale.Codes(65));
            using (var client = Client(ScaleType.PC_N4))
                Assert.Equal("France", client.ReadFile<TwsCountry>().Single(c => c.Code == 250).Name);
        }

        [Theory]
        [InlineData(0, TwsPCPresetKeyType.MenuItem)]
        [InlineData(1, TwsPCPresetKeyType.CategoryItem)]
        [InlineData(2, TwsPCPresetKeyType.SpecialItem)]
        [InlineData(5, TwsPCPresetKeyType.FunctionItem)]
        [InlineData(6, TwsPCPresetKeyType.MessageItem)]
        [InlineData(9, (TwsPCPresetKeyType)9)]
        public void PC_KeyTypeMapping(int value, TwsPCPresetKeyType keyType)
        {
            // Arguments 0, 2 and 4 are expected to give key code 1004. Values 0, 1, 2, 5 and 6 map
            // to the PC key type of that number. Value 9, which has no member, passes through
            // unchanged, whereas the SM5100 method turns an unknown 4 into FreeArticle.
            DALRAVIA_BalPC.Ecriture_TOUCHE(Host, Port, 0, 2, 4, 55, "Jambon", value);

            using (var client = Client(ScaleType.PC_N4))
            {
                var key = client.ReadFile<TwsPCPresetKey>().Single();
                Assert.Equal(1004, key.Code);
                Assert.Equal(keyType, key.KeyType);
                Assert.Equal("Jambon", key.Name);
            }
        }

        [Fact]
        public void PC_ToNumericBarCode()
        {
            var data = new byte[] { 0x20, 0x12, 0x34, 0x56 };
            // Start counts bytes and length counts hexadecimal digits read as decimal. From byte
            // 1, the digits 12 34 56 give 123456, or 12345 when cut at five.
            Assert.Equal("123456", DALRAVIA_BalPC.ToNumericBarCode(data, 1, 6));
            Assert.Equal("12345", DALRAVIA_BalPC.ToNumericBarCode(data, 1, 5));
            // A digit above 9, such as the A in A4 or the B in 4B, gives null. So does asking for
            // 9 digits from 4 bytes, which hold only 8, or passing null.
            Assert.Null(DALRAVIA_BalPC.ToNumericBarCode(new byte[] { 0x12, 0xA4 }, 0, 4));
            Assert.Null(DALRAVIA_BalPC.ToNumericBarCode(new byte[] { 0x12, 0x4B }, 0, 4));
            Assert.Null(DALRAVIA_BalPC.ToNumericBarCode(data, 0, 9));
            Assert.Null(DALRAVIA_BalPC.ToNumericBarCode(null, 0, 2));
        }

        [Fact]
        public void PC_DeletesWhatItNames()
        {
            Write(ScaleType.PC_N4,
                  new TwsPlu { Code = 1 }, new TwsPlu { Code = 2 }, new TwsPCPlu2 { Code = 1 }, new TwsPCPlu2 { Code = 2 },
                  new TwsPluGroup { Code = 3 }, new TwsDepartment { Code = 4 }, new TwsPCPresetKey { Code = 5 }, new TwsClerk { Code = 6 },
                  new TwsPCReceipt { Code = 42, TotalBarCodeData = ReceiptBarCode }, new TwsPCReceipt { Code = 43 },
                  new TwsPCWeighing { Code = 42001 }, new TwsPCWeighing { Code = 42002 }, new TwsPCWeighing { Code = 43001 });

            // Deleting PLU 1 also deletes its second record in file 38, keeping code 2 in both
            // files.
            DALRAVIA_BalPC.Supprime_PLU(Host, Port, 1, ScaleType.PC_N4);
            Assert.Equal(new[] { 2 }, Scale.Codes(37));
            Assert.Equal(new[] { 2 }, Scale.Codes(38));
            DALRAVIA_BalPC.Supprime_Ticket_ParcoursComplet_EntetEtLigne_ById(Host, Port, 42, "2012345678900", ScaleType.PC_N4);
            Assert.Equal(new[] { 42, 43 }, Scale.Codes(82));
            DALRAVIA_BalPC.Supprime_Ticket_ParcoursComplet_EntetEtLigne_ById(Host, Port, 42, "2012345678901", ScaleType.PC_N4);
            Assert.Equal(new[] { 43 }, Scale.Codes(82));
            Assert.Equal(new[] { 43001 }, Scale.Codes(81));
            DALRAVIA_BalPC.Supprime_OBJ(Host, Port, new TwsClerk { Code = 6 }, ScaleType.PC_N4);
            // Clears both groups (35) and departments (32) but leaves the PLU file.
            DALRAVIA_BalPC.Supprime_RayonsFamilles_ALL(Host, Port, ScaleType.PC_N4);
            Assert.Empty(Scale.Codes(35));
            Assert.Empty(Scale.Codes(32));
            Assert.Equal(new[] { 2 }, Scale.Codes(37));

            DALRAVIA_BalPC.Supprime_PLU_ALL(Host, Port, ScaleType.PC_N4);
            DALRAVIA_BalPC.Supprime_Touche_ALL(Host, Port, ScaleType.PC_N4);
            DALRAVIA_BalPC.Supprime_Ticket_ALL(Host, Port, ScaleType.PC_N4);
            // Clerk 6 was removed by Supprime_OBJ, so file 68 is empty too.
            foreach (int file in new[] { 37, 38, 65, 68, 81, 82 })
                Assert.Empty(Scale.Codes(file));
        }
    }
}
