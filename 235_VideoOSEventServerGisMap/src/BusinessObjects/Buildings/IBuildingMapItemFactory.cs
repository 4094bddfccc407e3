/*
 * Creates building map items, either empty or with a given Id.
 */
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    public interface IBuildingMapItemFactory
    {
        IBuildingMapItem CreateBuildingMapItem();
        IBuildingMapItem CreateBuildingMapItem(Guid id);
    }
}
