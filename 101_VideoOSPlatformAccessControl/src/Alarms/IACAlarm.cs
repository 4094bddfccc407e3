using System;

namespace VideoOS.Platform.AccessControl.Alarms
{
    /// <summary>
    /// Representation of an alarm.
    /// </summary>
    public interface IACAlarm
    {
        /// <summary>
        /// Calbevia Alarm ID
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Access Control system specific ID of the event that generated the alarm (if any)
        /// </summary>
        string ExternalEventId { get; }

        /// <summary>
        /// Access Control system specific ID of the event type that generated the alarm (if any)
        /// </summary>
        string ExternalEventTypeId { get; }

        /// <summary>
        /// Access Control system specific ID of the AccessPoint, Door or Device in the Access Control System that triggered the alarm (if any)
        /// </summary>
        string ExternalSourceId { get; }

        /// <summary>
        /// The current alarm state id
        /// </summary>
        /// <remarks>
        /// <para>
        /// The built-in alarm types use the state ids indicated in <see cref="BuiltInAlarmStates"/>.
        /// </para>
        /// <para>
        /// Future releases may restrict the allowed state transitions from <see cref="BuiltInAlarmStates.New"/>.
        /// </para>
        /// </remarks>
        int StateId { get; }

        /// <summary>
        /// The current alarm state name
        /// </summary>
        string StateName { get; }

        /// <summary>
        /// Detailed information about the latest change made to the alarm.
        /// </summary>
        IACAlarmUpdate Update { get; }
    }
}
