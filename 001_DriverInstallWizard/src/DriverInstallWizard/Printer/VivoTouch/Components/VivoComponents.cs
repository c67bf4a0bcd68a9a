using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Management;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows.Forms;
using DriverInstallWizard.Interop;

namespace DriverInstallWizard.Printer.VivoTouch.Components {
    class Driver : Component {
        protected string _name = "FenmeNo Vivo! Touch Driver";

        public string Name { get { return _name; } }

        /// <summary>
        /// The stored INF path counts as proof of an install; the WMI driver search only runs when
        /// that path is empty.
        /// </summary>
        public bool IsInstalled() {
            // if the INF path exists, then it must be installed...
            string subKeyName = @"SOFTWARE\\FenmeNo Systems\\FenmeNo Vivo Touch";
            string infPath = Utility.GetInfPath(subKeyName);
            if (infPath != "") {
                return true;
            }

            // search the printer driver list using WMI
            using (ManagementObjectSearcher printerDriverSearch = new ManagementObjectSearcher(
                    string.Format("SELECT * " +
                                  "FROM Win32_PrinterDriver " +
                                  "WHERE Name LIKE '%{0}%'",
                                  "FenmeNo Vivo Touch")))
            using (ManagementObjectCollection printerDriverCollection =
                printerDriverSearch.Get()) {
                return (printerDriverCollection.Count != 0);
            }
        }

        public bool Uninstall() {
            // first restart the spooler to release any hold on the driver files
            Utility.RestartSpooler();

            // grab any possible driver for this model.  It doesn't hurt to remove regardless,
            // and this is needed above all for removing 32-bit drivers on 64-bit machines
            InteropWrapper.DeletePrinterDriverEx("", "Windows NT x86", "FenmeNo Vivo Touch", 1, 0);
            InteropWrapper.DeletePrinterDriverEx("", "Windows x64", "FenmeNo Vivo Touch", 1, 0);

            // then remove the driver from the SPP by finding its INF value
            string subKeyName = @"SOFTWARE\\FenmeNo Systems\\FenmeNo Vivo Touch";
            string infPath = Utility.GetInfPath(subKeyName);

            // Without a recorded INF path the driver store package cannot be removed by path;
            // UninstallOEMInf below still tries by name.
            if (infPath != "")
            {
                bool reboot;
                InteropWrapper.DriverPackageUninstall(infPath,
                    32, IntPtr.Zero, out reboot);
            }

            // restart again to allow files to be deletable...
            Utility.RestartSpooler();

            // just to be sure it's gone (it will be stuck if the driver store couldn't
            // remove our driver package because it is currently in use) - remove it from DS
            InteropWrapper.UninstallOEMInf("FenmeNo Vivo Touch");

            // delete registry keys
            DeleteRegistryValue(@"SOFTWARE\FenmeNo Systems\FenmeNo Vivo Touch", "INFPath");
            // The MediaProfiles value is kept on purpose.
            DeleteRegistryValue(@"SOFTWARE\FenmeNo Systems\FenmeNo Vivo Touch", "Version");

            // have to leave media profiles because it might be shared with Kiaro50

            return IsInstalled();
        }

        /// <summary>
        /// Returns true if the value is absent afterwards, including when the key or value never
        /// existed.
        /// </summary>
        protected virtual bool DeleteRegistryValue(string keyName, string valName) {
            bool valueGone = true;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName, true)) {
                if (key != null && key.GetValue(valName) != null) {
                    key.DeleteValue(valName);
                    valueGone = (key.GetValue(valName) == null);
                }
            }
            return valueGone;
        }

        public bool NeededForFullInstall() {
            return true;
        }

        public bool CountsTowardsPartialInstall() {
            return true;
        }
    }
    class Media : Component {
        protected string _name = "FenmeNo Media";

        public string Name { get { return _name; } }

        public bool IsInstalled() {
            // get the registry value - if it doesn't exist or is blank - it's not installed
            string keyName = @"SOFTWARE\FenmeNo Systems\FenmeNo Media";
            // CreateSubKey creates the key when it is missing, so this check never returns false
            // merely because the key is absent.
            RegistryKey key = Registry.LocalMachine.CreateSubKey(keyName);
            if (key == null) {
                return false;
            }

            string keyValue = (string)key.GetValue("Version", "");
            key.Close();
            if (keyValue == "") {
                return false;
            }

            // if it exists and isn't blank, it's installed
            return true;
        }

        public bool Uninstall() {
            string exePath = Path.GetDirectoryName(Application.ExecutablePath) + @"\";

            // indicate media profiles aren't installed
            // FenmeNoMedia will un-do this if Kiaro 50 is still installed
            RegistryKey vkey = Registry.LocalMachine.CreateSubKey(
                                @"SOFTWARE\FenmeNo Systems\FenmeNo Vivo Touch");
            vkey.SetValue("MediaProfiles", "0");
            vkey.Close();

            // Unlike the install path, the media tool is run from the installer folder itself
            // rather than from the shared folder.
            string removeCommand = exePath + @"FenmeNoMedia.exe";
            Utility.RunCommand(removeCommand, "+driver +uninstall");
            return IsInstalled();
        }

        public bool NeededForFullInstall() {
            // check to see if 5.5 media profiles are needed
            RegistryKey key = Registry.LocalMachine.OpenSubKey(
                              @"SOFTWARE\FenmeNo Systems\FenmeNo Vivo Touch");

            // need updated media profiles because there isn't an installed version
            if (key == null)
                return true;

            string media = (string)key.GetValue("Version", "");
            key.Close();

            // if we can't tell, assume that we need them
            if (!media.Contains("."))
                return true;

            // Example: "1.6 beta" splits to ["1","6 beta"], the part after the space is dropped, 6
            // >= 5, so this returns true.
            string[] mediaParts = media.Split('.');
            if (mediaParts[0] == "0")  // installed with all media disabled - force 5.5
                return true;

            if (mediaParts[0] == "1") {
                string mediaNumStr = mediaParts[1];
                if (mediaParts[1].Contains(' ')) {
                    mediaNumStr = mediaNumStr.Substring(0, mediaNumStr.IndexOf(' '));
                }

                // Convert.ToInt32 throws when the minor part is not numeric, such as "1.x".
                int mediaNum = Convert.ToInt32(mediaNumStr);
                if (mediaNum >= 5) {
                    return true;
                }

                // otherwise we don't need to be forced to 5.5
                return false;
            }

            // if we can't tell, assume that we need them
            return true;
        }

        public bool CountsTowardsPartialInstall() {
            return false;
        }
    }

    /// <summary>
    /// Language monitor; its presence is judged only by lk1mon.dll in the system directory.
    /// </summary>
    class LanguageMonitor : Component {
        protected string langMonDll;
        protected string _name = "FenmeNo Vivo! Touch Language Monitor";

        public LanguageMonitor() {
            StringBuilder sb = new StringBuilder(255);
            InteropWrapper.SHGetSpecialFolderPath(IntPtr.Zero, sb, InteropWrapper.CSIDL_SYSTEM, 0);
            string sysDir = sb.ToString();

            langMonDll = sysDir + @"\lk1mon.dll";
        }

        public string Name { get { return _name; } }

        public bool IsInstalled() {
            return (File.Exists(langMonDll));
        }

        public bool Uninstall() {
            // The spooler is restarted around the monitor removal so the DLL is released before it
            // is deleted.
            Utility.RestartSpooler();
            InteropWrapper.DeleteMonitor(null, null, "RENMEVAN Vivo Touch Language Monitor");
            Utility.RestartSpooler();

            Utility.DeleteFile(langMonDll);

            return IsInstalled();
        }

        public bool NeededForFullInstall() {
            return true;
        }

        public bool CountsTowardsPartialInstall() {
            return true;
        }
    }
}
