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
        MarkedForDeletion,
        // Names the maps status SOAP API (201) throws: not on the wire, they serialize as the
        // member they stand for (a refused token, a negative timeout).
        CredentialsNotValid = InvalidToken,
        UnknownParameter = InvalidTimeout,
        // and the maps infrastructure's (153) status calculator: a root element marked for
        // deletion, an id it does not hold, a null visualization state.
        RootElementMarkedForDeletion = MarkedForDeletion,
        NonExistingId = InvalidID,
        RootElementNull = InvalidVisualizationState
    }
}
