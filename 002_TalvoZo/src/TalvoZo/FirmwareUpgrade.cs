/*
 * Dialog for choosing a file path, typed in or picked by browsing. Each text change trims the text
 * into sFirmwareFilepath and enables OK only while that path names an existing file. OK and Cancel
 * close the dialog through their DialogResult values.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TalvoZo
{
    /// <summary>
    /// Picks the firmware file to send; OK only once an existing file is chosen.
    /// </summary>
    public class FirmwareUpgrade : Form
    {
        /// <summary>
        /// The chosen firmware file.
        /// </summary>
        public string sFirmwareFilepath = "";

        private TextBox txtFirmwareFile;
        private Button btnBrowse;
        private Button btnOK;
        private Button btnCancel;

        public FirmwareUpgrade()
        {
            InitializeComponent();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // Setting the text raises TextChanged, which updates the path and the OK button.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    txtFirmwareFile.Text = dlg.FileName;
            }
        }

        private void txtFirmwareFile_TextChanged(object sender, EventArgs e)
        {
            sFirmwareFilepath = txtFirmwareFile.Text.Trim();
            // OK starts disabled, so it stays off until the path names an existing file.
            btnOK.Enabled = File.Exists(sFirmwareFilepath);
        }

        private void InitializeComponent()
        {
            this.txtFirmwareFile = new TextBox();
            this.btnBrowse = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.txtFirmwareFile.Location = new Point(12, 14);
            this.txtFirmwareFile.Size = new Size(300, 20);
            this.txtFirmwareFile.Name = "txtFirmwareFile";
            this.txtFirmwareFile.TextChanged += new EventHandler(this.txtFirmwareFile_TextChanged);
            this.btnBrowse.Location = new Point(318, 12);
            this.btnBrowse.Size = new Size(75, 23);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new Point(237, 48);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(318, 48);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(405, 83);
            this.Controls.Add(this.txtFirmwareFile);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "FirmwareUpgrade";
            this.Text = "Firmware Upgrade";
            this.ResumeLayout(false);
        }
    }
}
