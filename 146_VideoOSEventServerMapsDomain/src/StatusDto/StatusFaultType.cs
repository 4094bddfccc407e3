using System.Runtime.Serialization;

namespace VideoOS.EventServer.Maps.Domain.StatusDto
{
    /// <summary>
    /// Data contract values are part of the wire format, so members must not be renamed or
    /// reordered.
    /// </summary>
    [DataContract(Name = "StatusFaultType", Namespace = "http://mapserver.example/2/MapServerStatusCommand")]
    public enum StatusFaultType
    {
        [EnumMember]
        Unknown,
        [EnumMember]
        EndpointNotFound,
        [EnumMember]
        InvalidToken,
        [EnumMember]
        InvalidAuthentication,
        [EnumMember]
        InvalidTimeout,
        [EnumMember]
        InvalidVisualizationState,
        [EnumMember]
        InvalidID,
        [EnumMember]
        MarkedForDeletion
    }
}
