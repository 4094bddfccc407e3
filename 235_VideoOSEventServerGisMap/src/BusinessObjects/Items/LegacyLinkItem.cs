/*
 * Map item placed at a point that links to a map identified by a server id and a map id. Both
 * constructors register the CopyPropertyHelper mapping between this class and
 * LegacyLinkMapItemData; the data-contract constructor also copies matching properties into the
 * new item. WcfObject builds a fresh contract and fills it through the WcfObjectCopyData chain,
 * base class first. AuditLogAsync writes link-specific created/removed entries when TargetMapId is
 * set and then always runs the base logging. Both entry helpers resolve the target through
 * LegacyMapManager and choose between a local log call and a child-server log call.
 */
using System;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.Interface;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Items
{
    [Datagram(typeof(LegacyLinkMapItemData))]
    [DatabaseTypeName("LegacyLinkItem")]
    public class LegacyLinkItem : PointMapItem
    {
        public LegacyLinkItem() : base()
        {
            CopyPropertyHelper.AddPropertyMap<LegacyLinkItem, LegacyLinkMapItemData>();
        }

        public LegacyLinkItem(LegacyLinkMapItemData item) : base(item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // The mapping is registered before CopyMatchingProperties uses it.
            CopyPropertyHelper.AddPropertyMap<LegacyLinkItem, LegacyLinkMapItemData>();
            CopyPropertyHelper.CopyMatchingProperties<LegacyLinkMapItemData, LegacyLinkItem>(item, this, true);
        }

        [Property]
        public Guid TargetServerId { get; set; }

        [Property]
        public Guid TargetMapId { get; set; }

        [Property]
        public string Color { get; set; }

        [Property]
        public int DisplayStyleId { get; set; }

        public override MapItemData WcfObject
        {
            get
            {
                // Each read returns a new contract object, so changing it does not change this
                // item.
                var wcfObject = new LegacyLinkMapItemData();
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

            // Item types with an empty TargetMapId get only the base entries, whatever the action.
            if (auditAction == BusinessObjects.Logger.AuditAction.Added)
            {
                // If this is a special link to another map, add a special log entry
                if (TargetMapId != Guid.Empty)
                {
                    await AuditLogLegacyLinkCreated(serviceContainer, userIds, parameters).ConfigureAwait(false);
                }
            }
            else if (auditAction == BusinessObjects.Logger.AuditAction.Removed)
            {
                // If this is a special link to another map, add a special log entry
                if (TargetMapId != Guid.Empty)
                {
                    // Work around for client by updating old item with this info
                    parameters.OldItem = this;
                    // Because OldItem now refers to this item, AuditLogLegacyLinkRemoved reads
                    // this item's target ids.
                    await AuditLogLegacyLinkRemoved(serviceContainer, userIds, parameters).ConfigureAwait(false);
                }
            }
            else if (auditAction == BusinessObjects.Logger.AuditAction.Changed)
            {
                // Check if this was previously a special Legacy link to another map,
                // and if the link to the other map has changed,
                // in that case add a special log entry
                var oldItem = parameters.OldItem;
                // If OldItem is null or is not a LegacyLinkItem, no link entries are written for a
                // change.
                if (oldItem is LegacyLinkItem oldLegacyLinkItem)
                {
                    if (oldLegacyLinkItem.TargetMapId != Guid.Empty)
                    {
                        // Example: a target moving from map A to map B writes a "removed" entry
                        // for A and then a "created" entry for B. Clearing the target writes only
                        // the removal, and setting a target on a previously unlinked item writes
                        // only the creation. If neither id changed, nothing is written here.
                        if (TargetMapId != oldLegacyLinkItem.TargetMapId || TargetServerId != oldLegacyLinkItem.TargetServerId)
                        {
                            // The removed link is logged with the old item's TargetServerId and
                            // TargetMapId, so the name and host are those of the old target.
                            await AuditLogLegacyLinkRemoved(serviceContainer, userIds, parameters).ConfigureAwait(false);
                        }
                    }

                    // If this is a special Legacy link to another map, 
                    // and if the link to the other map has changed,
                    // add a special log entry
                    if (TargetMapId != Guid.Empty)
                    {
                        if (TargetMapId != oldLegacyLinkItem.TargetMapId || TargetServerId != oldLegacyLinkItem.TargetServerId)
                        {
                            await AuditLogLegacyLinkCreated(serviceContainer, userIds, parameters).ConfigureAwait(false);
                        }
                    }
                }
            }

            // This runs after any link entries, for every action including Added and Removed.
            await base.AuditLogAsync(serviceContainer, userIds, auditAction, parameters).ConfigureAwait(false);
        }

        /// <summary>
        /// Uses this item's current target ids. If the map is not found, the name and host stay
        /// null and the local-server call is used. parameters.Map must be non-null because its Name
        /// is read.
        /// </summary>
        private async Task AuditLogLegacyLinkCreated(IServiceContainer serviceContainer, UserId[] userIds, ItemAuditParameters parameters)
        {
            string linkMapName = null;
            string linkHostName = null;
            var linkMapLocalServer = true;
            var manualMap = LegacyMapManager.Instance.GetMapByMapId(userIds, TargetServerId, TargetMapId);
            if (manualMap != null)
            {
                linkMapName = manualMap.Name;
                linkHostName = manualMap.HostName;
                linkMapLocalServer = manualMap.LocalServer;
            }

            if (linkMapLocalServer)
            {
                await serviceContainer.AuditLogger.LogLegacyLinkCreatedAsync(userIds, Id, linkMapName, parameters.Map.Name).ConfigureAwait(false);
            }
            else
            {
                await serviceContainer.AuditLogger.LogLegacyLinkToChildServerCreatedAsync(userIds, Id, linkHostName, TargetMapId, parameters.Map.Name).ConfigureAwait(false);
            }
        }

        private async Task AuditLogLegacyLinkRemoved(IServiceContainer serviceContainer, UserId[] userIds, ItemAuditParameters parameters)
        {
            string linkMapName = null;
            string linkHostName = null;
            var linkMapLocalServer = true;
            // Uses the old item's target when OldItem is a LegacyLinkItem, and otherwise uses this
            // item.
            var removedLink = parameters.OldItem as LegacyLinkItem ?? this;
            var manualMap = LegacyMapManager.Instance.GetMapByMapId(userIds, removedLink.TargetServerId, removedLink.TargetMapId);
            if (manualMap != null)
            {
                linkMapName = manualMap.Name;
                linkHostName = manualMap.HostName;
                linkMapLocalServer = manualMap.LocalServer;
            }

            if (linkMapLocalServer)
            {
                await serviceContainer.AuditLogger.LogLegacyLinkRemovedAsync(userIds, Id, linkMapName, parameters.Map.Name).ConfigureAwait(false);
            }
            else
            {
                // The log records the removed link's TargetMapId together with this item's Id.
                await serviceContainer.AuditLogger.LogLegacyLinkToChildServerRemovedAsync(userIds, Id, linkHostName, removedLink.TargetMapId, parameters.Map.Name).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Base fields are copied first; the properties declared in this class are copied onto the
        /// same contract afterwards.
        /// </summary>
        protected override void WcfObjectCopyData(MapItemData item)
        {
            base.WcfObjectCopyData(item);
            var wcfObject = item as LegacyLinkMapItemData;
            CopyPropertyHelper.CopyMatchingProperties<LegacyLinkItem, LegacyLinkMapItemData>(this, wcfObject, true);
        }
    }
}
