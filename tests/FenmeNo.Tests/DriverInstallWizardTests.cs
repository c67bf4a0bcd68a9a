using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace FenmeNo.Tests
{
    public class DriverInstallWizardTests : IDisposable
    {
        private static readonly string sBuild = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "..", "001_DriverInstallWizard", "src", "DriverInstallWizard", "bin", "Debug", "net48");
        private static readonly string sPrograms = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "PackagePrograms", "bin", "Debug", "net48", "PackageProgram.exe");
        private static readonly string sLauncher = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "WizardLauncher", "bin", "Debug", "net48", "WizardLauncher.exe");
        private static readonly string sRegistry = Path.Combine(Path.GetTempPath(), "fenmeno-tests-registry-" + Guid.NewGuid().ToString("N"));
        private static readonly string sStubs = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "..", "stubs");
        /// <summary>
        /// The directory at construction time, which Dispose restores because the constructor moves
        /// the process into the win32 folder.
        /// </summary>
        private readonly string sState, sWin32, sCurrentDirectory = Directory.GetCurrentDirectory();
        private readonly List<string> listQueues = new List<string>();

        public DriverInstallWizardTests()
        {
            // The state folder is taken as the folder two levels above the printer file the helper
            // returns.
            string sPrinterFile = FormTestHelpers.NewStateFolders();
            sState = Path.GetDirectoryName(Path.GetDirectoryName(sPrinterFile));
            sWin32 = Path.Combine(sState, "win32");
            Directory.CreateDirectory(Path.Combine(sWin32, "C:", "Windows", "inf"));
            Directory.CreateDirectory(Path.Combine(sState, "bin"));
            // Makes a link named literally C:\Windows\inf, backslashes included, that resolves to
            // the C:/Windows/inf folder beside it. A Windows-style path whose separators were
            // never converted therefore reaches the same staged INF files.
            Process.Start("ln", "-s C:/Windows/inf \"" + Path.Combine(sWin32, "C:\\Windows\\inf") + "\"").WaitForExit();
            // The copy has no extension and is named rundll32 because PackageProgram picks its
            // role from its own file name. It is made executable and put first on PATH, so the
            // wizard's rundll32 calls run it.
            File.Copy(sPrograms, Path.Combine(sState, "bin", "rundll32"));
            Process.Start("chmod", "+x \"" + Path.Combine(sState, "bin", "rundll32") + "\"").WaitForExit();
            // These variables are set on this process, so every mono process the tests start
            // inherits the changed PATH, ProgramFiles(x86) and registry folder.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(sState, "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
            // Points ProgramFiles(x86) into win32, so the InstallShield uninstallers placed there
            // are created, and checked for removal, inside the test's own folder.
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", Path.Combine(sWin32, "Program Files (x86)"));
            // the registry's folder is read once a process, so the tests share one
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", sRegistry);
            // The shared registry may still hold an earlier test's values. Deleting the FenmeNo
            // Systems tree gives each test an empty start, and passing false means a missing tree
            // does not throw.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\FenmeNo Systems", false);
            // From here on, relative paths such as C:/Windows/inf or Program Files (x86)/...
            // resolve under win32, both for this process and for the wizard processes it starts.
            Directory.SetCurrentDirectory(sWin32);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(sCurrentDirectory);
            // Run does not check lpadmin's exit code, so a queue the wizard already deleted only
            // makes lpadmin fail here.
            foreach (string sQueue in listQueues)
                Run("lpadmin", "-x " + sQueue);
        }

        private static string Run(string sProgram, string sArguments)
        {
            // Standard output is read to its end before WaitForExit, so a full pipe cannot block
            // the child; standard error is not redirected.
            var process = Process.Start(new ProcessStartInfo(sProgram, sArguments) { UseShellExecute = false, RedirectStandardOutput = true });
            string sOutput = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return sOutput;
        }

        /// <summary>
        /// Runs the wizard of the package, taking the steps in turn (see WizardLauncher); returns
        /// what its windows said.
        /// </summary>
        private static string RunWizard(string sLauncherCopy, params object[] steps)
        {
            // Each step is quoted as one argument and enum steps become their names, so
            // RunWizard(w, DialogResult.No, DialogResult.OK) runs mono "w" "No" "OK".
            return Run("mono", "\"" + sLauncherCopy + "\" \"" + string.Join("\" \"", steps) + "\"");
        }

        /// <summary>
        /// Values of a registry key as name=value, sorted.
        /// </summary>
        private static string Values(string sKey)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(sKey))
                return key == null ? "" : string.Join(",", key.GetValueNames().OrderBy(n => n).Select(n => n + "=" + key.GetValue(n)));
        }

        private static void SetValues(string sKey, params string[] sValues)
        {
            // The key sits under SOFTWARE\FenmeNo Systems and is created if absent. Each argument
            // is split at '=', so "INFPath=" stores an empty string, which the partial-install
            // test relies on.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\FenmeNo Systems\" + sKey))
                foreach (string sValue in sValues)
                    key.SetValue(sValue.Split('=')[0], sValue.Split('=')[1]);
        }

        /// <summary>
        /// A copy of the model's sample package with the wizard and the stand-ins of its
        /// programs; returns the wizard's path.
        /// </summary>
        private string Package(string sModel)
        {
            string sPackage = Path.Combine(sState, "packages", sModel);
            Directory.CreateDirectory(Path.GetDirectoryName(sPackage));
            // The target does not exist yet, so cp -r creates it as the copy instead of nesting
            // the model folder inside it.
            Run("cp", "-r \"" + Path.Combine(sStubs, "packages", sModel) + "\" \"" + sPackage + "\"");
            // The trailing /. copies the build folder's contents into x64, alongside the package's
            // own x64 files.
            Run("cp", "-r \"" + sBuild + "/.\" \"" + Path.Combine(sPackage, "x64") + "\"");
            // Only zero-length .exe files and kiaroui.dll are replaced. Because PackageProgram
            // acts by its file name, a copy named FenmeNo Kiaro! Utilities.exe behaves as that
            // installer.
            foreach (string sExe in Directory.GetFiles(sPackage, "*", SearchOption.AllDirectories).Where(f => (f.EndsWith(".exe") || f.EndsWith("kiaroui.dll")) && new FileInfo(f).Length == 0))
                File.Copy(sPrograms, sExe, true);
            // The launcher is placed next to the wizard's build in x64, and that path is what
            // RunWizard runs.
            File.Copy(sLauncher, Path.Combine(sPackage, "x64", "WizardLauncher.exe"));
            return Path.Combine(sPackage, "x64", "WizardLauncher.exe");
        }

        private void AddQueue(string sName, string sDriver)
        {
            string sPpd = Path.Combine(sState, sName + ".ppd");
            File.WriteAllText(sPpd, File.ReadAllText(Path.Combine(sStubs, "QL111.ppd")).Replace("FenmeNo QL-111", sDriver));
            Run("lpadmin", "-p " + sName + " -E -v socket://127.0.0.1:9 -P " + sPpd);
            // Recorded here so that Dispose deletes the queue.
            listQueues.Add(sName);
        }

        private bool QueueExists(string sName)
        {
            // lpstat -v exits nonzero for an unknown queue; its error text is redirected so it
            // stays out of the test output.
            var process = Process.Start(new ProcessStartInfo("lpstat", "-v " + sName) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            process.WaitForExit();
            return process.ExitCode == 0;
        }

        private void Write(string sPath, string sText)
        {
            // Paths are relative to win32 and may use '/' for subfolders. Missing folders are
            // created and an existing file is overwritten.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(sWin32, sPath)));
            File.WriteAllText(Path.Combine(sWin32, sPath), sText);
        }

        /// <summary>
        /// A model installed in full, as its installer leaves it: the driver in the spooler and
        /// the driver store, a queue, the port or language monitor with its files, the utilities
        /// and the media manager.
        /// </summary>
        private void Install(string sModel, string sVersion)
        {
            // Any model other than VivoTouch and Kiaro is treated as Kiaro50. The Kiaro package
            // keeps its INF at the top level, the others under x64.
            string sDriver = sModel == "VivoTouch" ? "FenmeNo Vivo Touch" : sModel == "Kiaro" ? "FenmeNo Kiaro" : "FenmeNo Kiaro 50";
            string sInf = sModel == "VivoTouch" ? "x64/VivoTouch-64-bit.inf" : sModel == "Kiaro" ? "FenmeNo-Kiaro.inf" : "x64/Kiaro50-64-bit.inf";
            Write("drivers", "3|" + sDriver + "|Windows x64||||||||" + sVersion + "\n");
            // Staged as oem0.inf, the file the model's INFPath value names below.
            File.Copy(Path.Combine(sStubs, "packages", sModel, sInf), Path.Combine(sWin32, "C:", "Windows", "inf", "oem0.inf"));
            AddQueue(sModel + "Test", sDriver);
            SetValues("FenmeNo Media", "Version=1.0");
            // Vivo Touch gets a language monitor instead of a network port. It therefore has no
            // ports line and no utilities value, and the method returns here.
            if (sModel == "VivoTouch")
            {
                Write("monitors", "RENMEVAN Vivo Touch Language Monitor\n");
                Write("System32/lk1mon.dll", "");
                SetValues("FenmeNo Vivo Touch", @"INFPath=C:\Windows\inf\oem0.inf", "Version=" + sVersion);
                return;
            }
            Write("ports", (sModel == "Kiaro" ? "Kiaro_" : "Kiaro50_") + "192.0.2.5|FenmeNo Kiaro (RENMEVAN) Network Port\n");
            Write("monitors", "FenmeNo Kiaro (RENMEVAN) Network Port\n");
            // These are the port monitor's four DLLs; the Kiaro 50 network test expects a network
            // install to leave exactly four files in System32.
            foreach (string sDll in new[] { "cftnwif_ql", "cftnwmon_ql", "cftnwmui_ql", "cftnwmuires_us_ql" })
                Write("System32/" + sDll + ".dll", "");
            if (sModel == "Kiaro50")
            {
                SetValues("FenmeNo Kiaro 50", @"INFPath=C:\Windows\inf\oem0.inf", "Version=" + sVersion, "KUI 50 Version=1.0");
                return;
            }
            // the utilities and the media manager are removed by their InstallShield uninstallers:
            // the package's utilities installer leaves its own, the media manager's is put there
            Run("mono", "\"" + Path.Combine(sState, "packages", "Kiaro", "shared", "FenmeNo Kiaro! Utilities.exe") + "\" +driver +silent");
            string sMediaUninstaller = "Program Files (x86)/InstallShield Installation Information/{0F0893D0-A5A1-45C1-8D48-F1FAC531BFE1}/Setup.exe";
            // Writing an empty file first only creates the folder. The copy then makes Setup.exe a
            // PackageProgram, which removes the values its response file names and then deletes
            // its own folder.
            Write(sMediaUninstaller, "");
            File.Copy(sPrograms, Path.Combine(sWin32, sMediaUninstaller), true);
        }

        [Fact]
        public void Start_ReportsMissingFilesAndAStoppedSpooler()
        {
            string sWizard = Package("Kiaro50");
            // Deleting one of the package's 32-bit files should make the wizard report that file,
            // with a path relative to x64 and backslashes, and nothing else.
            File.Delete(Path.Combine(Path.GetDirectoryName(sWizard), "..", "32-bit", "CFSCC2_k50_ql.dll"));
            string sMessage = RunWizard(sWizard, DialogResult.OK);
            Assert.Contains("Missing files|", sMessage);
            Assert.Contains(@"..\32-bit\CFSCC2_k50_ql.dll", sMessage);
            Assert.DoesNotContain("VersionInfo.json", sMessage);

            // The file is put back empty; the second run is expected to get past the files check
            // and report the stopped spooler instead.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(sWizard), "..", "32-bit", "CFSCC2_k50_ql.dll"), "");
            Write("services/Spooler", "Stopped");
            Assert.Contains("The Print Spooler service is not running.", RunWizard(sWizard, DialogResult.OK));
        }

        [Fact]
        public void InstalledDriver_ThisVersionOffersRemovalAnotherVersionOrAPartialInstallIsRemovedFirst()
        {
            string sWizard = Package("Kiaro50");
            // Each run below answers Cancel, so the installed state carries over to the next step.
            Install("Kiaro50", "5.1.0.0");
            Assert.Contains("This version of the driver is already installed.", RunWizard(sWizard, DialogResult.Cancel));

            // Now only the recorded version differs from the package.
            SetValues("FenmeNo Kiaro 50", "Version=5.0.0.0");
            Assert.Contains("Another version of the driver is installed.", RunWizard(sWizard, DialogResult.Cancel));

            // With no drivers line and an empty INFPath, only some of the install remains.
            File.Delete(Path.Combine(sWin32, "drivers"));
            SetValues("FenmeNo Kiaro 50", "INFPath=");
            Assert.Contains("Parts of the driver are installed.", RunWizard(sWizard, DialogResult.Cancel));
            // Cancel left the queue made by Install in place.
            Assert.True(QueueExists("Kiaro50Test"));
        }

        [Theory]
        [InlineData("Kiaro", "4.2.1.0", "FenmeNo Kiaro", "")]
        [InlineData("Kiaro50", "5.1.0.0", "FenmeNo Kiaro 50", "MediaProfiles=0")]
        [InlineData("VivoTouch", "3.0.2.0", "FenmeNo Vivo Touch", "MediaProfiles=0")]
        public void Uninstall_RemovesEveryComponent(string sModel, string sVersion, string sKey, string sValuesLeft)
        {
            string sWizard = Package(sModel);
            Install(sModel, sVersion);
            // a staged inf with no DriverVer line is removed too
            string sStaged = Path.Combine(sWin32, "C:", "Windows", "inf", "oem0.inf");
            // The regex removes the DriverVer line together with its line end, including a CR when
            // there is one.
            File.WriteAllText(sStaged, Regex.Replace(File.ReadAllText(sStaged), "DriverVer=.*\n", ""));
            string sMessages = RunWizard(sWizard, DialogResult.No, DialogResult.OK);

            Assert.Contains("The driver was removed.", sMessages);
            Assert.False(QueueExists(sModel + "Test"));
            // The drivers, ports and monitors files may be deleted or left empty; missing ones are
            // skipped, so either outcome passes.
            Assert.Equal("", string.Concat(new[] { "drivers", "ports", "monitors" }.Select(f => Path.Combine(sWin32, f)).Where(File.Exists).Select(File.ReadAllText)));
            Assert.Empty(Directory.GetFiles(Path.Combine(sWin32, "C:", "Windows", "inf")));
            Assert.Empty(Directory.GetFiles(Path.Combine(sWin32, "System32")));
            // For Kiaro the model key must end up empty; Kiaro 50 and Vivo Touch keep
            // MediaProfiles=0 and nothing else.
            Assert.Equal(sValuesLeft, Values(@"SOFTWARE\FenmeNo Systems\" + sKey));
            Assert.Equal("", Values(@"SOFTWARE\FenmeNo Systems\FenmeNo Media"));
            // No Setup.exe anywhere under win32 means both InstallShield uninstallers ran and
            // deleted their own folders.
            Assert.Empty(Directory.GetFiles(sWin32, "Setup.exe", SearchOption.AllDirectories));
        }

        [Fact]
        public void Uninstall_ListsWhatRemainsWhenAQueueCannotBeDeleted()
        {
            string sWizard = Package("Kiaro50");
            Install("Kiaro50", "5.1.0.0");
            // a queue with a job waiting is kept
            File.WriteAllText(Path.Combine(sState, "job.txt"), "label");
            Run("lp", "-d Kiaro50Test -H hold -o raw " + Path.Combine(sState, "job.txt"));
            string sMessages = RunWizard(sWizard, DialogResult.No, DialogResult.OK, DialogResult.OK, DialogResult.OK);

            Assert.Contains("A printer using the driver could not be deleted.", sMessages);
            Assert.Contains("These components are still installed:\n", sMessages);
            Assert.Contains("\nFenmeNo Kiaro! 50 Printers", sMessages);
            Assert.Contains("The driver was not removed.", sMessages);
            Assert.True(QueueExists("Kiaro50Test"));
        }

        /// <summary>
        /// The wizard's pages the steps were taken on, in turn.
        /// </summary>
        private static string Pages(string sSteps)
        {
            // Takes each line that begins with a word ending in Page followed by '|', so
            // "WelcomePage|..." gives WelcomePage. A page shown twice appears twice, as
            // CftSetupPage does in the add-printer test.
            return string.Join(",", Regex.Matches(sSteps, @"^\w+Page(?=\|)", RegexOptions.Multiline).Cast<Match>());
        }

        private string StateFile(string sName)
        {
            // An absent file reads as "", so tests can compare state without checking that the
            // file exists.
            return File.Exists(Path.Combine(sWin32, sName)) ? File.ReadAllText(Path.Combine(sWin32, sName)) : "";
        }

        [Theory]
        [InlineData("Kiaro", "FenmeNo Kiaro", "Driver version: 1.0.0|", "KUI Version=1.0,Version=4.2.1.0")]
        [InlineData("Kiaro50", "FenmeNo Kiaro 50", "Driver version: 5.1.0\nUtilities version: 2.0.3\nMedia version: 1.4.0|", "KUI 50 Version=1.0,MediaProfiles=1,Version=5.1.0.0")]
        [InlineData("VivoTouch", "FenmeNo Vivo Touch", null, "MediaProfiles=1,Version=3.0.2.0")]
        public void UsbInstall_StagesTheDriverRecordsItAndRunsThePackagesInstallers(string sModel, string sKey, string sVersions, string sValues)
        {
            string sWizard = Package(sModel);
            // The three steps are all Next; none chooses Ethernet as the network tests do.
            string sSteps = RunWizard(sWizard, "@Next", "@Next", "@Next");

            Assert.Equal("WelcomePage,CommEthUsbPage,FinishPage", Pages(sSteps));
            // Vivo Touch shows no versions. With sVersions null, the Contains below checks only
            // the empty string.
            Assert.Equal(sVersions != null, sSteps.Contains("Driver version"));
            Assert.Contains(sVersions ?? "", sSteps);
            Assert.Single(Directory.GetFiles(Path.Combine(sWin32, "C:", "Windows", "inf")));
            // INFPath sorts first and holds the staged file's name, so only the end of the list is
            // compared exactly and INFPath is checked just for presence.
            Assert.EndsWith(sValues, Values(@"SOFTWARE\FenmeNo Systems\" + sKey));
            Assert.Contains("INFPath=", Values(@"SOFTWARE\FenmeNo Systems\" + sKey));
            // Every model except Kiaro records the media manager at version 1.0.
            Assert.Equal(sModel != "Kiaro", Values(@"SOFTWARE\FenmeNo Systems\FenmeNo Media") == "Version=1.0");
        }

        [Fact]
        public void NetworkInstall_Kiaro50_ListsThePrintersFoundAgainGivesTheChosenItsAddressAndMakesItsPortAndDefaultQueue()
        {
            string sWizard = Package("Kiaro50");
            Write("network", "");
            string sNetwork = "FenmeNo Kiaro|00:80:92:0A:1B:2C|192.0.2.20|255.255.255.0|192.0.2.1\n";
            // Added before the run so that Dispose deletes the queue even when an assertion fails.
            listQueues.Add("K50Test");
            // none found, then two: the second is chosen
            string sSteps = RunWizard(sWizard, "@Next", "@Ethernet", "@Next", "@Next", "OK",
                "+network=" + sNetwork + "FenmeNo Kiaro 50|00:80:92:0A:1B:2D|192.0.2.21|255.255.255.0|192.0.2.1\n", "@Next", "@Printers=1", "@Next", "@Next", "OK",
                "@PrinterName=K50Test", "@IpAddress=192.0.2.40", "@UseIpCom=true", "@SetAsDefault=true", "@Next", "@Next", "@Next");

            Assert.Contains("No printers were found on the network.", sSteps);
            Assert.Contains("FenmeNo Kiaro  192.0.2.20  00:80:92:0A:1B:2C", sSteps);
            Assert.Contains("FenmeNo Kiaro 50  192.0.2.21  00:80:92:0A:1B:2D", sSteps);
            Assert.Contains("Please complete all the fields.", sSteps);
            Assert.Contains("Reach the printer by its IP address: On\nDefault printer: On", sSteps);
            Assert.Contains("FinishPage|", sSteps);
            Assert.DoesNotContain("(ended by the launcher)", sSteps);
            // Only the chosen printer's entry changes: its third field becomes the address given
            // on the setup page.
            Assert.Equal(sNetwork + "FenmeNo Kiaro 50|00:80:92:0A:1B:2D|192.0.2.40|255.255.255.0|192.0.2.1\n", StateFile("network"));
            Assert.Equal("Kiaro50_192.0.2.40|FenmeNo Kiaro (RENMEVAN) Network Port\n", StateFile("ports"));
            Assert.Equal("device for K50Test: socket://192.0.2.40", Run("lpstat", "-v K50Test").Trim());
            Assert.Contains("K50Test", Run("lpstat", "-d"));
            Assert.Contains("3|FenmeNo Kiaro 50|", StateFile("drivers"));
            // Exactly the four port monitor files.
            Assert.Equal(4, Directory.GetFiles(Path.Combine(sWin32, "System32")).Length);
        }

        [Fact]
        public void NetworkInstall_VivoTouch_MakesItsTcpPortQueueAndLanguageMonitorAndCountsAsInstalled()
        {
            string sWizard = Package("VivoTouch");
            // Added before the run so that Dispose deletes the queue even when an assertion fails.
            listQueues.Add("VTTest");
            string sSteps = RunWizard(sWizard, "@Next", "@Ethernet", "@Next", "@PrinterName=VTTest", "@IpAddress=192.0.2.30", "@Next", "@Next");

            Assert.Contains("FinishPage|", sSteps);
            // Vivo Touch gets a VT_ port described as a standard TCP/IP port rather than the Kiaro
            // network port.
            Assert.Equal("VT_192.0.2.30|Standard TCP/IP Port\n", StateFile("ports"));
            Assert.Equal("device for VTTest: socket://192.0.2.30", Run("lpstat", "-v VTTest").Trim());
            Assert.Contains("RENMEVAN Vivo Touch Language Monitor\n", StateFile("monitors"));
            // A second run finds this network install and treats it as the current version.
            Assert.Contains("This version of the driver is already installed.", RunWizard(sWizard, "Cancel"));
        }

        [Fact]
        public void AddingAPrinter_StartsAtDiscoveryAndSkipsThePackagesInstallers()
        {
            string sWizard = Package("Kiaro");
            Install("Kiaro", "4.2.1.0");
            SetValues("FenmeNo Kiaro", "KUI Version=0.9");
            Write("network", "FenmeNo Kiaro|00:80:92:0A:1B:2C|192.0.2.20|255.255.255.0|192.0.2.1\n");
            listQueues.Add("KiaroAdded");
            string sSteps = RunWizard(sWizard, "Yes", "@Next", "@PrinterName=KiaroAdded", "@Next", "@Next", "@Next");

            Assert.Equal("CftDiscoveryPage,CftSetupPage,CftSetupPage,CftConfirmPage,FinishPage", Pages(sSteps));
            // With no address entered, the port and device use the MAC address without colons:
            // 00:80:92:0A:1B:2C becomes 0080920A1B2C.
            Assert.Equal("device for KiaroAdded: socket://0080920A1B2C", Run("lpstat", "-v KiaroAdded").Trim());
            Assert.Contains("Kiaro_0080920A1B2C|FenmeNo Kiaro (RENMEVAN) Network Port\n", StateFile("ports"));
            Assert.Contains("KUI Version=0.9", Values(@"SOFTWARE\FenmeNo Systems\FenmeNo Kiaro"));
        }

        [Fact]
        public void Wizard_CancelEndsItAndNoPrinterOrAPrinterThatCannotBeCreatedIsShown()
        {
            string sWizard = Package("Kiaro50");
            string sSteps = RunWizard(sWizard, "@Cancel");
            Assert.StartsWith("WelcomePage|", sSteps);
            Assert.DoesNotContain("(ended by the launcher)", sSteps);

            sSteps = RunWizard(sWizard, "@Next", "@Ethernet", "@Next", "@Next", "OK", "@Cancel");
            Assert.Contains("No printers were found on the network.", sSteps);
            Assert.DoesNotContain("(ended by the launcher)", sSteps);

            // a printer whose driver is not in this package
            Write("network", "FenmeNo Kiaro|00:80:92:0A:1B:2C|192.0.2.20|255.255.255.0|192.0.2.1\n");
            // The only printer found is a Kiaro, whose driver the Kiaro 50 package does not hold.
            sSteps = RunWizard(sWizard, "@Next", "@Ethernet", "@Next", "@Next", "@PrinterName=WrongModel", "@Next", "@Next", "OK");
            Assert.Contains("The printer could not be created.", sSteps);
            Assert.DoesNotContain("(ended by the launcher)", sSteps);
            // A failed creation leaves no staged INF and no values for the model.
            Assert.Empty(Directory.GetFiles(Path.Combine(sWin32, "C:", "Windows", "inf")));
            Assert.Equal("", Values(@"SOFTWARE\FenmeNo Systems\FenmeNo Kiaro 50"));
        }
    }
}
