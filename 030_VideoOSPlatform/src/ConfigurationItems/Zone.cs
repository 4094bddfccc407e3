/*
 * Reads and edits one zone configuration item. Id and LastModified are read-only views of the
 * item's properties, while Location and CustomData can be changed, and each change marks the
 * wrapper dirty. The three constructors hand an already fetched ConfigurationItem, a server path
 * or an FQID to the base class.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Zone.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Zone : IConfigurationItem
    {
        /// <summary>
        /// Constructs a new instance of Zone.
        /// </summary>
        public Zone(ServerId serverId, ConfigurationItem zone) : base(serverId, zone)
        {
        }

        /// <summary>
        /// Constructs a new instance of Zone.
        /// </summary>
        public Zone(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Constructs a new instance of Zone.
        /// </summary>
        public Zone(FQID fqid) : base(fqid)
        {
        }

        public string Id
        {
            // Read-only here; no setter exists on this class.
            get { return Wrapper.GetPropertyValue("Id"); }
        }

        public DateTime LastModified
        {
            get 
            {
                DateTime res;
                // Parsing uses the current culture. A missing or malformed value fails TryParse
                // and yields DateTime.MinValue instead of throwing, so callers should treat
                // MinValue as unknown.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out res))
                    return res;
                else
                    return DateTime.MinValue;
            }
        }

        public string Location
        {
            get { return Wrapper.GetPropertyValue("Location"); }
            // Marking the wrapper dirty records the pending change; CustomData below follows the
            // same pattern.
            set { Wrapper.SetPropertyValue("Location", value); Wrapper.IsDirty = true; }
        }

        public string CustomData
        {
            get { return Wrapper.GetPropertyValue("CustomData"); }
            set { Wrapper.SetPropertyValue("CustomData", value); Wrapper.IsDirty = true; }
        }
	}
}
