using VideoOS.Common;
using VideoOS.Common.Definition.Schema;

namespace VideoOS.Common.Definition
{
    /// <summary>
    /// Exposes a PTZ settings
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Necessary")]
    public class HardwarePtzSettings
    {
        /// <summary>
        /// Both references come from the caller and are never copied, so edits made through Base or
        /// Hwid change the shared definition.
        /// </summary>
        private MainDefinition mainDefinition;
        private hardwareptzsettingsType ptzSettings;

        /// <summary>
        /// Returns the MainDefinition from where the HardwarePtzSettings object was obtained
        /// </summary>
        public MainDefinition MainDefinition
        {
            get { return mainDefinition; }
        }

        /// <summary>
        /// Returns the schema objects which HardwarePtzSettings exposes
        /// </summary>
        public hardwareptzsettingsType Base
        {
            get { return ptzSettings; }
        }
        private CapabilitiesCollection capabilities = null;
        /// <summary>
        /// Returns a collection of capabilities
        /// </summary>
        public CapabilitiesCollection Capabilities
        {
            get
            {
                // Checked once without the lock so repeat reads are cheap. The second check inside
                // the lock stops two threads from each building a collection.
                if (capabilities != null)
                    return capabilities;
                lock (this)
                {
                    if (capabilities != null)
                        return capabilities;
                    // The collection is built once from ptzSettings.capabilities. Later changes to
                    // that schema list do not show up in it.
                    capabilities = new CapabilitiesCollection(mainDefinition, ptzSettings.capabilities);
                    return capabilities;
                }
            }
        }

        internal HardwarePtzSettings(MainDefinition mainDefinition, hardwareptzsettingsType ptzSettings)
        {
            this.mainDefinition = mainDefinition;
            this.ptzSettings = ptzSettings;
        }

        /// <summary>
        /// Gets or sets the HardwarePtzHwid
        /// </summary>
        public HardwarePtzHwid Hwid
        {
            get
            {
                // A new wrapper is made on every read. This throws if ptzSettings.capabilities is
                // null.
                return new HardwarePtzHwid(ptzSettings.capabilities.hwid);
            }
            set
            {
                // Only the schema string is stored, so a null value throws here.
                ptzSettings.capabilities.hwid = value.Text;
            }
        }
    }

}
