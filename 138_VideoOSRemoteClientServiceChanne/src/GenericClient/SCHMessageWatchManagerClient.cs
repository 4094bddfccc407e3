using VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain;
using System.ServiceModel.Channels;
using System.ServiceModel;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Client for VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.ISCHMessageWatchManager
    /// </summary>   
    internal sealed class SCHMessageWatchManagerClient : ClientBase<ISCHMessageWatchManager>, ISCHMessageWatchManager
    {
        /// <summary>
        /// ServiceBaseUrl
        /// </summary>
        public string ServiceBaseUrl { get; set; }

        /// <summary>
        /// SCHMessageWatchManagerClient
        /// </summary>
        public SCHMessageWatchManagerClient()
        {
        }

        /// <summary>
        /// SCHMessageWatchManagerClient
        /// </summary>
        /// <param name="endpointConfigurationName">ep</param>
        public SCHMessageWatchManagerClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Construct a new client
        /// </summary>
        /// <param name="binding">Binding to use</param>
        /// <param name="remoteAddress">Destination address</param>
        public SCHMessageWatchManagerClient(Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Invoke BeginSessionAsync
        /// </summary>
        /// <param name="clientName">Client name</param>
        /// <param name="identityToken">User IdP token associated with the client.</param>
        /// <returns>BeginSessionMsgOut</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.BeginSessionMsgOut> BeginSessionAsync(string clientName, string identityToken)
        {
            // Each method forwards straight to the ClientBase channel, which is opened on first
            // access; faults surface in the returned task and are not caught here.
            return Channel.BeginSessionAsync(clientName, identityToken);
        }

        /// <summary>
        /// Invoke EndSessionAsync
        /// </summary>
        /// <param name="sessionID">Session Id</param>
        /// <param name="identityToken">User IdP token conrurrently associated with the client</param>
        /// <returns>OperationStatus</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus> EndSessionAsync(string sessionID, string identityToken)
        {
            // The session id must come from an earlier BeginSessionAsync; this class keeps no
            // session state of its own.
            return Channel.EndSessionAsync(sessionID, identityToken);
        }

        /// <summary>
        /// Invoke AddMessageWatchAsync
        /// </summary>
        /// <param name="sessionID">Session Id</param>
        /// <param name="messageTypeName">Message type name</param>
        /// <param name="identityToken">The IdP Token associated with the user.</param>
        /// <returns>OperationStatus</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus> AddMessageWatchAsync(string sessionID, string messageTypeName, string identityToken)
        {
            // Adds a watch on a single message type name within an existing session.
            return Channel.AddMessageWatchAsync(sessionID, messageTypeName, identityToken);
        }

        /// <summary>
        /// Invoke RemoveMessageWatchAsync
        /// </summary>
        /// <param name="sessionID">Session Id</param>
        /// <param name="messageTypeName">Message type name</param>
        /// <param name="identityToken">The IdP Token associated with the user.</param>
        /// <returns>OperationStatus</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus> RemoveMessageWatchAsync(string sessionID, string messageTypeName, string identityToken)
        {
            // Takes the same session and type name as AddMessageWatchAsync to undo that watch.
            return Channel.RemoveMessageWatchAsync(sessionID, messageTypeName, identityToken);
        }

        /// <summary>
        /// Invoke AddMatchExpressionsAsync
        /// </summary>
        /// <param name="watchItems">Watch items</param>
        /// <param name="identityToken">The IdP Token associated with the user.</param>
        /// <returns>AddMatchExpressionsMsgOut</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.AddMatchExpressionsMsgOut> AddMatchExpressionsAsync(VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHwatchItem[] watchItems, string identityToken)
        {
            // Unlike the type-name calls this takes no session id; each watch item carries what
            // the server needs.
            return Channel.AddMatchExpressionsAsync(watchItems, identityToken);
        }

        /// <summary>
        /// Invoke RemoveMatchExpressions
        /// </summary>
        /// <param name="watchItems">Watch items</param>
        /// <param name="identityToken">The IdP Token associated with the user.</param>
        /// <returns>OperationStatus</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus> RemoveMatchExpressionsAsync(VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHwatchItem[] watchItems, string identityToken)
        {
            // Takes the same kind of item array as AddMatchExpressionsAsync and returns only an
            // OperationStatus.
            return Channel.RemoveMatchExpressionsAsync(watchItems, identityToken);
        }

        /// <summary>
        /// Invoke ClearMessageWatchers
        /// </summary>
        /// <param name="sessionID">Session Id</param>
        /// <param name="identityToken">User IdP token conrurrently associated with the client</param>
        /// <returns>OperationStatus</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus> ClearMessageWatchersAsync(string sessionID, string identityToken)
        {
            // Clears every watcher on the session in one call, without listing each type or
            // expression.
            return Channel.ClearMessageWatchersAsync(sessionID, identityToken);
        }

        /// <summary>
        /// Invoke CheckForMessages
        /// </summary>
        /// <param name="SessionID">Session Id</param>
        /// <param name="MillisecsToWaitForMsgs">Millisecs To Wait For Msgs</param>
        /// <param name="identityToken">User IdP token conrurrently associated with the client</param>
        /// <returns>CheckForMessagesMsgOut</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.CheckForMessagesMsgOut> CheckForMessagesAsync(string SessionID, int MillisecsToWaitForMsgs, string identityToken)
        {
            // The wait time is passed unchanged; the call may stay open up to that long, so
            // binding timeouts must be longer than it.
            return Channel.CheckForMessagesAsync(SessionID, MillisecsToWaitForMsgs, identityToken);
        }
    }
}
