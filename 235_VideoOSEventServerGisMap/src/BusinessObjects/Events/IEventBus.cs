/*
 * Publishes building and level changes. Each Send method takes a list of buildings or levels and
 * is paired by name with an event that carries BuildingEventArgs of the same type. Buildings have
 * outline-updated, added and deleted notifications; levels have added, updated and deleted
 * notifications.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.Buildings;
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Events
{
    public interface IEventBus
    {
        event EventHandler<BuildingEventArgs<IBuilding>> OnBuildingOutlinesUpdated;
        event EventHandler<BuildingEventArgs<IBuilding>> OnBuildingsAdded;
        event EventHandler<BuildingEventArgs<IBuilding>> OnBuildingsDeleted;
        event EventHandler<BuildingEventArgs<ILevel>> OnLevelsUpdated;
        event EventHandler<BuildingEventArgs<ILevel>> OnLevelsAdded;
        event EventHandler<BuildingEventArgs<ILevel>> OnLevelsDeleted;

        void SendBuildingOutlinesUpdated(IList<IBuilding> buildings);
        void SendBuildingsAdded(IList<IBuilding> buildings);
        void SendBuildingsDeleted(IList<IBuilding> buildings);
        void SendLevelsAdded(IList<ILevel> levels);
        void SendLevelsDeleted(IList<ILevel> levels);
        void SendLevelsUpdated(IList<ILevel> levels);
    }
}
