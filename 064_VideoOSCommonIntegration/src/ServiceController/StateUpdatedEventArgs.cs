/*
 * Event data naming the runtime type of the state object just applied to the cache.
 */
using System;

namespace VideoOS.Common.Integration.ServiceController
{
    public class StateUpdatedEventArgs : EventArgs
    {
        public StateUpdatedEventArgs(Type objectType)
        {
            ObjectType = objectType;
        }
        public Type ObjectType { get; }

    }
}
