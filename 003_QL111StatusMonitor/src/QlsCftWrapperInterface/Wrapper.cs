/*
 * Value types that mirror fixed native record layouts, plus one mode enum. C# structs lay out
 * fields sequentially by default, so field order and integer widths here define the layout used
 * when marshaling. The fixed comment array is the only field with an explicit marshaling
 * attribute.
 */
using System;
using System.Runtime.InteropServices;

namespace QlsCftWrapperInterface
{
    /// <summary>
    /// Every field is Int32, so each takes four bytes in declaration order; inserting or reordering
    /// fields shifts every later offset.
    /// </summary>
    public struct QLSCFT_PRINT_PAPERINFO
    {
        public Int32 dwPaperType;
        public Int32 dwUnit;
        public Int32 dwPaperWidth;
        public Int32 dwPaperHeight;
        public Int32 dwTopMargin;
        public Int32 dwBottomMargin;
        public Int32 dwLeftMargin;
        public Int32 dwRightMargin;
        public Int32 dwGapMarkLength;
        public Int32 dwLeftGap;
        public Int32 dwRightGap;
        public Int32 dwPaperID;
        public Int32 dwEdgelessFlag;
    };

    public struct QLSCFT_SERVICEMODE
    {
        public Int32 dwServiceMode;
        public Int16 sHeadWipe;
        public Int16 sHeadCap;
        public Int16 sHeadPrnt;
        public Int16 sHeadPrgHight;
        public Int16 sHead2Wipe;
        public Int16 sHead2Cap;
        public Int16 sHead2Prnt;
        public Int16 sHead2PrgHight;
        /// <summary>
        /// With no MarshalAs, these strings use default struct string marshaling, a pointer to a
        /// separate buffer rather than inline characters.
        /// </summary>
        public string sPCBFilepath;
        public string sPCBNewPrinterPort;
        public string sPCBNewPrinterName;
    };

    public struct QLSCFT_SLANTADJ
    {
        public Int32 c1c;
        public Int32 c1m;
        public Int32 c1y;
        public Int32 c1k;
        public Int32 c2c;
        public Int32 c2m;
        public Int32 c2y;
        public Int32 c2k;
    };


    public struct QLSCFT_SLEEPTIMER
    {
        public Int32 dwSleepTime;
        public Int32 dwDeepTime;
    };

    public struct QLSCFT_SPTOF_REGINFO
    {
        public byte byTOFSPType;         /* TOF Setting type */
        public byte byTOFSensType;       /* TOF Sensor type */
        /// <summary>
        /// SizeConst fixes this at 16 inline elements; a shorter array fails when marshaled to
        /// native memory, and each element's width follows the struct's character set.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Char[] tcTOFCmt;
    };

    public struct QLSCFT_SPTOF_THRINFO
    {
        public byte byTOFSPType;         /* TOF Setting type */
        public byte byTOFSensType;       /* TOF Sensor type */
        public byte byTOFInThr;          /* TOF Sensor In values*/
        public byte byTOFOutThr;         /* TOF Sensor Out values*/
    };

    public struct QLSCFT_TESTPRINTSETUP
    {
        public Int32 dwWidth;
        public Int32 dwHeight;
        public Int32 dwGapMarkLength;
        public Int32 dwLeftGap;
        public Int32 dwRightGap;
        public Int32 dwSensorType;
    };

    public struct QLSCFT_TOFSENSOR
    {
        public Int32 dwGap;
        public Int32 dwReflective;
        public Int32 dwReflective2;
    };

    /// <summary>
    /// Declared K, C, M, Y, unlike the order in the name; the layout follows this declaration
    /// order.
    /// </summary>
    public struct QLSCFT_UCMYK_VAL
    {
        public byte byK;
        public byte byC;
        public byte byM;
        public byte byY;
    };

    public struct QLS_DENSITYADJUSTMENTS
    {
        public Int32 iC;
        public Int32 iM;
        public Int32 iY;
        public Int32 iK;
    };

    /// <summary>
    /// By implicit numbering PRESENT is 0 and AUTO is 1, so PRESENT is the default value.
    /// </summary>
    public enum TEAROFF_MODES
    {
        PRESENT,
        AUTO
    };
}
