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

    public struct QLSCFT_CUTSTOP
    {
        public Int32 iCutPos;          /* tenths of a millimetre */
        public Int32 iStopPos;
    };

    public struct QLSCFT_CONSUMABLES
    {
        public Int32 dwBladeCleanerCount;  /* tenths of a percent */
        public Int32 dwPurgeUnitCount;     /* tenths of a percent */
        public float fTransportUnitCount;  /* feet */
    };

    /// <summary>
    /// Vertical and horizontal head adjustments per colour, in dots.
    /// </summary>
    public struct QLSCFT_HEADADJ
    {
        public sbyte cVk;
        public sbyte cHk;
        public sbyte cVc;
        public sbyte cHc;
        public sbyte cVm;
        public sbyte cHm;
        public sbyte cVy;
        public sbyte cHy;
    };

    /// <summary>
    /// The MAC address holds exactly its 17 characters; the other address fields are
    /// NUL-terminated single-byte strings. The parameterless constructor
    /// allocates them, so a struct that no read filled holds only NULs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct QLSCFT_NETWORKINFO
    {
        public Int32 iDHCP;            /* 1 = DHCP, else static */
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public char[] cMACAddr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public char[] cIPAddr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public char[] cSubnet;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public char[] cGateway;

        public QLSCFT_NETWORKINFO()
        {
            iDHCP = 0;
            cMACAddr = new char[17];
            cIPAddr = new char[16];
            cSubnet = new char[16];
            cGateway = new char[16];
        }
    };

    /// <summary>
    /// The printer's clock.
    /// </summary>
    public struct QLSCFT_CLOCK
    {
        public UInt16 wYear;
        public UInt16 wMonth;
        public UInt16 wDay;
        public UInt16 wHour;
        public UInt16 wMinute;
        public UInt16 wSecond;
    };

    /// <summary>
    /// One error the printer recorded; a code of 0 ends the list.
    /// </summary>
    public struct QLSCFT_ERROR_ENTRY
    {
        public UInt16 wErrCode;
        public QLSCFT_CLOCK clk;
    };

    public struct QLSCFT_ERROR_HISTORY
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public QLSCFT_ERROR_ENTRY[] edError;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public QLSCFT_ERROR_ENTRY[] edFatal;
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

        /// <summary>The wrapper's own code for the last failed call on this port; 0 when none.</summary>
        [DllImport(sDll)]
        public static extern int GetLastWrapperError(IntPtr hPort);

        /// <summary>1 when the printer is in standby: idle and able to take a command.</summary>
        [DllImport(sDll)]
        public static extern int IsStandbyState(Int32 dwMainStatus);

        [DllImport(sDll)]
        public static extern int GetSerialNumber(IntPtr hPort, StringBuilder sbSerial, int iSize);

        [DllImport(sDll)]
        public static extern int SetSerialNumber(IntPtr hPort, string sSerial);

        [DllImport(sDll)]
        public static extern int GetFirmwareVersion(IntPtr hPort, StringBuilder sbVersion, int iSize);

        [DllImport(sDll)]
        public static extern int GetTOFSensorValues(IntPtr hPort, ref QLSCFT_TOFSENSOR structSensor);

        [DllImport(sDll)]
        public static extern int GetCutStopPosition(IntPtr hPort, ref QLSCFT_CUTSTOP structCutStop);

        [DllImport(sDll)]
        public static extern int SetCutStopPosition(IntPtr hPort, ref QLSCFT_CUTSTOP structCutStop);

        [DllImport(sDll)]
        public static extern int GetSleepTimer(IntPtr hPort, ref QLSCFT_SLEEPTIMER structSleepTimer);

        /// <summary>Times in minutes.</summary>
        [DllImport(sDll)]
        public static extern int SetSleepTimer(IntPtr hPort, int iSleepTime, int iDeepTime);

        [DllImport(sDll)]
        public static extern int GetHighSuctionMode(IntPtr hPort, ref int iMode);

        [DllImport(sDll)]
        public static extern int SetHighSuctionMode(IntPtr hPort, int iMode);

        /// <summary>Mode 0 off, 2 after each job, else after usPageCount pages.</summary>
        [DllImport(sDll)]
        public static extern int GetAutoClean(IntPtr hPort, ref int iMode, ref UInt16 usPageCount);

        [DllImport(sDll)]
        public static extern int SetAutoClean(IntPtr hPort, int iMode, UInt16 usPageCount);

        [DllImport(sDll)]
        public static extern int GetConsumableCounts(IntPtr hPort, ref QLSCFT_CONSUMABLES structConsumables);

        [DllImport(sDll)]
        public static extern int ClearTransportCount(IntPtr hPort);

        /// <summary>After a replacement: iConsumable 0 the purge unit, 1 the blade cleaner.</summary>
        [DllImport(sDll)]
        public static extern int ResetConsumableCount(IntPtr hPort, int iConsumable);

        [DllImport(sDll)]
        public static extern int GetAISMode(IntPtr hPort, ref int iMode);

        [DllImport(sDll)]
        public static extern int GetFanfoldMode(IntPtr hPort, ref int iMode);

        /// <summary>iCalibration is 1 when the TOF calibration runs automatically.</summary>
        [DllImport(sDll)]
        public static extern int IsTOFCalibrationSetToAuto(IntPtr hPort, ref short iCalibration);

        [DllImport(sDll)]
        public static extern int GetPrinterTime(IntPtr hPort, ref QLSCFT_CLOCK structClock);

        /// <summary>iBracket: 0 large, 1 medium, 2 small.</summary>
        [DllImport(sDll)]
        public static extern int GetHeadAdjustments(IntPtr hPort, int iBracket, ref QLSCFT_HEADADJ structHeadAdj);

        [DllImport(sDll)]
        public static extern int SetHeadAdjustments(IntPtr hPort, int iBracket, ref QLSCFT_HEADADJ structHeadAdj);

        [DllImport(sDll)]
        public static extern int GetNetworkSettings(IntPtr hPort, ref QLSCFT_NETWORKINFO structNetworkInfo);

        [DllImport(sDll)]
        public static extern int GetErrorHistory(IntPtr hPort, ref QLSCFT_ERROR_HISTORY structErrorHistory);

        /// <summary>The description of an error code; its lines are separated by \n.</summary>
        [DllImport(sDll)]
        public static extern int GetErrorDescription(UInt16 wErrCode, LANGUAGE eLanguage, StringBuilder sbText, int iSize);

        [DllImport(sDll)]
        public static extern int MoveThePrinter(IntPtr hPort);

        [DllImport(sDll)]
        public static extern int PrimePrintheads(IntPtr hPort);

        [DllImport(sDll)]
        public static extern int PrintNozzleCheckPattern(IntPtr hPort, int iCopies);

        /// <summary>Prints a page of text.</summary>
        [DllImport(sDll)]
        public static extern int PrintText(IntPtr hPort, string sText, int iCopies);

        /// <summary>Prints a head-adjustment pattern: iPattern 0 standard, 1 manual, 2 missing dot.</summary>
        [DllImport(sDll)]
        public static extern int PrintAdjustmentPattern(IntPtr hPort, int iPattern, int iBracket);

        /// <summary>Writes the printer's manufacturer logs to a file.</summary>
        [DllImport(sDll)]
        public static extern int SaveManufacturerLogs(IntPtr hPort, string sFilePath);

        [DllImport(sDll)]
        public static extern int UpgradeFirmware(IntPtr hPort, string sFilePath);
    }
}
