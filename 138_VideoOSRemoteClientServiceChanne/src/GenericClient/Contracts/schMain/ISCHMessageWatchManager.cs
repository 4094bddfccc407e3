/*
 * Declares the Service Channel's message watch operations as task-based WCF calls.
 * SessionMode.NotAllowed means WCF keeps no session. Instead, BeginSessionAsync answers with a
 * BeginSessionMsgOut, and later calls name the session by a sessionID string. Every operation also
 * carries the identity token.
 */
using System.Net.Security;
using System.ServiceModel;
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain
{
    /// <summary>
    /// The Service Channel's message watch service: a session per client, the message types and
    /// match expressions it watches, and the messages that match them.
    /// </summary>
    [ServiceContract(Namespace = SCHServices.MessageWatchNamespace, SessionMode = SessionMode.NotAllowed)]
    internal interface ISCHMessageWatchManager
    {
        /// <summary>
        /// ProtectionLevel.None asks WCF for neither signing nor encryption of these messages;
        /// every operation of the contract uses the same setting.
        /// </summary>
        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        Task<BeginSessionMsgOut> BeginSessionAsync(string clientName, string identityToken);

        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        Task<OperationStatus> EndSessionAsync(string sessionID, string identityToken);

        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        Task<OperationStatus> AddMessageWatchAsync(string sessionID, string messageTypeName, string identityToken);

        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        Task<OperationStatus> RemoveMessageWatchAsync(string sessionID, string messageTypeName, string identityToken);

        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        Task<AddMatchExpressionsMsgOut> AddMatchExpressionsAsync(SCHwatchItem[] watchItems, string identityToken);

        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        Task<OperationStatus> RemoveMatchExpressionsAsync(SCHwatchItem[] watchItems, string identityToken);

        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        Task<OperationStatus> ClearMessageWatchersAsync(string sessionID, string identityToken);

        /// <summary>
        /// millisecsToWaitForMsgs bounds how long the call may wait for messages before it answers.
        /// </summary>
        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        Task<CheckForMessagesMsgOut> CheckForMessagesAsync(string sessionID, int millisecsToWaitForMsgs, string identityToken);
    }
}
