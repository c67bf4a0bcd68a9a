using System;
using System.Collections.Generic;
using QlsCftWrapperInterface;

namespace TalvoZo
{
    /// <summary>
    /// How long BeginBackgroundWork waits before it shows the progress window.
    /// </summary>
    public enum DELAY
    {
        NONE,
        NORMAL
    };

    /// <summary>
    /// Waits, in milliseconds.
    /// </summary>
    public enum TIMEOUT
    {
        LONG = 30000
    };

    public enum HEADADJUSTMENTBRACKET
    {
        LARGE,
        MEDIUM,
        SMALL
    };

    /// <summary>
    /// Parts to replace. The OUTOF values are bits that combine; 1 is left free for preparing the
    /// printer to ship.
    /// </summary>
    public enum PRINTABLEERROR
    {
        OUTOFHEAD = 0x02,
        OUTOFPURGEUNIT = 0x04,
        OUTOFBLADECLEANER = 0x08,
        HEADLOCKERROR = 0x10,
        POWERSUPPLYERROR = 0x20,
        PRINTMODULEERROR = 0x40,
        TIMEOUTERROR = 0x80
    };

    /// <summary>
    /// A text page to print on the printer.
    /// </summary>
    public struct PRINT_QLS_SETTINGS
    {
        public string sSettings;
        public int iCopies;
    };

    /// <summary>
    /// The descriptions of the errors in the error history, in the same order.
    /// </summary>
    public struct ERRORHISTORYDESCRIPTIONS
    {
        public List<string> listErrors;
        public List<string> listFatalErrors;
    };

    /// <summary>
    /// What the background workers read from the printer, and the result of the last one: 0 for
    /// success, -1 printer not queryable, -2 another program holds the printer, -3 a print is
    /// running, else the wrapper's error code.
    /// </summary>
    static class GlobalData
    {
        public static int iBackgroundWorkResult;
        public static string sSerialNumber = "";
        public static string sFirmwareVersion = "";
        public static int iAISMode;
        public static int iFanfoldMode;
        public static int iHeavyColorMode;
        public static int iHighSuctionMode;
        public static int iAutoCleanMode;
        public static ushort usAutoCleanPageCount;
        public static QLSCFT_TOFSENSOR structTOFSensor;
        public static QLSCFT_SLEEPTIMER structSleepTimer;
        public static QLSCFT_CUTSTOP structCutStopPosition;
        public static QLSCFT_CONSUMABLES structConsumables;
        public static QLSCFT_HEADADJ structHeadAdjustment;
        public static QLSCFT_PRINTER_STATUS structPrinterStatus;
        public static QLSCFT_NETWORKINFO structNWInfo;
        public static QLSCFT_CLOCK structClock;
        public static QLSCFT_ERROR_HISTORY structErrorHistory;
        public static ERRORHISTORYDESCRIPTIONS structErrorHistoryDescriptions;
    }
}
