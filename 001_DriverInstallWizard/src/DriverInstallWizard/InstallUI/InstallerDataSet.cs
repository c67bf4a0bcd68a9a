namespace DriverInstallWizard.InstallUI
{
    using System;
    using System.Runtime.InteropServices;
    using DriverInstallWizard.Interop;

    /// <summary>
    /// What the wizard's pages gather for the install; the context of the wizard's state machine.
    /// </summary>
    public class InstallerDataSet
    {
        public bool AddingNewPrinter;
        public bool CreateEthernetPort;
        public bool SetAsDefault;
        public bool UseIpCom;
        public string PrinterFriendlyName;
        /// <summary>
        /// The network printer's address, for a model without network discovery.
        /// </summary>
        public string IpAddress;
        public CommunicationType CommType;
        public CftNetworkDiscovery CftNetworkDiscovery;
    }

    /// <summary>
    /// Finds the printers on the network through the network interface library (cftnwif_ql.dll)
    /// beside the wizard, gives the chosen one its address and makes its port.
    /// </summary>
    public class CftNetworkDiscovery
    {
        private const string PortMonitorName = "FenmeNo Kiaro (RENMEVAN) Network Port";

        /// <summary>
        /// A printer on the network, as the library gives it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct CFT_PRINTER
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string Model;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 18)]
            public string MacAddress;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string IpAddress;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string SubnetMask;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Gateway;
        }

        [DllImport("cftnwif_ql.dll")]
        private static extern int CftNwEnumPrinters([Out] CFT_PRINTER[] printers, int max);

        [DllImport("cftnwif_ql.dll")]
        private static extern bool CftNwSetAddress(ref CFT_PRINTER printer);

        private bool useIpCom;

        /// <summary>
        /// The printer chosen on the discovery page, with the address the setup page gives it.
        /// </summary>
        public CFT_PRINTER Printer;

        public CFT_PRINTER[] FindPrinters()
        {
            var printers = new CFT_PRINTER[64];
            Array.Resize(ref printers, CftNwEnumPrinters(printers, printers.Length));
            return printers;
        }

        /// <summary>
        /// Gives the chosen printer its address settings. Its port reaches it by its IP address
        /// when useIpCom, else by its MAC address, which stays when the IP address changes.
        /// </summary>
        public void AdjustEthernetSettings(bool useIpCom)
        {
            this.useIpCom = useIpCom;
            if (!CftNwSetAddress(ref Printer))
            {
                throw new Exception(Messages.EthernetPortCreateError);
            }
        }

        /// <summary>
        /// Adds the chosen printer's port to the network port monitor; returns its name.
        /// </summary>
        public string CreateEthernetPortKiaro(string prefix)
        {
            string portName = prefix + (useIpCom ? Printer.IpAddress : Printer.MacAddress.Replace(":", ""));
            if (!InteropWrapper.AddPort(portName, PortMonitorName))
            {
                throw new Exception(Messages.EthernetPortCreateError);
            }
            return portName;
        }

        /// <summary>
        /// The chosen printer's model, which is the name of its driver.
        /// </summary>
        public string GetModelName()
        {
            return Printer.Model;
        }
    }
}
