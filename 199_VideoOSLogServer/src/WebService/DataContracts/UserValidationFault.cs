/*
 * Fault contract whose only data is a Message string.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class UserValidationFault
    {
        [DataMember]
        public string Message { get; set; }
    }
}
