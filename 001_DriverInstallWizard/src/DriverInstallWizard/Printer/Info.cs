/*
 * A named installation that can be uninstalled and queried for full, partial, printer and
 * remaining-component state.
 */
using System.Management;

namespace DriverInstallWizard.Printer
{
    public interface Info
    {
        string DisplayName { get; }
        bool Uninstall();
        bool IsFullInstall();
        bool IsPartialInstall();
        bool PrintersInstalled();
        string[] InstalledComponentNames();
    }
}
