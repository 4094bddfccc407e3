using System;

namespace VideoOS.Platform.AccessControl.Alarms
{
    /// <summary>
    /// Event object when an alarm state has changed.
    /// </summary>
    public sealed class AlarmChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmChangedEventArgs"/> class.
        /// </summary>
        /// <param name="alarm">Instance of the Alarm that changed</param>
        public AlarmChangedEventArgs(IACAlarm alarm)
        {
            // The alarm reference is stored as passed, without checks. The private setter means
            // handlers cannot replace it, so every handler of one event sees the same alarm.
            this.Alarm = alarm;
        }

        /// <summary>
        /// Gets the Alarm that changed.
        /// </summary>
        /// <value>
        /// Instance of the Alarm.
        /// </value>
        public IACAlarm Alarm { get; private set; }
    }
}
