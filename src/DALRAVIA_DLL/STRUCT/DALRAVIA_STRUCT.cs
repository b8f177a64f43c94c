using System.Linq;

namespace DALRAVIA_DLL
{
    /// <summary>
    /// Value type: assigning it copies both properties, so a change made to a copy does not reach
    /// the original.
    /// </summary>
    public struct EntiTy_SM120
    {
        //SM-120 value range
        //  1~3 3 digits Mandatory Numbers obtained from the SM-120
        //  4~6 3 digits Mandatory Numbers obtained from the SM - 120
        //  7~8 2 digits Mandatory Numbers obtained from the SM-120
        //  9~13 5 digits + Point Decimals obtained from the SM-120
        // 14 1 digit Optional Left blank
        // 15~17 3 digits Mandatory Used for store no.in case of SM - 120 used 999
        // 18~19 2 digits Mandatory Used for cash register no.in case of SM - 120 used 99
        // 20~29 10 digits Optional 

        public string csvdata { get; set; }
        /// <summary>
        /// Auto-property. The ranges listed above are not checked here.
        /// </summary>
        public int code
        {
            get;
            set;
        }

    }
}
