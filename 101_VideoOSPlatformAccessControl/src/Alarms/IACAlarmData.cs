using System;

namespace VideoOS.Platform.AccessControl.Alarms
{
    /// <summary>
    /// Representation of an alarm without the volatile sub object that might contain references to external data (such as comments).
    /// </summary>
    public interface IACAlarmData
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
        /// Access Control system specific ID of the type of the event that created the alarm (if any)
        /// </summary>
        string ExternalEventTypeId { get; }

        /// <summary>
        /// Access Control system specific ID of the AccessPoint, Door or Device in the Access Control System that triggered the alarm (if any)
        /// </summary>
        string ExternalSourceId { get; }

        /// <summary>
        /// The current alarm state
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
    }
}
