/*
 * Describes the Kiaro 50 model to the wizard. Info derives install state from one static array of
 * component objects, and Installer performs the install. Info treats the model as fully installed
 * when every component flagged NeededForFullInstall reports installed. Given the flags in the
 * components file, that means Driver and Utilities. Partial means not full, but some counting
 * component (Driver, Printers or Utilities) is present. Installer chooses the 32- or 64-bit INF
 * and file list in its constructor. Install then runs the redistributable, the optional Ethernet
 * port and printer, the plug-and-play driver, the INF and version records and the companion
 * programs, in that order.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Solid.State;
using DriverInstallWizard;
using DriverInstallWizard.Interop;
using DriverInstallWizard.Printer.Kiaro;
using DriverInstallWizard.Printer.Kiaro50.Components;
using DriverInstallWizard.InstallUI;
using DriverInstallWizard.InstallUI.Pages;
using DriverInstallWizard.InstallUI.States;
using Microsoft.Win32;

namespace DriverInstallWizard.Printer.Kiaro50 {
    class Info : DriverInstallWizard.Printer.Info {
        internal const string _modelName = "FenmeNo Kiaro 50";
        internal const string _displayName = "FenmeNo Kiaro! 50";
        public string DisplayName { get { return _displayName; } }

        // components are uninstalled in reverse order
        protected static Component[] components = {
            new PortMonitor(),
            new Driver(),
            new Printers(),
            new Utilities(),
            new Media()
        };

        /// <summary>
        /// With the current flags this reduces to Driver.IsInstalled() &amp;&amp;
        /// Utilities.IsInstalled(). PortMonitor, Printers and Media never affect it.
        /// </summary>
        public bool IsFullInstall() {
            // determine if all of the components specifying NeededForFullInstall exist
            return
                components.Where(comp => comp.NeededForFullInstall())
                          .All(comp => comp.IsInstalled());
        }

        /// <summary>
        /// Example: driver present but utilities removed gives not full, and Driver counts, so
        /// true. When IsFullInstall is true this returns false, so full and partial are never both
        /// true.
        /// </summary>
        public bool IsPartialInstall() {
            // determine if not all of the components are installed
            if (!IsFullInstall()) {
                // determine if any of the installed products actually match what we want to uninstall
                return components.Where(comp => comp.CountsTowardsPartialInstall())
                                 .Any(comp => comp.IsInstalled());
            }
		    
		    return false;
        }

        /// <summary>
        /// Every IsInstalled runs its file, registry or WMI check fresh on each call. Names come
        /// back in array order.
        /// </summary>
        public string[] InstalledComponentNames() {
            // find all installed components and return descriptions
            return components.Where(comp => comp.IsInstalled())
                             .Select(comp => comp.Name)
                             .ToArray();
        }

        /// <summary>
        /// Reverse order is Media, Utilities, Printers, Driver, PortMonitor. Printers go before
        /// their driver, and the port monitor goes last because PortMonitor.Uninstall stops early
        /// while any Cft port still exists. Each component's own result is ignored.
        /// </summary>
        public bool Uninstall() {
            // go through each component and uninstall it
            foreach (Component component in components.Reverse()) {
                component.Uninstall();
            }

            // True only when neither state holds. A leftover port monitor or media manager does
            // not count against this, since neither counts toward full or partial install.
            return (!IsFullInstall() && !IsPartialInstall());
        }

        /// <summary>
        /// A separate Printers instance runs the same WMI query for printers whose driver name ends
        /// in either Kiaro 50 driver name.
        /// </summary>
        public bool PrintersInstalled() {
            Component printerComp = new Printers();
            return printerComp.IsInstalled();
        }
    }

    class Installer : DriverInstallWizard.Printer.Installer {
        /// <summary>
        /// exePath is joined to file names without a separator, so it must already end with one.
        /// The neededFiles entries are relative to it.
        /// </summary>
        public Installer(string exePath) {
            this.exePath = exePath;
            modelName = Info._modelName;
            displayName = Info._displayName;
            // The 64-bit list also carries the 32-bit cftnwif_ql.dll and CFSCC2_k50_ql.dll.
            // PortMonitor.Install and PostInstall copy these into the 32-bit system folder.
            if (Utility.Is64BitOS()) {
                infPath = exePath + "Kiaro50-64-bit.inf";

                // since this might have forced a 32-bit install on a 64-bit OS, we have to make
                // sure both 32-bit and 64-bit files are available for installation
                neededFiles = new string[] {
                    "Kiaro50-64-bit.inf", "cftnwif_ql.dll",
                    @"..\shared\FenmeNo Kiaro! 50 Utilities.exe",
                    @"..\shared\FenmeNoMedia.exe",
                    "DriverInstallWizard.ini", "FlexFieldControlLib.dll", "RENMEVANControls.dll",
                    "vcredist_x64.exe", "DIFxAPI64.dll",
                    @"..\32-bit\cftnwif_ql.dll",
                    @"..\32-bit\CFSCC2_k50_ql.dll", 
                    "VersionInfo.json"
                };
            } else {
                infPath = exePath + "Kiaro50-32-bit.inf";
                neededFiles = new string[] {
                    "Kiaro50-32-bit.inf", "cftnwif_ql.dll",
                    @"..\shared\FenmeNo Kiaro! 50 Utilities.exe",
                    @"..\shared\FenmeNoMedia.exe",
                    "DriverInstallWizard.ini", "FlexFieldControlLib.dll", "RENMEVANControls.dll",
                    "vcredist_x86.exe", "DIFxAPI32.dll", "VersionInfo.json"
                };
            }
        }

        public override bool MakeVersionsVisible { get { return true; } }
		
        public override CommunicationType DefaultCommunication {
            get { return CommunicationType.USB; }
        }

        public override bool UseCftNetworkDiscovery() {
            return true;
        }

        /// <summary>
        /// When only a printer is being added, Preinstall and PostInstall are skipped. The
        /// redistributable, utilities and media manager are then assumed present from the earlier
        /// full install.
        /// </summary>
        public override void Install(InstallerDataSet ids) {
            if (!ids.AddingNewPrinter) {
                Preinstall();
            }

            // need to setup network port/printer if we are doing ethernet
            if (ids.CreateEthernetPort) {
                // durring a network install, we need the network port monitor
                var pm = new PortMonitor();
                // Returns at once if all four monitor files already exist. Its result is not
                // checked, so a failed copy shows up only when creating the port or printer.
                pm.Install();

                // install network port too
                ids.CftNetworkDiscovery.AdjustEthernetSettings(ids.UseIpCom);
                // The "Kiaro50_" prefix matters. PortMonitor.Uninstall deletes exactly the ports
                // whose names start with it.
                portName = ids.CftNetworkDiscovery.CreateEthernetPortKiaro("Kiaro50_");
                if (!CreatePrinter(ids.PrinterFriendlyName,
                    ids.CftNetworkDiscovery.GetModelName())) {
                    // Throwing here stops Install before the default printer and the driver are
                    // touched.
                    throw (new Exception(Messages.PrinterCreateError));
                }
            }

            // A USB install may have no friendly name, in which case no default is set.
            if (ids.SetAsDefault && ids.PrinterFriendlyName != null) {
                InteropWrapper.SetDefaultPrinter(ids.PrinterFriendlyName);
            }

            // The driver records below are written only after this succeeds. A failure throws and
            // leaves them untouched.
            if (!InstallPlugNPlay()) {
                throw (new Exception(Messages.DriverInstallError));
            }

            RecordInfLocation();
            RecordDriverVersion();

            if (!ids.AddingNewPrinter) {
                PostInstall();
            }
        }

        /// <summary>
        /// The redistributable matching the OS bitness runs quietly. Its exit status is not
        /// checked.
        /// </summary>
        protected override void Preinstall() {
            // install msvcr80
            string install;
            if (Utility.Is64BitOS()) {
                install = exePath + "vcredist_x64.exe";
                Utility.RunCommand(install, "/q");
            } else {
                install = exePath + "vcredist_x86.exe";
                Utility.RunCommand(install, "/q");
            }
        }

        /// <summary>
        /// The utilities and media manager come from the shared folder one level above exePath.
        /// Utilities.Uninstall and Media.Uninstall run the same executables with removal switches.
        /// </summary>
        protected override void PostInstall() {
            // install utilities


            string install = exePath + @"..\shared\FenmeNo Kiaro! 50 Utilities.exe";
            Utility.RunCommand(install, "+driver +silent");

            // install media manager
            install = exePath + @"..\shared\FenmeNoMedia.exe";
            Utility.RunCommand(install, "+driver");
            RegistryKey key = Registry.LocalMachine.CreateSubKey(
                              @"SOFTWARE\FenmeNo Systems\" + modelName);
            // Marks media profiles as in use for this model. Media.Uninstall writes "0" to the
            // same value before running the media remover.
            key.SetValue("MediaProfiles", "1");
            key.Close();

            // This 32-bit DLL is copied into the 32-bit system folder only on a 64-bit OS. The
            // source is the ..\32-bit copy listed in neededFiles.
            if (Utility.Is64BitOS()) {
                // 32-bit only components that need to be installed anyway
                StringBuilder destDir = new StringBuilder(255);
                InteropWrapper.SHGetSpecialFolderPath(IntPtr.Zero, destDir,
                    InteropWrapper.CSIDL_SYSTEMX86, 0);

                string srcFile = exePath + @"..\32-bit\CFSCC2_k50_ql.dll";

                string destFile = destDir.ToString() + @"\CFSCC2_k50_ql.dll";

                Utility.CopyFile(srcFile, destFile);
            }
        }

        /// <summary>
        /// The spooler is stopped so a destination file it has loaded can be replaced, then started
        /// again, also when the copy fails.
        /// </summary>
        protected static void StoppedSpoolerCopy(string src, string dest) {
            // The service is addressed by this computer's own name. WaitForStatus is given no
            // timeout, so each wait blocks until the state is reached.
            ServiceController sc = new ServiceController();
            sc.ServiceName = "Spooler";
            sc.MachineName = SystemInformation.ComputerName;

            // Stop and its wait sit outside the try. The restart in finally is guaranteed only
            // once the service has actually stopped; a copy failure still propagates after the
            // restart.
            sc.Stop();
            sc.WaitForStatus(ServiceControllerStatus.Stopped);

            try {
                // just to be safe
                Thread.Sleep(1000);

                Utility.DeleteFile(dest);
                File.Copy(src, dest, true);
            } finally {
                // start back up again
                sc.Start();
                sc.WaitForStatus(ServiceControllerStatus.Running);
                sc.Dispose();
            }
        }

        public override SolidMachine<WizardTrigger> GetInstallWizardStateMachine(
                                                    InstallerDataSet context) {
            var machine = new SolidMachine<WizardTrigger>(context);

            // Adding a printer skips the welcome and connection pages and starts straight at
            // network discovery.
            if (context.AddingNewPrinter) {
                machine.State<CftDiscoveryPage>()
                       .On(WizardTrigger.Next).GoesTo<CftSetupPage>()
                       .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                machine.State<CftSetupPage>()
                       .On(WizardTrigger.Next).GoesTo<CftConfirmPage>()
                       .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                machine.State<CftConfirmPage>()
                       .On(WizardTrigger.Next).GoesTo<InstallingPage>()
                       .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                machine.State<InstallingPage>()
                       .On(WizardTrigger.AutoNext).GoesTo<FinishPage>();
                machine.State<FinishPage>()
                       .On(WizardTrigger.Finish).GoesTo<ShutdownApplicationState>();
            } else {
                machine.State<WelcomePage>()
                    .On(WizardTrigger.Next).GoesTo<CommEthUsbPage>()
                    .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                // Next is guarded by CommType: Ethernet leads to discovery, USB straight to
                // installing. Any other value has no Next transition from this page.
                machine.State<CommEthUsbPage>()
                    .On(WizardTrigger.Next,
                        () => context.CommType == CommunicationType.Ethernet).GoesTo<CftDiscoveryPage>()
                    .On(WizardTrigger.Next,
                        () => context.CommType == CommunicationType.USB).GoesTo<InstallingPage>()
                    .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                machine.State<CftDiscoveryPage>()
                    .On(WizardTrigger.Next).GoesTo<CftSetupPage>()
                    .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                machine.State<CftSetupPage>()
                    .On(WizardTrigger.Next).GoesTo<CftConfirmPage>()
                    .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                machine.State<CftConfirmPage>()
                    .On(WizardTrigger.Next).GoesTo<InstallingPage>()
                    .On(WizardTrigger.Cancel).GoesTo<ShutdownApplicationState>();
                // Installing advances only on AutoNext and has no Cancel transition, unlike the
                // pages before it.
                machine.State<InstallingPage>()
                    .On(WizardTrigger.AutoNext).GoesTo<FinishPage>();
                machine.State<FinishPage>()
                    .On(WizardTrigger.Finish).GoesTo<ShutdownApplicationState>();
            }

            return machine;
        }

        public override Bitmap GetBackground(Type page) {
            if (page == typeof(WelcomePage)) return Backgrounds.WelcomePage;
            if (page == typeof(CommEthUsbPage)) return Backgrounds.CommPage;
            if (page == typeof(CftDiscoveryPage)) return Backgrounds.PrinterDiscovery;
            if (page == typeof(CftSetupPage)) return Backgrounds.EthernetSetup;
            if (page == typeof(CftConfirmPage)) return Backgrounds.SetupConfirm;
            if (page == typeof(InstallingPage)) return Backgrounds.InstallingPage;
            if (page == typeof(FinishPage)) return Backgrounds.SuccessPage;

            // Pages without their own image get null.
            return null;
        }
    }
}
