/*
 * Hands the Events Client constructor to the shared manager, which builds and caches one client
 * per server at its gateway address.
 */
using VideoOS.EventServer.Communication.Rest.Client;
using VideoOS.EventServer.Events.RestApi.Client;

namespace VideoOS.EventServer.Communication.EventsRestApiClient
{
    public class EventsRestApiClientManager : RestApiClientManagerBase<IClient, Client>
    {
        public EventsRestApiClientManager()
            : base((address, httpClient) => new Client(address, httpClient))
        {
        }
    }
}
