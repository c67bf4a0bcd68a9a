/*
 * Makes the wizard's data set, gets the installer's state machine for it and shows each state it
 * enters as a page. Next asks the current page's CanGoNext before triggering, while Finish and
 * Cancel trigger directly. Entering the installing page starts the install on a worker task whose
 * result returns on the UI thread, either triggering AutoNext or closing the window with the
 * error.
 */
namespace DriverInstallWizard.InstallUI
{
    using System;
    using System.Drawing;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using DriverInstallWizard.InstallUI.Pages;
    using Solid.State;

    /// <summary>
    /// The install wizard's window: the installer's state machine decides the pages, and the
    /// window shows the current one over its background, with Next (Finish on the last page) and
    /// Cancel sending the triggers. The install runs off the UI thread while the installing page
    /// is shown.
    /// </summary>
    internal class WizardForm : Form, IStateResolver
    {
        private readonly Printer.Installer installer;
        private readonly InstallerDataSet dataSet;
        private readonly SolidMachine<WizardTrigger> machine;
        private readonly Panel pageArea = new Panel { Bounds = new Rectangle(0, 0, 500, 315) };
        private readonly Button nextButton = new Button { Name = "Next", Bounds = new Rectangle(320, 325, 80, 25) };
        private readonly Button cancelButton = new Button { Name = "Cancel", Bounds = new Rectangle(410, 325, 80, 25), Text = Messages.Cancel };

        public WizardForm(Printer.Installer installer, bool addingNewPrinter)
        {
            this.installer = installer;
            dataSet = new InstallerDataSet
            {
                AddingNewPrinter = addingNewPrinter,
                CommType = installer.DefaultCommunication,
                CftNetworkDiscovery = new CftNetworkDiscovery()
            };
            // The data set is the machine's context, which each page casts back to
            // InstallerDataSet in Entering.
            machine = installer.GetInstallWizardStateMachine(dataSet);
            // With this set before Start, the machine gets its states from ResolveState.
            machine.StateResolver = this;
            machine.Transitioned += OnTransitioned;

            Text = installer.DisplayName;
            ClientSize = new Size(500, 360);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.AddRange(new Control[] { pageArea, nextButton, cancelButton });
            nextButton.Click += OnNext;
            cancelButton.Click += (sender, e) => machine.Trigger(WizardTrigger.Cancel);
            // The machine starts on Load, so the first page is placed once the window is being
            // shown.
            Load += (sender, e) => machine.Start();
        }

        /// <summary>
        /// Makes a page; the welcome page gets the versions when the installer shows them.
        /// </summary>
        public ISolidState ResolveState(Type stateType)
        {
            // Each state type needs a public parameterless constructor.
            var state = (ISolidState)Activator.CreateInstance(stateType);
            if (state is WelcomePage && installer.MakeVersionsVisible)
            {
                // A null VersionInfo or an empty field drops that line; with utilities "2.1" and
                // media "", only the driver and utilities lines are shown.
                VersionInfo versions = installer.Versions;
                ((WelcomePage)state).ShowVersions("Driver version: " + installer.DriverDisplayVersion +
                    (versions == null || versions.utilities == "" ? "" : "\nUtilities version: " + versions.utilities) +
                    (versions == null || versions.media == "" ? "" : "\nMedia version: " + versions.media));
            }
            return state;
        }

        private void OnNext(object sender, EventArgs e)
        {
            // The finish page's Next button reads Finish and sends its own trigger, without asking
            // the page.
            if (machine.CurrentState is FinishPage)
            {
                machine.Trigger(WizardTrigger.Finish);
            }
            else if (((WizardPage)machine.CurrentState).CanGoNext())
            {
                machine.Trigger(WizardTrigger.Next);
            }
        }

        private void OnTransitioned(object sender, TransitionedEventArgs e)
        {
            var page = machine.CurrentState as WizardPage;
            // A state that is not a page, such as ShutdownApplicationState, leaves the window as
            // it is.
            if (page == null)
            {
                return;
            }
            page.Dock = DockStyle.Fill;
            page.BackgroundImage = installer.GetBackground(e.TargetState);
            page.BackgroundImageLayout = ImageLayout.Stretch;
            // Clearing first keeps a single page in the area.
            pageArea.Controls.Clear();
            pageArea.Controls.Add(page);

            nextButton.Text = page is FinishPage ? Messages.Finish : "Next >";
            // With both buttons off on the installing page, only Installed can move the wizard on.
            nextButton.Enabled = !(page is InstallingPage);
            cancelButton.Enabled = !(page is InstallingPage || page is FinishPage);
            if (page is InstallingPage)
            {
                // The continuation uses the UI thread's scheduler, so Installed may touch the form
                // and the machine.
                Task.Run(() => installer.Install(dataSet)).ContinueWith(Installed, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Moves on to the last page, or shows why the install failed and ends the wizard.
        /// </summary>
        private void Installed(Task install)
        {
            if (install.Exception == null)
            {
                machine.Trigger(WizardTrigger.AutoNext);
                return;
            }
            // A faulted task wraps the thrown exception in an AggregateException, so its inner
            // exception carries the message Install threw.
            MessageBox.Show(this, install.Exception.InnerException.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Close();
        }
    }
}
