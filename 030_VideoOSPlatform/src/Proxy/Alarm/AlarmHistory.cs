using System.Runtime.Serialization;

namespace VideoOS.Platform.Proxy.Alarm {
    /// <summary>
    /// One entry in the change history of an alarm.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmHistory", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public partial class AlarmHistory : object, System.Runtime.Serialization.IExtensibleDataObject {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Text { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int State { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Author { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Priority { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AssignedTo { get; set; }
    }
}
