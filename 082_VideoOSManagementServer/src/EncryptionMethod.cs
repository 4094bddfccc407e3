using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Defines the different values for encryption methods supported by the Gemini multicast protocol
    /// when transfering video over the network.
    /// </summary>
    [DataContract(Name = "EncryptionMethod")]
    public enum EncryptionMethod
    {
        /// <summary>
        /// Every member is marked EnumMember. Adding or renaming a member changes the serialized
        /// data contract.
        /// </summary>
        [EnumMember]
        None = 0,
        [EnumMember]
        Light = 1,
        [EnumMember]
        Strong = 2,
    }
}
