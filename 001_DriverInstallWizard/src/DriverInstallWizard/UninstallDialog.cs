/*
 * Shows a marquee progress dialog while a background thread runs Info.Uninstall, then closes
 * itself. The constructor starts the worker thread and a one-second UI timer that watches for the
 * thread to end. The worker reports any failure in message boxes and stores the result in the
 * public success field, which callers read once the dialog has closed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace DriverInstallWizard
{
    public partial class UninstallDialog : Form
    {
        Thread uninstallWorker;
        System.Windows.Forms.Timer pollUninstall = new System.Windows.Forms.Timer();
        DriverInstallWizard.Printer.Info info;
        public bool success;

        public UninstallDialog(DriverInstallWizard.Printer.Info info)
        {
            InitializeComponent();
            this.info = info;
            this.Text = "Uninstalling " + info.DisplayName + " Driver";
            // info is assigned before the thread starts because uninstall reads it at once.
            uninstallWorker = new Thread(uninstall);
            uninstallWorker.Start();
            // This is a WinForms timer, so Tick runs on the UI thread and can call Close directly,
            // without cross-thread calls from the worker.
            pollUninstall.Tick += new EventHandler(pollUninstall_Tick);
            pollUninstall.Interval = 1000;
            pollUninstall.Start();
        }

        void uninstall()
        {
            bool uninstalled = false;
            string msg;
            try
            {
                uninstalled = info.Uninstall();
                if (!uninstalled)
                {
                    // Printers still present get their own error message, shown before the general
                    // failure list.
                    if (info.PrintersInstalled())
                    {
                        MessageBox.Show(Messages.PrinterDeleteError,
                            "Installation Wizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    msg = Messages.UninstallFailed + "\n";
                    // With two parts left, the text is UninstallFailed, a blank line, then each
                    // name on its own line.
                    foreach (string name in info.InstalledComponentNames())
                    {
                        msg = msg + "\n" + name;
                    }
                    MessageBox.Show(msg, "Installation Wizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception e)
            {
                msg = Messages.WizardProblem + "\n\n";
                msg = msg + e.GetType().ToString() + "\n";
                msg = msg + e.Message + "\n";
                msg = msg + e.StackTrace;
                MessageBox.Show(msg, "Installation Wizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // success stays false when Uninstall throws, so an exception counts as a failure.
            success = uninstalled;
        }

        private void pollUninstall_Tick(Object source, EventArgs e)
        {
            // The dialog closes within about a second after the worker finishes, whether it
            // succeeded or not.
            if (!uninstallWorker.IsAlive)
            {
                pollUninstall.Stop();
                Close();
            }
        }
    }
}
