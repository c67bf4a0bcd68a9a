/*
 * Reports the media component as installed when a non-empty Version value exists under its
 * registry key, and removes it by running an external uninstaller with a product code and response
 * file. It counts toward neither a full nor a partial install, so the Info class only lists it and
 * uninstalls it.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DriverInstallWizard.Printer.Kiaro.Components
{
    class Media : Component
    {
        #region Data Members //</editor-fold>
        protected string _name;
        #endregion

        #region Constructor //<editor-fold defaultstate="collapsed">
        public Media()
        {
            _name = "FenmeNo Media";
        }
        #endregion

        #region IComponent Members //<editor-fold defaultstate="collapsed">
        public string Name 
        {
            get { return _name; }
        }

        public bool IsInstalled()
        {
            // Check and see if the media profiles are present in the registry.
            bool success = false;
            // CreateSubKey opens the key, creating it if it is missing. A missing key therefore
            // reads as an empty Version and gives false.
            var key = Registry.LocalMachine.CreateSubKey( "SOFTWARE\\FenmeNo Systems\\FenmeNo Media" );
            if( key != null )
            {
                var version = (string)key.GetValue( "Version", "" );
                key.Close();
                if( version != "" )
                    success = true;
            }

            return success;
        }

        public bool Uninstall()
        {
            Utility.UninstallInstallShieldBasedApplication("{0F0893D0-A5A1-45C1-8D48-F1FAC531BFE1}", "FenmeNoMedia.ISS");
            // The result is the install state after the uninstaller ran, so true means the Version
            // value is still there.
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
