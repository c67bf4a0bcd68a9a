/*
 * Sets up the installer for the model. The constructor fills in the names and the port prefix, and
 * picks the inf and the required files for the OS bitness. Before install, the bundled runtime
 * installer matching the bitness runs quietly. After install, the media tool runs and a registry
 * marker is written. GetInstallWizardStateMachine builds the page flow. When adding a printer, it
 * starts from Ethernet setup. Otherwise it goes welcome, then connection choice, then Ethernet
 * setup only for Ethernet, then installing, then finish.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Solid.State;
using Microsoft.Win32;
using DriverInstallWizard.InstallUI;
using DriverInstallWizard.InstallUI.States;
using DriverInstallWizard.InstallUI.Pages;

namespace DriverInstallWizard.Printer.VivoTouch
{
	class Installer : Printer.Installer
	{
		public Installer(string exePath)
		{
			// File names are appended directly to exePath, so it has to end with a backslash. For
			// example, "C:\setup\" + "VivoTouch-64-bit.inf".
			this.exePath = exePath;
			this.modelName = Info._modelName;
			this.displayName = Info._displayName;
			this.portPrefix = "VT_";

		    if (Utility.Is64BitOS())
		    {
		        this.infPath = exePath + "VivoTouch-64-bit.inf";
		        // The two lists differ only in the inf, the runtime installer and the DIFx DLL
		        // bitness.
		        this.neededFiles = new[]
		        {
		            "VivoTouch-64-bit.inf", "FenmeNoMedia.exe", "FlexFieldControlLib.dll",
		            "RENMEVANControls.dll", "vcredist_x64.exe", "DIFxAPI64.dll", "VersionInfo.json"
		        };
		    }
		    else
		    {
		        this.infPath = exePath + "VivoTouch-32-bit.inf";
		        this.neededFiles = new[]
		        {
		            "VivoTouch-32-bit.inf", "FenmeNoMedia.exe", "FlexFieldControlLib.dll",
		            "RENMEVANControls.dll", "vcredist_x86.exe", "DIFxAPI32.dll", "VersionInfo.json"
		        };
		    }
        }

		/// <summary>
		/// Any page not listed here gets a null background.
		/// </summary>
		public override Bitmap GetBackground(Type page)
		{
			if (page == typeof(WelcomePage))
				return Backgrounds.WelcomePage;
			else if (page == typeof(CommEthUsbPage))
				return Backgrounds.CommPage;
			else if (page == typeof(SetupEthPage))
				return Backgrounds.EthernetSetup;
			else if (page == typeof(InstallingPage))
				return Backgrounds.InstallingPage;
			else if (page == typeof(FinishPage))
				return Backgrounds.SuccessPage;
			else
				return null;
		}

		protected override void Preinstall()
		{
			if (Utility.Is64BitOS())
			{
				string path = exePath + "vcredist_x64.exe";
				Utility.RunCommand(path, "/q");
			}
			else
			{
				string path = exePath + "vcredist_x86.exe";
				Utility.RunCommand(path, "/q");
			}
		}

		/// <summary>
		/// The spooler holds files it has loaded, so it is stopped before the target is replaced
		/// and started again afterwards. The extra second gives the stopped process time to release
		/// its handles. The spooler is started again also when the copy fails.
		/// </summary>
		protected static void StoppedSpoolerCopy(string src, string dest)
		{
			// Stop and Start are each followed by WaitForStatus, so the copy never overlaps a
			// running spooler.
			System.ServiceProcess.ServiceController spoolerService = new System.ServiceProcess.ServiceController();
			spoolerService.ServiceName = "Spooler";
			spoolerService.MachineName = SystemInformation.ComputerName;
			spoolerService.Stop();
			spoolerService.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped);
			try
			{
				System.Threading.Thread.Sleep(1000);
				Utility.DeleteFile(dest);
				File.Copy(src, dest, true);
			}
			finally
			{
				spoolerService.Start();
				spoolerService.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running);
				spoolerService.Dispose();
			}
		}

		override protected void PostInstall()
		{
			string path = exePath + "FenmeNoMedia.exe";
			Utility.RunCommand(path, "+driver");

			// Write the media profile version into the registry (so the install/remove wizard knows if
			// this piece is installed).
			RegistryKey resultKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\FenmeNo Systems\\" + modelName);
			// CreateSubKey creates the key if it is missing. The marker is written as the string
			// "1".
			resultKey.SetValue("MediaProfiles", "1");
			resultKey.Close();
		}

		public override Solid.State.SolidMachine<WizardTrigger> GetInstallWizardStateMachine(InstallerDataSet context)
		{
			var sm = new SolidMachine<WizardTrigger>(context);

		    // When adding a printer, only Ethernet setup, installing and finish are configured, so
		    // no welcome page and no USB branch are reachable.
		    if (context.AddingNewPrinter)
		    {
		        sm.State<SetupEthPage>()
		          .On(WizardTrigger.Next)
		          .GoesTo<InstallingPage>()
		          .On(WizardTrigger.Cancel)
		          .GoesTo<ShutdownApplicationState>();

		        sm.State<InstallingPage>()
		          .On(WizardTrigger.AutoNext)
		          .GoesTo<FinishPage>();

		        sm.State<FinishPage>()
		          .On(WizardTrigger.Finish)
		          .GoesTo<ShutdownApplicationState>();
		    }
		    else
		    {
		        sm.State<WelcomePage>()
		          .On(WizardTrigger.Next)
		          .GoesTo<CommEthUsbPage>()
		          .On(WizardTrigger.Cancel)
		          .GoesTo<ShutdownApplicationState>();

		        // Two guarded transitions share the Next trigger. Ethernet leads to setup, and USB
		        // skips straight to installing.
		        sm.State<CommEthUsbPage>()
		          .On(WizardTrigger.Next, () => (context.CommType == CommunicationType.Ethernet))
		          .GoesTo<SetupEthPage>()
		          .On(WizardTrigger.Next, () => (context.CommType == CommunicationType.USB))
		          .GoesTo<InstallingPage>()
		          .On(WizardTrigger.Cancel)
		          .GoesTo<ShutdownApplicationState>();

		        sm.State<SetupEthPage>()
		          .On(WizardTrigger.Next)
		          .GoesTo<InstallingPage>()
		          .On(WizardTrigger.Cancel)
		          .GoesTo<ShutdownApplicationState>();

		        // InstallingPage has only the AutoNext transition, so this machine offers no
		        // cancel while installing.
		        sm.State<InstallingPage>()
		          .On(WizardTrigger.AutoNext)
		          .GoesTo<FinishPage>();

		        sm.State<FinishPage>()
		          .On(WizardTrigger.Finish)
		          .GoesTo<ShutdownApplicationState>();
		    }
		    return sm;
		}
	}
}
