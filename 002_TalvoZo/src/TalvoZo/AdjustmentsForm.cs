/*
 * Provides one dialog for three printer maintenance tasks, chosen by the constructor's argument:
 * standard or manual head registration, and the missing dot pattern. Each printer call runs
 * through SharedFunctions.RunAndCheckSuccess on a background worker. Values read from the printer
 * come back through GlobalData.structHeadAdjustment. The missing dot mode hides every registration
 * control and leaves only Print Pattern.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QlsCftWrapperInterface;

namespace TalvoZo
{
    /// <summary>
    /// Head registration (standard or manual) for the three brackets, or the missing dot pattern.
    /// Registration prints its pattern for the chosen bracket, then reads and writes the eight
    /// adjustments of that bracket.
    /// </summary>
    public class AdjustmentsForm : Form
    {
        /// <summary>
        /// The value, cast to int, is the pattern number sent by bw_PrintAdjustmentPattern, so
        /// reordering members changes which pattern prints.
        /// </summary>
        public enum ADJUSTMENTTYPE
        {
            HEADADJUSTNORMAL,
            HEADADJUSTMANUAL,
            MISSINGDOT
        }

        private readonly ADJUSTMENTTYPE eType;
        private ComboBox cmbBracket;
        /// <summary>
        /// The up-downs are ordered K, C, M, Y, each vertical then horizontal. btnRead_Click and
        /// btnWrite_Click map indexes 0 to 7 to cVk through cHy in this same order.
        /// </summary>
        private NumericUpDown[] udAdjustments;
        private Button btnPrintPattern;
        private Button btnRead;
        private Button btnWrite;
        private Button btnClose;

        public AdjustmentsForm(ADJUSTMENTTYPE eAdjustmentType)
        {
            eType = eAdjustmentType;
            InitializeComponent();
            bool bRegistration = (eType != ADJUSTMENTTYPE.MISSINGDOT);
            cmbBracket.Visible = bRegistration;
            btnRead.Visible = bRegistration;
            btnWrite.Visible = bRegistration;
            foreach (NumericUpDown ud in udAdjustments)
                ud.Visible = bRegistration;
            // the chosen bracket's adjustments are read when the dialog opens and when the
            // bracket changes, so Write sends what is shown
            if (bRegistration)
            {
                // The handler is attached after InitializeComponent has already set SelectedIndex
                // to 0. That initial selection therefore triggers no read, and the first read
                // happens when the form is shown.
                this.Shown += new EventHandler(this.btnRead_Click);
                cmbBracket.SelectedIndexChanged += new EventHandler(this.btnRead_Click);
            }
        }

        private HEADADJUSTMENTBRACKET Bracket
        {
            // An index of -1 (no selection) becomes 0. Indexes 0, 1 and 2 follow the combo order
            // Large, Medium, Small.
            get { return (HEADADJUSTMENTBRACKET)Math.Max(0, cmbBracket.SelectedIndex); }
        }

        /// <summary>
        /// Runs a worker; a busy printer is waited for and a failure is shown as the main
        /// window's operations do.
        /// </summary>
        private bool Run(DoWorkEventHandler hFunction, object oArg, string sErrorMessage)
        {
            return SharedFunctions.RunAndCheckSuccess(this, hFunction, oArg, sErrorMessage);
        }

        private void btnPrintPattern_Click(object sender, EventArgs e)
        {
            // The pattern prints only if the standby check succeeds. The type and bracket travel
            // as the Tuple<int, int> the worker expects.
            if (Run(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyStandbyMode), null, Strings.STR_ERROR_STATUS))
                Run(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_PrintAdjustmentPattern), new Tuple<int, int>((int)eType, (int)Bracket), Strings.STR_ERROR_PRINTPATTERN);
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            // On failure, the up-downs keep whatever they showed before.
            if (Run(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_GetHeadAdjustments), Bracket, Strings.STR_ERROR_HEADADJUST))
            {
                QLSCFT_HEADADJ adj = GlobalData.structHeadAdjustment;
                sbyte[] values = { adj.cVk, adj.cHk, adj.cVc, adj.cHc, adj.cVm, adj.cHm, adj.cVy, adj.cHy };
                for (int i = 0; i < values.Length; i++)
                    udAdjustments[i].Value = values[i];
            }
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            // The range of -128 to 127 set in InitializeComponent keeps every cast within sbyte;
            // for example, -5 stays -5.
            QLSCFT_HEADADJ adj = new QLSCFT_HEADADJ();
            adj.cVk = (sbyte)udAdjustments[0].Value;
            adj.cHk = (sbyte)udAdjustments[1].Value;
            adj.cVc = (sbyte)udAdjustments[2].Value;
            adj.cHc = (sbyte)udAdjustments[3].Value;
            adj.cVm = (sbyte)udAdjustments[4].Value;
            adj.cHm = (sbyte)udAdjustments[5].Value;
            adj.cVy = (sbyte)udAdjustments[6].Value;
            adj.cHy = (sbyte)udAdjustments[7].Value;
            // && sends the values only after the standby check succeeds, and the success box
            // appears only when both calls succeed.
            if (Run(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_VerifyStandbyMode), null, Strings.STR_ERROR_STATUS) &&
                Run(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_SetHeadAdjustments), new Tuple<HEADADJUSTMENTBRACKET, QLSCFT_HEADADJ>(Bracket, adj), Strings.STR_ERROR_SET))
            {
                MessageBoxEx.Show(Strings.STR_SUCCESS);
            }
        }

        /// <summary>
        /// Rows are laid out in two columns. For i = 5 (M horizontal), i % 2 = 1 and i / 2 = 2, so
        /// the label goes at (212, 98) and its up-down at (304, 96).
        /// </summary>
        private void InitializeComponent()
        {
            string[] sLabels = { "K vertical", "K horizontal", "C vertical", "C horizontal", "M vertical", "M horizontal", "Y vertical", "Y horizontal" };
            this.cmbBracket = new ComboBox();
            this.udAdjustments = new NumericUpDown[sLabels.Length];
            this.btnPrintPattern = new Button();
            this.btnRead = new Button();
            this.btnWrite = new Button();
            this.btnClose = new Button();
            this.SuspendLayout();
            this.cmbBracket.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbBracket.Items.AddRange(new object[] { "Large bracket", "Medium bracket", "Small bracket" });
            this.cmbBracket.SelectedIndex = 0;
            this.cmbBracket.Location = new Point(12, 12);
            this.cmbBracket.Size = new Size(160, 21);
            this.cmbBracket.Name = "cmbBracket";
            this.Controls.Add(this.cmbBracket);
            for (int i = 0; i < sLabels.Length; i++)
            {
                Label lbl = new Label();
                lbl.Location = new Point(12 + 200 * (i % 2), 46 + 26 * (i / 2));
                lbl.Size = new Size(90, 20);
                lbl.Text = sLabels[i];
                lbl.Visible = (eType != ADJUSTMENTTYPE.MISSINGDOT);
                this.udAdjustments[i] = new NumericUpDown();
                this.udAdjustments[i].Location = new Point(104 + 200 * (i % 2), 44 + 26 * (i / 2));
                this.udAdjustments[i].Size = new Size(60, 20);
                this.udAdjustments[i].Minimum = -128;
                this.udAdjustments[i].Maximum = 127;
                this.udAdjustments[i].Name = "ud" + sLabels[i].Replace(" ", "");
                this.Controls.Add(lbl);
                this.Controls.Add(this.udAdjustments[i]);
            }
            this.btnPrintPattern.Location = new Point(12, 156);
            this.btnPrintPattern.Size = new Size(110, 25);
            this.btnPrintPattern.Name = "btnPrintPattern";
            this.btnPrintPattern.Text = "Print Pattern";
            this.btnPrintPattern.Click += new EventHandler(this.btnPrintPattern_Click);
            this.btnRead.Location = new Point(128, 156);
            this.btnRead.Size = new Size(75, 25);
            this.btnRead.Name = "btnRead";
            this.btnRead.Text = "Read";
            this.btnRead.Click += new EventHandler(this.btnRead_Click);
            this.btnWrite.Location = new Point(209, 156);
            this.btnWrite.Size = new Size(75, 25);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Text = "Write";
            this.btnWrite.Click += new EventHandler(this.btnWrite_Click);
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(310, 156);
            this.btnClose.Size = new Size(75, 25);
            this.btnClose.Name = "btnClose";
            this.btnClose.Text = "Close";
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(400, 193);
            this.Controls.Add(this.btnPrintPattern);
            this.Controls.Add(this.btnRead);
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "AdjustmentsForm";
            this.Text = (eType == ADJUSTMENTTYPE.MISSINGDOT) ? "Missing Dot Pattern" : (eType == ADJUSTMENTTYPE.HEADADJUSTMANUAL) ? "Manual Registration" : "Standard Registration";
            this.ResumeLayout(false);
        }
    }
}
