using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface used for determining type of event
    /// </summary>
    internal interface IEventLookup
    {
        /// <summary>
        /// Determines if an event is a global event
        /// </summary>
        /// <param name="eventId">The event id</param>
        bool IsEventGlobal(Guid eventId);
    }
}
