/*
 * Lets the user pick an entry that SharedFunctions fills in and records the choice and connection
 * type in Session. For a real printer it opens the port on a background worker. It then hides
 * itself and shows Mainform.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using UtilitiesWideSharedMethods;

namespace TalvoZo
{
    /// <summary>
    /// The first window: choose a QL-111 printer, or Offline, then open the main window.
    /// </summary>
    public class PortSelect : Form
    {
        private Label lblPrinter;
        private ComboBox cmbPrinters;
        private Button btnOK;
        private Button btnCancel;

        public PortSelect()
        {
            InitializeComponent();
            SharedFunctions.FillPrinterCombo(cmbPrinters);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Session.printer = (Printer)cmbPrinters.SelectedItem;
            Session.sFullPath_StatusMonitor = Path.Combine(Application.StartupPath, "QL111StatusMonitor.exe");
            // The offline entry is always first in the list.
            if (cmbPrinters.SelectedIndex == 0)
            {
                Session.eConnectionType = CONNECTIONTYPE.OFFLINE;
            }
            else
            {
                // Any port name starting with USB, in any case, such as usb001, counts as USB;
                // every other name counts as network.
                Session.eConnectionType = Session.printer.PortName.StartsWith("USB", StringComparison.OrdinalIgnoreCase) ? CONNECTIONTYPE.USB : CONNECTIONTYPE.NETWORK;
                BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_OpenPort), null);
                // A zero Port handle counts as a failed open. Retry reruns the same worker, while
                // Cancel returns with this window still visible and Session already filled in.
                while (Session.printer.Port == IntPtr.Zero)
                {
                    if (MessageBoxEx.Show(this, Strings.STR_RETRYMSG, Strings.STR_RETRYPROMPT, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        return;
                    BackgroundWorkerFunctions.CreateAndRunWorker(new DoWorkEventHandler(BackgroundWorkerFunctions.bw_OpenPort), null);
                }
            }

            // Hiding rather than closing keeps this form alive while Mainform runs.
            Hide();
            new Mainform().Show();
        }

        private void InitializeComponent()
        {
            this.lblPrinter = new Label();
            this.cmbPrinters = new ComboBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblPrinter.Location = new Point(12, 15);
            this.lblPrinter.Size = new Size(60, 20);
            this.lblPrinter.Name = "lblPrinter";
            this.lblPrinter.Text = "Printer:";
            this.cmbPrinters.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPrinters.Location = new Point(76, 12);
            this.cmbPrinters.Size = new Size(232, 21);
            this.cmbPrinters.Name = "cmbPrinters";
            this.btnOK.Location = new Point(152, 48);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Location = new Point(233, 48);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += (sender, e) => Close();
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(320, 83);
            this.Controls.Add(this.lblPrinter);
            this.Controls.Add(this.cmbPrinters);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "PortSelect";
            this.Text = "QL-111 Maintenance Utility";
            this.ResumeLayout(false);
        }
    }
}
