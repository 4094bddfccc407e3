using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Item type Stream from Management Server
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class StreamDefinition : IConfigurationItem
    {
        /// <summary>
        /// Create a StreamDefinition configuration item
        /// </summary>
        /// <param name="serverId">The server id to where this instance should point.</param>
        /// <param name="stream">Configuration item retrieved from another item</param>
        public StreamDefinition(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem stream) : base(serverId, stream)
        {
        }

        /// <summary>
        /// Create a StreamDefinition configuration item
        /// </summary>
        /// <param name="serverId">The server id to where this instance should point.</param>
        /// <param name="path">Configuration item path</param>
        public StreamDefinition(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a StreamDefinition configuration item
        /// </summary>
        /// <param name="fqid">The fqid to where this instance should point.</param>
        public StreamDefinition(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Childs of type StreamUsage
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<StreamUsageChildItem> StreamUsageChildItems
        {
            get
            {
                // Read from the server on every access; each call builds new child wrappers, which
                // share this item's Wrapper as their parent.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] items = Wrapper.Children();
                List<StreamUsageChildItem> streamUsageChildItems = new List<StreamUsageChildItem>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in items)
                {
                    // Children are kept only when their item type is "Stream", even though they
                    // are wrapped as StreamUsageChildItem; children of any other type are dropped.
                    if (item.ItemType == "Stream")
                    {
                        // The parent wrapper is passed so that the child item is tied to this
                        // stream definition.
                        streamUsageChildItems.Add(new StreamUsageChildItem(ServerId, item, Wrapper));
                    }
                }
                return streamUsageChildItems;
            }
        }

        /// <summary>
        /// Add a new StreamUsage GET method
        /// </summary>
        /// <returns>ClassCollectionServerTask containing object with all settable parameters to the Add Method</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ClassCollectionServerTask AddStream()
        {
            try
            {
                // The parameter stage and the execution happen back to back, so the server runs
                // AddStream without any parameters being set on the client.
                return new ClassCollectionServerTask(Wrapper.ExecuteMethod("AddStream").ExecuteMethod("AddStream"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "StreamDefinition", "Unable to call method 'AddStream':" + ex.Message);
            }

            // Null means a logged ArgumentException; other exceptions are not caught.
            return null;
        }

        /// <summary>
        /// Remove a StreamUsage
        /// </summary>
        /// <param name="itemSelection">StreamUsage selection</param>
        /// <returns>ServerTask for further query result</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveStream(string itemSelection)
        {
            try
            {
                // The first call gets the parameter set, ItemSelection is filled in, and then the
                // second call performs the removal.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper refreshedwrapper = Wrapper.ExecuteMethod("RemoveStream");
                refreshedwrapper.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(refreshedwrapper.ExecuteMethod("RemoveStream"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "StreamDefinition", "Unable to call method 'RemoveStream':" + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Remove StreamUsage method returning a RemoveStreamServerTask object
        /// </summary>
        /// <returns>RemoveStreamServerTask for further query result</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveStreamServerTask RemoveStream()
        {
            try
            {
                // Returns only the parameter stage; the caller must still run it.
                return new RemoveStreamServerTask(Wrapper.ExecuteMethod("RemoveStream"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "StreamDefinition", "Unable to call method 'RemoveStream':" + ex.Message);
            }

            return null;
        }
    }
}
