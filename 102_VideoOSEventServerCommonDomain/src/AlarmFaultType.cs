using System.Runtime.Serialization;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Members are serialized by name under this contract name and namespace, so renaming one
    /// breaks peers using the contract.
    /// </summary>
    [DataContract(Name = "AlarmFaultType", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum AlarmFaultType
    {
        [EnumMember]
        UnknownSession,
        [EnumMember]
        Unknown,
        [EnumMember]
        DbRead,
        [EnumMember]
        Read,
        [EnumMember]
        DbConnection,
        [EnumMember]
        Serialization,
        [EnumMember]
        DbWrite,
        [EnumMember]
        DbUpdate,
        [EnumMember]
        InvalidAuthentication,
        // The names the alarms domain (170) uses; clients know the fault as InvalidAuthentication.
        NotAuthorized = InvalidAuthentication,
        InvalidAuthorization = InvalidAuthentication,
        // The names the events infrastructure (051) uses for its read, deserialization and write faults.
        SqlequalException = DbRead,
        SqlObjectException = Serialization,
        InvalidDataException = DbWrite,
        InternalError = Unknown,
        UnspecifiedFault = Unknown
    }
}
