namespace VideoOS.Common.Proxy.Server.WCF {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RetentionOptionType", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum RetentionOptionType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unused = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Days = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Weeks = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Months = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Years = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserDefined = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Indefinite = 6,
    }
}
