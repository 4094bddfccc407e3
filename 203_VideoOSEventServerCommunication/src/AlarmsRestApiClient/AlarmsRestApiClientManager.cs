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
    }
}
