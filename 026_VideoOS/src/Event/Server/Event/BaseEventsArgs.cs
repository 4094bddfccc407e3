/*
 * Wraps a collection of BaseEvent objects as event arguments; the collection is set once in the
 * internal constructor.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Data;


namespace VideoOS.Event.Server.Event
{
    class BaseEventsArgs : EventArgs
    {
        internal BaseEventsArgs(ICollection<BaseEvent> baseEvents)
        {
            BaseEvents = baseEvents;
        }

        internal ICollection<BaseEvent> BaseEvents { get; private set; }
    }
}
