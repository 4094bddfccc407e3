using System.Runtime.Serialization;

namespace VideoOS.Platform.Proxy.Alarm {
    /// <summary>
    /// A count of alarms: the total, or the number with one priority or state.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Statistic", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public partial class Statistic : object, System.Runtime.Serialization.IExtensibleDataObject {

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Number { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.Proxy.Alarm.StatisticType Type { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Value { get; set; }
    }
}
