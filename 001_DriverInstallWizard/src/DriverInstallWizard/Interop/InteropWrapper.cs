using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace DriverInstallWizard.Interop
{
    /// <summary>
    /// The Windows calls the components make to remove ports, monitors, drivers and driver-store
    /// packages, and to find the system folders: native declarations, plus small helpers that
    /// turn the spooler's enumerations into arrays of structs.
    /// </summary>
    static class InteropWrapper
    {
        /// <summary>
        /// Folder ids for SHGetSpecialFolderPath: the native system folder (System32) and the
        /// 32-bit one (SysWOW64 on a 64-bit OS).
        /// </summary>
        public const int CSIDL_SYSTEM = 0x25;
        public const int CSIDL_SYSTEMX86 = 0x29;

        /// <summary>
        /// Flags for SetupUninstallOEMInf; FORCEDELETE removes the INF even while a device uses it.
        /// </summary>
        public enum SetupUOInfFlags
        {
            SUOI_FORCEDELETE = 1
        }

        /// <summary>
        /// One entry of EnumPorts level 2.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct PORT_INFO_2
        {
            public string pPortName;
            public string pMonitorName;
            public string pDescription;
            public int fPortType;
            public int Reserved;
        }

        /// <summary>
        /// One entry of EnumPrinterDrivers level 6; dwlDriverVersion holds the four 16-bit parts
        /// of the driver version, highest first.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct DRIVER_INFO_6
        {
            public int cVersion;
            public string pName;
            public string pEnvironment;
            public string pDriverPath;
            public string pDataFile;
            public string pConfigFile;
            public string pHelpFile;
            public IntPtr pDependentFiles;
            public string pMonitorName;
            public string pDefaultDataType;
            public IntPtr pszzPreviousNames;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftDriverDate;
            public ulong dwlDriverVersion;
            public string pszMfgName;
            public string pszOEMUrl;
            public string pszHardwareID;
            public string pszProvider;
        }

        /// <summary>
        /// Fills path (at least 255 characters) with a special folder; returns false on failure.
        /// </summary>
        [DllImport("shell32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, StringBuilder path,
            int folder, int create);

        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool EnumPorts(string pName, int level, IntPtr pPorts, int cbBuf,
            out int pcbNeeded, out int pcReturned);

        /// <summary>
        /// The entry AddPortEx takes: the port's name.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct PORT_INFO_1
        {
            public string pName;
        }

        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool AddPortEx(string pName, int level, ref PORT_INFO_1 pBuffer,
            string pMonitorName);

        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool DeletePort(string pName, IntPtr hWnd, string pPortName);

        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool DeleteMonitor(string pName, string pEnvironment,
            string pMonitorName);

        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool EnumPrinterDrivers(string pName, string pEnvironment,
            int level, IntPtr pDriverInfo, int cbBuf, out int pcbNeeded, out int pcReturned);

        /// <summary>
        /// deleteFlag 1 (DPD_DELETE_UNUSED_FILES) also removes the driver files no other driver
        /// uses; without DPD_DELETE_SPECIFIC_VERSION (2) every version is deleted and versionFlag
        /// is ignored. Fails while a printer uses the driver.
        /// </summary>
        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool DeletePrinterDriverEx(string pName, string pEnvironment,
            string pDriverName, int dwDeleteFlag, int dwVersionFlag);

        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetDefaultPrinter(string pszPrinter);

        /// <summary>
        /// infFileName is the bare name of a driver-store INF (oemN.inf), not a path.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetupUninstallOEMInf(string infFileName, SetupUOInfFlags flags,
            IntPtr reserved);

        /// <summary>
        /// The ports of the CFT network port monitors, whose monitor names end in
        /// "Network Port" (the current Kiaro monitor and the older "PWA Network Port"); ports of
        /// other monitors (LPT, USB, Standard TCP/IP) are left out. Empty when enumeration fails.
        /// </summary>
        public static PORT_INFO_2[] GetCftPorts()
        {
            var ports = new List<PORT_INFO_2>();
            foreach (var port in Enumerate<PORT_INFO_2>((IntPtr buffer, int size,
                         out int needed, out int returned) =>
                         EnumPorts(null, 2, buffer, size, out needed, out returned)))
            {
                if (port.pMonitorName != null &&
                    port.pMonitorName.EndsWith("Network Port", StringComparison.OrdinalIgnoreCase))
                    ports.Add(port);
            }
            return ports.ToArray();
        }

        /// <summary>
        /// Adds a port of the monitor to the local spooler; true also when the port is already
        /// there.
        /// </summary>
        public static bool AddPort(string portName, string monitorName)
        {
            const int ERROR_ALREADY_EXISTS = 183;
            var port = new PORT_INFO_1 { pName = portName };
            return AddPortEx(null, 1, ref port, monitorName) ||
                   Marshal.GetLastWin32Error() == ERROR_ALREADY_EXISTS;
        }

        /// <summary>
        /// Deletes a port from the local spooler; false when there is no such port.
        /// </summary>
        public static bool DeleteCftPort(string portName)
        {
            return DeletePort(null, IntPtr.Zero, portName);
        }

        /// <summary>
        /// The drivers installed for this machine's environment. Empty when enumeration fails.
        /// </summary>
        public static IEnumerable<DRIVER_INFO_6> GetInstalledPrinterDrivers()
        {
            return Enumerate<DRIVER_INFO_6>((IntPtr buffer, int size,
                       out int needed, out int returned) =>
                       EnumPrinterDrivers(null, null, 6, buffer, size, out needed, out returned));
        }

        /// <summary>
        /// Force-removes from the driver store every oem*.inf that names the model anywhere in
        /// its text.
        /// </summary>
        public static void UninstallOEMInf(string modelName)
        {
            const string infDir = "C:\\Windows\\inf";
            if (!Directory.Exists(infDir))
                return;
            foreach (string inf in Directory.GetFiles(infDir, "oem*.inf"))
            {
                if (File.ReadAllText(inf).Contains(modelName))
                    SetupUninstallOEMInf(Path.GetFileName(inf), SetupUOInfFlags.SUOI_FORCEDELETE,
                        IntPtr.Zero);
            }
        }

        /// <summary>
        /// DIFx DriverPackageUninstall from the library that matches the process (DIFx64 in a
        /// 64-bit process); returns a Win32 error code, zero on success.
        /// </summary>
        public static int DriverPackageUninstall(string infPath, int flags, IntPtr installerInfo,
            out bool needReboot)
        {
            return IntPtr.Size == 8
                ? DIFx64.DriverPackageUninstall(infPath, flags, installerInfo, out needReboot)
                : DIFx32.DriverPackageUninstall(infPath, flags, installerInfo, out needReboot);
        }

        private delegate bool EnumCall(IntPtr buffer, int size, out int needed, out int returned);

        /// <summary>
        /// The spooler's two-call protocol: ask for the size, then fetch the records into a buffer
        /// of that size and copy them out as structs.
        /// </summary>
        private static T[] Enumerate<T>(EnumCall call)
        {
            int needed, returned;
            call(IntPtr.Zero, 0, out needed, out returned);
            if (needed <= 0)
                return new T[0];

            IntPtr buffer = Marshal.AllocHGlobal(needed);
            try
            {
                if (!call(buffer, needed, out needed, out returned))
                    return new T[0];
                var items = new T[returned];
                int stride = Marshal.SizeOf(typeof(T));
                for (int i = 0; i < returned; i++)
                    items[i] = (T)Marshal.PtrToStructure(
                        new IntPtr(buffer.ToInt64() + i * stride), typeof(T));
                return items;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
