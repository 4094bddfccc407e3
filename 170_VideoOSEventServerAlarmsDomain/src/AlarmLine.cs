using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Text;

using VideoOS.EventServer.Common;

namespace VideoOS.EventServer.Alarms.Domain
{
    /// <summary>
    /// An object containing sufficient information for displaying in a list of alarms.
    /// </summary>
    [DataContract(Name = "AlarmLine", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class AlarmLine : IExtensibleDataObject
    {
        /// <summary>
        /// Local alarm number.
        /// </summary>
        [DataMember]
        public Int32 LocalId { get; set; }

        /// <summary>
        /// Global alarm id.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; } 

        /// <summary>
        /// Name of alarm.
        /// </summary>
        [DataMember]
        public string Name { get; set; } 

        /// <summary>
        /// Type of alarm.
        /// </summary>
        [DataMember]
        public string Type { get; set; } 

        /// <summary>
        /// UTC Timestamp for alarm.
        /// </summary>
        [DataMember]
        public DateTime Timestamp { get; set; } 

        /// <summary>
        /// Static Alarm message.
        /// </summary>
        [DataMember]
        public string Message { get; set; } 

        /// <summary>
        /// Custom tag.
        /// </summary>
        [DataMember]
        public string CustomTag { get; set; } 

        /// <summary>
        /// Name of source.
        /// </summary>
        [DataMember]
        public string SourceName { get; set; } 

        /// <summary>
        /// Object Id of source.
        /// </summary>
        [DataMember]
        public Guid SourceId { get; set; } 

        /// <summary>
        /// Name of who supplied the Event or Alarm.
        /// </summary>
        [DataMember]
        public string VendorName { get; set; }

        /// <summary>
        /// Type of base rule.
        /// </summary>
        [DataMember]
        public string RuleType { get; set; } 

        /// <summary>
        /// Id of base rule.
        /// </summary>
        [DataMember]
        public Guid RuleId { get; set; } 

        /// <summary>
        /// Object value for plugin use (eg new value for toggle input).
        /// </summary>
        [DataMember]
        public string ObjectValue { get; set; } 
       
        /// <summary>
        /// Id of camera associated with alarm (useful for camera report alarms).
        /// </summary>
        [DataMember]
        public Guid CameraId { get; set; }

        /// <summary>
        /// User assigned to this alarm
        /// </summary>
        [DataMember]
        public string AssignedTo { get; set; }

        /// <summary>
        /// State for alarm.
        /// </summary>
        [DataMember]
        public UInt16 State { get; set; } 

        /// <summary>
        /// Name of State
        /// </summary>
        [DataMember]
        public string StateName { get; set; } 

        /// <summary>
        /// Category for alarm.
        /// </summary>
        [DataMember]
        public UInt16 Category { get; set; } 

        /// <summary>
        /// Name of Category
        /// </summary>
        [DataMember]
        public string CategoryName { get; set; }

        /// <summary>
        /// Location.
        /// </summary>
        [DataMember]
        public string Location { get; set; } 

        /// <summary>
        /// Description.
        /// </summary>
        [DataMember]
        public string Description { get; set; } 

        /// <summary>
        /// Priority
        /// </summary>
        [DataMember]
        public UInt16 Priority { get; set; } 

        /// <summary>
        /// Name of Priority
        /// </summary>
        [DataMember]
        public string PriorityName { get; set; }

        /// <summary>
        /// Last modified of this entity
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTime Modified { get; set; }

        /// <summary>
        /// AlarmMessageId from event/alarm message queue
        /// </summary>
        public Guid MessageId { get; set; }

        /// <summary>
        /// Zone names that a Device is located within
        /// </summary>
        [DataMember(IsRequired = false, Order = 2)]
        public IEnumerable<string> ZoneNames { get; set; }

        /// <summary>
        /// Keeps unknown members from newer senders so they survive a round trip.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData { get; set; }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string DebuggerDisplay
        {
            get
            {
                // Empty or missing parts are left out so the debugger line stays short; only Name
                // shows a "<null>" marker.
                StringBuilder sb = new StringBuilder();
                sb.Append($"{nameof(AlarmLine)}.");
                sb.Append(" Name: " + (Name ?? "<null>"));
                if (!string.IsNullOrEmpty(Type))
                    sb.Append("; Type: " + Type);
                if (SourceId != Guid.Empty)
                    sb.Append(string.Format("; SourceId: {0}", SourceId));
                if (!string.IsNullOrEmpty(SourceName))
                    sb.Append("; SourceName: " + SourceName);
                sb.Append(string.Format("; State: {0}", State));
                if (!string.IsNullOrEmpty(StateName)) sb.Append(" (" + StateName + ")");
                sb.Append(string.Format("; Priority: {0}", Priority));
                if (!string.IsNullOrEmpty(PriorityName)) sb.Append(" (" + PriorityName + ")");
                sb.Append(string.Format("; Category: {0}", Category));
                if (!string.IsNullOrEmpty(CategoryName)) sb.Append(" (" + CategoryName + ")");
                if (!string.IsNullOrEmpty(Location)) sb.Append("; Location: " + Location);
                if (!string.IsNullOrEmpty(Message)) sb.Append("; Message: " + Message);
                if (!string.IsNullOrEmpty(Description)) sb.Append("; Description: " + Description);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Serialization relies on a public parameterless constructor.
        /// </summary>
        public AlarmLine()
        {
        }

        /// <summary>
        /// Was the alarm included using the search filter.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool FilterMatch { get; set; } = true;
    }

    /// <summary>
    /// Two alarm lines count as the same when camera, local number and source all match; name,
    /// state and the other fields are ignored.
    /// </summary>
    public class AlarmLineComparer : IEqualityComparer<AlarmLine>
    {
        public bool Equals(AlarmLine x, AlarmLine y)
        {
            // Either argument being null throws, since members are read without a check.
            return x.CameraId == y.CameraId && x.LocalId == y.LocalId && x.SourceId == y.SourceId;
        }

        public int GetHashCode(AlarmLine obj)
        {
            // Joins the three key fields into one string and hashes that, so equal lines always
            // give equal hashes; for example 5, source A and camera B become "5AB".
            return (obj.LocalId.ToString(CultureInfo.InvariantCulture) + obj.SourceId + obj.CameraId).GetHashCode();
        }
    }
}
