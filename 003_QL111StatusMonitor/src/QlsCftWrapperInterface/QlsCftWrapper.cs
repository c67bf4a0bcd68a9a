using System;
using System.Runtime.InteropServices;
using System.Text;

namespace QlsCftWrapperInterface
{
    /// <summary>
    /// Languages the printer's SDK can give its texts in. ENGLISH comes first, so it is the default.
    /// </summary>
    public enum LANGUAGE
    {
        ENGLISH,
        FRENCH,
        GERMAN,
        TURKISH,
        CHINESE
    };

    /// <summary>
    /// Which of the status texts GetStatusText gives: the main status, or one of the warnings,
    /// errors or fatal errors.
    /// </summary>
    public enum STATUSTEXTTYPE
    {
        MAIN,
        WARNING,
        ERROR,
        FATAL
    };

    /// <summary>
    /// One entry of the printer's job history.
    /// </summary>
    public struct QLSCFT_PRINT_HISTORY
    {
        public UInt16 wPrntCount;      /* labels printed */
    };

    /// <summary>
    /// Plain sequential struct filled by GetPrinterStatus; field order and widths set the native
    /// layout. Ink and waste levels are percentages; the flag fields hold one bit per condition.
    /// </summary>
    public struct QLSCFT_PRINTER_STATUS
    {
        public Int32 dwMainStatus;
        public Int32 dwJobStatus;
        public Int32 dwWarningFlags;
        public Int32 dwErrorFlags;
        public Int32 dwFatalFlags;
        public float fSpeed;           /* inches per second */
        public byte byAutoSpeedFlag;
        public byte byBlackInk;
        public byte byCyanInk;
        public byte byMagentaInk;
        public byte byYellowInk;
        public byte byBlackInkOut;
        public byte byCyanInkOut;
        public byte byMagentaInkOut;
        public byte byYellowInkOut;
        public byte byWasteInk;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public QLSCFT_PRINT_HISTORY[] history;   /* newest first */
    };

    /// <summary>
    /// The printer's SDK library, QCW.dll. Calls that return an int give 0 for success, else an
    /// error code, unless said otherwise.
    /// </summary>
    public static class QlsCftWrapper
    {
        private const string sDll = "QCW.dll";

        /// <summary>Opens a handle to the printer; IntPtr.Zero when it cannot be reached.</summary>
        [DllImport(sDll)]
        public static extern IntPtr QCW_CreatePortHandle(string sPrinterName, string sPortName);

        [DllImport(sDll)]
        public static extern int QCW_DeletePortHandle(IntPtr hPort);

        /// <summary>1 when the printer is a connection to another computer's printer, else 0.</summary>
        [DllImport(sDll)]
        public static extern int IsThisARemotePrinter(string sPrinterName);

        [DllImport(sDll)]
        public static extern int GetPrinterStatus(IntPtr hPort, ref QLSCFT_PRINTER_STATUS structStatus);

        /// <summary>
        /// Writes the iIndex-th text of the given type for this status; returns 0 when there is
        /// one, else non-zero.
        /// </summary>
        [DllImport(sDll)]
        public static extern int GetStatusText(ref QLSCFT_PRINTER_STATUS structStatus, LANGUAGE eLanguage, STATUSTEXTTYPE eType, int iIndex, StringBuilder sbText, int iSize);

        /// <summary>Main-status tests: 1 when true, 0 when not.</summary>
        [DllImport(sDll)]
        public static extern int IsOKToClean(Int32 dwMainStatus);

        [DllImport(sDll)]
        public static extern int IsErrorState(Int32 dwMainStatus);

        [DllImport(sDll)]
        public static extern int IsFatalErrorState(Int32 dwMainStatus);

        [DllImport(sDll)]
        public static extern int IsJobPausedState(Int32 dwJobStatus);

        /// <summary>iMode is 1 when heavy colour mode is on.</summary>
        [DllImport(sDll)]
        public static extern int GetHeavyColorMode(IntPtr hPort, ref int iMode);

        [DllImport(sDll)]
        public static extern int CancelPrinting(IntPtr hPort);

        [DllImport(sDll)]
        public static extern int StartLightCleaning(IntPtr hPort);

        [DllImport(sDll)]
        public static extern int StartMediumCleaning(IntPtr hPort);

        [DllImport(sDll)]
        public static extern int StartStrongCleaning(IntPtr hPort);
    }
}
