using System.Runtime.Serialization;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Members travel by name under this namespace; renaming any breaks existing clients. Unknown
    /// is zero.
    /// </summary>
    [DataContract(Name = "ConfigurationFaultType", Namespace = "http://eventserver.example/2/CentralServerConfigurationCommand")]
    public enum ConfigurationFaultType
    {
        [EnumMember]
        Unknown,
        [EnumMember]
        InvalidAuthentication,
        [EnumMember]
        InvalidID,
        [EnumMember]
        ExistingID,
        [EnumMember]
        InvalidParameter,
        // The name the alarms domain (170) uses; clients know the fault as InvalidAuthentication.
        NotAuthorized = InvalidAuthentication
    }
}
