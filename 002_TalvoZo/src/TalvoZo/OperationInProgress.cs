/*
 * Builds in code a small window with a caller-supplied title and message over a marquee progress
 * bar, which signals that work is running when no percentage is known. It holds no state and never
 * closes itself, so the code that shows it must also close it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TalvoZo
{
    /// <summary>
    /// The progress window shown while an operation runs.
    /// </summary>
    public class OperationInProgress : Form
    {
        private Label lblMessage;
        private ProgressBar pbProgress;

        public OperationInProgress(string sTitle, string sMessage)
        {
            this.lblMessage = new Label();
            this.pbProgress = new ProgressBar();
            this.SuspendLayout();
            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Size = new Size(296, 36);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Text = sMessage;
            this.pbProgress.Location = new Point(12, 54);
            this.pbProgress.Size = new Size(296, 20);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Style = ProgressBarStyle.Marquee;
            this.ClientSize = new Size(320, 86);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.pbProgress);
            // With the control box hidden, the title bar has no close button, so the user cannot
            // dismiss the window while the work runs.
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "OperationInProgress";
            this.Text = sTitle;
            this.ResumeLayout(false);
        }
    }
}
