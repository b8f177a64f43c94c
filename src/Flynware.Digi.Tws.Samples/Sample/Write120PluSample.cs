/*
 * Sends one PLU to an SM-120 scale as a raw Windows-1252 CSV record described by metadata built
 * for this call. Record size is computed from the same metadata that is passed to WriteEntity.
 */
using System;
using System.Text;
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using CALNERIX.Infrastructure;
using DALRAVIA_DLL;

namespace CALNERIX
{
    [Sample(8, "Envoi de PLU (SM-120)")]
    public class Write120PluSample : ISample
    {
        public void Execute(string hostName, int port)
        {
            var metadata = Tws120MetadataFactory.CreateMetadata(37, IntegralEncoding.Binary2ByteUnsigned);
            // The first field, 1234, repeats the entity Code set below.
            const string csvData = "1234,0,0,,,,,,,,,,,,,,,,456,,,,,,,,,1" +
                                  ",,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,5,PLU test,,,,,,,,,,,,,,";
            var plu = new Tws120Entity
                          {
                              Code = 1234,
                              CsvData = Encoding.GetEncoding(1252).GetBytes(csvData)
                          };
            // Must run before the write so the record length matches the metadata.
            plu.SetEffectiveRecordSize(metadata);
            using (var client = TwsClientFactory.CreateSm120Client(hostName, port))
            {
                Console.WriteLine("Envoi du PLU {0}...", plu.Code);
                client.WriteEntity(plu, metadata);
                Console.WriteLine("PLU {0} envoyé avec succès.", plu.Code);
            }

        }
    }
}
