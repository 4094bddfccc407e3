/*
 * Declares the message-creation service contract: one Task-returning operation submits an array of
 * SCHmessage with an identity token and gets back an OperationStatus plus the number of messages
 * created. Sessions are not allowed, and the operation asks for no message protection.
 */
using System.Net.Security;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain
{
    [ServiceContract(Namespace = SCHServices.MessageCreatorNamespace, SessionMode = SessionMode.NotAllowed)]
    internal interface ISCHMessageCreatorManager
    {
        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        Task<CreateMessagesMsgOut> CreateMessagesAsync(SCHmessage[] messages, string identityToken);
    }

    [DataContract(Namespace = SCHServices.MessageCreatorNamespace)]
    internal sealed class CreateMessagesMsgOut
    {
        [DataMember]
        public OperationStatus CurrentStatus { get; set; }
        [DataMember]
        public int NoofSessionMessagesCreated { get; set; }
    }
}
