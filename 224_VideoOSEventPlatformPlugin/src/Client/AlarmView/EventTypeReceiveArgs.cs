using System;
using System.Collections.Generic;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    /// <summary>
    /// Class for the passing the fetched EventTypes from the Filter loader
    /// </summary>
    public class EventTypeReceiveArgs : EventArgs
    {
        private Dictionary<string, string> _eventTypes;

        /// <summary>
        /// Cretes a new instance of the object
        /// </summary>
        /// <param name="eventTypes">the types</param>
        public EventTypeReceiveArgs(Dictionary<string, string> eventTypes)
        {
            // The dictionary is stored by reference, so later changes by the loader are visible to
            // handlers.
            _eventTypes = eventTypes;
        }

        /// <summary>
        /// The loaded event types
        /// </summary>
        public Dictionary<string, string> EventTypes
        {
            get { return _eventTypes; }
        }
    }
}
