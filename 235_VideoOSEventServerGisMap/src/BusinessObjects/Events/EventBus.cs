/*
 * Publishes building and level changes to subscribers through six events. Each Send method
 * forwards to the generic Send, which ignores null or empty lists and events with no subscribers.
 * It then asks the runner delegate given to the constructor to raise the event, so the runner
 * decides when and on which thread the handlers run.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.GisMap.BusinessObjects.Buildings;
using VideoOS.EventServer.GisMap.Extensions;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Events
{
    public class EventBus : IEventBus
    {
        /// <summary>
        /// Receives the action that raises an event; it may run the action at once or queue it, and
        /// Send returns as soon as the runner returns.
        /// </summary>
        private readonly Action<Action> _runner;

        public event EventHandler<BuildingEventArgs<IBuilding>> OnBuildingOutlinesUpdated;
        public event EventHandler<BuildingEventArgs<IBuilding>> OnBuildingsAdded;
        public event EventHandler<BuildingEventArgs<IBuilding>> OnBuildingsDeleted;

        public event EventHandler<BuildingEventArgs<ILevel>> OnLevelsUpdated;
        public event EventHandler<BuildingEventArgs<ILevel>> OnLevelsAdded;
        public event EventHandler<BuildingEventArgs<ILevel>> OnLevelsDeleted;

        public EventBus(Action<Action> runner)
        {
            runner.ValidateNotNull(nameof(runner));
            _runner = runner;
        }

        public void SendBuildingOutlinesUpdated(IList<IBuilding> buildings) => Send(buildings, OnBuildingOutlinesUpdated);

        public void SendBuildingsAdded(IList<IBuilding> buildings) => Send(buildings, OnBuildingsAdded);

        public void SendBuildingsDeleted(IList<IBuilding> buildings) => Send(buildings, OnBuildingsDeleted);

        public void SendLevelsAdded(IList<ILevel> levels) => Send(levels, OnLevelsAdded);

        public void SendLevelsDeleted(IList<ILevel> levels) => Send(levels, OnLevelsDeleted);

        public void SendLevelsUpdated(IList<ILevel> levels) => Send(levels, OnLevelsUpdated);

        public void Send<T>(IList<T> items, EventHandler<BuildingEventArgs<T>> eventDelegate)
        {
            // The event delegate is read when the Send method is called, so a handler added after
            // that call but before the runner executes the action is not invoked. The list is
            // passed by reference, so handlers that run late see any later changes to it.
            if (items != null && items.Count > 0 && eventDelegate != null)
            {
                _runner(
                    () =>
                    {
                        eventDelegate(this, new BuildingEventArgs<T>(items)); // fire event
                    });
            }
        }
    }
}
