/*
 * Empty response contract that serializes with no data members.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;
    
    [DataContract]
    public class RegisterLogMessagesResp
    {
    }
}
