// Stand-in for the programs the driver package ships and the installer runs, and for Windows'
// rundll32 printui. One program plays each, by the name it is copied under:
//   rundll32 printui.dll,PrintUIEntry /dl /n "<queue>"   deletes the CUPS queue, unless it still
//                                                        has jobs (Windows keeps such a printer)
//   rundll32 printui.dll,PrintUIEntry /if /b "<queue>"   installs the driver the INF names
//     /f "<inf>" /r "<port>" /m "<driver>"               (a line of WIN32_STATE_DIR's drivers) and
//                                                        a CUPS queue on the port's printer: the
//                                                        address after the port's prefix_; and the
//                                                        INF's LanguageMonitor="<name>,<dll>"
//   Setup.exe ... -removeonly -f1"<file.ISS>"           the InstallShield uninstaller: removes the
//                                                        registry values the response file names
//                                                        ([Registry] Key=..., Values=a,b), then
//                                                        its own folder
//   FenmeNoMedia.exe +driver [+uninstall]                sets or removes the media manager's
//                                                        version (HKLM\SOFTWARE\FenmeNo Systems\FenmeNo Media)
//   FenmeNo Kiaro! 50 Utilities.exe +driver +silent       sets, with /removeonly removes, the
//                                                        utilities' version (KUI 50 Version)
//   FenmeNo Kiaro! Utilities.exe +driver +silent          sets the utilities' version (KUI Version)
//                                                        and, as an InstallShield setup, leaves
//                                                        its uninstaller: a copy of this program as
//                                                        %ProgramFiles(x86)%\InstallShield Installation
//                                                        Information\{A66D9F9A-...}\Setup.exe
//   vcredist_x64.exe, vcredist_x86.exe /q                the runtime: nothing to record
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Win32;

static class PackageProgram
{
    const string Version = "1.0";

    static int Main(string[] args)
    {
        string name = Path.GetFileName(Assembly.GetEntryAssembly().Location).ToLowerInvariant();
        bool remove = args.Contains("+uninstall") || args.Contains("/removeonly") || args.Contains("-removeonly");
        if (name == "rundll32")
            return args.Contains("/if") ? AddQueue(args) : DeleteQueue(args);
        if (name == "setup.exe")
            return RemoveResponseFileValues(args);
        if (name == "fenmenomedia.exe")
            return SetValue(@"SOFTWARE\FenmeNo Systems\FenmeNo Media", "Version", remove);
        if (name == "fenmeno kiaro! 50 utilities.exe")
            return SetValue(@"SOFTWARE\FenmeNo Systems\FenmeNo Kiaro 50", "KUI 50 Version", remove);
        if (name == "fenmeno kiaro! utilities.exe")
        {
            string uninstaller = Path.Combine(Environment.GetEnvironmentVariable("ProgramFiles(x86)"), "InstallShield Installation Information", "{A66D9F9A-F208-4F67-BEB9-88819AD2E03F}");
            Directory.CreateDirectory(uninstaller);
            File.Copy(Assembly.GetEntryAssembly().Location, Path.Combine(uninstaller, "Setup.exe"), true);
            return SetValue(@"SOFTWARE\FenmeNo Systems\FenmeNo Kiaro", "KUI Version", remove);
        }
        return 0;
    }

    static string Argument(string[] args, string option)
    {
        int i = Array.IndexOf(args, option);
        return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
    }

    static int AddQueue(string[] args)
    {
        string queue = Argument(args, "/b"), inf = Argument(args, "/f"), port = Argument(args, "/r"), driver = Argument(args, "/m");
        string state = Environment.GetEnvironmentVariable("WIN32_STATE_DIR");
        string[] ports = File.ReadAllLines(Path.Combine(state, "ports"));
        if (queue == null || driver == null || inf == null || !File.Exists(inf = inf.Replace('\\', '/')) || !ports.Any(l => l.StartsWith(port + "|")))
            return 1;
        string text = File.ReadAllText(inf);
        var version = Regex.Match(text, @"DriverVer\s*=\s*[^,\r\n]*,\s*([\d.]+)");
        if (!text.Contains("\"" + driver + "\"") || !version.Success)
            return 1;
        string drivers = Path.Combine(state, "drivers");
        if (!File.Exists(drivers) || !File.ReadAllLines(drivers).Any(l => l.StartsWith("3|" + driver + "|")))
            File.AppendAllText(drivers, "3|" + driver + "|Windows x64||||||||" + version.Groups[1].Value + "\n");
        var monitor = Regex.Match(text, "LanguageMonitor\\s*=\\s*\"([^,\"]+),([^\"]+)\"");
        string monitors = Path.Combine(state, "monitors");
        if (monitor.Success && (!File.Exists(monitors) || !File.ReadAllLines(monitors).Contains(monitor.Groups[1].Value)))
        {
            File.AppendAllText(monitors, monitor.Groups[1].Value + "\n");
            File.WriteAllText(Path.Combine(state, "System32", monitor.Groups[2].Value), "");
        }
        // the QL-111's stand-in PPD with this driver's name as NickName, which CUPS reports as
        // printer-make-and-model
        string ppd = Path.GetTempFileName();
        using (var reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("QL111.ppd")))
            File.WriteAllText(ppd, reader.ReadToEnd().Replace("FenmeNo QL-111", driver));
        string address = port.Substring(port.IndexOf('_') + 1);
        Run("lpadmin", "-p \"" + queue + "\" -E -v socket://" + address + " -P " + ppd);
        File.Delete(ppd);
        return Run("lpstat", "-v \"" + queue + "\"").Trim() == "" ? 1 : 0;
    }

    static int DeleteQueue(string[] args)
    {
        int i = Array.IndexOf(args, "/n");
        if (!args.Contains("/dl") || i < 0 || i + 1 >= args.Length)
            return 1;
        if (Run("lpstat", "-o \"" + args[i + 1] + "\"").Trim() != "")
            return 1;
        Run("lpadmin", "-x \"" + args[i + 1] + "\"");
        return 0;
    }

    static int RemoveResponseFileValues(string[] args)
    {
        string responseFile = args.Where(a => a.StartsWith("-f1")).Select(a => a.Substring(3).Replace('\\', '/')).FirstOrDefault();
        if (!args.Contains("-removeonly") || responseFile == null || !File.Exists(responseFile))
            return 1;
        string[] lines = File.ReadAllLines(responseFile);
        string key = lines.Where(l => l.StartsWith("Key=")).Select(l => l.Substring(4)).FirstOrDefault();
        string[] values = lines.Where(l => l.StartsWith("Values=")).SelectMany(l => l.Substring(7).Split(',')).ToArray();
        foreach (string value in values)
            SetValue(key, value.Trim(), true);
        Directory.Delete(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), true);
        return 0;
    }

    static int SetValue(string keyName, string valueName, bool remove)
    {
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyName))
        {
            if (remove)
                key.DeleteValue(valueName, false);
            else
                key.SetValue(valueName, Version);
        }
        return 0;
    }

    static string Run(string program, string arguments)
    {
        var process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }
}
