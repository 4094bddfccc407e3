/*
 * Exposes access control units to the platform's item tree. There are no top-level units; the
 * children of a given parent come from the integration item handler, and a single unit is found by
 * the object id of its FQID alone.
 */
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.AccessControl.Plugin.ItemIntegration
{
    /// <summary>
    /// ItemManager of the access control units (doors, readers, ...) below their server.
    /// </summary>
    public class UnitItemManager : ItemManager
    {
        private readonly IntegrationItemHandler _integrationItemHandler;

        public UnitItemManager(IntegrationItemHandler integrationItemHandler)
        {
            _integrationItemHandler = integrationItemHandler;
        }

        public override List<Item> GetItems()
        {
            return new List<Item>();
        }

        public override List<Item> GetItems(Item parentItem)
        {
            return _integrationItemHandler.GetChildItems(parentItem);
        }

        public override Item GetItem(FQID fqid)
        {
            // The server and kind in the FQID are not consulted.
            return _integrationItemHandler.GetIntegrationItem(fqid.ObjectId);
        }
    }
}
