/*
 * Installs the Kiaro printer driver. The constructor sets the INF path and the list of files that
 * must sit beside the installer. GetInstallWizardStateMachine wires the wizard pages that fill an
 * InstallerDataSet, and Install then acts on that data set. The data set's AddingNewPrinter flag
 * picks the shorter page flow and also skips shutting down and restarting applications around the
 * install. When the data set asks for an Ethernet port, Install creates the port and the printer
 * before installing the driver package. GetBackground maps each page type to its bitmap.
 */
using DriverInstallWizard.Interop;
using DriverInstallWizard.Printer.Kiaro.Components;
using Solid.State;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using DriverInstallWizard.InstallUI;
using DriverInstallWizard.InstallUI.Pages;
using DriverInstallWizard.InstallUI.States;
using SetupApiWrapper;
using System.Linq;
using System.Windows.Forms;
using DriverInstallWizard;

namespace DriverInstallWizard.Printer.Kiaro
{
    /// <summary>
    /// Installer for the Kiaro model. The constructor fixes the INF path and the files required per
    /// OS bitness, and the class builds the wizard flow for a first install or for adding a
    /// printer.
    /// </summary>
    internal class Installer : Printer.Installer
    {
        public Installer(string exePath)
        {
            this.exePath = exePath;
            modelName = Info._modelName;
            displayName = Info._displayName;

            // This tests the bitness of Windows, not of the process. Only the 64-bit list also
            // requires the 32-bit cftnwif_ql.dll under ..\32-bit.
            if (Utility.Is64BitOS())
            {
                // exePath is joined by plain concatenation, so it must end with a separator. For
                // example, "C:\setup\x64\" gives "C:\setup\x64\..\FenmeNo-Kiaro.inf".
                infPath = exePath + @"..\FenmeNo-Kiaro.inf";
                // Apart from the extra 32-bit DLL, the two lists differ only in naming
                // DIFxAPI64.dll or DIFxAPI32.dll.
                neededFiles = new string[]
			    {
				    @"..\FenmeNo-Kiaro.inf",
				    "cftnwif_ql.dll",
				    @"..\shared\FenmeNo Kiaro! Utilities.exe",
				    @"DriverInstallWizard.ini",
				    @"FlexFieldControlLib.dll",
				    "DIFxAPI64.dll",
				    @"..\32-bit\cftnwif_ql.dll"
			    };
            }
            else
            {
                // The INF path is the same for both bitnesses; only the file list changes.
                infPath = exePath + @"..\FenmeNo-Kiaro.inf";
                neededFiles = new string[]
			    {
				    @"..\FenmeNo-Kiaro.inf",
				    "cftnwif_ql.dll",
				    @"..\shared\FenmeNo Kiaro! Utilities.exe",
				    @"DriverInstallWizard.ini",
				    @"FlexFieldControlLib.dll",
				    "DIFxAPI32.dll"
			    };
            }
        }

        public override string DriverDisplayVersion
        {
            get
            {
                // kiaroui.dll is looked up beside the executable, so exePath needs its trailing
                // separator here as well; GetVersionInfo throws FileNotFoundException if the file
                // is missing.
                var fileInfo = FileVersionInfo.GetVersionInfo(exePath + "kiaroui.dll");
                return fileInfo.ProductVersion.Trim();
            }
        }

        public override bool IsInstalledDriverThisVersion()
        {
            var driver = new Driver();

            var installedVersions = driver.GetInstalledVersions();
            var stagedVersions = driver.GetStagedVersions();
            // A version counts as present if it is installed or only staged. For example,
            // installed {2.1} and staged {2.2} with Version 2.2 gives true.
            var alreadyInstalled = (installedVersions.Union(stagedVersions).Contains(Version));
            return alreadyInstalled;
        }

        public override bool MakeVersionsVisible
        {
            get
            {
                return true;
            }
        }

        public override CommunicationType DefaultCommunication
        {
            get
            {
                return CommunicationType.USB;
            }
        }

        public override bool UseCftNetworkDiscovery()
        {
            return true;
        }

        public override void Install(InstallerDataSet ids)
        {
            // Shut down applications
            if(!ids.AddingNewPrinter)
            {
                // Only a first install shuts applications down, which pairs with PostInstall at
                // the end.
                Preinstall();
            }

            // Create network port
            if(ids.CreateEthernetPort)
            {
                // Steps run in this order: port monitor, then the device's Ethernet settings for
                // ids.UseIpCom, then the port (its name, built with the "Kiaro_" prefix, is kept
                // in portName), then the printer.
                var portMonitor = new PortMonitor();
                portMonitor.Install();
                ids.CftNetworkDiscovery.AdjustEthernetSettings(ids.UseIpCom);
                portName = ids.CftNetworkDiscovery.CreateEthernetPortKiaro("Kiaro_");
                // CreatePrinter signals failure by returning false. Turning that into an exception
                // with the localized message stops Install before the driver is installed.
                if (!CreatePrinter(ids.PrinterFriendlyName, ids.CftNetworkDiscovery.GetModelName()))
                {
                    throw new Exception(Messages.PrinterCreateError);
                }
            }

            // Set as default
            if (ids.SetAsDefault && ids.PrinterFriendlyName != null)
            {
                InteropWrapper.SetDefaultPrinter(ids.PrinterFriendlyName);
            }

            // Install driver
            if (!InstallPlugNPlay())
            {
                throw new Exception(Messages.DriverInstallError);
            }

            // Record driver version
            RecordInfLocation();
            RecordDriverVersion();

            // Restart apps
            if (!ids.AddingNewPrinter)
            {
                PostInstall();
            }
        }
        /// <summary>
        /// Stops the spooler so the destination can be replaced, then blocks until it reports
        /// Running again, also when the copy fails.
        /// </summary>
        protected static void StoppedSpoolerCopy(string src, string dest)
        {
            var service = new ServiceController();
            service.ServiceName = "Spooler";
            service.MachineName = SystemInformation.ComputerName;
            // Unlike Utility.RestartSpooler, this stops the service without checking it first, so
            // a spooler that is already stopped makes Stop throw before any copy.
            service.Stop();
            service.WaitForStatus(ServiceControllerStatus.Stopped);

            try
            {
                Thread.Sleep(1000);
                // Deleting first through Utility.DeleteFile clears attributes such as read-only,
                // which would otherwise make the overwriting copy fail.
                Utility.DeleteFile(dest);
                File.Copy(src, dest, true);
            }
            finally
            {
                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running);
                service.Dispose();
            }
        }

        public override SolidMachine<WizardTrigger> GetInstallWizardStateMachine(InstallerDataSet context)
        {
            // Both flows end in ShutdownApplicationState, reached by Cancel from every input page
            // or by Finish. InstallingPage has no Cancel and leaves only on AutoNext.
            var machine = new SolidMachine<WizardTrigger>(context);

            // Adding a printer skips the welcome and communication pages and starts at network
            // discovery.
            if (context.AddingNewPrinter)
            {
                machine.State<CftDiscoveryPage>().On(WizardTrigger.Next).GoesTo<CftSetupPage>()
                    .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                machine.State<CftSetupPage>().On(WizardTrigger.Next).GoesTo<CftConfirmPage>()
                    .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                machine.State<CftConfirmPage>().On(WizardTrigger.Next).GoesTo<InstallingPage>()
                    .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                machine.State<InstallingPage>().On(WizardTrigger.AutoNext).GoesTo<FinishPage>();
                machine.State<FinishPage>().On(WizardTrigger.Finish).GoesTo<ShutdownApplicationState>();
            }
            else
            {
                machine.State<WelcomePage>().On(WizardTrigger.Next).GoesTo<CommEthUsbPage>()
                    .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                // The two Next guards test CommType: Ethernet goes through the three CFT pages,
                // USB jumps straight to InstallingPage, and any other value matches no Next
                // transition.
                machine.State<CommEthUsbPage>()
                    .On(WizardTrigger.Next, () => context.CommType == CommunicationType.Ethernet).GoesTo<CftDiscoveryPage>()
                    .On(WizardTrigger.Next, () => context.CommType == CommunicationType.USB).GoesTo<InstallingPage>()
                    .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                machine.State<CftDiscoveryPage>().On(WizardTrigger.Next).GoesTo<CftSetupPage>()
                    .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                machine.State<CftSetupPage>().On(WizardTrigger.Next).GoesTo<CftConfirmPage>()
                    .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                machine.State<CftConfirmPage>().On(WizardTrigger.Next).GoesTo<InstallingPage>()
                    .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                machine.State<InstallingPage>().On(WizardTrigger.AutoNext).GoesTo<FinishPage>();
                machine.State<FinishPage>().On(WizardTrigger.Finish).GoesTo<ShutdownApplicationState>();
            }
            return machine;
        }

        /// <summary>
        /// Types are compared exactly, so a subclass of a page gets null, as does any page not
        /// listed.
        /// </summary>
        public override Bitmap GetBackground(Type page)
        {
            if (page == typeof(WelcomePage)) return Backgrounds.WelcomePage;
            if (page == typeof(CommEthUsbPage)) return Backgrounds.CommPage;
            if (page == typeof(CftDiscoveryPage)) return Backgrounds.PrinterDiscovery;
            if (page == typeof(CftSetupPage)) return Backgrounds.EthernetSetup;
            if (page == typeof(CftConfirmPage)) return Backgrounds.SetupConfirm;
            if (page == typeof(InstallingPage)) return Backgrounds.InstallingPage;
            if (page == typeof(FinishPage)) return Backgrounds.SuccessPage;
            return null;
        }
    }
}
