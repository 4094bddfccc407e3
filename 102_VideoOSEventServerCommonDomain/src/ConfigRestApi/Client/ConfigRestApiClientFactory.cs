using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace VideoOS.EventServer.Common.ConfigRestApi.Client
{
    /// <summary>
    /// Makes the client of the management server's configuration REST API (api/rest/v1/ of the server).
    /// </summary>
    public static class ConfigRestApiClientFactory
    {
        /// <param name="serverUri">The management server (scheme, address and port).</param>
        /// <param name="getToken">Gives the bearer token that each request is sent with, at the time it is sent.</param>
        public static IConfigRestApiClient CreateInstance(Uri serverUri, Func<string> getToken)
        {
            return new ConfigRestApiClient(new Uri(serverUri, "api/rest/v1/"), getToken);
        }
    }

    /// <summary>
    /// Reads the event types, an event type group and the disabled hardware of the configuration REST API; a
    /// refused request throws the HttpRequestException of its status.
    /// </summary>
    internal class ConfigRestApiClient : IConfigRestApiClient
    {
        private static readonly HttpClient HttpClient = new HttpClient();
        private readonly Uri _baseUri;
        private readonly Func<string> _getToken;

        public ConfigRestApiClient(Uri baseUri, Func<string> getToken)
        {
            _baseUri = baseUri;
            _getToken = getToken;
        }

        public Task<EventTypesArray> GetAlleventTypesAsync()
        {
            return GetAsync<EventTypesArray>("eventTypes");
        }

        public async Task<EventTypeGroups> GeteventTypeGroupsByIdAsync(Guid id)
        {
            // A single resource comes as the "data" of the answer.
            return (await GetAsync<EventTypeGroupsResponse>("eventTypeGroups/" + id).ConfigureAwait(false))?.Data;
        }

        public Task<HardwareArray> GetDisabledhardwareAsync()
        {
            return GetAsync<HardwareArray>("hardware?disabled");
        }

        private async Task<T> GetAsync<T>(string path)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Get, new Uri(_baseUri, path)))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _getToken());
                using (var response = await HttpClient.SendAsync(request).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                    return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                }
            }
        }

        private class EventTypeGroupsResponse
        {
            public EventTypeGroups Data { get; set; }
        }
    }
}
