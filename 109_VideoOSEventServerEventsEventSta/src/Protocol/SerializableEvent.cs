/*
 * Event built from deserialized JSON that keeps its data payload as a JObject. The base gets the
 * payload's JSON text, and GetData converts the kept JObject to the requested type on each call.
 */
using Newtonsoft.Json.Linq;

using System;

using VideoOS.Platform;
using VideoOS.Platform.EventsAndState;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.Protocol
{
    public class SerializableEvent : Event
    {
        private JObject _dataAsJObject;

        public SerializableEvent(Guid id, Guid type, string source, Guid? stateGroupId, DateTime time, object data) 
            : base(id, type, source, stateGroupId, time, (data as JObject)?.ToString())
        {
            _dataAsJObject = data as JObject;
        }

        public override T GetData<T>()
        {
            try
            {
                if (_dataAsJObject == null)
                {
                    return default;
                }
                return _dataAsJObject.ToObject<T>();
            }
            catch (Exception ex)
            {
                // A failed conversion surfaces as InvalidOperationDRARIVELException, with the
                // original exception as the inner exception.
                throw new InvalidOperationDRARIVELException("The received data is not of type of type " + typeof(T).Name, ex);
            }
        }
    }
}
