namespace DriverInstallWizard.InstallUI.Pages
{
    using System.Windows.Forms;
    using Solid.State;

    /// <summary>
    /// A page of the install wizard; its controls come with the wizard.
    /// </summary>
    public class WelcomePage : UserControl, ISolidState
    {
        public void Entering(object context) { }

        public void Exiting(object context) { }
    }

    /// <summary>
    /// A page of the install wizard; its controls come with the wizard.
    /// </summary>
    public class CommEthUsbPage : UserControl, ISolidState
    {
        public void Entering(object context) { }

        public void Exiting(object context) { }
    }

    /// <summary>
    /// A page of the install wizard; its controls come with the wizard.
    /// </summary>
    public class CftDiscoveryPage : UserControl, ISolidState
    {
        public void Entering(object context) { }

        public void Exiting(object context) { }
    }

    /// <summary>
    /// A page of the install wizard; its controls come with the wizard.
    /// </summary>
    public class CftSetupPage : UserControl, ISolidState
    {
        public void Entering(object context) { }

        public void Exiting(object context) { }
    }

    /// <summary>
    /// A page of the install wizard; its controls come with the wizard.
    /// </summary>
    public class CftConfirmPage : UserControl, ISolidState
    {
        public void Entering(object context) { }

        public void Exiting(object context) { }
    }

    /// <summary>
    /// A page of the install wizard; its controls come with the wizard.
    /// </summary>
    public class InstallingPage : UserControl, ISolidState
    {
        public void Entering(object context) { }

        public void Exiting(object context) { }
    }

    /// <summary>
    /// A page of the install wizard; its controls come with the wizard.
    /// </summary>
    public class FinishPage : UserControl, ISolidState
    {
        public void Entering(object context) { }

        public void Exiting(object context) { }
    }

    /// <summary>
    /// A page of the install wizard; its controls come with the wizard.
    /// </summary>
    public class SetupEthPage : UserControl, ISolidState
    {
        public void Entering(object context) { }

        public void Exiting(object context) { }
    }
}
