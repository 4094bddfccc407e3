using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// This is a minimal configuration for the SDK: it carries just the server identity and name,
    /// and every item lookup or save throws NotImplementedException.
    /// </summary>
    public class DRARIVELConfiguration : VideoOS.Platform.Configuration
    {
        private FQID _fqid;
        private string _name;

        /// <summary>
        /// Create a new Configuration object with the specified session parameters
        /// </summary>
        internal DRARIVELConfiguration(Guid mgtServerId, string name, string machineName, int port)
        {
            // Only the server id is given; every object id stays Guid.Empty and the kind is
            // Server, so this describes the management server itself.
            _fqid = new FQID(new ServerId("XPCO", machineName, port, mgtServerId), Guid.Empty, Guid.Empty, FolderType.No, Kind.Server); 
            _name = name;
        }

        /// <summary>
        /// The server FQID
        /// </summary>
        public override FQID ServerFQID
        {
            get { return _fqid; }
        }

        /// <summary>
        ///  The name of the management server you are logged into
        /// </summary>
        public override string ServerName
        {
            get { return _name; }
        }

        /// <summary>
        /// Delete item configuration for the specified item and plugin
        /// </summary>
        public override void DeleteItemConfiguration(Guid platformDefinitionId, Item item)
        {
            // Item operations throw here, so code using this configuration must not call the SDK's
            // item APIs.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Get the item with the specified FQID
        /// </summary>
        public override Item GetItem(FQID fqid)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Find the item with the specified object id and kind
        /// </summary>
        public override Item GetItem(Guid objectId, Guid kind)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Find the item with the specified serverId, object id and kind
        /// </summary>
        public override Item GetItem(ServerId serverId, Guid objectId, Guid kind)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Get configuration for the specified item (as it is returned by the corresponding plugin for the specified kind).
        /// If the item configuration does not yet exist, the corresponding plugin is requested for a new item configuration.
        /// This happens if it is the first configuration request, and there is no configuration saved for the item.
        /// </summary>
        public override Item GetItemConfiguration(Guid pluginDefinitionId, Guid itemKind, Guid objectId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Get list of configuration of of specific kind.
        /// </summary>
        public override List<Item> GetItemConfigurations(Guid pluginDefinitionId, Item parentItem, Guid itemKind)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns all kinds of items supported by all plugins, ie Devices, Recording Server, Cameras, Microphones ...
        /// </summary>
        public override List<Item> GetItems()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns list of items for the specified kind
        /// </summary>
        public override List<Item> GetItemsByKind(Guid kind)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Save the item configuration for the specified item and plugin
        /// </summary>
        public override void SaveItemConfiguration(Guid pluginDefinitionId, Item item)
        {
            throw new NotImplementedException();
        }
    }
}
