namespace VideoOS.Common.Definition {
    using Schema;

    /// <summary>
    /// Settings for the Pan, Tilt and Zoom operations of the device.
    /// </summary>
    public class DevicePtzSettings
    {
        private MainDefinition mainDefinition;
        private deviceptzsettingsType ptzSettings;
        private CapabilitiesCollection capabilities;

        /// <summary>
        /// Gets main definition object
        /// </summary>
        public MainDefinition MainDefinition
        {
            get { return mainDefinition; }
        }

        /// <summary>
        /// Gets the Pan, Tilt and Zoom base data
        /// </summary>
        public deviceptzsettingsType Base
        {
            get { return ptzSettings; }
        }

        /// <summary>
        /// Gets the capabilities for the device
        /// </summary>
        public CapabilitiesCollection Capabilities
        {
            get
            {
                if (capabilities != null)
                    return capabilities;

                // Double-checked lazy creation, so only one CapabilitiesCollection is built per
                // instance. Locking on this can contend with outside code that locks the same
                // object.
                lock (this)
                {
                    if (capabilities != null)
                        return capabilities;

                    // Throws NullReferenceException if ptzSettings is null.
                    capabilities = new CapabilitiesCollection(mainDefinition, ptzSettings.capabilities);
                    return capabilities;
                }
            }
        }

        internal DevicePtzSettings(MainDefinition mainDefinition, deviceptzsettingsType ptzSettings)
        {
            this.mainDefinition = mainDefinition;
            this.ptzSettings = ptzSettings;
        }

        /// <summary>
        /// The Hardware ID used to reference this Pan, Tilt and Zoom device
        /// </summary>
        public DevicePtzHwid Hwid
        {
            // Each get wraps the current hwid string in a new object.
            get { return new DevicePtzHwid(ptzSettings.capabilities.hwid); }
            // Writes through into the shared schema object, so the change is visible to everything
            // that holds ptzSettings. A null value throws.
            set { ptzSettings.capabilities.hwid = value.Text; }
        }
    }
}
