/*
 * Serializable data contract that holds one Message string for reporting a user validation fault.
 */
namespace VideoOS.Common.UserAuthentication.Authentication
{
    using System.Runtime.Serialization;

    [DataContract]
    public class UserValidationFault
    {
        [DataMember]
        public string Message { get; set; }
    }
}
