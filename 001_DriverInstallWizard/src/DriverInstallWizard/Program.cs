/*
 * Chooses and starts the printer driver install for the model named in the package's
 * DriverInstallWizard.ini, then checks the package and the print spooler before any change is
 * made. The model picks a matching pair of objects: the installer does the install work, and the
 * info object tells whether a full or partial install is already present. That state decides among
 * three paths: the wizard for this version, an uninstall, or the removal of an older or partial
 * install followed by the wizard.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.Windows.Forms;

namespace DriverInstallWizard
{
    static class Program
    {
        private const string sCaption = "Installation Wizard";

        /// <summary>
        /// The wizard runs from the model's folder of the driver package (x64 or 32-bit). Its
        /// DriverInstallWizard.ini names the model in [Setup] Model: "Kiaro" or "Kiaro 50"; a
        /// package without one is the Vivo Touch's.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The trailing backslash lets file names be appended directly, both for the ini path
            // and for the installer's own file checks.
            string exePath = Path.GetDirectoryName(Application.ExecutablePath) + @"\";
            // An absent ini leaves this empty. An empty value, or any value other than the two
            // exact, case-sensitive strings below, falls through to the Vivo Touch pair.
            string model = "";
            if (File.Exists(exePath + "DriverInstallWizard.ini"))
            {
                model = new IniReaderWriter(exePath + "DriverInstallWizard.ini").IniReadValue("Setup", "Model");
            }

            Printer.Installer installer;
            Printer.Info info;
            if (model == "Kiaro")
            {
                installer = new Printer.Kiaro.Installer(exePath);
                info = new Printer.Kiaro.Info();
            }
            else if (model == "Kiaro 50")
            {
                installer = new Printer.Kiaro50.Installer(exePath);
                info = new Printer.Kiaro50.Info();
            }
            else
            {
                installer = new Printer.VivoTouch.Installer(exePath);
                info = new Printer.VivoTouch.Info();
            }

            // Missing files are listed one per line, and the program quits before it queries the
            // spooler or changes anything.
            string[] missingFiles = installer.MissingFiles();
            if (missingFiles.Length > 0)
            {
                MessageBox.Show(Messages.CouldNotFindFiles + "\n\n" + string.Join("\n", missingFiles), Messages.MissingFiles, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            using (var spooler = new ServiceController("Spooler"))
            {
                // Any status other than Running, including StartPending, ends the program.
                if (spooler.Status != ServiceControllerStatus.Running)
                {
                    MessageBox.Show(Messages.NoSpooler, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // An install of this version offers adding a printer or removing the driver; another
            // version or a partial install is removed before the install.
            if (info.IsFullInstall() && installer.IsInstalledDriverThisVersion())
            {
                // Cancel, or closing the box, ends the program with nothing changed. Every answer
                // returns here, so the removal checks below never run for this version.
                DialogResult answer = MessageBox.Show(Messages.DriverUninstall, installer.DisplayName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (answer == DialogResult.Yes)
                {
                    Application.Run(new InstallUI.WizardForm(installer, true));
                }
                else if (answer == DialogResult.No)
                {
                    Uninstall(info);
                }
                return;
            }
            // When a full install was removed, the || still evaluates the partial-install check,
            // which then reads the state left after that removal. Declining or failing either
            // removal ends the program.
            if ((info.IsFullInstall() && !UninstallFirst(info, Messages.DifferentVersion)) ||
                (info.IsPartialInstall() && !UninstallFirst(info, Messages.PartialInstall)))
            {
                return;
            }

            Application.Run(new InstallUI.WizardForm(installer, false));
        }

        /// <summary>
        /// Asks to remove what is installed; true once it is removed.
        /// </summary>
        private static bool UninstallFirst(Printer.Info info, string message)
        {
            // && runs Uninstall only after OK, so Cancel returns false with nothing removed.
            return MessageBox.Show(message, sCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK && Uninstall(info);
        }

        private static bool Uninstall(Printer.Info info)
        {
            // The dialog does the removal itself. Its success flag is read only after the dialog
            // closes, and the result box appears whichever way it went.
            var dialog = new UninstallDialog(info);
            dialog.ShowDialog();
            MessageBox.Show(dialog.success ? Messages.SuccessfulUninstall : Messages.UnsuccessfulUninstall, sCaption);
            return dialog.success;
        }
    }
}
