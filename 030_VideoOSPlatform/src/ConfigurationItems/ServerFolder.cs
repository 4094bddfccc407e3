using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an ServerFolder configuration item in the system.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ServerFolder : IConfigurationItem
    {

        /// <summary>
        /// Creates proxy object ServerFolder.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="serverFolder">The contents of the item.</param>
        public ServerFolder(ServerId serverId, ConfigurationItem serverFolder): base(serverId, serverFolder)
        {}

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="ServerId"/> with its configuration item path.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="path">The path of the item to be found.</param>
        public ServerFolder(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="FQID"/> containing server and the path of this item.
        /// </summary>
        /// <param name="fqid">A full item path. Containing Server, FolderType and the path to the item.</param>
        public ServerFolder(FQID fqid) : base(fqid)
        { }

        /// <summary>
        /// If you create a new ServerFolder object, you need to tell which server it should be added to and the path of the ServerFolder to be found or created.
        /// </summary>
        public ServerFolder()
            : base(EnvironmentManager.Instance.MasterSite.ServerId, "/ServerFolder")
        {}




        #region Methods
        /// <summary>
        /// Gets child items
        /// </summary>
        /// <value>The Servers</value>
        public ICollection<Server> Servers
        {
            get
            {
                // Only children of type Server are returned; other item types are skipped.
                ConfigurationItem[] children = Wrapper.Children();
                List<Server> childObjects = new List<Server>();
                foreach (ConfigurationItem childItem in children)
                {
                    if (childItem.ItemType == "Server")
                    {
                        childObjects.Add(new Server(this.ServerId, childItem));
                    }
                }
                // A fresh list per read, so changes to it are not sent to the server.
                return childObjects;
            }
        }
        #endregion
    }
}
