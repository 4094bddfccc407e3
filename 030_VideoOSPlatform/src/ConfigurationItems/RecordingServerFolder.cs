using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Contains the recording server folder with child items.
    /// </summary>    
    [ExcludeFromCodeCoverage]
    public class RecordingServerFolder : IConfigurationItem
    {
        /// <summary>
        /// Wraps a configuration item already fetched from the server, so no path lookup is needed.
        /// </summary>
        public RecordingServerFolder(ServerId serverId, ConfigurationItem recordingServerFolder)
            : base(serverId, recordingServerFolder)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingServerFolder"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="path">The path.</param>
        public RecordingServerFolder(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Builds the folder from a fully qualified item id.
        /// </summary>
        public RecordingServerFolder(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Defaults to the recording server folder on the master site; EnvironmentManager must be
        /// initialized before this runs.
        /// </summary>
        public RecordingServerFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, "/RecordingServerFolder")
        {
        }

        /// <summary>
        /// Gets the recording servers.
        /// </summary>
        /// <value>The recording servers.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<RecordingServer> RecordingServers
        {
            get
            {
                // Children are fetched anew on every read, so each call reflects the server state
                // and costs a round trip.
                ConfigurationItem[] children = Wrapper.Children();
                List<RecordingServer> recordingServers = new List<RecordingServer>();
                foreach (ConfigurationItem configurationItem in children)
                {
                    // Only children whose ItemType is exactly "RecordingServer" are kept; the
                    // comparison is case-sensitive and other item types are skipped.
                    if (configurationItem.ItemType == "RecordingServer")
                    {
                        recordingServers.Add(new RecordingServer(ServerId, configurationItem));
                    }
                }
                // Returns a new list each time, so adding to or removing from it does not change
                // the server.
                return recordingServers;
            }
        }
    }
}
