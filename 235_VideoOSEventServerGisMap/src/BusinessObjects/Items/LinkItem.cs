/*
 * Map item placed at a point that links to a location, alongside target server and map ids. It has
 * the same constructor, property-map and WcfObject pattern as the other point items. AuditLogAsync
 * writes link created/removed entries and then always runs the base logging. The link entries name
 * the location by loading its LocationItem without an authorization check.
 */
using System;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.DB.DataComponent;
using VideoOS.EventServer.GisMap.Interface;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Items
{
    [Datagram(typeof(LinkMapItemData))]
    [DatabaseTypeName("LinkItem")]
    public class LinkItem : PointMapItem
    {
        public LinkItem() : base()
        {
            CopyPropertyHelper.AddPropertyMap<LinkItem, LinkMapItemData>();
        }

        public LinkItem(LinkMapItemData item) : base(item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            CopyPropertyHelper.AddPropertyMap<LinkItem, LinkMapItemData>();
            CopyPropertyHelper.CopyMatchingProperties<LinkMapItemData, LinkItem>(item, this, true);
        }

        [Property]
        public Guid TargetServerId { get; set; }

        [Property]
        public Guid TargetMapId { get; set; }

        [Property]
        public string Color { get; set; }

        [Property]
        public Guid LocationId { get; set; }

        [Property]
        public int DisplayStyleId { get; set; }

        public override MapItemData WcfObject
        {
            get
            {
                var wcfObject = new LinkMapItemData();
                WcfObjectCopyData(wcfObject);
                return wcfObject;
            }
        }

        public override async Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, BusinessObjects.Logger.AuditAction auditAction, ItemAuditParameters parameters)
        {
            if (serviceContainer == null)
            {
                throw new ArgumentNullException(nameof(serviceContainer));
            }

            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            // For Added and Removed, a link entry is written only when LocationId is set. For
            // Changed, the decision also depends on TargetMapId.
            if (auditAction == BusinessObjects.Logger.AuditAction.Added)
            {
                // If this is a special link to another map, add a special log entry
                if (LocationId != Guid.Empty)
                {
                    await AuditLogLinkCreated(serviceContainer, userIds, parameters).ConfigureAwait(false);
                }
            }
            else if (auditAction == BusinessObjects.Logger.AuditAction.Removed)
            {
                // If this is a special link to another map, add a special log entry
                if (LocationId != Guid.Empty)
                {
                    // Work around for client by updating old item with this info
                    parameters.OldItem = this;
                    // Because OldItem now refers to this item, AuditLogLinkRemoved passes its type
                    // check and names this item's location.
                    await AuditLogLinkRemoved(serviceContainer, userIds, parameters).ConfigureAwait(false);
                }
            }
            else if (auditAction == BusinessObjects.Logger.AuditAction.Changed)
            {
                // Check if this was previously a special link to another map,
                // and if the link to the other map is changed,
                // in that case add a special log entry
                var oldItem = parameters.OldItem;
                // If OldItem is null or is not a LinkItem, no link entries are written for a
                // change.
                if (oldItem is LinkItem oldLinkItem)
                {
                    if (oldLinkItem.TargetMapId != Guid.Empty)
                    {
                        // Any difference in target map, target server or location counts as a
                        // change. Example: the same target with the location moved from L1 to L2
                        // writes a removal naming L1 and then a creation naming L2.
                        if (TargetMapId != oldLinkItem.TargetMapId || TargetServerId != oldLinkItem.TargetServerId ||
                            LocationId != oldLinkItem.LocationId)
                        {
                            await AuditLogLinkRemoved(serviceContainer, userIds, parameters).ConfigureAwait(false);
                        }
                    }

                    // If this is a special link to another map, 
                    // and if the link to the other map is changed,
                    // add a special log entry
                    if (TargetMapId != Guid.Empty)
                    {
                        if (TargetMapId != oldLinkItem.TargetMapId || TargetServerId != oldLinkItem.TargetServerId ||
                            LocationId != oldLinkItem.LocationId)
                        {
                            await AuditLogLinkCreated(serviceContainer, userIds, parameters).ConfigureAwait(false);
                        }
                    }
                }
            }

            // This runs after any link entries, for every action.
            await base.AuditLogAsync(serviceContainer, userIds, auditAction, parameters).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns null when the query throws MapCommandException or when the item found is not a
        /// LocationItem. Other exceptions propagate. The ItemComponent is disposed when the method
        /// returns.
        /// </summary>
        private static async Task<LocationItem> LookupLocationItem(IServiceContainer serviceContainer, Guid locationId)
        {
            using var itemComponent = new ItemComponent(serviceContainer);
            try
            {
                return await itemComponent.QueryItemByItemIdWithoutAuthorizationCheck(locationId).ConfigureAwait(false) as LocationItem;
            }
            catch (GisMapSharedData.CommandExceptions.MapCommandException)
            {
                return null;
            }
        }

        private async Task AuditLogLinkCreated(IServiceContainer serviceContainer, UserId[] userIds, ItemAuditParameters parameters)
        {
            string locationName = null;
            // A missing location still produces an entry, with a null location name.
            var location = await LookupLocationItem(serviceContainer, LocationId).ConfigureAwait(false);
            if (location != null)
            {
                locationName = location.Name;
            }
            await serviceContainer.AuditLogger.LogLinkCreatedAsync(userIds, Id, locationName, parameters.Map.Name).ConfigureAwait(false);
        }

        private async Task AuditLogLinkRemoved(IServiceContainer serviceContainer, UserId[] userIds, ItemAuditParameters parameters)
        {
            // Writes nothing unless OldItem is a LinkItem. The name comes from the old item's
            // LocationId.
            if (parameters.OldItem is LinkItem oldLinkItem)
            {
                string oldLocationName = null;
                var location = await LookupLocationItem(serviceContainer, oldLinkItem.LocationId).ConfigureAwait(false);
                if (location != null)
                {
                    oldLocationName = location.Name;
                }
                await serviceContainer.AuditLogger.LogLinkRemovedAsync(userIds, Id, oldLocationName, parameters.Map.Name).ConfigureAwait(false);
            }
        }

        protected override void WcfObjectCopyData(MapItemData item)
        {
            base.WcfObjectCopyData(item);
            var wcfObject = item as LinkMapItemData;
            CopyPropertyHelper.CopyMatchingProperties<LinkItem, LinkMapItemData>(this, wcfObject, true);
        }
    }
}
