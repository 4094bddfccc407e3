using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Configuration item for HardwareDeviceEventChildItem
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HardwareDeviceEventChildItem : IConfigurationChildItem
    {
        #region Private fields

        #endregion

        #region Internal constructor when using ConfigApi framework

        /// <summary>
        /// Used when a parent enumerates its children; the parent wrapper is passed down so this
        /// item is tied to the parent it came from.
        /// </summary>
        internal HardwareDeviceEventChildItem(ServerId serverId, ConfigurationApi.ClientService.ConfigurationItem hardwareDeviceEventChildItem, Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper) : base(serverId, hardwareDeviceEventChildItem, parentWrapper)
        {
        }

        #endregion

        #region Public constructors

        /// <summary>
        /// Class constructor, creating an instance of a 'HardwareDeviceEventChildItem' item for an item addressed by its path.
        /// </summary>
        /// <param name="serverId">The item addressed by its 'serverId' item.</param>
        /// <param name="path">The item addressed by its 'path' item.</param>
        public HardwareDeviceEventChildItem(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Class constructor, creating an instance of a 'HardwareDeviceEventChildItem' item for an item addressed by its FQID.
        /// </summary>
        /// <param name="fqid">The item addressed by its 'FQID'.</param>
        public HardwareDeviceEventChildItem(FQID fqid) : base(fqid)
        {
        }

        #endregion

        //HardwareDeviceEventChildItem's Properties

        #region Public properties
        /// <summary>
        /// Enable this item
        /// </summary>
        public bool Enabled
        {
            // Reads the dedicated enable flag on the configuration item, not a named string
            // property.
            get { return Wrapper.ConfigurationItem.EnableProperty.Enabled; }
            set
            {
                // Changes only the local copy; nothing reaches the server until the wrapper is
                // saved.
                Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
                // Marks the wrapper so the change is included in the next save.
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Id
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id => Wrapper.GetPropertyValue("Id");

        /// <summary>
        /// EventUsed
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool EventUsed
        {
            get
            {
                // The server returns every property as a string, so the flag is parsed here.
                var str = Wrapper.GetPropertyValue("EventUsed");
                bool outValue = false;
                // bool.TryParse accepts "True" or "False" in any letter case, with surrounding
                // white space allowed.
                if (bool.TryParse(str, out outValue))
                {
                    return outValue;
                }
                else
                {
                    // A missing, empty or unparsable value reads as false, so a read never throws
                    // here.
                    return false;
                }
            }
            set
            {
                // bool.ToString writes "True" or "False", which the getter parses back.
                Wrapper.SetPropertyValue("EventUsed", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// EventIndex
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string EventIndex
        {
            // Kept as a string exactly as the server sends it; no numeric parsing is done.
            get { return Wrapper.GetPropertyValue("EventIndex"); }
            set
            {
                Wrapper.SetPropertyValue("EventIndex", value);
                Wrapper.IsDirty = true;
            }
        }

        #endregion
    }
}
