using System;
using System.Drawing;
using System.Windows.Forms;

namespace QLSControls
{
    /// <summary>
    /// A small dialog with a message and an OK button: a notice on its own, or a tool's title
    /// with its version (Help > About).
    /// </summary>
    public class Disclaimer : Form
    {
        private Label lblMessage;
        private Button btnOK;

        /// <summary>
        /// Shows a notice.
        /// </summary>
        /// <param name="sMessage">The text of the notice.</param>
        public Disclaimer(string sMessage)
        {
            InitializeComponent();
            lblMessage.Text = sMessage;
        }

        /// <summary>
        /// Shows a tool's title and version.
        /// </summary>
        /// <param name="sTitle">The tool's name, also the window title.</param>
        /// <param name="sVersion">The version string; may be empty or null.</param>
        public Disclaimer(string sTitle, string sVersion) : this(sTitle + Environment.NewLine + sVersion)
        {
            Text = sTitle;
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Size = new Size(296, 80);
            this.lblMessage.Name = "lblMessage";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(233, 100);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.AcceptButton = this.btnOK;
            this.ClientSize = new Size(320, 135);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "Disclaimer";
            this.ResumeLayout(false);
        }
    }
}
