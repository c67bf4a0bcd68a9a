using System;
using System.Windows.Forms;

namespace TalvoZo
{
    class SharedFunctions
    {
        public delegate void EndBackgroundWork();

        public static int IsSafeToExecuteMaintenanceFunctions()
        {
            // The title is compared with StartsWith, so any window whose title begins with this
            // text counts as the design software.
            string szAppName = "Custom FenmeNo";                                 //all processes currently running on the machine are checked.  If a process whose window title starts with "Custom FenmeNo" is found, its version decides whether executing maintenance functions is safe

            // 0 means safe to run; -3 means the running design software has no version in the
            // registry or one below 6.7. If it isn't running at all, 0 is returned.
            int iReturnCode = 0;                                                    //success

            System.Diagnostics.Process[] processCollection = System.Diagnostics.Process.GetProcesses();

            // Step 1. Check whether FenmeNo is running and then whether version is 6.7.x or above. This is needed for maintenance functions to run properly
            foreach (System.Diagnostics.Process proc in processCollection)
            {
                if (proc.MainWindowTitle.StartsWith(szAppName))
                {
                    // The version is read from the current user's registry, not from the process
                    // found, and only for the first matching window.
                    string versionNumber = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\FenmeNo Systems\\Custom FenmeNo", "Version", null); //read the plugin's version number

                    if (versionNumber == null)
                    {
                        iReturnCode = -3;                                             //failure to execute maintenance funcitons, pop up an informational window
                        break;
                    }
                    else
                    {
                        string[] sVersionParts = (versionNumber + ".0").Split('.');

                        // Only major and minor are compared, each as a number, e.g. "6.10.2" is
                        // 6 and 10, above 6.7. A version with no dot counts as minor 0.
                        if (new Version(int.Parse(sVersionParts[0], System.Globalization.CultureInfo.InvariantCulture), int.Parse(sVersionParts[1], System.Globalization.CultureInfo.InvariantCulture)) >= new Version(6, 7))                  //verify that its version is at or above 6.7
                            break;
                        else
                        {
                            iReturnCode = -3;                                         //failure to execute maintenance funcitons, pop up an informational window
                            break;
                        }
                    }
                }
            }

            return iReturnCode;
        }

        public static void LaunchStatusMonitor(IWin32Window owner)
        {
            if (!String.IsNullOrEmpty(UtilitiesWideSharedMethods.Session.sFullPath_StatusMonitor))
            {
                if (System.IO.File.Exists(UtilitiesWideSharedMethods.Session.sFullPath_StatusMonitor))
                {
                    System.Diagnostics.Process ksm = new System.Diagnostics.Process();
                    // The path is quoted so a folder with spaces reaches the monitor as one
                    // argument.
                    ksm.StartInfo.FileName = "\"" + UtilitiesWideSharedMethods.Session.sFullPath_StatusMonitor.Trim() + "\"";
                    // Embedded quotes in the printer name are escaped so the name stays one "-p"
                    // argument.
                    string szArg = "-p \"" + UtilitiesWideSharedMethods.Session.printer.Name.Replace("\"", "\\\"") + "\"";
                    if (UtilitiesWideSharedMethods.Session.eLanguage == QlsCftWrapperInterface.LANGUAGE.FRENCH)
                        szArg += " -l fr";
                    else if (UtilitiesWideSharedMethods.Session.eLanguage == QlsCftWrapperInterface.LANGUAGE.GERMAN)
                        szArg += " -l de";
                    else if (UtilitiesWideSharedMethods.Session.eLanguage == QlsCftWrapperInterface.LANGUAGE.TURKISH)
                        szArg += " -l tr";
                    else if (UtilitiesWideSharedMethods.Session.eLanguage == QlsCftWrapperInterface.LANGUAGE.CHINESE)
                        szArg += " -l zh";
                    else
                        szArg += " -l en";

                    ksm.StartInfo.Arguments = szArg;

                    ksm.Start();
                }
                else
                    MessageBoxEx.Show(owner, Strings.STR_KSM_NOFILE, Strings.STR_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                MessageBoxEx.Show(owner, Strings.STR_KSM_NOTINSTALLED, Strings.STR_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Stopping the timer before hiding keeps it from acting on the progress form while an
        /// error dialog is up.
        /// </summary>
        private static void HideProgressForm(ref Timer timer)
        {
            timer.Enabled = false;
            if (BackgroundWorkerFunctions.frmOperationInProgress != null && !BackgroundWorkerFunctions.frmOperationInProgress.IsDisposed)
                BackgroundWorkerFunctions.frmOperationInProgress.Hide();
        }

        private static void RestoreProgressForm(ref Timer timer)
        {
            //restore progress bar first so if "NotIdle" box must appear it will appear over the top of the progress bar
            if (BackgroundWorkerFunctions.frmOperationInProgress != null && !BackgroundWorkerFunctions.frmOperationInProgress.IsDisposed)
                BackgroundWorkerFunctions.frmOperationInProgress.Show();
            timer.Enabled = true;
        }

        /// <summary>
        /// Returns true when iErrorResponse is 0 or a retry ends with
        /// GlobalData.iBackgroundWorkResult at 0. Otherwise it returns false, and calls
        /// delEndBackgroundWork first unless bContinueAfterFail is set. May end the process if the
        /// user cancels a reconnect.
        /// </summary>
        public static bool CheckSuccess(Form frmCallingForm, int iErrorResponse, string msg, ref Timer timer, EndBackgroundWork delEndBackgroundWork, bool bContinueAfterFail = true)
        {
            bool bRepeatLastFunction = false;

            if (iErrorResponse != 0)
            {
                HideProgressForm(ref timer);
                // The last function and its argument are captured before any worker below runs,
                // since running workers replaces the stored values.
                System.ComponentModel.DoWorkEventHandler hLastThreadFunction = BackgroundWorkerFunctions.hLastThreadFunction;
                object oLastArg = BackgroundWorkerFunctions.oLastArg;

                string errorMessage = "";
                NotIdle notIdle = null;

                do //      <--+      if the "repeat last function" section below affirms the last function should run again, bRepeatLastFunction has been set true
                {  //    __   |         if the printer resumes normal opperation the background workers that failed before will be run again, until they run successfully
                    // Reset each pass so only the branch taken this time decides whether to
                    // repeat.
                    bRepeatLastFunction = false;

                    // Check if retryable. This is for major errors like print running, port occupied, not queryable. If it is indeed retryable then only retry at this step.
                    if (GlobalData.iBackgroundWorkResult < 0)
                    {
                        // Mutex title is CPrintMgr
                        if (GlobalData.iBackgroundWorkResult == -2)//mutex title is CPrintMgr
                        {
                            // -2 is not retried, so the loop ends after this message and the call
                            // fails.
                            MessageBoxEx.Show(BackgroundWorkerFunctions.frmOperationInProgress.Owner, Strings.STR_ERROR_MUTEX, Strings.STR_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        // Print is running, i.e. print, auto connect, etc.
                        else if (GlobalData.iBackgroundWorkResult == -3)
                        {
                            bRepeatLastFunction = true;                                        //the last failed thread is restarted below
                            errorMessage = Strings.STR_ERROR_PRINTRUNNING + "\n" +
                                Strings.STR_ERROR_PRINTPLEASECLOSE;
                        }
                        // Not queryable, i.e. offline or totally not ready. Similar to NotIdle but it's not reading idle
                        else if (GlobalData.iBackgroundWorkResult == -1)
                        {
                            bRepeatLastFunction = true;                                        //the last failed thread is restarted below
                            errorMessage = Strings.STR_ERROR_UNQUERYABLE;
                        }


                        //--------------------------------------
                        if (bRepeatLastFunction == true)
                        {
                            //only one NotIdle box is shown at a time
                            if (notIdle == null)
                            {
                                //show the NotIdle box centred on the calling form
                                notIdle = new NotIdle(errorMessage);
                                notIdle.FormClosed += new FormClosedEventHandler(BackgroundWorkerFunctions.CancelRetry);
                                notIdle.Owner = frmCallingForm;
                                notIdle.StartPosition = FormStartPosition.Manual;
                                // Centres the box on the owner, e.g. owner at X 100, width 600,
                                // box width 200 gives X 300.
                                notIdle.Location = new System.Drawing.Point(notIdle.Owner.Location.X + (notIdle.Owner.Width - notIdle.Width) / 2
                                                                                , notIdle.Owner.Location.Y + (notIdle.Owner.Height - notIdle.Height) / 2);

                                //the owner is off screen (e.g. minimized), so let Windows place the box
                                if (notIdle.Location.X < 0 || notIdle.Location.Y < 0)
                                    notIdle.StartPosition = FormStartPosition.WindowsDefaultLocation;

                                notIdle.Show();
                            }

                            // This loop blocks until a query reports 0 or the user closes the
                            // NotIdle box, whose FormClosed handler cancels the retry.
                            while (GlobalData.iBackgroundWorkResult != 0)
                            {
                                //the box was closed, so stop waiting and don't repeat the last function
                                if (notIdle.IsDisposed)
                                {
                                    bRepeatLastFunction = false;
                                    break;
                                }
                                //wait until the printer is queryable again
                                BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyQueryable), 1000); //wait 1 sec between each query attempt
                            }
                        }
                    }

                    // Check if print mode is off. If yes, run the last function again
                    else if (GlobalData.iBackgroundWorkResult == 0x3000001A)
                    {
                        // Print mode off is treated as recoverable: the progress form is restored
                        // and the last function runs again with no prompt.
                        bRepeatLastFunction = true;
                        RestoreProgressForm(ref timer);
                    }

                    // Not easily retryable
                    else
                    {
                        // Kept because the status queries below overwrite
                        // GlobalData.iBackgroundWorkResult, and the message must show the original
                        // code.
                        int iCachedErrorResponse = iErrorResponse;

                        // Query the printer status up to 3 times. 3 times is found to be reasonable for getting the updated errorMsg
                        int i = 0;
                        do
                        {
                            BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetPrinterStatus), null);
                            i++;
                        } while (GlobalData.iBackgroundWorkResult != 0 && i < 3);

                        // The printer answers, so report the error
                        if (GlobalData.iBackgroundWorkResult == 0)
                        {
                            // Read after the status query so it reflects the wrapper's most recent
                            // error on this port.
                            int intInternalExecCode = QlsCftWrapperInterface.QlsCftWrapper.GetLastWrapperError(UtilitiesWideSharedMethods.Session.printer.Port);
                            string viewableErrorMessage = msg + "\n" +
                                Strings.STR_ERROR_CODE + " " + iCachedErrorResponse.ToString("X");
                            if (intInternalExecCode != 0)
                                viewableErrorMessage = viewableErrorMessage + "\n" +
                                    Strings.STR_INTERNALCODE + " " + intInternalExecCode.ToString("X");
                            MessageBoxEx.Show(BackgroundWorkerFunctions.frmOperationInProgress.Owner, viewableErrorMessage, Strings.STR_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Restores the original failure so the caller sees a nonzero result
                            // and the outer loop does not repeat.
                            GlobalData.iBackgroundWorkResult = iErrorResponse;
                        }

                        // Errors were found and QCW.dll wasn't able to resume. Attempt to reconnect.
                        else
                        {
                            // Asks until a port opens; Cancel ends the whole application with exit
                            // code 0.
                            do
                            {
                                //if they want to retry close the old port first
                                if (UtilitiesWideSharedMethods.Session.printer.Port != System.IntPtr.Zero)
                                    QlsCftWrapperInterface.QlsCftWrapper.QCW_DeletePortHandle(UtilitiesWideSharedMethods.Session.printer.Port);

                                //if retry pressed - then attempt to open the port. if not keep asking
                                if (MessageBoxEx.Show(BackgroundWorkerFunctions.frmOperationInProgress.Owner,
                                            Strings.STR_RETRYMSG,
                                            Strings.STR_RETRYPROMPT,
                                            MessageBoxButtons.RetryCancel,
                                            MessageBoxIcon.Warning) == DialogResult.Cancel)
                                    Environment.Exit(0);
                                else
                                {
                                    BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_OpenPort), null);
                                }
                            } while (UtilitiesWideSharedMethods.Session.printer.Port == System.IntPtr.Zero);

                            //signal that the last function should be run again
                            bRepeatLastFunction = true;
                            RestoreProgressForm(ref timer);
                        }
                    }

                    // Reruns the function captured on entry; its result decides whether the outer
                    // loop goes round again.
                    if (bRepeatLastFunction)
                        BackgroundWorkerFunctions.CreateAndRunWorker(hLastThreadFunction, oLastArg);
                } while (bRepeatLastFunction && GlobalData.iBackgroundWorkResult != 0);  //keep repeating this last thread until it returns true or until the last thread is about to fail

                if (notIdle != null && !notIdle.IsDisposed)
                    notIdle.Close();

                //if the action was canceled and the form does not wish to continue
                if (GlobalData.iBackgroundWorkResult != 0 && bContinueAfterFail == false)
                {
                    // Lets the calling form tear down its background work before reporting
                    // failure.
                    delEndBackgroundWork();
                    return false;
                }
                else
                    RestoreProgressForm(ref timer);

                if (GlobalData.iBackgroundWorkResult != 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Runs a printer call from a dialog and checks its result with CheckSuccess, with a
        /// progress window of the dialog's own; true when the call succeeded.
        /// </summary>
        public static bool RunAndCheckSuccess(Form frmCallingForm, System.ComponentModel.DoWorkEventHandler hFunction, object oArg, string msg)
        {
            Timer timer = new Timer();
            BackgroundWorkerFunctions.frmOperationInProgress = new OperationInProgress(Strings.STR_OPERATIONINPROGRESS, Strings.STR_SENDINGDATA);
            BackgroundWorkerFunctions.frmOperationInProgress.Owner = frmCallingForm;
            BackgroundWorkerFunctions.CreateAndRunWorker(hFunction, oArg);
            bool bSuccess = CheckSuccess(frmCallingForm, GlobalData.iBackgroundWorkResult, msg, ref timer, null);
            timer.Dispose();
            BackgroundWorkerFunctions.frmOperationInProgress.Close();
            return bSuccess;
        }

        public static void FillPrinterCombo(ComboBox cmbComboBox)
        {
            cmbComboBox.Items.Clear();
            // An offline entry is always first, so the combo is never empty even if the query
            // fails.
            cmbComboBox.Items.Add(new UtilitiesWideSharedMethods.Printer(Strings.STR_OFFLINE, Strings.STR_OFFLINE));
            cmbComboBox.SelectedIndex = 0;

            try
            {
                // Any WMI failure is swallowed and leaves only the offline entry.
                System.Management.ManagementScope scope = new System.Management.ManagementScope(System.Management.ManagementPath.DefaultPath);
                scope.Connect();
                System.Management.SelectQuery query = new System.Management.SelectQuery();
                query.QueryString =
                           "Select * from win32_Printer where DriverName='FenmeNo QL-111'";
                System.Management.ManagementObjectSearcher searcher =
                                 new System.Management.ManagementObjectSearcher(scope, query);
                System.Management.ManagementObjectCollection queryCollection = searcher.Get();
                //add the printers that use the QL-111 driver to the list
                foreach (System.Management.ManagementObject m in queryCollection)
                {
                    cmbComboBox.Items.Add(
                        new UtilitiesWideSharedMethods.Printer(m["DeviceID"].ToString(), m["PortName"].ToString()));
                }
            }
            catch (Exception)
            {
            }

            // With at least one printer found, the first real printer is preselected rather than
            // offline.
            if (cmbComboBox.Items.Count > 1)
                cmbComboBox.SelectedIndex = 1;
        }
    }
}
