/*
 * Data contracts describing calendar appointments for serialization: a wrapper holding a
 * collection of appointments, each appointment with an optional recurrence and variance, and the
 * fields of a recurrence pattern. These classes only hold values; no code here checks or
 * interprets them.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    [DataContract]
    public class AppointmentDefinitions
    {
        public AppointmentDefinitions()
        {
            // The setter is private, so callers add to this collection instead of replacing it; a
            // newly constructed instance starts with an empty collection.
            Appointments = new System.Collections.ObjectModel.Collection<AppointmentDefinition>();
        }

        [DataMember]
        public System.Collections.ObjectModel.Collection<AppointmentDefinition> Appointments { get; private set; }
    }

    [DataContract]
    public class AppointmentDefinition
    {
        public AppointmentDefinition()
        {
        }

        public AppointmentDefinition(DateTime start, DateTime end)
        {
            StartDateTime = start;
            EndDateTime = end;
        }

        public override string ToString()
        {
            // Uses the invariant culture so the text does not vary with the current culture. A
            // null Subject prints as empty, so the text then starts with a space. Times use a dot
            // between minutes and seconds, for example 08:30.00.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1:yyyy-MM-dd HH:mm.ss} - {2:yyyy-MM-dd HH:mm.ss}",
            Subject ?? "", StartDateTime, EndDateTime);
        }

        [DataMember]
        public bool AllDayEvent { get; set; }
        [DataMember]
        public string Subject { get; set; }
        [DataMember]
        public DateTime StartDateTime { get; set; }
        [DataMember]
        public DateTime EndDateTime { get; set; }
        /// <summary>
        /// EmitDefaultValue=true is the serializer's default anyway, so a null value is still
        /// written out explicitly.
        /// </summary>
        [DataMember(EmitDefaultValue=true)]
        public AppointmentRecurrenceDefinition AppointmentRecurrence { get; set; }
        [DataMember(EmitDefaultValue=true)]
        public VarianceDefinition Variance { get; set; }
    }

    /// <summary>
    /// A parameterless constructor leaves every pattern and range field at its type default;
    /// nothing here ties PatternType or RangeLimit to the fields that go with them.
    /// </summary>
    [DataContract]
    public class AppointmentRecurrenceDefinition
    {
        public AppointmentRecurrenceDefinition()
        {
        }

        [DataMember]
        public Guid RecurrenceId { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public TimeSpan OccurrenceDuration { get; set; }
        [DataMember]
        public DateTime OccurrenceStartTime { get; set; }
        [DataMember]
        public int PatternDayOfMonth { get; set; }
        [DataMember]
        public int PatternDaysOfWeek { get; set; }
        [DataMember]
        public RecurrencePatternFrequencyType PatternFrequency { get; set; }
        [DataMember]
        public int PatternMonthOfYear { get; set; }
        [DataMember]
        public PatternOccurrenceOfDayInMonthType PatternOccurrenceOfDayInMonth { get; set; }
        [DataMember]
        public int PatternInterval { get; set; }
        [DataMember]
        public PatternType PatternType { get; set; }
        [DataMember]
        public DateTime RangeEndDate { get; set; }
        [DataMember]
        public DateTime RangeStartDate { get; set; }
        [DataMember]
        public RangeLimit RangeLimit { get; set; }
        [DataMember]
        public int RangeMaxOccurrences { get; set; }
        [DataMember]
        public TimeSpan Duration { get; set; }
    }

    /// <summary>
    /// Holds a changed occurrence with OriginalStartDate next to the new StartDate and EndDate, and
    /// a RecurrenceId field like the one in AppointmentRecurrenceDefinition; no code here links the
    /// two.
    /// </summary>
    [DataContract]
    public class VarianceDefinition
    {
        public VarianceDefinition()
        {
        }

        [DataMember]
        public Guid RecurrenceId { get; set; }
        [DataMember]
        public DateTime OriginalStartDate { get; set; }
        [DataMember]
        public DateTime StartDate { get; set; }
        [DataMember]
        public DateTime EndDate { get; set; }
        [DataMember]
        public string Subject { get; set; }
    }
}
