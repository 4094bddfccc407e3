using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an FisheyeLensFolder configuration item in the system.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FisheyeLensFolder : IConfigurationItem
    {
        /// <summary>
        /// Creates proxy object FisheyeLensFolder.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="fisheyeLensFolder">The contents of the item.</param>
        public FisheyeLensFolder(ServerId serverId, ConfigurationItem fisheyeLensFolder): base(serverId, fisheyeLensFolder)
        {}

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="ServerId"/> with its configuration item path.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="path">The path of the item to be found.</param>
        public FisheyeLensFolder(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="FQID"/> containing server and the path of this item.
        /// </summary>
        /// <param name="fqid">A full item path. Containing Server, FolderType and the path to the item.</param>
        public FisheyeLensFolder(FQID fqid) : base(fqid)
        { }





        #region Methods
        /// <summary>
        /// Gets child items
        /// </summary>
        /// <value>The FisheyeLens</value>
        public ICollection<FisheyeLens> FisheyeLens
        {
            get
            {
                // Only children whose item type is FisheyeLens are returned; a folder with none
                // gives an empty list.
                ConfigurationItem[] children = Wrapper.Children();
                List<FisheyeLens> childObjects = new List<FisheyeLens>();
                foreach (ConfigurationItem childItem in children)
                {
                    if (childItem.ItemType == "FisheyeLens")
                    {
                        childObjects.Add(new FisheyeLens(this.ServerId, childItem));
                    }
                }
                // A fresh list on each read, so editing it does not change the folder on the
                // server.
                return childObjects;
            }
        }
        #endregion
    }
}
