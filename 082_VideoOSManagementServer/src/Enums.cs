using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DataContract(Name="OperationStatusEnum", Namespace="urn:videoos:contracts:servicechannel:main:common:1")]
    public enum OperationStatusEnum
    {
        [EnumMember]
        NotStarted = 0,

        [EnumMember]
        Enqueued = 1,

        [EnumMember]
        InProcess = 2,

        [EnumMember]
        Completed = 3,

        [EnumMember]
        Failed = 4
    }

    public enum PluginEventType
    {
        DRARIVEL,
        DRARIVELDevice
    }

    [DataContract(Name = "PresetLayoutMethodInfo")]
    public enum PresetLayoutMethod
    {
        [EnumMember]
        Preserve,

        [EnumMember]
        Clear
    }

    public enum QueryExecutionState
    {
        Executing,
        ReturningResults
    }

    public enum RequestContextType
    {
        SystemContext,
        UserContext
    }

    internal enum SecurityNamespaceStructure
    {
        Flat,
        Hierarchical
    }

    public enum SiteState
    {
        Unknown,
        Attached,
        AttachPending,
        Unauthorized,
        WaitRemoteAuthorize
    }

    public enum SiteType
    {
        Unknown,
        Home,
        Master,
        Slave
    }

    public enum TimeProfileType
    {
        Sunclock,
        Calendar
    }

    [DataContract(Name="TitleBar", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal enum TitleBar
    {
        [EnumMember]
        None,

        [EnumMember]
        Caption,

        [EnumMember]
        CaptionAndLive
    }

    public enum TraceType
    {
        General,
        Security,
        Database,
        Configuration
    }

    /// <summary>
    /// The management server's own status as GetServerStatus reports it (this build's own values: only the
    /// server reads them back). Online is another version's name of Up: the server service answers.
    /// </summary>
    internal enum ServerStatus
    {
        Unknown = 0,
        Up = 1,
        Online = Up
    }

    /// <summary>
    /// The fault codes of the server command service's access failures, as the clients read them (135's
    /// CommandApi ErrorCode: 50000 outside the time profile, 51000 user unauthorized; 311's login treats both
    /// as not authorized).
    /// </summary>
    internal enum GeminiApplicationError
    {
        OutsideTimeProfile = 50000,
        NoUserOrAuthenticationFailed = 51000
    }
}
