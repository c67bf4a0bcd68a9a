/*
 * Five named triggers, from Back to Finish, that drive the wizard's movement between steps.
 */
namespace DriverInstallWizard.InstallUI
{
    public enum WizardTrigger
    {
        Back,

        Next,

        AutoNext,

        Cancel,

        Finish
    }
}
