using System.Runtime.Serialization;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// Enumeration for the endpoint type of a message
    /// </summary>
    [DataContract]
    public enum EndPointType
    {
        /// <summary>
        /// Server endpoints
        /// </summary>
        [EnumMember]
        Server = 1,

        /// <summary>
        /// Client endpoints
        /// </summary>
        [EnumMember]
        Client = 2,

        /// <summary>
        /// Any endpoints
        /// </summary>
        [EnumMember]
        Any = 99
    }
}
