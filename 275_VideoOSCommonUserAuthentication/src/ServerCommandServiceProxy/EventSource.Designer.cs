namespace VideoOS.Common.UserAuthentication.ServerCommandServiceProxy {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EventSource", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum EventSource {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Device = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        External = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Hardware = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Recorder = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Server = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        System = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Timer = 7,
    }
}
