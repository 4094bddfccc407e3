using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace VideoOS.PriteTia.Communication.Clients
{
    /// <summary>
    /// Sends the subscription's reference parameter (the id handed out when the pull-point
    /// subscription was created) as a header of every request, so that the controller's pull-point
    /// and subscription manager services know which subscription is meant.
    /// </summary>
    public class PullPointSubscriptionBehavior : IEndpointBehavior, IClientMessageInspector
    {
        private const string HeaderName = "SubscriptionId";
        private const string HeaderNamespace = "http://www.axis.com/2009/event";

        private readonly int _subscriptionReferenceId;

        public PullPointSubscriptionBehavior(int subscriptionReferenceId)
        {
            _subscriptionReferenceId = subscriptionReferenceId;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(this);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            request.Headers.Add(MessageHeader.CreateHeader(HeaderName, HeaderNamespace, _subscriptionReferenceId.ToString(CultureInfo.InvariantCulture)));
            return null;
        }
    }
}
