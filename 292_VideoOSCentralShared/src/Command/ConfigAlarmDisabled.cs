using System;
using System.Collections;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// list of disable Alarm definitions, i.e. the server will logon the event at defined intervals but never actually trigger alarms.
    /// </summary>
    [Serializable]
    public class ConfigAlarmDisabled
    {
        /// <summary>
        /// The constructor replaces this initial table, so passing null leaves the field null.
        /// </summary>
        public Hashtable DisabledAlarmDefinitions = new Hashtable();
        public ConfigAlarmDisabled(Hashtable disabled)
        {
            DisabledAlarmDefinitions = disabled;
        }
    }
}
