/*
 * Drives the maintenance tabs of the main form, where each button runs one or more printer
 * operations as background workers and copies their results into the form's controls. Almost every
 * handler follows the same pattern: BeginBackgroundWork, a verify worker that checks the printer
 * can take the request, the real worker, and then EndBackgroundWork. Workers get their input as
 * the second argument of CreateAndRunWorker and report through shared GlobalData fields:
 * iBackgroundWorkResult holds the status and typed fields hold the fetched data. Because each
 * result is read on the line right after CreateAndRunWorker, the code relies on that call having
 * finished the worker before it returns. The Refresh methods prepare a tab: offline they disable
 * its printer buttons, and some of them query the printer when online.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.ComponentModel;
using System.IO;

namespace TalvoZo
{
    public partial class Mainform : Form
    {


#region "TOF Sensor Positions Fields and Functions"
        /// <summary>
        /// Reads the two sensor positions from the printer into the up-down controls. The read only
        /// runs when the status check passes, and the controls are only updated when the read also
        /// passes, so a failure leaves the previous values shown.
        /// </summary>
        private void btnGetSensorPositions_Click(object sender, EventArgs e)
        {
            // One progress session covers both workers, so the two CheckSuccess calls share
            // timerLaunchProgress and are given the same EndBackgroundWork delegate.
            BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_RETRIEVINGDATA, false, DELAY.NORMAL);
            // Read-only operations are gated by bw_VerifyQueryable, while writes, prints and moves
            // use bw_VerifyStandbyMode instead.
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyQueryable), null);

            // The status is taken from GlobalData.iBackgroundWorkResult, which the verify worker
            // has just set; the last argument is false here but true for the data read below.
            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                // This worker fills GlobalData.structTOFSensor, and it must run before that struct
                // is read below.
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetSensorValues), null);

                if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_BASELINE, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                {
                    // The raw values are assigned without scaling, unlike the cut and stop
                    // positions, which are stored in tenths.
                    udGapPosition.Value = GlobalData.structTOFSensor.dwGap;
                    udReflectivePosition.Value = GlobalData.structTOFSensor.dwReflective;
                }
            }

            EndBackgroundWork();

        }

#endregion

#region "Cut Stop Positions Fields and Functions"
        /// <summary>
        /// Reads the cut and stop positions and shows them in the up-down controls in display
        /// units. The printer stores them as integers in tenths, so this handler divides by ten and
        /// btnSetCutStopPosition_Click multiplies by ten.
        /// </summary>
        private void btnGetCutStopPosition_Click(object sender, EventArgs e)
        {
            BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_RETRIEVINGDATA, false, DELAY.NORMAL);
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyQueryable), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetCutStopPosition), null);

                if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_CUTSTOP, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                {
                    // The decimal cast keeps the fraction: a stored iCutPos of 125 becomes 125 /
                    // 10.0 = 12.5 in the control.
                    udCutPosition.Value = GlobalData.structCutStopPosition.iCutPos / (decimal)10.0;
                    udStopPosition.Value = GlobalData.structCutStopPosition.iStopPos / (decimal)10.0;
                }
            }

            EndBackgroundWork();
        }

        /// <summary>
        /// Writes the cut and stop positions shown in the form back to the printer, converting them
        /// to tenths as integers. The values are read from the controls before any worker runs, so
        /// they are fixed at the moment of the click.
        /// </summary>
        private void btnSetCutStopPosition_Click(object sender, EventArgs e)
        {
            BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_SENDINGDATA, false, DELAY.NORMAL);
            QlsCftWrapperInterface.QLSCFT_CUTSTOP cutstop = new QlsCftWrapperInterface.QLSCFT_CUTSTOP();

            // The cast truncates toward zero, so 12.5 becomes 125 while 12.34 becomes 123.4 and is
            // stored as 123; the inverse of the division in btnGetCutStopPosition_Click.
            cutstop.iCutPos = (int)(udCutPosition.Value * 10);
            cutstop.iStopPos = (int)(udStopPosition.Value * 10);

            // A write needs the standby check rather than the plain queryable check used by the
            // read handler.
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyStandbyMode), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                // The filled QLSCFT_CUTSTOP struct is passed as the worker argument.
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_SetCutStopPosition), cutstop);

                // The return value is not used because nothing follows the write besides
                // EndBackgroundWork.
                SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_SET, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true);
            }

            EndBackgroundWork();
        }
#endregion

#region "Maintenance Cleaning Fields and Functions"

        /// <summary>
        /// When the session is offline, disables the cleaning and move buttons. Controls are only
        /// disabled here; this method never enables them.
        /// </summary>
        private void RefreshCleaningTab()
        {
            // Session.eConnectionType is shared session state, so each Refresh method reads the
            // same connection mode.
            if (UtilitiesWideSharedMethods.Session.eConnectionType == UtilitiesWideSharedMethods.CONNECTIONTYPE.OFFLINE)
            {
                btnLightCleaning.Enabled = false;
                btnMediumCleaning.Enabled = false;
                btnHeavyCleaning.Enabled = false;
                btnPrepareToMove.Enabled = false;
                btnPrimePrintheads.Enabled = false;
            }
        }





        /// <summary>
        /// Runs a light cleaning: a check that cleaning is allowed, the start command, then
        /// WaitForClean. The medium, heavy and prime handlers follow the same steps and differ only
        /// in the start worker and the progress message.
        /// </summary>
        private void btnLightCleaning_Click(object sender, EventArgs e)
        {
            // Cleaning passes true and DELAY.NONE, where the data handlers pass false and
            // DELAY.NORMAL.
            BeginBackgroundWork(Strings.STR_CLEANING, Strings.STR_CLEANING_LIGHT, true, DELAY.NONE);
            // Cleaning is gated by bw_VerifyOKToClean rather than the standby or queryable checks.
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyOKToClean), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_StartLightCleaning), null);

                if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_CLEANING, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                {
                    // WaitForClean is only reached when the start command reported success, so a
                    // failed start never waits.
                    WaitForClean();
                }
            }

            EndBackgroundWork();
        }

        /// <summary>
        /// Same steps as btnLightCleaning_Click, with bw_StartMediumCleaning as the start worker
        /// and the medium message shown.
        /// </summary>
        private void btnMediumCleaning_Click(object sender, EventArgs e)
        {
            BeginBackgroundWork(Strings.STR_CLEANING, Strings.STR_CLEANING_MEDIUM, true, DELAY.NONE);
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyOKToClean), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_StartMediumCleaning), null);

                if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_CLEANING, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                {
                    WaitForClean();
                }
            }

            EndBackgroundWork();
        }

        /// <summary>
        /// Same steps as btnLightCleaning_Click, with bw_StartHeavyCleaning as the start worker and
        /// the heavy message shown.
        /// </summary>
        private void btnHeavyCleaning_Click(object sender, EventArgs e)
        {
            BeginBackgroundWork(Strings.STR_CLEANING, Strings.STR_CLEANING_HEAVY, true, DELAY.NONE);
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyOKToClean), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_StartHeavyCleaning), null);

                if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_CLEANING, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                {
                    WaitForClean();
                }
            }

            EndBackgroundWork();
        }

        /// <summary>
        /// Sends the move command and waits as a cleaning does. It reuses the cleaning title, error
        /// message and WaitForClean, but gates the command with the standby check instead of the
        /// cleaning check.
        /// </summary>
        private void btnPrepareToMove_Click(object sender, EventArgs e)
        {
            BeginBackgroundWork(Strings.STR_CLEANING, Strings.STR_CLEANING_MOVE, true, DELAY.NONE);
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyStandbyMode), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_MoveThePrinter), null);

                if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_CLEANING, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                {
                    WaitForClean();
                }
            }

            EndBackgroundWork();
        }

        /// <summary>
        /// Opens the parts replacement dialog in the mode given by argument 1, but only for a
        /// printer that is not remote. This handler starts no background work and makes no status
        /// check.
        /// </summary>
        private void btnPrepareToShip_Click(object sender, EventArgs e)
        {
            // IsThisARemotePrinter is looked up by printer name; only a return value of exactly 1
            // blocks the dialog, and any other value lets it open.
            if (1 == QlsCftWrapperInterface.QlsCftWrapper.IsThisARemotePrinter(UtilitiesWideSharedMethods.Session.printer.Name))
            {
                System.Windows.Forms.MessageBox.Show(this, Strings.STR_REMOTE_CALL_NOT_SUPPORTED, "QL-111 Maintenance Utility", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
            else
            {
                // ShowDialog is modal, so this handler returns only after the dialog closes.
                PartsReplacement frmPrepareToShip = new PartsReplacement(1);
                frmPrepareToShip.ShowDialog();
            }
        }

#endregion

#region "Test Print Heads Fields and Functions"
        /// <summary>
        /// When offline, disables the nozzle check button; the settings print button is left as it
        /// is.
        /// </summary>
        private void RefreshTestPrintHeadsTab()
        {
            if (UtilitiesWideSharedMethods.Session.eConnectionType == UtilitiesWideSharedMethods.CONNECTIONTYPE.OFFLINE)
            {
                btnPrintNozzleCheckPattern.Enabled = false;
            }
        }

        /// <summary>
        /// Prints a nozzle check pattern after the standby check, then waits for the print job. The
        /// sleep and wait workers run after the print result is checked, in the same progress
        /// session.
        /// </summary>
        private void btnPrintNozzleCheckPattern_Click(object sender, EventArgs e)
        {
            BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_PRINTINGPATTERN, false, DELAY.NORMAL);
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyStandbyMode), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                // The integer 1 is the worker argument, where btnPrintPrinterSettings_Click passes
                // a settings struct instead.
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_PrintNozzleCheckPattern), 1);

                SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_PRINTPATTERN, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true);

                // bw_NonBlockingSleep is given 10000 and runs before bw_WaitForPrintJobToComplete,
                // so the job wait only starts after that sleep has finished.
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_NonBlockingSleep), 10000);
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_WaitForPrintJobToComplete), null);
            }

            EndBackgroundWork();
        }

        /// <summary>
        /// Prints the printer settings text as one copy, after the standby check. It uses the same
        /// text that btnSavePrinterSettings_Click writes to a file, so the printout and the saved
        /// file match.
        /// </summary>
        private void btnPrintPrinterSettings_Click(object sender, EventArgs e)
        {
            BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_PRINTINGPATTERN, false, DELAY.NORMAL);
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyStandbyMode), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                // The struct is built only after the standby check passes, so
                // CreatePrintSettingsString is not called for a printer that failed it.
                PRINT_QLS_SETTINGS stwSettings = new PRINT_QLS_SETTINGS();
                stwSettings.sSettings = this.CreatePrintSettingsString();
                stwSettings.iCopies = 1;

                // A failed send is reported, and there is then no job to wait for.
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_PrintQLSSettings), stwSettings);
                if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_PRINTPATTERN, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
                {
                    BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_NonBlockingSleep), 10000);
                    BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_WaitForPrintJobToComplete), null);
                }
            }

            EndBackgroundWork();
        }

#endregion

#region "Standard Adjustments"


        /// <summary>
        /// Opens the adjustments dialog in HEADADJUSTNORMAL mode as a modal dialog; no printer
        /// status is checked here.
        /// </summary>
        private void btnStandardRegistration_Click(object sender, EventArgs e)
        {
            AdjustmentsForm adjForm = new AdjustmentsForm(AdjustmentsForm.ADJUSTMENTTYPE.HEADADJUSTNORMAL);
            adjForm.ShowDialog();
        }
#endregion

#region "System Logs Fields and Functions"

        /// <summary>
        /// Offline it disables the log and settings buttons; online it loads the error history at
        /// once, so opening this tab queries the printer.
        /// </summary>
        private void RefreshSystemLogsTab()
        {
            if (UtilitiesWideSharedMethods.Session.eConnectionType == UtilitiesWideSharedMethods.CONNECTIONTYPE.OFFLINE)
            {
                btnSaveErrorHistory.Enabled = false;
                btnSaveManufacturerLogs.Enabled = false;
                btnSavePrinterSettings.Enabled = false;
                btnMail.Enabled = false;
            }
            else
            {
                // GetErrorHistory runs its own BeginBackgroundWork and EndBackgroundWork, so the
                // caller does not wrap it.
                this.GetErrorHistory();
            }
        }

        /// <summary>
        /// Fetches the serial number for the default file name, asks the user where to save, then
        /// runs the log download into that file. The background work ends before the save dialog
        /// opens and begins again only if the user confirms, so cancelling leaves no work running.
        /// </summary>
        private void btnSaveManufacturerLogs_Click(object sender, EventArgs e)
        {
            // Get the Serial Number for the file name
            BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_RETRIEVINGDATA, false, DELAY.NORMAL);
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyQueryable), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetSerialNumber), null);

                if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_SERIAL, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                {
                    lblSerial.Text = GlobalData.sSerialNumber;
                }

                // SaveFileDialog
                this.EndBackgroundWork();
                // The date parts are zero-padded with D4 and D2 into an eight-digit year, month
                // and day stamp, so month 3 becomes 03; the serial comes from
                // GlobalData.sSerialNumber.
                saveFileDialog1.FileName = "FenmeNo QL-111 - " + GlobalData.sSerialNumber + " - " + DateTime.Now.Year.ToString("D4") +
                    DateTime.Now.Month.ToString("D2") + DateTime.Now.Day.ToString("D2") + " - System Logs.bin";
                saveFileDialog1.DefaultExt = "bin";
                saveFileDialog1.Filter = "Binary files (*.bin)|*.bin";
                // Cancel or closing the dialog skips the second session entirely.
                if (DialogResult.OK == saveFileDialog1.ShowDialog())
                {
                    BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_RETRIEVINGDATA, false, DELAY.NORMAL);
                    BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyQueryable), null);

                    if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
                    {
                        // The chosen path is passed as the worker argument, and the worker writes
                        // the file.
                        BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_SaveManufacturerLogs), saveFileDialog1.FileName);

                        // The background work ends first; the stored result of the save then
                        // decides whether the success message is shown.
                        this.EndBackgroundWork();

                        if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_LOGS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                        {
                            MessageBoxEx.Show(Strings.STR_SUCCESS);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Downloads the error history with its descriptions and fills lstErrorHistory with one row
        /// per description line, ordinary and fatal entries mixed together, then sorts the rows by
        /// the time column. It is public and also runs whenever RefreshSystemLogsTab is called
        /// online.
        /// </summary>
        public void GetErrorHistory()
        {
            BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_RETRIEVINGDATA, false, DELAY.NORMAL);
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyQueryable), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetErrorHistory), null);

                if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_HISTORY, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                {
                    ListViewItem lvi;
                    // The list is cleared only after the download succeeds, so a failed read
                    // leaves the earlier rows in place.
                    lstErrorHistory.Items.Clear();

                    // Codes and descriptions arrive in two parallel collections indexed the same
                    // way; the loop stops at the shorter one, so 10 codes with 8 descriptions give
                    // at most 8 entries.
                    int iNumberOfDescriptions = GlobalData.structErrorHistoryDescriptions.listErrors.Count();
                    int iNumberOfErrors = GlobalData.structErrorHistory.edError.Count();


                    // Descriptions may hold several lines separated by \n, and each line becomes
                    // its own row.
                    string[] stringSeparator = new string[] { "\n" };
                    int i;

                    // Entries are read in order until the first zero code; any entries after it
                    // are not shown even if they are nonzero.
                    for (i = 0; i < iNumberOfErrors && i < iNumberOfDescriptions; i++)
                    {
                        // Break out of the loop if we've left the useful data.
                        if (0 == GlobalData.structErrorHistory.edError[i].wErrCode)
                        {
                            break;
                        }

                        string stringToProcess = GlobalData.structErrorHistoryDescriptions.listErrors.ElementAt(i);
                        // StringSplitOptions.None keeps empty parts, so a description ending in \n
                        // also adds a row with an empty description.
                        string[] sDescriptions = stringToProcess.Split(stringSeparator, StringSplitOptions.None);

                        foreach (string sDescription in sDescriptions)
                        {
                            // X4 formats the code as four uppercase hex digits, so a code of 26
                            // shows as 001A.
                            lvi = new ListViewItem(GlobalData.structErrorHistory.edError[i].wErrCode.ToString("X4"));
                            // Column 1 holds the entry's clock converted to text; this is the
                            // column the sort below uses.
                            lvi.SubItems.Add(this.ConvertClockToDateTime(GlobalData.structErrorHistory.edError[i].clk).ToString());
                            lvi.SubItems.Add(sDescription);
                            // Ordinary entries use image 2 and fatal ones image 3, so the two
                            // kinds stay distinguishable once they are sorted together.
                            lvi.ImageIndex = 2;
                            lstErrorHistory.Items.Add(lvi);
                        }
                    }

                    // The fatal list is read with the same rules as the ordinary list, the
                    // shorter-count limit and the stop at the first zero code, reusing the
                    // counters and index.
                    iNumberOfDescriptions = GlobalData.structErrorHistoryDescriptions.listFatalErrors.Count();
                    iNumberOfErrors = GlobalData.structErrorHistory.edFatal.Count();
                    {
                        for (i = 0; i < iNumberOfErrors && i < iNumberOfDescriptions; i++)
                        {
                            // Break out of the loop if we've left the useful data.
                            if (0 == GlobalData.structErrorHistory.edFatal[i].wErrCode)
                            {
                                break;
                            }

                            string stringToProcess = GlobalData.structErrorHistoryDescriptions.listFatalErrors.ElementAt(i);
                            string[] sDescriptions = stringToProcess.Split(stringSeparator, StringSplitOptions.None);

                            foreach (string sDescription in sDescriptions)
                            {
                                lvi = new ListViewItem(GlobalData.structErrorHistory.edFatal[i].wErrCode.ToString("X4"));
                                lvi.SubItems.Add(this.ConvertClockToDateTime(GlobalData.structErrorHistory.edFatal[i].clk).ToString());
                                lvi.SubItems.Add(sDescription);
                                lvi.ImageIndex = 3;
                                lstErrorHistory.Items.Add(lvi);
                            }
                        }

                        // Don't forget to sort!
                        lstErrorHistory.Sorting = SortOrder.Ascending;
                        // The comparer is given column 1 and Descending, and Sort then orders all
                        // rows, ordinary and fatal, by the time text.
                        lstErrorHistory.ListViewItemSorter = new ListViewItemComparer(1, SortOrder.Descending);
                        lstErrorHistory.Sort();
                    }
                }
            }

            EndBackgroundWork();
        }

#endregion

#region "Parts Replacement Request"
        /// <summary>
        /// Nothing needs to be prepared on this tab, so the method has no body.
        /// </summary>
        private void RefreshPartsReplacementTab()
        {
        }
#endregion

#region "Advanced Fields and Functions"
        /// <summary>
        /// Offline it disables every printer control on the advanced panel. Online it runs, in one
        /// progress session, the sleep timer, serial number, high suction and auto clean reads,
        /// each filling its own controls.
        /// </summary>
        private void RefreshAdvancedTab()
        {
            // Only the offline branch changes Enabled on these controls; the online branch changes
            // it just for udAutoCleanPages.
            if (UtilitiesWideSharedMethods.Session.eConnectionType == UtilitiesWideSharedMethods.CONNECTIONTYPE.OFFLINE)
            {
                btnSetSleepTimer.Enabled = false;
                btnGetSleepTimer.Enabled = false;
                btnSetSerial.Enabled = false;
                btnPrimePrintheads.Enabled = false;
                btnClearTransportCount.Enabled = false;
                btnGetHighSuction.Enabled = false;
                btnSetHighSuction.Enabled = false;
                cmbHighSuction.Enabled = false;
                cmbAutoClean.Enabled = false;
                udAutoCleanPages.Enabled = false;
                btnGetAutoClean.Enabled = false;
                btnSetAutoClean.Enabled = false;
            }
            else
            {
                // The status check is the only gate: once it passes, all four reads run even if an
                // earlier one fails, and each failure is checked and passed to CheckSuccess on its
                // own.
                BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_RETRIEVINGDATA, false, DELAY.NORMAL);
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyQueryable), null);

                if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
                {
                    // Fills GlobalData.structSleepTimer, the same struct btnGetSleepTimer_Click
                    // reads.
                    BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetSleepTimers), null);

                    if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_SLEEP, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                    {
                        udSleepTimer.Value = GlobalData.structSleepTimer.dwSleepTime;
                        udDeepTimer.Value = GlobalData.structSleepTimer.dwDeepTime;
                    }

                    // The serial goes into the editable text box here, while the save handlers put
                    // it into lblSerial.
                    BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetSerialNumber), null);

                    if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_SERIAL, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                    {
                        txtSetSerial.Text = GlobalData.sSerialNumber;
                    }

                    BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetHighSuctionMode), null);

                    if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_HIGHSUCTION_GET, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                    {
                        // Any nonzero mode selects item 1, so both 1 and 5 show as the second
                        // choice.
                        if (0 == GlobalData.iHighSuctionMode)
                        {
                            cmbHighSuction.SelectedIndex = 0;
                        }
                        else
                        {
                            cmbHighSuction.SelectedIndex = 1;
                        }
                    }

                    BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetAutoClean), null);

                    if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_AUTOCLEAN, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                    {
                        // Mode 0 maps to item 0 and mode 2 to item 1, and every other value, such
                        // as 1 or 3, maps to item 2; the page count box is enabled and filled only
                        // in that last case.
                        if (0 == GlobalData.iAutoCleanMode)
                        {
                            cmbAutoClean.SelectedIndex = 0;
                            udAutoCleanPages.Enabled = false;
                        }
                        else if (2 == GlobalData.iAutoCleanMode)
                        {
                            cmbAutoClean.SelectedIndex = 1;
                            udAutoCleanPages.Enabled = false;
                        }
                        else
                        {
                            cmbAutoClean.SelectedIndex = 2;
                            udAutoCleanPages.Enabled = true;
                            udAutoCleanPages.Value = GlobalData.usAutoCleanPageCount;
                        }
                    }
                }

                EndBackgroundWork();
            }
        }
#endregion

#region "Event Handlers"
        /// <summary>
        /// Checks each edit of the password box against a fixed string; on a match it clears the
        /// box, shows the advanced panel and refreshes it.
        /// </summary>
        private void txtAdvancedPassword_TextChanged(object sender, EventArgs e)
        {
            if ("<ADVANCED_PASSWORD>" == txtAdvancedPassword.Text)
            {
                // Clearing the text raises TextChanged again, but the empty text does not match,
                // so the handler does not loop.
                txtAdvancedPassword.Text = "";
                pnlAdvanced.Visible = true;
                // The panel is made visible before the refresh, which may query the printer and
                // fill the panel's controls.
                this.RefreshAdvancedTab();
            }
        }

#region "Prime Printheads"
        /// <summary>
        /// Primes the printheads with the same steps as the cleaning handlers: the cleaning check,
        /// the prime worker, then WaitForClean only if the start succeeded.
        /// </summary>
        private void btnPrimePrintheads_Click(object sender, EventArgs e)
        {
            BeginBackgroundWork(Strings.STR_CLEANING, Strings.STR_CLEANING_PRIME, true, DELAY.NONE);
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyOKToClean), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_PrimePrintheads), null);

                if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_CLEANING, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                {
                    WaitForClean();
                }
            }

            EndBackgroundWork();
        }
#endregion

        /// <summary>
        /// Reads the sleep and deep sleep timers into their up-down controls after the queryable
        /// check; the controls stay unchanged if either step fails.
        /// </summary>
        private void btnGetSleepTimer_Click(object sender, EventArgs e)
        {
            BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_RETRIEVINGDATA, false, DELAY.NORMAL);
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyQueryable), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetSleepTimers), null);

                if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_SLEEP, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                {
                    udSleepTimer.Value = GlobalData.structSleepTimer.dwSleepTime;
                    udDeepTimer.Value = GlobalData.structSleepTimer.dwDeepTime;
                }
            }

            EndBackgroundWork();
        }

        /// <summary>
        /// Sends both timer values straight through the wrapper on the session printer's port
        /// instead of through a background worker, and passes the returned status to CheckSuccess.
        /// </summary>
        private void btnSetSleepTimer_Click(object sender, EventArgs e)
        {
            // The decimal control values are cast to int, which drops any fraction toward zero.
            int iSuccess = QlsCftWrapperInterface.QlsCftWrapper.SetSleepTimer(UtilitiesWideSharedMethods.Session.printer.Port, (int)udSleepTimer.Value, (int)udDeepTimer.Value);
            SharedFunctions.CheckSuccess(this, iSuccess, Strings.STR_ERROR_SET, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true);
        }

        /// <summary>
        /// Fetches the serial number for the default file name, asks for a path, then writes the
        /// settings text to that file after a second queryable check. CreatePrintSettingsString
        /// runs only after that check passes, so nothing is written for a printer that failed it.
        /// </summary>
        private void btnSavePrinterSettings_Click(object sender, EventArgs e)
        {

            // Get the Serial Number for the file name
            BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_RETRIEVINGDATA, false, DELAY.NORMAL);
            BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyQueryable), null);

            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
            {
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetSerialNumber), null);

                if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_SERIAL, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), true))
                {
                    lblSerial.Text = GlobalData.sSerialNumber;
                }

                // The first session ends before the save dialog opens, so cancelling leaves no
                // background work running.
                this.EndBackgroundWork();

                // SaveFileDialog
                saveFileDialog1.FileName = "FenmeNo QL-111 - " + GlobalData.sSerialNumber + " - " +
                   DateTime.Now.Year.ToString("D4") + DateTime.Now.Month.ToString("D2") + DateTime.Now.Day.ToString("D2")
                   + " - Printer Settings.txt";
                saveFileDialog1.DefaultExt = "txt";
                saveFileDialog1.Filter = "Text files (*.txt)|*.txt";
                if (DialogResult.OK == saveFileDialog1.ShowDialog())
                {
                    BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_RETRIEVINGDATA, false, DELAY.NORMAL);
                    BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyQueryable), null);

                    if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS, ref this.timerLaunchProgress, new SharedFunctions.EndBackgroundWork(this.EndBackgroundWork), false))
                    {
                        // The same text as btnPrintPrinterSettings_Click sends to the printer,
                        // built only once the status check has passed.
                        string strSettings = this.CreatePrintSettingsString();

                        // StreamWriter(path) creates the file or overwrites an existing one, and
                        // the using block flushes and closes it before the success message is
                        // shown.
                        using (StreamWriter outfile = new StreamWriter(saveFileDialog1.FileName))
                        {
                            outfile.Write(strSettings);
                        }

                        // Success is shown only once the file is written; a failed status check
                        // has already ended the background work and shown its error.
                        EndBackgroundWork();
                        MessageBoxEx.Show(Strings.STR_SUCCESS);
                    }
                }
            }
        }
#endregion



    }
}
