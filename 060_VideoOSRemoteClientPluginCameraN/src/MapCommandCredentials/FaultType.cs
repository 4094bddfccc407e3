namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    internal enum FaultType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EndpointNotFound,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidToken,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReferenceExists,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Timestamp,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidID,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidBounds,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MarkedForDeletion,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidTimeout,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidVisualizationState,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReloadRequired,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InsufficientRights,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidServerID,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAuthentication,
    }
}
