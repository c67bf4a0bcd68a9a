/*
 * Shows a live status window for one printer: a connection or status message list, four ink
 * gauges, a maintenance-cartridge gauge, a label count and a print speed. When the form loads it
 * starts a polling worker on its own thread and hands it the form. The two public delegate fields
 * route connection failures and fresh status snapshots into the handlers that redraw those panels.
 * Menu commands for head cleaning and the cancel-job button each open a short-lived port handle
 * through the wrapper, make one call and delete it. Closing the form asks the worker to stop and
 * waits for its thread, aborting it after a minute.
 */
using System;
using System.Collections.Generic;
using QlsCftWrapperInterface;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QLSControls;

namespace QL111StatusMonitor
{
    /// <summary>
    /// Every status field it reads comes from a QLSCFT_PRINTER_STATUS snapshot, and every printer
    /// call goes through QlsCftWrapper using the session printer's name and port.
    /// </summary>
    public class StatusMonitorForm : Form
    {
        /// <summary>
        /// Signature of the handler run when a connection attempt does not produce status;
        /// ConnectionFailure fills it.
        /// </summary>
        public delegate void ConnectionFailureDelegate(UtilitiesWideSharedMethods.ConnectionResult cResult);
        /// <summary>
        /// Signature of the handler that applies one polled snapshot, together with
        /// already-formatted status strings grouped by severity and a heavy colour mode flag.
        /// </summary>
        public delegate void PrinterStatusDelegate(QLSCFT_PRINTER_STATUS structPrinterStatus, string sMainStatus, List<string> listWarningStatuses, List<string> listErrorStatuses, List<string> listFatalStatuses, int iHeavyColorMode);

        /// <summary>
        /// The form never invokes these delegates itself. Both targets touch controls, so under
        /// WinForms any caller on another thread has to marshal the call to the UI thread, for
        /// example with Control.Invoke.
        /// </summary>
        public ConnectionFailureDelegate m_connectionFailureDelegate;
        public PrinterStatusDelegate m_printerStatusDelegate;

        /// <summary>
        /// Created in the Load handler; OnClose uses it to request a stop.
        /// </summary>
        private PrinterPollingWorker m_pollingWorker = null;
        /// <summary>
        /// Runs the worker's DoWork; OnClose polls IsAlive to know when shutdown is finished.
        /// </summary>
        private Thread m_pollingThread = null;

        /// <summary>
        /// Cleaning stays disabled whenever no status is available. Any result other than
        /// ConnectionSuccess also clears the gauges and job labels, so stale readings are not left
        /// on screen.
        /// </summary>
        private void ConnectionFailure(UtilitiesWideSharedMethods.ConnectionResult cResult)
        {
            // Done before the result check, so even a ConnectionSuccess call leaves the cleaning
            // menu disabled until the next status snapshot turns it back on.
            ToggleCleaningMenu(false);
            if (cResult != UtilitiesWideSharedMethods.ConnectionResult.ConnectionSuccess)
            {
                if (cResult == UtilitiesWideSharedMethods.ConnectionResult.MissingPrinterOrPortInfo)
                {
                    lvPrinterStatus.Items.Clear();
                    // Image index 1 is the fatal_error icon in imglstStatusIcons. Each failure
                    // message replaces the whole list with this single row.
                    lvPrinterStatus.Items.Add(new ListViewItem(QL111StatusMonitorRes.IDS_UNABLE_TO_CONNECT_MISSING_PORT, 1));
                }
                else if (cResult == UtilitiesWideSharedMethods.ConnectionResult.UnableToConnect)
                {
                    lvPrinterStatus.Items.Clear();
                    lvPrinterStatus.Items.Add(new ListViewItem(QL111StatusMonitorRes.IDS_UNABLE_TO_CONNECT_TO_PRINTER + " '" + 
                                                                UtilitiesWideSharedMethods.Session.printer.Name + "'", 1));
                }
                else if (cResult == UtilitiesWideSharedMethods.ConnectionResult.ErrorTryingToConnect)
                {
                    lvPrinterStatus.Items.Clear();
                    lvPrinterStatus.Items.Add(new ListViewItem(QL111StatusMonitorRes.IDS_ERROR_OCCURED_CONNECTING_TO_PRINTER + " '" + 
                                                                UtilitiesWideSharedMethods.Session.printer.Name + "'", 1));
                }
                else if (cResult == UtilitiesWideSharedMethods.ConnectionResult.PrinterInUse)
                {
                    lvPrinterStatus.Items.Clear();
                    lvPrinterStatus.Items.Add(new ListViewItem(QL111StatusMonitorRes.IDS_PRINTER_IN_USE, 1));
                }
                else if (cResult == UtilitiesWideSharedMethods.ConnectionResult.RemotePrintingNotSupported)
                {
                    lvPrinterStatus.Items.Clear();
                    lvPrinterStatus.Items.Add(new ListViewItem(QL111StatusMonitorRes.IDS_REMOTEPRINTINGNOTSUPPORTED, 1));
                }

                // A result that matches none of the branches above leaves the list unchanged but
                // still resets these panels.
                InitializeInkLevels();
                InitializeMaintenanceCartridgeLevel();
                InitializeJobStatus();

            }
        }

        /// <summary>
        /// Target of m_printerStatusDelegate. It refreshes all four panels from one snapshot, so
        /// they always agree with each other.
        /// </summary>
        private void UpdateAllPrinterStatusInfo(QLSCFT_PRINTER_STATUS structPrinterStatus, string sMainStatus, List<string> listWarningStatuses, List<string> listErrorStatuses, List<string> listFatalStatuses, int iHeavyColorMode)
        {

            // Cleaning is offered only while IsOKToClean returns exactly 1 for the current main
            // status. PerformCleaning repeats this check against a fresh reading before it acts.
            ToggleCleaningMenu(QlsCftWrapper.IsOKToClean(structPrinterStatus.dwMainStatus) == 1);

            UpdatePrinterStatus(structPrinterStatus, sMainStatus, listWarningStatuses, listErrorStatuses, listFatalStatuses);
            UpdatePrintJobStatus(structPrinterStatus, iHeavyColorMode);
            UpdateInkLevels(structPrinterStatus);
            UpdateMaintenanceCartridgeLevel(structPrinterStatus);         
        }

        /// <summary>
        /// InitializeComponent has to run first, because every Initialize step below writes to
        /// controls that it creates.
        /// </summary>
        public StatusMonitorForm()
        {
            InitializeComponent();

            InitializeInkLevels();
            InitializeMaintenanceCartridgeLevel();
            InitializeJobStatus();

            InitializePrinterStatus();

            Text = UtilitiesWideSharedMethods.Session.sWindowText;

            m_connectionFailureDelegate = new ConnectionFailureDelegate(ConnectionFailure);
            m_printerStatusDelegate = new PrinterStatusDelegate(UpdateAllPrinterStatusInfo);
        }

        /// <summary>
        /// Clears any selection as soon as it happens, so the status list behaves as a read-only
        /// display.
        /// </summary>
        private void lvPrinterStatus_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
            {
                e.Item.Selected = false;
            }
        }
        /// <summary>
        /// Polling begins only once the form is loaded, after the constructor has built the
        /// controls and delegates the worker will use.
        /// </summary>
        private void StatusMonitorForm_Load(object sender, EventArgs e)
        {
            m_pollingWorker = new PrinterPollingWorker(this);           
            m_pollingThread = new Thread(m_pollingWorker.DoWork);
            m_pollingThread.Start();
        }

        


        /// <summary>
        /// Opens a fresh port handle for this one request and releases it right after. The return
        /// value of CancelPrinting is not checked.
        /// </summary>
        private void btnCancelJob_Click(object sender, EventArgs e)
        {
            IntPtr hPort = QlsCftWrapper.QCW_CreatePortHandle(UtilitiesWideSharedMethods.Session.printer.Name, UtilitiesWideSharedMethods.Session.printer.PortName);
            QlsCftWrapper.CancelPrinting(hPort);
            QlsCftWrapper.QCW_DeletePortHandle(hPort);
        }

        /// <summary>
        /// Handles FormClosing. The form is hidden first so the user sees it close at once, while
        /// the code waits for the worker thread to finish.
        /// </summary>
        private void OnClose(object sender, FormClosingEventArgs e)
        {
            m_pollingWorker.RequestStop();
            this.Visible = false;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            while (m_pollingThread.IsAlive)
            {
                // Processes pending window messages during the wait, which keeps the UI thread
                // servicing its queue until the worker exits.
                Application.DoEvents();
                // After 60 000 ms the thread is aborted and the wait ends, so closing cannot block
                // forever.
                if (watch.ElapsedMilliseconds > 60000)
                {
                    m_pollingThread.Abort();
                    break;
                }
            }
            watch.Stop();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Disclaimer frDisclaimer = new Disclaimer(QL111StatusMonitorRes.IDS_QL111_STATUS_MONITOR, UtilitiesWideSharedMethods.Session.sVersion);
            frDisclaimer.ShowDialog();
        }

        private void lightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PerformCleaning(CleaningType.LIGHT);
        }

        private void mediumToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PerformCleaning(CleaningType.MEDIUM);
        }

        private void heavyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PerformCleaning(CleaningType.HEAVY);
        }

        /// <summary>
        /// LIGHT, MEDIUM and HEAVY map in that order to StartLightCleaning, StartMediumCleaning and
        /// StartStrongCleaning.
        /// </summary>
        private enum CleaningType
        {
            LIGHT = 0,
            MEDIUM,
            HEAVY
        }

        /// <summary>
        /// Sets the parent Cleaning menu and its three entries together, so they are never partly
        /// enabled.
        /// </summary>
        private void ToggleCleaningMenu(bool bEnable)
        {
            lightToolStripMenuItem.Enabled = bEnable;
            mediumToolStripMenuItem.Enabled = bEnable;
            heavyToolStripMenuItem.Enabled = bEnable;
            cleaningToolStripMenuItem.Enabled = bEnable;
        }

        /// <summary>
        /// nError holds either the status-read result or the cleaning result; any nonzero value is
        /// reported at the end. If the printer is not ready, nError stays 0, so only the in-use
        /// message appears.
        /// </summary>
        private void PerformCleaning(CleaningType type)
        {

            int nError = 0;

            // Checked before any handle is created; an empty name or port means no connection can
            // be tried.
            if (UtilitiesWideSharedMethods.Session.printer.Name == string.Empty || UtilitiesWideSharedMethods.Session.printer.PortName == string.Empty)
            {
                MessageBox.Show(QL111StatusMonitorRes.IDS_UNABLE_TO_CONNECT_MISSING_PORT);
                return;
            }

            IntPtr hPort = QlsCftWrapper.QCW_CreatePortHandle(UtilitiesWideSharedMethods.Session.printer.Name,
                                                                UtilitiesWideSharedMethods.Session.printer.PortName);
            if (hPort == IntPtr.Zero)
            {
                MessageBox.Show(QL111StatusMonitorRes.IDS_UNABLE_TO_CONNECT_TO_PRINTER);
                return;
            }

            QLSCFT_PRINTER_STATUS structCurrentStatus = new QLSCFT_PRINTER_STATUS();
            // The status is read again here instead of using the last polled snapshot, so the
            // ready check reflects the printer's state now.
            nError = QlsCftWrapper.GetPrinterStatus(hPort, ref structCurrentStatus);

            if (nError == 0)
            {
                if (QlsCftWrapper.IsOKToClean(structCurrentStatus.dwMainStatus) == 1)
                {
                    if (type == CleaningType.LIGHT)
                    {
                        nError = QlsCftWrapper.StartLightCleaning(hPort);
                    }
                    else if(type == CleaningType.MEDIUM)
                    {
                        nError = QlsCftWrapper.StartMediumCleaning(hPort);
                    }
                    else if (type == CleaningType.HEAVY)
                    {
                        nError = QlsCftWrapper.StartStrongCleaning(hPort);
                    }

                }
                else
                {
                    MessageBox.Show(QL111StatusMonitorRes.IDS_PRINTER_IN_USE);
                }
            }
            // The handle is released on every path that got past the zero check, before any error
            // box is shown.
            QlsCftWrapper.QCW_DeletePortHandle(hPort);
            if (nError != 0)
            {
                // The code is shown in hexadecimal; for example an nError of 255 displays as FF.
                MessageBox.Show(QL111StatusMonitorRes.IDS_ERROR_CLEANING +"\n" + QL111StatusMonitorRes.IDS_ERROR_CODE + " " +  nError.ToString("X"));
            }
        }

        private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Help.ShowHelp(this, QL111StatusMonitorRes.IDS_HELPFILENAME, System.Windows.Forms.HelpNavigator.Topic, @"topics/concept-using_the_status_monitor.html");
        }


        #region Job Status
        /// <summary>
        /// Start state: zero labels and a blank speed until the first snapshot arrives.
        /// </summary>
        private void InitializeJobStatus()
        {
            lblTotalLabelsPrinted.Text = "0";
            lblPrintSpeed.Text = QL111StatusMonitorRes.IDS_BLANK_VALUE;
        }

        private void UpdatePrintJobStatus(QLSCFT_PRINTER_STATUS structCurrentStatus, int iHeavyColorMode)
        {
            // The label count comes from the first entry of the status history array.
            lblTotalLabelsPrinted.Text = structCurrentStatus.history[0].wPrntCount.ToString();
            string strPrintSpeed = QL111StatusMonitorRes.IDS_BLANK_VALUE;

            // Heavy colour mode takes priority over the speed reading. When fSpeed is 0 and the
            // flag is off, the blank placeholder is kept.
            if (iHeavyColorMode == 1)
            {
                //some models will report zero speed when heavy colour mode is being used
                strPrintSpeed = QL111StatusMonitorRes.IDS_HEAVYCOLORMODE;
            }
            else if (structCurrentStatus.fSpeed != 0f)
            {
                // fSpeed is treated as inches per second and shown after the converted mm/s value.
                // For example, 2.0 gives 50 mm/s followed by 2 in parentheses.
                strPrintSpeed = ConvertPrintSpeedToMMPerSecond(structCurrentStatus.fSpeed) + " " + QL111StatusMonitorRes.IDS_MM_PER_SEC +
                                " (" + structCurrentStatus.fSpeed.ToString() + " " + QL111StatusMonitorRes.IDS_IN_PER_SEC + ")";
                // When byAutoSpeedFlag is 1, the whole text is wrapped after the auto-speed prefix
                // in square brackets.
                if (structCurrentStatus.byAutoSpeedFlag == 1)
                {
                    strPrintSpeed = QL111StatusMonitorRes.IDS_SPEED_AUTO + " [" + strPrintSpeed + "]";
                }
            }


            lblPrintSpeed.Text = strPrintSpeed;
        }
        /// <summary>
        /// Rounds to the nearest multiple of 10 mm/s. For example, 3.0 in/s becomes 76.2, then 81.2
        /// after adding 5, then 80 after removing the remainder 1.2. Likewise 2.0 in/s becomes
        /// 50.8, then 55.8, then 50.
        /// </summary>
        private uint ConvertPrintSpeedToMMPerSecond(float fPrintSpeed)
        {
            float fMMPerSecond = ((fPrintSpeed * 25.4f) + 5f); //5f is for rounding up
            fMMPerSecond -= (fMMPerSecond % 10); //rounds down to a multiple of 10
            return (uint)fMMPerSecond;

        }
        #endregion

        #region Ink Levels
        /// <summary>
        /// All four bars are emptied to 0 before any status arrives and after any connection
        /// failure.
        /// </summary>
        private void InitializeInkLevels()
        {
            pbBlack.Value = 0;
            pbCyan.Value = 0;
            pbMagenta.Value = 0;
            pbYellow.Value = 0;
        }

        /// <summary>
        /// Each colour follows the same rule. A reading of 1 or more is shown as is, and a reading
        /// below 1 is shown as is only when that colour's ink-out flag is 1. Otherwise the bar is
        /// set to 1, so a low reading without the ink-out flag still shows a thin sliver rather
        /// than an empty bar.
        /// </summary>
        private void UpdateInkLevels(QLSCFT_PRINTER_STATUS structCurrentStatus)
        {
            if (structCurrentStatus.byCyanInk >= 1 || ((structCurrentStatus.byCyanInkOut == 1) && (structCurrentStatus.byCyanInk < 1)))
            {
                pbCyan.Value = structCurrentStatus.byCyanInk;
            }
            else
            {
                pbCyan.Value = 1;
            }
            if (structCurrentStatus.byMagentaInk >= 1 || ((structCurrentStatus.byMagentaInkOut == 1) && (structCurrentStatus.byMagentaInk < 1)))
            {
                pbMagenta.Value = structCurrentStatus.byMagentaInk;
            }
            else
            {
                pbMagenta.Value = 1;
            }
            if (structCurrentStatus.byYellowInk >= 1 || ((structCurrentStatus.byYellowInkOut == 1) && (structCurrentStatus.byYellowInk < 1)))
            {
                pbYellow.Value = structCurrentStatus.byYellowInk;
            }
            else
            {
                pbYellow.Value = 1;
            }
            if (structCurrentStatus.byBlackInk >= 1 || ((structCurrentStatus.byBlackInkOut == 1) && (structCurrentStatus.byBlackInk < 1)))
            {
                pbBlack.Value = structCurrentStatus.byBlackInk;
            }
            else
            {
                pbBlack.Value = 1;
            }

        }
        #endregion

        #region Maintenance Cartridge Level
        private void InitializeMaintenanceCartridgeLevel()
        {
            pgMaintenanceCartLevel.Value = 0;
        }

        private void UpdateMaintenanceCartridgeLevel(QLSCFT_PRINTER_STATUS structCurrentStatus)
        {
            // The waste-ink value from the snapshot goes to the bar without any scaling.
            pgMaintenanceCartLevel.Value = structCurrentStatus.byWasteInk;
        }
        #endregion

        #region Printer Status
        /// <summary>
        /// DoubleBuffered is a non-public property of Control, so it is set on the list view
        /// through reflection; this reduces flicker while rows are rewritten on every poll. The
        /// list starts with one information row, icon 0, saying a connection is being attempted.
        /// </summary>
        private void InitializePrinterStatus()
        {
            PropertyInfo pi = typeof(Control).GetProperty("DoubleBuffered",
                BindingFlags.Instance | BindingFlags.NonPublic);
            pi.SetValue(lvPrinterStatus, true, null);
            lvPrinterStatus.Items.Clear();
            lvPrinterStatus.Items.Add(new ListViewItem(QL111StatusMonitorRes.IDS_ATTEMPTING_TO_CONNECT_TO + " '" +
                                                        UtilitiesWideSharedMethods.Session.printer.Name + "'...", 0));
        }
        /// <summary>
        /// Writes at writeindex in place instead of clearing and refilling the list, appending once
        /// the index reaches the end. The caller must start at 0 and keep writeindex no larger than
        /// Items.Count.
        /// </summary>
        private void ReplaceInList(ListViewItem item, ref int writeindex)
        {
            if (writeindex == lvPrinterStatus.Items.Count)
            {
                lvPrinterStatus.Items.Add(item);
            }
            else
            {
                lvPrinterStatus.Items[writeindex] = item;
            }
            writeindex++;
        }

        /// <summary>
        /// Removes the rows left from a longer previous update. Each pass removes at the same index
        /// because the rows after it shift down. For example, with Count 5 and writeindex 3, index
        /// 3 is removed twice, leaving 3 rows.
        /// </summary>
        private void EndReplaceInList(int writeindex)
        {
            int count = lvPrinterStatus.Items.Count;
            for (int i = writeindex; i < count; i++)
            {
                lvPrinterStatus.Items.RemoveAt(writeindex);
            }
        }

        /// <summary>
        /// Builds the list in a fixed order: at most one main or paused row, then fatal rows (icon
        /// 1), error rows (icon 2) and warning rows (icon 3). BeginUpdate and EndUpdate put the
        /// in-place rewrite on screen as a single redraw.
        /// </summary>
        private void UpdatePrinterStatus(QLSCFT_PRINTER_STATUS structCurrentStatus, string sMainStatus, List<string> listWarningStatuses, List<string> listErrorStatuses, List<string> listFatalStatuses)
        {
            int index = 0;
            lvPrinterStatus.BeginUpdate();
            lvPrinterStatus.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            // The main status row is shown only when the main status is neither an error nor a
            // fatal error. In an error state a paused job adds the paused row instead; otherwise
            // no leading row is written and the list starts with the severity rows.
            if (QlsCftWrapper.IsErrorState(structCurrentStatus.dwMainStatus) == 0 && QlsCftWrapper.IsFatalErrorState(structCurrentStatus.dwMainStatus) == 0)
            {
                ReplaceInList(new ListViewItem(sMainStatus, 0), ref index);
            }
            else if (QlsCftWrapper.IsJobPausedState(structCurrentStatus.dwJobStatus) == 1)
            {
                ReplaceInList(new ListViewItem(QL111StatusMonitorRes.IDS_PAUSED_ERROR, 0), ref index);
            }

            foreach (string sFatal in listFatalStatuses)
            {
                ReplaceInList(new ListViewItem(sFatal, 1), ref index);
            }

            foreach (string sError in listErrorStatuses)
            {
                ReplaceInList(new ListViewItem(sError, 2), ref index);
            }

            foreach (string sWarning in listWarningStatuses)
            {
                ReplaceInList(new ListViewItem(sWarning, 3), ref index);
            }

            EndReplaceInList(index);
            lvPrinterStatus.EndUpdate();
        }
        #endregion

        /// <summary>
        /// Disposes the designer container, which owns the status icon image list, then the form
        /// itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-owned container; components such as imglstStatusIcons are registered in it so
        /// they are disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpPrintStatus;
        private System.Windows.Forms.Label lblPrintSpeedTitle;
        private System.Windows.Forms.Label lblTotalLabelsPrintedTitle;
        private System.Windows.Forms.Label lblPrintSpeed;
        private System.Windows.Forms.Label lblTotalLabelsPrinted;
        private System.Windows.Forms.GroupBox grpInkLevel;
        private System.Windows.Forms.Button btnCancelJob;
        private System.Windows.Forms.GroupBox grpMaintenanceCartLevel;
        private System.Windows.Forms.Label lblMaintenanceFull;
        private System.Windows.Forms.Label lblMaintenanceEmpty;
        private System.Windows.Forms.GroupBox grpPrintJobStats;
        private System.Windows.Forms.Label lblYellowTitle;
        private System.Windows.Forms.Label lblCyanTitle;
        private System.Windows.Forms.Label lblBlackTitle;
        private System.Windows.Forms.Label lblMagentaTitle;
        private System.Windows.Forms.PictureBox picLogo;
        private QLSControls.ColoredProgressBar pbBlack;
        private QLSControls.ColoredProgressBar pbYellow;
        private QLSControls.ColoredProgressBar pbMagenta;
        private QLSControls.ColoredProgressBar pbCyan;
        private QLSControls.ColoredProgressBar pgMaintenanceCartLevel;
        private System.Windows.Forms.ListView lvPrinterStatus;
        private System.Windows.Forms.ColumnHeader colIcon;
        private System.Windows.Forms.ImageList imglstStatusIcons;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem cleaningToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mediumToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem heavyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;

        /// <summary>
        /// Builds the controls and applies sizes, positions and text from the form's resource file.
        /// It also wires every event handler, including Load and FormClosing, and the image list
        /// order that the icon indices depend on: 0 information, 1 fatal error, 2 error, 3 warning.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusMonitorForm));
            this.grpPrintStatus = new System.Windows.Forms.GroupBox();
            this.lvPrinterStatus = new System.Windows.Forms.ListView();
            this.colIcon = new System.Windows.Forms.ColumnHeader();
            this.imglstStatusIcons = new System.Windows.Forms.ImageList(this.components);
            this.btnCancelJob = new System.Windows.Forms.Button();
            this.grpInkLevel = new System.Windows.Forms.GroupBox();
            this.pbYellow = new QLSControls.ColoredProgressBar();
            this.pbMagenta = new QLSControls.ColoredProgressBar();
            this.pbCyan = new QLSControls.ColoredProgressBar();
            this.pbBlack = new QLSControls.ColoredProgressBar();
            this.lblMagentaTitle = new System.Windows.Forms.Label();
            this.lblYellowTitle = new System.Windows.Forms.Label();
            this.lblCyanTitle = new System.Windows.Forms.Label();
            this.lblBlackTitle = new System.Windows.Forms.Label();
            this.lblPrintSpeed = new System.Windows.Forms.Label();
            this.lblTotalLabelsPrinted = new System.Windows.Forms.Label();
            this.lblPrintSpeedTitle = new System.Windows.Forms.Label();
            this.lblTotalLabelsPrintedTitle = new System.Windows.Forms.Label();
            this.grpMaintenanceCartLevel = new System.Windows.Forms.GroupBox();
            this.pgMaintenanceCartLevel = new QLSControls.ColoredProgressBar();
            this.lblMaintenanceFull = new System.Windows.Forms.Label();
            this.lblMaintenanceEmpty = new System.Windows.Forms.Label();
            this.grpPrintJobStats = new System.Windows.Forms.GroupBox();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.cleaningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mediumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.heavyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grpPrintStatus.SuspendLayout();
            this.grpInkLevel.SuspendLayout();
            this.grpMaintenanceCartLevel.SuspendLayout();
            this.grpPrintJobStats.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpPrintStatus
            // 
            this.grpPrintStatus.AccessibleDescription = null;
            this.grpPrintStatus.AccessibleName = null;
            resources.ApplyResources(this.grpPrintStatus, "grpPrintStatus");
            this.grpPrintStatus.BackgroundImage = null;
            this.grpPrintStatus.Controls.Add(this.lvPrinterStatus);
            this.grpPrintStatus.Font = null;
            this.grpPrintStatus.Name = "grpPrintStatus";
            this.grpPrintStatus.TabStop = false;
            // 
            // lvPrinterStatus
            // 
            this.lvPrinterStatus.AccessibleDescription = null;
            this.lvPrinterStatus.AccessibleName = null;
            resources.ApplyResources(this.lvPrinterStatus, "lvPrinterStatus");
            this.lvPrinterStatus.BackgroundImage = null;
            this.lvPrinterStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colIcon});
            this.lvPrinterStatus.Font = null;
            this.lvPrinterStatus.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvPrinterStatus.Name = "lvPrinterStatus";
            this.lvPrinterStatus.SmallImageList = this.imglstStatusIcons;
            this.lvPrinterStatus.UseCompatibleStateImageBehavior = false;
            this.lvPrinterStatus.View = System.Windows.Forms.View.Details;
            this.lvPrinterStatus.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(lvPrinterStatus_ItemSelectionChanged); 
            // 
            // colIcon
            // 
            resources.ApplyResources(this.colIcon, "colIcon");
            // 
            // imglstStatusIcons
            // 
            this.imglstStatusIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstStatusIcons.ImageStream")));
            this.imglstStatusIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imglstStatusIcons.Images.SetKeyName(0, "information.bmp");
            this.imglstStatusIcons.Images.SetKeyName(1, "fatal_error.bmp");
            this.imglstStatusIcons.Images.SetKeyName(2, "error.bmp");
            this.imglstStatusIcons.Images.SetKeyName(3, "warning.bmp");
            // 
            // btnCancelJob
            // 
            this.btnCancelJob.AccessibleDescription = null;
            this.btnCancelJob.AccessibleName = null;
            resources.ApplyResources(this.btnCancelJob, "btnCancelJob");
            this.btnCancelJob.BackgroundImage = null;
            this.btnCancelJob.Font = null;
            this.btnCancelJob.Name = "btnCancelJob";
            this.btnCancelJob.UseVisualStyleBackColor = true;
            this.btnCancelJob.Click += new System.EventHandler(this.btnCancelJob_Click);
            // 
            // grpInkLevel
            // 
            this.grpInkLevel.AccessibleDescription = null;
            this.grpInkLevel.AccessibleName = null;
            resources.ApplyResources(this.grpInkLevel, "grpInkLevel");
            this.grpInkLevel.BackgroundImage = null;
            this.grpInkLevel.Controls.Add(this.pbYellow);
            this.grpInkLevel.Controls.Add(this.pbMagenta);
            this.grpInkLevel.Controls.Add(this.pbCyan);
            this.grpInkLevel.Controls.Add(this.pbBlack);
            this.grpInkLevel.Controls.Add(this.lblMagentaTitle);
            this.grpInkLevel.Controls.Add(this.lblYellowTitle);
            this.grpInkLevel.Controls.Add(this.lblCyanTitle);
            this.grpInkLevel.Controls.Add(this.lblBlackTitle);
            this.grpInkLevel.Font = null;
            this.grpInkLevel.Name = "grpInkLevel";
            this.grpInkLevel.TabStop = false;
            // 
            // pbYellow
            // 
            this.pbYellow.AccessibleDescription = null;
            this.pbYellow.AccessibleName = null;
            resources.ApplyResources(this.pbYellow, "pbYellow");
            this.pbYellow.BackgroundImage = null;
            this.pbYellow.BarColor = System.Drawing.Color.Yellow;
            this.pbYellow.Font = null;
            this.pbYellow.Name = "pbYellow";
            this.pbYellow.Orientation = QLSControls.ColoredProgressBar.OrientationType.VERTICAL;
            // 
            // pbMagenta
            // 
            this.pbMagenta.AccessibleDescription = null;
            this.pbMagenta.AccessibleName = null;
            resources.ApplyResources(this.pbMagenta, "pbMagenta");
            this.pbMagenta.BackgroundImage = null;
            this.pbMagenta.BarColor = System.Drawing.Color.Magenta;
            this.pbMagenta.Font = null;
            this.pbMagenta.Name = "pbMagenta";
            this.pbMagenta.Orientation = QLSControls.ColoredProgressBar.OrientationType.VERTICAL;
            // 
            // pbCyan
            // 
            this.pbCyan.AccessibleDescription = null;
            this.pbCyan.AccessibleName = null;
            resources.ApplyResources(this.pbCyan, "pbCyan");
            this.pbCyan.BackgroundImage = null;
            this.pbCyan.BarColor = System.Drawing.Color.Cyan;
            this.pbCyan.Font = null;
            this.pbCyan.Name = "pbCyan";
            this.pbCyan.Orientation = QLSControls.ColoredProgressBar.OrientationType.VERTICAL;
            // 
            // pbBlack
            // 
            this.pbBlack.AccessibleDescription = null;
            this.pbBlack.AccessibleName = null;
            resources.ApplyResources(this.pbBlack, "pbBlack");
            this.pbBlack.BackgroundImage = null;
            this.pbBlack.BarColor = System.Drawing.Color.Black;
            this.pbBlack.Font = null;
            this.pbBlack.Name = "pbBlack";
            this.pbBlack.Orientation = QLSControls.ColoredProgressBar.OrientationType.VERTICAL;
            // 
            // lblMagentaTitle
            // 
            this.lblMagentaTitle.AccessibleDescription = null;
            this.lblMagentaTitle.AccessibleName = null;
            resources.ApplyResources(this.lblMagentaTitle, "lblMagentaTitle");
            this.lblMagentaTitle.Font = null;
            this.lblMagentaTitle.Name = "lblMagentaTitle";
            // 
            // lblYellowTitle
            // 
            this.lblYellowTitle.AccessibleDescription = null;
            this.lblYellowTitle.AccessibleName = null;
            resources.ApplyResources(this.lblYellowTitle, "lblYellowTitle");
            this.lblYellowTitle.Font = null;
            this.lblYellowTitle.Name = "lblYellowTitle";
            // 
            // lblCyanTitle
            // 
            this.lblCyanTitle.AccessibleDescription = null;
            this.lblCyanTitle.AccessibleName = null;
            resources.ApplyResources(this.lblCyanTitle, "lblCyanTitle");
            this.lblCyanTitle.Font = null;
            this.lblCyanTitle.Name = "lblCyanTitle";
            // 
            // lblBlackTitle
            // 
            this.lblBlackTitle.AccessibleDescription = null;
            this.lblBlackTitle.AccessibleName = null;
            resources.ApplyResources(this.lblBlackTitle, "lblBlackTitle");
            this.lblBlackTitle.Font = null;
            this.lblBlackTitle.Name = "lblBlackTitle";
            // 
            // lblPrintSpeed
            // 
            this.lblPrintSpeed.AccessibleDescription = null;
            this.lblPrintSpeed.AccessibleName = null;
            resources.ApplyResources(this.lblPrintSpeed, "lblPrintSpeed");
            this.lblPrintSpeed.Font = null;
            this.lblPrintSpeed.Name = "lblPrintSpeed";
            // 
            // lblTotalLabelsPrinted
            // 
            this.lblTotalLabelsPrinted.AccessibleDescription = null;
            this.lblTotalLabelsPrinted.AccessibleName = null;
            resources.ApplyResources(this.lblTotalLabelsPrinted, "lblTotalLabelsPrinted");
            this.lblTotalLabelsPrinted.Font = null;
            this.lblTotalLabelsPrinted.Name = "lblTotalLabelsPrinted";
            // 
            // lblPrintSpeedTitle
            // 
            this.lblPrintSpeedTitle.AccessibleDescription = null;
            this.lblPrintSpeedTitle.AccessibleName = null;
            resources.ApplyResources(this.lblPrintSpeedTitle, "lblPrintSpeedTitle");
            this.lblPrintSpeedTitle.Font = null;
            this.lblPrintSpeedTitle.Name = "lblPrintSpeedTitle";
            // 
            // lblTotalLabelsPrintedTitle
            // 
            this.lblTotalLabelsPrintedTitle.AccessibleDescription = null;
            this.lblTotalLabelsPrintedTitle.AccessibleName = null;
            resources.ApplyResources(this.lblTotalLabelsPrintedTitle, "lblTotalLabelsPrintedTitle");
            this.lblTotalLabelsPrintedTitle.Font = null;
            this.lblTotalLabelsPrintedTitle.Name = "lblTotalLabelsPrintedTitle";
            // 
            // grpMaintenanceCartLevel
            // 
            this.grpMaintenanceCartLevel.AccessibleDescription = null;
            this.grpMaintenanceCartLevel.AccessibleName = null;
            resources.ApplyResources(this.grpMaintenanceCartLevel, "grpMaintenanceCartLevel");
            this.grpMaintenanceCartLevel.BackgroundImage = null;
            this.grpMaintenanceCartLevel.Controls.Add(this.pgMaintenanceCartLevel);
            this.grpMaintenanceCartLevel.Controls.Add(this.lblMaintenanceFull);
            this.grpMaintenanceCartLevel.Controls.Add(this.lblMaintenanceEmpty);
            this.grpMaintenanceCartLevel.Font = null;
            this.grpMaintenanceCartLevel.Name = "grpMaintenanceCartLevel";
            this.grpMaintenanceCartLevel.TabStop = false;
            // 
            // pgMaintenanceCartLevel
            // 
            this.pgMaintenanceCartLevel.AccessibleDescription = null;
            this.pgMaintenanceCartLevel.AccessibleName = null;
            resources.ApplyResources(this.pgMaintenanceCartLevel, "pgMaintenanceCartLevel");
            this.pgMaintenanceCartLevel.BackgroundImage = null;
            this.pgMaintenanceCartLevel.BarColor = System.Drawing.Color.BlueViolet;
            this.pgMaintenanceCartLevel.Font = null;
            this.pgMaintenanceCartLevel.Name = "pgMaintenanceCartLevel";
            // 
            // lblMaintenanceFull
            // 
            this.lblMaintenanceFull.AccessibleDescription = null;
            this.lblMaintenanceFull.AccessibleName = null;
            resources.ApplyResources(this.lblMaintenanceFull, "lblMaintenanceFull");
            this.lblMaintenanceFull.Font = null;
            this.lblMaintenanceFull.Name = "lblMaintenanceFull";
            // 
            // lblMaintenanceEmpty
            // 
            this.lblMaintenanceEmpty.AccessibleDescription = null;
            this.lblMaintenanceEmpty.AccessibleName = null;
            resources.ApplyResources(this.lblMaintenanceEmpty, "lblMaintenanceEmpty");
            this.lblMaintenanceEmpty.Font = null;
            this.lblMaintenanceEmpty.Name = "lblMaintenanceEmpty";
            // 
            // grpPrintJobStats
            // 
            this.grpPrintJobStats.AccessibleDescription = null;
            this.grpPrintJobStats.AccessibleName = null;
            resources.ApplyResources(this.grpPrintJobStats, "grpPrintJobStats");
            this.grpPrintJobStats.BackgroundImage = null;
            this.grpPrintJobStats.Controls.Add(this.lblTotalLabelsPrintedTitle);
            this.grpPrintJobStats.Controls.Add(this.lblPrintSpeedTitle);
            this.grpPrintJobStats.Controls.Add(this.btnCancelJob);
            this.grpPrintJobStats.Controls.Add(this.lblTotalLabelsPrinted);
            this.grpPrintJobStats.Controls.Add(this.lblPrintSpeed);
            this.grpPrintJobStats.Font = null;
            this.grpPrintJobStats.Name = "grpPrintJobStats";
            this.grpPrintJobStats.TabStop = false;
            // 
            // picLogo
            // 
            this.picLogo.AccessibleDescription = null;
            this.picLogo.AccessibleName = null;
            resources.ApplyResources(this.picLogo, "picLogo");
            this.picLogo.BackgroundImage = null;
            this.picLogo.Font = null;
            this.picLogo.ImageLocation = null;
            this.picLogo.Name = "picLogo";
            this.picLogo.TabStop = false;
            // 
            // menuStrip1
            // 
            this.menuStrip1.AccessibleDescription = null;
            this.menuStrip1.AccessibleName = null;
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.menuStrip1.BackgroundImage = null;
            this.menuStrip1.Font = null;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cleaningToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // cleaningToolStripMenuItem
            // 
            this.cleaningToolStripMenuItem.AccessibleDescription = null;
            this.cleaningToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.cleaningToolStripMenuItem, "cleaningToolStripMenuItem");
            this.cleaningToolStripMenuItem.BackgroundImage = null;
            this.cleaningToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lightToolStripMenuItem,
            this.mediumToolStripMenuItem,
            this.heavyToolStripMenuItem});
            this.cleaningToolStripMenuItem.Name = "cleaningToolStripMenuItem";
            this.cleaningToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // lightToolStripMenuItem
            // 
            this.lightToolStripMenuItem.AccessibleDescription = null;
            this.lightToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.lightToolStripMenuItem, "lightToolStripMenuItem");
            this.lightToolStripMenuItem.BackgroundImage = null;
            this.lightToolStripMenuItem.Name = "lightToolStripMenuItem";
            this.lightToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.lightToolStripMenuItem.Click += new System.EventHandler(this.lightToolStripMenuItem_Click);
            // 
            // mediumToolStripMenuItem
            // 
            this.mediumToolStripMenuItem.AccessibleDescription = null;
            this.mediumToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.mediumToolStripMenuItem, "mediumToolStripMenuItem");
            this.mediumToolStripMenuItem.BackgroundImage = null;
            this.mediumToolStripMenuItem.Name = "mediumToolStripMenuItem";
            this.mediumToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.mediumToolStripMenuItem.Click += new System.EventHandler(this.mediumToolStripMenuItem_Click);
            // 
            // heavyToolStripMenuItem
            // 
            this.heavyToolStripMenuItem.AccessibleDescription = null;
            this.heavyToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.heavyToolStripMenuItem, "heavyToolStripMenuItem");
            this.heavyToolStripMenuItem.BackgroundImage = null;
            this.heavyToolStripMenuItem.Name = "heavyToolStripMenuItem";
            this.heavyToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.heavyToolStripMenuItem.Click += new System.EventHandler(this.heavyToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.AccessibleDescription = null;
            this.helpToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.BackgroundImage = null;
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentsToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // contentsToolStripMenuItem
            // 
            this.contentsToolStripMenuItem.AccessibleDescription = null;
            this.contentsToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.contentsToolStripMenuItem, "contentsToolStripMenuItem");
            this.contentsToolStripMenuItem.BackgroundImage = null;
            this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
            this.contentsToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.contentsToolStripMenuItem.Click += new System.EventHandler(this.contentsToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.AccessibleDescription = null;
            this.aboutToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.BackgroundImage = null;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.AccessibleDescription = null;
            this.exitToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.BackgroundImage = null;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // StatusMonitorForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.grpPrintJobStats);
            this.Controls.Add(this.grpMaintenanceCartLevel);
            this.Controls.Add(this.grpInkLevel);
            this.Controls.Add(this.grpPrintStatus);
            this.Controls.Add(this.menuStrip1);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "StatusMonitorForm";
            this.Load += new System.EventHandler(this.StatusMonitorForm_Load);
            this.FormClosing += new FormClosingEventHandler(this.OnClose);
            this.grpPrintStatus.ResumeLayout(false);
            this.grpInkLevel.ResumeLayout(false);
            this.grpMaintenanceCartLevel.ResumeLayout(false);
            this.grpMaintenanceCartLevel.PerformLayout();
            this.grpPrintJobStats.ResumeLayout(false);
            this.grpPrintJobStats.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
