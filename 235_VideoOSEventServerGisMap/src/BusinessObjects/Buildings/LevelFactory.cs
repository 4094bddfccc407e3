/*
 * Creates Level objects, either empty or with id, building id, name, note and order set.
 */
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    public class LevelFactory : ILevelFactory
    {
        public ILevel CreateLevel()
        {
            return new Level();
        }

        public ILevel CreateLevel(
            Guid id,
            Guid buildingId,
            string name,
            string note,
            int order)
        {
            // MapItems isn't set, so it stays null and WcfObject then sends an empty item array.
            return new Level
            {
                Id = id,
                BuildingId = buildingId,
                Name = name,
                Note = note,
                Order = order
            };
        }
    }
}
