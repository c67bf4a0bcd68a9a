namespace TalvoZo
{
    partial class Mainform
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Mainform));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPrinterInformation = new System.Windows.Forms.TabPage();
            this.tabCleaning = new System.Windows.Forms.TabPage();
            this.tabTestPrint = new System.Windows.Forms.TabPage();
            this.tabAdjustments = new System.Windows.Forms.TabPage();
            this.tabSystemLogs = new System.Windows.Forms.TabPage();
            this.tabPartsReplacement = new System.Windows.Forms.TabPage();
            this.tabFirmware = new System.Windows.Forms.TabPage();
            this.tabAdvanced = new System.Windows.Forms.TabPage();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnLaunchStatusMonitor = new System.Windows.Forms.Button();
            this.lblSerialTitle = new System.Windows.Forms.Label();
            this.lblSerial = new System.Windows.Forms.Label();
            this.lblFirmwareVersionTitle = new System.Windows.Forms.Label();
            this.lblFirmwareVersion = new System.Windows.Forms.Label();
            this.btnLightCleaning = new System.Windows.Forms.Button();
            this.btnMediumCleaning = new System.Windows.Forms.Button();
            this.btnHeavyCleaning = new System.Windows.Forms.Button();
            this.btnPrimePrintheads = new System.Windows.Forms.Button();
            this.btnPrepareToMove = new System.Windows.Forms.Button();
            this.btnPrepareToShip = new System.Windows.Forms.Button();
            this.btnPrintNozzleCheckPattern = new System.Windows.Forms.Button();
            this.btnPrintPrinterSettings = new System.Windows.Forms.Button();
            this.lblGapPosition = new System.Windows.Forms.Label();
            this.udGapPosition = new System.Windows.Forms.NumericUpDown();
            this.lblReflectivePosition = new System.Windows.Forms.Label();
            this.udReflectivePosition = new System.Windows.Forms.NumericUpDown();
            this.btnGetSensorPositions = new System.Windows.Forms.Button();
            this.lblCutPosition = new System.Windows.Forms.Label();
            this.udCutPosition = new System.Windows.Forms.NumericUpDown();
            this.lblStopPosition = new System.Windows.Forms.Label();
            this.udStopPosition = new System.Windows.Forms.NumericUpDown();
            this.btnGetCutStopPosition = new System.Windows.Forms.Button();
            this.btnSetCutStopPosition = new System.Windows.Forms.Button();
            this.btnStandardRegistration = new System.Windows.Forms.Button();
            this.btnManualRegistration = new System.Windows.Forms.Button();
            this.btnPrintMissingDotPattern = new System.Windows.Forms.Button();
            this.lstErrorHistory = new System.Windows.Forms.ListView();
            this.btnSaveErrorHistory = new System.Windows.Forms.Button();
            this.btnSaveManufacturerLogs = new System.Windows.Forms.Button();
            this.btnSavePrinterSettings = new System.Windows.Forms.Button();
            this.btnMail = new System.Windows.Forms.Button();
            this.chkPrintheads = new System.Windows.Forms.CheckBox();
            this.chkPurgeUnit = new System.Windows.Forms.CheckBox();
            this.chkBladeCleaner = new System.Windows.Forms.CheckBox();
            this.btnStartPartsReplacement = new System.Windows.Forms.Button();
            this.btnSendFirmware = new System.Windows.Forms.Button();
            this.txtAdvancedPassword = new System.Windows.Forms.TextBox();
            this.pnlAdvanced = new System.Windows.Forms.Panel();
            this.lblSleepTimer = new System.Windows.Forms.Label();
            this.udSleepTimer = new System.Windows.Forms.NumericUpDown();
            this.lblDeepTimer = new System.Windows.Forms.Label();
            this.udDeepTimer = new System.Windows.Forms.NumericUpDown();
            this.btnGetSleepTimer = new System.Windows.Forms.Button();
            this.btnSetSleepTimer = new System.Windows.Forms.Button();
            this.lblSetSerial = new System.Windows.Forms.Label();
            this.txtSetSerial = new System.Windows.Forms.TextBox();
            this.btnSetSerial = new System.Windows.Forms.Button();
            this.btnClearTransportCount = new System.Windows.Forms.Button();
            this.lblHighSuction = new System.Windows.Forms.Label();
            this.cmbHighSuction = new System.Windows.Forms.ComboBox();
            this.btnGetHighSuction = new System.Windows.Forms.Button();
            this.btnSetHighSuction = new System.Windows.Forms.Button();
            this.lblAutoClean = new System.Windows.Forms.Label();
            this.cmbAutoClean = new System.Windows.Forms.ComboBox();
            this.udAutoCleanPages = new System.Windows.Forms.NumericUpDown();
            this.btnGetAutoClean = new System.Windows.Forms.Button();
            this.btnSetAutoClean = new System.Windows.Forms.Button();
            this.radReseatPrinthead = new System.Windows.Forms.RadioButton();
            this.radPowerSupply = new System.Windows.Forms.RadioButton();
            this.radPrintModule = new System.Windows.Forms.RadioButton();
            this.radTimeout = new System.Windows.Forms.RadioButton();
            this.btnAdvPartsReplace = new System.Windows.Forms.Button();
            this.colErrorCode = new System.Windows.Forms.ColumnHeader();
            this.colErrorTime = new System.Windows.Forms.ColumnHeader();
            this.colErrorDescription = new System.Windows.Forms.ColumnHeader();
            this.imglstErrorIcons = new System.Windows.Forms.ImageList(this.components);
            this.timerLaunchProgress = new System.Windows.Forms.Timer(this.components);
            this.TimerAppLoad = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Size = new System.Drawing.Size(700, 330);
            this.tabControl.Name = "tabControl";
            this.tabControl.Controls.Add(this.tabPrinterInformation);
            this.tabControl.Controls.Add(this.tabCleaning);
            this.tabControl.Controls.Add(this.tabTestPrint);
            this.tabControl.Controls.Add(this.tabAdjustments);
            this.tabControl.Controls.Add(this.tabSystemLogs);
            this.tabControl.Controls.Add(this.tabPartsReplacement);
            this.tabControl.Controls.Add(this.tabFirmware);
            this.tabControl.Controls.Add(this.tabAdvanced);
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPrinterInformation
            // 
            this.tabPrinterInformation.Name = "tabPrinterInformation";
            this.tabPrinterInformation.Text = "Printer Information";
            this.tabPrinterInformation.Controls.Add(this.lblSerialTitle);
            this.tabPrinterInformation.Controls.Add(this.lblSerial);
            this.tabPrinterInformation.Controls.Add(this.lblFirmwareVersionTitle);
            this.tabPrinterInformation.Controls.Add(this.lblFirmwareVersion);
            // 
            // tabCleaning
            // 
            this.tabCleaning.Name = "tabCleaning";
            this.tabCleaning.Text = "Cleaning";
            this.tabCleaning.Controls.Add(this.btnLightCleaning);
            this.tabCleaning.Controls.Add(this.btnMediumCleaning);
            this.tabCleaning.Controls.Add(this.btnHeavyCleaning);
            this.tabCleaning.Controls.Add(this.btnPrimePrintheads);
            this.tabCleaning.Controls.Add(this.btnPrepareToMove);
            this.tabCleaning.Controls.Add(this.btnPrepareToShip);
            // 
            // tabTestPrint
            // 
            this.tabTestPrint.Name = "tabTestPrint";
            this.tabTestPrint.Text = "Test Print";
            this.tabTestPrint.Controls.Add(this.btnPrintNozzleCheckPattern);
            this.tabTestPrint.Controls.Add(this.btnPrintPrinterSettings);
            // 
            // tabAdjustments
            // 
            this.tabAdjustments.Name = "tabAdjustments";
            this.tabAdjustments.Text = "Adjustments";
            this.tabAdjustments.Controls.Add(this.lblGapPosition);
            this.tabAdjustments.Controls.Add(this.udGapPosition);
            this.tabAdjustments.Controls.Add(this.lblReflectivePosition);
            this.tabAdjustments.Controls.Add(this.udReflectivePosition);
            this.tabAdjustments.Controls.Add(this.btnGetSensorPositions);
            this.tabAdjustments.Controls.Add(this.lblCutPosition);
            this.tabAdjustments.Controls.Add(this.udCutPosition);
            this.tabAdjustments.Controls.Add(this.lblStopPosition);
            this.tabAdjustments.Controls.Add(this.udStopPosition);
            this.tabAdjustments.Controls.Add(this.btnGetCutStopPosition);
            this.tabAdjustments.Controls.Add(this.btnSetCutStopPosition);
            this.tabAdjustments.Controls.Add(this.btnStandardRegistration);
            this.tabAdjustments.Controls.Add(this.btnManualRegistration);
            this.tabAdjustments.Controls.Add(this.btnPrintMissingDotPattern);
            // 
            // tabSystemLogs
            // 
            this.tabSystemLogs.Name = "tabSystemLogs";
            this.tabSystemLogs.Text = "System Logs";
            this.tabSystemLogs.Controls.Add(this.lstErrorHistory);
            this.tabSystemLogs.Controls.Add(this.btnSaveErrorHistory);
            this.tabSystemLogs.Controls.Add(this.btnSaveManufacturerLogs);
            this.tabSystemLogs.Controls.Add(this.btnSavePrinterSettings);
            this.tabSystemLogs.Controls.Add(this.btnMail);
            // 
            // tabPartsReplacement
            // 
            this.tabPartsReplacement.Name = "tabPartsReplacement";
            this.tabPartsReplacement.Text = "Parts Replacement";
            this.tabPartsReplacement.Controls.Add(this.chkPrintheads);
            this.tabPartsReplacement.Controls.Add(this.chkPurgeUnit);
            this.tabPartsReplacement.Controls.Add(this.chkBladeCleaner);
            this.tabPartsReplacement.Controls.Add(this.btnStartPartsReplacement);
            // 
            // tabFirmware
            // 
            this.tabFirmware.Name = "tabFirmware";
            this.tabFirmware.Text = "Firmware";
            this.tabFirmware.Controls.Add(this.btnSendFirmware);
            // 
            // tabAdvanced
            // 
            this.tabAdvanced.Name = "tabAdvanced";
            this.tabAdvanced.Text = "Advanced";
            this.tabAdvanced.Controls.Add(this.txtAdvancedPassword);
            this.tabAdvanced.Controls.Add(this.pnlAdvanced);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(12, 350);
            this.btnRefresh.Size = new System.Drawing.Size(120, 25);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnLaunchStatusMonitor
            // 
            this.btnLaunchStatusMonitor.Location = new System.Drawing.Point(552, 350);
            this.btnLaunchStatusMonitor.Size = new System.Drawing.Size(160, 25);
            this.btnLaunchStatusMonitor.Name = "btnLaunchStatusMonitor";
            this.btnLaunchStatusMonitor.Text = "Launch Status Monitor";
            this.btnLaunchStatusMonitor.Click += new System.EventHandler(this.btnLaunchStatusMonitor_Click);
            // 
            // lblSerialTitle
            // 
            this.lblSerialTitle.Location = new System.Drawing.Point(16, 20);
            this.lblSerialTitle.Size = new System.Drawing.Size(140, 20);
            this.lblSerialTitle.Name = "lblSerialTitle";
            this.lblSerialTitle.Text = "Serial number:";
            // 
            // lblSerial
            // 
            this.lblSerial.Location = new System.Drawing.Point(160, 20);
            this.lblSerial.Size = new System.Drawing.Size(300, 20);
            this.lblSerial.Name = "lblSerial";
            this.lblSerial.Text = "";
            // 
            // lblFirmwareVersionTitle
            // 
            this.lblFirmwareVersionTitle.Location = new System.Drawing.Point(16, 48);
            this.lblFirmwareVersionTitle.Size = new System.Drawing.Size(140, 20);
            this.lblFirmwareVersionTitle.Name = "lblFirmwareVersionTitle";
            this.lblFirmwareVersionTitle.Text = "Firmware version:";
            // 
            // lblFirmwareVersion
            // 
            this.lblFirmwareVersion.Location = new System.Drawing.Point(160, 48);
            this.lblFirmwareVersion.Size = new System.Drawing.Size(300, 20);
            this.lblFirmwareVersion.Name = "lblFirmwareVersion";
            this.lblFirmwareVersion.Text = "";
            // 
            // btnLightCleaning
            // 
            this.btnLightCleaning.Location = new System.Drawing.Point(16, 16);
            this.btnLightCleaning.Size = new System.Drawing.Size(180, 28);
            this.btnLightCleaning.Name = "btnLightCleaning";
            this.btnLightCleaning.Text = "Light Cleaning";
            this.btnLightCleaning.Click += new System.EventHandler(this.btnLightCleaning_Click);
            // 
            // btnMediumCleaning
            // 
            this.btnMediumCleaning.Location = new System.Drawing.Point(16, 50);
            this.btnMediumCleaning.Size = new System.Drawing.Size(180, 28);
            this.btnMediumCleaning.Name = "btnMediumCleaning";
            this.btnMediumCleaning.Text = "Medium Cleaning";
            this.btnMediumCleaning.Click += new System.EventHandler(this.btnMediumCleaning_Click);
            // 
            // btnHeavyCleaning
            // 
            this.btnHeavyCleaning.Location = new System.Drawing.Point(16, 84);
            this.btnHeavyCleaning.Size = new System.Drawing.Size(180, 28);
            this.btnHeavyCleaning.Name = "btnHeavyCleaning";
            this.btnHeavyCleaning.Text = "Heavy Cleaning";
            this.btnHeavyCleaning.Click += new System.EventHandler(this.btnHeavyCleaning_Click);
            // 
            // btnPrimePrintheads
            // 
            this.btnPrimePrintheads.Location = new System.Drawing.Point(16, 118);
            this.btnPrimePrintheads.Size = new System.Drawing.Size(180, 28);
            this.btnPrimePrintheads.Name = "btnPrimePrintheads";
            this.btnPrimePrintheads.Text = "Prime Printheads";
            this.btnPrimePrintheads.Click += new System.EventHandler(this.btnPrimePrintheads_Click);
            // 
            // btnPrepareToMove
            // 
            this.btnPrepareToMove.Location = new System.Drawing.Point(16, 152);
            this.btnPrepareToMove.Size = new System.Drawing.Size(180, 28);
            this.btnPrepareToMove.Name = "btnPrepareToMove";
            this.btnPrepareToMove.Text = "Prepare to Move";
            this.btnPrepareToMove.Click += new System.EventHandler(this.btnPrepareToMove_Click);
            // 
            // btnPrepareToShip
            // 
            this.btnPrepareToShip.Location = new System.Drawing.Point(16, 186);
            this.btnPrepareToShip.Size = new System.Drawing.Size(180, 28);
            this.btnPrepareToShip.Name = "btnPrepareToShip";
            this.btnPrepareToShip.Text = "Prepare to Ship";
            this.btnPrepareToShip.Click += new System.EventHandler(this.btnPrepareToShip_Click);
            // 
            // btnPrintNozzleCheckPattern
            // 
            this.btnPrintNozzleCheckPattern.Location = new System.Drawing.Point(16, 16);
            this.btnPrintNozzleCheckPattern.Size = new System.Drawing.Size(220, 28);
            this.btnPrintNozzleCheckPattern.Name = "btnPrintNozzleCheckPattern";
            this.btnPrintNozzleCheckPattern.Text = "Print Nozzle Check Pattern";
            this.btnPrintNozzleCheckPattern.Click += new System.EventHandler(this.btnPrintNozzleCheckPattern_Click);
            // 
            // btnPrintPrinterSettings
            // 
            this.btnPrintPrinterSettings.Location = new System.Drawing.Point(16, 50);
            this.btnPrintPrinterSettings.Size = new System.Drawing.Size(220, 28);
            this.btnPrintPrinterSettings.Name = "btnPrintPrinterSettings";
            this.btnPrintPrinterSettings.Text = "Print Printer Settings";
            this.btnPrintPrinterSettings.Click += new System.EventHandler(this.btnPrintPrinterSettings_Click);
            // 
            // lblGapPosition
            // 
            this.lblGapPosition.Location = new System.Drawing.Point(16, 20);
            this.lblGapPosition.Size = new System.Drawing.Size(150, 20);
            this.lblGapPosition.Name = "lblGapPosition";
            this.lblGapPosition.Text = "TOF gap sensor:";
            // 
            // udGapPosition
            // 
            this.udGapPosition.Location = new System.Drawing.Point(170, 18);
            this.udGapPosition.Size = new System.Drawing.Size(80, 20);
            this.udGapPosition.Name = "udGapPosition";
            this.udGapPosition.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.udGapPosition.ReadOnly = true;
            // 
            // lblReflectivePosition
            // 
            this.lblReflectivePosition.Location = new System.Drawing.Point(16, 46);
            this.lblReflectivePosition.Size = new System.Drawing.Size(150, 20);
            this.lblReflectivePosition.Name = "lblReflectivePosition";
            this.lblReflectivePosition.Text = "TOF reflective sensor:";
            // 
            // udReflectivePosition
            // 
            this.udReflectivePosition.Location = new System.Drawing.Point(170, 44);
            this.udReflectivePosition.Size = new System.Drawing.Size(80, 20);
            this.udReflectivePosition.Name = "udReflectivePosition";
            this.udReflectivePosition.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.udReflectivePosition.ReadOnly = true;
            // 
            // btnGetSensorPositions
            // 
            this.btnGetSensorPositions.Location = new System.Drawing.Point(270, 30);
            this.btnGetSensorPositions.Size = new System.Drawing.Size(120, 28);
            this.btnGetSensorPositions.Name = "btnGetSensorPositions";
            this.btnGetSensorPositions.Text = "Read Sensors";
            this.btnGetSensorPositions.Click += new System.EventHandler(this.btnGetSensorPositions_Click);
            // 
            // lblCutPosition
            // 
            this.lblCutPosition.Location = new System.Drawing.Point(16, 88);
            this.lblCutPosition.Size = new System.Drawing.Size(150, 20);
            this.lblCutPosition.Name = "lblCutPosition";
            this.lblCutPosition.Text = "Cut position (mm):";
            // 
            // udCutPosition
            // 
            this.udCutPosition.Location = new System.Drawing.Point(170, 86);
            this.udCutPosition.Size = new System.Drawing.Size(80, 20);
            this.udCutPosition.Name = "udCutPosition";
            this.udCutPosition.DecimalPlaces = 1;
            this.udCutPosition.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.udCutPosition.Minimum = new decimal(new int[] { 1000, 0, 0, -2147418112 });
            this.udCutPosition.Maximum = new decimal(new int[] { 1000, 0, 0, 65536 });
            // 
            // lblStopPosition
            // 
            this.lblStopPosition.Location = new System.Drawing.Point(16, 114);
            this.lblStopPosition.Size = new System.Drawing.Size(150, 20);
            this.lblStopPosition.Name = "lblStopPosition";
            this.lblStopPosition.Text = "Stop position (mm):";
            // 
            // udStopPosition
            // 
            this.udStopPosition.Location = new System.Drawing.Point(170, 112);
            this.udStopPosition.Size = new System.Drawing.Size(80, 20);
            this.udStopPosition.Name = "udStopPosition";
            this.udStopPosition.DecimalPlaces = 1;
            this.udStopPosition.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.udStopPosition.Minimum = new decimal(new int[] { 1000, 0, 0, -2147418112 });
            this.udStopPosition.Maximum = new decimal(new int[] { 1000, 0, 0, 65536 });
            // 
            // btnGetCutStopPosition
            // 
            this.btnGetCutStopPosition.Location = new System.Drawing.Point(270, 84);
            this.btnGetCutStopPosition.Size = new System.Drawing.Size(120, 28);
            this.btnGetCutStopPosition.Name = "btnGetCutStopPosition";
            this.btnGetCutStopPosition.Text = "Read";
            this.btnGetCutStopPosition.Click += new System.EventHandler(this.btnGetCutStopPosition_Click);
            // 
            // btnSetCutStopPosition
            // 
            this.btnSetCutStopPosition.Location = new System.Drawing.Point(400, 84);
            this.btnSetCutStopPosition.Size = new System.Drawing.Size(120, 28);
            this.btnSetCutStopPosition.Name = "btnSetCutStopPosition";
            this.btnSetCutStopPosition.Text = "Write";
            this.btnSetCutStopPosition.Click += new System.EventHandler(this.btnSetCutStopPosition_Click);
            // 
            // btnStandardRegistration
            // 
            this.btnStandardRegistration.Location = new System.Drawing.Point(16, 160);
            this.btnStandardRegistration.Size = new System.Drawing.Size(220, 28);
            this.btnStandardRegistration.Name = "btnStandardRegistration";
            this.btnStandardRegistration.Text = "Standard Registration";
            this.btnStandardRegistration.Click += new System.EventHandler(this.btnStandardRegistration_Click);
            // 
            // btnManualRegistration
            // 
            this.btnManualRegistration.Location = new System.Drawing.Point(16, 194);
            this.btnManualRegistration.Size = new System.Drawing.Size(220, 28);
            this.btnManualRegistration.Name = "btnManualRegistration";
            this.btnManualRegistration.Text = "Manual Registration";
            this.btnManualRegistration.Click += new System.EventHandler(this.btnManualRegistration_Click);
            // 
            // btnPrintMissingDotPattern
            // 
            this.btnPrintMissingDotPattern.Location = new System.Drawing.Point(16, 228);
            this.btnPrintMissingDotPattern.Size = new System.Drawing.Size(220, 28);
            this.btnPrintMissingDotPattern.Name = "btnPrintMissingDotPattern";
            this.btnPrintMissingDotPattern.Text = "Missing Dot Pattern";
            this.btnPrintMissingDotPattern.Click += new System.EventHandler(this.btnPrintMissingDotPattern_Click);
            // 
            // lstErrorHistory
            // 
            this.lstErrorHistory.Location = new System.Drawing.Point(8, 8);
            this.lstErrorHistory.Size = new System.Drawing.Size(536, 220);
            this.lstErrorHistory.Name = "lstErrorHistory";
            this.lstErrorHistory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colErrorCode, this.colErrorTime, this.colErrorDescription });
            this.lstErrorHistory.FullRowSelect = true;
            this.lstErrorHistory.SmallImageList = this.imglstErrorIcons;
            this.lstErrorHistory.View = System.Windows.Forms.View.Details;
            // 
            // btnSaveErrorHistory
            // 
            this.btnSaveErrorHistory.Location = new System.Drawing.Point(8, 236);
            this.btnSaveErrorHistory.Size = new System.Drawing.Size(128, 28);
            this.btnSaveErrorHistory.Name = "btnSaveErrorHistory";
            this.btnSaveErrorHistory.Text = "Save Error History";
            this.btnSaveErrorHistory.Click += new System.EventHandler(this.btnSaveErrorHistory_Click);
            // 
            // btnSaveManufacturerLogs
            // 
            this.btnSaveManufacturerLogs.Location = new System.Drawing.Point(142, 236);
            this.btnSaveManufacturerLogs.Size = new System.Drawing.Size(128, 28);
            this.btnSaveManufacturerLogs.Name = "btnSaveManufacturerLogs";
            this.btnSaveManufacturerLogs.Text = "Save System Logs";
            this.btnSaveManufacturerLogs.Click += new System.EventHandler(this.btnSaveManufacturerLogs_Click);
            // 
            // btnSavePrinterSettings
            // 
            this.btnSavePrinterSettings.Location = new System.Drawing.Point(276, 236);
            this.btnSavePrinterSettings.Size = new System.Drawing.Size(128, 28);
            this.btnSavePrinterSettings.Name = "btnSavePrinterSettings";
            this.btnSavePrinterSettings.Text = "Save Printer Settings";
            this.btnSavePrinterSettings.Click += new System.EventHandler(this.btnSavePrinterSettings_Click);
            // 
            // btnMail
            // 
            this.btnMail.Location = new System.Drawing.Point(410, 236);
            this.btnMail.Size = new System.Drawing.Size(128, 28);
            this.btnMail.Name = "btnMail";
            this.btnMail.Text = "E-mail Support";
            this.btnMail.Click += new System.EventHandler(this.btnMail_Click);
            // 
            // chkPrintheads
            // 
            this.chkPrintheads.Location = new System.Drawing.Point(16, 16);
            this.chkPrintheads.Size = new System.Drawing.Size(200, 22);
            this.chkPrintheads.Name = "chkPrintheads";
            this.chkPrintheads.Text = "Printheads";
            // 
            // chkPurgeUnit
            // 
            this.chkPurgeUnit.Location = new System.Drawing.Point(16, 42);
            this.chkPurgeUnit.Size = new System.Drawing.Size(200, 22);
            this.chkPurgeUnit.Name = "chkPurgeUnit";
            this.chkPurgeUnit.Text = "Purge unit";
            // 
            // chkBladeCleaner
            // 
            this.chkBladeCleaner.Location = new System.Drawing.Point(16, 68);
            this.chkBladeCleaner.Size = new System.Drawing.Size(200, 22);
            this.chkBladeCleaner.Name = "chkBladeCleaner";
            this.chkBladeCleaner.Text = "Blade cleaner";
            // 
            // btnStartPartsReplacement
            // 
            this.btnStartPartsReplacement.Location = new System.Drawing.Point(16, 100);
            this.btnStartPartsReplacement.Size = new System.Drawing.Size(200, 28);
            this.btnStartPartsReplacement.Name = "btnStartPartsReplacement";
            this.btnStartPartsReplacement.Text = "Start Replacement";
            this.btnStartPartsReplacement.Click += new System.EventHandler(this.btnStartPartsReplacement_Click);
            // 
            // btnSendFirmware
            // 
            this.btnSendFirmware.Location = new System.Drawing.Point(16, 16);
            this.btnSendFirmware.Size = new System.Drawing.Size(200, 28);
            this.btnSendFirmware.Name = "btnSendFirmware";
            this.btnSendFirmware.Text = "Upgrade Firmware...";
            this.btnSendFirmware.Click += new System.EventHandler(this.btnSendFirmware_Click);
            // 
            // txtAdvancedPassword
            // 
            this.txtAdvancedPassword.Location = new System.Drawing.Point(16, 12);
            this.txtAdvancedPassword.Size = new System.Drawing.Size(200, 20);
            this.txtAdvancedPassword.Name = "txtAdvancedPassword";
            this.txtAdvancedPassword.UseSystemPasswordChar = true;
            this.txtAdvancedPassword.TextChanged += new System.EventHandler(this.txtAdvancedPassword_TextChanged);
            // 
            // pnlAdvanced
            // 
            this.pnlAdvanced.Location = new System.Drawing.Point(8, 40);
            this.pnlAdvanced.Size = new System.Drawing.Size(536, 260);
            this.pnlAdvanced.Name = "pnlAdvanced";
            this.pnlAdvanced.Controls.Add(this.lblSleepTimer);
            this.pnlAdvanced.Controls.Add(this.udSleepTimer);
            this.pnlAdvanced.Controls.Add(this.lblDeepTimer);
            this.pnlAdvanced.Controls.Add(this.udDeepTimer);
            this.pnlAdvanced.Controls.Add(this.btnGetSleepTimer);
            this.pnlAdvanced.Controls.Add(this.btnSetSleepTimer);
            this.pnlAdvanced.Controls.Add(this.lblSetSerial);
            this.pnlAdvanced.Controls.Add(this.txtSetSerial);
            this.pnlAdvanced.Controls.Add(this.btnSetSerial);
            this.pnlAdvanced.Controls.Add(this.btnClearTransportCount);
            this.pnlAdvanced.Controls.Add(this.lblHighSuction);
            this.pnlAdvanced.Controls.Add(this.cmbHighSuction);
            this.pnlAdvanced.Controls.Add(this.btnGetHighSuction);
            this.pnlAdvanced.Controls.Add(this.btnSetHighSuction);
            this.pnlAdvanced.Controls.Add(this.lblAutoClean);
            this.pnlAdvanced.Controls.Add(this.cmbAutoClean);
            this.pnlAdvanced.Controls.Add(this.udAutoCleanPages);
            this.pnlAdvanced.Controls.Add(this.btnGetAutoClean);
            this.pnlAdvanced.Controls.Add(this.btnSetAutoClean);
            this.pnlAdvanced.Controls.Add(this.radReseatPrinthead);
            this.pnlAdvanced.Controls.Add(this.radPowerSupply);
            this.pnlAdvanced.Controls.Add(this.radPrintModule);
            this.pnlAdvanced.Controls.Add(this.radTimeout);
            this.pnlAdvanced.Controls.Add(this.btnAdvPartsReplace);
            this.pnlAdvanced.Visible = false;
            // 
            // lblSleepTimer
            // 
            this.lblSleepTimer.Location = new System.Drawing.Point(8, 6);
            this.lblSleepTimer.Size = new System.Drawing.Size(110, 20);
            this.lblSleepTimer.Name = "lblSleepTimer";
            this.lblSleepTimer.Text = "Sleep (min):";
            // 
            // udSleepTimer
            // 
            this.udSleepTimer.Location = new System.Drawing.Point(120, 4);
            this.udSleepTimer.Size = new System.Drawing.Size(60, 20);
            this.udSleepTimer.Name = "udSleepTimer";
            this.udSleepTimer.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            // 
            // lblDeepTimer
            // 
            this.lblDeepTimer.Location = new System.Drawing.Point(190, 6);
            this.lblDeepTimer.Size = new System.Drawing.Size(110, 20);
            this.lblDeepTimer.Name = "lblDeepTimer";
            this.lblDeepTimer.Text = "Deep sleep (min):";
            // 
            // udDeepTimer
            // 
            this.udDeepTimer.Location = new System.Drawing.Point(300, 4);
            this.udDeepTimer.Size = new System.Drawing.Size(60, 20);
            this.udDeepTimer.Name = "udDeepTimer";
            this.udDeepTimer.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            // 
            // btnGetSleepTimer
            // 
            this.btnGetSleepTimer.Location = new System.Drawing.Point(370, 2);
            this.btnGetSleepTimer.Size = new System.Drawing.Size(75, 24);
            this.btnGetSleepTimer.Name = "btnGetSleepTimer";
            this.btnGetSleepTimer.Text = "Read";
            this.btnGetSleepTimer.Click += new System.EventHandler(this.btnGetSleepTimer_Click);
            // 
            // btnSetSleepTimer
            // 
            this.btnSetSleepTimer.Location = new System.Drawing.Point(450, 2);
            this.btnSetSleepTimer.Size = new System.Drawing.Size(75, 24);
            this.btnSetSleepTimer.Name = "btnSetSleepTimer";
            this.btnSetSleepTimer.Text = "Write";
            this.btnSetSleepTimer.Click += new System.EventHandler(this.btnSetSleepTimer_Click);
            // 
            // lblSetSerial
            // 
            this.lblSetSerial.Location = new System.Drawing.Point(8, 36);
            this.lblSetSerial.Size = new System.Drawing.Size(110, 20);
            this.lblSetSerial.Name = "lblSetSerial";
            this.lblSetSerial.Text = "Serial number:";
            // 
            // txtSetSerial
            // 
            this.txtSetSerial.Location = new System.Drawing.Point(120, 34);
            this.txtSetSerial.Size = new System.Drawing.Size(240, 20);
            this.txtSetSerial.Name = "txtSetSerial";
            // 
            // btnSetSerial
            // 
            this.btnSetSerial.Location = new System.Drawing.Point(450, 32);
            this.btnSetSerial.Size = new System.Drawing.Size(75, 24);
            this.btnSetSerial.Name = "btnSetSerial";
            this.btnSetSerial.Text = "Write";
            this.btnSetSerial.Click += new System.EventHandler(this.btnSetSerial_Click);
            // 
            // btnClearTransportCount
            // 
            this.btnClearTransportCount.Location = new System.Drawing.Point(120, 62);
            this.btnClearTransportCount.Size = new System.Drawing.Size(240, 24);
            this.btnClearTransportCount.Name = "btnClearTransportCount";
            this.btnClearTransportCount.Text = "Clear Transport Count";
            this.btnClearTransportCount.Click += new System.EventHandler(this.btnClearTransportCount_Click);
            // 
            // lblHighSuction
            // 
            this.lblHighSuction.Location = new System.Drawing.Point(8, 96);
            this.lblHighSuction.Size = new System.Drawing.Size(110, 20);
            this.lblHighSuction.Name = "lblHighSuction";
            this.lblHighSuction.Text = "High suction:";
            // 
            // cmbHighSuction
            // 
            this.cmbHighSuction.Location = new System.Drawing.Point(120, 94);
            this.cmbHighSuction.Size = new System.Drawing.Size(240, 21);
            this.cmbHighSuction.Name = "cmbHighSuction";
            this.cmbHighSuction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHighSuction.Items.AddRange(new object[] { "Off", "On" });
            // 
            // btnGetHighSuction
            // 
            this.btnGetHighSuction.Location = new System.Drawing.Point(370, 92);
            this.btnGetHighSuction.Size = new System.Drawing.Size(75, 24);
            this.btnGetHighSuction.Name = "btnGetHighSuction";
            this.btnGetHighSuction.Text = "Read";
            this.btnGetHighSuction.Click += new System.EventHandler(this.btnGetHighSuction_Click);
            // 
            // btnSetHighSuction
            // 
            this.btnSetHighSuction.Location = new System.Drawing.Point(450, 92);
            this.btnSetHighSuction.Size = new System.Drawing.Size(75, 24);
            this.btnSetHighSuction.Name = "btnSetHighSuction";
            this.btnSetHighSuction.Text = "Write";
            this.btnSetHighSuction.Click += new System.EventHandler(this.btnSetHighSuction_Click);
            // 
            // lblAutoClean
            // 
            this.lblAutoClean.Location = new System.Drawing.Point(8, 126);
            this.lblAutoClean.Size = new System.Drawing.Size(110, 20);
            this.lblAutoClean.Name = "lblAutoClean";
            this.lblAutoClean.Text = "Auto clean:";
            // 
            // cmbAutoClean
            // 
            this.cmbAutoClean.Location = new System.Drawing.Point(120, 124);
            this.cmbAutoClean.Size = new System.Drawing.Size(170, 21);
            this.cmbAutoClean.Name = "cmbAutoClean";
            this.cmbAutoClean.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAutoClean.Items.AddRange(new object[] { "Off", "After each job", "After a number of pages" });
            this.cmbAutoClean.SelectedIndexChanged += new System.EventHandler(this.cmbAutoClean_SelectedIndexChanged);
            // 
            // udAutoCleanPages
            // 
            this.udAutoCleanPages.Location = new System.Drawing.Point(296, 124);
            this.udAutoCleanPages.Size = new System.Drawing.Size(64, 20);
            this.udAutoCleanPages.Name = "udAutoCleanPages";
            this.udAutoCleanPages.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            // 
            // btnGetAutoClean
            // 
            this.btnGetAutoClean.Location = new System.Drawing.Point(370, 122);
            this.btnGetAutoClean.Size = new System.Drawing.Size(75, 24);
            this.btnGetAutoClean.Name = "btnGetAutoClean";
            this.btnGetAutoClean.Text = "Read";
            this.btnGetAutoClean.Click += new System.EventHandler(this.btnGetAutoClean_Click);
            // 
            // btnSetAutoClean
            // 
            this.btnSetAutoClean.Location = new System.Drawing.Point(450, 122);
            this.btnSetAutoClean.Size = new System.Drawing.Size(75, 24);
            this.btnSetAutoClean.Name = "btnSetAutoClean";
            this.btnSetAutoClean.Text = "Write";
            this.btnSetAutoClean.Click += new System.EventHandler(this.btnSetAutoClean_Click);
            // 
            // radReseatPrinthead
            // 
            this.radReseatPrinthead.Location = new System.Drawing.Point(8, 160);
            this.radReseatPrinthead.Size = new System.Drawing.Size(250, 22);
            this.radReseatPrinthead.Name = "radReseatPrinthead";
            this.radReseatPrinthead.Text = "Printhead lock error";
            // 
            // radPowerSupply
            // 
            this.radPowerSupply.Location = new System.Drawing.Point(8, 184);
            this.radPowerSupply.Size = new System.Drawing.Size(250, 22);
            this.radPowerSupply.Name = "radPowerSupply";
            this.radPowerSupply.Text = "Power supply error";
            // 
            // radPrintModule
            // 
            this.radPrintModule.Location = new System.Drawing.Point(8, 208);
            this.radPrintModule.Size = new System.Drawing.Size(250, 22);
            this.radPrintModule.Name = "radPrintModule";
            this.radPrintModule.Text = "Print module error";
            // 
            // radTimeout
            // 
            this.radTimeout.Location = new System.Drawing.Point(8, 232);
            this.radTimeout.Size = new System.Drawing.Size(250, 22);
            this.radTimeout.Name = "radTimeout";
            this.radTimeout.Text = "Timeout error";
            this.radTimeout.Checked = true;
            // 
            // btnAdvPartsReplace
            // 
            this.btnAdvPartsReplace.Location = new System.Drawing.Point(300, 206);
            this.btnAdvPartsReplace.Size = new System.Drawing.Size(225, 28);
            this.btnAdvPartsReplace.Name = "btnAdvPartsReplace";
            this.btnAdvPartsReplace.Text = "Replace Faulty Part";
            this.btnAdvPartsReplace.Click += new System.EventHandler(this.btnAdvPartsReplace_Click);
            // 
            // colErrorCode
            // 
            this.colErrorCode.Text = "Code";
            this.colErrorCode.Width = 60;
            // 
            // colErrorTime
            // 
            this.colErrorTime.Text = "Time";
            this.colErrorTime.Width = 150;
            // 
            // colErrorDescription
            // 
            this.colErrorDescription.Text = "Description";
            this.colErrorDescription.Width = 300;
            // 
            // imglstErrorIcons
            // 
            this.imglstErrorIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstErrorIcons.ImageStream")));
            this.imglstErrorIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // timerLaunchProgress
            // 
            this.timerLaunchProgress.Tick += new System.EventHandler(this.timerLaunchProgress_Tick);
            // 
            // TimerAppLoad
            // 
            this.TimerAppLoad.Enabled = true;
            this.TimerAppLoad.Interval = 200;
            this.TimerAppLoad.Tick += new System.EventHandler(this.TimerAppLoad_Tick);
            // 
            // Mainform
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(724, 387);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnLaunchStatusMonitor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Mainform";
            this.Text = "QL-111 Maintenance Utility";
            this.Load += new System.EventHandler(this.Mainform_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Mainform_FormClosing);
            this.SizeChanged += new System.EventHandler(this.Mainform_SizeChanged);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPrinterInformation;
        private System.Windows.Forms.TabPage tabCleaning;
        private System.Windows.Forms.TabPage tabTestPrint;
        private System.Windows.Forms.TabPage tabAdjustments;
        private System.Windows.Forms.TabPage tabSystemLogs;
        private System.Windows.Forms.TabPage tabPartsReplacement;
        private System.Windows.Forms.TabPage tabFirmware;
        private System.Windows.Forms.TabPage tabAdvanced;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnLaunchStatusMonitor;
        private System.Windows.Forms.Label lblSerialTitle;
        private System.Windows.Forms.Label lblSerial;
        private System.Windows.Forms.Label lblFirmwareVersionTitle;
        private System.Windows.Forms.Label lblFirmwareVersion;
        private System.Windows.Forms.Button btnLightCleaning;
        private System.Windows.Forms.Button btnMediumCleaning;
        private System.Windows.Forms.Button btnHeavyCleaning;
        private System.Windows.Forms.Button btnPrimePrintheads;
        private System.Windows.Forms.Button btnPrepareToMove;
        private System.Windows.Forms.Button btnPrepareToShip;
        private System.Windows.Forms.Button btnPrintNozzleCheckPattern;
        private System.Windows.Forms.Button btnPrintPrinterSettings;
        private System.Windows.Forms.Label lblGapPosition;
        private System.Windows.Forms.NumericUpDown udGapPosition;
        private System.Windows.Forms.Label lblReflectivePosition;
        private System.Windows.Forms.NumericUpDown udReflectivePosition;
        private System.Windows.Forms.Button btnGetSensorPositions;
        private System.Windows.Forms.Label lblCutPosition;
        private System.Windows.Forms.NumericUpDown udCutPosition;
        private System.Windows.Forms.Label lblStopPosition;
        private System.Windows.Forms.NumericUpDown udStopPosition;
        private System.Windows.Forms.Button btnGetCutStopPosition;
        private System.Windows.Forms.Button btnSetCutStopPosition;
        private System.Windows.Forms.Button btnStandardRegistration;
        private System.Windows.Forms.Button btnManualRegistration;
        private System.Windows.Forms.Button btnPrintMissingDotPattern;
        private System.Windows.Forms.ListView lstErrorHistory;
        private System.Windows.Forms.Button btnSaveErrorHistory;
        private System.Windows.Forms.Button btnSaveManufacturerLogs;
        private System.Windows.Forms.Button btnSavePrinterSettings;
        private System.Windows.Forms.Button btnMail;
        private System.Windows.Forms.CheckBox chkPrintheads;
        private System.Windows.Forms.CheckBox chkPurgeUnit;
        private System.Windows.Forms.CheckBox chkBladeCleaner;
        private System.Windows.Forms.Button btnStartPartsReplacement;
        private System.Windows.Forms.Button btnSendFirmware;
        private System.Windows.Forms.TextBox txtAdvancedPassword;
        private System.Windows.Forms.Panel pnlAdvanced;
        private System.Windows.Forms.Label lblSleepTimer;
        private System.Windows.Forms.NumericUpDown udSleepTimer;
        private System.Windows.Forms.Label lblDeepTimer;
        private System.Windows.Forms.NumericUpDown udDeepTimer;
        private System.Windows.Forms.Button btnGetSleepTimer;
        private System.Windows.Forms.Button btnSetSleepTimer;
        private System.Windows.Forms.Label lblSetSerial;
        private System.Windows.Forms.TextBox txtSetSerial;
        private System.Windows.Forms.Button btnSetSerial;
        private System.Windows.Forms.Button btnClearTransportCount;
        private System.Windows.Forms.Label lblHighSuction;
        private System.Windows.Forms.ComboBox cmbHighSuction;
        private System.Windows.Forms.Button btnGetHighSuction;
        private System.Windows.Forms.Button btnSetHighSuction;
        private System.Windows.Forms.Label lblAutoClean;
        private System.Windows.Forms.ComboBox cmbAutoClean;
        private System.Windows.Forms.NumericUpDown udAutoCleanPages;
        private System.Windows.Forms.Button btnGetAutoClean;
        private System.Windows.Forms.Button btnSetAutoClean;
        private System.Windows.Forms.RadioButton radReseatPrinthead;
        private System.Windows.Forms.RadioButton radPowerSupply;
        private System.Windows.Forms.RadioButton radPrintModule;
        private System.Windows.Forms.RadioButton radTimeout;
        private System.Windows.Forms.Button btnAdvPartsReplace;
        private System.Windows.Forms.ColumnHeader colErrorCode;
        private System.Windows.Forms.ColumnHeader colErrorTime;
        private System.Windows.Forms.ColumnHeader colErrorDescription;
        private System.Windows.Forms.ImageList imglstErrorIcons;
        private System.Windows.Forms.Timer timerLaunchProgress;
        private System.Windows.Forms.Timer TimerAppLoad;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    }
}
