using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace FenmeNo.Tests
{
    static class FormTestHelpers
    {
        /// <summary>
        /// New state folders for stubs/win32 and stubs/QCW; returns the path of the state file of
        /// the printer QL-111.
        /// </summary>
        public static string NewStateFolders()
        {
            string sState = Path.Combine(Path.GetTempPath(), "fenmeno-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(sState, "qcw"));
            Directory.CreateDirectory(Path.Combine(sState, "win32"));
            Environment.SetEnvironmentVariable("QCW_STATE_DIR", Path.Combine(sState, "qcw"));
            Environment.SetEnvironmentVariable("WIN32_STATE_DIR", Path.Combine(sState, "win32"));
            return Path.Combine(sState, "qcw", "QL-111");
        }

        public static Dictionary<string, string> PrinterState(string sPrinterFile)
        {
            return File.ReadAllLines(sPrinterFile).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]);
        }

        public static T Get<T>(object form, string sField)
        {
            return (T)form.GetType().GetField(sField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        public static bool PumpUntil(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 15000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        /// <summary>
        /// Runs action while a timer answers the next window that opens: it records the window's
        /// title and texts, then closes it with the result given. Returns what it recorded.
        /// </summary>
        public static string AnswerNextDialog(Action action, DialogResult eAnswer = DialogResult.Cancel)
        {
            string sSeen = null;
            Form[] existing = Application.OpenForms.Cast<Form>().ToArray();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !existing.Contains(f) && f.Visible && f.GetType().Name != "OperationInProgress");
                if (dialog != null)
                {
                    timer.Stop();
                    // a message box draws its text itself, so its fields are read too
                    IEnumerable<object> fieldValues = dialog.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Select(f => f.GetValue(dialog));
                    sSeen = dialog.Text + "|" + string.Join("|", AllTexts(dialog).Concat(fieldValues.OfType<string>()));
                    dialog.DialogResult = eAnswer;
                    dialog.Close();
                }
            };
            timer.Start();
            action();
            PumpUntil(() => sSeen != null);
            timer.Stop();
            return sSeen;
        }

        private static IEnumerable<string> AllTexts(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c.Text }.Concat(AllTexts(c)));
        }
    }
}
