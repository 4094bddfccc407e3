/*
 * Event arguments that carry alarm properties as string key/value pairs. The array given to the
 * constructor is stored as is and returned by Properties without copying, so later changes to it
 * show through.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    /// <summary>
    /// Provides arguments to AlarmProperties receive events. - AlarmManager
    /// </summary>
    public class AlarmPropertiesReceiveArgs : EventArgs
    {
        private KeyValuePair<string, string>[] _properties;

        public AlarmPropertiesReceiveArgs(KeyValuePair<string, string>[] properties)
        {
            _properties = properties;
        }

        public KeyValuePair<string, string>[] Properties
        {
            get
            {
                return _properties;
            }
        }
    }
}
