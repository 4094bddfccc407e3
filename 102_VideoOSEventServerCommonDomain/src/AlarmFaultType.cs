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
        // Reasons that the alarms (255) and events (071) REST APIs answer with their own status
        // (403, 404, 400) and that the alarm SOAP API (007) reads as success (before the aliases
        // below, so that each takes a value of its own).
        [EnumMember]
        TokenExpired,
        [EnumMember]
        NotFound,
        [EnumMember]
        InvalidParameter,
        [EnumMember]
        Success,
        // The names the alarms domain (170) uses; clients know the fault as InvalidAuthentication.
        NotAuthorized = InvalidAuthentication,
        InvalidAuthorization = InvalidAuthentication,
        // The names the events infrastructure (051) uses for its read, deserialization and write faults.
        SqlequalException = DbRead,
        SqlObjectException = Serialization,
        InvalidDataException = DbWrite,
        InternalError = Unknown,
        UnspecifiedFault = Unknown,
        // The names of the reasons below that the REST APIs (255, 071) answer with their own status,
        SecurityError = TokenExpired,
        AlarmNotFound = NotFound,
        EntityNotFoundFault = NotFound,
        InvalidFilter = InvalidParameter,
        AlarmContent = InvalidParameter,
        // and the names of the faults above that the alarm repositories (029, 192) and the alarm
        // SOAP API (007) throw.
        InvalidUser = InvalidAuthentication,
        SecurityServerCommunication = Unknown,
        Failure = Unknown,
        OperationFailed = Unknown,
        GeneralFault = Unknown,
        NotUsedFault = Unknown,
        Shutdown = Unknown,
        Transport = Read,
        FromServerError = Read,
        FailedToFetchSnapshot = Read,
        DatabaseErrorFault = DbRead,
        ReadFailedFault = DbRead,
        ReadFromDBFailed = DbRead,
        ReadSnapshotsFromDBFailed = DbRead,
        ExecuteSqlQueryFault = DbRead,
        DeserializationFault = Serialization,
        WriteToDBFailed = DbWrite,
        Database = DbUpdate,
        CleanUp = DbUpdate,
        AlarmFaultStorage = DbUpdate
    }
}
