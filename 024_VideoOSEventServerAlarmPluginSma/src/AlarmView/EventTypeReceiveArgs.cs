/*
 * Event arguments holding a string-to-string dictionary of event types, stored and returned by
 * reference, so later changes to that dictionary show through EventTypes.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.UI.Common.WPF;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class EventTypeReceiveArgs : EventArgs
    {
        private Dictionary<string, string> _eventTypes;

        public EventTypeReceiveArgs(Dictionary<string, string> eventTypes)
        {
            _eventTypes = eventTypes;
        }

        public Dictionary<string, string> EventTypes
        {
            get { return _eventTypes; }
        }
    }
}
