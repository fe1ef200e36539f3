/*
 * Defines the base types a product plugs in: a helper giving its name, version, settings panel and
 * whether it needs activation, and a 411 by 180 settings panel whose key and activation event can
 * be overridden.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace MileVio.RTTManager
{
    public abstract class RTTProductsHelper
    {
        public abstract string ProductName { get; }

        public abstract string Version { get; }

        public abstract RTTSettingsPanel SettingsPanel { get; } 

        public abstract bool isActivationNeeded { get; }
    }

    public class RTTSettingsPanel : UserControl
    {
        public RTTSettingsPanel()
        {
            Location = new System.Drawing.Point(0, 0);
            Size = new System.Drawing.Size(411, 180);
        }

        public virtual event System.EventHandler<ActivationEventArgs> ActivationEvent;

        /// <summary>
        /// The base panel has no key: get returns null and set ignores its value.
        /// </summary>
        public virtual string HardwareKey
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
    }

    /// <summary>
    /// Carried by RTTSettingsPanel.ActivationEvent.
    /// </summary>
    public class ActivationEventArgs : System.EventArgs
    {
    }
}
