/*
 * Carries the list of buildings or levels that an EventBus event reports; the constructor stores
 * the caller's list itself, not a copy.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.GisMap.BusinessObjects.Buildings;


namespace VideoOS.EventServer.GisMap.BusinessObjects.Events
{
    public class BuildingEventArgs<T> : EventArgs
    {
        public BuildingEventArgs(IList<T> items) => this.Items = items;
        public IList<T> Items { get; }
    }
}
