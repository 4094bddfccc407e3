using System;

namespace VideoOS.Common.Plugins
{
    /// <summary>
    /// This class represents an Event that fires when an Event Type is raised within a Plugin
    /// </summary>
    public class PluginEventArgs : System.EventArgs
    {
        private Guid _eventTypeId;
        private string _message;

        /// <summary>
        /// Create PluginEventArgs
        /// </summary>
        /// <param name="eventTypeId">Id of the Plugin Event Type that has been raised</param>
        /// <param name="message">Text message associated with the Plugin Event Type</param>
        public PluginEventArgs(Guid eventTypeId, string message)
        {
            // Both values are fixed at construction and have no setters, so every handler sees the
            // same id and message. Neither argument is checked for null.
            _eventTypeId = eventTypeId;
            _message = message;
        }

        /// <summary>
        /// Id of the Plugin Event Type that has been raised
        /// </summary>
        public Guid EventTypeId
        {
            get { return _eventTypeId; }
        }

        /// <summary>
        /// Text message associated with the Plugin Event Type
        /// </summary>
        public string Message
        {
            get { return _message; }
        }
    }
}
