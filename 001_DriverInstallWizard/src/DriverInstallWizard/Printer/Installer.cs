using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using DriverInstallWizard.InstallUI;
using DriverInstallWizard.Interop;
using Microsoft.Win32;
using SetupApiWrapper;
using Solid.State;

namespace DriverInstallWizard.Printer
{
    /// <summary>
    /// Installs one model's driver package: the package's files, its wizard pages and the steps of
    /// the install. Each model sets the fields in its constructor.
    /// </summary>
    internal abstract class Installer
    {
        #region Data Members //<editor-fold defaultstate="collapsed">
        /// <summary>
        /// The folder of the wizard, ending with a separator.
        /// </summary>
        protected string exePath;
        protected string modelName;
        protected string displayName;
        protected string infPath;
        /// <summary>
        /// Files the package must hold, relative to exePath.
        /// </summary>
        protected string[] neededFiles;
        protected string portPrefix;
        protected string portName;
        #endregion

        #region Package //<editor-fold defaultstate="collapsed">
        public string DisplayName
        {
            get { return displayName; }
        }

        /// <summary>
        /// The needed files the package lacks.
        /// </summary>
        public string[] MissingFiles()
        {
            return neededFiles.Where(file => !File.Exists(exePath + file)).ToArray();
        }

        /// <summary>
        /// The package's driver version: the second field of its INF's DriverVer line, or "0.0"
        /// when the INF cannot be read.
        /// </summary>
        public string Version
        {
            get
            {
                using (var infFile = new InfFile(infPath))
                {
                    if (infFile.Open() == 0)
                    {
                        InfLine line = infFile.FindFirstKey("Version", "DriverVer");
                        if (line != null && line.GetFieldCount() >= 2)
                        {
                            return line.GetString(2);
                        }
                    }
                }
                return "0.0";
            }
        }

        /// <summary>
        /// The versions of the package's VersionInfo.json; null when it has none.
        /// </summary>
        public VersionInfo Versions
        {
            get
            {
                string file = exePath + "VersionInfo.json";
                return File.Exists(file) ? new JavaScriptSerializer().Deserialize<VersionInfo>(File.ReadAllText(file)) : null;
            }
        }

        /// <summary>
        /// The driver version shown to the user, from the package's VersionInfo.json.
        /// </summary>
        public virtual string DriverDisplayVersion
        {
            get { return Versions.driver; }
        }

        /// <summary>
        /// True when the installed driver is the one of this package: the version recorded at
        /// install equals Version.
        /// </summary>
        public virtual bool IsInstalledDriverThisVersion()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\FenmeNo Systems\" + modelName))
            {
                return key != null && Version.Equals(key.GetValue("Version"));
            }
        }
        #endregion

        #region Wizard //<editor-fold defaultstate="collapsed">
        public virtual bool MakeVersionsVisible
        {
            get { return false; }
        }

        public virtual CommunicationType DefaultCommunication
        {
            get { return CommunicationType.USB; }
        }

        public virtual bool UseCftNetworkDiscovery()
        {
            return false;
        }

        public abstract SolidMachine<WizardTrigger> GetInstallWizardStateMachine(InstallerDataSet context);

        public abstract Bitmap GetBackground(Type page);
        #endregion

        #region Install //<editor-fold defaultstate="collapsed">
        /// <summary>
        /// The install as the wizard's pages set it up, for a model whose network printer is
        /// reached through a Standard TCP/IP port named portPrefix + its IP address. Any throw
        /// skips the later steps.
        /// </summary>
        public virtual void Install(InstallerDataSet ids)
        {
            if (!ids.AddingNewPrinter)
            {
                Preinstall();
            }

            if (ids.CreateEthernetPort)
            {
                portName = portPrefix + ids.IpAddress;
                if (!InteropWrapper.AddPort(portName, "Standard TCP/IP Port"))
                {
                    throw new Exception(Messages.EthernetPortCreateError);
                }
                if (!CreatePrinter(ids.PrinterFriendlyName, modelName))
                {
                    throw new Exception(Messages.PrinterCreateError);
                }
            }

            if (ids.SetAsDefault && ids.PrinterFriendlyName != null)
            {
                InteropWrapper.SetDefaultPrinter(ids.PrinterFriendlyName);
            }

            if (!InstallPlugNPlay())
            {
                throw new Exception(Messages.DriverInstallError);
            }

            RecordInfLocation();
            RecordDriverVersion();

            if (!ids.AddingNewPrinter)
            {
                PostInstall();
            }
        }

        protected virtual void Preinstall()
        {
        }

        /// <summary>
        /// Installs the utilities of the package's shared folder, named after the model.
        /// </summary>
        protected virtual void PostInstall()
        {
            Utility.RunCommand(exePath + @"..\shared\" + displayName + " Utilities.exe", "+driver +silent");
        }

        /// <summary>
        /// Installs the printer on portName with the driver of that name from the package's INF;
        /// true when it is there afterwards.
        /// </summary>
        protected bool CreatePrinter(string friendlyName, string discoveredModel)
        {
            Utility.RunCommand("rundll32", string.Format("printui.dll,PrintUIEntry /if /q /b \"{0}\" /f \"{1}\" /r \"{2}\" /m \"{3}\"",
                friendlyName, infPath, portName, discoveredModel));
            return PrinterSettings.InstalledPrinters.Cast<string>().Contains(friendlyName);
        }

        /// <summary>
        /// Stages the package's INF in the driver store, so Windows installs the driver when the
        /// printer is plugged in. A package staged before (ERROR_ALREADY_EXISTS) also counts.
        /// </summary>
        protected bool InstallPlugNPlay()
        {
            int result = IntPtr.Size == 8 ? DIFx64.DriverPackagePreinstall(infPath, 0) : DIFx32.DriverPackagePreinstall(infPath, 0);
            return result == 0 || result == 183;
        }

        /// <summary>
        /// Records where the package's INF is, for the uninstall.
        /// </summary>
        protected void RecordInfLocation()
        {
            SetModelValue("INFPath", infPath);
        }

        /// <summary>
        /// Records the installed driver version, for IsInstalledDriverThisVersion.
        /// </summary>
        protected void RecordDriverVersion()
        {
            SetModelValue("Version", Version);
        }

        private void SetModelValue(string valueName, string value)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\FenmeNo Systems\" + modelName))
            {
                key.SetValue(valueName, value);
            }
        }
        #endregion
    }
}
