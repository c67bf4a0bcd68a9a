/*
 * One removable part that reports whether it is installed and how it counts toward full or partial
 * installs.
 */
using System.Windows.Forms;

namespace DriverInstallWizard.Printer
{
    interface Component
    {
        string Name { get; }
        bool IsInstalled();
        bool Uninstall();
        bool NeededForFullInstall();
        bool CountsTowardsPartialInstall();

    }
}
