using System.Runtime.Serialization;

namespace VideoOS.Platform.Proxy.Alarm {
    /// <summary>
    /// Used for querying on alarms: conditions that must all hold, and the order of the result.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmFilter", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public partial class AlarmFilter : object, System.Runtime.Serialization.IExtensibleDataObject {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.Proxy.Alarm.Condition[] Conditions { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.Proxy.Alarm.OrderBy[] Orders { get; set; }
    }
}
