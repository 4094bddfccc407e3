/*
 * Carries an analytics event made of a description, start and end times, location, count, lists of
 * rules, objects, references and snapshots, and a vendor, added to the members inherited from
 * BaseEvent.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    [DataContract(Name = "AnalyticsEvent", Namespace = "urn:calbevia-systems")]
    public class AnalyticsEvent : BaseEvent
    {
        /// <summary>
        /// Order fixes each element's place in the serialized XML, and members inherited from
        /// BaseEvent are written before these.
        /// </summary>
        [DataMember(Order = 1)]
        public string Description { get; set; }

        [DataMember(Order = 2)]
        public DateTime StartTime { get; set; }

        [DataMember(Order = 3)]
        public DateTime EndTime { get; set; }

        [DataMember(Order = 4)]
        public string Location { get; set; }

        [DataMember(Order = 5)]
        public uint Count { get; set; }

        [DataMember(Order = 6)]
        public RuleList RuleList { get; set; }

        [DataMember(Order = 7)]
        public AnalyticsObjectList ObjectList { get; set; }

        [DataMember(Order = 8)]
        public ReferenceList ReferenceList { get; set; }

        [DataMember(Order = 9)]
        public SnapshotList SnapshotList { get; set; }

        [DataMember(Order = 10)]
        public Vendor Vendor { get; set; }
    }
}
