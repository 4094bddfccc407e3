/*
 * Creates ILevel objects, either empty or from an id, owning building id, name, note and order.
 */
using System;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    public interface ILevelFactory
    {
        ILevel CreateLevel();

        ILevel CreateLevel(
            Guid id,
            Guid buildingId,
            string name,
            string note,
            int order);
    }
}
