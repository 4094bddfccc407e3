/*
 * Abstract lookup that returns the status item for an id, shared through Instance, which only a
 * derived class can set.
 */
using System;

using VideoOS.EventServer.GisMap.BusinessObjects.Status.Data;

namespace VideoOS.EventServer.GisMap.Interface
{
    public abstract class ItemStatus
    {
        private static ItemStatus _instance;

        public abstract BaseItem GetItemById(Guid id);

        public static ItemStatus Instance { get => _instance; protected set => _instance = value; }
    }
}
