// Stand-in for a broker connector's product, which can't be had here: what the manager window lists
// for the paper broker, with its one setting.
namespace PaperBroker
{
    using System.Drawing;
    using System.Windows.Forms;
    using MileVio.RTTManager;

    public class PaperProduct : RTTProductsHelper
    {
        public override string ProductName
        {
            get { return "Paper Broker"; }
        }

        public override string Version
        {
            get { return "1.0"; }
        }

        public override RTTSettingsPanel SettingsPanel
        {
            get { return new PaperSettingsPanel(); }
        }

        public override bool isActivationNeeded
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Switches the paper broker on and off; the provider reads the setting at its start.
    /// </summary>
    public class PaperSettingsPanel : RTTSettingsPanel
    {
        private CheckBox enabled;

        public PaperSettingsPanel()
        {
            this.enabled = new CheckBox();
            this.enabled.Name = "enabled";
            this.enabled.Text = "Enabled";
            this.enabled.Location = new Point(12, 12);
            this.enabled.Checked = RTTManagerSettings.GetParameter(PaperBrokerProvider.EnableParameter, true);
            this.enabled.CheckedChanged += delegate { RTTManagerSettings.SetParameter(PaperBrokerProvider.EnableParameter, this.enabled.Checked); };
            this.Controls.Add(this.enabled);
        }
    }
}
