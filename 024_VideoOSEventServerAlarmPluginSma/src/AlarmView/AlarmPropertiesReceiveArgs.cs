/*
 * Event arguments wrapping an array of string key/value pairs; the array is stored and returned
 * without copying, so every holder of it sees the same elements.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.UI.Common.WPF;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class AlarmPropertiesReceiveArgs : EventArgs
    {
        KeyValuePair<string,string>[] _properties;

        public AlarmPropertiesReceiveArgs(KeyValuePair<string,string>[] properties)
        {
            _properties = properties;
        }

        public KeyValuePair<string,string>[] Properties
        {
            get { return _properties; }
        }
    }
}
