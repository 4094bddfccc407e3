using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Configuration item for HardwareDriverSettingsChildItem
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HardwareDriverSettingsChildItem : IConfigurationChildItem
    {
        #region Private fields
        /// <summary>
        /// Created once per instance by every constructor; Properties never returns a new object.
        /// </summary>
        private ConfigurationApiProperties _properties;
        #endregion

        #region Internal constructor when using ConfigApi framework

        /// <summary>
        /// Used when a parent enumerates its children; the parent wrapper keeps it tied to the
        /// parent.
        /// </summary>
        internal HardwareDriverSettingsChildItem(ServerId serverId, ConfigurationApi.ClientService.ConfigurationItem hardwareDriverSettingsChildItem, Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper) : base(serverId, hardwareDriverSettingsChildItem, parentWrapper)
        {
            // Must run after the base constructor, because it needs the wrapper that constructor
            // sets up.
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        #endregion

        #region Public constructors

        /// <summary>
        /// Class constructor, creating an instance of a 'HardwareDriverSettingsChildItem' item for an item addressed by its path.
        /// </summary>
        /// <param name="serverId">The item addressed by its 'serverId' item.</param>
        /// <param name="path">The item addressed by its 'path' item.</param>
        public HardwareDriverSettingsChildItem(ServerId serverId, string path) : base(serverId, path)
        {
            // Same set-up as the internal constructor, so Properties is never null after
            // construction.
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        /// <summary>
        /// Class constructor, creating an instance of a 'HardwareDriverSettingsChildItem' item for an item addressed by its FQID.
        /// </summary>
        /// <param name="fqid">The item addressed by its 'FQID'.</param>
        public HardwareDriverSettingsChildItem(FQID fqid) : base(fqid)
        {
            // The FQID path also builds the properties view over the wrapper that base created.
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        #endregion

        //HardwareDriverSettingsChildItem's Properties

        #region Public properties
        public ConfigurationApiProperties Properties
        {
            // The same instance on every read.
            get { return _properties; }
        }

        #endregion
    }
}
