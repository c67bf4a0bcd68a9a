/*
 * Holds process-wide state in public static fields that any code can read or overwrite. Without
 * initializers, the strings and printer start null and the connection type starts as USB.
 */
namespace UtilitiesWideSharedMethods
{
    public enum CONNECTIONTYPE
    {
        USB,
        NETWORK,
        OFFLINE
    };

    /// <summary>
    /// ConnectionSuccess is 0, so a default ConnectionResult reads as success.
    /// </summary>
    public enum ConnectionResult
    {
        ConnectionSuccess,
        MissingPrinterOrPortInfo,
        UnableToConnect,
        ErrorTryingToConnect,
        PrinterInUse,
        RemotePrintingNotSupported
    }

    static class Session
    {
        public static Printer printer;
        public static QlsCftWrapperInterface.LANGUAGE eLanguage;
        public static CONNECTIONTYPE eConnectionType;
        public static string sDriverName;
        public static string sFullPath_StatusMonitor;
        public static string sVersion;
        public static string sWindowText;
    }
}
