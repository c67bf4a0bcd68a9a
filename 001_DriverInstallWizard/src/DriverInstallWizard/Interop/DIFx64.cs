/*
 * P/Invoke entry points into the 64-bit DIFxAPI library. They have the same signatures as the
 * 32-bit set, so callers can pick one by process bitness, since a process can load only a DLL that
 * matches it. Each returns an int status, where zero means success, and records the Win32 error.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Text;

namespace DriverInstallWizard.Interop
{
    static class DIFx64
    {
        /// <summary>
        /// Flags is a bit mask of DIFx options, passed through unchanged.
        /// </summary>
        [DllImport("DIFxAPI64.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern int
        DriverPackagePreinstall(
            [MarshalAs(UnmanagedType.LPTStr)] string DriverPackageInfPath,
            int Flags);

        /// <summary>
        /// pDestInfPath receives the package's path in the driver store; pNumOfChars passes its
        /// capacity in and returns the length needed.
        /// </summary>
        [DllImport("DIFxAPI64.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern int
        DriverPackageGetPath(
            [MarshalAs(UnmanagedType.LPTStr)] string DriverPackageInfPath,
            StringBuilder pDestInfPath,
            ref int pNumOfChars);

        /// <summary>
        /// pNeedReboot comes back true when a restart is needed to finish removing the package.
        /// </summary>
        [DllImport("DIFxAPI64.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern int
        DriverPackageUninstall(
            [MarshalAs(UnmanagedType.LPTStr)] string DriverPackageInfPath,
            int Flags,
            IntPtr pInstallerInfo,
            out bool pNeedReboot);
    }
}
