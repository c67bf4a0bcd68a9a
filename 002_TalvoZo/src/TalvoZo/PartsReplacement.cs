/*
 * Builds an ordered list of instruction strings from the value passed in, then pages through it
 * with Back and Next. The constructor fills the list, InitializeComponent creates the controls,
 * and ShowStep refreshes them from iStep. Consumable flags are tested bit by bit, so a combined
 * value yields several steps in flag order. The error values match only when passed alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QlsCftWrapperInterface;

namespace TalvoZo
{
    /// <summary>
    /// Guides the user step by step through replacing parts (PRINTABLEERROR values, the
    /// consumables combined as bits) or, for the value 1, through preparing the printer to ship.
    /// Finishing resets the counters of the replaced purge unit and blade cleaner.
    /// </summary>
    public class PartsReplacement : Form
    {
        private readonly int iPartsToReplace;
        private readonly List<string> listSteps = new List<string>();
        /// <summary>
        /// Index into listSteps of the step on screen; Back is disabled at 0 and Next stops
        /// advancing at Count - 1, so it stays in range.
        /// </summary>
        private int iStep = 0;
        private Label lblStep;
        private Label lblInstruction;
        private Button btnBack;
        private Button btnNext;
        private Button btnCancel;

        public PartsReplacement(int iParts)
        {
            iPartsToReplace = iParts;
            if (iParts == 1)
            {
                listSteps.Add("Run Prepare to Move on the Cleaning page and wait for it to finish.");
                listSteps.Add("Turn the printer off and disconnect the power cord and the printer cable.");
                listSteps.Add("Remove the labels and pack the printer in its original box.");
            }
            if ((iParts & (int)PRINTABLEERROR.OUTOFHEAD) != 0)
                listSteps.Add("Open the top cover, replace the printheads and close the cover. Then prime the printheads on the Cleaning page.");
            if ((iParts & (int)PRINTABLEERROR.OUTOFPURGEUNIT) != 0)
                listSteps.Add("Open the front cover, replace the purge unit and close the cover.");
            if ((iParts & (int)PRINTABLEERROR.OUTOFBLADECLEANER) != 0)
                listSteps.Add("Open the front cover, replace the blade cleaner and close the cover.");
            // These error values are compared with ==, so each adds its step only when it is the
            // whole value, never when combined with other flags.
            if (iParts == (int)PRINTABLEERROR.HEADLOCKERROR)
                listSteps.Add("Open the top cover, release the printhead lock lever, seat the printhead and close the lever.");
            if (iParts == (int)PRINTABLEERROR.POWERSUPPLYERROR)
                listSteps.Add("Turn the printer off, unplug it and replace the power supply.");
            if (iParts == (int)PRINTABLEERROR.PRINTMODULEERROR)
                listSteps.Add("Turn the printer off, unplug it and replace the print module.");
            if (iParts == (int)PRINTABLEERROR.TIMEOUTERROR)
                listSteps.Add("Turn the printer off and on again. If the error remains, contact support.");
            // InitializeComponent must run after iPartsToReplace is set because it picks the
            // window title from it. ShowStep must run after both because it writes into the
            // controls and reads listSteps[iStep], which needs at least one step.
            InitializeComponent();
            ShowStep();
        }

        private void ShowStep()
        {
            // For example, a purge unit plus blade cleaner value gives two steps, shown as "1 / 2"
            // and then "2 / 2", with Next renamed Finish.
            lblStep.Text = (iStep + 1) + " / " + listSteps.Count;
            lblInstruction.Text = listSteps[iStep];
            btnBack.Enabled = iStep > 0;
            btnNext.Text = (iStep == listSteps.Count - 1) ? "Finish" : "Next";
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            iStep--;
            ShowStep();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (iStep < listSteps.Count - 1)
            {
                iStep++;
                ShowStep();
                return;
            }
            // Reached only from the last step; the resets run before DialogResult is set, and the
            // value 1 skips them.
            if ((iPartsToReplace & (int)PRINTABLEERROR.OUTOFPURGEUNIT) != 0 && iPartsToReplace != 1)
                ResetCount(0);
            if ((iPartsToReplace & (int)PRINTABLEERROR.OUTOFBLADECLEANER) != 0 && iPartsToReplace != 1)
                ResetCount(1);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Resets a consumable's count: 0 the purge unit, 1 the blade cleaner.
        /// </summary>
        private void ResetCount(int iConsumable)
        {
            SharedFunctions.RunAndCheckSuccess(this, new DoWorkEventHandler(BackgroundWorkerFunctions.bw_ResetConsumableCount), iConsumable, Strings.STR_ERROR_SET);
        }

        private void InitializeComponent()
        {
            this.lblStep = new Label();
            this.lblInstruction = new Label();
            this.btnBack = new Button();
            this.btnNext = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblStep.Location = new Point(12, 12);
            this.lblStep.Size = new Size(100, 20);
            this.lblStep.Name = "lblStep";
            this.lblInstruction.Location = new Point(12, 40);
            this.lblInstruction.Size = new Size(376, 80);
            this.lblInstruction.Name = "lblInstruction";
            this.btnBack.Location = new Point(151, 130);
            this.btnBack.Size = new Size(75, 25);
            this.btnBack.Name = "btnBack";
            this.btnBack.Text = "Back";
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            this.btnNext.Location = new Point(232, 130);
            this.btnNext.Size = new Size(75, 25);
            this.btnNext.Name = "btnNext";
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(313, 130);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(400, 167);
            this.Controls.Add(this.lblStep);
            this.Controls.Add(this.lblInstruction);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "PartsReplacement";
            this.Text = (iPartsToReplace == 1) ? "Prepare to Ship" : "Parts Replacement";
            this.ResumeLayout(false);
        }
    }
}
