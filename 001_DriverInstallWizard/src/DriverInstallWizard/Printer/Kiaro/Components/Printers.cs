/*
 * Treats printer queues as installed when WMI finds any Win32_Printer whose DriverName ends with
 * the model name or with the older "D" model name. Uninstall removes each such queue by running
 * the printui command, then re-queries. This component counts toward a partial install but not a
 * full one.
 */
using System.Management;

namespace DriverInstallWizard.Printer.Kiaro.Components
{
    class Printers : Component
    {
        #region Data Members //</editor-fold>
        protected string _name;
        #endregion

        #region Constructor //<editor-fold defaultstate="collapsed">
        public Printers()
        {
            _name = "FenmeNo Kiaro! Printers";
        }
        #endregion

        #region IComponent Members //<editor-fold defaultstate="collapsed">
        public string Name 
        {
            get { return _name; }
        }

        public bool IsInstalled()
        {
            // Queues on the "FenmeNo Kiaro D" driver also count, since that driver is removed
            // along with this model.
            string queryString = string.Format("Select Name from Win32_Printer Where DriverName Like '%{0}' or DriverName Like '%{1}'",
                                               Info._modelName, "FenmeNo Kiaro D");
            // In WQL, LIKE with a leading % matches any DriverName that ends in the given text.
            // The searcher and its results are disposed once the count is read.
            using (var query = new ManagementObjectSearcher(queryString))
            using (ManagementObjectCollection results = query.Get())
            {
                return ( results.Count > 0);
            }
        }

        public bool Uninstall()
        {
            string queryString = string.Format("Select * from Win32_Printer Where DriverName Like '%{0}' or DriverName Like '%{1}'",
                                               Info._modelName, "FenmeNo Kiaro D");
            using (var query = new ManagementObjectSearcher(queryString))
            using (ManagementObjectCollection results = query.Get())
            {
                foreach( ManagementObject result in results )
                {
                    string command = "rundll32";
                    string args = "";
                    // /dl deletes a local printer, and /n names the queue. The queue name is
                    // quoted so names with spaces pass as one argument.
                    args += "printui.dll,PrintUIEntry /dl ";
                    args += "/n \"" + result["Name"] + "\" ";
                    Utility.RunCommand( command, args );
                    // Each WMI object is disposed right after its command runs. The result set is
                    // not refreshed during the loop.
                    result.Dispose();
                }
            }

            // True means at least one matching queue remained after the commands ran.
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
