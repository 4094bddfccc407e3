/*
 * Wraps an event service client so callers can open a pull-point subscription and read the
 * service's event properties. Each call builds a request and passes a begin/end pair to the base
 * class's CallWithRetryAsync, then converts the response. Subscription creation parses an integer
 * id from the first reference parameter and computes when the subscription lapses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.PriteTia.Communication.Onvif;

namespace VideoOS.PriteTia.Communication.Clients {
    public class EventClientWrapper : ClientWrapper<EventPortTypeClient, EventPortType> {
        #region Constructors

        public EventClientWrapper(Uri baseUri, string userName, string password)
            : base(baseUri, userName, password) {}

        #endregion

        #region ClientWrapper<EventPortTypeClient> implementation

        /// <summary>
        /// Each client gets the configured credentials and has FaultDetailBehavior added to its
        /// endpoint behaviors.
        /// </summary>
        protected override EventPortTypeClient CreateClient() =>
            new EventPortTypeClient(new VapixBinding(), new VapixEndpoint(BaseUri)) {
                ChannelFactory = { Endpoint = { Behaviors = { new FaultDetailBehavior() } } },
                ClientCredentials = { UserName = { UserName = UserName, Password = Password } }
            };

        #endregion

        #region EventPortType wrappers

        public async Task<Subscription> CreatePullPointSubscriptionAsync() {
            // The timestamp is taken before the request, so the computed deadline is measured from
            // before the round trip and never falls later than the server's own.
            var heartbeat = DateTime.UtcNow;

            var request = new CreatePullPointSubscriptionRequest {
                InitialTerminationTime = "PT2M"
            };
            CreatePullPointSubscriptionResponse response = await CallWithRetryAsync<CreatePullPointSubscriptionResponse>(client => {
                return (AsyncCallback callback, object state) => client.BeginCreatePullPointSubscription(request, callback, state);
            }, client => { return result => client.EndCreatePullPointSubscription(result); });

            // A missing link anywhere in this chain, or first-parameter text that isn't an
            // integer, leaves no usable id, so the call fails with an exception.
            if (response == null
             || response.SubscriptionReference == null
             || response.SubscriptionReference.ReferenceParameters == null
             || response.SubscriptionReference.ReferenceParameters.Any == null
             || response.SubscriptionReference.ReferenceParameters.Any.Length <= 0
             || response.SubscriptionReference.ReferenceParameters.Any[0] == null
             || !int.TryParse(response.SubscriptionReference.ReferenceParameters.Any[0].InnerText, out int id))
                throw new AxisCommunicationException("Failed to create pull-point subscription. Invalid response.");

            // Both times come from the server, so clock skew between hosts cancels out; e.g. a
            // current time of 10:00:00 and a termination time of 10:02:30 add 2.5 minutes to the
            // heartbeat.
            var keepaliveInterval = response.TerminationTime.HasValue
                ? response.TerminationTime.Value - response.CurrentTime
                : TimeSpan.FromMinutes(2);

            return new Subscription(heartbeat + keepaliveInterval, id);
        }

        public async Task<IEnumerable<MessageDescription>> GetEventPropertiesAsync() {
            var request = new GetEventPropertiesRequest();
            GetEventPropertiesResponse response = await CallWithRetryAsync<GetEventPropertiesResponse>(client => {
                return (AsyncCallback callback, object state) => client.BeginGetEventProperties(request, callback, state);
            }, client => { return result => client.EndGetEventProperties(result); });

            // The topic set's raw elements are converted into message descriptions.
            return MessageDescription.CreateMessageDescriptions(response.TopicSet.Any);
        }

        #endregion
    }
}
