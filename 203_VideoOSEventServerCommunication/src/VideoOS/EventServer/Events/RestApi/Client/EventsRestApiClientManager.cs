using System;
using System.Collections.Generic;
using VideoOS.EventServer.Communication.Rest.Client;

namespace VideoOS.EventServer.Events.RestApi.Client
{
    /// <summary>
    /// Hands out one events REST API client a server, like the alarms client manager; its clients
    /// also send the headers that createHeaders gives, read again for each request.
    /// </summary>
    public class EventsRestApiClientManager : RestApiClientManagerBase<IClient, Client>
    {
        public EventsRestApiClientManager(Func<IEnumerable<KeyValuePair<string, string>>> createHeaders)
            : base((address, httpClient) => new Client(address, httpClient) { CustomHeaders = createHeaders })
        { }
    }
}
