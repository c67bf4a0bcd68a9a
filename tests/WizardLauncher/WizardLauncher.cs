using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace FenmeNo.Tests
{
    /// <summary>
    /// Copied beside the wizard in a driver package, so the wizard finds its package: runs the
    /// wizard's Main, answers its message boxes in turn with the results given as arguments, and
    /// writes what they said.
    /// </summary>
    static class WizardLauncher
    {
        static void Main(string[] args)
        {
            Assembly wizard = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DriverInstallWizard.exe"));
            Console.Write(FormTestHelpers.AnswerDialogs(() => wizard.EntryPoint.Invoke(null, null),
                args.Select(a => FormTestHelpers.Answer((DialogResult)Enum.Parse(typeof(DialogResult), a))).ToArray()));
        }
    }
}
