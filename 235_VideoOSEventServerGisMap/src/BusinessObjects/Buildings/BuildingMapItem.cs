/*
 * Holds a building map item, identified only by its Id, and converts it to and from
 * BuildingMapItemData by property copy through CopyPropertyHelper. Each constructor registers the
 * type map.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    [Datagram(typeof(BuildingMapItemData))]
    public class BuildingMapItem : IBuildingMapItem, IWcfObjectConvertible<BuildingMapItemData>
    {
        public BuildingMapItem()
        {
            CopyPropertyHelper.AddPropertyMap<BuildingMapItem, BuildingMapItemData>();
        }

        /// <summary>
        /// Throws on a null contract, then registers the map before copying the contract's matching
        /// properties onto this item.
        /// </summary>
        public BuildingMapItem(BuildingMapItemData buildingMapItem)
        {
            if (buildingMapItem == null)
            {
                throw new System.ArgumentNullException(nameof(buildingMapItem));
            }

            CopyPropertyHelper.AddPropertyMap<BuildingMapItem, BuildingMapItemData>();
            CopyPropertyHelper.CopyMatchingProperties(buildingMapItem, this, true);
        }

        private void WcfObjectCopyData(BuildingMapItemData buildingMapItemData)
        {
            CopyPropertyHelper.CopyMatchingProperties(this, buildingMapItemData, true);
        }

        public System.Guid Id { get; set; }

        /// <summary>
        /// Each read returns a new BuildingMapItemData filled from this item's current properties;
        /// Level uses it to build its MapItems array.
        /// </summary>
        public BuildingMapItemData WcfObject
        {
            get
            {
                BuildingMapItemData buildingMapItemData = new BuildingMapItemData();
                WcfObjectCopyData(buildingMapItemData);
                return buildingMapItemData;
            }
        }
    }
}
