/*
 * Creates Building objects, either empty or with all seven properties set from the arguments.
 */
using Microsoft.SqlServer.Types;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    public class BuildingFactory : IBuildingFactory
    {
        public IBuilding CreateBuilding()
        {
            return new Building();
        }

        public IBuilding CreateBuilding(
            System.Guid id,
            System.Guid mapId,
            string name, string note,
            SqlGeography outline,
            System.Guid defaultLevelId,
            int order)
        {
            // The parameterless constructor runs first and registers the property map; the outline
            // is stored exactly as passed, with no polygon building.
            return new Building
            {
                Id = id,
                MapId = mapId,
                Name = name,
                Note = note,
                Outline = outline,
                DefaultLevelId = defaultLevelId,
                Order = order
            };
        }
    }
}
