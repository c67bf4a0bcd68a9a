/*
 * Treats the utilities as installed when the model's registry key exists and holds a non-empty KMU
 * Version or KUI Version value. Removal runs an external uninstaller with a product code and
 * response file, then checks again. This component counts toward neither a full nor a partial
 * install.
 */
using System;
using Microsoft.Win32;

namespace DriverInstallWizard.Printer.Kiaro.Components
{
    class Utilities : Component
    {
        #region Data Members //</editor-fold>
        protected string _name;
        #endregion

        #region Constructor //<editor-fold defaultstate="collapsed">
        public Utilities()
        {
            _name = "FenmeNo Kiaro! Utilities";
        }
        #endregion

        #region IComponent Members //<editor-fold defaultstate="collapsed">
        public string Name
        {
            get { return _name; }
        }

        public bool IsInstalled()
        {
            // Check and see if the utilities are present in the registry.
            var key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\FenmeNo Systems\\FenmeNo Kiaro");
            // OpenSubKey here opens read-only and returns null when the key is missing.
            if (key == null)
                return false;

            var kmuVersion = (string)key.GetValue("KMU Version", "");
            var kuiVersion = (string)key.GetValue("KUI Version", "");
            key.Close();
            // Either value on its own is enough to report the utilities as installed.
            if (kmuVersion == "" && kuiVersion == "")
                return false;

            return true;
        }

        public bool Uninstall()
        {
            Utility.UninstallInstallShieldBasedApplication("{A66D9F9A-F208-4F67-BEB9-88819AD2E03F}", "KUI.ISS");
            return IsInstalled();
        }

        public bool NeededForFullInstall()
        {
            return false;
        }

        public bool CountsTowardsPartialInstall()
        {
            return false;
        }
        #endregion IComponent Members //</editor-fold>
    }
}
