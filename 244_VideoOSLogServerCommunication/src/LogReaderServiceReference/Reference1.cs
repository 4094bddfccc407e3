namespace VideoOS.LogServer.Communication.LogReaderServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LogLevel", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContract" +
        "s")]
    public enum LogLevel : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warning = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Info = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Debug = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LogType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService.DataContract" +
        "s")]
    public enum LogType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        System = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Audit = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Rule = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PermissionType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.LogServer.WebService." +
        "DataContracts")]
    public enum PermissionType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Granted = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Denied = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Default = 2,
    }
}
