/*
 * Tests drive the status monitor form end to end: each test writes a printer state file in
 * key=value lines, opens the form with a printer set in the static Session, and pumps messages
 * until the status list shows the expected rows. Session is reached by reflection because it is
 * not referenced directly, and its printer and sVersion fields are static, so tests share them.
 * Rows are compared as "text#imageIndex" strings, which checks both the wording and the icon of
 * each row. Forms opened through Open are tracked and closed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QL111StatusMonitor;
using Xunit;
using static FenmeNo.Tests.FormTestHelpers;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenmeNo.Tests
{
    /// <summary>
    /// The status monitor against the CUPS queue QL-111 (and QL-111-Remote, an IPP queue) and a
    /// printer state file for stubs/QCW.
    /// </summary>
    public class StatusMonitorTests : IDisposable
    {
        /// <summary>
        /// A printer that is idle with no error: every later state is built from this text by
        /// replacing or appending lines.
        /// </summary>
        private const string sReady = "status=0\nblack=80\ncyan=45\nmagenta=60\nyellow=20\nwaste=35\nhistory=1234,50\nspeed=4.2\nauto_speed=1\n";
        private readonly string sPrinterFile;
        private readonly List<Form> listForms = new List<Form>();

        public StatusMonitorTests()
        {
            // xUnit builds a new instance for each test, so each test gets its own state file path
            // from the helper.
            sPrinterFile = NewStateFolders();
        }

        public void Dispose()
        {
            // Forms that a test already closed are skipped, because closing a disposed form would
            // throw.
            foreach (Form form in listForms.Where(f => !f.IsDisposed))
            {
                form.Close();
            }
        }

        private static Type SessionType => typeof(StatusMonitorForm).Assembly.GetType("UtilitiesWideSharedMethods.Session");

        private static object Session(string sField) => SessionType.GetField(sField).GetValue(null);

        private static void SetPrinter(string sName, string sPort)
        {
            // Replaces the whole printer object; Open calls this before it constructs the form.
            SessionType.GetField("printer").SetValue(null, new UtilitiesWideSharedMethods.Printer(sName, sPort));
        }

        private static string[] Rows(StatusMonitorForm form)
        {
            // The image index is appended so the tests can tell a warning row (3) from an error
            // row (1 or 2) with the same text.
            return Get<ListView>(form, "lvPrinterStatus").Items.Cast<ListViewItem>().Select(i => i.Text + "#" + i.ImageIndex).ToArray();
        }

        private Dictionary<string, string> PrinterState() => FormTestHelpers.PrinterState(sPrinterFile);

        private StatusMonitorForm Open(string sName = "QL-111", string sPort = "socket://127.0.0.1:9100")
        {
            SetPrinter(sName, sPort);
            StatusMonitorForm form = new StatusMonitorForm();
            listForms.Add(form);
            form.Show();
            return form;
        }

        [Fact]
        public void Start_FindsThePrinterItsPortAndTheDriverVersion()
        {
            // Any file with version info will do; the test assembly is used so the expected "v" +
            // ProductVersion can be read back from the same file.
            string sConfigFile = typeof(FactAttribute).Assembly.Location;
            // The first driver row has another name and a path that does not exist, so only the
            // second row, named after the printer, may supply the version.
            File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("WIN32_STATE_DIR"), "drivers"),
                              "3|Other|Windows x64|||/nonexistent||||\n3|FenmeNo QL-111|Windows x64|||" + sConfigFile + "||||\n");
            File.WriteAllText(sPrinterFile, sReady);
            string sTitle = null;
            // The entry point runs its own message loop and does not return until its form closes,
            // so a WinForms timer on this thread finds the form, records its title once the first
            // row reads Ready, and closes it.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is StatusMonitorForm && Rows((StatusMonitorForm)f)[0] == "Ready#0");
                if (form != null)
                {
                    timer.Stop();
                    sTitle = form.Text;
                    form.Close();
                }
            };
            timer.Start();
            try
            {
                // The printer is asked for in lower case, yet the title below shows "QL-111", so
                // the name comes from the printer that was found.
                typeof(StatusMonitorForm).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "-p", "ql-111", "-l", "de" } });
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                // Restores English so that later tests can match English row texts.
                UtilitiesWideSharedMethods.UtilityWideSharedMethods.SetLanguage(QlsCftWrapperInterface.LANGUAGE.ENGLISH);
            }

            Assert.Equal("QL-111 Status Monitor - QL-111", sTitle);
            UtilitiesWideSharedMethods.Printer printer = (UtilitiesWideSharedMethods.Printer)Session("printer");
            Assert.Equal("socket://127.0.0.1:9100", printer.PortName);
            Assert.Equal("v" + FileVersionInfo.GetVersionInfo(sConfigFile).ProductVersion, Session("sVersion"));
        }

        [Fact]
        public void Polling_ShowsStatusRowsGaugesAndJobFigures()
        {
            // Cyan at 0 with no out flag still shows 1 on its gauge, while magenta with
            // magenta_out=1 shows 0.
            File.WriteAllText(sPrinterFile, sReady.Replace("cyan=45", "cyan=0").Replace("magenta=60", "magenta=0\nmagenta_out=1") + "warnings=0x8\n");
            StatusMonitorForm form = Open();
            Assert.True(PumpUntil(() => Rows(form)[0] == "Ready#0"));
            Assert.Equal(new[] { "Ready#0", "Yellow ink low#3" }, Rows(form));
            Assert.Equal(80, Get<QLSControls.ColoredProgressBar>(form, "pbBlack").Value);
            Assert.Equal(1, Get<QLSControls.ColoredProgressBar>(form, "pbCyan").Value);
            Assert.Equal(0, Get<QLSControls.ColoredProgressBar>(form, "pbMagenta").Value);
            Assert.Equal(35, Get<QLSControls.ColoredProgressBar>(form, "pgMaintenanceCartLevel").Value);
            Assert.Equal("1234", Get<Label>(form, "lblTotalLabelsPrinted").Text);
            Assert.Equal("Auto [110 mm/s (4.2 in/s)]", Get<Label>(form, "lblPrintSpeed").Text);
            Assert.True(Get<ToolStripMenuItem>(form, "cleaningToolStripMenuItem").Enabled);

            // an error pauses the job: the paused row replaces the main status, fatal rows first
            File.WriteAllText(sPrinterFile, sReady + "job=2\nerrors=0x5\nfatals=0x2\nwarnings=0x1\nheavy_color=1\n");
            // The list is rebuilt on the next poll, so the test waits for the new row count before
            // comparing rows.
            Assert.True(PumpUntil(() => Rows(form).Length == 5));
            Assert.Equal(new[] { "Printing is paused by an error#0", "Power supply failure#1", "Out of labels#2", "Cover open#2", "Black ink low#3" }, Rows(form));
            Assert.Equal("Heavy colour mode", Get<Label>(form, "lblPrintSpeed").Text);
            Assert.False(Get<ToolStripMenuItem>(form, "cleaningToolStripMenuItem").Enabled);
        }

        [Fact]
        public void ConnectionFailures_ShowTheirRowAndResetTheFigures()
        {
            // An empty port gives the missing-port row instead of an attempt to connect.
            StatusMonitorForm form = Open("QL-111", "");
            Assert.True(PumpUntil(() => Rows(form)[0] == "Unable to connect: the printer or its port is missing.#1"));
            form.Close();

            form = Open("Nobody", "socket://127.0.0.1:9100");
            Assert.True(PumpUntil(() => Rows(form)[0] == "Unable to connect to printer 'Nobody'#1"));
            form.Close();

            form = Open("QL-111-Remote", "ipp://127.0.0.1:631/printers/QL-111");
            Assert.True(PumpUntil(() => Rows(form)[0] == "A printer shared from another computer cannot be monitored.#1"));
            form.Close();

            // the printer stops answering after a good read
            File.WriteAllText(sPrinterFile, sReady);
            form = Open();
            Assert.True(PumpUntil(() => Rows(form)[0] == "Ready#0"));
            // With the file gone, the next read fails: the list keeps only the error row, and
            // every gauge and figure goes back to its empty value.
            File.Delete(sPrinterFile);
            Assert.True(PumpUntil(() => Rows(form)[0] == "An error occurred while connecting to printer 'QL-111'#1"));
            Assert.Single(Rows(form));
            Assert.Equal(0, Get<QLSControls.ColoredProgressBar>(form, "pbBlack").Value);
            Assert.Equal(0, Get<QLSControls.ColoredProgressBar>(form, "pgMaintenanceCartLevel").Value);
            Assert.Equal("0", Get<Label>(form, "lblTotalLabelsPrinted").Text);
            Assert.Equal("--", Get<Label>(form, "lblPrintSpeed").Text);
        }

        [Fact]
        public void CancelJob_ClearsThePrintersJob()
        {
            // The printer is busy (status=1) with job 1; the click must write job=0 to the file,
            // and the next poll then shows Ready.
            File.WriteAllText(sPrinterFile, sReady.Replace("status=0", "status=1") + "job=1\n");
            StatusMonitorForm form = Open();
            Get<Button>(form, "btnCancelJob").PerformClick();
            Assert.Equal("0", PrinterState()["job"]);
            Assert.True(PumpUntil(() => Rows(form)[0] == "Ready#0"));
        }

        [Fact]
        public void Cleaning_StartsWhenAllowedAndIsRefusedWhileInUse()
        {
            File.WriteAllText(sPrinterFile, sReady);
            StatusMonitorForm form = Open();
            Assert.True(PumpUntil(() => Rows(form)[0] == "Ready#0"));
            Get<ToolStripMenuItem>(form, "heavyToolStripMenuItem").PerformClick();
            // A heavy cleaning uses ink, so black drops from 80 to 76.
            Assert.Equal("76", PrinterState()["black"]);
            Assert.True(PumpUntil(() => Rows(form)[0] == "Cleaning#0"));
            Assert.False(Get<ToolStripMenuItem>(form, "cleaningToolStripMenuItem").Enabled);
            Assert.True(PumpUntil(() => Rows(form)[0] == "Ready#0"));

            // printing: the status read at the click refuses it
            File.WriteAllText(sPrinterFile, sReady.Replace("status=0", "status=1"));
            // The handler is called directly, not through the menu item, so the refusal comes from
            // the status read at the click and not from a poll that disabled the menu.
            MethodInfo light = typeof(StatusMonitorForm).GetMethod("lightToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic);
            string sMessage = AnswerNextDialog(() => light.Invoke(form, new object[] { null, EventArgs.Empty }));
            Assert.Contains("The printer is in use. Try again when it is idle.", sMessage);
            // The file was rewritten with black=80, so an unchanged 80 shows that no cleaning ran.
            Assert.Equal("80", PrinterState()["black"]);
        }

        [Fact]
        public void About_ShowsTitleAndVersion()
        {
            SessionType.GetField("sVersion").SetValue(null, "v4.0.1");
            StatusMonitorForm form = Open();
            string sAbout = AnswerNextDialog(() => Get<ToolStripMenuItem>(form, "aboutToolStripMenuItem").PerformClick());
            // The dialog is captured as caption, then text, separated by "|", and the text puts
            // the version under the title.
            Assert.StartsWith("QL-111 Status Monitor|QL-111 Status Monitor" + Environment.NewLine + "v4.0.1|", sAbout);
        }

        [Fact]
        public void Exit_StopsPollingAndCloses()
        {
            File.WriteAllText(sPrinterFile, sReady);
            StatusMonitorForm form = Open();
            Assert.True(PumpUntil(() => Rows(form)[0] == "Ready#0"));
            Get<ToolStripMenuItem>(form, "exitToolStripMenuItem").PerformClick();
            // By the time the click returns, the polling thread has already ended.
            Assert.False(Get<Thread>(form, "m_pollingThread").IsAlive);
            Assert.True(form.IsDisposed);
        }
    }
}
