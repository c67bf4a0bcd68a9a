/*
 * Manages the network port monitor DLLs in the system folders. The constructor resolves the target
 * paths once: four DLLs in the native system folder, plus one in the 32-bit system folder on a
 * 64-bit OS, and null otherwise. Install copies the files from beside the executable, and
 * IsInstalled checks only the four native files. Uninstall first deletes every port whose name
 * starts with "Kiaro_" and stops early if any ports remain. Otherwise it removes the monitor,
 * restarts the spooler, deletes the files and then clears older-named monitor files.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using System.Linq;
using DriverInstallWizard.Interop;

namespace DriverInstallWizard.Printer.Kiaro.Components
{
    class PortMonitor : Component
    {
        #region Data Members //</editor-fold>
        protected string nwif;
        protected string nwmon;
        protected string nwmui;
        protected string nwmres;
        protected string nwif32;
        protected string _name;
        #endregion

        #region Constructor //<editor-fold defaultstate="collapsed">
        public PortMonitor()
        {
            #region Fill in port monitor filenames. //<editor-fold defaultstate="collapsed">
            _name = "FenmeNo Kiaro! Port Monitor";
            // One 255-character buffer takes the folder path from SHGetSpecialFolderPath. The
            // second call reuses it, overwriting the first result.
            var outputPath = new System.Text.StringBuilder( 255 );

            // First, the print monitor (64-bit when running on a 64-bit OS)
            InteropWrapper.SHGetSpecialFolderPath(IntPtr.Zero, outputPath, InteropWrapper.CSIDL_SYSTEM, 0);
            string systemDir = outputPath.ToString();
            nwif = systemDir + "\\cftnwif_ql.dll";
            nwmon = systemDir + "\\cftnwmon_ql.dll";
            nwmui = systemDir + "\\cftnwmui_ql.dll";
            nwmres = systemDir + "\\cftnwmuires_us_ql.dll";

            // Second, the 32-bit monitor on a 64-bit OS
            if (Utility.Is64BitOS())
            {
                // The 32-bit system folder is filled only on a 64-bit OS.
                InteropWrapper.SHGetSpecialFolderPath(IntPtr.Zero, outputPath, InteropWrapper.CSIDL_SYSTEMX86, 0);
                systemDir = outputPath.ToString();
                nwif32 = systemDir + "\\cftnwif_ql.dll";
            }
            else
            {
                // No 32-bit monitor.
                nwif32 = null;
            }
            #endregion
        }
        #endregion

        #region IComponent Members //<editor-fold defaultstate="collapsed">
        public string Name 
        {
            get { return _name; }
        }

        /// <summary>
        /// nwif32 is not checked, so a missing 32-bit copy still counts as installed.
        /// </summary>
        public bool IsInstalled()
        {
            return File.Exists(nwif) && File.Exists(nwmon) && File.Exists(nwmui) && File.Exists(nwmres);
        }

        public bool Install()
        {
            // If even one of the four native files is missing, all five files are copied again.
            if (IsInstalled())
                return true;

            string sourceDir = Path.GetDirectoryName(Application.ExecutablePath);
            string sourceNwif = sourceDir + "\\cftnwif_ql.dll";
            string sourceNwmon = sourceDir + "\\cftnwmon_ql.dll";
            string sourceNwmui = sourceDir + "\\cftnwmui_ql.dll";
            string sourceNwmres = sourceDir + "\\cftnwmuires_us_ql.dll";
            // The 32-bit source is a "32-bit" folder beside the executable's folder. For example,
            // X\bin\setup.exe gives X\32-bit\cftnwif_ql.dll.
            string sourceNwif32 = sourceDir + "\\..\\32-bit\\cftnwif_ql.dll";

            Utility.CopyFile(sourceNwif, nwif);
            Utility.CopyFile(sourceNwmon, nwmon);
            Utility.CopyFile(sourceNwmui, nwmui);
            Utility.CopyFile(sourceNwmres, nwmres);
            Utility.CopyFile(sourceNwif32, nwif32);

            return IsInstalled();
        }

        public bool Uninstall()
        {
            #region Delete All Kiaro Ports. //<editor-fold defaultstate="collapsed">
            // Uses the invariant culture so the prefix test doesn't vary with the user's locale.
            // IsPrefix with default options is case-sensitive.
            CompareInfo comparer = CultureInfo.InvariantCulture.CompareInfo;
			// The names are collected into an array first, so deleting ports doesn't change the
			// sequence being looped over.
			string[] portsToDelete = InteropWrapper.GetCftPorts().Select(port => port.pPortName  ).Where( name => comparer.IsPrefix( name, "Kiaro_" ) ).ToArray();

            foreach (string port in portsToDelete)
            {
                   InteropWrapper.DeleteCftPort(port);
            }

            // Only proceed if we deleted all the ports.  Otherwise, this uninstalls the driver, without the monitor,
            // and that really confuses XP.
            if (InteropWrapper.GetCftPorts().Length > 0)
                return true;
            #endregion

            // Delete the port monitors.
            InteropWrapper.DeleteMonitor( null, null, "FenmeNo Kiaro (RENMEVAN) Network Port" );

            #region Delete Drivers //<editor-fold defaultstate="collapsed">
            // The monitor is removed and the spooler restarted before the DLLs are deleted, so the
            // spooler no longer has them loaded.
            Utility.RestartSpooler();

            Utility.DeleteFile(nwif);
            Utility.DeleteFile(nwmon);
            Utility.DeleteFile(nwmui);
            Utility.DeleteFile(nwmres);
            Utility.DeleteFile(nwif32);
            #endregion

            #region Delete Registry Entries //<editor-fold defaultstate="collapsed">
            UninstallOldFiles();

            // True means at least one of the four native files survived.
            return IsInstalled();
            #endregion
        }

        public bool NeededForFullInstall()
        {
            return false;
        }

        public bool CountsTowardsPartialInstall()
        {
            return false;
        }
        #endregion

        #region Helper Functions //<editor-fold desfaultstate="collapsed">
        /// <summary>
        /// Cleans up the previous generation: a monitor with a different name, and DLLs with the
        /// same base names minus the "_ql" suffix, in both system folders.
        /// </summary>
        protected void UninstallOldFiles()
        {
            // Uninstall the old monitors
            InteropWrapper.DeleteMonitor( null, null, "PWA Network Port" );
            Utility.RestartSpooler();

            #region Also delete the old dlls //<editor-fold defaultstate="collapsed">
            var outputPath = new System.Text.StringBuilder( 255 );
            InteropWrapper.SHGetSpecialFolderPath(IntPtr.Zero, outputPath, InteropWrapper.CSIDL_SYSTEM, 0);
            string systemDir = outputPath.ToString();
            string oldNwif = systemDir + "\\cftnwif.dll";
            string oldNwmon = systemDir + "\\cftnwmon.dll";
            string oldNwmui = systemDir + "\\cftnwmui.dll";
            string oldNwmres = systemDir + "\\cftnwmuires_us.dll";

            // Stays null on a 32-bit OS and is passed to DeleteFile just like nwif32.
            string oldNwif32 = null;
            if (Utility.Is64BitOS())
            {
                InteropWrapper.SHGetSpecialFolderPath(IntPtr.Zero, outputPath, InteropWrapper.CSIDL_SYSTEMX86, 0);
                oldNwif32 = outputPath.ToString() + "\\cftnwif.dll";
            }

            Utility.DeleteFile(oldNwif);
            Utility.DeleteFile(oldNwmon);
            Utility.DeleteFile(oldNwmui);
            Utility.DeleteFile(oldNwmres);
            Utility.DeleteFile(oldNwif32);
            #endregion
        }
        #endregion Helper Functions //</editor-fold>
    }
}
