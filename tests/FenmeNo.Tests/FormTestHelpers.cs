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
        /// Runs action while a timer answers the windows that open, one answer each in turn; each
        /// window's title and texts are recorded first. Returns what was recorded.
        /// </summary>
        public static string AnswerDialogs(Action action, params Action<Form>[] answers)
        {
            List<string> listSeen = new List<string>();
            HashSet<Form> handled = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !handled.Contains(f) && f.Visible && !new[] { "OperationInProgress", "UninstallDialog" }.Contains(f.GetType().Name));
                if (dialog != null && listSeen.Count < answers.Length)
                {
                    handled.Add(dialog);
                    // a message box draws its text itself, so its fields are read too
                    IEnumerable<object> fieldValues = dialog.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Select(f => f.GetValue(dialog));
                    listSeen.Add(dialog.Text + "|" + string.Join("|", AllTexts(dialog).Concat(fieldValues.OfType<string>())));
                    answers[listSeen.Count - 1](dialog);
                }
            };
            timer.Start();
            action();
            PumpUntil(() => listSeen.Count == answers.Length);
            timer.Stop();
            return string.Join("\n", listSeen);
        }

        /// <summary>
        /// Closes a window with this result.
        /// </summary>
        public static Action<Form> Answer(DialogResult eAnswer)
        {
            return dialog =>
            {
                dialog.DialogResult = eAnswer;
                dialog.Close();
            };
        }

        public static string AnswerNextDialog(Action action)
        {
            return AnswerDialogs(action, Answer(DialogResult.Cancel));
        }

        /// <summary>
        /// The control of this type whose text starts with the one given, anywhere in the window.
        /// </summary>
        public static T Find<T>(Control parent, string sText) where T : Control
        {
            return parent.Controls.Cast<Control>().Select(c => (c is T && c.Text.StartsWith(sText)) ? (T)c : Find<T>(c, sText)).FirstOrDefault(c => c != null);
        }

        private static IEnumerable<string> AllTexts(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c.Text }.Concat(AllTexts(c)));
        }
    }
}
