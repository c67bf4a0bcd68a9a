using System;
using System.Collections.Generic;
using System.Drawing;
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
        /// The driver version shown to the user, from the package's VersionInfo.json.
        /// </summary>
        public virtual string DriverDisplayVersion
        {
            get
            {
                var versions = new JavaScriptSerializer().Deserialize<VersionInfo>(File.ReadAllText(exePath + "VersionInfo.json"));
                return versions.driver;
            }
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
        /// The install as the wizard's pages set it up.
        /// </summary>
        public virtual void Install(InstallerDataSet ids)
        {
            throw new NotImplementedException("The install wizard is not part of this build yet.");
        }

        protected virtual void Preinstall()
        {
        }

        protected virtual void PostInstall()
        {
        }

        protected bool CreatePrinter(string friendlyName, string discoveredModel)
        {
            throw new NotImplementedException("The install wizard is not part of this build yet.");
        }

        /// <summary>
        /// Stages the package's INF in the driver store, so Windows installs the driver when the
        /// printer is plugged in.
        /// </summary>
        protected bool InstallPlugNPlay()
        {
            return (IntPtr.Size == 8 ? DIFx64.DriverPackagePreinstall(infPath, 0) : DIFx32.DriverPackagePreinstall(infPath, 0)) == 0;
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
