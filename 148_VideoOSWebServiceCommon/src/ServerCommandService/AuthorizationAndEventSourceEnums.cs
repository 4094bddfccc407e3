namespace VideoOS.WebService.Common.ServerCommandService {
    
    
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum AuthorizationActionType {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LogOn,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Authorize,
    }

    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum EventSource {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Device,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        External,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Hardware,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Recorder,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Server,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        System,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Timer,
        
        /// <remarks>The source of the event types that the event server's common cache (264)
        /// lists as the management server's own (server items).</remarks>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FIAlert,
        
        /// <remarks>Values the event server (026) reads: the sources of configured web service
        /// event types and of secure recorder event types.</remarks>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WebService,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RecorderSecure,
    }
}
