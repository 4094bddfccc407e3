using System.Net.Security;
using System.ServiceModel;

namespace VideoOS.SCH.Clients.Generic.Contracts.schMain
{
	/// <summary>
	/// Service Contract interface for the OperationInfo Message.
	/// </summary>
	[ServiceContract(Namespace = "urn:videoos:contracts:servicechannel:main:operationinfo:1",
                     SessionMode = SessionMode.NotAllowed)]
    interface ISCHOperationInfoManager
	{
		#region OperationInfo methods
		/// <summary>
		/// Returns all connected clients that has token authenticated MessageWatch session.
		/// </summary>
		/// <param name="identityToken">SAML token to verify identity from the source client when using message/transport security</param>
		/// <returns>List of clients</returns>
		[OperationContract(ProtectionLevel = ProtectionLevel.None)]
		GetConnectedClientsMsgOut GetConnectedClients(string identityToken);
		/// <summary>
		/// Returns all supported MatchOperators
		/// </summary>
		/// <param name="identityToken">SAML token to verify identity from the source client when using message/transport security</param>
		/// <returns>List of MatchOperators</returns>
		[OperationContract(ProtectionLevel = ProtectionLevel.None)]
		GetAllMatchOperatorsMsgOut GetAllMatchOperators(string identityToken);
		#endregion
	}
}
