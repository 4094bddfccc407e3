using System.Net.Http;
using VideoOS.EventServer.Communication.Rest.Client;
using VideoOS.EventServer.Maps.RestApi.Client;

namespace VideoOS.EventServer.Communication.AlarmsRestApiClient
{
    /// <summary>
    /// Client manager to deal with Maps RestApi Client
    /// </summary>
    public class MapsRestApiClientManager : RestApiClientManagerBase<IClient, Client>
    {
        /// <summary>
        /// Supplies how the base builds a Maps client from an address and an HttpClient.
        /// </summary>
        public MapsRestApiClientManager() : base((address, httpClient) => new Client(address, httpClient))
        { }
    }
}
