namespace VideoOS.Event.PlatformPlugin.AlarmSecurityClient {
    
    
    /// <summary>
    /// Fault type. The exception data is either a AlarmAuthenticationFault, AlarmUnknownFaultExcpetion or an exception from FaultExceptionTranslator.TranslateFault.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="AlarmSecurityFaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum AlarmSecurityFaultType {
        
        /// <summary>
        /// Unknown is 0, the default value when the fault type is not set.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAuthentication = 1,
        
        /// <summary>
        /// The member names and values are part of the data contract with the alarm service.
        /// Renaming or renumbering them breaks deserialization of faults.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EndpointNotFound = 2,
    }
}
