using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using QlsCftWrapperInterface;
using UtilitiesWideSharedMethods;

namespace TalvoZo
{
    /// <summary>
    /// Runs each printer call on a background worker while the window stays responsive. Every
    /// worker leaves its result in GlobalData.iBackgroundWorkResult and what it read in GlobalData.
    /// </summary>
    static class BackgroundWorkerFunctions
    {
        public static BackgroundWorker bw;
        /// <summary>
        /// The last function run and its argument, so a failed call can be run again.
        /// </summary>
        public static DoWorkEventHandler hLastThreadFunction;
        public static object oLastArg;
        /// <summary>
        /// The progress window of the operation under way, if any.
        /// </summary>
        public static Form frmOperationInProgress;

        /// <summary>
        /// Runs the function on a background worker and returns when it has finished, handling the
        /// window's messages meanwhile.
        /// </summary>
        public static void CreateAndRunWorker(DoWorkEventHandler hThreadFunction, object oArg)
        {
            hLastThreadFunction = hThreadFunction;
            oLastArg = oArg;
            bw = new BackgroundWorker();
            bw.WorkerSupportsCancellation = true;
            bw.DoWork += hThreadFunction;
            bw.RunWorkerAsync(oArg);
            while (bw.IsBusy)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Closing the NotIdle box cancels the wait under way.
        /// </summary>
        public static void CancelRetry(object sender, FormClosedEventArgs e)
        {
            if (bw != null && bw.IsBusy)
            {
                bw.CancelAsync();
            }
        }

        private static IntPtr Port
        {
            get { return Session.printer.Port; }
        }

        /// <summary>
        /// Sleeps for the time given, in steps, ending early when the worker is cancelled.
        /// </summary>
        private static void Sleep(object sender, int iMilliseconds)
        {
            for (int i = 0; i < iMilliseconds && !((BackgroundWorker)sender).CancellationPending; i += 100)
            {
                Thread.Sleep(Math.Min(100, iMilliseconds - i));
            }
        }

        #region Connection and status checks
        public static void bw_OpenPort(object sender, DoWorkEventArgs e)
        {
            Session.printer.Port = QlsCftWrapper.QCW_CreatePortHandle(Session.printer.Name, Session.printer.PortName);
            GlobalData.iBackgroundWorkResult = (Session.printer.Port == IntPtr.Zero) ? -1 : 0;
        }

        /// <summary>
        /// The argument, if any, is a wait in milliseconds before the printer is asked.
        /// </summary>
        public static void bw_VerifyQueryable(object sender, DoWorkEventArgs e)
        {
            if (e.Argument != null)
            {
                Sleep(sender, (int)e.Argument);
            }
            GlobalData.iBackgroundWorkResult = SharedFunctions.IsSafeToExecuteMaintenanceFunctions();
            if (GlobalData.iBackgroundWorkResult == 0 &&
                QlsCftWrapper.GetPrinterStatus(Port, ref GlobalData.structPrinterStatus) != 0)
            {
                GlobalData.iBackgroundWorkResult = -1;
            }
        }

        public static void bw_VerifyStandbyMode(object sender, DoWorkEventArgs e)
        {
            bw_VerifyQueryable(sender, new DoWorkEventArgs(null));
            if (GlobalData.iBackgroundWorkResult == 0 && QlsCftWrapper.IsStandbyState(GlobalData.structPrinterStatus.dwMainStatus) != 1)
            {
                GlobalData.iBackgroundWorkResult = -1;
            }
        }

        public static void bw_VerifyOKToClean(object sender, DoWorkEventArgs e)
        {
            bw_VerifyQueryable(sender, new DoWorkEventArgs(null));
            if (GlobalData.iBackgroundWorkResult == 0 && QlsCftWrapper.IsOKToClean(GlobalData.structPrinterStatus.dwMainStatus) != 1)
            {
                GlobalData.iBackgroundWorkResult = -1;
            }
        }

        public static void bw_GetPrinterStatus(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetPrinterStatus(Port, ref GlobalData.structPrinterStatus);
        }

        /// <summary>
        /// The argument is the time in milliseconds, an int or a TIMEOUT.
        /// </summary>
        public static void bw_NonBlockingSleep(object sender, DoWorkEventArgs e)
        {
            Sleep(sender, (int)e.Argument);
            GlobalData.iBackgroundWorkResult = 0;
        }

        /// <summary>
        /// Waits until the spooler holds no job for the printer, at most TIMEOUT.LONG.
        /// </summary>
        public static void bw_WaitForPrintJobToComplete(object sender, DoWorkEventArgs e)
        {
            string sJobPrefix = Session.printer.Name + ",";
            for (int iWaited = 0; iWaited < (int)TIMEOUT.LONG; iWaited += 1000)
            {
                System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("Select Name from Win32_PrintJob");
                if (!searcher.Get().Cast<System.Management.ManagementObject>().Any(m => m["Name"].ToString().StartsWith(sJobPrefix)))
                {
                    break;
                }
                Sleep(sender, 1000);
            }
            GlobalData.iBackgroundWorkResult = 0;
        }
        #endregion

        #region Reads
        public static void bw_GetSerialNumber(object sender, DoWorkEventArgs e)
        {
            StringBuilder sbSerial = new StringBuilder(64);
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetSerialNumber(Port, sbSerial, sbSerial.Capacity);
            if (GlobalData.iBackgroundWorkResult == 0)
            {
                GlobalData.sSerialNumber = sbSerial.ToString();
            }
        }

        public static void bw_GetFirmwareVersion(object sender, DoWorkEventArgs e)
        {
            StringBuilder sbVersion = new StringBuilder(64);
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetFirmwareVersion(Port, sbVersion, sbVersion.Capacity);
            if (GlobalData.iBackgroundWorkResult == 0)
            {
                GlobalData.sFirmwareVersion = sbVersion.ToString();
            }
        }

        public static void bw_GetSensorValues(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetTOFSensorValues(Port, ref GlobalData.structTOFSensor);
        }

        public static void bw_GetCutStopPosition(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetCutStopPosition(Port, ref GlobalData.structCutStopPosition);
        }

        public static void bw_GetSleepTimers(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetSleepTimer(Port, ref GlobalData.structSleepTimer);
        }

        public static void bw_GetHighSuctionMode(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetHighSuctionMode(Port, ref GlobalData.iHighSuctionMode);
        }

        public static void bw_GetAutoClean(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetAutoClean(Port, ref GlobalData.iAutoCleanMode, ref GlobalData.usAutoCleanPageCount);
        }

        public static void bw_GetConsumableCounts(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetConsumableCounts(Port, ref GlobalData.structConsumables);
        }

        public static void bw_GetAISMode(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetAISMode(Port, ref GlobalData.iAISMode);
        }

        public static void bw_GetFanfoldMode(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetFanfoldMode(Port, ref GlobalData.iFanfoldMode);
        }

        public static void bw_GetHeavyColorMode(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetHeavyColorMode(Port, ref GlobalData.iHeavyColorMode);
        }

        public static void bw_GetPrinterTime(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetPrinterTime(Port, ref GlobalData.structClock);
        }

        public static void bw_GetNetworkSettings(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetNetworkSettings(Port, ref GlobalData.structNWInfo);
        }

        /// <summary>
        /// The argument is the HEADADJUSTMENTBRACKET to read.
        /// </summary>
        public static void bw_GetHeadAdjustments(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetHeadAdjustments(Port, (int)(HEADADJUSTMENTBRACKET)e.Argument, ref GlobalData.structHeadAdjustment);
        }

        /// <summary>
        /// Reads the error history and the description of each recorded error.
        /// </summary>
        public static void bw_GetErrorHistory(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.GetErrorHistory(Port, ref GlobalData.structErrorHistory);
            if (GlobalData.iBackgroundWorkResult == 0)
            {
                GlobalData.structErrorHistoryDescriptions.listErrors = GetErrorDescriptions(GlobalData.structErrorHistory.edError);
                GlobalData.structErrorHistoryDescriptions.listFatalErrors = GetErrorDescriptions(GlobalData.structErrorHistory.edFatal);
            }
        }

        private static List<string> GetErrorDescriptions(QLSCFT_ERROR_ENTRY[] entries)
        {
            List<string> listDescriptions = new List<string>();
            StringBuilder sbText = new StringBuilder(256);
            foreach (QLSCFT_ERROR_ENTRY entry in entries.TakeWhile(entry => entry.wErrCode != 0))
            {
                QlsCftWrapper.GetErrorDescription(entry.wErrCode, Session.eLanguage, sbText, sbText.Capacity);
                listDescriptions.Add(sbText.ToString());
            }
            return listDescriptions;
        }
        #endregion

        #region Actions
        /// <summary>
        /// The argument is the QLSCFT_CUTSTOP to write.
        /// </summary>
        public static void bw_SetCutStopPosition(object sender, DoWorkEventArgs e)
        {
            QLSCFT_CUTSTOP structCutStop = (QLSCFT_CUTSTOP)e.Argument;
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.SetCutStopPosition(Port, ref structCutStop);
        }

        public static void bw_StartLightCleaning(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.StartLightCleaning(Port);
        }

        public static void bw_StartMediumCleaning(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.StartMediumCleaning(Port);
        }

        public static void bw_StartHeavyCleaning(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.StartStrongCleaning(Port);
        }

        public static void bw_MoveThePrinter(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.MoveThePrinter(Port);
        }

        public static void bw_PrimePrintheads(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.PrimePrintheads(Port);
        }

        /// <summary>
        /// The argument is the number of copies.
        /// </summary>
        public static void bw_PrintNozzleCheckPattern(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.PrintNozzleCheckPattern(Port, (int)e.Argument);
        }

        /// <summary>
        /// The argument is the PRINT_QLS_SETTINGS page to print.
        /// </summary>
        public static void bw_PrintQLSSettings(object sender, DoWorkEventArgs e)
        {
            PRINT_QLS_SETTINGS stwSettings = (PRINT_QLS_SETTINGS)e.Argument;
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.PrintText(Port, stwSettings.sSettings, stwSettings.iCopies);
        }

        /// <summary>
        /// The argument is the path of the file to write.
        /// </summary>
        public static void bw_SaveManufacturerLogs(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.SaveManufacturerLogs(Port, (string)e.Argument);
        }

        /// <summary>
        /// The argument is the path of the firmware file.
        /// </summary>
        public static void bw_UpgradeFirmware(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.UpgradeFirmware(Port, (string)e.Argument);
        }

        /// <summary>
        /// The argument is a Tuple of the bracket and its QLSCFT_HEADADJ.
        /// </summary>
        public static void bw_SetHeadAdjustments(object sender, DoWorkEventArgs e)
        {
            Tuple<HEADADJUSTMENTBRACKET, QLSCFT_HEADADJ> adjustment = (Tuple<HEADADJUSTMENTBRACKET, QLSCFT_HEADADJ>)e.Argument;
            QLSCFT_HEADADJ structHeadAdj = adjustment.Item2;
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.SetHeadAdjustments(Port, (int)adjustment.Item1, ref structHeadAdj);
        }

        /// <summary>
        /// The argument is a Tuple of the pattern (an AdjustmentsForm.ADJUSTMENTTYPE) and the
        /// bracket.
        /// </summary>
        public static void bw_PrintAdjustmentPattern(object sender, DoWorkEventArgs e)
        {
            Tuple<int, int> pattern = (Tuple<int, int>)e.Argument;
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.PrintAdjustmentPattern(Port, pattern.Item1, pattern.Item2);
        }

        /// <summary>
        /// The argument is the consumable: 0 the purge unit, 1 the blade cleaner.
        /// </summary>
        public static void bw_ResetConsumableCount(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.ResetConsumableCount(Port, (int)e.Argument);
        }

        /// <summary>
        /// The argument is the new serial number.
        /// </summary>
        public static void bw_SetSerialNumber(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.SetSerialNumber(Port, (string)e.Argument);
        }

        public static void bw_ClearTransportCount(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.ClearTransportCount(Port);
        }

        /// <summary>
        /// The argument is the mode, 0 off or 1 on.
        /// </summary>
        public static void bw_SetHighSuctionMode(object sender, DoWorkEventArgs e)
        {
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.SetHighSuctionMode(Port, (int)e.Argument);
        }

        /// <summary>
        /// The argument is a Tuple of the mode and the page count.
        /// </summary>
        public static void bw_SetAutoClean(object sender, DoWorkEventArgs e)
        {
            Tuple<int, ushort> autoClean = (Tuple<int, ushort>)e.Argument;
            GlobalData.iBackgroundWorkResult = QlsCftWrapper.SetAutoClean(Port, autoClean.Item1, autoClean.Item2);
        }
        #endregion
    }
}
