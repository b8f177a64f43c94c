/*
 * Defines a mutable value type that carries the host name and port of a scale together with the
 * fields of one article record. The article fields cover identity, price, tare, label layout,
 * promotion figures, nutrition values split into whole and decimal parts, origin and storage
 * temperatures. It has no behaviour: every member is an auto-property that keeps its default until
 * a caller sets it.
 */
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;

namespace TWS.DALRAVIA
{
    /// <summary>
    /// As a struct it is copied on assignment and when passed by value, so changing a copy leaves
    /// the original untouched; a default instance holds zeros, false and null strings.
    /// </summary>
    public struct GALVONEX_Article_Digi
    {
        /// <summary>
        /// The connection target travels in the same value as the article data, so one instance is
        /// enough to say both what to write and where.
        /// </summary>
        public string hostName { set; get; }
        public int port { set; get; }
        public int code { set; get; }
        public string name { set; get; }
        public int price { set; get; }
        public int famille { set; get; }
        public int tare { set; get; }
        public int dlv { set; get; }
        public bool pesable { set; get; }
        public string ingredt { set; get; }
        public int qte { set; get; }
        public int idTva { set; get; }
        public int dlc { set; get; }
        public int dateEmballage { set; get; }
        public int formatEtiquette { set; get; }
        /// <summary>
        /// The only 64-bit member, so a code too long for an int fits here.
        /// </summary>
        public long codeBarre { set; get; }
        public int codeImage { set; get; }
        public int taillePolice { set; get; }
        public string categorie { set; get; }
        public string numLot { set; get; }            
        public bool isSM5100 { get; set; }            
        public int taillePoliceIngdt { get; set; }            
        public int idTracab { get; set; }            
        public int rPrixPromo1 { get; set; }            
        public int rPrixPromo2 { get; set; }            
        public int rLimDegressPds1 { get; set; }            
        public int rLimDegressPds2 { get; set; }            
        /// <summary>
        /// Promotion start and end dates are plain strings; no format is checked by this type.
        /// </summary>
        public string sDtDebPromo { get; set; }            
        public string sDtFinPromo { get; set; }            
        public int proteines { get; set; }           
        public int sel { get; set; }            
        public int matGrasse { get; set; }            
        public int acidesGras { get; set; }           
        public int glucides { get; set; }            
        public int sucres { get; set; }            
        /// <summary>
        /// Unlike the other nutrition values, energy is held as a string rather than an int.
        /// </summary>
        public string energie { get; set; }       
        /// <summary>
        /// Each Decimal member is the fractional part of the matching whole-number member above,
        /// kept as a separate int.
        /// </summary>
        public int proteinesDecimal { get; set; }           
        public int selDecimal { get; set; }            
        public int matGrasseDecimal { get; set; }           
        public int acidesGrasDecimal { get; set; }            
        public int glucidesDecimal { get; set; }            
        public int sucresDecimal { get; set; }            
        public int temperatureMin { get; set; }            
        public int temperatureMax { get; set; }            
        public string origine { get; set; }            
        public string numILU { get; set; }           
    }
}
