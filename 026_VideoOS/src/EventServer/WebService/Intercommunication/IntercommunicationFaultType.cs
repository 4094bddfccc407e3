using System.Runtime.Serialization;

namespace VideoOS.EventServer.WebService.Intercommunication
{
    /// <summary>
    /// Members are implicitly numbered after Unknown = 0, so new ones should go at the end to keep
    /// existing values stable on the wire.
    /// </summary>
    [DataContract(Namespace = @"http://vendor.example/2/CentralServerInterCommunicationCommand", Name = "IntercommunicationFaultType")]
    public enum IntercommunicationFaultType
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
        /// The invalid timeout
        /// </summary>
        [EnumMember]
        InvalidTimeout,

        /// <summary>
        /// The invalid time zone
        /// </summary>
        [EnumMember]
        InvalidTimeZone,

        /// <summary>
        /// The invalid request
        /// </summary>
        [EnumMember]
        InvalidRequest
    }
}
