using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using VideoOS.Platform.EventsAndState;

namespace VideoOS.Platform.Common.EventsAndState.Protocol
{
    /// <summary>
    /// Message delivering a batch of events from the server.
    /// </summary>
    public class EventsMessage
    {
        public EventsMessage(IEnumerable<SerializableEvent> events)
        {
            Events = events;
        }

        public IEnumerable<Event> Events { get; }

        /// <summary>
        /// Any deserialization failure is rethrown as a communication content error.
        /// </summary>
        public static EventsMessage FromJson(JObject jsonData)
        {
            return ResponseBase.FromJson<EventsMessage>(jsonData);
        }
    }

    /// <summary>
    /// Event whose data arrives as JSON and is kept as a JObject for typed access.
    /// </summary>
    public class SerializableEvent : Event
    {
        private readonly JObject _dataAsJObject;

        public SerializableEvent(Guid id, Guid type, string source, Guid? stateGroupId, DateTime time, object data)
            : base(id, type, source, stateGroupId, time, (data as JObject)?.ToString())
        {
            _dataAsJObject = data as JObject;
        }

        public override T GetData<T>()
        {
            try
            {
                // No JSON data gives the default of T instead of an exception.
                if (_dataAsJObject == null)
                {
                    return default;
                }

                return _dataAsJObject.ToObject<T>();
            }
            catch (Exception ex)
            {
                throw new InvalidOperationDRARIVELException("The received data is not of type of type " + typeof(T).Name, ex);
            }
        }
    }
}
