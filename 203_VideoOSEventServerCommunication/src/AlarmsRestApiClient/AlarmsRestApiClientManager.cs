using System;
using System.Collections.Generic;
using System.Net.Http;
using VideoOS.EventServer.Alarms.RestApi.Client;
using VideoOS.EventServer.Communication.Rest.Client;

namespace VideoOS.EventServer.Communication.AlarmsRestApiClient
{
    public class AlarmsRestApiClientManager : RestApiClientManagerBase<IClient, Client>
    {
        /// <summary>
        /// Hands the base a factory that builds an alarm Client from the address and HttpClient the
        /// base supplies.
        /// </summary>
        public AlarmsRestApiClientManager() : base((address, httpClient) => new Client(address, httpClient))
        { }

        /// <summary>
        /// Its clients also send the headers that createHeaders gives, read again for each request
        /// (see <see cref="RestApiCustomHeaderFactory"/>).
        /// </summary>
        public AlarmsRestApiClientManager(Func<IEnumerable<KeyValuePair<string, string>>> createHeaders)
            : base((address, httpClient) => new Client(address, httpClient) { CustomHeaders = createHeaders })
        { }
    }
}
