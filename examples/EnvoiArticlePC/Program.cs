// Exemple d'utilisation de la bibliothèque : un rayon, une famille et un article avec ses compléments
// envoyés à une balance PC, puis relus avec DALRAVIA_BalPC.Lecture_PLU.
// EnvoiArticlePC.exe [hôte] [port]
using System;
using DALRAVIA_DLL;
using Digi.Tws;
using TWS.DALRAVIA;

namespace EnvoiArticlePC
{
    internal static class Program
    {
        internal static void Main(string[] args)
        {
            // Missing arguments fall back to the local machine and port 2247; a non-numeric second
            // argument makes int.Parse throw a FormatException.
            string hostName = args.Length > 0 ? args[0] : "127.0.0.1";
            int port = args.Length > 1 ? int.Parse(args[1]) : 2247;

            // Department 1 is written first, and the group call below refers to it by number 1.
            Console.WriteLine("Rayon : {0}", GALVONEX_TWS_PLU.PLU_DEP_Ecrire_TwsDepartment_Rayon(hostName, port, 1, "Boucherie", ScaleType.PC_N4));
            Console.WriteLine("Famille : {0}", GALVONEX_TWS_PLU.PLU_GROUPE_Ecrire_TwsPluGroup_Famille(hostName, port, 1, "Boucherie", 10, "Porc", ScaleType.PC_N4));

            // famille = 10 links the article to the group written just above; energy and the
            // promotion dates are left empty.
            var article = new GALVONEX_Article_Digi
            {
                code = 21, name = "Rôti de porc", price = 1590, famille = 10, pesable = true, dlv = 3, dlc = 4,
                ingredt = "porc, sel", taillePolice = 6, taillePoliceIngdt = 5, codeBarre = 2012345000000,
                numLot = "L42", categorie = "Porc fermier", idTracab = 7, origine = "France", numILU = "ILU 123",
                energie = "", sDtDebPromo = "", sDtFinPromo = ""
            };
            // Every call gets the same host, port and ScaleType.PC_N4, so the read-back below
            // targets the scale just written to.
            Console.WriteLine("Article : {0}", GALVONEX_TWS_PLU.GALVONEX_Cree_PLU(article, "", ScaleType.PC_N4, hostName, port));

            // Each string returned by the read is printed on its own line.
            foreach (string plu in DALRAVIA_BalPC.Lecture_PLU(hostName, port, ScaleType.PC_N4, false))
                Console.WriteLine(plu);
        }
    }
}
