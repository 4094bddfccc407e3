using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Configuration item for HardwarePtzDeviceSettingChildItem
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HardwarePtzDeviceSettingChildItem : IConfigurationChildItem
    {
        #region Private fields
        /// <summary>
        /// Set once per instance by every constructor; it wraps this item's own wrapper.
        /// </summary>
        private ConfigurationApiProperties _properties;
        #endregion

        #region Internal constructor when using ConfigApi framework

        /// <summary>
        /// Used when a PTZ settings parent enumerates its children; the parent wrapper is kept.
        /// </summary>
        internal HardwarePtzDeviceSettingChildItem(ServerId serverId, ConfigurationApi.ClientService.ConfigurationItem hardwarePtzDeviceSettingChildItem, Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper) : base(serverId, hardwarePtzDeviceSettingChildItem, parentWrapper)
        {
            // Runs after base construction so the wrapper already exists.
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        #endregion

        #region Public constructors

        /// <summary>
        /// Class constructor, creating an instance of a 'HardwarePtzDeviceSettingChildItem' item for an item addressed by its path.
        /// </summary>
        /// <param name="serverId">The item addressed by its 'serverId' item.</param>
        /// <param name="path">The item addressed by its 'path' item.</param>
        public HardwarePtzDeviceSettingChildItem(ServerId serverId, string path) : base(serverId, path)
        {
            // Gives the same view as the internal constructor, so Properties is always set.
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        /// <summary>
        /// Class constructor, creating an instance of a 'HardwarePtzDeviceSettingChildItem' item for an item addressed by its FQID.
        /// </summary>
        /// <param name="fqid">The item addressed by its 'FQID'.</param>
        public HardwarePtzDeviceSettingChildItem(FQID fqid) : base(fqid)
        {
            // The FQID path also needs the properties view over the new wrapper.
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        #endregion

        //HardwarePtzDeviceSettingChildItem's Properties

        #region Public properties
        public ConfigurationApiProperties Properties
        {
            // One instance for the lifetime of the object.
            get { return _properties; }
        }

        #endregion
    }
}
