/*
 * Reads and writes single key values in an INI file through the Win32 private profile functions,
 * using the file path fixed by the constructor for every call.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace DriverInstallWizard
{
    public class IniReaderWriter
    {
        public string path;

        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public IniReaderWriter(string INIPath)
        {
            path = INIPath;
        }

        //METHODS
        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, path);
        }

        public string IniReadValue(string Section, string Key)
        {
            var value = new StringBuilder(255);
            // The 255-character buffer returns at most 254 characters plus the terminator, so a
            // longer value comes back cut short; a missing section or key gives the empty default.
            GetPrivateProfileString(Section, Key, "", value, 255, path);
            return value.ToString();
        }
    }
}
