/*
 * Carries the array of alarms delivered with a notification. The array is stored as given.
 */
using VideoOS.Event.PlatformPlugin.Client.AlarmView;

namespace VideoOS.Event.PlatformPlugin.Client.Notify
{
    public class AlarmsReceivedArgs
    {
        public ObservableAlarm[] Alarms { get; set; }

        public AlarmsReceivedArgs(ObservableAlarm[] alarms)
        {
            this.Alarms = alarms;
        }
    }
}
