namespace DriverInstallWizard.InstallUI
{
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
        public CommunicationType CommType;
        public CftNetworkDiscovery CftNetworkDiscovery;
    }

    /// <summary>
    /// The network printer found by the discovery page, and its port.
    /// </summary>
    public class CftNetworkDiscovery
    {
        public void AdjustEthernetSettings(bool useIpCom)
        {
            throw new System.NotImplementedException("The install wizard is not part of this build yet.");
        }

        public string CreateEthernetPortKiaro(string prefix)
        {
            throw new System.NotImplementedException("The install wizard is not part of this build yet.");
        }

        public string GetModelName()
        {
            throw new System.NotImplementedException("The install wizard is not part of this build yet.");
        }
    }
}
