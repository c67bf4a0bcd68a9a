/*
 * Builds a fixed-size dialog in code that shows a caller-supplied message above a single Cancel
 * button. The form holds no state and has no other logic, so the code that waits on it must react
 * to the form closing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TalvoZo
{
    /// <summary>
    /// Shown while the utility waits for a busy printer; closing it cancels the wait.
    /// </summary>
    public class NotIdle : Form
    {
        private Label lblMessage;
        private Button btnCancel;

        public NotIdle(string sMessage)
        {
            this.lblMessage = new Label();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Size = new Size(296, 60);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Text = sMessage;
            this.btnCancel.Location = new Point(233, 80);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            // The Cancel button only closes the form and sets no DialogResult of its own.
            this.btnCancel.Click += (sender, e) => Close();
            this.ClientSize = new Size(320, 115);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "NotIdle";
            this.Text = "QL-111 Maintenance Utility";
            // Passing false resumes layout without forcing an immediate layout pass, since every
            // control already has a fixed location and size.
            this.ResumeLayout(false);
        }
    }
}
