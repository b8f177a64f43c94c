/*
 * Sends article data to Digi scales through the Digi.Tws client. Departments and PLU groups are
 * written here directly. PLU writes and deletions are routed by ScaleType to DALRAVIA_SM120, which
 * takes a CSV line, or to DALRAVIA_SM5100 or DALRAVIA_BalPC, which take a TwsPlu.
 * GALVONEX_Article_Digi_To_TWSPLU turns a GALVONEX_Article_Digi into a TwsPlu. GALVONEX_Cree_PLU
 * and GALVONEX_Cree_PLU_Tracabilite write that PLU through PLU_ecrire and, for some scale types
 * and only after a "1" result, add text, lot, category, country and image records with
 * GALVONEX_Cree_PluComplements. The only shared state is the static metadata manager and the PLU
 * name size read from it.
 */
using System;
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;
using DALRAVIA_DLL;
using Digi.Tws.Protocol;
using System.Net.Sockets;





namespace TWS.DALRAVIA
{
    /// <summary>
    /// toutes les procedures de gestion des PLU
    /// </summary>

    public class GALVONEX_TWS_PLU
    {
        /// <summary>
        /// Shared metadata source used to size every record before it is written; static field
        /// initializers run in textual order, so this must stay above _pluNameMaxSize, which reads
        /// it.
        /// </summary>
        private static readonly TwsMetadataManager _metadataManager = TwsMetadataManager.Default;
        /// <summary>
        /// Maximum size of TwsPlu.Name taken from the metadata; it is reused as the size limit for
        /// every multi-line text built here (name, ingredients, ILU text, energy text), not only
        /// the name.
        /// </summary>
        private static readonly int _pluNameMaxSize =     
            _metadataManager.GetPropertyMetadataFor<TwsPlu, string>(p => p.Name).MaxSize;
        //Format des champs ecrit par les jauges SM5100,Balance
        private const int CharSizeM1 = 5;
        /// <summary>
        /// CharSizeM2 (6) is the character size passed to CreateTwsMultiLineText for the ILU and
        /// energy texts in GALVONEX_Cree_PluComplements.
        /// </summary>
        private const int CharSizeM2 = 6;
        private const int CharSizeM3 = 7;
        private const int CharSizeM4 = 8;
        /// <summary>
        /// Writes one department record and returns "1", or "Exception : " plus the exception text
        /// if the write throws a TwsException; errors from creating the client are not caught here.
        /// </summary>
        public static string PLU_DEP_Ecrire_TwsDepartment_Rayon(string hostName, int port,  int idRay, string nomRayon, ScaleType st)
        {
            // An empty name becomes "NC"; a null name is not equal to "" and passes through
            // unchanged.
            if (nomRayon == "") nomRayon = "NC";
            // Any code of zero or below is replaced by 99, so idRay = -5 writes department 99.
            if (!(idRay > 0)) idRay = 99;
            
            
            TwsDepartment twsDepartment = new TwsDepartment
            {
                Code = idRay,
                Name = nomRayon,
            };
            // The effective record size is set from the metadata before the write, as is done for
            // every entity in this class.
            twsDepartment.SetEffectiveRecordSize(TwsMetadataManager.Default);

                // A new client is opened per call and disposed by the using block, including on
                // the early return from the catch.
                using (TwsClient client = TwsClientFactory.CreateTwsClient(hostName, port,_metadataManager, st))
            {

                
                try
                {
                    client.WriteEntity(twsDepartment);
                }
                catch (TwsException ex)
                {
                    return "Exception : " + ex.ToString();
                }

                return "1";
            }
        }
        /// <summary>
        /// Writes one PLU group tied to a department, with the same "1" or "Exception : ..." result
        /// convention as the department writer.
        /// </summary>
        public static string PLU_GROUPE_Ecrire_TwsPluGroup_Famille(string hostName, int port , int idRay, string nomRayon, int idFamille, string nomFamille, ScaleType st)
        {
            // Defaults cascade in this order: the family name falls back to the already-defaulted
            // department name, and the family code falls back to the already-defaulted department
            // code.
            if (nomRayon == "") nomRayon = "NC";
            if (nomFamille == "") nomFamille = nomRayon;
            if (!(idRay > 0)) idRay = 99;
            // Example: idRay = 0 and idFamille = 0 both end as 99; idRay = 4 and idFamille = 0
            // give group 4 in department 4.
            if (!(idFamille > 0)) idFamille = idRay;

            TwsPluGroup twsPluGroup = new TwsPluGroup
            {
                Code = idFamille,
                Name = nomFamille,
                DepartmentCode = idRay
            };
            twsPluGroup.SetEffectiveRecordSize(TwsMetadataManager.Default);


            using (TwsClient client = TwsClientFactory.CreateTwsClient(hostName, port, _metadataManager, st))
            {


                try
                {
                    client.WriteEntity(twsPluGroup);
                }
                catch (TwsException ex)
                {
                    return "Exception : " + ex.ToString();
                }

                return "1";
                }
            }
            /// <summary>
            /// Writes a PLU by scale type: SM120 receives the raw CSV line and idPLU, while SM5100,
            /// PC_N4 and any other type receive the TwsPlu object and ignore idPLU and the CSV
            /// line.
            /// </summary>
            public static string PLU_ecrire(string hostName, int port, int idPLU, string csvLigneData, TwsPlu objTwsPlu, ScaleType st)
        {
            try
            {
                switch (st)
                {
                    case ScaleType.SM120:
                        // The two false flags select a plain write; PLU_supprime and
                        // PLU_supprime_All reuse this same call with one of them set.
                        DALRAVIA_SM120.Ecrire_Effacer_PLU(hostName, port, csvLigneData, idPLU, false, false);
                        break;

                    case ScaleType.SM5100:
                        DALRAVIA_SM5100.Ecriture_PLU(hostName, port, objTwsPlu);
                        break;

                    case ScaleType.PC_N4:
                        DALRAVIA_BalPC.Ecriture_PLU(hostName, port, objTwsPlu);
                        break;

                    // Scale types without their own case go through the PC path.
                    default:
                        DALRAVIA_BalPC.Ecriture_PLU(hostName, port, objTwsPlu);
                        break;
                }

            }
            catch (TwsException ex)
            {
                // Only TwsException is turned into a result string; any other exception from the
                // device classes propagates to the caller.
                return "Exception : " + ex.ToString();
            }

            return "1";
        }
        /// <summary>
        /// Suppression d'un PLU
        /// </summary> 
        /// <param name="hostName"></param>
        /// <param name="port"></param>
        /// <param name="idPLU"></param>
        /// <param name="st"></param>
        /// <returns></returns>

        public static string PLU_supprime(string hostName, int port, int idPLU, ScaleType st)
        {
            try
            {
                switch (st)
                {
                    case ScaleType.SM120:
                        DALRAVIA_SM120.Ecrire_Effacer_PLU(hostName, port, "", idPLU, true, false);
                        break;

                    case ScaleType.SM5100:
                        DALRAVIA_SM5100.Supprime_PLU(hostName, port, idPLU, st);
                        break;

                    case ScaleType.PC_N4:
                        DALRAVIA_BalPC.Supprime_PLU(hostName, port, idPLU, st);
                        break;

                    default:
                        DALRAVIA_BalPC.Supprime_PLU(hostName, port, idPLU, st);
                        break;
                }

            }
            catch (TwsException ex)
            {
                return "Exception : " + ex.ToString();
            }
            return "1";
        }



        /// <summary>
        /// Supprime tous les plu de la balance
        /// </summary>
        /// <param name="hostName"></param>
        /// <param name="port"></param>
        /// <param name="st"></param>
        /// <returns></returns>
        public static string PLU_supprime_All(string hostName, int port, ScaleType st)
        {
            try
            {
                switch (st)
                {
                    case ScaleType.SM120:
                        DALRAVIA_SM120.Ecrire_Effacer_PLU(hostName, port, "", 0, false, true);
                        break;

                    case ScaleType.SM5100:
                        DALRAVIA_SM5100.Supprime_PLU_ALL(hostName, port, st);
                        break;

                    case ScaleType.PC_N4:
                        DALRAVIA_BalPC.Supprime_PLU_ALL(hostName, port, st);
                        break;

                    default:
                        DALRAVIA_BalPC.Supprime_PLU_ALL(hostName, port, st);
                        break;
                }

            }
            catch (TwsException ex)
            {
                return "Exception : " + ex.ToString();
            }
            return "1";
        }


        /// <summary>
        /// Writes the PLU together with its supporting records over one client connection: ILU
        /// text, then country, category and lot, then the PC energy text, then the PLU, then the PC
        /// image link. It has no try block, so a TwsException reaches the caller, and it always
        /// returns "1" when nothing throws.
        /// </summary>
        public static string GALVONEX_Cree_PluComplements( GALVONEX_Article_Digi ArtVelmetia, TwsPlu plu, ScaleType st, string hostName, int port)
        {
            // Flags are synchronized for the target scale type before the record size is computed,
            // since the size is set last on the PLU.
            plu.SynchronizeStructureFlagsWithProperties(st);
            plu.SetEffectiveRecordSize(_metadataManager);
            

            using (TwsClient client = TwsClientFactory.CreateTwsClient(
                hostName, port, _metadataManager, st
            ))
            {

                // The ILU text record is keyed by the article code, matching the
                // Text3CodeUpTo99999999 value GALVONEX_Article_Digi_To_TWSPLU sets for PC_N4.
                if (ArtVelmetia.numILU != "")
                {
                    TwsText pluText = new TwsText
                    {
                        Code = ArtVelmetia.code,
                        Description = ArtVelmetia.numILU.CreateTwsMultiLineText(CharSizeM2, _pluNameMaxSize),// marche aussi pour les pc 
                    };
                    pluText.SetEffectiveRecordSize(TwsMetadataManager.Default);

                    client.WriteEntity(pluText);
                }





                //Il y a extra traceability label length & barcode length which are set to 0.
                //So the records in the Plu.FullAlphabetic and Plu.FullAlphabetic.FullIngredient files don't mean much
                if (!(ArtVelmetia.categorie == "" && 
                    ArtVelmetia.numLot == "" && ArtVelmetia.idTracab == 0))
                {
                    // The lot and the optional category both use idTracab as their code.
                    TwsLot pluLot = new TwsLot
                    {
                        Code = ArtVelmetia.idTracab,
                        LotNumber = ArtVelmetia.numLot,
                    };

                    if (ArtVelmetia.origine != "")
                    {
                        // The article code is used as the country code, and a country record with
                        // that code and the origin text is written first.
                        pluLot.OriginCountryCode = ArtVelmetia.code;
                        TwsCountry newCountry = new TwsCountry
                        {
                            Code = ArtVelmetia.code,
                            Name = ArtVelmetia.origine
                        };
                        newCountry.SetEffectiveRecordSize(TwsMetadataManager.Default);

                        client.WriteEntity(newCountry);
                    }

                    if (ArtVelmetia.categorie != "")
                    {
                        TwsCategory pluCategory1 = new TwsCategory
                        {
                            Code = ArtVelmetia.idTracab,
                            Name = ArtVelmetia.categorie,
                         };
                        pluCategory1.SetEffectiveRecordSize(TwsMetadataManager.Default);
                        client.WriteEntity(pluCategory1);
                        // The category code is only linked to the lot after the category record
                        // has been written; without a category the lot gets code 0.
                        pluLot.CategoryCode = ArtVelmetia.idTracab;
                    }
                    else
                    {
                        pluLot.CategoryCode = 0;
                    }
                    pluLot.SetEffectiveRecordSize(TwsMetadataManager.Default);

                    client.WriteEntity(pluLot);
                }

                //bal PC ajout d'un comentaire en cas d energie
                if (ArtVelmetia.energie != "" && st ==  ScaleType.PC_N4)
            {
                TwsText pluText2 = new TwsText
                {
                    Code = ArtVelmetia.code,
                    Description = ArtVelmetia.energie.CreateTwsMultiLineText(CharSizeM2, _pluNameMaxSize),// marche aussi pour les pc 
                    Label = ArtVelmetia.code,
                };
                pluText2.SetEffectiveRecordSize(TwsMetadataManager.Default);

                client.WriteEntity(pluText2);
             }


                // The PLU is written after all the records above on the same connection.
                client.WriteEntity(plu);


                //bal PC ajout de l'image sur les codes PLu
                if (st == ScaleType.PC_N4)
                {
                // The image link record is only written on PC_N4 and only when the image code is
                // positive.
                if (ArtVelmetia.codeImage > 0)
                {



                        TwsPCPlu2 plupc = new TwsPCPlu2
                        {
                            Code = ArtVelmetia.code,
                            Image1Code = ArtVelmetia.codeImage,

                        };

                        client.WriteEntity(plupc);

                    }
                }
            }
            return "1";
        }

        /// <summary>
        /// Builds the TwsPlu, writes it with PLU_ecrire and, for PC_N4 only, adds the complements
        /// when the write returned "1"; the complements' own result is ignored.
        /// </summary>
        public static string GALVONEX_Cree_PLU(GALVONEX_Article_Digi ArtVelmetia, string csvLigneDatas, ScaleType st, string hostName, int port)
        {
            // The conversion runs before the scale type is checked, so its changes to
            // formatEtiquette and codeBarre on the article happen for every type.
            TwsPlu twsPlu = GALVONEX_Article_Digi_To_TWSPLU( ArtVelmetia, st);

            string sRet = "1";
            // Scale types other than the three handled below write nothing and still return "1".
            try
            {
                switch (st)
                {
                    case ScaleType.SM120:
                        sRet = PLU_ecrire(hostName, port, twsPlu.Code, csvLigneDatas, twsPlu, st);
                        break;

                    case ScaleType.SM5100:
                        sRet = PLU_ecrire(hostName, port, twsPlu.Code, csvLigneDatas, twsPlu, st);
                        break;

                    case ScaleType.PC_N4:
                        // Nouveau code qui utilise les procédures TWS
                        sRet = PLU_ecrire(hostName, port, twsPlu.Code, csvLigneDatas, twsPlu, st);
                        if (sRet == "1") GALVONEX_Cree_PluComplements(ArtVelmetia, twsPlu, st, hostName, port);

                        break;
                }
            }
            catch (TwsException ex)
            {
                // This also catches a TwsException thrown from GALVONEX_Cree_PluComplements, since
                // that method does not catch its own.
                return "Exception : " + ex.ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Maps article fields onto a TwsPlu and derives label format, barcode, storage
        /// temperatures, traceability mode, price flags and discount settings; it changes
        /// formatEtiquette and codeBarre on the argument before reading them.
        /// </summary>
        public static TwsPlu GALVONEX_Article_Digi_To_TWSPLU(GALVONEX_Article_Digi ArtVelmetia, ScaleType st)
        {
            // A positive label format is shifted by 16 before the cast, for example 3 becomes 19;
            // zero or below is cast as is.
            if (ArtVelmetia.formatEtiquette > 0) ArtVelmetia.formatEtiquette += 16;
            TwsLabelFormat LabelFormat = (TwsLabelFormat)ArtVelmetia.formatEtiquette;

            // The barcode is multiplied by 10, then increased by one when the result has 14 digits
            // and the article is weighed: 1234567890123 becomes 12345678901230 and then
            // 12345678901231.
            ArtVelmetia.codeBarre = ArtVelmetia.codeBarre * 10;

            if(
                ArtVelmetia.codeBarre != 0  
                && ArtVelmetia.codeBarre.ToString().Length == 14
                && ArtVelmetia.pesable)
            {
                    ArtVelmetia.codeBarre++;
            }

            TwsPlu twsPlu = new TwsPlu
            {
                
                Code = ArtVelmetia.code,

                // description 
                Name = ArtVelmetia.name.CreateTwsMultiLineText(ArtVelmetia.taillePolice, _pluNameMaxSize),

                //Unit price : ArtVelmetia.price = ArtVelmetia.prix*100 article pesable ; ArtVelmetia.prix article vendu à la piece
                UnitPrice = ArtVelmetia.price,
                GroupCode = ArtVelmetia.famille,
                TareValue = ArtVelmetia.tare,
                UseByDays = ArtVelmetia.dlc,
                SellByDays = ArtVelmetia.dlv,
                PackedDays = ArtVelmetia.dateEmballage,
                // pour les non pesable
                Quantity = ArtVelmetia.qte,
                // Barcode 14_DEpeser
                BarCodeData = ArtVelmetia.codeBarre,
                BarCodeFormat = TwsEan13BarCodeType.Ean13_DEpeser,
                Label1Format = LabelFormat,
                Ingredient = ArtVelmetia.ingredt.CreateTwsMultiLineText(ArtVelmetia.taillePoliceIngdt, _pluNameMaxSize),
                // la propriété valeurs est égal à la valeur *10
                // car cela peremet au PC d'avoir des valeurs apres la virgule
                TaxCode = ArtVelmetia.idTva,
                NutritionProtein = ArtVelmetia.proteines,
                NutritionProteinDecimalPlace = ArtVelmetia.proteinesDecimal,
                NutritionSodium = ArtVelmetia.sel,
                NutritionSodiumDecimalPlace = ArtVelmetia.selDecimal,
                NutritionTotalFat = ArtVelmetia.matGrasse,
                NutritionTotalFatDecimalPlace = ArtVelmetia.matGrasseDecimal,
                NutritionSaturatedFat = ArtVelmetia.acidesGras,
                NutritionSaturatedFatDecimalPlace = ArtVelmetia.acidesGrasDecimal,
                NutritionCarbohydrate = ArtVelmetia.glucides,
                NutritionCarbohydrateDecimalPlace = ArtVelmetia.glucidesDecimal,
                NutritionSugars = ArtVelmetia.sucres,
                NutritionSugarsDecimalPlace = ArtVelmetia.sucresDecimal,
            };

            // Only PC_N4 links the PLU to a text record, using the article code that
            // GALVONEX_Cree_PluComplements gives to the ILU text.
            if (ArtVelmetia.numILU != "")
            {
                if (st == ScaleType.PC_N4)
                {
                    twsPlu.Text3CodeUpTo99999999 = ArtVelmetia.code;
                }
            }

            // Both temperatures are written as 4000 plus the absolute value, for example -2 and 6
            // give 4002 and 4006; the block is skipped when both are zero.
            if(ArtVelmetia.temperatureMin != 0 || ArtVelmetia.temperatureMax != 0 )
            {
                twsPlu.StorageTemperature1 = 4000 + Math.Abs(ArtVelmetia.temperatureMin);
                twsPlu.StorageTemperature2 = 4000 + Math.Abs(ArtVelmetia.temperatureMax);
            }

            // No traceability data gives ManualMode; otherwise SM5100 uses CategoryMode and every
            // other scale type DynamicCategoryMode.
            if(ArtVelmetia.categorie == "" && ArtVelmetia.numLot == "" && ArtVelmetia.idTracab == 0)
            {
                twsPlu.TraceabilityMode = TwsTraceabilityMode.ManualMode;
            }
            else
            {
                if (st == ScaleType.SM5100)
                {
                    twsPlu.TraceabilityMode = TwsTraceabilityMode.CategoryMode;
                }
                else
                {
                    twsPlu.TraceabilityMode = TwsTraceabilityMode.DynamicCategoryMode;
                }
            }
            // Weighed articles get the kilogram symbol; counted articles get u_Art and the
            // UnitPrice flag as well. In both cases a non-empty energy value adds
            // IncludeText3InPlu.
            if (ArtVelmetia.pesable)
            {
                twsPlu.QuantitySymbol = TwsQuantitySymbol.Kilogramme;
                if (ArtVelmetia.energie == "")
                {
                    twsPlu.NormalFlags1 = TwsPluNormalFlags1.Plu1 | TwsPluNormalFlags1.WeightPrice |             //POId
                    TwsPluNormalFlags1.IncludeBarcodeinPlu;//Code à barre
                }
                else
                {
                    twsPlu.NormalFlags1 = TwsPluNormalFlags1.Plu1 | TwsPluNormalFlags1.WeightPrice |             //POId
                    TwsPluNormalFlags1.IncludeBarcodeinPlu |//Code à barre
                    TwsPluNormalFlags1.IncludeText3InPlu;//Description3
                }
            }
            else
            {
                twsPlu.QuantitySymbol = TwsQuantitySymbol.u_Art;
                if (ArtVelmetia.energie == "")
                {
                    twsPlu.NormalFlags1 = TwsPluNormalFlags1.Plu1| TwsPluNormalFlags1.UnitPrice | TwsPluNormalFlags1.WeightPrice |             //POId
                    TwsPluNormalFlags1.IncludeBarcodeinPlu;//Code à barre
                }
                else
                {
                    twsPlu.NormalFlags1 = TwsPluNormalFlags1.Plu1 | TwsPluNormalFlags1.UnitPrice | TwsPluNormalFlags1.WeightPrice |             //POId
                    TwsPluNormalFlags1.IncludeBarcodeinPlu |//Code à barre
                    TwsPluNormalFlags1.IncludeText3InPlu;//Description3
                }
            }



            // Promotion dates take precedence over the degressive limits in the else branch.
            // sDtDebPromo and sDtFinPromo are read as yyyyMMddHHmmss; for "20181116081200" this
            // gives 2018-11-16 and 08:12:00.
            if(ArtVelmetia.sDtDebPromo != "")
            {
                // date de debut ArtVelmetia.sDtDebPromo = "20181116081200"
                twsPlu.DiscountStartDate = new DateTime(Int32.Parse( ArtVelmetia.sDtDebPromo.Substring(0, 4)) ,
                                                        Int32.Parse(ArtVelmetia.sDtDebPromo.Substring(4, 2)),
                                                        Int32.Parse(ArtVelmetia.sDtDebPromo.Substring(6, 2)));
                twsPlu.DiscountStartTime = new TimeSpan(Int32.Parse(ArtVelmetia.sDtDebPromo.Substring(8, 2)),
                                                        Int32.Parse(ArtVelmetia.sDtDebPromo.Substring(10, 2)),
                                                        Int32.Parse(ArtVelmetia.sDtDebPromo.Substring(12, 2)));
                // The end date is parsed only inside this branch, so a non-empty start requires a
                // full end string. A short or non-numeric value makes Substring or Int32.Parse
                // throw, and callers catch only TwsException.
                twsPlu.DiscountEndDate = new DateTime(Int32.Parse(ArtVelmetia.sDtFinPromo.Substring(0, 4)),
                                                      Int32.Parse(ArtVelmetia.sDtFinPromo.Substring(4, 2)),
                                                      Int32.Parse(ArtVelmetia.sDtFinPromo.Substring(6, 2)));
                twsPlu.DiscountEndTime = new TimeSpan(Int32.Parse(ArtVelmetia.sDtFinPromo.Substring(8, 2)),
                                                        Int32.Parse(ArtVelmetia.sDtFinPromo.Substring(10, 2)),
                                                        Int32.Parse(ArtVelmetia.sDtFinPromo.Substring(12, 2)));

                twsPlu.DiscountDayOfWeek = 127;
                twsPlu.DiscountMarkdownType = TwsMarkdownType.Start1;
                twsPlu.DiscountType = TwsDiscountType.OverrideTwoLimitSelectOne;
                // In the promotion case only the first-limit price is set; no limits are filled.
                twsPlu.DiscountWithinFirstLimit = ArtVelmetia.rPrixPromo1;
            }
            else
            {
                // Degressive pricing applies only when the first weight limit is positive; it sets
                // both limits and both prices.
                if (ArtVelmetia.rLimDegressPds1 > 0)
                {
                    twsPlu.DiscountDayOfWeek = 127;
                    twsPlu.DiscountMarkdownType = TwsMarkdownType.Start1;
                    twsPlu.DiscountType = TwsDiscountType.OverrideTwoLimitSelectOne;
                    twsPlu.DiscountFirstLimit = ArtVelmetia.rLimDegressPds1;
                    twsPlu.DiscountSecondLimit = ArtVelmetia.rLimDegressPds2;
                    twsPlu.DiscountWithinFirstLimit = ArtVelmetia.rPrixPromo1;
                    twsPlu.DiscountWithinSecondLimit = ArtVelmetia.rPrixPromo2;
                }
            }
            return twsPlu;
        }

        /// <summary>
        /// Same as GALVONEX_Cree_PLU, except that SM5100 also gets the complement records after a
        /// successful write.
        /// </summary>
        public static string GALVONEX_Cree_PLU_Tracabilite(GALVONEX_Article_Digi ArtVelmetia, string csvLigneDatas, ScaleType st, string hostName, int port)
        {
            TwsPlu twsPlu = GALVONEX_Article_Digi_To_TWSPLU(ArtVelmetia, st);

            string sRet = "1";
            try
            {
                switch (st)
                {
                    case ScaleType.SM120:
                        sRet = PLU_ecrire(hostName, port, twsPlu.Code, csvLigneDatas, twsPlu, st);

                        break;

                    case ScaleType.SM5100:
                        sRet = PLU_ecrire(hostName, port, twsPlu.Code, csvLigneDatas, twsPlu, st);
                        // As in the PC_N4 case, the complements run only after PLU_ecrire returns
                        // "1", and their result is not checked.
                        if (sRet == "1") GALVONEX_Cree_PluComplements(ArtVelmetia, twsPlu, st, hostName, port);
                        break;

                    case ScaleType.PC_N4:
                        // Nouveau code qui utilise les procédures TWS

                        sRet = PLU_ecrire(hostName, port, twsPlu.Code, csvLigneDatas, twsPlu, st);
                        if (sRet == "1") GALVONEX_Cree_PluComplements(ArtVelmetia, twsPlu, st, hostName, port);
                        break;
                }
            }
            catch (TwsException ex)
            {
                return "Exception : " + ex.ToString();
            }
            return sRet;
        }
    }

}
