/*
 * Runs the console program through RunProgram with a session's keystrokes, then checks its printed
 * French text or, through a client, the records a sample left on the scale. Tests of the reading
 * samples write their record first, so the line the program must print is known in advance. Tests
 * that read back with Single() need the file to hold nothing else when they start.
 */
using System.Linq;
using System.Text;
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using DALRAVIA_DLL;
using Xunit;

namespace DALRAVIA.Tests
{
    // The console program as its users run it.
    public class ProgramTests : ScaleTest
    {
        const string Success = "L'exemple s'est exécuté avec succès.";

        [Fact]
        public void Menu_ListsRejectsAndQuits()
        {
            // The keystrokes are "3", then "abc", then an empty line. Choice 3 is rejected just as
            // the text is, so exactly two lines end in the invalid-number message. The empty line
            // ends the run with no sample run, so the success message never appears.
            string output = RunProgram("3\nabc\n\n");

            Assert.Contains("  [1] Envoi de PLU", output);
            Assert.Contains("  [9] Lecture de pesées (SM-120)", output);
            Assert.Equal(2, output.Split('\n').Count(l => l.EndsWith("Numéro d'exemple invalide.")));
            Assert.DoesNotContain(Success, output);
        }

        [Fact]
        public void Sample1_WritesPlu()
        {
            Assert.Contains(Success, RunProgram("1\n\n"));

            using (var client = Client())
            {
                var plu = client.ReadFile<TwsPlu>().Single();
                Assert.Equal(1, plu.Code);
                Assert.Equal("\u0005Un article\r\u0005sur deux lignes", plu.Name);
                Assert.Equal(123, plu.UnitPrice);
                Assert.Equal(TwsQuantitySymbol.KGram, plu.QuantitySymbol);
                Assert.Equal(5, plu.SellByDays);
                Assert.Equal(TwsPluNormalFlags1.TareUsed, plu.NormalFlags1);
                Assert.Equal(2, plu.GroupCode);
            }
        }

        [Fact]
        public void Sample2_ReadsWeighings()
        {
            using (var client = Client())
                client.WriteEntity(new TwsWeighing { Code = 1, PluCode = 12, Weight = 5, Quantity = 1, Flags = 3 });

            string output = RunProgram("2\n\n");

            // One weighing was written, so the count is 1. Its weight of 5 is expected as 005g.
            Assert.Contains("1 pesée(s) lue(s)", output);
            Assert.Contains(" - Pesée sur le PLU 12 : 005g, quantité 1, flags: 3", output);
        }

        [Fact]
        public void Sample5_ReadsReceipts()
        {
            using (var client = Client())
                client.WriteEntity(new TwsReceipt { Code = 42, Flags = 2 });

            string output = RunProgram("5\n\n");

            Assert.Contains("1 ticket(s) lu(s)", output);
            Assert.Contains(" - Ticket 42 : flags: 2", output);
        }

        [Fact]
        public void Sample6_ReadsPCWeighingsAsJson()
        {
            using (var client = Client(ScaleType.SM5500))
                client.WriteEntity(new TwsPCWeighing { Code = 7001, PluCode = 77, ItemName = "Jambon" });

            string output = RunProgram("6\n\n");

            Assert.Contains(" - Ticket {", output);
            Assert.Contains("\"PluCode\":77", output);
            Assert.Contains("\"ItemName\":\"Jambon\"", output);
            // Code appears in the JSON although Encode leaves it out of the record, because Decode
            // sets it from the record's key.
            Assert.Contains("\"Code\":7001", output);
        }

        [Fact]
        public void Sample7_WritesPCPresetKey()
        {
            Assert.Contains(Success, RunProgram("7\n\n"));

            using (var client = Client(ScaleType.SM5500))
            {
                var key = client.ReadFile<TwsPCPresetKey>().Single();
                Assert.Equal(6, key.Code);
                Assert.Equal(TwsPCPresetKeyType.UnitaryArticle, key.KeyType);
                Assert.Equal(23, key.SwitchNumber);
            }
        }

        [Fact]
        public void Sample8_WritesSm120PluAsCsv()
        {
            Assert.Contains(Success, RunProgram("8\n\n"));

            using (var client = TwsClientFactory.CreateSm120Client(Host, Port))
            {
                // SM-120 records are raw CSV bytes, so the test reads file 37 with the basic
                // client and decodes the text as Windows-1252 itself.
                var plu = (Tws120Entity)client.ReadFile(Tws120MetadataFactory.CreateMetadata(37, IntegralEncoding.BCD2)).Single();
                Assert.Equal(1234, plu.Code);
                string csv = Encoding.GetEncoding(1252).GetString(plu.CsvData);
                Assert.StartsWith("1234,0,0,", csv);
                Assert.EndsWith(",5,PLU test,,,,,,,,,,,,,,", csv);
            }
        }

        [Fact]
        public void Sample9_ReadsSm120WeighingsAsJson()
        {
            // With both flags false this call writes the CSV as record 5, as the SM-120 tests
            // show, giving sample 9 one line to print.
            DALRAVIA_SM120.Efface_TicketsLignes(Host, Port, "001,002,03", 5, false, false);

            string output = RunProgram("9\n\n");

            // SM-120 JSON has lower-case keys, csvdata then code, unlike the property names in the
            // SM5100 and PC JSON.
            Assert.Contains(" - Ticket {\"csvdata\":\"001,002,03\",\"code\":5} ", output);
        }
    }
}
