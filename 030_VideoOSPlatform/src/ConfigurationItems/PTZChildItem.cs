using System;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
	/// <summary>
	/// A PTZ child item referencing a PTZ that is not set in the client, e.g. an Analytics event
	/// </summary>
    [ExcludeFromCodeCoverage]
    public class PTZChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// Created in every constructor from the base class Wrapper, so Properties always reads the
        /// same wrapper the item was built on.
        /// </summary>
        private ConfigurationApiProperties _properties;

        /// <summary>
        /// Internal so that only code that already holds the parent wrapper can build the item as a
        /// child of it.
        /// </summary>
        internal PTZChildItem(ServerId serverId, ConfigurationItem ptzChildItem, ConfigurationApiItemWrapper parentWrapper)
            : base(serverId, ptzChildItem, parentWrapper)
        {
            // Must run after the base constructor, because Wrapper is only set up there.
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        /// <summary>
        /// Instantiate a PTZChildItem from a Uri
        /// </summary>
        /// <param name="serverId">Server Id created from Uri</param>
        /// <param name="path">Path from Uri</param>
        public PTZChildItem(ServerId serverId, string path)
            : base(serverId, path)
        {
            _properties = new ConfigurationApiProperties(Wrapper);
        }

		/// <summary>
		/// Instantiate a PTZChildItem from a FQID.
		/// </summary>
		/// <param name="fqid">FQID for PTZ child item</param>
        public PTZChildItem(FQID fqid) : base (fqid)
        {
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        /// <summary>
        /// When Properties are available in the returned item, this is how they can be accessed
        /// </summary>
        public ConfigurationApiProperties Properties
        {
            // Returns the one instance built in the constructor; no new lookup is made per call.
            get { return _properties; }
        }
    }
}
