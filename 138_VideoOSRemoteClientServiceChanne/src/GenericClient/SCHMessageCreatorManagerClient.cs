/*
 * A typed client for the message creator service built on ClientBase; its constructors take the
 * binding and address either from configuration or from the caller.
 */
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    internal sealed class SCHMessageCreatorManagerClient : ClientBase<ISCHMessageCreatorManager>, ISCHMessageCreatorManager
    {
        public string ServiceBaseUrl { get; set; }

        public SCHMessageCreatorManagerClient() { }

        public SCHMessageCreatorManagerClient(string endpointConfigurationName) : base(endpointConfigurationName) { }

        public SCHMessageCreatorManagerClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        /// <summary>
        /// Passes the messages and identity token unchanged to the service channel, and the
        /// returned task completes with the service's reply.
        /// </summary>
        public Task<CreateMessagesMsgOut> CreateMessagesAsync(SCHmessage[] Messages, string identityToken) => Channel.CreateMessagesAsync(Messages, identityToken);
    }
}
