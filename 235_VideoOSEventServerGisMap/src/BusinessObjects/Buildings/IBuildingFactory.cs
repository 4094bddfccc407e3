/*
 * Creates IBuilding objects, either empty or from identity, map, name, note, outline, default
 * level and order values.
 */
using Microsoft.SqlServer.Types;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    public interface IBuildingFactory
    {
        IBuilding CreateBuilding();

        IBuilding CreateBuilding(
            System.Guid id,
            System.Guid mapId,
            string name, string note,
            SqlGeography outline,
            System.Guid defaultLevelId,
            int order);
    }
}
