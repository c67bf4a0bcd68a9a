/*
 * Holds the Kiaro model name constants and an ordered component list, and works out the install
 * state from that list. A full install means every component with NeededForFullInstall is
 * installed, and here that is only Driver. A partial install means not full, but at least one
 * counting component (Driver or Printers) is installed. Uninstall walks the list in reverse, so
 * queues go before the driver and the driver before the port monitor. It ignores each component's
 * result and judges by the state afterwards.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.ServiceProcess;


namespace DriverInstallWizard.Printer.Kiaro
{
    class Info : Printer.Info
    {
        internal const string _modelName = "FenmeNo Kiaro";
        internal const string _displayName = "FenmeNo Kiaro!";

        public string DisplayName { get { return _displayName; } }

        public bool IsFullInstall()
        {
            // With only Driver flagged, this equals Driver.IsInstalled().
            return components.Where( comp => comp.NeededForFullInstall() ).All( comp => comp.IsInstalled() );
        }

        public bool IsPartialInstall()
        {
            // Driver counts toward both states, and "not full" already means Driver is absent. So
            // a partial install in practice means matching printer queues exist without the
            // driver.
            return !IsFullInstall() && 
                components.Where( comp => comp.CountsTowardsPartialInstall() ).Any( comp => comp.IsInstalled() );            
        }

        public string[] InstalledComponentNames()
        {
            return components.Where( comp => comp.IsInstalled() ).Select( comp => comp.Name ).ToArray();
        }

        public bool Uninstall()
        {
            // The reverse order is Media, Utilities, Printers, Driver, PortMonitor.
            foreach ( Component comp in components.Reverse() )
            {
                comp.Uninstall();
            }

            // True only when the driver is gone and no matching queues remain.
            return !IsFullInstall() && !IsPartialInstall();
        }

        public bool PrintersInstalled()
        {
            Component comp = new Components.Printers();
            return comp.IsInstalled();
        }

        /// <summary>
        /// This static array is built once per process, so PortMonitor resolves its system-folder
        /// paths at that moment.
        /// </summary>
        protected static Component[] components = { new Components.PortMonitor(),
                                                     new Components.Driver(),
                                                     new Components.Printers(),
                                                     new Components.Utilities(),
                                                     new Components.Media() };
    }
}
