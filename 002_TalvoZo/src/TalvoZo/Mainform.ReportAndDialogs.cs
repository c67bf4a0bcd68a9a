/*
 * Gathers printer data into a plain-text settings report and handles the main window's maintenance
 * buttons, timers and window events. Most printer queries follow one pattern: a background worker
 * is run, the shared result code GlobalData.iBackgroundWorkResult is passed to
 * SharedFunctions.CheckSuccess with an error string, the timerLaunchProgress timer and the
 * EndBackgroundWork callback, and the matching GlobalData field is read only when that check
 * succeeds. The save, mail and firmware handlers open with BeginBackgroundWork and call
 * EndBackgroundWork later on their main path. The progress form in
 * BackgroundWorkerFunctions.frmOperationInProgress is shared with the timer-tick and resize
 * handlers, which show it, lock the main controls, or pass the window state on to it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using QlsCftWrapperInterface;

namespace TalvoZo 
{
    public partial class Mainform : System.Windows.Forms.Form 
	{
        /// <summary>
        /// Queries the printer one item at a time and returns the whole report as one
        /// CRLF-separated string. Each local starts at an empty string or a new struct. When a
        /// query's check fails, that local keeps its starting value and its report line is still
        /// written with it, so the line is blank or shows default numbers.
        /// </summary>
        private string CreatePrintSettingsString()
        {            
            string sSettings = "";            
            string sCurrSerial = "";
            string sCurrFirmware = "";            
            QLSCFT_CONSUMABLES structCurrConsumables = new QLSCFT_CONSUMABLES();
            string sCurrAISMode = "";
            string sCurrFanfoldMode = "";
            string sCurrHeavyColorMode = "";
            string sTimeText = "";
            string sTOFCalibration = "";
            
            QLSCFT_HEADADJ structCurrLargeHeadAdj = new QLSCFT_HEADADJ();          
            QLSCFT_HEADADJ structCurrMediumHeadAdj = new QLSCFT_HEADADJ();
            QLSCFT_HEADADJ structCurrSmallHeadAdj = new QLSCFT_HEADADJ();
            
            QLSCFT_PRINTER_STATUS structCurrPrinterStatus = new QLSCFT_PRINTER_STATUS();
            QLSCFT_NETWORKINFO structCurrNetworkInfo = new QLSCFT_NETWORKINFO();
            string sDHCP = "";
            short iTOFCalibrationAuto = 0;
            // These four checks run before the status query, so they act on the struct created
            // just above, not on printer data. A successful status query further down replaces the
            // whole struct, and these ink values then no longer appear in the report.
            if (structCurrPrinterStatus.byBlackInk == 0 && structCurrPrinterStatus.byBlackInkOut == 0)
                structCurrPrinterStatus.byBlackInk = 1;
            if (structCurrPrinterStatus.byCyanInk == 0 && structCurrPrinterStatus.byCyanInkOut == 0)
                structCurrPrinterStatus.byCyanInk = 1;
            if (structCurrPrinterStatus.byMagentaInk == 0 && structCurrPrinterStatus.byMagentaInkOut == 0)
                structCurrPrinterStatus.byMagentaInk = 1;
            if (structCurrPrinterStatus.byYellowInk == 0 && structCurrPrinterStatus.byYellowInkOut == 0)
                structCurrPrinterStatus.byYellowInk = 1;
           
            //Get Printer Information...
            BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetSerialNumber), null);
            // The value is copied right after its own check because the next worker run overwrites
            // GlobalData.iBackgroundWorkResult.
            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_SERIAL,
                ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))                
                sCurrSerial = GlobalData.sSerialNumber;            
            BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetFirmwareVersion), null);
            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_FIRMWARE,
                ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))
                sCurrFirmware = GlobalData.sFirmwareVersion;                                    
            BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetConsumableCounts), null);
            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_CONSUMABLE,
                ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))                
                structCurrConsumables = GlobalData.structConsumables;
            BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetAISMode), null);
            // A mode of 1 gives the enabled text and any other value gives the disabled text. The
            // fanfold and heavy-color blocks below use the same mapping. If the check fails, the
            // string stays empty.
            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_CONSUMABLE,
                ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))                
                if (GlobalData.iAISMode == 1)   //0=Disabled,1=Enabled        
                    sCurrAISMode = Strings.STR_ENABLED;                    
                else
                    sCurrAISMode = Strings.STR_DISABLED;
            BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetFanfoldMode), null);
            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_CONSUMABLE,
                ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))                
                if (GlobalData.iFanfoldMode == 1)   //0=Disabled,1=Enabled        
                    sCurrFanfoldMode = Strings.STR_ENABLED;
                else
                    sCurrFanfoldMode = Strings.STR_DISABLED;
            BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetHeavyColorMode), null);
            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_HEAVYCOLOR_GET,
                ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))
                if (GlobalData.iHeavyColorMode == 1)   //0=Disabled,1=Enabled        
                    sCurrHeavyColorMode = Strings.STR_ENABLED;
                else
                    sCurrHeavyColorMode = Strings.STR_DISABLED;
            // This calls the wrapper directly, not through a background worker. Its result is not
            // checked. iTOFCalibrationAuto stays 0 and the report shows OFF unless the call sets it to 1.
            QlsCftWrapper.IsTOFCalibrationSetToAuto(UtilitiesWideSharedMethods.Session.printer.Port, ref iTOFCalibrationAuto);
            if(iTOFCalibrationAuto == 1)
                sTOFCalibration = Strings.STR_TOFCALIBRATION_ON;
            else
                sTOFCalibration = Strings.STR_TOFCALIBRATION_OFF;
            BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetPrinterTime), null);
            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_TIME,
                ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))
            {
                // Converts the printer clock struct into a DateTime. The format gives a two-digit
                // day, the abbreviated month name in the current culture, a four-digit year and a
                // 24-hour time whose hour has no leading zero.
                DateTime printerDateTime = ConvertClockToDateTime(GlobalData.structClock);
                sTimeText = printerDateTime.ToString("dd/MMM/yyyy H:mm");                
            }
            // The same worker runs three times with a different bracket argument. Each run
            // overwrites GlobalData.structHeadAdjustment, so each result has to be copied straight
            // after its own check, before the next bracket is requested.
            BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetHeadAdjustments), (HEADADJUSTMENTBRACKET.LARGE));
            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_HEADADJUST,
                ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))
                structCurrLargeHeadAdj = GlobalData.structHeadAdjustment;
            BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetHeadAdjustments), (HEADADJUSTMENTBRACKET.MEDIUM));
            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_HEADADJUST,
                ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))
                structCurrMediumHeadAdj = GlobalData.structHeadAdjustment;
            BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetHeadAdjustments), (HEADADJUSTMENTBRACKET.SMALL));
            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_HEADADJUST,
                ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))                
                structCurrSmallHeadAdj = GlobalData.structHeadAdjustment;
            // On success this replaces the whole struct, including the ink values set before the
            // queries.
            BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetPrinterStatus), null);
            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_HEADADJUST,
                ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))
                structCurrPrinterStatus = GlobalData.structPrinterStatus;
            BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetNetworkSettings), null);
            if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_NETWORK,
                ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))
            {
                structCurrNetworkInfo = GlobalData.structNWInfo;
                // An iDHCP value of 1 is reported as DHCP and any other value as Static. If the
                // network query fails, sDHCP stays empty.
                if (structCurrNetworkInfo.iDHCP == 1)
                    sDHCP = "DHCP";
                else
                    sDHCP = "Static";
            }

            //Construct String to return for file
			sSettings += "FenmeNo QL-111\r\n";
            // Each label is padded to 35 characters with dashes and followed by a space and the
            // value. An 8-character label gets 27 dashes. Labels longer than 35 characters are not
            // cut, so their values move right.
            sSettings += (Strings.STR_PRNTSET_FIRMWARE).PadRight(35, '-') + " ";
            // The "v" prefix is written even when the firmware query failed, so that line then
            // reads just "v".
            sSettings += "v" + sCurrFirmware + "\r\n";
            sSettings += (Strings.STR_PRNTSET_SERIAL).PadRight(35, '-') + " ";
            sSettings += sCurrSerial + "\r\n";
            sSettings += (Strings.STR_PRNTSET_TIME).PadRight(35, '-') + " ";
            sSettings += sTimeText + "\r\n";
            sSettings += "\r\n";
            sSettings += (Strings.STR_PRNTSET_REGADJ) + "\r\n";
            // "- ".PadLeft(6) gives four spaces before the dash, which indents the large-bracket
            // heading.
            sSettings += ("- ").PadLeft(6) + (Strings.STR_PRNTSET_REG_L) + "\r\n";
            // The column headings are right-aligned to widths 16 and 28 so they sit over the
            // vertical and horizontal value columns built below.
            sSettings += (Strings.STR_PRNTSET_VERTICAL).PadLeft(16) + (Strings.STR_PRNTSET_HORIZONTAL).PadLeft(28) + "\r\n";
            // Each row places the color letter at column 13 (12 spaces, then the letter) and then
            // the value padded on the left with dashes to width 10. A value of -3 becomes " -3"
            // and then "------- -3", followed by a space and STR_DOT. A second letter and value on
            // the same line give the horizontal column.
            sSettings += "K".PadLeft(13);
            sSettings += (" " + structCurrLargeHeadAdj.cVk.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT; 
            sSettings += "K".PadLeft(13);
            sSettings += (" " + structCurrLargeHeadAdj.cHk.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT + "\r\n"; 
            sSettings += "C".PadLeft(13);
            sSettings += (" " + structCurrLargeHeadAdj.cVc.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT; 
            sSettings += "C".PadLeft(13);
            sSettings += (" " + structCurrLargeHeadAdj.cHc.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT + "\r\n"; 
            sSettings += "M".PadLeft(13);
            sSettings += (" " + structCurrLargeHeadAdj.cVm.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT; 
            sSettings += "M".PadLeft(13);
            sSettings += (" " + structCurrLargeHeadAdj.cHm.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT + "\r\n"; 
            sSettings += "Y".PadLeft(13);
            sSettings += (" " + structCurrLargeHeadAdj.cVy.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT; 
            sSettings += "Y".PadLeft(13);
            sSettings += (" " + structCurrLargeHeadAdj.cHy.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT + "\r\n"; 
            sSettings += "\r\n";
            // The medium bracket uses exactly the same row layout as the large one.
            sSettings += ("- ").PadLeft(6) + (Strings.STR_PRNTSET_REG_M) + "\r\n";
            sSettings += (Strings.STR_PRNTSET_VERTICAL).PadLeft(16) + (Strings.STR_PRNTSET_HORIZONTAL).PadLeft(28) + "\r\n";
            sSettings += "K".PadLeft(13);
            sSettings += (" " + structCurrMediumHeadAdj.cVk.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT;
            sSettings += "K".PadLeft(13);
            sSettings += (" " + structCurrMediumHeadAdj.cHk.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT + "\r\n";
            sSettings += "C".PadLeft(13);
            sSettings += (" " + structCurrMediumHeadAdj.cVc.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT;
            sSettings += "C".PadLeft(13);
            sSettings += (" " + structCurrMediumHeadAdj.cHc.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT + "\r\n";
            sSettings += "M".PadLeft(13);
            sSettings += (" " + structCurrMediumHeadAdj.cVm.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT;
            sSettings += "M".PadLeft(13);
            sSettings += (" " + structCurrMediumHeadAdj.cHm.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT + "\r\n";
            sSettings += "Y".PadLeft(13);
            sSettings += (" " + structCurrMediumHeadAdj.cVy.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT;
            sSettings += "Y".PadLeft(13);
            sSettings += (" " + structCurrMediumHeadAdj.cHy.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT + "\r\n";
            sSettings += "\r\n";
            // The small bracket repeats the same layout as the large and medium ones.
            sSettings += ("- ").PadLeft(6) + (Strings.STR_PRNTSET_REG_S) + "\r\n";
            sSettings += (Strings.STR_PRNTSET_VERTICAL).PadLeft(16) + (Strings.STR_PRNTSET_HORIZONTAL).PadLeft(28) + "\r\n";
            sSettings += "K".PadLeft(13);
            sSettings += (" " + structCurrSmallHeadAdj.cVk.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT;
            sSettings += "K".PadLeft(13);
            sSettings += (" " + structCurrSmallHeadAdj.cHk.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT + "\r\n";
            sSettings += "C".PadLeft(13);
            sSettings += (" " + structCurrSmallHeadAdj.cVc.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT;
            sSettings += "C".PadLeft(13);
            sSettings += (" " + structCurrSmallHeadAdj.cHc.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT + "\r\n";
            sSettings += "M".PadLeft(13);
            sSettings += (" " + structCurrSmallHeadAdj.cVm.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT;
            sSettings += "M".PadLeft(13);
            sSettings += (" " + structCurrSmallHeadAdj.cHm.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT + "\r\n";
            sSettings += "Y".PadLeft(13);
            sSettings += (" " + structCurrSmallHeadAdj.cVy.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT;
            sSettings += "Y".PadLeft(13);
            sSettings += (" " + structCurrSmallHeadAdj.cHy.ToString()).PadLeft(10, '-') + " " + Strings.STR_DOT + "\r\n";
            sSettings += "\r\n";
            // The four mode lines use the strings chosen above, which are empty when their queries
            // failed.
            sSettings += (Strings.STR_PRNTSET_AIS).PadRight(35, '-') + " "; 
            sSettings += sCurrAISMode + "\r\n";
            sSettings += (Strings.STR_PRNTSET_FANFOLD).PadRight(35, '-') + " "; 
            sSettings += sCurrFanfoldMode + "\r\n";
            sSettings += (Strings.STR_PRNTSET_HEAVYCOLOR).PadRight(35, '-') + " "; 
            sSettings += sCurrHeavyColorMode + "\r\n";
            sSettings += (Strings.STR_TOFCALIBRATION_AUTO).PadRight(35, '-') + " ";
            sSettings += sTOFCalibration + "\r\n";
            sSettings += (Strings.STR_PRNTSET_BLADECLEANER).PadRight(35, '-') + " ";
            // The blade cleaner and purge unit counts are divided by 10 and shown with one decimal
            // place, so a count of 875 prints as "87.5%". The decimal separator follows the
            // current culture.
            sSettings += (structCurrConsumables.dwBladeCleanerCount / 10.0f).ToString("0.0") + "%\r\n";
            sSettings += (Strings.STR_PRNTSET_PURGEUNIT).PadRight(35, '-') + " ";
            sSettings += (structCurrConsumables.dwPurgeUnitCount / 10.0f).ToString("0.0") + "%\r\n";
            sSettings += (Strings.STR_PRNTSET_TRANSPORT).PadRight(35, '-') + " ";
            // The transport count is shown rounded to whole feet and then converted at 0.3048 m
            // per foot. A count of 1000 gives 304.8, which prints as "305 m.".
            sSettings += structCurrConsumables.fTransportUnitCount.ToString("0") + " ft. / ";
            sSettings += (structCurrConsumables.fTransportUnitCount * 0.3048).ToString("0") + " m.\r\n";
            sSettings += "\r\n";
            sSettings += (Strings.STR_PRNTSET_INKLEVELS) + "\r\n";
            // The ink rows pad the letter to 13 characters and then add dashes up to 30
            // characters: 12 spaces, the letter and 17 dashes. A space and the percentage follow.
            sSettings += "K".PadLeft(13).PadRight(30, '-') + " ";
            sSettings += structCurrPrinterStatus.byBlackInk.ToString() + "%\r\n";
            sSettings += "C".PadLeft(13).PadRight(30, '-') + " ";
            sSettings += structCurrPrinterStatus.byCyanInk.ToString() + "%\r\n";
            sSettings += "M".PadLeft(13).PadRight(30, '-') + " ";
            sSettings += structCurrPrinterStatus.byMagentaInk.ToString() + "%\r\n";
            sSettings += "Y".PadLeft(13).PadRight(30, '-') + " ";
            sSettings += structCurrPrinterStatus.byYellowInk.ToString() + "%\r\n";
            sSettings += "\r\n";
            sSettings += (Strings.STR_PRNTSET_MCARTRIDGE).PadRight(35, '-') + " ";
            // The waste-ink percentage is followed by the STR_PRNTSET_FULL text on the same line.
            sSettings += structCurrPrinterStatus.byWasteInk.ToString() + "% ";
            sSettings +=  Strings.STR_PRNTSET_FULL + "\r\n";
            sSettings += "\r\n";
            // This heading is padded with dashes like a label line, but no value follows it.
            sSettings += (Strings.STR_PRNTSET_NETWORKSETTINGS).PadRight(35, '-') + "\r\n";            
            sSettings += "\r\n";
            sSettings += (Strings.STR_PRNTSET_MAC).PadRight(35, '-') + " ";
            // The MAC array holds exactly the 17 characters of the address, so it is copied in
            // full. The IP fields below are cut at the first NUL.
            sSettings += new string(structCurrNetworkInfo.cMACAddr) + "\r\n";
            sSettings += (Strings.STR_PRNTSET_ISDHCP).PadRight(35, '-') + " ";
            sSettings += sDHCP + "\r\n";
            sSettings += (Strings.STR_PRNTSET_IP).PadRight(35, '-') + " ";
            string currentIPAddress = "", subnetMask = "", defaultGateway = "";
            // Keeps only the text before the first NUL in each fixed-size array. A 16-char array
            // holding 9 address characters and then NULs yields a 9-character string. Each array
            // must contain a NUL, because with none IndexOf returns -1 and Substring throws
            // ArgumentOutOfRangeException.
            currentIPAddress = new string(structCurrNetworkInfo.cIPAddr);
            currentIPAddress = currentIPAddress.Substring(0, currentIPAddress.IndexOf('\0'));

            subnetMask = new string(structCurrNetworkInfo.cSubnet);
            subnetMask = subnetMask.Substring(0, subnetMask.IndexOf('\0'));

            defaultGateway = new string(structCurrNetworkInfo.cGateway);
            defaultGateway = defaultGateway.Substring(0, defaultGateway.IndexOf('\0'));
            sSettings += currentIPAddress + "\r\n";
            sSettings += (Strings.STR_PRNTSET_SUBNET).PadRight(35, '-') + " ";
            sSettings += subnetMask + "\r\n";
            sSettings += (Strings.STR_PRNTSET_GATEWAY).PadRight(35, '-') + " ";
            sSettings += defaultGateway + "\r\n";

            return sSettings;
        }

        /// <summary>
        /// Opens the adjustments form modally in manual head-adjust mode. The handler returns only
        /// after that form closes.
        /// </summary>
        private void btnManualRegistration_Click(object sender, System.EventArgs e)
        {
            AdjustmentsForm frmAdj = new AdjustmentsForm(AdjustmentsForm.ADJUSTMENTTYPE.HEADADJUSTMANUAL);
            frmAdj.ShowDialog();
        }
                

        /// <summary>
        /// Builds a combined mask of the checked replacement parts and passes it to the modal
        /// parts-replacement form.
        /// </summary>
        private void btnStartPartsReplacement_Click(object sender, System.EventArgs e)
        {
            int iPartsToReplace = 0;
            // A return value of 1 marks a remote printer. Replacement is refused for it with an
            // information box, and any other value continues.
            if(QlsCftWrapper.IsThisARemotePrinter(UtilitiesWideSharedMethods.Session.printer.Name)==1)
            {
                MessageBox.Show(this, Strings.STR_REMOTE_CALL_NOT_SUPPORTED, "QL-111 Maintenance Utility", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // At least one part must be checked. Otherwise an error box is shown and no form
            // opens.
            if (!chkPrintheads.Checked && !chkPurgeUnit.Checked && !chkBladeCleaner.Checked)
            {
                MessageBoxEx.Show(this, Strings.STR_MUSTSELECT, Strings.STR_ERROR,
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Flags are combined with bitwise OR. With printheads and blade cleaner checked, the
            // form receives OUTOFHEAD | OUTOFBLADECLEANER as one int.
            if (chkPrintheads.Checked)
                iPartsToReplace |= (int)PRINTABLEERROR.OUTOFHEAD;

            if (chkPurgeUnit.Checked)
                iPartsToReplace |= (int)PRINTABLEERROR.OUTOFPURGEUNIT;

            if (chkBladeCleaner.Checked)
                iPartsToReplace |= (int)PRINTABLEERROR.OUTOFBLADECLEANER;

            PartsReplacement frmPartsReplacement = new PartsReplacement(iPartsToReplace);
            frmPartsReplacement.ShowDialog();   
        }

		/// <summary>
		/// Saves the visible error-history list to a text file. It first checks that the printer
		/// can be queried and refreshes the serial number, which is used in the suggested file
		/// name.
		/// </summary>
		private void btnSaveErrorHistory_Click(object sender, System.EventArgs e)
		{
			if (lstErrorHistory.Items.Count > 0)
			{						
				// This handler starts the progress display itself, unlike
				// CreatePrintSettingsString.
				BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_RETRIEVINGDATA, false, DELAY.NORMAL);
				BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyQueryable), null);
				// If the printer cannot be queried, nothing is saved and no file dialog is shown.
				if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS,
					ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork), false))
				{									
					BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetSerialNumber), null);				
					if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_SERIAL,
						ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))				
					{
						// The serial label is updated only when the serial query succeeds.
						lblSerial.Text = GlobalData.sSerialNumber;
					}					
					// Ends the progress display before the modal save dialog opens.
					EndBackgroundWork();				
					// The name reads GlobalData.sSerialNumber even when the serial query above
					// failed, so it then contains whatever value that global already held. D4 and
					// D2 give a zero-padded year, month and day, so month 3 becomes "03".
					this.saveFileDialog1.FileName = "FenmeNo QL-111 - " + GlobalData.sSerialNumber + " - " +
						DateTime.Now.Year.ToString("D4") + DateTime.Now.Month.ToString("D2") + DateTime.Now.Day.ToString("D2") + " - Error History.txt";
					saveFileDialog1.DefaultExt = "txt";
					saveFileDialog1.Filter = "Text files (*.txt)|*.txt"; 				
					if (DialogResult.OK == saveFileDialog1.ShowDialog())
					{				
						// Opening the StreamWriter with a path creates the file or overwrites an
						// existing one. The using block closes it before the success message.
						using (StreamWriter outfile = new StreamWriter(saveFileDialog1.FileName))
						{
							foreach (ListViewItem item in lstErrorHistory.Items)
							{						
								// Each list item must have at least three subitems. The three
								// columns are joined by single spaces and each line ends in CRLF.
								outfile.Write(item.SubItems[0].Text + " ");
								outfile.Write(item.SubItems[1].Text + " ");
								outfile.Write(item.SubItems[2].Text + "\r\n");
							}
						}
						MessageBoxEx.Show(Strings.STR_SUCCESS);
					}
				}
			}
			else
			{
				MessageBoxEx.Show(this, Strings.STR_NOHISTORY, Strings.STR_ERROR,
				MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Refreshes the serial number and firmware version, then opens the default mail handler
		/// with a support subject built from them and the newest history entry.
		/// </summary>
		private void btnMail_Click(object sender, System.EventArgs e)
		{
			string sErrorHistory;
			string sSubject;
			
			BeginBackgroundWork(Strings.STR_OPERATIONINPROGRESS, Strings.STR_RETRIEVINGDATA, false, DELAY.NORMAL);
			BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyQueryable), null);
			// If this check fails, the serial and firmware queries are skipped. The subject is
			// still built from the GlobalData values already held.
			if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS,
				ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork), false))
			{
				BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetSerialNumber), null);
				if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_SERIAL,
					ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))
				{
					lblSerial.Text = GlobalData.sSerialNumber;
				}
				BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetFirmwareVersion), null);				
				if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_FIRMWARE,
					ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))
				{
					lblFirmwareVersion.Text = GlobalData.sFirmwareVersion;
				}
			}
			// Called on both paths, so the progress display is always ended before the mail
			// handler starts.
			EndBackgroundWork();						
			
			// The first entry is used when the list has any item. With none, the subject says
			// "No Errors".
			if (lstErrorHistory.Items.Count > 0)
				sErrorHistory = lstErrorHistory.Items[0].Text;
			else
				sErrorHistory = "No Errors";
			
			// Uses the globals rather than the labels. A failed query therefore leaves the
			// previous global value in the subject.
			sSubject = "QL-111 Support Request: " + GlobalData.sSerialNumber + " - " + GlobalData.sFirmwareVersion + " - " + sErrorHistory;
			
			try 
			{
				// Process.Start hands the mailto URI to the shell. Any exception, such as no
				// registered mail handler, is caught and shown as an email-client error.
				System.Diagnostics.Process.Start("mailto:support@printer-vendor.example?subject=" + sSubject + "&body=" + Strings.STR_EMAILDESCPROMPT);	    
			} 
			catch 
			{
				MessageBoxEx.Show(this, Strings.STR_ERROR_EMAIL_CLIENT, Strings.STR_ERROR,
					MessageBoxButtons.OK, MessageBoxIcon.Error); 
			}	
		}

        /// <summary>
        /// A one-shot tick. The timer disables itself first so the body runs once per start.
        /// </summary>
        private void timerLaunchProgress_Tick(object sender, System.EventArgs e)
        {
            timerLaunchProgress.Enabled = false;            
            if (BackgroundWorkerFunctions.frmOperationInProgress != null && !BackgroundWorkerFunctions.frmOperationInProgress.IsDisposed)  // operation in progress is autonomous class.  only load if needed
            {
                BackgroundWorkerFunctions.frmOperationInProgress.Show();
                // The tab control and the two buttons are disabled while the progress form is
                // showing, so no other printer operation can start.
                tabControl.Enabled = false;
                btnLaunchStatusMonitor.Enabled = false;
                btnRefresh.Enabled = false;
            }            
        }

        /// <summary>
        /// Disables itself before refreshing, so the initial printer query runs only once.
        /// </summary>
        private void TimerAppLoad_Tick(object sender, System.EventArgs e)
        {
            TimerAppLoad.Enabled = false;
            RefreshPrinterInformationTab();     //does the initial query on the printer
        }

        private void Mainform_Load(object sender, EventArgs e)
        {
            
        }

		/// <summary>
		/// Asks for a firmware file, then verifies the printer can be queried and sends the file to
		/// it with progress shown.
		/// </summary>
		private void btnSendFirmware_Click(object sender, System.EventArgs e)
		{
			string sFirmwarePath;
			FirmwareUpgrade frmFW = new FirmwareUpgrade();
			
			// On cancel, the dialog is disposed and nothing is sent.
			if (frmFW.ShowDialog() != DialogResult.OK)
			{
				frmFW.Dispose();
				return;
			}
			
			// The path is read before Close and Dispose, because the form is not used after them.
			sFirmwarePath = frmFW.sFirmwareFilepath;
			frmFW.Close();
			frmFW.Dispose();
			
			BeginBackgroundWork(Strings.STR_FIRMWAREUPDATE, Strings.STR_FIRMWAREUPDATEMSG, false, DELAY.NORMAL);
			BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyQueryable), null);
			if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_STATUS,
				ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork), false))
			{
				// The file path is passed as the worker argument.
				BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_UpgradeFirmware), sFirmwarePath);
				if (SharedFunctions.CheckSuccess(this, GlobalData.iBackgroundWorkResult, Strings.STR_ERROR_FIRMWAREUPDATE,
					ref timerLaunchProgress, new SharedFunctions.EndBackgroundWork(EndBackgroundWork)))
				{
					// After a successful upgrade, a sleep worker runs with TIMEOUT.LONG before the
					// success message appears.
					BackgroundWorkerFunctions.CreateAndRunWorker(new System.ComponentModel.DoWorkEventHandler(BackgroundWorkerFunctions.bw_NonBlockingSleep), (TIMEOUT.LONG));
					MessageBoxEx.Show(Strings.STR_UPGRADESUCCESS);
				}
			}
			// Reached on every path after BeginBackgroundWork, so the progress display is ended
			// whether or not the upgrade succeeded.
			EndBackgroundWork();
		}

		private void Mainform_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The shared worker and the port handle are released only when the session is not
			// offline.
			if (UtilitiesWideSharedMethods.Session.eConnectionType != UtilitiesWideSharedMethods.CONNECTIONTYPE.OFFLINE)
			{
				BackgroundWorkerFunctions.bw.Dispose();        
                QlsCftWrapper.QCW_DeletePortHandle(UtilitiesWideSharedMethods.Session.printer.Port); 
			}
            // Environment.Exit ends the process with code 0 whatever the connection type, so no
            // later closing logic runs.
            Environment.Exit(0);
		}

		/// <summary>
		/// Keeps the progress form's window state in step with the main window. Maximizing the main
		/// window sets the progress form to Normal.
		/// </summary>
		private void Mainform_SizeChanged(object sender, EventArgs e)
		{
			if (WindowState == FormWindowState.Minimized)
			{
				if (BackgroundWorkerFunctions.frmOperationInProgress != null && !BackgroundWorkerFunctions.frmOperationInProgress.IsDisposed)  // operation in progress is autonomous class.  only load if needed
					BackgroundWorkerFunctions.frmOperationInProgress.WindowState = FormWindowState.Minimized;
			}
			else
			{
				if (BackgroundWorkerFunctions.frmOperationInProgress != null && !BackgroundWorkerFunctions.frmOperationInProgress.IsDisposed)  // operation in progress is autonomous class.  only load if needed
					BackgroundWorkerFunctions.frmOperationInProgress.WindowState = FormWindowState.Normal;
			}
		}
		
		private void btnRefresh_Click(object sender, EventArgs e)
		{
            // Ignores the click while g_bStopDuplicateRefreshes is set, so a refresh cannot start
            // again while that flag is up.
            if(g_bStopDuplicateRefreshes == false)
			    RefreshCurrentPage(false);		
		}

        /// <summary>
        /// Maps the selected radio button to one error code and opens the parts-replacement form
        /// with it. Unlike the other replacement button, the codes are not combined.
        /// </summary>
        private void btnAdvPartsReplace_Click(object sender, EventArgs e)
        {
            int iPartsToReplace = 0;
            
            // Remote printers are refused here in the same way as in
            // btnStartPartsReplacement_Click.
            if (QlsCftWrapper.IsThisARemotePrinter(UtilitiesWideSharedMethods.Session.printer.Name) == 1)
            {
                MessageBox.Show(this, Strings.STR_REMOTE_CALL_NOT_SUPPORTED, "QL-111 Maintenance Utility", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }


            // The radio buttons are tested in order and the first checked one wins. If none of the
            // first three is checked, the timeout-error procedure is used.
            if (radReseatPrinthead.Checked)
                iPartsToReplace = (int)PRINTABLEERROR.HEADLOCKERROR;
            else if (radPowerSupply.Checked)
                iPartsToReplace = (int)PRINTABLEERROR.POWERSUPPLYERROR;
            else if (radPrintModule.Checked)
                iPartsToReplace = (int)PRINTABLEERROR.PRINTMODULEERROR;
            else
                iPartsToReplace = (int)PRINTABLEERROR.TIMEOUTERROR;
            
            PartsReplacement frmPartsReplacement = new PartsReplacement(iPartsToReplace);
            frmPartsReplacement.ShowDialog();

        }
    
        /// <summary>
        /// Opens the adjustments form modally in missing-dot mode. The handler returns after that
        /// form closes.
        /// </summary>
        private void btnPrintMissingDotPattern_Click(object sender, EventArgs e)
        {
            AdjustmentsForm frmJetTest = new AdjustmentsForm(AdjustmentsForm.ADJUSTMENTTYPE.MISSINGDOT);
            frmJetTest.ShowDialog();
        }
    }
}
