using System;
using System.ComponentModel;
using System.Windows.Forms;
using QlsCftWrapperInterface;

namespace TalvoZo
{
    public partial class Mainform : Form
    {
        /// <summary>
        /// Set while a page is being refreshed, so a second refresh cannot start inside it.
        /// </summary>
        private bool g_bStopDuplicateRefreshes = false;

        public Mainform()
        {
            InitializeComponent();
        }

        #region Background work
        /// <summary>
        /// Prepares the progress window for an operation; timerLaunchProgress shows it, at once
        /// for DELAY.NONE or after a second for DELAY.NORMAL, so short operations do not flash it.
        /// </summary>
        /// <param name="bCleaning">True for cleaning cycles, which take minutes: the progress window
        /// then stays on top of other windows.</param>
        private void BeginBackgroundWork(string sTitle, string sMessage, bool bCleaning, DELAY eDelay)
        {
            BackgroundWorkerFunctions.frmOperationInProgress = new OperationInProgress(sTitle, sMessage);
            BackgroundWorkerFunctions.frmOperationInProgress.Owner = this;
            BackgroundWorkerFunctions.frmOperationInProgress.TopMost = bCleaning;
            timerLaunchProgress.Interval = (eDelay == DELAY.NONE) ? 1 : 1000;
            timerLaunchProgress.Enabled = true;
        }

        /// <summary>
        /// Closes the progress window and gives back the controls its timer locked.
        /// </summary>
        private void EndBackgroundWork()
        {
            timerLaunchProgress.Enabled = false;
            if (BackgroundWorkerFunctions.frmOperationInProgress != null && !BackgroundWorkerFunctions.frmOperationInProgress.IsDisposed)
            {
                BackgroundWorkerFunctions.frmOperationInProgress.Close();
            }
            tabControl.Enabled = true;
            btnLaunchStatusMonitor.Enabled = true;
            btnRefresh.Enabled = true;
        }

        /// <summary>
        /// Waits for a cleaning cycle to end: the printer is back in standby, reports an error, or
        /// stops answering.
        /// </summary>
        private void WaitForClean()
        {
            do
            {
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_NonBlockingSleep), 1000);
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetPrinterStatus), null);
            } while (GlobalData.iBackgroundWorkResult == 0 &&
                     QlsCftWrapper.IsStandbyState(GlobalData.structPrinterStatus.dwMainStatus) != 1 &&
                     QlsCftWrapper.IsErrorState(GlobalData.structPrinterStatus.dwMainStatus) != 1 &&
                     QlsCftWrapper.IsFatalErrorState(GlobalData.structPrinterStatus.dwMainStatus) != 1);
        }

        /// <summary>
        /// The printer's clock as a DateTime; an unset clock gives DateTime.MinValue.
        /// </summary>
        private DateTime ConvertClockToDateTime(QLSCFT_CLOCK structClock)
        {
            if (structClock.wYear == 0)
            {
                return DateTime.MinValue;
            }
            return new DateTime(structClock.wYear, structClock.wMonth, structClock.wDay, structClock.wHour, structClock.wMinute, structClock.wSecond);
        }
        #endregion

        #region Pages
        /// <summary>
        /// Reads the serial number and firmware version into the printer information page.
        /// </summary>
        private void RefreshPrinterInformationTab()
        {
            if (UtilitiesWideSharedMethods.Session.eConnectionType == UtilitiesWideSharedMethods.CONNECTIONTYPE.OFFLINE)
            {
                return;
            }
            BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_RETRIEVINGDATA, false, DELAY.NORMAL);
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyQueryable), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetSerialNumber), null);

                if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_SERIAL, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                {
                    lblSerial.Text = GlobalData.sSerialNumber;
                }

                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetFirmwareVersion), null);

                if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_FIRMWARE, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                {
                    lblFirmwareVersion.Text = GlobalData.sFirmwareVersion;
                }
            }

            EndBackgroundWork();
        }

        /// <summary>
        /// Runs the Refresh method of the page on show.
        /// </summary>
        /// <param name="bTabChanged">True when the page was just chosen: the printer information,
        /// read at start, is then not read again; the Refresh button reads it.</param>
        private void RefreshCurrentPage(bool bTabChanged)
        {
            g_bStopDuplicateRefreshes = true;
            if (tabControl.SelectedTab == tabPrinterInformation && !bTabChanged)
                RefreshPrinterInformationTab();
            else if (tabControl.SelectedTab == tabCleaning)
                RefreshCleaningTab();
            else if (tabControl.SelectedTab == tabTestPrint)
                RefreshTestPrintHeadsTab();
            else if (tabControl.SelectedTab == tabSystemLogs)
                RefreshSystemLogsTab();
            else if (tabControl.SelectedTab == tabPartsReplacement)
                RefreshPartsReplacementTab();
            else if (tabControl.SelectedTab == tabAdvanced && pnlAdvanced.Visible)
                RefreshAdvancedTab();
            g_bStopDuplicateRefreshes = false;
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (g_bStopDuplicateRefreshes == false)
                RefreshCurrentPage(true);
        }
        #endregion

        #region Advanced settings
        private void btnSetSerial_Click(object sender, EventArgs e)
        {
            RunSet(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_SetSerialNumber), txtSetSerial.Text.Trim());
        }

        private void btnClearTransportCount_Click(object sender, EventArgs e)
        {
            RunSet(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_ClearTransportCount), null);
        }

        private void btnSetHighSuction_Click(object sender, EventArgs e)
        {
            RunSet(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_SetHighSuctionMode), cmbHighSuction.SelectedIndex);
        }

        /// <summary>
        /// The entries are off (mode 0), after each job (mode 2) and after a number of pages
        /// (mode 1), as RefreshAdvancedTab reads them.
        /// </summary>
        private void btnSetAutoClean_Click(object sender, EventArgs e)
        {
            int[] iModes = { 0, 2, 1 };
            RunSet(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_SetAutoClean),
                   new Tuple<int, ushort>(iModes[Math.Max(0, cmbAutoClean.SelectedIndex)], (ushort)udAutoCleanPages.Value));
        }

        /// <summary>
        /// Sends one setting, the way the other set operations do: standby check, then the worker.
        /// </summary>
        private void RunSet(DoWorkEventHandler hSetFunction, object oArg)
        {
            BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_SENDINGDATA, false, DELAY.NORMAL);
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyStandbyMode), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                BackgroundWorkerFunctions.CreateAndRunWorker(hSetFunction, oArg);

                SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_SET, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true);
            }

            EndBackgroundWork();
        }

        private void btnGetHighSuction_Click(object sender, EventArgs e)
        {
            if (RunGet(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetHighSuctionMode), Strings.STR_ERROR_HIGHSUCTION_GET))
            {
                cmbHighSuction.SelectedIndex = (0 == GlobalData.iHighSuctionMode) ? 0 : 1;
            }
            EndBackgroundWork();
        }

        private void btnGetAutoClean_Click(object sender, EventArgs e)
        {
            if (RunGet(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetAutoClean), Strings.STR_ERROR_AUTOCLEAN))
            {
                cmbAutoClean.SelectedIndex = (0 == GlobalData.iAutoCleanMode) ? 0 : (2 == GlobalData.iAutoCleanMode) ? 1 : 2;
                udAutoCleanPages.Value = GlobalData.usAutoCleanPageCount;
            }
            EndBackgroundWork();
        }

        /// <summary>
        /// Reads one setting, the way the other reads do; true when it was read. The caller ends
        /// the background work.
        /// </summary>
        private bool RunGet(DoWorkEventHandler hGetFunction, string sErrorMessage)
        {
            BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_RETRIEVINGDATA, false, DELAY.NORMAL);
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyQueryable), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                BackgroundWorkerFunctions.CreateAndRunWorker(hGetFunction, null);

                return SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, sErrorMessage, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true);
            }
            return false;
        }

        /// <summary>
        /// The page count is used only by the third auto clean entry.
        /// </summary>
        private void cmbAutoClean_SelectedIndexChanged(object sender, EventArgs e)
        {
            udAutoCleanPages.Enabled = (cmbAutoClean.SelectedIndex == 2);
        }
        #endregion

        private void btnLaunchStatusMonitor_Click(object sender, EventArgs e)
        {
            SharedFunctions.LaunchStatusMonitor(this);
        }
    }
}
