/*
 * Wraps three message hub service contracts in WCF client proxies: one for creating messages, one
 * for managing watch sessions and one for reading operational information. Each proxy derives from
 * ClientBase of its contract and also implements that contract by passing every call unchanged to
 * the ClientBase Channel, so results and faults come straight from the service. No method checks
 * arguments or keeps state, so the caller supplies every session ID and identity token.
 * ServiceBaseUrl, from ISCHProxyClientBase, is a stored string that the forwarding methods never
 * read.
 */
namespace VideoOS.SCH.Clients.Generic
{
    #region Usings

    using System.CodeDom.Compiler;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using VideoOS.SCH.Clients.Generic.Contracts.schMain;

    #endregion

    /// <summary>
    /// Client proxy for creating messages on the message hub service.
    /// </summary>
    internal class schMessageCreatorManagerProxy : ClientBase<ISCHMessageCreatorManager>, ISCHMessageCreatorManager, ISCHProxyClientBase
    {
        #region Constructors

        /// <summary>
        /// With no arguments, ClientBase takes this contract's client endpoint from the application
        /// configuration.
        /// </summary>
        public schMessageCreatorManagerProxy() { }

        /// <summary>
        /// Selects a named client endpoint from configuration, for callers that configure several
        /// endpoints for the same contract.
        /// </summary>
        public schMessageCreatorManagerProxy(string endpointConfigurationName) : base(endpointConfigurationName) { }

        /// <summary>
        /// Builds the endpoint entirely in code, so no configuration entry is needed.
        /// </summary>
        public schMessageCreatorManagerProxy(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        #endregion

        #region methods

        /// <summary>
        /// The whole Messages array goes out in one service call, and ClientBase opens the channel
        /// on first use.
        /// </summary>
        public CreateMessagesMsgOut CreateMessages(SCHmessage[] Messages, string identityToken)
        {
            return Channel.CreateMessages(Messages,identityToken);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set and read only by callers; the endpoint actually used comes from the constructor.
        /// </summary>
        public string ServiceBaseUrl { get; set; }

        #endregion
    }

    /// <summary>
    /// Client proxy for watch sessions on the message hub service.
    /// </summary>
    internal class schMessageWatchManagerProxy : ClientBase<ISCHMessageWatchManager>, ISCHMessageWatchManager, ISCHProxyClientBase
    {
        #region Constructors

        public schMessageWatchManagerProxy() { }

        public schMessageWatchManagerProxy(string endpointConfigurationName) : base(endpointConfigurationName) { }

        public schMessageWatchManagerProxy(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        #endregion

        #region methods

        /// <summary>
        /// The proxy stores no session state, so the caller keeps the session ID and passes it to
        /// each later watch call.
        /// </summary>
        public BeginSessionMsgOut BeginSession(string clientName, string identityToken)
        {
            return Channel.BeginSession(clientName, identityToken);
        }

        public Contracts.schMain.OperationStatus EndSession(string sessionID, string identityToken)
        {
            return Channel.EndSession(sessionID, identityToken);
        }

        public Contracts.schMain.OperationStatus AddMessageWatch(string sessionID, string messageTypeName, string identityToken)
        {
            return Channel.AddMessageWatch(sessionID, messageTypeName, identityToken);
        }

        public Contracts.schMain.OperationStatus RemoveMessageWatch(string sessionID, string messageTypeName, string identityToken)
        {
            return Channel.RemoveMessageWatch(sessionID, messageTypeName, identityToken);
        }

        /// <summary>
        /// Unlike the watch methods around it, this one takes no sessionID parameter.
        /// </summary>
        public AddMatchExpressionsMsgOut AddMatchExpressions(SCHwatchItem[] watchItems, string identityToken)
        {
            return Channel.AddMatchExpressions(watchItems, identityToken);
        }

        public Contracts.schMain.OperationStatus RemoveMatchExpressions(SCHwatchItem[] watchItems, string identityToken)
        {
            return Channel.RemoveMatchExpressions(watchItems, identityToken);
        }

        public Contracts.schMain.OperationStatus ClearMessageWatchers(string sessionID, string identityToken)
        {
            return Channel.ClearMessageWatchers(sessionID, identityToken);
        }

        /// <summary>
        /// The wait time is passed through as given, and the call blocks until the service replies,
        /// so the binding's send timeout should allow for this wait.
        /// </summary>
        public CheckForMessagesMsgOut CheckForMessages(string SessionID, int MillisecsToWaitForMsgs, string identityToken)
        {
            return Channel.CheckForMessages(SessionID, MillisecsToWaitForMsgs, identityToken);
        }

        #endregion

        #region Properties

        public string ServiceBaseUrl { get; set; }

        #endregion
    }

    /// <summary>
    /// Client proxy for operational information from the message hub service.
    /// </summary>
    internal class schOperationInfoManagerProxy : ClientBase<ISCHOperationInfoManager>, ISCHOperationInfoManager, ISCHProxyClientBase
    {
        #region Constructors

        public schOperationInfoManagerProxy() { }

        public schOperationInfoManagerProxy(string endpointConfigurationName) : base(endpointConfigurationName) { }

        public schOperationInfoManagerProxy(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        #endregion

        #region methods

        /// <summary>
        /// Both operations here need only the identity token.
        /// </summary>
        public GetConnectedClientsMsgOut GetConnectedClients(string identityToken)
        {
            return Channel.GetConnectedClients(identityToken);
        }

        public GetAllMatchOperatorsMsgOut GetAllMatchOperators(string identityToken)
        {
            return Channel.GetAllMatchOperators(identityToken);
        }

        #endregion

        #region Properties

        public string ServiceBaseUrl { get; set; }

        #endregion
    }
}
