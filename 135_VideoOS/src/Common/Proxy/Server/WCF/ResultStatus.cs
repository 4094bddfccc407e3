namespace VideoOS.Common.Proxy.Server.WCF {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResultStatus", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum ResultStatus : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Failed = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PartlySuccess = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MarkedDataNotFound = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FeatureNotLicensed = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RecorderNotFound = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ManagementServerUnavailable = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unauthorized = 8,
    }
}
