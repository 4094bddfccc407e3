using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace VideoOS.Event.Server.WebService.InterCommunication.Client
{
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="FaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public enum FaultType : int {
        
        [EnumMemberAttribute()]
        Unknown = 0,
        
        [EnumMemberAttribute()]
        EndpointNotFound = 1,
        
        [EnumMemberAttribute()]
        InvalidToken = 2,
        
        [EnumMemberAttribute()]
        ReferenceExists = 3,
        
        [EnumMemberAttribute()]
        Timestamp = 4,
        
        [EnumMemberAttribute()]
        InvalidID = 5,
        
        [EnumMemberAttribute()]
        InvalidBounds = 6,
        
        [EnumMemberAttribute()]
        MarkedForDeletion = 7,
        
        [EnumMemberAttribute()]
        InvalidTimeout = 8,
        
        [EnumMemberAttribute()]
        InvalidVisualizationState = 9,
        
        [EnumMemberAttribute()]
        ReloadRequired = 10,
        [EnumMemberAttribute()]
        InsufficientRights = 11,

        [EnumMemberAttribute()]
        InvalidServerID = 12,

        [EnumMemberAttribute()]
        InvalidAuthentication = 13
    }
}
