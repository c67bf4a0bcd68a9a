/*
 * Static helpers for the printer installers. They restart the print spooler, run a process to
 * completion, read an INFPath registry value, and delete or copy files. They also test the OS
 * version and bitness, and silently remove an InstallShield application by running its cached
 * Setup.exe with a response script that sits next to this executable.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using Microsoft.Win32;
using Environment = System.Environment;
using InteropWrapper = DriverInstallWizard.Interop.InteropWrapper;
using System.Windows.Forms;

namespace DriverInstallWizard.Printer
{
    internal class Utility
    {
        public static void RestartSpooler()
        {
            var service = new ServiceController
                              {
                                  ServiceName = "Spooler",
                                  MachineName = SystemInformation.ComputerName
                              };
            // Stop throws on a stopped service, so a stopped spooler is only started.
            if (service.Status != ServiceControllerStatus.Stopped)
            {
                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped);
            }
            service.Start();
            service.WaitForStatus(ServiceControllerStatus.Running);
        }

        public static void RunCommand(string command, string arguments)
        {
            // Blocks until the process exits; the exit code is not read.
            var myProcess = new Process();
            myProcess.StartInfo.FileName = command;
            myProcess.StartInfo.Arguments = arguments;
            myProcess.StartInfo.UseShellExecute = false;
            myProcess.Start();
            myProcess.WaitForExit();
            myProcess.Close();
        }

        public static string GetInfPath(string keyName)
        {
            var key = Registry.LocalMachine.OpenSubKey(keyName);
            if (key == null) return "";
            // A missing key or a missing value both give an empty string.
            var infPath = (string) key.GetValue("INFPath", "");
            key.Close();
            return infPath;
        }

        public static void DeleteFile(string path)
        {
            if (!File.Exists(path)) return;
            // Clearing attributes first lets read-only files be deleted.
            File.SetAttributes(path, FileAttributes.Normal);
            File.Delete(path);
        }

        public static void CopyFile(string src, string dest)
        {
            if (src == null || dest == null) return;
            // An existing destination is left as it is, not overwritten, and a null path on either
            // side does nothing.
            if (File.Exists(dest)) return;
            File.Copy(src, dest, false);
        }

        public static bool IsXP64()
        {
            // Matches major version 5 with any nonzero minor, such as 5.1 or 5.2. IntPtr.Size 8
            // further limits it to a 64-bit process.
            return (Environment.OSVersion.Platform == PlatformID.Win32NT &&
                    Environment.OSVersion.Version.Major == 5 &&
                    Environment.OSVersion.Version.Minor != 0 &&
                    IntPtr.Size == 8);
        }

        /// <summary>
        /// The bitness of Windows itself, so a 32-bit process on 64-bit Windows gets true.
        /// </summary>
        public static bool Is64BitOS()
        {
            return Environment.Is64BitOperatingSystem;
        }

        public static string NormalizeGUID(string sGUID)
        {
            sGUID = sGUID.Trim();

            // Empty or all-whitespace input makes ElementAt(0) throw. Otherwise each missing brace
            // is added on its own, so "ABC" and "{ABC" both become "{ABC}".
            if (sGUID.ElementAt(0) != '{')
            {
                sGUID = "{" + sGUID; //add opening bracket if it doesn't exist
            }

            if (sGUID.ElementAt(sGUID.Length - 1) != '}')
            {
                sGUID = sGUID + "}"; //add ending bracket if it doesn't exist
            }

            return sGUID;
        }

        public static bool UninstallInstallShieldBasedApplication(string sGUID, string sScriptName)
        {
            var sSetupPath = ""; //path to setup.exe

            // Both branches reach the 32-bit Program Files folder: a 64-bit process must ask for
            // ProgramFiles(x86), while a 32-bit process sees that folder as ProgramFiles.
            if (IntPtr.Size == 8)
            {
                sSetupPath = Environment.GetEnvironmentVariable("ProgramFiles(x86)"); //64 bit
            }
            else
            {
                sSetupPath = Environment.GetEnvironmentVariable("ProgramFiles");   //32 bit
            }

            // e.g. C:\Program Files (x86)\InstallShield Installation Information\{105CDCA4-847F-47DE-9797-F7F99CD9B49B}\Setup.exe
            var sRelativeSetupPath = String.Format("InstallShield Installation Information\\{0}\\Setup.exe", NormalizeGUID(sGUID));

            sSetupPath = Path.Combine(sSetupPath, sRelativeSetupPath);

            if (File.Exists(sSetupPath))
            {
                var scriptPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), sScriptName);

                // Setup runs from a temporary copy in remove-only silent mode, takes its answers
                // from the script given with -f1, and uses language 0x0409. Returning true only
                // means Setup.exe was found and run to exit, not that the removal succeeded.
                var sScriptParameters = "-runfromtemp -l0x0409 -removeonly -s -f1\"" + scriptPath + "\""; //lang id
                RunCommand(sSetupPath, sScriptParameters);
                return true;
            }
            return false;
        }
    }
}
