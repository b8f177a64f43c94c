/*
 * Builds one PLU record in memory, prepares it for the SM-5100 and writes it to the scale,
 * printing a line before and after the send. Flags and record size are set before the client is
 * opened, so a failure there is raised before any connection is made. Exceptions are not caught
 * here and reach the caller.
 */
using System;
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using CALNERIX.Infrastructure;
using DALRAVIA_DLL;

namespace CALNERIX
{
    [Sample(1, "Envoi de PLU")]
    public class WritePluSample : ISample
    {
        public void Execute(string hostName, int port)
        {
            // The name holds a line break and is split into multi-line text, using the character
            // size and the metadata's maximum name size.
            var plu = new TwsPlu
                          {
                              Code = 1,
                              Name = "Un article\r\nsur deux lignes".CreateTwsMultiLineText(CharSizeM1, _pluNameMaxSize),
                              UnitPrice = 123,
                              QuantitySymbol = TwsQuantitySymbol.KGram,
                              SellByDays = 5,
                              NormalFlags1 = TwsPluNormalFlags1.TareUsed,
                              GroupCode = 2
                          };
            // Runs after every property is assigned, so the structure flags follow the values set
            // above.
            plu.SynchronizeStructureFlagsWithProperties(ScaleType.SM5100);
            plu.SetEffectiveRecordSize(_metadataManager);

            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, _metadataManager, ScaleType.SM5100))
            {
                Console.WriteLine("Envoi du PLU {0}...", plu.Code);
                client.WriteEntity(plu);
                // Printed only if WriteEntity returned without throwing.
                Console.WriteLine("PLU {0} envoyé avec succès.", plu.Code);
            }
        }

        private static readonly TwsMetadataManager _metadataManager = TwsMetadataManager.Default;
        /// <summary>
        /// Static fields initialize in textual order, so _metadataManager must stay declared above
        /// this line or it would still be null here.
        /// </summary>
        private static readonly int _pluNameMaxSize = _metadataManager.GetPropertyMetadataFor<TwsPlu, string>(p => p.Name).MaxSize;
        private const int CharSizeM1 = 5;
    }
}
