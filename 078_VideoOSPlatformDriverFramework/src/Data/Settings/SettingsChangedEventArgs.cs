/*
 * Event arguments carrying the batch of changed settings; the constructor takes a collection but
 * the property exposes it only as a sequence.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.DriverFramework.Utilities;

namespace VideoOS.Platform.DriverFramework.Data.Settings
{
    public class SettingsChangedEventArgs : EventArgs
    {
        public IEnumerable<ISetting> Settings { get; set; }

        public SettingsChangedEventArgs(ICollection<ISetting> settings)
        {
            Settings = settings;
        }
    }
}
