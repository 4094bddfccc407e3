namespace VideoOS.Event.PlatformPlugin.ConfigurationClient {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EnableRule", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    public enum EnableRule : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Always = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TimeProfile = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EventTriggered = 2,
    }
}
