using System;
using System.Linq;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Drawing.Printing;
using System.Reflection;
using System.IO;

namespace UtilitiesWideSharedMethods
{
    /// Structure to define printer information.
    public struct Printer
    {
        /// <summary>
        /// Stores the printer (QnD.LblDev) name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Stores the associated port for the printer.
        /// </summary>
        public string PortName;

        /// <summary>
        /// Stores the associated port for the printer, for use with unmanaged code.
        /// </summary>
        public IntPtr Port;

        /// <summary>
        /// Constructor.  Create a printer.
        /// </summary>
        /// <param name="Name">The name of the printer (QnD.LblDev).</param>
        /// <param name="PortName">The port associated with the printer.</param>
        public Printer(string Name, string PortName)
        {
            this.Name = Name;
            this.PortName = PortName;
            this.Port = IntPtr.Zero;
        }

        /// <summary>
        /// Overriding this to display the object as a string.  This way, it looks pretty.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.Name;
        }
    }
    
    /// <summary>
    /// Class to perform shared operations for the Utilities.
    /// Added in version 4.0 to consolidate methods previously duplicated between tools.
    /// </summary>
    public class UtilityWideSharedMethods
    {
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// PInvoke declaration for EnumPrinterDrivers, to get the driver information.
        /// </summary>
        [DllImport("winspool.Drv", EntryPoint = "EnumPrinterDrivers", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern bool EnumPrinterDrivers([MarshalAs(UnmanagedType.LPTStr)]string pName, //The printer to look for.  Probably must be null.  
            [MarshalAs(UnmanagedType.LPTStr)] string pEnvironment, //  The architecture to use, null for local.
            uint level, // uint, Specifies the type of structure
            IntPtr pDriverInfo, // Information about the printer, parameter update as needed when called.
            uint cbBuf, // uint, Size of the buffer desired
            ref uint pcbNeeded, // uint, The structure size needed to return all the info (drivers could already be installed).
            ref uint pcReturned); // uint, The number installed

        //
        // Added in version 4.0 to control which bitness directory for nqlsdk.dll is loaded.
        //
        #region pinvoke
        //   D L L   P L A C E M E N T   C O N T R O L L I N G
        //
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool SetDllDirectory(string lpPathName);
        #endregion

        /// <summary>
        /// Added in version 4.0 to handle different bitness directories with this static library dropin replacement.
        /// </summary>
        /// <returns>True if successful, false if not.</returns>
        public static bool SetArchitectureSpecificDLLPath()
        {
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one. Native DLLs must match
            // the process bitness, so the x64 or x86 folder beside this assembly is added to the
            // DLL search path. This must run before the first call into such a DLL, because
            // P/Invoke loads a DLL on first use.
            if (IntPtr.Size == 8) // if launching process is 64 bit
            {
                return SetDllDirectory(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "x64"));
            }
            else // if launching process is 32 bit
            {
                return SetDllDirectory(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "x86"));
            }
        }

        /// <summary>
        /// Added a static method here, in version 4.0, to reduce redundant code.  Create the title for the utlity from the components.
        /// </summary>
        /// <param name="sWindowTitle">The raw title of the window.</param>
        /// <param name="sPrinterName">The name of the printer.</param>
        /// <returns>The combined window title.</returns>
        public static string CreateUtilitiesTitle(string sWindowTitle, string sPrinterName)
        {
            // " Status " and "Printer1" give "Status - Printer1". IsPrinterAlreadyBeingMonitored
            // compares titles exactly, so a title looked up there should be built here. A null
            // argument throws.
            return sWindowTitle.Trim() + " - " + sPrinterName.Trim();
        }

        /// <summary>
        /// Field order and types must follow the native level-3 driver record, because the
        /// enumeration buffer is read through this layout. CharSet.Auto matches the one on
        /// EnumPrinterDrivers, so both sides use the same string width.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct DRIVER_INFO_3
        {
            public uint cVersion; // uint Printer driver version
            [MarshalAs(UnmanagedType.LPTStr)] public string pName; // LPTSTR, name of the printer
            [MarshalAs(UnmanagedType.LPTStr)] public string pEnvironment; // aka Architecture
            [MarshalAs(UnmanagedType.LPTStr)] public string pDriverPath; // LPTSTR, path to the driver file on the machine
            [MarshalAs(UnmanagedType.LPTStr)]public string pDataFile; // LPTSTR, path of the data file used by this driver.
            [MarshalAs(UnmanagedType.LPTStr)] public string pConfigFile; // LPTSTR, path to the driver configuration / DLL file
            [MarshalAs(UnmanagedType.LPTStr)]public string pHelpFile; // LPTSTR, path to help file for printer driver.
            /// <summary>
            /// A multi-sz string containing a list of files required by the driver to support the printer.  Each null-terminated string contains the full path to the file. 
            /// The last string is terminated with two null characters.
            /// For Windows XP, the list includes pEnvironment, pDriverPath, pDataFile, pConfigFile, and pHelpFile, but not pMonitorName or pDefaultDataType. 
            /// The list does not include the following files: any device-specific files; any font files; the spooler, language monitor, or print processor files; and any performance data files (.dat files).
            /// 
            /// Incompatibility: Printer drivers that are designed for Windows NT 4.0 to use with Windows 95, Windows 98, and Windows Me, must not include plotui.dll in the list of
            /// dependent files.  However, the same driver must also include the correct path to plotui.dll in pHelpFile.To work around this issue, plotui.dll must be returned in the 
            /// pDependentFiles member of the DRIVER_INFO_6 structure when a client on Windows NT 4.0 uses the client/server model to access the printer driver.
            /// </summary>
            [MarshalAs(UnmanagedType.LPTStr)]public string pDependentFiles;
            [MarshalAs(UnmanagedType.LPTStr)] public string pMonitorName; // LPTSTR, The name of the language monitor to use for this printer
            [MarshalAs(UnmanagedType.LPTStr)] public string pDefaultDataType; // LPTSTR, data type used to record spooled documents created by the printer driver.
        }

        /// <summary>
        /// Use PInvoke to look up the printer driver and build a version string from its configuration file.
        /// </summary>
        /// <param name="sDriverName">The name of the driver to find.  Need to use Advanced Printer Setup to get the driver name.</param>
        /// <returns></returns>
        public static string GetDisplayVersionString(string sDriverName)
        {
            string sRV = ""; // returned string value to display.
            DRIVER_INFO_3 diThreeInfo = GetPrinterDriver(sDriverName); // driver info

            // An unknown driver leaves pConfigFile null. File.Exists returns false for null, so
            // the result is then an empty string.
            if (File.Exists(diThreeInfo.pConfigFile))
            {
                FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(diThreeInfo.pConfigFile);
                // A ProductVersion of " 2.1.0 " gives "v2.1.0".
                sRV = "v" + fileVersionInfo.ProductVersion.Trim();
            }

            return sRV;
        }

        /// <summary>
        /// The windows system Error code for not enough storage to complete the action.
        /// </summary>
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        /// <summary>
        /// See if the requested printer driver is installed via PInvoke.
        /// </summary>
        /// <param name="sDriverName"></param>
        /// <returns></returns>
        private static DRIVER_INFO_3 GetPrinterDriver(string sDriverName)
        {
            IntPtr pByte = IntPtr.Zero; // unmanaged data buffer
            DRIVER_INFO_3 diThreeInfo = new DRIVER_INFO_3(); // driver info quad
            int iDriverInfoSize = Marshal.SizeOf(typeof(DRIVER_INFO_3));
            uint uiBytesNeeded = 0;
            uint uiReturned = 0;

            // The first call passes no buffer and a size of 0, so it fails and sets uiBytesNeeded
            // to the size needed for all level-3 driver records and the strings they point to.
            if (!EnumPrinterDrivers(null, null, 3, IntPtr.Zero, 0, ref uiBytesNeeded, ref uiReturned)) // see how many bytes are required
            {
                // A second call is made only for the short-buffer error. Any other failure returns
                // the default struct, whose string fields are null.
                if (Marshal.GetLastWin32Error() == ERROR_INSUFFICIENT_BUFFER) // this version returned from the OS each time.
                {
                    // The block holds the fixed-size records packed at the front, with the strings
                    // they point to stored after them.
                    pByte = Marshal.AllocHGlobal((int)uiBytesNeeded); // allocate unmanaged memory

                    if (EnumPrinterDrivers(null, null, 3, pByte, uiBytesNeeded, ref uiBytesNeeded, ref uiReturned)) // get the actual data
                    {
                        IntPtr ipOffset = pByte; // start at the first item
                        for (int i = 0; i < uiReturned; i++)
                        {
                            // Records sit back to back, so record i starts at pByte + i * iDriverInfoSize.
                            // PtrToStructure copies the string fields into managed strings, so a
                            // match can still be read after the block is freed.
                            DRIVER_INFO_3 diCurrent = (DRIVER_INFO_3)Marshal.PtrToStructure(ipOffset, typeof(DRIVER_INFO_3));
                            // The first driver whose name matches, ignoring case under the current
                            // culture, is returned.
                            if (string.Compare(diCurrent.pName, sDriverName, StringComparison.CurrentCultureIgnoreCase) == 0)
                            {
                                diThreeInfo = diCurrent;
                                break; // get out of the loop right away.
                            }
                            // The step is the marshalled size of one record, which must equal the
                            // native record size. In a 64-bit process that is 4 bytes of cVersion,
                            // 4 of padding and 9 pointers of 8 bytes, so 80 bytes. In a 32-bit
                            // process it is 4 + 9 * 4 = 40 bytes.
                            ipOffset = new IntPtr(ipOffset.ToInt64() + iDriverInfoSize);
                        }
                    }
                    Marshal.FreeHGlobal(pByte);
                }
            }
            // When no driver matches, every field is null or zero.
            return diThreeInfo;
        }

        #region Shared tool initialization code

        /// <summary>
        /// Static method for loading the selected printer from the command line, if it exists.
        /// </summary>
        /// <param name="sSelectedPrinterName">The device to select if it is found.</param>
        /// <returns>True if sSelectedPrinterName was set, false if not.</returns>
        public static bool ParseCommandLineForPrinter(string[] args, ref string sSelectedPrinterName)
        {
            // Only an argument that follows "-p" is tested. If that name is not installed, the
            // flag is cleared, so later arguments are ignored until another "-p". "-p Nope -p
            // Printer1" selects Printer1. A name with spaces must arrive as one quoted argument.
            bool bPrinterArgPresent = false;
            bool bPrinterArgSet = false;
            if (args.Count() >= 1)
            {
                foreach (string sArg in args)
                {
                    if (sArg.Equals("-p")) // printer selector flag
                    {
                        bPrinterArgPresent = true;
                    }
                    else if (bPrinterArgPresent && !bPrinterArgSet) // get printer name as a string, verify, and set if verified.
                    {
                        if (IsPrinterInstalled(sArg.Trim()))
                        {
                            sSelectedPrinterName = sArg.Trim();
                            // The installed spelling is stored, so "printer1" becomes "Printer1"
                            // and titles built from it match what Windows shows.
                            CorrectCaseForPrinterName(ref sSelectedPrinterName); // made this method consistent with others in the call stack
                            bPrinterArgSet = true;
                            break;
                        }
                        else // we found the flag, but no printer installed.
                        {
                            // so reset everything
                            bPrinterArgPresent = false;
                        }
                    }
                }
            }
            // When false, sSelectedPrinterName keeps the value the caller passed in.
            return bPrinterArgSet;
        }

        /// <summary>
        /// Search the installed printers for the name requested.
        /// </summary>
        /// <param name="sPrinterName"></param>
        /// <returns></returns>
        public static bool IsPrinterInstalled(string sPrinterName)
        {
            // Names match ordinally, ignoring case, the same way as in CorrectCaseForPrinterName.
            for (int i = 0; i < PrinterSettings.InstalledPrinters.Count; i++)
            {
                if (sPrinterName.Equals(PrinterSettings.InstalledPrinters[i], StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Make the case of the sPrinterName argument match the one installed on the system.  We command the user to enter a case-insensitive printer name, so we should handle it all well.
        /// See issue 6 related to NL-12330.
        /// </summary>
        /// <param name="sPrinterName"></param>
        public static void CorrectCaseForPrinterName(ref string sPrinterName)
        {
            // If nothing matches, sPrinterName is left unchanged.
            for (int i = 0; i < PrinterSettings.InstalledPrinters.Count; i++)
            {
                if (sPrinterName.Equals(PrinterSettings.InstalledPrinters[i], StringComparison.OrdinalIgnoreCase))
                {
                    sPrinterName = PrinterSettings.InstalledPrinters[i];
                }

            }
        }

        /// <summary>
        /// Search the window titles of the currently running processes to find an exact text match.
        /// </summary>
        /// <param name="sCombinedWindowTitle">The exact string the caller is looking for.</param>
        /// <returns>True if found, false if not.</returns>
        public static bool IsPrinterAlreadyBeingMonitored(string sCombinedWindowTitle)
        {
            bool bFound = false;
            Process[] processes = Process.GetProcesses(); // Get a list of processes

            // The current process is in this list too, so a tool should check before giving its
            // own window this title. Processes without a main window have an empty title.
            for (int i = 0; i < processes.Length && bFound == false; i++) // loop through list of processes & compare window caption
            {
                // The match is exact and case-sensitive, so the title must be built the same way
                // as the running tool's.
                if (sCombinedWindowTitle.Equals(processes[i].MainWindowTitle))
                {
                    bFound = true;
                    // The return value is not checked. True means a matching window exists, not
                    // that it came to the front.
                    SetForegroundWindow(processes[i].MainWindowHandle);
                    break;
                }
            }
            return bFound;
        }

        /// <summary>
        /// Static method for loading the selected language from the command line, if one exists.
        /// Set to static method version 4.0 to make more tools use it.
        /// </summary>
        /// <param name="eSelectedLanguage">The language to select if it is found in the -l argument.</param>
        /// <returns>True if found, false if not.</returns>
        public static bool ParseCommandLineForLanguage(string[] args, ref QlsCftWrapperInterface.LANGUAGE eSelectedLanguage)
        {
            const string sCommandLineLanguageCode = "-l";

            bool bLanguageArgPresent = false;
            bool bLanguageArgSet = false;
            if (args.Count() >= 1)
            {
                foreach (string sArg in args)
                {
                    // The flag is case-sensitive, and only the first argument after it is read. If
                    // "-l" is the last argument, nothing is set and false is returned.
                    if (sArg.Equals(sCommandLineLanguageCode)) // language selector flag
                    {
                        bLanguageArgPresent = true;
                    }
                    else if (bLanguageArgPresent && !bLanguageArgSet) // get language name as a string, verify, and set if verified.
                    {
                        // Only "de", "fr" and "zh", in lower case, pick a language. Any other
                        // value, such as "DE" or "es", selects English and still returns true.
                        if (sArg.CompareTo("de") == 0)
                        {
                            eSelectedLanguage = QlsCftWrapperInterface.LANGUAGE.GERMAN;
                        }
                        else if (sArg.CompareTo("fr") == 0)
                        {
                            eSelectedLanguage = QlsCftWrapperInterface.LANGUAGE.FRENCH;
                        }
                        else if (sArg.CompareTo("zh") == 0)
                        {
                            eSelectedLanguage = QlsCftWrapperInterface.LANGUAGE.CHINESE;
                        }
                        else // default in any loop
                        {
                            eSelectedLanguage = QlsCftWrapperInterface.LANGUAGE.ENGLISH;
                        }
                        bLanguageArgSet = true;
                        break;
                    }
                }
            }

            return bLanguageArgSet;
        }

        public static QlsCftWrapperInterface.LANGUAGE GetDefaultLanguage()
        {
            const string sEnglishUnitedStates = "en-US";
            const string sGermanGermany = "de-DE";
            const string sFrenchFrance = "fr-FR";
            const string sChineseChina = "zh-CN";
            QlsCftWrapperInterface.LANGUAGE eRV = QlsCftWrapperInterface.LANGUAGE.ENGLISH;

            // No language specified, use the culture set instead
            switch (Thread.CurrentThread.CurrentUICulture.ToString())
            {
                case sEnglishUnitedStates:
                    break;

                case sGermanGermany:
                    eRV = QlsCftWrapperInterface.LANGUAGE.GERMAN;
                    break;

                case sFrenchFrance:
                    eRV = QlsCftWrapperInterface.LANGUAGE.FRENCH;
                    break;

                case sChineseChina:
                    eRV = QlsCftWrapperInterface.LANGUAGE.CHINESE;
                    break;
            }
            return eRV;
        }

        /// <summary>
        /// Now public static, since all tools do it this way.  Made for DBG2 to solve NL-18716.
        /// </summary>
        /// <param name="laSelectedLanguage">The language to make current.</param>
        public static void SetLanguage(QlsCftWrapperInterface.LANGUAGE laSelectedLanguage)
        {
            CultureInfo ci;
            // Any value not listed falls through to en-US.
            switch (laSelectedLanguage)
            {
                case QlsCftWrapperInterface.LANGUAGE.GERMAN:
                    ci = new CultureInfo("de-DE");
                    break;

                case QlsCftWrapperInterface.LANGUAGE.FRENCH:
                    ci = new CultureInfo("fr-FR");
                    break;

                case QlsCftWrapperInterface.LANGUAGE.CHINESE:
                    ci = new CultureInfo("zh-CN");
                    break;

                case QlsCftWrapperInterface.LANGUAGE.ENGLISH:
                default:
                    ci = new CultureInfo("en-US");
                    break;
            }

            // The UI culture chooses which resource strings load, and the culture sets number and
            // date formats. Both apply only to the current thread, so this should run on the UI
            // thread before forms are created.
            Thread.CurrentThread.CurrentUICulture = ci;
            Thread.CurrentThread.CurrentCulture = ci;           
        }
        #endregion


    }
}
