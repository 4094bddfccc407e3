using System.Collections.Generic;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    /// <summary>
    /// Event Arguments used to notify when an alarm notification has been requested.
    /// </summary>
    public class AlarmsReceivedArgs
    {
        /// <summary>
        /// Alarms part of the request in this event
        /// </summary>
        public IEnumerable<ObservableAlarm> Alarms { get; set; }

        /// <summary>
        /// Constructor used to initialize the event
        /// </summary>
        /// <param name="alarms"></param>
        public AlarmsReceivedArgs(IEnumerable<ObservableAlarm> alarms)
        {
            // The sequence is stored as given and is not copied or enumerated here.
            Alarms = alarms;
        }
    }
}
