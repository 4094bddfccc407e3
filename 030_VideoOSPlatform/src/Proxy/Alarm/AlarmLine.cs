using System.Runtime.Serialization;

namespace VideoOS.Platform.Proxy.Alarm {
    /// <summary>
    /// One line in the result of an alarm query: enough of the alarm to show it in a list.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmLine", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public partial class AlarmLine : object, System.Runtime.Serialization.IExtensibleDataObject {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LocalId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Type { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Timestamp { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomTag { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SourceId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string VendorName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RuleType { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectValue { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CameraId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AssignedTo { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ushort State { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StateName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ushort Category { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CategoryName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Location { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ushort Priority { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PriorityName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
        public System.DateTime Modified { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false)]
        public bool FilterMatch { get; set; }

        /// <summary>
        /// The names of the zones that the alarm's device is in (sent by newer event servers).
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, Order=2)]
        public string[] ZoneNames { get; set; }
    }
}
