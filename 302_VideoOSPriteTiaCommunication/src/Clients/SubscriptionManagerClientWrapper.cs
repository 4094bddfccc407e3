/*
 * Wraps a subscription manager client that is built over a VAPIX binding with the caller's
 * credentials, and offers unsubscribe and renew calls. Every client it creates carries the
 * subscription reference id through an endpoint behavior. Both calls hand a Begin/End pair to the
 * base class's CallWithRetryAsync.
 */
using System.Threading.Tasks;
using VideoOS.PriteTia.Communication.Onvif;

namespace VideoOS.PriteTia.Communication.Clients
{
    public class SubscriptionManagerClientWrapper : ClientWrapper<SubscriptionManagerClient, SubscriptionManager>
    {
        #region Private fields

        /// <summary>
        /// Set once by the constructor and attached to every client that CreateClient builds.
        /// </summary>
        private int _subscriptionReferenceId;
        #endregion

        public SubscriptionManagerClientWrapper(System.Uri baseUri, string userName, string password, int subscriptionReferenceId) : base(baseUri, userName, password) 
        {
            _subscriptionReferenceId = subscriptionReferenceId;
        }

        /// <summary>
        /// The behaviors are added to the endpoint during construction, before the client makes any
        /// call.
        /// </summary>
        protected override SubscriptionManagerClient CreateClient()
        {
            return new SubscriptionManagerClient(new VapixBinding(), new VapixEndpoint(BaseUri))
            {
                ChannelFactory = 
                { 
                    Endpoint = 
                    { 
                        Behaviors = 
                        { 
                            new PullPointSubscriptionBehavior(_subscriptionReferenceId),
                            new FaultDetailBehavior()
                        } 
                    } 
                },
                ClientCredentials =
                {
                    UserName = { UserName = UserName, Password = Password }
                }
            };
        }

        public async Task UnsubscribeAsync()
        {
            // The Unsubscribe body is empty, and the call's result is thrown away.
            UnsubscribeRequest request = new UnsubscribeRequest(new Unsubscribe());
            await CallWithRetryAsync(
                client => (callback, state) => client.BeginUnsubscribe(request, callback, state),
                client => result => { client.EndUnsubscribe(result); });
        }
        /// <summary>
        /// Renews the subscription, returning the TerminationTime for it.
        /// </summary>
        public async Task<System.DateTime> RenewAsync()
        {
            // Captured before the call, so the returned time errs early rather than late.
            System.DateTime requestTime = System.DateTime.UtcNow;
            VideoOS.PriteTia.Communication.Onvif.RenewRequest request = new VideoOS.PriteTia.Communication.Onvif.RenewRequest();
            request.Renew = new Renew();
            // This is an ISO 8601 duration that asks for two minutes.
            request.Renew.TerminationTime = "PT2M";

            RenewResponse1 response = await CallWithRetryAsync<RenewResponse1>(
                client => (callback, state) => client.BeginRenew(request, callback, state),
                client => result => client.EndRenew(result));

            // The server's delta is mapped onto the local clock; for example, a server CurrentTime
            // of 10:00 and a TerminationTime of 10:02, with a local request at 09:59:58, returns
            // 10:01:58.
            System.TimeSpan responseDelta = response.RenewResponse.TerminationTime.HasValue ? response.RenewResponse.TerminationTime.Value - response.RenewResponse.CurrentTime : System.TimeSpan.FromMinutes(2);
            return requestTime + responseDelta;
        }
    }
}
