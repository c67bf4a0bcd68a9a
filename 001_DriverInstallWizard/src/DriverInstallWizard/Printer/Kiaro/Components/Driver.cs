/*
 * Handles the printer driver part of the install. It finds two things: driver packages staged in
 * the Windows inf folder whose inf lists the model, and drivers registered with the spooler under
 * the model name. Either one is enough for IsInstalled to report the component as present.
 * Uninstall restarts the spooler, deletes the registered drivers and then the staged packages,
 * restarts the spooler again and clears two registry values. Its result is a fresh IsInstalled
 * check, so true means something survived. Staged versions come from the inf DriverVer line, and
 * installed versions come from the spooler's packed 64-bit version number.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using SetupApiWrapper;
using Microsoft.Win32;
using DriverInstallWizard.Interop;

namespace DriverInstallWizard.Printer.Kiaro.Components
{
    class Driver : Component
    {
        #region Data Members //</editor-fold>
        protected string _name;
        #endregion

        #region Constructor //<editor-fold defaultstate="collapsed">
        public Driver()
        {
            _name = "FenmeNo Kiaro! Driver";
        }
        #endregion

        #region IComponent Members //<editor-fold defaultstate="collapsed">
        public string Name 
        {
            get{ return _name;}
        }

        public bool IsInstalled()
        {
            // Both lists are rebuilt on every call, by scanning the inf folder and querying the
            // spooler, so this check does file and spooler I/O each time it runs.
            return (GetStagedVersions().Count + GetInstalledVersions().Count) > 0;
        }

        public bool Uninstall()
        {
            // The first restart clears what the spooler has loaded before the deletions. The
            // second restart makes it start again without the removed drivers.
            Utility.RestartSpooler();
            DeleteInstalledDrivers();
            DeleteStagedDrivers();
            Utility.RestartSpooler();

            DeleteRegistryValue("SOFTWARE\\FenmeNo Systems\\FenmeNo Kiaro", "INFPath");
            DeleteRegistryValue("SOFTWARE\\FenmeNo Systems\\FenmeNo Kiaro", "Version");

            // This is the post-removal install state, not a success flag: false means nothing
            // matching remains.
            return IsInstalled();
        }

        /// <summary>
        /// The key is opened writable because DeleteValue needs write access. The method returns
        /// true when the key or the value is already absent. After a delete it returns true only if
        /// a re-read finds the value gone.
        /// </summary>
        protected virtual bool DeleteRegistryValue(string keyName, string valName)
        {
            bool success = true;
            using( RegistryKey key = Registry.LocalMachine.OpenSubKey( keyName, true ) )
            {
                if( key != null && key.GetValue( valName ) != null )
                {
                    key.DeleteValue( valName );
                    success = (key.GetValue( valName ) == null);
                }
            }
            return success;
        }

        public bool NeededForFullInstall()
        {
            return true;
        }

        public bool CountsTowardsPartialInstall()
        {
            return true;
        }
        #endregion IComponent Members //</editor-fold>

        #region Driver Specific //<editor-fold defaultstate="collapsed">
        /// <summary>
        /// Each matching oem*.inf adds one entry, so two staged packages give two entries, even
        /// with equal versions. An inf whose version can't be read adds "0.0".
        /// </summary>
        public List<string> GetStagedVersions()
        {
            var versions = new List<string>();

            // Windows stores staged third-party packages in this folder under oemN.inf names, so
            // only those files are scanned.
            var stagedInfs = Directory.GetFiles("C:\\Windows\\inf", "oem*.inf");
            foreach( var infFile in stagedInfs )
            {
                if( InfContainsModel( infFile, Info._modelName ) )
                {
                    versions.Add( GetInfVersion( infFile ) );
                }
            }

            return versions;
        }

        public List<string> GetInstalledVersions()
        {
            var versions = new List<string>();

            var drivers = InteropWrapper.GetInstalledPrinterDrivers();
            // String.Equals here is ordinal and case-sensitive, so the spooler's driver name must
            // match the model name exactly.
            foreach( var driver in drivers.Where( driver => driver.pName.Equals( Info._modelName ) ) )
            {
                versions.Add( Parse64BitVersion( driver.dwlDriverVersion ) );
            }

            return versions;
        }
        #endregion Driver Specific //</editor-fold>

        #region Helper Functions //<editor-fold defaultstate="collapsed">
        /// <summary>
        /// Runs the same scan as GetStagedVersions but keeps the full paths, which
        /// DeleteStagedDrivers needs.
        /// </summary>
        private List<string> GetStagedInfs()
        {
            var stagedInfs = new List<string>();
            foreach( var infFile in Directory.GetFiles( "C:\\Windows\\inf", "oem*.inf" ) )
            {
                if( InfContainsModel( infFile, Info._modelName ) )
                {
                    stagedInfs.Add( infFile );
                }
            }
            return stagedInfs;
        }

        private void DeleteStagedDrivers()
        {
            var stagedInfs = GetStagedInfs();
            foreach( var inf in stagedInfs )
            {
                // Strips the folder from the path, because SetupUninstallOEMInf takes only the inf
                // file name. For example, "C:\Windows\inf\oem12.inf" becomes "oem12.inf".
                string infName = inf.Remove(0, inf.LastIndexOf('\\')+1);
                InteropWrapper.SetupUninstallOEMInf(infName, InteropWrapper.SetupUOInfFlags.SUOI_FORCEDELETE, IntPtr.Zero);
            }
        }

        private void DeleteInstalledDrivers()
        {
            // Even if the driver doesn't exist, delete for safety.
            InteropWrapper.DeletePrinterDriverEx( "", "Windows NT x86", Info._modelName, 1, 0 );
            // Return values are ignored, so a driver that isn't there doesn't stop the remaining
            // deletions.
            InteropWrapper.DeletePrinterDriverEx( "", "Windows x64", Info._modelName, 1, 0 );

            // Also delete the 'D' model, as we previously renamed it.
            InteropWrapper.DeletePrinterDriverEx( "", "Windows NT x86", "FenmeNo Kiaro D", 1, 0 );
            InteropWrapper.DeletePrinterDriverEx( "", "Windows x64", "FenmeNo Kiaro D", 1, 0 );
        }

        /// <summary>
        /// Open returning 0 means success here. A file that can't be opened counts as not
        /// containing the model. A match means the named section has a key equal to the model name.
        /// </summary>
        private bool InfContainsModel( string infPath, string model )
        {
            bool found = false;
            var infFile = new InfFile( infPath );
            uint result = infFile.Open();
            if( result == 0 )
            {
                var line = infFile.FindFirstKey( "Talvirio-Med", model );
                found = (line != null);
                infFile.Close();
                infFile.Dispose();
            }
            return found;
        }

        /// <summary>
        /// Returns "0.0" when the inf cannot be opened or its DriverVer line is missing or has fewer
        /// than two fields.
        /// </summary>
        private string GetInfVersion( string infPath )
        {
            var version = "0.0";
            var infFile = new InfFile( infPath );
            uint result = infFile.Open();
            if( result == 0 )
            {
                var line = infFile.FindFirstKey( "Version", "DriverVer" );
                if( line != null && line.GetFieldCount() >= 2 )
                {
                    // Field 1 of a DriverVer line is the date, so field 2 is the version string.
                    version = line.GetString(2);
                }
                infFile.Close();
                infFile.Dispose();
            }
            return version;
        }

        private string Parse64BitVersion( ulong version )
        {
            var version1 = (UInt16)((version & 0xffff000000000000) >> 48);
            UInt16 version2 = (UInt16)((version & 0x0000ffff00000000) >> 32);
            UInt16 version3 = (UInt16)((version & 0x00000000ffff0000) >> 16);
            UInt16 version4 = (UInt16)(version & 0x000000000000ffff);
            return string.Format( "{0}.{1}.{2}.{3}", version1, version2, version3, version4 );
        }
        #endregion Helper Functions //</editor-fold>
    }
}
