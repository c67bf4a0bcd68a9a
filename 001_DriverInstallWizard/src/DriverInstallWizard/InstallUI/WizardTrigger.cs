namespace DriverInstallWizard.InstallUI
{
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization.Configuration;
    using System.Security;
    using System.Security.Principal;

    /// <summary>
    /// Triggers the wizard reacts to when moving between steps.
    /// </summary>
    public enum WizardTrigger
    {
        Back,

        Next,

        AutoNext,

        Cancel,

        Finish
    }
}
