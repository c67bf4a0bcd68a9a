/*
 * Drives the utility's main window through its maintenance tabs and checks each operation against
 * a printer state file of key=value lines that the stubbed printer reads and writes. The
 * constructor writes that state, picks a printer in PortSelect and waits for the first load. Each
 * test then reaches controls by field name through Get and reads the file back with PrinterState.
 * Windows that a click opens are answered in order by AnswerDialogs, so each list of answers must
 * match the count and order of the windows that click produces.
 */
extern alias utility;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using utility::TalvoZo;
using Xunit;
using static FenmeNo.Tests.FormTestHelpers;

namespace FenmeNo.Tests
{
    /// <summary>
    /// Each maintenance operation of the utility's main window against a printer state file.
    /// </summary>
    public class MaintenanceOperationsTests : IDisposable
    {
        /// <summary>
        /// The state every test starts from. Cut and stop positions are in tenths, so 125 shows as
        /// 12.5. blade_cleaner is in tenths of a percent, so 457 shows as 45.7%. head_large and
        /// head_medium hold eight registration values each.
        /// </summary>
        private const string sState = "status=0\nserial=QL1110042\nfirmware=2.3.1\nblack=80\ncyan=45\nmagenta=60\nyellow=20\nwaste=35\n" +
            "tof_gap=120\ntof_reflective=85\ncut_pos=125\nstop_pos=-30\nsleep_time=15\ndeep_time=60\nhigh_suction=1\nauto_clean=1\nauto_clean_pages=500\n" +
            "blade_cleaner=457\npurge_unit=120\ntransport=100\nfanfold=1\nheavy_color=0\nhead_large=1,-2,0,0,3,1,-1,2\nhead_medium=5,6,-7,8,1,2,3,-4\n" +
            "mac=00:11:22:33:44:55\nip=192.0.2.10\nsubnet=255.255.255.0\ngateway=192.0.2.1\ndhcp=1\n" +
            "error_history=01A3@2026-11-02 10:15:00;0042@2026-12-01 08:00:00\nfatal_history=0301@2026-11-20 14:30:00\n" +
            "desc_01A3=Label jam|Open the cover\ndesc_0301=Printhead failure\n";
        private readonly string sPrinterFile;
        private readonly Mainform form;

        public MaintenanceOperationsTests()
        {
            // The state folders and their environment variables are set up before the file is
            // written and before PortSelect opens, as the stubs find the printer through them.
            sPrinterFile = NewStateFolders();
            File.WriteAllText(sPrinterFile, sState);
            PortSelect portSelect = new PortSelect();
            portSelect.Show();
            // Index 1 is the printer queue; index 0 is the offline entry.
            Get<ComboBox>(portSelect, "cmbPrinters").SelectedIndex = 1;
            Get<Button>(portSelect, "btnOK").PerformClick();
            form = Application.OpenForms.OfType<Mainform>().Last(f => f.Visible);
            // The tests read controls that are filled during the first load, so the constructor
            // waits until the load timer has stopped and the tabs are enabled again.
            Assert.True(PumpUntil(() => !Get<Timer>(form, "TimerAppLoad").Enabled && Get<TabControl>(form, "tabControl").Enabled));
            portSelect.Dispose();
        }

        public void Dispose()
        {
            // The window is only hidden; the next test's constructor takes its own window as the
            // last visible Mainform.
            form.Hide();
        }

        private string State(string sKey) => PrinterState(sPrinterFile)[sKey];

        private T Control<T>(string sName) => Get<T>(form, sName);

        private void Click(string sTab, string sButton)
        {
            // The tab is selected first so that the button is on a shown page, as PerformClick
            // does nothing for a button that cannot be selected.
            Control<TabControl>("tabControl").SelectedTab = Control<TabPage>(sTab);
            Control<Button>(sButton).PerformClick();
        }

        /// <summary>
        /// Clicks a button that asks for a file to save, answers with a new file in the current
        /// folder, and returns its path.
        /// </summary>
        private string ClickAndSave(string sTab, string sButton)
        {
            string sPath = null;
            Control<TabControl>("tabControl").SelectedTab = Control<TabPage>(sTab);
            // the success message that follows is closed too
            AnswerDialogs(() => Control<Button>(sButton).PerformClick(), dialog =>
            {
                // The name is read from the form's own save dialog while it is open. Any earlier
                // file by that name is deleted, so what is read afterwards was written by this
                // click.
                sPath = Path.Combine(Directory.GetCurrentDirectory(), Control<SaveFileDialog>("saveFileDialog1").FileName);
                File.Delete(sPath);
                Find<Button>(dialog, "Save").PerformClick();
            }, Answer(DialogResult.OK));
            return sPath;
        }

        [Fact]
        public void SensorPositions_AreRead()
        {
            Click("tabAdjustments", "btnGetSensorPositions");
            // Gap and reflective positions are shown as stored, with no scaling.
            Assert.Equal(120, Control<NumericUpDown>("udGapPosition").Value);
            Assert.Equal(85, Control<NumericUpDown>("udReflectivePosition").Value);
        }

        [Fact]
        public void CutAndStopPositions_AreReadAndWrittenInTenths()
        {
            Click("tabAdjustments", "btnGetCutStopPosition");
            // Values are stored in tenths: cut_pos 125 reads as 12.5 and stop_pos -30 as -3.0.
            // Writing 13.7 stores 137, and the untouched stop position goes back as -30.
            Assert.Equal(12.5m, Control<NumericUpDown>("udCutPosition").Value);
            Assert.Equal(-3.0m, Control<NumericUpDown>("udStopPosition").Value);
            Control<NumericUpDown>("udCutPosition").Value = 13.7m;
            Click("tabAdjustments", "btnSetCutStopPosition");
            Assert.Equal("137", State("cut_pos"));
            Assert.Equal("-30", State("stop_pos"));
        }

        [Fact]
        public void Cleaning_RunsAndWaitsForTheCycleToEnd()
        {
            Click("tabCleaning", "btnHeavyCleaning");
            // Heavy cleaning uses ink, so black drops from 80 to 76. Status is already 0 when the
            // click returns, which shows the click waited for the cycle to end.
            Assert.Equal("76", State("black"));
            Assert.Equal("0", State("status"));
        }

        [Fact]
        public void PartsReplacement_ResetsTheReplacedConsumablesAndTurnsAwayRemotePrinters()
        {
            // Only the checked consumables are reset: purge_unit 120 and blade_cleaner 457 both
            // become 0.
            Control<CheckBox>("chkPurgeUnit").Checked = true;
            Control<CheckBox>("chkBladeCleaner").Checked = true;
            // The parts-replacement wizard is one window stepped through with Next and Finish. Its
            // texts, recorded when it opened, hold the list of steps.
            string sSteps = AnswerDialogs(() => Click("tabPartsReplacement", "btnStartPartsReplacement"), dialog =>
            {
                Find<Button>(dialog, "Next").PerformClick();
                Find<Button>(dialog, "Finish").PerformClick();
            });
            Assert.Contains("replace the purge unit", sSteps);
            Assert.Equal("0", State("purge_unit"));
            Assert.Equal("0", State("blade_cleaner"));

            // Session.printer is static state shared by the whole utility. It is swapped for a
            // printer whose address is an IPP URI and put back in finally for the tests that
            // follow.
            var session = typeof(Mainform).Assembly.GetType("UtilitiesWideSharedMethods.Session").GetField("printer");
            object printer = session.GetValue(null);
            session.SetValue(null, new utility::UtilitiesWideSharedMethods.Printer("QL-111-Remote", "ipp://127.0.0.1:631/printers/QL-111"));
            try
            {
                Assert.Contains("This is not available for a printer shared from another computer.", AnswerNextDialog(() => Click("tabCleaning", "btnPrepareToShip")));
            }
            finally
            {
                session.SetValue(null, printer);
            }
        }

        [Fact]
        public void TestPrints_ReachThePrinter()
        {
            // Both prints append to the same .printed file: first the pattern's marker line, then
            // the settings sheet, which ends with the gateway line.
            Click("tabTestPrint", "btnPrintNozzleCheckPattern");
            Click("tabTestPrint", "btnPrintPrinterSettings");
            string sPrinted = File.ReadAllText(sPrinterFile + ".printed");
            Assert.StartsWith("[nozzle check pattern]\nFenmeNo QL-111\r\nFirmware version", sPrinted);
            Assert.EndsWith("Default gateway-------------------- 192.0.2.1\r\n\n", sPrinted);
        }

        [Fact]
        public void Registration_ShowsAndWritesTheChosenBracketPrintsItsPatternAndWaitsForABusyPrinter()
        {
            string sShown = null, sBusy = null;
            bool bReadOnOpen = false;
            AnswerDialogs(() => Click("tabAdjustments", "btnStandardRegistration"), dialog =>
            {
                // The dialog holds eight value boxes. On opening it reads head_large, whose second
                // value is -2, so the test pumps until that shows. It then picks index 1, which
                // loads head_medium.
                NumericUpDown[] values = dialog.Controls.OfType<NumericUpDown>().ToArray();
                bReadOnOpen = PumpUntil(() => values[1].Value == -2);
                dialog.Controls.OfType<ComboBox>().Single().SelectedIndex = 1;
                sShown = string.Join(",", values.Select(v => v.Value));
                // Only the first value is changed, so head_medium becomes 9,6,-7,8,1,2,3,-4 and
                // head_large stays as it was.
                values[0].Value = 9;
                AnswerNextDialog(() => Find<Button>(dialog, "Write").PerformClick());
                Find<Button>(dialog, "Print Pattern").PerformClick();
                // closing the waiting box cancels the write
                File.WriteAllText(sPrinterFile, File.ReadAllText(sPrinterFile).Replace("status=0", "status=1"));
                // With status 1 the printer is busy, so this second write opens the waiting box.
                // Cancelling it means the 0 in second place is never stored, as the head_medium
                // assertion shows.
                values[1].Value = 0;
                sBusy = AnswerNextDialog(() => Find<Button>(dialog, "Write").PerformClick());
                dialog.Close();
            });
            Assert.True(bReadOnOpen);
            Assert.Equal("5,6,-7,8,1,2,3,-4", sShown);
            Assert.Equal("9,6,-7,8,1,2,3,-4", State("head_medium"));
            Assert.Equal("1,-2,0,0,3,1,-1,2", State("head_large"));
            Assert.Equal("[standard registration pattern]\n", File.ReadAllText(sPrinterFile + ".printed"));
            Assert.Contains("The printer is busy or not answering.", sBusy);

            string[] sShownForMissingDot = null;
            AnswerDialogs(() => Click("tabAdjustments", "btnPrintMissingDotPattern"), dialog =>
            {
                // For the missing-dot pattern the same dialog is reused, with only Print Pattern
                // and Close visible.
                sShownForMissingDot = dialog.Controls.Cast<Control>().Where(c => c.Visible).Select(c => c.Text).ToArray();
                dialog.Close();
            });
            Assert.Equal(new[] { "Print Pattern", "Close" }, sShownForMissingDot);
        }

        [Fact]
        public void SystemLogs_ListTheHistoryNewestFirstAndSaveIt()
        {
            Control<TabControl>("tabControl").SelectedTab = Control<TabPage>("tabSystemLogs");
            // Rows from both histories are listed newest first by their recorded times. A
            // description containing | gives one row per part, so 01A3 gives two rows. A code with
            // no desc_ key shows Error and its code. Image 3 marks the fatal entry, while errors
            // use 2.
            string[] sRows = Control<ListView>("lstErrorHistory").Items.Cast<ListViewItem>()
                .Select(i => i.Text + " " + i.SubItems[2].Text + " " + i.ImageIndex).ToArray();
            Assert.Equal(new[] { "0042 Error 0042 2", "0301 Printhead failure 3", "01A3 Label jam 2", "01A3 Open the cover 2" }, sRows);

            string sHistory = ClickAndSave("tabSystemLogs", "btnSaveErrorHistory");
            // The saved file writes times with DateTime's ToString in the current culture, so the
            // expected line is built the same way.
            Assert.StartsWith("0042 " + new DateTime(2026, 12, 1, 8, 0, 0) + " Error 0042\r\n", File.ReadAllText(sHistory));

            string sSettings = File.ReadAllText(ClickAndSave("tabSystemLogs", "btnSavePrinterSettings"));
            // Flags 1 and 0 are written as Enabled and Disabled, and blade_cleaner 457 as 45.7%.
            Assert.Contains("Fanfold mode----------------------- Enabled\r\nHeavy colour mode------------------ Disabled\r\n", sSettings);
            Assert.Contains("Blade cleaner---------------------- 45.7%", sSettings);
            // compared by code, as a culture comparison skips NUL characters
            Assert.Contains("MAC address------------------------ 00:11:22:33:44:55\r\n", sSettings, StringComparison.Ordinal);
            Assert.Contains("IP address------------------------- 192.0.2.10\r\n", sSettings);

            // The manufacturer log holds the raw state lines.
            Assert.Contains("serial=QL1110042", File.ReadAllText(ClickAndSave("tabSystemLogs", "btnSaveManufacturerLogs")));

            // a printer that stops answering once the file is chosen: nothing is written or said to be done
            string sPath = null;
            // Moving the state file away makes the printer stop answering once the file is chosen.
            // The busy box is then cancelled, the next message is closed with OK, and no file may
            // appear.
            string sSaid = AnswerDialogs(() => Control<Button>("btnSavePrinterSettings").PerformClick(), dialog =>
            {
                sPath = Path.Combine(Directory.GetCurrentDirectory(), Control<SaveFileDialog>("saveFileDialog1").FileName);
                File.Delete(sPath);
                File.Move(sPrinterFile, sPrinterFile + ".away");
                Find<Button>(dialog, "Save").PerformClick();
            }, Answer(DialogResult.Cancel), Answer(DialogResult.OK));
            Assert.Contains("The printer is busy or not answering.", sSaid);
            Assert.DoesNotContain("Done.", sSaid);
            Assert.False(File.Exists(sPath));
        }

        [Fact]
        public void FirmwareUpgrade_SendsTheFileAndThePrinterReportsItsVersion()
        {
            string sFirmware = Path.GetTempFileName();
            // The firmware file carries the version the stub reports once the file has been sent.
            File.WriteAllText(sFirmware, "version=2.5.0\n");
            // the success message after the upgrade is closed too
            AnswerDialogs(() => Click("tabFirmware", "btnSendFirmware"), dialog =>
            {
                dialog.Controls.OfType<TextBox>().Single().Text = sFirmware;
                Find<Button>(dialog, "OK").PerformClick();
            }, Answer(DialogResult.OK));
            Assert.Equal("2.5.0", State("firmware"));
        }

        [Fact]
        public void AdvancedPanel_ReadsAndWritesItsSettings()
        {
            Control<TabControl>("tabControl").SelectedTab = Control<TabPage>("tabAdvanced");
            // Typing the password shows the advanced panel, whose controls are filled from the
            // state.
            Control<TextBox>("txtAdvancedPassword").Text = "<ADVANCED_PASSWORD>";
            Assert.Equal(15, Control<NumericUpDown>("udSleepTimer").Value);
            Assert.Equal("QL1110042", Control<TextBox>("txtSetSerial").Text);
            Assert.Equal(1, Control<ComboBox>("cmbHighSuction").SelectedIndex);
            // auto_clean 1 shows as index 2. Choosing index 1 below disables the page count and
            // stores 2, so the stored value and the list index differ.
            Assert.Equal(2, Control<ComboBox>("cmbAutoClean").SelectedIndex);
            Assert.Equal(500, Control<NumericUpDown>("udAutoCleanPages").Value);

            // The deep timer is sent with btnSetSleepTimer, one button for both timers.
            Control<NumericUpDown>("udDeepTimer").Value = 90;
            Control<Button>("btnSetSleepTimer").PerformClick();
            Control<TextBox>("txtSetSerial").Text = "QL1119999";
            Control<Button>("btnSetSerial").PerformClick();
            Control<Button>("btnClearTransportCount").PerformClick();
            Control<ComboBox>("cmbHighSuction").SelectedIndex = 0;
            Control<Button>("btnSetHighSuction").PerformClick();
            Control<ComboBox>("cmbAutoClean").SelectedIndex = 1;
            Assert.False(Control<NumericUpDown>("udAutoCleanPages").Enabled);
            Control<Button>("btnSetAutoClean").PerformClick();
            Assert.Equal(new[] { "90", "QL1119999", "0", "0", "2" }, new[] { "deep_time", "serial", "transport", "high_suction", "auto_clean" }.Select(State));

            // The file is rewritten with both flags at 0 and deep_time back at 60. This shows the
            // Get buttons read the printer rather than keep the values last written.
            File.WriteAllText(sPrinterFile, sState.Replace("high_suction=1", "high_suction=0").Replace("auto_clean=1", "auto_clean=0"));
            Control<Button>("btnGetHighSuction").PerformClick();
            Control<Button>("btnGetAutoClean").PerformClick();
            Control<Button>("btnGetSleepTimer").PerformClick();
            Assert.Equal(0, Control<ComboBox>("cmbHighSuction").SelectedIndex);
            Assert.Equal(0, Control<ComboBox>("cmbAutoClean").SelectedIndex);
            Assert.Equal(60, Control<NumericUpDown>("udDeepTimer").Value);
        }
    }
}
