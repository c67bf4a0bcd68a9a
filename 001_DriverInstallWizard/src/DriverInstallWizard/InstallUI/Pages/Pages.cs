namespace DriverInstallWizard.InstallUI.Pages
{
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Solid.State;

    /// <summary>
    /// A page of the install wizard, shown over its background: it reads the InstallerDataSet
    /// when it is entered and fills it as the user chooses. Its controls are named, so a caller
    /// can find them.
    /// </summary>
    public class WizardPage : UserControl, ISolidState
    {
        private int top = 100;

        protected InstallerDataSet DataSet { get; private set; }

        public virtual void Entering(object context)
        {
            DataSet = (InstallerDataSet)context;
        }

        public virtual void Exiting(object context)
        {
        }

        /// <summary>
        /// Whether Next may leave the page; a page that refuses tells the user why.
        /// </summary>
        public virtual bool CanGoNext()
        {
            return true;
        }

        /// <summary>
        /// Adds a control below the ones before it, with a label in front when one is given.
        /// </summary>
        protected T Add<T>(T control, string name, string label = null) where T : Control
        {
            if (label != null)
            {
                Controls.Add(new Label { Text = label, Location = new Point(20, top + 3), AutoSize = true, BackColor = Color.Transparent });
            }
            control.Name = name;
            control.Location = new Point(label != null ? 160 : 20, top);
            control.Width = label != null ? 200 : 440;
            Controls.Add(control);
            top += control.Height + 8;
            return control;
        }

        /// <summary>
        /// True when every text box is filled in; otherwise asks for them.
        /// </summary>
        protected bool FieldsComplete()
        {
            if (Controls.OfType<TextBox>().Any(box => box.Text.Trim() == ""))
            {
                MessageBox.Show(this, Messages.CompleteFields, ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The first page; it shows the package's versions when the installer makes them visible.
    /// </summary>
    public class WelcomePage : WizardPage
    {
        public void ShowVersions(string versions)
        {
            Add(new Label { Text = versions, AutoSize = true, BackColor = Color.Transparent }, "Versions");
        }
    }

    /// <summary>
    /// Chooses how the printer is connected: USB or Ethernet.
    /// </summary>
    public class CommEthUsbPage : WizardPage
    {
        private readonly RadioButton usb, ethernet;

        public CommEthUsbPage()
        {
            usb = Add(new RadioButton { Text = "USB", BackColor = Color.Transparent }, "USB");
            ethernet = Add(new RadioButton { Text = "Ethernet", BackColor = Color.Transparent }, "Ethernet");
            // the machine's guards read CommType when Next is pressed, so it follows the choice
            usb.CheckedChanged += (sender, e) => DataSet.CommType = usb.Checked ? CommunicationType.USB : CommunicationType.Ethernet;
        }

        public override void Entering(object context)
        {
            base.Entering(context);
            usb.Checked = DataSet.CommType == CommunicationType.USB;
            ethernet.Checked = DataSet.CommType == CommunicationType.Ethernet;
        }
    }

    /// <summary>
    /// Lists the printers found on the network and picks one.
    /// </summary>
    public class CftDiscoveryPage : WizardPage
    {
        private readonly ListBox printerList;
        private CftNetworkDiscovery.CFT_PRINTER[] printers;

        public CftDiscoveryPage()
        {
            printerList = Add(new ListBox { Height = 120 }, "Printers");
        }

        public override void Entering(object context)
        {
            base.Entering(context);
            Search();
        }

        /// <summary>
        /// Searches again when none was found and stays, showing the printers found to choose
        /// from; with still none, tells the user.
        /// </summary>
        public override bool CanGoNext()
        {
            if (printers.Length == 0)
            {
                Search();
                if (printers.Length == 0)
                {
                    MessageBox.Show(this, Messages.NoPrinters, ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return false;
            }
            return true;
        }

        public override void Exiting(object context)
        {
            if (printerList.SelectedIndex >= 0)
            {
                DataSet.CftNetworkDiscovery.Printer = printers[printerList.SelectedIndex];
            }
        }

        private void Search()
        {
            printers = DataSet.CftNetworkDiscovery.FindPrinters();
            printerList.Items.Clear();
            printerList.Items.AddRange(printers.Select(p => p.Model + "  " + p.IpAddress + "  " + p.MacAddress).ToArray());
            printerList.SelectedIndex = printers.Length > 0 ? 0 : -1;
        }
    }

    /// <summary>
    /// The chosen network printer's name and address settings.
    /// </summary>
    public class CftSetupPage : WizardPage
    {
        private readonly TextBox printerName, ipAddress, subnetMask, gateway;
        private readonly CheckBox useIpCom, setAsDefault;

        public CftSetupPage()
        {
            printerName = Add(new TextBox(), "PrinterName", "Printer name");
            ipAddress = Add(new TextBox(), "IpAddress", "IP address");
            subnetMask = Add(new TextBox(), "SubnetMask", "Subnet mask");
            gateway = Add(new TextBox(), "Gateway", "Gateway");
            useIpCom = Add(new CheckBox { Text = "Reach the printer by its IP address", BackColor = Color.Transparent }, "UseIpCom");
            setAsDefault = Add(new CheckBox { Text = "Set as default printer", BackColor = Color.Transparent }, "SetAsDefault");
        }

        public override void Entering(object context)
        {
            base.Entering(context);
            CftNetworkDiscovery.CFT_PRINTER printer = DataSet.CftNetworkDiscovery.Printer;
            ipAddress.Text = printer.IpAddress;
            subnetMask.Text = printer.SubnetMask;
            gateway.Text = printer.Gateway;
        }

        public override bool CanGoNext()
        {
            return FieldsComplete();
        }

        public override void Exiting(object context)
        {
            DataSet.CreateEthernetPort = true;
            DataSet.PrinterFriendlyName = printerName.Text.Trim();
            DataSet.UseIpCom = useIpCom.Checked;
            DataSet.SetAsDefault = setAsDefault.Checked;
            DataSet.CftNetworkDiscovery.Printer.IpAddress = ipAddress.Text.Trim();
            DataSet.CftNetworkDiscovery.Printer.SubnetMask = subnetMask.Text.Trim();
            DataSet.CftNetworkDiscovery.Printer.Gateway = gateway.Text.Trim();
        }
    }

    /// <summary>
    /// Shows the network printer's settings before the install.
    /// </summary>
    public class CftConfirmPage : WizardPage
    {
        private readonly Label summary;

        public CftConfirmPage()
        {
            summary = Add(new Label { AutoSize = true, BackColor = Color.Transparent }, "Summary");
        }

        public override void Entering(object context)
        {
            base.Entering(context);
            CftNetworkDiscovery.CFT_PRINTER printer = DataSet.CftNetworkDiscovery.Printer;
            summary.Text = "Printer name: " + DataSet.PrinterFriendlyName + "\nModel: " + printer.Model +
                "\nIP address: " + printer.IpAddress + "\nSubnet mask: " + printer.SubnetMask + "\nGateway: " + printer.Gateway +
                "\nReach the printer by its IP address: " + (DataSet.UseIpCom ? Messages.On : Messages.Off) +
                "\nDefault printer: " + (DataSet.SetAsDefault ? Messages.On : Messages.Off);
        }
    }

    /// <summary>
    /// The network printer's name and IP address, for a model without network discovery.
    /// </summary>
    public class SetupEthPage : WizardPage
    {
        private readonly TextBox printerName, ipAddress;
        private readonly CheckBox setAsDefault;

        public SetupEthPage()
        {
            printerName = Add(new TextBox(), "PrinterName", "Printer name");
            ipAddress = Add(new TextBox(), "IpAddress", "IP address");
            setAsDefault = Add(new CheckBox { Text = "Set as default printer", BackColor = Color.Transparent }, "SetAsDefault");
        }

        public override bool CanGoNext()
        {
            return FieldsComplete();
        }

        public override void Exiting(object context)
        {
            DataSet.CreateEthernetPort = true;
            DataSet.PrinterFriendlyName = printerName.Text.Trim();
            DataSet.IpAddress = ipAddress.Text.Trim();
            DataSet.SetAsDefault = setAsDefault.Checked;
        }
    }

    /// <summary>
    /// Shown while the install runs; the wizard moves on by itself when it ends.
    /// </summary>
    public class InstallingPage : WizardPage
    {
        public InstallingPage()
        {
            Add(new ProgressBar { Style = ProgressBarStyle.Marquee }, "Progress");
        }
    }

    /// <summary>
    /// The last page, after a successful install.
    /// </summary>
    public class FinishPage : WizardPage
    {
    }
}
