using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Item type StreamFolder from Management Server
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class StreamFolder : IConfigurationItem
    {
        /// <summary>
        /// Create a StreamFolder configuration item
        /// </summary>
        /// <param name="serverId">The server id to where this instance should point.</param>
        /// <param name="streamFolder">Configuration item retrieved from another item</param>
        public StreamFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem streamFolder) : base(serverId, streamFolder)
        {
        }

        /// <summary>
        /// Create a StreamFolder configuration item
        /// </summary>
        /// <param name="serverId">The server id to where this instance should point.</param>
        /// <param name="path">Configuration item path</param>
        public StreamFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a StreamFolder configuration item
        /// </summary>
        /// <param name="fqid">The fqid to where this instance should point.</param>
        public StreamFolder(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Child items to the stream folder
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<StreamDefinition> Streams
        {
            get
            {
                // Every read queries the server and builds new StreamDefinition wrappers.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] items = Wrapper.Children();
                List<StreamDefinition> streams = new List<StreamDefinition>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in items)
                {
                    // Only children of type "Stream" are returned; an empty folder gives an empty
                    // list.
                    if (item.ItemType == "Stream")
                    {
                        streams.Add(new StreamDefinition(ServerId, item));
                    }
                }
                return streams;
            }
        }
    }
}
