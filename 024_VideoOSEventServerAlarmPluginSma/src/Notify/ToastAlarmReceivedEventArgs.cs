using System;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    /// <summary>
    /// Event Arguments that is part of the AlarmsReceived event, this holds the alarms notification that has been requested.
    /// </summary>
    public class ToastAlarmReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// The alarm to be notified for.
        /// </summary>
        public ObservableAlarm ToastAlarm { get; set; }

        /// <summary>
        /// A count for alarms to be notified for, only needed if the Collapse Alarms setting has been enabled
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// The server item where the alarm came from
        /// </summary>
        public Item ServerItem { get; set; }
    }
}
