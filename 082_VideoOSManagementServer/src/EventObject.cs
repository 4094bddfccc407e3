/*
 * Carries one event's request context, type name, object id and action, plus string data for the
 * rules engine. The constructor copies the caller's entries into its own dictionary, so later
 * changes to that dictionary are not seen here, and AddEventData adds more afterwards.
 */
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    internal class EventObject
    {
        internal IGeminiRequestContext RequestContext { get; set; }
        internal string EventTypeName { get; set; }
        internal string EventObjectId { get; set; }
        internal EventAction Action { get; set; }
        internal Dictionary<string, string> _eventData = new Dictionary<string, string>();

        public EventObject(IGeminiRequestContext requestContext, string eventTypeName, string eventObjectId, EventAction action, Dictionary<string, string> data)
        {
            RequestContext = requestContext;
            EventTypeName = eventTypeName;
            EventObjectId = eventObjectId;
            Action = action;

            // add additional event data to be accessed in the rules engine
            if (data != null && data.Keys.Count > 0)
                foreach (var key in data.Keys)
                    _eventData.Add(key, data[key]);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the name is already present, including a
        /// key copied in by the constructor.
        /// </summary>
        public void AddEventData(string name, string value)
        {
            _eventData.Add(name, value);
        }

        //Save the object
        internal static int Save()
        {
            return 0;
        }
    }
}
