/*
 * Starts the Windows Forms application by filling the shared session state and then opening the
 * port selection form. The display version is stored first, and a blocking warning is shown when
 * that version contains the alpha or gamma marker. The UI language is then picked from the
 * thread's UI culture; SharedFunctions later reads it to pick the status monitor's "-l" argument.
 */
using System;
using System.Windows.Forms;
using QLSControls;

namespace TalvoZo
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, so it stays ahead of the Disclaimer and
            // PortSelect forms.
            Application.SetCompatibleTextRenderingDefault(false);

            // Stored before the checks below, which read it. Both sides are lowercased, so the
            // match ignores case; alpha wins when both markers appear.
            UtilitiesWideSharedMethods.Session.sVersion = UtilitiesWideSharedMethods.UtilityWideSharedMethods.GetDisplayVersionString("FenmeNo QL-111");
            
            // Set the path of the 32/64-bit DLL
            UtilitiesWideSharedMethods.UtilityWideSharedMethods.SetArchitectureSpecificDLLPath();

            //Disclaimer if the version is alpha or gamma
            if (UtilitiesWideSharedMethods.Session.sVersion.ToLower().IndexOf(Strings.STR_ALPHA.ToLower()) > -1)
            {
                Disclaimer disclaimer = new Disclaimer(String.Format(Strings.STR_VERSION_WARNING, Strings.STR_ALPHA));
                // ShowDialog blocks, so PortSelect opens only after the warning is closed.
                disclaimer.ShowDialog();
            }
            else if (UtilitiesWideSharedMethods.Session.sVersion.ToLower().IndexOf(Strings.STR_GAMMA.ToLower()) > -1)
            {
                Disclaimer disclaimer = new Disclaimer(String.Format(Strings.STR_VERSION_WARNING, Strings.STR_GAMMA));
                disclaimer.ShowDialog();
            }
        
            // Only exact culture names match, so "fr-CA" falls through to English.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "fr-FR")
                UtilitiesWideSharedMethods.Session.eLanguage = QlsCftWrapperInterface.LANGUAGE.FRENCH;
            else if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "de-DE")
                UtilitiesWideSharedMethods.Session.eLanguage = QlsCftWrapperInterface.LANGUAGE.GERMAN;
            else if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "tr-TR")
                UtilitiesWideSharedMethods.Session.eLanguage = QlsCftWrapperInterface.LANGUAGE.TURKISH;
            else if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-CN")
                UtilitiesWideSharedMethods.Session.eLanguage = QlsCftWrapperInterface.LANGUAGE.CHINESE;
            else
                UtilitiesWideSharedMethods.Session.eLanguage = QlsCftWrapperInterface.LANGUAGE.ENGLISH;
            
            Application.Run(new PortSelect());
        }
    }
}
