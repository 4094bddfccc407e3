namespace VideoOS.Management.Client.Proxy {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PresetLayoutMethodInfo", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Server")]
    public enum PresetLayoutMethodInfo {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Preserve = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Clear = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceControllerStatus", Namespace="http://schemas.datacontract.org/2004/07/System.ServiceProcess")]
    public enum ServiceControllerStatus {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContinuePending = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Paused = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PausePending = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Running = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StartPending = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Stopped = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StopPending = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SiteStatusInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public enum SiteStatusInfo {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Attached = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AttachPending = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unauthorized = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WaitRemoteAuthorize = 4,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SiteTypeInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public enum SiteTypeInfo {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Home = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Master = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Slave = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TitleBar", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public enum TitleBar {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Caption = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CaptionAndLive = 2,
    }
}
