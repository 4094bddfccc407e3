namespace VideoOS.Management.VmoClient.Proxy
{
    using System.Runtime.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SiteStatusInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public enum SiteStatusInfo : int {
        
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceControllerStatus", Namespace="http://schemas.datacontract.org/2004/07/System.ServiceProcess")]
    public enum ServiceControllerStatus : int {
        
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
}
