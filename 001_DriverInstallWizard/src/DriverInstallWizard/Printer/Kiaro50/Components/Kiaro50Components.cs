using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Management;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using DriverInstallWizard;
using DriverInstallWizard.Interop;
using Microsoft.Win32;

namespace DriverInstallWizard.Printer.Kiaro50.Components {
    /// <summary>
    /// Network port monitor for Kiaro 50; it only counts as installed when all four files are in
    /// the native system directory.
    /// </summary>
    class PortMonitor : Component {
        // variables to store the file name and destination directory
        protected string nwif, nwmon, nwmui, nwmres;
        protected string nwif32;
        protected string _name = "FenmeNo Kiaro! 50 Port Monitor";

        public PortMonitor() {
            // get the destination directory
            StringBuilder sb = new StringBuilder(255);
            // The 255-char buffer is filled with the native system directory; every monitor file
            // path below is built from it.
            InteropWrapper.SHGetSpecialFolderPath(IntPtr.Zero, sb, InteropWrapper.CSIDL_SYSTEM,
                0);

            string destDir = sb.ToString();
            nwif = destDir + @"\cftnwif_ql.dll";
            nwmon = destDir + @"\cftnwmon_ql.dll";
            nwmui = destDir + @"\cftnwmui_ql.dll";
            nwmres = destDir + @"\cftnwmuires_us_ql.dll";

            // On a 64-bit OS a second copy of cftnwif_ql.dll goes into the 32-bit system
            // directory, so nwif32 is left null on 32-bit systems.
            if (Utility.Is64BitOS()) {
                InteropWrapper.SHGetSpecialFolderPath(IntPtr.Zero, sb,
                    InteropWrapper.CSIDL_SYSTEMX86, 0);
                nwif32 = sb.ToString() + @"\cftnwif_ql.dll";
            } else {
                nwif32 = null;
                // don't need to do anything separate for 32-bit
            }
        }

        public string Name { get { return _name; } }

        public bool IsInstalled() {
            // make sure all needed files exist
            bool allFilesThere = true;
            // Each missing file forces the result to false; once false it stays false.
            allFilesThere = File.Exists(nwif) ? allFilesThere : false;
            allFilesThere = File.Exists(nwmon) ? allFilesThere : false;
            allFilesThere = File.Exists(nwmui) ? allFilesThere : false;
            allFilesThere = File.Exists(nwmres) ? allFilesThere : false;

            return allFilesThere;
        }

        public bool Install() {
            // Returning early keeps files the spooler may have loaded from being overwritten.
            if (IsInstalled()) // nothing to do
                return true;

            // first get the path to the files
            string exePath = Path.GetDirectoryName(Application.ExecutablePath);
            string subNwif = exePath + @"\cftnwif_ql.dll";
            string subNwmon = exePath + @"\cftnwmon_ql.dll";
            string subNwmui = exePath + @"\cftnwmui_ql.dll";
            string subNwmres = exePath + @"\cftnwmuires_us_ql.dll";
            // The 32-bit interface DLL sits in a sibling 32-bit folder beside the installer's own
            // folder.
            string subNwif32 = exePath + @"\..\32-bit\cftnwif_ql.dll";

            Utility.CopyFile(subNwif, nwif);
            Utility.CopyFile(subNwmon, nwmon);
            Utility.CopyFile(subNwmui, nwmui);
            Utility.CopyFile(subNwmres, nwmres);
            // nwif32 is null on a 32-bit OS, so this copy is then handed a null destination.
            Utility.CopyFile(subNwif32, nwif32);

            return IsInstalled();
        }

        public bool Uninstall() {
            // first try to find any ports that are using this port monitor
            CompareInfo compare = CultureInfo.InvariantCulture.CompareInfo;
            // Only ports whose names start with "Kiaro50_" (the prefix used when creating ethernet
            // ports) are deleted, matched with invariant culture.
            string[] portsToDelete =
                InteropWrapper.GetCftPorts()
                              .Select(port => port.pPortName)
                              .Where(name => compare.IsPrefix(name, "Kiaro50_"))
                              .ToArray();

            // now delete these ports
            foreach (var portName in portsToDelete) {
                InteropWrapper.DeleteCftPort(portName);
            }

            // if this fails, we're not going to be able to delete the port monitor anyway
            if (InteropWrapper.GetCftPorts().Length > 0) {
                // Returning true reports the monitor as still installed, which matches what
                // IsInstalled would say.
                return true; // Uninstall failed - return IsInstalled()
            }

            // first delete it from the spooler
            InteropWrapper.DeleteMonitor(null, null, "FenmeNo Kiaro (RENMEVAN) Network Port");

            // now restart the spooler to force it to release its file-locked hold
            Utility.RestartSpooler();

            // we have to do the spooler deletion before the file deletion in order to fix 
            // problem with file being in use
            Utility.DeleteFile(nwif);
            Utility.DeleteFile(nwmon);
            Utility.DeleteFile(nwmui);
            Utility.DeleteFile(nwmres);
            Utility.DeleteFile(nwif32);

            // True means at least one monitor file survived the deletion.
            return IsInstalled();
        }

        /// <summary>
        /// The monitor is only added for ethernet installs, so it never decides whether an install
        /// is full or partial.
        /// </summary>
        public bool NeededForFullInstall() {
            return false;
        }

        public bool CountsTowardsPartialInstall() {
            return false;
        }
    } // class PortMonitor


    /// <summary>
    /// Represents every printer queue bound to the Kiaro 50 or Kiaro 50D driver.
    /// </summary>
    class Printers : Component {
        protected string _name = "FenmeNo Kiaro! 50 Printers";

        public string Name { get { return _name; } }

        public bool IsInstalled() {
            // search for a printer that uses either driver
            using (ManagementObjectSearcher printerSearch = new ManagementObjectSearcher(
                    string.Format("Select Name from Win32_Printer Where " +
                                  "DriverName Like '%{0}' or DriverName Like '%{1}'",
                                  "FenmeNo Kiaro 50", "FenmeNo Kiaro 50D")))
            // The LIKE patterns have a leading % only, so driver names must end with the model
            // string.
            using (ManagementObjectCollection printerCollection = printerSearch.Get()) {
                return (printerCollection.Count != 0);
            }
        }

        public bool Uninstall() {
            // search for all printers that use either driver
            using (ManagementObjectSearcher printerSearch = new ManagementObjectSearcher(
                    string.Format("Select Name from Win32_Printer Where " +
                                  "DriverName Like '%{0}' or DriverName Like '%{1}'",
                                  "FenmeNo Kiaro 50", "FenmeNo Kiaro 50D")))
            using (ManagementObjectCollection printerCollection = printerSearch.Get()) {
                // delete each printer found
                foreach (ManagementObject printer in printerCollection) {
                    const string rundll = "rundll32";
                    string args = "";
                    args += "printui.dll,PrintUIEntry /dl ";
                    // Quotes inside the printer name are escaped so the whole name stays one /n
                    // argument to PrintUIEntry.
                    args += "/n \"" + Convert.ToString(printer["Name"]).Replace("\"", "\\\"") + "\" ";
                    Utility.RunCommand(rundll, args);
                    printer.Dispose();
                }
            }

            // True means at least one matching printer was still found after the deletions.
            return IsInstalled();
        }

        public bool NeededForFullInstall() {
            return false;
        }

        public bool CountsTowardsPartialInstall() {
            return true;
        }
    } // class Printers


    /// <summary>
    /// Label utilities are detected through the "KUI 50 Version" registry value rather than through
    /// files.
    /// </summary>
    class Utilities : Component {
        protected string _name = "FenmeNo Kiaro! 50 Utilities";

        public string Name { get { return _name; } }

        public bool IsInstalled() {
            // get the registry value - if it doesn't exist or is blank - it's not installed
            const string keyName = @"SOFTWARE\FenmeNo Systems\FenmeNo Kiaro 50";
            RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName);

            if (key == null)
                return false;

            // A missing value defaults to "", so a missing value and an empty one are both read as
            // not installed.
            string keyValue = (string)key.GetValue("KUI 50 Version", "");
            key.Close();
            if (keyValue == "") {
                return false;
            }

            // if it exists and isn't blank, it's installed
            return true;
        }

        public bool Uninstall() {
            string exePath = Path.GetDirectoryName(Application.ExecutablePath) + @"\";
            string utilityCommand = exePath + @"..\shared\FenmeNo Kiaro! 50 Utilities.exe";

            // The utilities program removes itself; success is judged only by the registry check
            // that follows.
            Utility.RunCommand(utilityCommand, "+silent /removeonly");

            return IsInstalled();
        }

        public bool NeededForFullInstall() {
            return true;
        }

        public bool CountsTowardsPartialInstall() {
            return true;
        }
    } // class Utilities


    /// <summary>
    /// The Kiaro 50 drivers ("FenmeNo Kiaro 50" and "FenmeNo Kiaro 50D") in the spooler and the
    /// driver store, found through the INF location recorded at install or the installed drivers.
    /// </summary>
    class Driver : Component {
        protected const string _keyName = @"SOFTWARE\FenmeNo Systems\FenmeNo Kiaro 50";
        protected string _name = "FenmeNo Kiaro! 50 Driver";

        public string Name { get { return _name; } }

        public bool IsInstalled() {
            if (Utility.GetInfPath(_keyName) != "") {
                return true;
            }

            using (ManagementObjectSearcher printerDriverSearch = new ManagementObjectSearcher(
                    "SELECT * FROM Win32_PrinterDriver WHERE Name LIKE '%FenmeNo Kiaro 50%'"))
            using (ManagementObjectCollection printerDriverCollection = printerDriverSearch.Get()) {
                return (printerDriverCollection.Count != 0);
            }
        }

        public bool Uninstall() {
            Utility.RestartSpooler();

            foreach (string driverName in new[] { "FenmeNo Kiaro 50", "FenmeNo Kiaro 50D" }) {
                InteropWrapper.DeletePrinterDriverEx("", "Windows NT x86", driverName, 1, 0);
                InteropWrapper.DeletePrinterDriverEx("", "Windows x64", driverName, 1, 0);
            }

            string infPath = Utility.GetInfPath(_keyName);
            if (infPath != "") {
                bool reboot;
                // 32 = DRIVER_PACKAGE_DELETE_FILES
                InteropWrapper.DriverPackageUninstall(infPath, 32, IntPtr.Zero, out reboot);
            }

            Utility.RestartSpooler();

            InteropWrapper.UninstallOEMInf("FenmeNo Kiaro 50");

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(_keyName, true)) {
                if (key != null) {
                    key.DeleteValue("INFPath", false);
                    key.DeleteValue("Version", false);
                }
            }

            // True means the driver is still present.
            return IsInstalled();
        }

        public bool NeededForFullInstall() {
            return true;
        }

        public bool CountsTowardsPartialInstall() {
            return true;
        }
    } // class Driver


    /// <summary>
    /// The media manager shared with the other models; removed with its own program in the
    /// package's shared folder.
    /// </summary>
    class Media : Component {
        protected string _name = "FenmeNo Media";

        public string Name { get { return _name; } }

        public bool IsInstalled() {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\FenmeNo Systems\FenmeNo Media")) {
                return key != null && (string)key.GetValue("Version", "") != "";
            }
        }

        public bool Uninstall() {
            string exePath = Path.GetDirectoryName(Application.ExecutablePath) + @"\";

            // The Kiaro 50 no longer uses the media profiles.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\FenmeNo Systems\FenmeNo Kiaro 50")) {
                key.SetValue("MediaProfiles", "0");
            }

            Utility.RunCommand(exePath + @"..\shared\FenmeNoMedia.exe", "+driver +uninstall");
            return IsInstalled();
        }

        public bool NeededForFullInstall() {
            return false;
        }

        public bool CountsTowardsPartialInstall() {
            return false;
        }
    } // class Media
}
