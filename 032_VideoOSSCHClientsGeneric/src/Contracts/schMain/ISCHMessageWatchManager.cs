using System.Net.Security;
using System.ServiceModel;

namespace VideoOS.SCH.Clients.Generic.Contracts.schMain
{
	/// <summary>
	/// Service Contract interface for the MessageWatch interface.
	/// </summary>
	[ServiceContract(Namespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1",
                     SessionMode = SessionMode.NotAllowed)]
	interface ISCHMessageWatchManager
	{
		#region MessageWatch methods
		/// <summary>
		/// Create or begin a MessageWatch session that use anonymous unnamed queues
		/// </summary>
		/// <param name="clientName">Clientname to use for message filtering</param>
		/// <param name="identityToken">SAML token to verify identity from the source client when using message/transport security</param>
		[OperationContract(ProtectionLevel = ProtectionLevel.None)]
		BeginSessionMsgOut BeginSession(string clientName, string identityToken);

		/// <summary>
		/// Release MessageWatch session
		/// </summary>
		/// <param name="sessionID">SessionID</param>
		/// <param name="identityToken">SAML token to verify identity from the source client when using message/transport security</param>
		[OperationContract(ProtectionLevel = ProtectionLevel.None)]
		OperationStatus EndSession(string sessionID, string identityToken);

		/// <summary>
		/// Add MsgType to watch list
		/// </summary>
		/// <param name="sessionID">SessionID</param>
		/// <param name="messageTypeName">MessageTypeName to add to watch list</param>
		/// <param name="identityToken">SAML token to verify identity from the source client when using message/transport security</param>
		[OperationContract(ProtectionLevel = ProtectionLevel.None)]
		OperationStatus AddMessageWatch(string sessionID, string messageTypeName, string identityToken);

		/// <summary>
		/// Remove MsgType from watch list.
		/// </summary>
		/// <param name="sessionID">SessionID</param>
		/// <param name="messageTypeName">MessageTypeName to remove. If null, none are removed.</param>
		/// <param name="identityToken">SAML token to verify identity from the source client when using message/transport security</param>
		/// <returns>Output OperationStatus</returns>
		[OperationContract(ProtectionLevel = ProtectionLevel.None)]
		OperationStatus RemoveMessageWatch(string sessionID, string messageTypeName, string identityToken);

		/// <summary>
		/// Add MatchExpressions to watch list, which will be added to a corresponding MessageWatch MessageType item (item will be created as necessary).
		/// If the match expression(s) already exists, it is ignored (no error exception).
		/// </summary>
		/// <param name="watchItems">List of new items and their MatchExpressions</param>
		/// <param name="identityToken">SAML token to verify identity from the source client when using message/transport security</param>
		/// <returns>Output OperationStatus</returns>
		[OperationContract(ProtectionLevel = ProtectionLevel.None)]
		AddMatchExpressionsMsgOut AddMatchExpressions(SCHwatchItem[] watchItems, string identityToken);

		/// <summary>
		/// Remove MatchExpressions from watch list. If the messagweWatch item will be emptry, it is removed too.
		/// If the match expression(s) do not exist, it is ignored (no error exception).
		/// </summary>
		/// <param name="watchItems">List of new items and their match expressions</param>
		/// <param name="identityToken">SAML token to verify identity from the source client when using message/transport security</param>
		/// <returns>Output OperationStatus</returns>
		[OperationContract(ProtectionLevel = ProtectionLevel.None)]
		OperationStatus RemoveMatchExpressions(SCHwatchItem[] watchItems, string identityToken);

		/// <summary>
		/// Remove all message watchers
		/// message watch list
		/// </summary>
		/// <param name="sessionID">SessionID</param>
		/// <param name="identityToken">SAML token to verify identity from the source client when using message/transport security</param>
		[OperationContract(ProtectionLevel = ProtectionLevel.None)]
		OperationStatus ClearMessageWatchers(string sessionID, string identityToken);

		/// <summary>
		/// Give me all new Messages for Clientname + matching watch list, optionally wait for msgs.
		/// </summary>
		/// <param name="sessionID">SessionID</param>
		/// <param name="millisecsToWaitForMsgs">Number of milliseconds to wait for messages</param>
		/// <param name="identityToken">SAML token to verify identity from the source client when using message/transport security</param>
		/// <returns>Output message</returns>
		[OperationContract(ProtectionLevel = ProtectionLevel.None)]
		CheckForMessagesMsgOut CheckForMessages(string sessionID, int millisecsToWaitForMsgs, string identityToken);
		#endregion
	}


}
