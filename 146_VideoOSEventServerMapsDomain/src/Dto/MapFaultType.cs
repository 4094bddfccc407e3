using System.Runtime.Serialization;

namespace VideoOS.EventServer.Maps.Domain.Dto
{
    /// <summary>
    /// Data contract name and namespace are part of the wire format, so members must not be renamed
    /// or reordered.
    /// </summary>
    [DataContract(Name = "FaultType", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public enum MapFaultType
    {
        [EnumMember]
        Unknown,
        [EnumMember]
        EndpointNotFound,
        [EnumMember]
        InvalidToken,
        [EnumMember]
        ReferenceExists,
        [EnumMember]
        Timestamp,
        [EnumMember]
        InvalidID,
        [EnumMember]
        InvalidBounds,
        [EnumMember]
        MarkedForDeletion,
        [EnumMember]
        InvalidTimeout,
        [EnumMember]
        InvalidVisualizationState,
        [EnumMember]
        ReloadRequired,
        [EnumMember]
        InsufficientRights,
        [EnumMember]
        InvalidServerID,
        [EnumMember]
        InvalidAuthentication,
        // The name the maps infrastructure's (153) element storage throws for an element or
        // relation id already in use: not on the wire, it serializes as InvalidID.
        InvalidElementID = InvalidID
    }
}
