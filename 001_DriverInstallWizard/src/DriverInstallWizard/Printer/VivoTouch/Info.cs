/*
 * Holds the model name constants and the ordered four-component list, and works out full, partial
 * and installed-name results from each component's flags and IsInstalled. Uninstall calls each
 * component in reverse order and ignores their individual results. It returns true only when
 * neither a full nor a partial install remains afterwards.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.ServiceProcess;


namespace DriverInstallWizard.Printer.VivoTouch
{
    class Info : Printer.Info
    {
        internal const string _modelName = "FenmeNo Vivo Touch";
        internal const string _displayName = "FenmeNo Vivo! Touch";

        public string DisplayName { get { return _displayName; } }

        public bool IsFullInstall()
        {
            return components.Where( comp => comp.NeededForFullInstall() ).All( comp => comp.IsInstalled() );
        }

        public bool IsPartialInstall()
        {
            // A partial install needs at least one counting component present while the
            // full-install check fails.
            return !IsFullInstall() && 
                components.Where( comp => comp.CountsTowardsPartialInstall() ).Any( comp => comp.IsInstalled() );            
        }

        public string[] InstalledComponentNames()
        {
            return components.Where( comp => comp.IsInstalled() ).Select( comp => comp.Name ).ToArray();
        }

        public bool Uninstall()
        {
            // The reverse order is Media, Printers, Driver, LanguageMonitor.
            foreach (Component comp in components.Reverse())
            {
                comp.Uninstall();
            }

            return !IsFullInstall() && !IsPartialInstall();
        }

        public bool PrintersInstalled()
        {
            Component comp = new Components.Printers();
            return comp.IsInstalled();
        }

        /// <summary>
        /// This static array is built once and shared by every Info instance.
        /// </summary>
        protected static Component[] components = { new Components.LanguageMonitor(),
                                                     new Components.Driver(),
                                                     new Components.Printers(),
                                                     new Components.Media() };
    }
}
