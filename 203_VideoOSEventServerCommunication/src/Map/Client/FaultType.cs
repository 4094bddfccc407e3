namespace VideoOS.EventServer.Communication.Map.Client {
    [System.Runtime.Serialization.DataContractAttribute(Name="FaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum FaultType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EndpointNotFound = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidToken = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReferenceExists = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Timestamp = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidID = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidBounds = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MarkedForDeletion = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidTimeout = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidVisualizationState = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReloadRequired = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InsufficientRights = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidServerID = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAuthentication = 13,
        
        // The map service is too busy to answer; 223's map creation dialog handles it as it does an unreachable server.
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ServerBusyNotification = 14,
    }
}
