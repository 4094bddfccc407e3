using System.Runtime.Serialization;

namespace VideoOS.Platform.Proxy.Alarm {
    /// <summary>
    /// One line in the result of an event query.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EventLine", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public partial class EventLine : object, System.Runtime.Serialization.IExtensibleDataObject {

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
        public string ObjectData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CameraId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid MessageId { get; set; }
    }
}
