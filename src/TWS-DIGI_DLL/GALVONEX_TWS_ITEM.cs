/*
 * Writes single shop, tax and clerk records to a scale. Each method builds the entity and sets its
 * record size before sending it through a short-lived TwsClient. It returns "1" on success or
 * "Exception : " with the TwsException text.
 */
using System;
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using TWS.DALRAVIA;

namespace TWS.DALRAVIA
{
    public class GALVONEX_TWS_ITEM
    {
        public static string Magasin_ecrire_TwsShop(string hostName, int port, int Num_mag, string Nom_Mag, int Num_siren, ScaleType st)
        {
            // The number passed as Num_siren is stored in the shop's Label field.
            TwsShop twsShop = new TwsShop { Code = Num_mag, Label = Num_siren, Name = Nom_Mag };
            twsShop.SetEffectiveRecordSize(TwsMetadataManager.Default);

            // The client is created outside the try, so an exception thrown while creating it is
            // not turned into the error string.
            using (var twsClient = DALRAVIA_DLL.TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, st))
            {
                try
                {
                    twsClient.WriteEntity(twsShop);
                }
                catch (TwsException ex)
                {
                    return "Exception : " + ex.ToString();
                }
                return "1";
            }
        }
        public static string TVA_ecrire_TwsTax(string hostName, int port, int cdeTax, int taux, ScaleType st)
        {
            try
            {
                // The rate goes to the scale exactly as given; no scaling or range check is
                // applied here.
                TwsTax twsTax = new TwsTax { Code = cdeTax, Rate = taux  };
                twsTax.SetEffectiveRecordSize(TwsMetadataManager.Default);

                using (var twsClient = DALRAVIA_DLL.TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, st))
                {
                 
                    twsClient.WriteEntity(twsTax);
                }
            }
            catch (TwsException ex)
            {
                return "Exception : " + ex.ToString();
            }
            return "1";
        }
        public static string VENDEUR_ecrire(string hostName, int port, int codeVendeur, string nomVendeur, int passIntVendeur, ScaleType st)
        {
            try
            {
                // The clerk password is an integer, stored as passed with no checks.
                TwsClerk twsClerk = new TwsClerk { Code = codeVendeur, Name = nomVendeur, Password = passIntVendeur };
                twsClerk.SetEffectiveRecordSize(TwsMetadataManager.Default);

                using (var twsClient = DALRAVIA_DLL.TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, st))
                {

                    twsClient.WriteEntity(twsClerk);
                }
            }
            catch (TwsException ex)
            {
                return "Exception : " + ex.ToString();
            }
            return "1";
        }
    }
}
