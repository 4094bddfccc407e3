using System.Runtime.Serialization;

namespace VideoOS.Platform.Proxy.Alarm {
    /// <summary>
    /// Sort order of a query on one field.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OrderBy", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public partial class OrderBy : object, System.Runtime.Serialization.IExtensibleDataObject {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.Proxy.Alarm.Target Target { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.Proxy.Alarm.Order Order { get; set; }
    }
}
