/*
 * Checks how the utility starts, picks a printer and reports failures. Each test writes a fresh
 * ready state, and most open the main window through Choose. Session's static fields are read and
 * set by reflection on the utility's assembly, because the chosen printer, connection type and
 * monitor path are held there. Session is shared by the whole process, so a test that changes it
 * affects any later test that reads it.
 */
extern alias utility;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using utility::TalvoZo;
using Xunit;
using static FenmeNo.Tests.FormTestHelpers;

namespace FenmeNo.Tests
{
    /// <summary>
    /// The Maintenance Utility against the CUPS queue QL-111 and a printer state file for stubs/QCW.
    /// </summary>
    public class MaintenanceUtilityTests : IDisposable
    {
        /// <summary>
        /// An idle printer (status 0) with its serial, firmware and four ink levels. Tests replace
        /// single values in it to make the printer busy or change its firmware.
        /// </summary>
        private const string sReady = "status=0\nserial=QL1110042\nfirmware=2.3.1\nblack=80\ncyan=45\nmagenta=60\nyellow=20\n";
        private readonly string sPrinterFile;

        public MaintenanceUtilityTests()
        {
            sPrinterFile = NewStateFolders();
            File.WriteAllText(sPrinterFile, sReady);
        }

        /// <summary>
        /// Closing the main window ends the process, so the tests hide theirs instead.
        /// </summary>
        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f is Mainform).ToArray())
                form.Hide();
        }

        private static Type Internal(string sType) => typeof(Mainform).Assembly.GetType(sType);

        /// <summary>
        /// Reads a public static field of Session; null is passed as the target because the field
        /// is static.
        /// </summary>
        private static object Session(string sField) => Internal("UtilitiesWideSharedMethods.Session").GetField(sField).GetValue(null);

        /// <summary>
        /// Chooses the printer at this place in PortSelect's list and returns the main window once
        /// its first load has run.
        /// </summary>
        private static Mainform Choose(int iIndex)
        {
            PortSelect portSelect = new PortSelect();
            portSelect.Show();
            Get<ComboBox>(portSelect, "cmbPrinters").SelectedIndex = iIndex;
            Get<Button>(portSelect, "btnOK").PerformClick();
            Mainform form = Application.OpenForms.OfType<Mainform>().Last(f => f.Visible);
            // The load timer must have stopped and the tabs be enabled again before the serial and
            // firmware labels are read.
            Assert.True(PumpUntil(() => !Get<Timer>(form, "TimerAppLoad").Enabled && Get<TabControl>(form, "tabControl").Enabled));
            portSelect.Dispose();
            return form;
        }

        private static void ShowTab(Mainform form, string sTab)
        {
            Get<TabControl>(form, "tabControl").SelectedTab = Get<TabPage>(form, sTab);
        }

        [Fact]
        public void Start_ListsTheQueuesAndOfflineInPortSelect()
        {
            string[] sItems = null;
            // The timer is started before the entry point is called, as it has to find PortSelect,
            // read its list and close it while that call runs.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                PortSelect portSelect = Application.OpenForms.OfType<PortSelect>().FirstOrDefault(f => f.Visible);
                if (portSelect != null)
                {
                    timer.Stop();
                    sItems = Get<ComboBox>(portSelect, "cmbPrinters").Items.Cast<object>().Select(o => o.ToString()).ToArray();
                    portSelect.Close();
                }
            };
            timer.Start();
            typeof(Mainform).Assembly.EntryPoint.Invoke(null, new object[0]);

            // Offline comes first, and sVersion stays empty when no printer is chosen.
            Assert.Equal("Offline", sItems[0]);
            Assert.Contains("QL-111", sItems);
            Assert.Equal("", Session("sVersion"));
        }

        [Fact]
        public void ChoosingThePrinter_OpensItsPortAndShowsSerialAndFirmware()
        {
            Mainform form = Choose(1);
            Assert.Equal("QL-111", Session("printer").ToString());
            // Index 1 opens the queue as a network printer and puts the monitor path beside the
            // program.
            Assert.Equal("NETWORK", Session("eConnectionType").ToString());
            Assert.Equal(Path.Combine(Application.StartupPath, "QL111StatusMonitor.exe"), Session("sFullPath_StatusMonitor"));
            Assert.Equal("QL1110042", Get<Label>(form, "lblSerial").Text);
            Assert.Equal("2.3.1", Get<Label>(form, "lblFirmwareVersion").Text);

            // Refresh reads the printer again
            File.WriteAllText(sPrinterFile, sReady.Replace("2.3.1", "2.4.0"));
            Get<Button>(form, "btnRefresh").PerformClick();
            Assert.Equal("2.4.0", Get<Label>(form, "lblFirmwareVersion").Text);
        }

        [Fact]
        public void Offline_DisablesThePrinterOperations()
        {
            // Index 0 is the offline entry: no serial is read, and the printer buttons stay
            // disabled on both tabs checked.
            Mainform form = Choose(0);
            Assert.Equal("OFFLINE", Session("eConnectionType").ToString());
            Assert.Equal("", Get<Label>(form, "lblSerial").Text);
            ShowTab(form, "tabCleaning");
            Assert.False(Get<Button>(form, "btnLightCleaning").Enabled);
            ShowTab(form, "tabSystemLogs");
            Assert.False(Get<Button>(form, "btnSaveErrorHistory").Enabled);
        }

        [Fact]
        public void BusyPrinter_ShowsNotIdleAndClosingItCancels()
        {
            Mainform form = Choose(1);
            // The file is written after the load, so the first read saw an idle printer. Light
            // cleaning then finds status 1, and cancelling the busy box leaves black at 80 and the
            // tabs enabled.
            File.WriteAllText(sPrinterFile, sReady.Replace("status=0", "status=1"));
            ShowTab(form, "tabCleaning");
            string sBox = AnswerNextDialog(() => Get<Button>(form, "btnLightCleaning").PerformClick());

            Assert.Contains("The printer is busy or not answering.", sBox);
            Assert.Equal("80", PrinterState(sPrinterFile)["black"]);
            Assert.True(Get<TabControl>(form, "tabControl").Enabled);
        }

        [Fact]
        public void FailedOperation_ShowsItsErrorCodeAndTheWrapperCode()
        {
            Mainform form = Choose(1);
            ShowTab(form, "tabAdvanced");
            Get<TextBox>(form, "txtAdvancedPassword").Text = "<ADVANCED_PASSWORD>";
            Assert.True(Get<Panel>(form, "pnlAdvanced").Visible);
            // An empty serial is refused. The box shows the operation's error code and the
            // wrapper's code, both 30000011 here, and the stored serial stays unchanged.
            Get<TextBox>(form, "txtSetSerial").Text = "";
            string sBox = AnswerNextDialog(() => Get<Button>(form, "btnSetSerial").PerformClick());

            Assert.Contains("The setting could not be sent to the printer.\nError code: 30000011\nInternal code: 30000011", sBox);
            Assert.Equal("QL1110042", PrinterState(sPrinterFile)["serial"]);
        }

        [Fact]
        public void LaunchStatusMonitor_ReportsAMissingMonitor()
        {
            Mainform form = Choose(1);
            FieldInfo path = Internal("UtilitiesWideSharedMethods.Session").GetField("sFullPath_StatusMonitor");
            // The monitor path in Session is set directly. An empty path gives the not-installed
            // message, and a path to no file gives the not-found one.
            path.SetValue(null, "");
            Assert.Contains("The QL-111 Status Monitor is not installed.", AnswerNextDialog(() => Get<Button>(form, "btnLaunchStatusMonitor").PerformClick()));
            path.SetValue(null, "/nonexistent/QL111StatusMonitor.exe");
            Assert.Contains("The QL-111 Status Monitor could not be found.", AnswerNextDialog(() => Get<Button>(form, "btnLaunchStatusMonitor").PerformClick()));
        }
    }
}
