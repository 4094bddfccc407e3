using System.Runtime.Serialization;

namespace VideoOS.Platform.Proxy.Alarm {
    /// <summary>
    /// A single change to an alarm: which key changed, its new value, when, and by whom.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmUpdate", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public partial class AlarmUpdate : object, System.Runtime.Serialization.IExtensibleDataObject {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Key { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Author { get; set; }
    }
}
