using System;
using System.Runtime.Serialization;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.Alarms.Domain.Configuration
{
    /// <summary>
    /// Configuration of an alarm state/workflow step
    /// </summary>
    [DataContract(Name = "AlarmState", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class AlarmState : IExtensibleDataObject
    {
        /// <summary>
        /// Number used to sort states
        /// </summary>
        [DataMember]
        public virtual int Number { get; set; }

        /// <summary>
        /// Alarm state name
        /// </summary>
        [DataMember]
        public virtual string Name { get; set; }

        /// <summary>
        /// ID used to store and transfer state
        /// </summary>
        [DataMember]
        public virtual Guid Id { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="number">Sort number</param>
        /// <param name="name">Display name</param>
        /// <param name="id">Identifier</param>
        public AlarmState(int number, string name, Guid id)
        {
            // Number sets the sort order, so two states with the same number have no defined
            // relative order.
            Number = number;
            Name = name;
            Id = id;
        }

        /// <summary></summary>
        public virtual ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Well known states for default alarm manager configuration
    /// (Detecting aspects of a well known state should usually be done by checking the Id)
    /// </summary>
    public static class WellKnownAlarmStates
    {
        /// <summary>
        /// New or just executed, does not go into reports
        /// </summary>
        public static readonly AlarmState New = new AlarmState(1, "New", Constants.StateNew);

        /// <summary>
        /// Newer states in processing which can go back to New, are included in reports. Undefined
        /// </summary>
        public static readonly AlarmState InProgress = new AlarmState(4, "In progress", Constants.StateInProgress);

        /// <summary>
        /// State which could be anywhere in the workflow (tolerated), undefined
        /// </summary>
        public static readonly AlarmState OnHold = new AlarmState(9, "On hold", Constants.StateOnHold);

        /// <summary>
        /// Alarm is final - not included in report
        /// </summary>
        public static readonly AlarmState Closed = new AlarmState(11, "Closed", Constants.StateClosed);
    }
}
