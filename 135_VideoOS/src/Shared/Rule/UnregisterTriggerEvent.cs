using System;



namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// A specific event coupled to a time
    /// </summary>
    [Serializable]
    public sealed class UnregisterTriggerEvent : TriggerEventBase
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="UnregisterTriggerEvent"/> class.
        /// </summary>
        public UnregisterTriggerEvent(Guid sourceId, Guid eventTypeId, DateTime eventTimeUtc)
            : base(sourceId, eventTypeId, eventTimeUtc)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnregisterTriggerEvent"/> class - timestamped with current UTC time
        /// </summary>
        /// <param name="sourceId">event source id</param>
        /// <param name="eventTypeId">event type id</param>
        public UnregisterTriggerEvent(Guid sourceId, Guid eventTypeId)
            : base(sourceId, eventTypeId)
        {
        }

        /// <summary>
        /// Create a clone of this event.
        /// </summary>
        /// <returns></returns>
        public UnregisterTriggerEvent Clone()
        {
            UnregisterTriggerEvent newEvent = new UnregisterTriggerEvent(SourceId, EventTypeId, Time);
            newEvent.IsRemoteEvent = IsRemoteEvent;
            return newEvent;
        }
    }
}
