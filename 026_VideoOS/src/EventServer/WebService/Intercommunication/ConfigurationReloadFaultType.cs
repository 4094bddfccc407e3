using System.Runtime.Serialization;

namespace VideoOS.EventServer.WebService.Intercommunication
{
    /// <summary>
    /// The namespace and name are part of the wire contract. Unknown is 0 so an unset value never
    /// reads as a real fault.
    /// </summary>
    [DataContract(Namespace = @"http://vendor.example/2/CentralServerConfigurationReloadCommandToken", Name = "ConfigurationReloadFaultType")]
    public enum ConfigurationReloadFaultType
    {
        /// <summary>
        /// The unknown
        /// </summary>
        [EnumMember]
        Unknown = 0,
        /// <summary>
        /// The invalid token
        /// </summary>
        [EnumMember]
        InvalidToken,
        /// <summary>
        /// The unauthorized
        /// </summary>
        [EnumMember]
        Unauthorized,
        /// <summary>
        /// The invalid request
        /// </summary>
        [EnumMember]
        InvalidRequest
    }
}
