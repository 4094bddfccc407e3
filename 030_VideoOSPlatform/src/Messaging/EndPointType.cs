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
        /// The message communication's server endpoint: the name that newer callers give Server.
        /// </summary>
        MessageCommunication = Server,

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
