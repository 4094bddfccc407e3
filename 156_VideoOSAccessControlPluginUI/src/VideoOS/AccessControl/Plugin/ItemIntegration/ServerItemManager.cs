using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.AccessControl.Plugin.ItemIntegration
{
    /// <summary>
    /// ItemManager of the access control servers, one for each access control system; their units
    /// are the children.
    /// </summary>
    public class ServerItemManager : ItemManager
    {
        private readonly IntegrationItemHandler _integrationItemHandler;

        public ServerItemManager(IntegrationItemHandler integrationItemHandler)
        {
            _integrationItemHandler = integrationItemHandler;
        }

        public override List<Item> GetItems()
        {
            return _integrationItemHandler.GetServerItems();
        }

        public override List<Item> GetItems(Item parentItem)
        {
            return _integrationItemHandler.GetChildItems(parentItem);
        }

        public override Item GetItem(FQID fqid)
        {
            return _integrationItemHandler.GetIntegrationItem(fqid.ObjectId);
        }
    }
}
