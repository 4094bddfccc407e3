using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Contains the recording server multicast folder with child items.
    /// </summary>    
    [ExcludeFromCodeCoverage]
    public class RecordingServerMulticastFolder : IConfigurationItem
    {
        /// <summary>
        /// Wraps a multicast folder item that has already been fetched.
        /// </summary>
        public RecordingServerMulticastFolder(ServerId serverId, ConfigurationItem recordingServerMulticastFolder)
            : base(serverId, recordingServerMulticastFolder)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingServerMulticastFolder"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="path">The path.</param>
        public RecordingServerMulticastFolder(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Builds the folder from a fully qualified item id.
        /// </summary>
        public RecordingServerMulticastFolder(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Gets the recording server multicasts.
        /// </summary>
        /// <value>The recording server multicasts.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<RecordingServerMulticast> RecordingServerMulticasts
        {
            get 
            {
                // Queries the children again on every read, so each access costs a server call.
                ConfigurationItem[] children = Wrapper.Children();
                List<RecordingServerMulticast> recordingServerMulticasts = new List<RecordingServerMulticast>();
                foreach (ConfigurationItem configurationItem in children)
                {
                    // Keeps only children whose type is exactly "RecordingServerMulticast" and
                    // ignores all others.
                    if (configurationItem.ItemType == "RecordingServerMulticast")
                    {
                        recordingServerMulticasts.Add(new RecordingServerMulticast(ServerId, configurationItem));
                    }
                }
                // The returned list is a new local copy; changing it does not affect the server.
                return recordingServerMulticasts;
            }
        }
    }
}
