// Stand-in for the programs the driver package ships and the installer runs, and for Windows'
// rundll32 printui. One program plays each, by the name it is copied under:
//   rundll32 printui.dll,PrintUIEntry /dl /n "<queue>"   deletes the CUPS queue, unless it still
//                                                        has jobs (Windows keeps such a printer)
//   Setup.exe ... -removeonly -f1"<file.ISS>"           the InstallShield uninstaller: removes the
//                                                        registry values the response file names
//                                                        ([Registry] Key=..., Values=a,b)
//   FenmeNoMedia.exe +driver [+uninstall]                sets or removes the media manager's
//                                                        version (HKLM\SOFTWARE\FenmeNo Systems\FenmeNo Media)
//   FenmeNo Kiaro! 50 Utilities.exe +driver +silent       sets, with /removeonly removes, the
//                                                        utilities' version (KUI 50 Version)
//   vcredist_x64.exe, vcredist_x86.exe /q                the runtime: nothing to record
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

static class PackageProgram
{
    const string Version = "1.0";

    static int Main(string[] args)
    {
        string name = Path.GetFileName(Assembly.GetEntryAssembly().Location).ToLowerInvariant();
        bool remove = args.Contains("+uninstall") || args.Contains("/removeonly") || args.Contains("-removeonly");
        if (name == "rundll32")
            return DeleteQueue(args);
        if (name == "setup.exe")
            return RemoveResponseFileValues(args);
        if (name == "fenmenomedia.exe")
            return SetValue(@"SOFTWARE\FenmeNo Systems\FenmeNo Media", "Version", remove);
        if (name == "fenmeno kiaro! 50 utilities.exe")
            return SetValue(@"SOFTWARE\FenmeNo Systems\FenmeNo Kiaro 50", "KUI 50 Version", remove);
        return 0;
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
