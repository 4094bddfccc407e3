using System;
using System.Collections.ObjectModel;

namespace VideoOS.UI.Common.WPF.DisableAlarm
{
    /// <summary>
    /// An item defining a disabled alarm: no alarms come from its source for the chosen event
    /// types until its time.
    /// </summary>
    public class DisableAlarmListItem
    {
        public string Comment { get; set; }

        public Guid DisableAlarmItemId { get; set; }

        public Guid SourceId { get; set; }

        public string SourceName { get; set; }

        /// <summary>
        /// The time (UTC) until which the alarms stay disabled.
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// The server that holds the item, handed back to the callbacks.
        /// </summary>
        public object ServerId { get; set; }

        /// <summary>
        /// The event types that are disabled.
        /// </summary>
        public Collection<string> PreselectedEventTypes { get; private set; } = new Collection<string>();

        /// <summary>
        /// The event types of the source that can be disabled.
        /// </summary>
        public Collection<string> AvailableEventTypes { get; private set; } = new Collection<string>();

        public void SetEventTypes(Collection<string> preselectedEventTypes, Collection<string> availableEventTypes)
        {
            PreselectedEventTypes = preselectedEventTypes ?? new Collection<string>();
            AvailableEventTypes = availableEventTypes ?? new Collection<string>();
        }
    }
}
