/*
 * Creates BuildingMapItem objects; the Id overload builds through the parameterless overload and
 * then sets the Id.
 */
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    public class BuildingMapItemFactory : IBuildingMapItemFactory
    {
        public IBuildingMapItem CreateBuildingMapItem()
        {
            return new BuildingMapItem();
        }

        public IBuildingMapItem CreateBuildingMapItem(Guid id)
        {
            var result = CreateBuildingMapItem();
            result.Id = id;
            return result;
        }
    }
}
