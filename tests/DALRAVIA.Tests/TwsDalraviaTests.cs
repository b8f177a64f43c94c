using System;
using System.IO;
using System.Linq;
using DALRAVIA_DLL;
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using TWS.DALRAVIA;
using Xunit;

namespace DALRAVIA.Tests
{
    // The TWS.DALRAVIA calls, made with an article and a host and port.
    public class TwsDalraviaTests : ScaleTest
    {
        /// <summary>
        /// Base article shared by the conversion and creation tests: a two-line name split by CRLF,
        /// font sizes 6 and 5, and empty strings for the optional texts.
        /// </summary>
        static GALVONEX_Article_Digi Article()
        {
            return new GALVONEX_Article_Digi
            {
                code = 21, name = "Rôti\r\nde porc", price = 1590, famille = 5, tare = 10, dlv = 3, dlc = 4, qte = 1, idTva = 2,
                ingredt = "porc, sel", taillePolice = 6, taillePoliceIngdt = 5, codeBarre = 2012345000000, formatEtiquette = 1,
                categorie = "", numLot = "", origine = "", energie = "", numILU = "", sDtDebPromo = "", sDtFinPromo = ""
            };
        }

        /// <summary>
        /// Adds the ILU, lot, category, origin, energy and image values that the complement tests
        /// look for under code 21 or lot code 7.
        /// </summary>
        static GALVONEX_Article_Digi ArticleWithComplements()
        {
            var article = Article();
            article.numILU = "ILU 123";
            article.numLot = "L42";
            article.categorie = "Cat A";
            article.idTracab = 7;
            article.origine = "France";
            article.energie = "1000 kJ";
            article.codeImage = 3;
            return article;
        }

        /// <summary>
        /// Reads the whole entity file through a PC_N4 client and returns the one record with this
        /// code. Single throws when that code is missing or repeated, which fails the test.
        /// </summary>
        T ReadOne<T>(int code) where T : TwsCodedEntity, new()
        {
            using (var client = Client(ScaleType.PC_N4))
                return client.ReadFile<T>().Single(e => e.Code == code);
        }

        [Fact]
        public void DepartmentAndGroup_WithTheirDefaults()
        {
            // A code of 0 with an empty name is stored as code 99 named "NC", as the reads below
            // check.
            Assert.Equal("1", GALVONEX_TWS_PLU.PLU_DEP_Ecrire_TwsDepartment_Rayon(Host, Port, 0, "", ScaleType.PC_N4));
            Assert.Equal("1", GALVONEX_TWS_PLU.PLU_DEP_Ecrire_TwsDepartment_Rayon(Host, Port, 5, "Boucherie", ScaleType.PC_N4));
            // A group without its own code or name takes its department's. (5, "Boucherie", 0, "")
            // gives group 5 "Boucherie" in department 5, while all zeros give group 99 "NC" in
            // department 99.
            Assert.Equal("1", GALVONEX_TWS_PLU.PLU_GROUPE_Ecrire_TwsPluGroup_Famille(Host, Port, 0, "", 0, "", ScaleType.PC_N4));
            Assert.Equal("1", GALVONEX_TWS_PLU.PLU_GROUPE_Ecrire_TwsPluGroup_Famille(Host, Port, 5, "Boucherie", 0, "", ScaleType.PC_N4));
            Assert.Equal("1", GALVONEX_TWS_PLU.PLU_GROUPE_Ecrire_TwsPluGroup_Famille(Host, Port, 5, "Boucherie", 12, "Porc", ScaleType.PC_N4));

            Assert.Equal("NC", ReadOne<TwsDepartment>(99).Name);
            Assert.Equal("Boucherie", ReadOne<TwsDepartment>(5).Name);
            var groups = new[] { ReadOne<TwsPluGroup>(99), ReadOne<TwsPluGroup>(5), ReadOne<TwsPluGroup>(12) };
            Assert.Equal(new[] { "NC", "Boucherie", "Porc" }, groups.Select(g => g.Name));
            Assert.Equal(new[] { 99, 5, 5 }, groups.Select(g => g.DepartmentCode));
        }

        [Theory]
        [InlineData(ScaleType.SM120)]
        [InlineData(ScaleType.SM5100)]
        [InlineData(ScaleType.PC_N4)]
        [InlineData(ScaleType.LP_SC3)]
        public void Plu_WriteDeleteDeleteAll_ByScaleType(ScaleType scaleType)
        {
            foreach (int code in new[] { 1, 2 })
                Assert.Equal("1", GALVONEX_TWS_PLU.PLU_ecrire(Host, Port, code, "plu" + code, new TwsPlu { Code = code, UnitPrice = code * 100 }, scaleType));

            // SM120 is read back through its own reader, whose entries are "name,code". Other
            // types are checked by unit price, 2 × 100 = 200.
            if (scaleType == ScaleType.SM120)
                Assert.Equal(new[] { "plu1,1", "plu2,2" }, DALRAVIA_SM120.Lecture_PLU(Host, Port, true).Cast<string>());
            else
                Assert.Equal(200, ReadOne<TwsPlu>(2).UnitPrice);
            Assert.Equal("1", GALVONEX_TWS_PLU.PLU_supprime(Host, Port, 1, scaleType));
            // After deleting code 1 only code 2 is left in file 37, and the delete-all then
            // empties it.
            Assert.Equal(new[] { 2 }, Scale.Codes(37));
            Assert.Equal("1", GALVONEX_TWS_PLU.PLU_supprime_All(Host, Port, scaleType));
            Assert.Empty(Scale.Codes(37));
        }

        [Fact]
        public void Plu_RefusedByTheScale_AnswersTheException()
        {
            // Refusals come back as strings rather than thrown exceptions, here for a null PLU on
            // SM120 and a code-0 PLU on PC_N4.
            Assert.StartsWith("Exception : ", GALVONEX_TWS_PLU.PLU_ecrire(Host, Port, 0, "plu0", null, ScaleType.SM120));
            Assert.StartsWith("Exception : ", GALVONEX_TWS_PLU.PLU_ecrire(Host, Port, 0, "", new TwsPlu(), ScaleType.PC_N4));
        }

        [Fact]
        public void WeighedArticle_WithPromotion_ToTwsPlu()
        {
            var article = ArticleWithComplements();
            article.pesable = true;
            article.sDtDebPromo = "20181116081200";
            article.sDtFinPromo = "20181130193045";
            article.rPrixPromo1 = 1290;
            article.rLimDegressPds1 = 500;
            article.temperatureMin = -2;
            article.temperatureMax = 4;

            var plu = GALVONEX_TWS_PLU.GALVONEX_Article_Digi_To_TWSPLU(article, ScaleType.PC_N4);

            // Each name line gets the font size 6 as a leading control character, and CRLF becomes
            // CR.
            Assert.Equal("\u0006Rôti\r\u0006de porc", plu.Name);
            Assert.Equal("\u0005porc, sel", plu.Ingredient);
            Assert.Equal((TwsLabelFormat)17, plu.Label1Format);
            // The weighed article expects codeBarre 2012345000000 followed by a 1; the unit
            // article below expects a trailing 0.
            Assert.Equal(20123450000001, plu.BarCodeData);
            Assert.Equal(TwsQuantitySymbol.Kilogramme, plu.QuantitySymbol);
            Assert.Equal(TwsPluNormalFlags1.Plu1 | TwsPluNormalFlags1.WeightPrice | TwsPluNormalFlags1.IncludeBarcodeinPlu
                         | TwsPluNormalFlags1.IncludeText3InPlu, plu.NormalFlags1);
            // Promotion strings in yyyyMMddHHmmss are split into date and time: "20181116081200"
            // gives 16 November 2018 and 08:12:00.
            Assert.Equal(new DateTime(2018, 11, 16), plu.DiscountStartDate);
            Assert.Equal(new TimeSpan(8, 12, 0), plu.DiscountStartTime);
            Assert.Equal(new DateTime(2018, 11, 30), plu.DiscountEndDate);
            Assert.Equal(new TimeSpan(19, 30, 45), plu.DiscountEndTime);
            Assert.Equal(127, plu.DiscountDayOfWeek);
            Assert.Equal(1290, plu.DiscountWithinFirstLimit);
            // Although rLimDegressPds1 is 500, the weighed article keeps a zero first limit, and
            // its promotion price goes into DiscountWithinFirstLimit.
            Assert.Equal(0, plu.DiscountFirstLimit);
            Assert.Equal(4002, plu.StorageTemperature1);
            Assert.Equal(4004, plu.StorageTemperature2);
            Assert.Equal(TwsTraceabilityMode.DynamicCategoryMode, plu.TraceabilityMode);
            // The energy text is expected under the article code, with IncludeText3InPlu set
            // above. The unit test, whose energy is empty, expects 0 and no such flag.
            Assert.Equal(21, plu.Text3CodeUpTo99999999);
        }

        [Fact]
        public void UnitArticle_WithDegressiveLimits_ToTwsPlu()
        {
            var article = ArticleWithComplements();
            article.formatEtiquette = 0;
            article.energie = "";
            article.rLimDegressPds1 = 500;
            article.rLimDegressPds2 = 1000;
            article.rPrixPromo1 = 1490;
            article.rPrixPromo2 = 1390;

            var plu = GALVONEX_TWS_PLU.GALVONEX_Article_Digi_To_TWSPLU(article, ScaleType.SM5100);

            Assert.Equal((TwsLabelFormat)0, plu.Label1Format);
            Assert.Equal(20123450000000, plu.BarCodeData);
            Assert.Equal(TwsQuantitySymbol.u_Art, plu.QuantitySymbol);
            Assert.Equal(TwsPluNormalFlags1.Plu1 | TwsPluNormalFlags1.UnitPrice | TwsPluNormalFlags1.WeightPrice
                         | TwsPluNormalFlags1.IncludeBarcodeinPlu, plu.NormalFlags1);
            Assert.Equal(new[] { 500, 1000, 1490, 1390 },
                         new[] { plu.DiscountFirstLimit, plu.DiscountSecondLimit, plu.DiscountWithinFirstLimit, plu.DiscountWithinSecondLimit });
            // Two limits with two prices give OverrideTwoLimitSelectOne, with each value in its
            // own field.
            Assert.Equal(TwsDiscountType.OverrideTwoLimitSelectOne, plu.DiscountType);
            Assert.Equal(0, plu.StorageTemperature1);
            Assert.Equal(0, plu.Text3CodeUpTo99999999);
            // With complements the mode is CategoryMode, while the plain Article() without them
            // gives ManualMode.
            Assert.Equal(TwsTraceabilityMode.CategoryMode, plu.TraceabilityMode);
            Assert.Equal(TwsTraceabilityMode.ManualMode, GALVONEX_TWS_PLU.GALVONEX_Article_Digi_To_TWSPLU(Article(), ScaleType.SM5100).TraceabilityMode);
        }

        [Fact]
        public void PcArticle_WithItsComplements()
        {
            // On PC_N4 one call writes the PLU and its complements: text and country under the
            // article code, lot and category under idTracab 7, and the image code in the PC PLU 2
            // record.
            Assert.Equal("1", GALVONEX_TWS_PLU.GALVONEX_Cree_PLU(ArticleWithComplements(), "", ScaleType.PC_N4, Host, Port));

            Assert.Equal(1590, ReadOne<TwsPlu>(21).UnitPrice);
            var text = ReadOne<TwsText>(21);
            Assert.Equal("\u00061000 kJ", text.Description);
            Assert.Equal(21, text.Label);
            var lot = ReadOne<TwsLot>(7);
            Assert.Equal(new object[] { "L42", 7, 21 }, new object[] { lot.LotNumber, lot.CategoryCode, lot.OriginCountryCode });
            Assert.Equal("France", ReadOne<TwsCountry>(21).Name);
            Assert.Equal("Cat A", ReadOne<TwsCategory>(7).Name);
            Assert.Equal(3, ReadOne<TwsPCPlu2>(21).Image1Code);
        }

        [Fact]
        public void Sm5100Article_ComplementsOnlyWithTraceability()
        {
            // On SM5100 the plain creation writes only the PLU, and files 56 and 87 stay empty.
            Assert.Equal("1", GALVONEX_TWS_PLU.GALVONEX_Cree_PLU(ArticleWithComplements(), "", ScaleType.SM5100, Host, Port));
            Assert.Equal(new[] { 21 }, Scale.Codes(37));
            Assert.Empty(Scale.Codes(56));
            Assert.Empty(Scale.Codes(87));

            // The traceability variant writes the ILU number, prefixed with font size 6, as the
            // text and the lot under code 7, but nothing in file 38.
            Assert.Equal("1", GALVONEX_TWS_PLU.GALVONEX_Cree_PLU_Tracabilite(ArticleWithComplements(), "", ScaleType.SM5100, Host, Port));
            Assert.Equal("\u0006ILU 123", ReadOne<TwsText>(21).Description);
            Assert.Equal(7, ReadOne<TwsLot>(7).CategoryCode);
            Assert.Empty(Scale.Codes(38));

            var noLotCode = ArticleWithComplements();
            noLotCode.idTracab = 0;
            // Without a lot code (idTracab 0) the traceability call answers with an exception
            // string.
            Assert.StartsWith("Exception : ", GALVONEX_TWS_PLU.GALVONEX_Cree_PLU_Tracabilite(noLotCode, "", ScaleType.SM5100, Host, Port));
        }

        [Fact]
        public void CreePlu_RefusedByTheScale_AnswersTheException()
        {
            var noCode = ArticleWithComplements();
            noCode.code = 0;
            // An article code of 0 is refused by both creation calls, on SM5100 and on SM120.
            Assert.StartsWith("Exception : ", GALVONEX_TWS_PLU.GALVONEX_Cree_PLU(noCode, "", ScaleType.SM5100, Host, Port));
            Assert.StartsWith("Exception : ", GALVONEX_TWS_PLU.GALVONEX_Cree_PLU_Tracabilite(noCode, "plu0", ScaleType.SM120, Host, Port));
        }

        [Fact]
        public void ShopTaxClerk()
        {
            Assert.Equal("1", GALVONEX_TWS_ITEM.Magasin_ecrire_TwsShop(Host, Port, 1, "Boucherie Martin", 123456789, ScaleType.PC_N4));
            Assert.Equal("1", GALVONEX_TWS_ITEM.TVA_ecrire_TwsTax(Host, Port, 2, 550, ScaleType.PC_N4));
            Assert.Equal("1", GALVONEX_TWS_ITEM.VENDEUR_ecrire(Host, Port, 3, "Marie", 1234, ScaleType.PC_N4));

            var shop = ReadOne<TwsShop>(1);
            Assert.Equal(new object[] { "Boucherie Martin", 123456789 }, new object[] { shop.Name, shop.Label });
            Assert.Equal(550, ReadOne<TwsTax>(2).Rate);
            var clerk = ReadOne<TwsClerk>(3);
            Assert.Equal(new object[] { "Marie", 1234 }, new object[] { clerk.Name, clerk.Password });
        }

        [Fact]
        public void Images_WriteDeleteOneDeleteAll()
        {
            string path = Path.GetTempFileName();
            // These bytes are read back unchanged through TwsImage.Data below.
            File.WriteAllBytes(path, new byte[] { 0x42, 0x4D, 0x00, 0xFF });
            Assert.Equal("1", GALVONEX_TWS_IMAGE.Img_ecritureBalPC(Host, Port, 1, path));
            Assert.Equal("1", GALVONEX_TWS_IMAGE.Img_ecritureBalPC(Host, Port, 2, path));
            // The file is deleted before the third write, so that write must answer with an
            // exception string.
            File.Delete(path);
            var image = ReadOne<TwsImage>(1);
            Assert.Equal(new byte[] { 0x42, 0x4D, 0x00, 0xFF }, image.Data);
            Assert.Equal(5, image.Stride);
            Assert.StartsWith("Exception : ", GALVONEX_TWS_IMAGE.Img_ecritureBalPC(Host, Port, 3, path));

            Assert.Equal("1", GALVONEX_TWS_IMAGE.Img_supprimeBalPC(Host, Port, 1));
            Assert.Equal(new[] { 2 }, Scale.Codes(55));
            Assert.Equal("1", GALVONEX_TWS_IMAGE.Img_supprimeBalPC_ALL(Host, Port));
            Assert.Empty(Scale.Codes(55));
        }

        /// <summary>
        /// Coded entity bound to file 97 by its attribute, letting the test place a record there
        /// with only a code.
        /// </summary>
        [TwsFile(97)]
        sealed class PendingReceipt : TwsCodedEntity { }

        [Fact]
        public void Utils_ReceiptStructPurgesAndBuffer()
        {
            var receipt = DALRAVIA_UTILS.getStruct_ticketSM_PC(new TwsPCReceipt
            {
                Code = 42, TotalRealTimeDate = new DateTime(2026, 12, 11), TotalDiscount = 50, TotalNet = 1250, TotalClerkName = "Marie"
            });
            // The receipt string joins the date as yyyyMMdd, the discount, the net total, the code
            // and the clerk name with '|'. The same values fill the struct fields.
            Assert.Equal("20261211|50|1250|42|Marie", receipt.chaineRetour);
            Assert.Equal(new object[] { 42, "20261211", 50, 1250, "Marie" },
                         new object[] { receipt.idTicket, receipt.dateTicket, receipt.remiseTicket, receipt.totalTicket, receipt.nomVendeur });
            Assert.Equal("1", DALRAVIA_UTILS.modele(ScaleType.Sm5100));

            // Writes one each of a PC receipt, a PC weighing and PendingReceipt code 5. The
            // pending reading below returns code 5 as its first entry.
            using (var client = Client(ScaleType.PC_N4))
                foreach (var entity in new TwsEntity[] { new TwsPCReceipt { Code = 42 }, new TwsPCWeighing { Code = 42001 }, new PendingReceipt { Code = 5 } })
                    client.WriteEntity(entity);
            Assert.Equal(5, ((TwsEntity)DALRAVIA_UTILS.PeseesEnCours_lecture(Host, Port, false, ScaleType.PC_N4, true)[0]).GetCode());
            // With the last argument true the reading gives entities; with false it gives JSON
            // strings of the same records.
            Assert.Equal("{\"Code\":5}", DALRAVIA_UTILS.PeseesEnCours_lecture(Host, Port, false, ScaleType.PC_N4, false)[0]);

            // The PC purge empties files 81 and 82 but leaves code 5 in file 97. The SM5100 purge
            // then empties file 81 again after a new weighing is written.
            Assert.Equal("1", DALRAVIA_UTILS.PeseesEnCours_Purge_BalPC(Host, Port, false, ScaleType.PC_N4));
            Assert.Empty(Scale.Codes(81).Concat(Scale.Codes(82)));
            using (var client = Client())
                client.WriteEntity(new TwsWeighing { Code = 1 });
            Assert.Equal("1", DALRAVIA_UTILS.PeseesEnCours_Purge(Host, Port, true, ScaleType.SM5100));
            Assert.Empty(Scale.Codes(81));
            Assert.Equal(new[] { 5 }, Scale.Codes(97));
        }
    }
}
