using System;
using System.Windows.Forms;
using UtilitiesWideSharedMethods;

namespace QL111StatusMonitor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application. The Maintenance Utility starts it as
        /// QL111StatusMonitor.exe -p "printer" -l en|fr|de|tr|zh.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Set the path of the 32/64-bit DLL before the first call into it.
            UtilityWideSharedMethods.SetArchitectureSpecificDLLPath();

            // The language is set before the first form opens.
            if (!UtilityWideSharedMethods.ParseCommandLineForLanguage(args, ref Session.eLanguage))
            {
                Session.eLanguage = UtilityWideSharedMethods.GetDefaultLanguage();
            }
            UtilityWideSharedMethods.SetLanguage(Session.eLanguage);

            string sPrinterName = string.Empty;
            UtilityWideSharedMethods.ParseCommandLineForPrinter(args, ref sPrinterName);
            Session.printer = new Printer(sPrinterName, GetPortName(sPrinterName));

            // The title is built before our own window exists, so only another monitor of the
            // same printer can match it.
            Session.sWindowText = UtilityWideSharedMethods.CreateUtilitiesTitle(QL111StatusMonitorRes.IDS_QL111_STATUS_MONITOR, sPrinterName);
            if (UtilityWideSharedMethods.IsPrinterAlreadyBeingMonitored(Session.sWindowText))
            {
                return;
            }

            Session.sDriverName = "FenmeNo QL-111";
            Session.sVersion = UtilityWideSharedMethods.GetDisplayVersionString(Session.sDriverName);

            Application.Run(new StatusMonitorForm());
        }

        /// <summary>
        /// The port of the QL-111 printer of this name, read through WMI; empty when there is none.
        /// </summary>
        private static string GetPortName(string sPrinterName)
        {
            try
            {
                System.Management.ManagementScope scope = new System.Management.ManagementScope(System.Management.ManagementPath.DefaultPath);
                scope.Connect();
                System.Management.SelectQuery query = new System.Management.SelectQuery();
                query.QueryString = "Select * from win32_Printer where DriverName='FenmeNo QL-111'";
                System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher(scope, query);
                foreach (System.Management.ManagementObject moPrinter in searcher.Get())
                {
                    if (sPrinterName.Equals(moPrinter["DeviceID"].ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        return moPrinter["PortName"].ToString();
                    }
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }
    }
}
