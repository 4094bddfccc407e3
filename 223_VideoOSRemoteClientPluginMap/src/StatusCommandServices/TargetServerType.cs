namespace VideoOS.RemoteClient.Plugin.Map.StatusCommandServices
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Flags()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TargetServerType", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    public enum TargetServerType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        XPE = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        XPCO = 2,
    }
}
