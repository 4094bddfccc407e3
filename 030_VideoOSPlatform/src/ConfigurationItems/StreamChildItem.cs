using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Item type StreamChild from Management Server
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class StreamChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// Created once per instance, so every read of Properties returns the same object, bound to
        /// this item's wrapper.
        /// </summary>
        private ConfigurationApiProperties _properties;

        internal StreamChildItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem streamChildItem, VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper) : base(serverId, streamChildItem, parentWrapper)
        {
            // Created after the base constructor has run, because it needs the Wrapper that the
            // base constructor sets up.
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        /// <summary>
        /// Create a StreamChildItem configuration item
        /// </summary>
        /// <param name="serverId">The server id to where this instance should point.</param>
        /// <param name="path">Configuration item path</param>
        public StreamChildItem(ServerId serverId, string path) : base(serverId, path)
        {
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        /// <summary>
        /// Create a StreamChildItem configuration item
        /// </summary>
        /// <param name="fqid">The fqid to where this instance should point.</param>
        public StreamChildItem(FQID fqid) : base(fqid)
        {
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        /// <summary>
        /// StreamReferenceId
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string StreamReferenceId
        {
            get
            {
                // Read-only on this type; nothing here writes StreamReferenceId.
                return Wrapper.GetPropertyValue("StreamReferenceId");
            }
        }

        /// <summary>
        /// Properties
        /// </summary>
        public ConfigurationApiProperties Properties
        {
            get
            { return _properties; }
        }
    }
}
