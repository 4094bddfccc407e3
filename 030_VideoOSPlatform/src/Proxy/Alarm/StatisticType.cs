using System.Runtime.Serialization;

namespace VideoOS.Platform.Proxy.Alarm {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StatisticType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum StatisticType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Total = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Priority = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        State = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 3,
    }
}
