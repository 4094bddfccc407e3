/*
 * Abstract base for items placed at a single position, carrying an icon id and a Position. Derived
 * constructors run these constructors first and then register and copy their own properties.
 * WcfObjectCopyData does the same in reverse: base fields first, then this class's fields, then
 * the position.
 */
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Items
{
    public abstract class PointMapItem : Item
    {
        protected PointMapItem()
        {
            // A default item always starts with a non-null Position.
            Position = new Position();

            CopyPropertyHelper.AddPropertyMap<PointMapItem, PointMapItemData>();
        }

        protected PointMapItem(PointMapItemData pointMapItem) : base(pointMapItem)
        {
            if (pointMapItem == null)
            {
                throw new ArgumentNullException(nameof(pointMapItem));
            }

            CopyPropertyHelper.AddPropertyMap<PointMapItem, PointMapItemData>();
            CopyPropertyHelper.CopyMatchingProperties<PointMapItemData, PointMapItem>(pointMapItem, this, true);
            // The contract's Position is rebuilt as a new Position object. When it is null,
            // Position keeps whatever value the property copy left.
            if (pointMapItem.Position != null)
            {
                Position = new Position(pointMapItem.Position);
            }
        }

        [RepositoryProperty]
        public Guid IconId { get; set; }

        [Property]
        public Position Position { get; set; }

        protected override void WcfObjectCopyData(MapItemData item)
        {
            base.WcfObjectCopyData(item);
            var wcfObject = item as PointMapItemData;

            CopyPropertyHelper.CopyMatchingProperties<PointMapItem, PointMapItemData>(this, wcfObject, true);
            // A null Position is sent as a default Position's contract form, so the contract
            // always carries one.
            wcfObject.Position = (Position == null ? new Position() : Position).WcfObject;
        }
    }
}
