using System.Net.Security;
using System.ServiceModel;

namespace VideoOS.SCH.Clients.Generic.Contracts.schMain
{
    /// <summary>
    /// Service Contract interface for the Create Messages Message.
    /// </summary>
    [ServiceContract(Namespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1",
                     SessionMode = SessionMode.NotAllowed)]
    interface ISCHMessageCreatorManager
    {
        #region MessageCreator methods
        /// <summary>
        /// Publish the given messages to the service channel.
        /// </summary>
		/// <param name="messages">The messages</param>
		/// <param name="identityToken">SAML token to verify identity from the source client when using message/transport security</param>
        /// <returns>Operation status and no of messages published.</returns>
		[OperationContract(ProtectionLevel = ProtectionLevel.None)]
		CreateMessagesMsgOut CreateMessages(SCHmessage[] messages, string identityToken);
        #endregion
    }
}
