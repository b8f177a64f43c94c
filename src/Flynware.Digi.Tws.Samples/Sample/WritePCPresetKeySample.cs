/*
 * Writes one preset key record to an SM-5500 scale. The client is opened for the given host and
 * port and is disposed when the write returns or throws.
 */
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using CALNERIX.Infrastructure;
using DALRAVIA_DLL;

namespace CALNERIX
{
    [Sample(7, "Écriture touche preset (SM-5500)")]
    public class WritePCPresetKeySample : ISample
    {
        public void Execute(string hostName, int port)
        {
            using (var client = TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, ScaleType.SM5500))
            {
                int package = 0;
                int group = 1;
                int numKey = 6;

                 // Code packs package, group and key number as package*100000 + (group-1)*1000 +
                 // numKey, so 0, 1 and 6 give 0 + 0 + 6 = 6.
                 var presetKey = new TwsPCPresetKey
                {
                    Code = package * 100000 +(group-1)*1000 + numKey,
                    KeyType = TwsPCPresetKeyType.UnitaryArticle,
                    SwitchNumber = 23
                };
                // Sets the record size from the default metadata once all properties are assigned,
                // before the write.
                presetKey.SetEffectiveRecordSize(TwsMetadataManager.Default);

                client.WriteEntity(presetKey);
            }
        }
    }
}
