using System;


namespace VideoOS.Platform.AccessControl.Alarms
{
    /// <summary>
    /// Object representing detailed information about a change to an alarm
    /// </summary>
    public interface IACAlarmUpdate
    {
        /// <summary>
        /// Timestamp of the state change in UTC.
        /// </summary>
        DateTime Timestamp { get; }

        /// <summary>
        /// A user or service that was responsible for the change
        /// </summary>
        string Operator { get; }

        /// <summary>
        /// Id of the new state
        /// </summary>
        int? StateId { get; }

        /// <summary>
        /// Name of the new state
        /// </summary>
        string StateName { get; }

        /// <summary>
        /// A comment specified by <see cref="Operator"/>
        /// </summary>
        string Comment { get; }

        /// <summary>
        /// Reason code typically specified by <see cref="Operator"/> and defined by the plugin.
        /// </summary>
        string ReasonCode { get; }

        /// <summary>
        /// Any additional opaque data specified by <see cref="Operator"/> (and typically defined by the plugin).
        /// </summary>
        string ReasonData { get; }
    }
}
