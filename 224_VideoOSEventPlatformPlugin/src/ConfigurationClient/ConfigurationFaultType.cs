namespace VideoOS.Event.PlatformPlugin.ConfigurationClient {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ConfigurationFaultType", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    public enum ConfigurationFaultType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAuthentication = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidID = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ExistingID = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidParameter = 4,
    }
}
