using System;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// This class contains information about the number of "New" and "In progress" alarms for a specific
    /// device. The Device id can be either an Input, Metadata device or a Camera id.
    /// </summary>
    public class DeviceAlarmState
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Device id</param>
        /// <param name="newAlarms">Number of new alarms</param>
        /// <param name="inProgress">Number of alarms "in progress"</param>
        public DeviceAlarmState(Guid id, int newAlarms, int inProgress)
        {
            // Counts are stored as given with no range check, and all three values are fixed after
            // construction.
            New = newAlarms;
            InProgress = inProgress;
            Id = id;
        }

        /// <summary>
        /// The number of new alarms for this device
        /// </summary>
        public int New { get; }

        /// <summary>
        /// The number of alarms "in progress" for this device
        /// </summary>
        public int InProgress { get; }

        /// <summary>
        /// The device id
        /// </summary>
        public Guid Id { get; }
    }
}
