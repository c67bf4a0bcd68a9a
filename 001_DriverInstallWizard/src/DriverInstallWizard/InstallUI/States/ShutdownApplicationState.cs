namespace DriverInstallWizard.InstallUI.States
{
    using System.Windows.Forms;
    using Solid.State;

    /// <summary>
    /// The end of the wizard: entering it closes the program.
    /// </summary>
    public class ShutdownApplicationState : SolidState
    {
        protected override void DoEntering(object context)
        {
            Application.Exit();
        }
    }
}
