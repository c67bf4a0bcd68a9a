using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace FenmeNo.Tests
{
    /// <summary>
    /// Copied beside the wizard in a driver package, so the wizard finds its package: runs the
    /// wizard's Main and takes the steps given as arguments in turn, writing what each window
    /// said. A result (OK, Yes, No, Cancel) closes the message box that is open with it; on the
    /// install wizard, @Name clicks its control of that name and @Name=value sets the text, the
    /// check or the list choice; +file=text writes the text to that file of the working folder
    /// (the stand-ins' state). Five seconds after the last step, or after two
    /// minutes, the program is ended, and that is written too.
    /// </summary>
    static class WizardLauncher
    {
        static void Main(string[] args)
        {
            Assembly wizard = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DriverInstallWizard.exe"));
            var steps = new Queue<string>(args);
            var seen = new List<string>();
            var handled = new HashSet<Form>();
            int ticks = 0, idleTicks = 0;
            bool clicking = false, ended = false;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                if (++ticks == 1200 || (steps.Count == 0 && ++idleTicks == 50))
                {
                    ended = true;
                    Application.Exit();
                }
                if (steps.Count == 0 || clicking)
                    return;
                if (steps.Peek().StartsWith("+"))
                {
                    string[] file = steps.Dequeue().Substring(1).Split(new[] { '=' }, 2);
                    File.WriteAllText(file[0], file[1]);
                    return;
                }
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !handled.Contains(f) && f.GetType().Name != "UninstallDialog");
                Control next = form == null ? null : form.Controls.Find("Next", true).FirstOrDefault();
                bool wizardStep = steps.Peek().StartsWith("@");
                if (form == null || (next == null) == wizardStep || (next != null && !next.Enabled))
                    return;
                // a message box draws its text itself, so its fields are read too
                IEnumerable<object> fieldValues = next != null ? new object[0] : form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Select(f => f.GetValue(form));
                string page = next == null ? form.Text : form.Controls[0].Controls[0].GetType().Name;
                seen.Add(page + "|" + string.Join("|", AllTexts(form).Concat(fieldValues.OfType<string>())));
                string step = steps.Dequeue();
                if (!wizardStep)
                {
                    handled.Add(form);
                    FormTestHelpers.Answer((DialogResult)Enum.Parse(typeof(DialogResult), step))(form);
                    return;
                }
                string[] parts = step.Substring(1).Split(new[] { '=' }, 2);
                Control control = form.Controls.Find(parts[0], true)[0];
                // clicked after this tick, as a click can open a message box that the next ticks answer
                clicking = parts.Length == 1;
                if (clicking)
                    form.BeginInvoke((Action)(() =>
                    {
                        clicking = false;
                        control.GetType().GetMethod("PerformClick").Invoke(control, null);
                    }));
                else if (control is CheckBox)
                    ((CheckBox)control).Checked = bool.Parse(parts[1]);
                else if (control is ListBox)
                    ((ListBox)control).SelectedIndex = int.Parse(parts[1]);
                else
                    control.Text = parts[1];
            };
            timer.Start();
            wizard.EntryPoint.Invoke(null, null);
            Console.Write(string.Join("\n", seen) + (ended ? "\n(ended by the launcher)" : ""));
        }

        private static IEnumerable<string> AllTexts(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c.Text }.Concat(AllTexts(c)));
        }
    }
}
