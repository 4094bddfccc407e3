namespace VideoOS.Platform.SDK.Platform
{
    internal class FolderItem : Item
    {
        /// <summary>
        /// Folder whose parent id is the server id itself, so it sits directly under the server.
        /// </summary>
        public FolderItem(ServerId serverId, System.Guid id, string name, System.Guid itemKind, System.Collections.Generic.List<Item> children)
            : base(new FQID(serverId, serverId.Id, id, FolderType.UserDefined, itemKind), name)
        {
            // The list is stored as given, not copied; later changes to it show in GetChildren.
            _children = children;
        }

        public FolderItem(ServerId serverId, System.Guid id, string name, FolderType folderType, System.Guid itemKind, System.Collections.Generic.List<Item> children)
            : base(new FQID(serverId, serverId.Id, id, folderType, itemKind), name)
        {
            _children = children;
        }

        /// <summary>
        /// Gets the parent of the item
        /// </summary>
        /// <returns>The parent item, or null if the item has no parent (ie. a server)</returns>
        public override Item GetParent()
        {
            // Searches the system-defined servers for one with a matching server id; null if none
            // matches.
            System.Collections.Generic.List<Item> servers = (FQID.ServerId.UserContext.Configuration as SDKConfiguration).GetItemsByKind(Kind.Server, ItemHierarchy.SystemDefined);
            foreach (Item item in servers)
            {
                if (item.FQID.ServerId.Id == FQID.ServerId.Id)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Get one level of child items of this item
        /// </summary>
        /// <returns>List of child items</returns>
        public override System.Collections.Generic.List<Item> GetChildren()
        {
            // A folder built with null children still yields an empty list rather than null.
            if (_children == null)
                return new System.Collections.Generic.List<Item>();
            return _children;
        }
    }
}
