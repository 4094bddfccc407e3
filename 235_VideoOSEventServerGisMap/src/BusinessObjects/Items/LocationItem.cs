/*
 * Map item placed at a point that represents a named location, with a scale and a color. It uses
 * the same property-map and WcfObject pattern as the other point items. Added and Removed write
 * location-specific entries that carry this item's Name and the map's name. Changed defers to the
 * base logging, and any other action writes nothing.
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
    [Datagram(typeof(LocationMapItemData))]
    [DatabaseTypeName("LocationItem")]
    public class LocationItem : PointMapItem
    {
        public LocationItem() : base()
        {
            CopyPropertyHelper.AddPropertyMap<LocationItem, LocationMapItemData>();
        }

        public LocationItem(LocationMapItemData item) : base(item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            CopyPropertyHelper.AddPropertyMap<LocationItem, LocationMapItemData>();
            CopyPropertyHelper.CopyMatchingProperties<LocationMapItemData, LocationItem>(item, this, true);
        }

        [Property]
        public double Scale { get; set; }

        [Property]
        public string Color { get; set; }

        public override MapItemData WcfObject
        {
            get
            {
                var wcfObject = new LocationMapItemData();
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

            // Unlike the link items, Added and Removed do not also call the base logging, so each
            // writes exactly one entry.
            if (auditAction == BusinessObjects.Logger.AuditAction.Added)
            {
                await serviceContainer.AuditLogger.LogLocationAddedAsync(userIds, Id, Name, parameters.Map.Name).ConfigureAwait(false);
            }
            else if (auditAction == BusinessObjects.Logger.AuditAction.Removed)
            {
                await serviceContainer.AuditLogger.LogLocationRemovedAsync(userIds, Id, Name, parameters.Map.Name).ConfigureAwait(false);
            }
            else if (auditAction == BusinessObjects.Logger.AuditAction.Changed)
            {
                await base.AuditLogAsync(serviceContainer, userIds, auditAction, parameters).ConfigureAwait(false);
            }
        }

        protected override void WcfObjectCopyData(MapItemData item)
        {
            base.WcfObjectCopyData(item);
            var wcfObject = item as LocationMapItemData;
            CopyPropertyHelper.CopyMatchingProperties<LocationItem, LocationMapItemData>(this, wcfObject, true);
        }
    }
}
