namespace DriverInstallWizard
{
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Management;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization.Configuration;
    using System.Security;
    using System.Security.Principal;
    using System.ServiceModel;
    using System.ServiceProcess;
    using System.Threading.Tasks;
    using System.Web;
    using System.Web.Script.Serialization;
    using System.Windows.Forms;

    /// <summary>
    /// Version strings for the driver, utilities and media parts of the package.
    /// </summary>
    class VersionInfo
    {
        public string driver { get; set; }
        public string utilities { get; set; }
        public string media { get; set; }
    }

    /// <summary>
    /// How the printer is connected to the computer.
    /// </summary>
    public enum CommunicationType
    {
        USB,
        Ethernet,
        Parallel
    }
}
