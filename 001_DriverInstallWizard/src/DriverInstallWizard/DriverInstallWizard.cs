/*
 * Plain data types: a record of three version strings (driver, utilities, media) and three
 * connection kinds.
 */
namespace DriverInstallWizard
{
    class VersionInfo
    {
        public string driver { get; set; }
        public string utilities { get; set; }
        public string media { get; set; }
    }

    public enum CommunicationType
    {
        USB,
        Ethernet,
        Parallel
    }
}
