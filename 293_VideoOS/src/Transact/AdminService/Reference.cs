#pragma warning disable 1591

namespace VideoOS.Transact.AdminService {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WSTransactFaultState", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    public enum WSTransactFaultState : int {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,

        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Token = 1,

        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CLC = 2,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BadParameter = 3,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WSTransactSourceState", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    public enum WSTransactSourceState : int {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,

        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Disabled = 1,

        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Suspended = 2,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Running = 3,
    }
}

#pragma warning restore 1591
