using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace DriverInstallWizard
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode, CompilerGenerated]
    internal class Messages
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("DriverInstallWizard.Messages", typeof(Messages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string Cancel
        {
            get
            {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        internal static string CompleteFields
        {
            get
            {
                return ResourceManager.GetString("CompleteFields", resourceCulture);
            }
        }

        internal static string CouldNotFindFiles
        {
            get
            {
                return ResourceManager.GetString("CouldNotFindFiles", resourceCulture);
            }
        }

        internal static string DifferentVersion
        {
            get
            {
                return ResourceManager.GetString("DifferentVersion", resourceCulture);
            }
        }

        internal static string DriverInstallError
        {
            get
            {
                return ResourceManager.GetString("DriverInstallError", resourceCulture);
            }
        }

        internal static string DriverUninstall
        {
            get
            {
                return ResourceManager.GetString("DriverUninstall", resourceCulture);
            }
        }

        internal static string EthernetPortCreateError
        {
            get
            {
                return ResourceManager.GetString("EthernetPortCreateError", resourceCulture);
            }
        }

        internal static string Finish
        {
            get
            {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }

        internal static string MissingFiles
        {
            get
            {
                return ResourceManager.GetString("MissingFiles", resourceCulture);
            }
        }

        internal static string NoPrinters
        {
            get
            {
                return ResourceManager.GetString("NoPrinters", resourceCulture);
            }
        }

        internal static string NoSpooler
        {
            get
            {
                return ResourceManager.GetString("NoSpooler", resourceCulture);
            }
        }

        internal static string Off
        {
            get
            {
                return ResourceManager.GetString("Off", resourceCulture);
            }
        }

        internal static string On
        {
            get
            {
                return ResourceManager.GetString("On", resourceCulture);
            }
        }

        internal static string PartialInstall
        {
            get
            {
                return ResourceManager.GetString("PartialInstall", resourceCulture);
            }
        }

        internal static string PrinterCreateError
        {
            get
            {
                return ResourceManager.GetString("PrinterCreateError", resourceCulture);
            }
        }

        internal static string PrinterDeleteError
        {
            get
            {
                return ResourceManager.GetString("PrinterDeleteError", resourceCulture);
            }
        }

        internal static string SuccessfulUninstall
        {
            get
            {
                return ResourceManager.GetString("SuccessfulUninstall", resourceCulture);
            }
        }

        internal static string UninstallFailed
        {
            get
            {
                return ResourceManager.GetString("UninstallFailed", resourceCulture);
            }
        }

        internal static string UnsuccessfulUninstall
        {
            get
            {
                return ResourceManager.GetString("UnsuccessfulUninstall", resourceCulture);
            }
        }

        internal static string WizardProblem
        {
            get
            {
                return ResourceManager.GetString("WizardProblem", resourceCulture);
            }
        }

        internal Messages()
        {
        }
    }
}
