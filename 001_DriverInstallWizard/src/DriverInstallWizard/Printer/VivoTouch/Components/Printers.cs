/*
 * Treats printer queues as installed when WMI finds a Win32_Printer whose DriverName ends with the
 * model name. Uninstall removes each one with the printui command and re-queries. It counts toward
 * a partial install but not a full one.
 */
using System.Management;

namespace DriverInstallWizard.Printer.VivoTouch.Components
{
    class Printers : Component
    {
        #region Data Members //</editor-fold>
        protected string _name;
        #endregion

        #region Constructor //<editor-fold defaultstate="collapsed">
        public Printers()
        {
            _name = "FenmeNo Vivo! Touch Printers";
        }
        #endregion

        #region IComponent Members //<editor-fold defaultstate="collapsed">
        public string Name 
        {
            get { return _name; }
        }

        public bool IsInstalled()
        {
            string queryString = string.Format("Select Name from Win32_Printer Where DriverName Like '%{0}'",
                                               Info._modelName);
            // With % only at the start, a DriverName with extra text after the model name does not
            // match.
            using (var query = new ManagementObjectSearcher(queryString))
            using (ManagementObjectCollection results = query.Get())
            {
                return (results.Count > 0);
            }
        }

        public bool Uninstall()
        {
            string queryString = string.Format("Select Name from Win32_Printer Where DriverName Like '%{0}'", Info._modelName);
            using (var query = new ManagementObjectSearcher(queryString))
            using (ManagementObjectCollection results = query.Get())
            {
                foreach (ManagementObject result in results)
                {
                    string command = "rundll32";
                    string args = "";
                    args += "printui.dll,PrintUIEntry /dl ";
                    // The quotes keep a queue name with spaces as a single /n argument to printui.
                    args += "/n \"" + result["Name"] + "\" ";
                    Utility.RunCommand(command, args);
                    // Each WMI object is disposed after its command runs. The query is not rerun
                    // until IsInstalled is called.
                    result.Dispose();
                }
            }

            // True means at least one matching queue remained.
            return IsInstalled();
        }

        public bool NeededForFullInstall()
        {
            return false;
        }

        public bool CountsTowardsPartialInstall()
        {
            return true;
        }
        #endregion IComponent Members //</editor-fold>
    }
}
