using System.Runtime.Serialization;

namespace VideoOS.Platform.Proxy.Alarm {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Operator", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum Operator {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Equals = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotEquals = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LessThan = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GreaterThan = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Contains = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BeginsWith = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SingleValue = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WildcardString = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GreaterThanOrEqualTo = 8,
    }
}
