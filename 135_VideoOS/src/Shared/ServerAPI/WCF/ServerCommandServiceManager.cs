using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI.WCF.Interface;
using VideoOS.Utilities.Validation;

namespace VideoOS.Shared.ServerAPI.WCF
{
    using ServiceEndpoint = System.ServiceModel.Description.ServiceEndpoint;
    /// <summary>
    /// WebServiceManager for ServerCommand
    /// </summary>
    public class ServerCommandServiceManager: AsyncWebServiceManager<ServerCommandServiceClient, IServerCommandService>, IServerCommandServiceManager
    {
        /// <summary>
        /// The contract namespace passed to the base class; it must match the service's namespace
        /// for calls to bind.
        /// </summary>
        private const string NAMESPACE_NAME = @"http://schemas.videoos/ServerService/2008/05/Vmo/01";
        private string _dualAuthorizationId;

        /// <summary>
        /// Constructor for Anonymous
        /// </summary>
        public ServerCommandServiceManager([NotNull] Uri serverUrl, [CanBeNull]string dualAuthorizationId)
            : base(serverUrl, NAMESPACE_NAME)
        {
            _dualAuthorizationId = dualAuthorizationId;
        }

        /// <summary>
        /// Constructor for TokenCache
        /// </summary>
        public ServerCommandServiceManager([NotNull] Uri serverUrl, [CanBeNull]string dualAuthorizationId, [NotNull] VideoOS.IdentityServer.Common.Handlers.ITokenCache tokenCache)
            : base(serverUrl, NAMESPACE_NAME, tokenCache)
        {
            _dualAuthorizationId = dualAuthorizationId;
        }

        /// <summary>
        /// Constructor for Basic
        /// </summary>
        public ServerCommandServiceManager([NotNull] Uri serverUrl, [CanBeNull]string dualAuthorizationId, [NotNull] string userName, [NotNull] string password)
            : base(serverUrl, NAMESPACE_NAME, userName, password)
        {
            _dualAuthorizationId = dualAuthorizationId;
        }

        /// <summary>
        /// Constructor for Windows
        /// </summary>
        public ServerCommandServiceManager([NotNull] Uri serverUrl, [CanBeNull]string dualAuthorizationId, [NotNull] string userName, [NotNull] string password, [NotNull] string domain)
            : base(serverUrl, NAMESPACE_NAME, userName, password, domain)
        {
            _dualAuthorizationId = dualAuthorizationId;
        }

        /// <summary>
        /// Create client proxy
        /// </summary>
        /// <param name="binding">The binding information.</param>
        /// <param name="remoteAddress">The remote address.</param>
        /// <returns></returns>
        protected override ServerCommandServiceClient CreateClientObject(Binding binding, EndpointAddress remoteAddress)
        {
            // Timeouts are set on the shared binding before the proxy is created, so every channel
            // from this proxy uses the configured values.
            binding.SendTimeout = ClientApplicationConfiguration.WCFCommunication_SendTimeout;
            binding.OpenTimeout = ClientApplicationConfiguration.WCFCommunication_OpenTimeout;
            binding.CloseTimeout = ClientApplicationConfiguration.WCFCommunication_CloseTimeout;
            binding.ReceiveTimeout = ClientApplicationConfiguration.WCFCommunication_ReceiveTimeout;

            ServerCommandServiceClient client = new ServerCommandServiceClient(binding, remoteAddress);
            // A null id means no behavior is added and requests go out without the header; an
            // empty string still adds a header with an empty value.
            if(_dualAuthorizationId != null)
            {
                // The behavior must be added before the client is opened, because WCF applies
                // endpoint behaviors to the client runtime only when the channel is built.
                client.Endpoint.EndpointBehaviors.Add(new DualAuthorizationIdBehavior(_dualAuthorizationId));
            }

            return client;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Explicit implementation so the interface method reaches the base connection logic.
        /// </summary>
        void IWebServiceManager<IServerCommandService>.EnsureConnection()
        {
            base.EnsureConnection();
        }

        /// <summary>
        /// This behavior inserts an Authorization id (the dual authorization trace id header) in the outgoing WCF messages
        /// </summary>
        private class DualAuthorizationIdBehavior : IEndpointBehavior
        {
            private readonly string _dualAuthorizationId;

            /// <summary>
            /// Create new DualAuthorizationId behavior
            /// </summary>
            /// <param name="dualAuthorizationId">Current dualAuthorizationId</param>
            public DualAuthorizationIdBehavior([NotNull] string dualAuthorizationId)
            {
                // The id is checked again here, since this behavior can be built without going
                // through the null check in the manager.
                ValidationExtensions.NullCheck(dualAuthorizationId);

                _dualAuthorizationId = dualAuthorizationId;
            }

            /// <inheritdoc />
            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
            {
                // no-op
            }

            /// <inheritdoc />
            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
            {
                // Each client runtime gets its own inspector instance holding the same id.
                DualAuthorizationIdMessageInspector messageInspector = new DualAuthorizationIdMessageInspector(_dualAuthorizationId);
                clientRuntime.ClientMessageInspectors.Add(messageInspector);
            }

            /// <inheritdoc />
            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
                // no-op
            }

            /// <inheritdoc />
            public void Validate(ServiceEndpoint endpoint)
            {
                // no-op
            }
        }

        /// <summary>
        /// This inspector inserts an <see cref="MessageHeader"/> with the key "AuthorizationId" and the dual authorization trace id value in the WCF message outgoing from the client to the server
        /// </summary>
        /// <remarks>
        /// The header namespace will always be http://videoos.net/2/MeltaLioCSServerCommand in order for the MS Arbitration Cop to be able to parse it
        /// This inspector implements <see cref="IDispatchMessageInspector"/> in order to adhere to <see cref="IClientMessageInspector"/> on the client dll side without needing to reference the service assemblies
        /// </remarks>
        private class DualAuthorizationIdMessageInspector : IClientMessageInspector, IDispatchMessageInspector
        {
            private readonly string _dualAuthorizationId;

            /// <summary>
            /// Create new DualAuthorizationId message inspector
            /// </summary>
            /// <param name="dualAuthorizationId">Value which will be inserted in the "AuthorizationId" <see cref="MessageHeader"/></param>
            public DualAuthorizationIdMessageInspector( [NotNull] string dualAuthorizationId)
            {
                ValidationExtensions.NullCheck(dualAuthorizationId);

                _dualAuthorizationId = dualAuthorizationId;
            }

            /// <inheritdoc cref="IDispatchMessageInspector.AfterReceiveRequest"/>
            /// <remarks>
            /// This method is not used, running it will not have any effect
            /// </remarks>
            public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
            {
                return null;
            }

            /// <inheritdoc cref="IDispatchMessageInspector.BeforeSendReply"/>
            /// <remarks>
            /// This method is not used, running it will not have any effect
            /// </remarks>
            public void BeforeSendReply(ref Message reply, object correlationState)
            {
            }

            /// <inheritdoc cref="IClientMessageInspector.BeforeSendRequest"/>
            public object BeforeSendRequest(ref Message request, IClientChannel channel)
            {
                // The message is copied into a buffer and rebuilt before the header is added, so
                // the header goes onto a fresh message; the size limit of int.MaxValue means no
                // message is too large to copy.
                MessageBuffer buffer = request.CreateBufferedCopy(int.MaxValue);
                request = buffer.CreateMessage();

                // One header per outgoing request carries the same id for the lifetime of this
                // endpoint, because the value is fixed when the inspector is created.
                MessageHeader<string> dualAuthorizationHeader = new MessageHeader<string>(_dualAuthorizationId);
                // The header name and namespace must match what the server side parses; changing
                // either string means the id is no longer recognised.
                MessageHeader untypedDualAuthorizationHeader = dualAuthorizationHeader.GetUntypedHeader("AuthorizationId", "http://videoos.net/2/MeltaLioCSServerCommand");
                request.Headers.Add(untypedDualAuthorizationHeader);
                // No correlation state is needed, since replies are not inspected.
                return null;
            }

            /// <inheritdoc cref="IClientMessageInspector.AfterReceiveReply(ref System.ServiceModel.Channels.Message, object)"/>
            /// <remarks>
            /// Replies from the server are not handled in any way
            /// </remarks>
            public void AfterReceiveReply(ref Message reply, object correlationState)
            {
            }
        }
    }
}
