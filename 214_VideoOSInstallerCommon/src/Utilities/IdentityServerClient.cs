/*
 * Gets an access token from an identity server by posting a form with a windows_credentials grant
 * to connect/token, then turns the JSON reply into an AccessTokenResponse. Any credentials passed
 * in go on the HTTP handler. With null credentials, the handler uses the current process's default
 * credentials. A non-success status is logged and gives null rather than an exception. Transport
 * failures still escape as HttpRequestException.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.Common.Utilities
{
    public class AccessTokenResponse
    {
        /// <summary>
        /// Maps the snake_case field names of the token reply onto these properties.
        /// </summary>
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        /// <summary>
        /// Holds the number exactly as the server sent it; nothing here converts or checks it.
        /// </summary>
        [JsonProperty("expires_in")]
        public long ExpiresIn { get; set; }
    }

    public static class IdentityServerClient
    {
        public static async Task<AccessTokenResponse> GetTokenAsync(
            Uri identityServerAddress,
            ICredentials credentials)
        {
            using (HttpClientHandler clientHandler = CreateClientHandler(credentials))
            using (var client = new HttpClient(clientHandler))
            {
                client.BaseAddress = identityServerAddress;

                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                AccessTokenResponse response = null;

                var parameters = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("grant_type", "windows_credentials"),
                    new KeyValuePair<string, string>("client_id", "GrantValidatorClient")
                };

                var content = new FormUrlEncodedContent(parameters);
                using (var request = new HttpRequestMessage(HttpMethod.Post, "connect/token") { Content = content })
                {
                    // ConfigureAwait(false) lets the rest run off the caller's context. This
                    // matters because TryLoginToCorporate blocks on this task with GetResult.
                    HttpResponseMessage httpResponse = await client.SendAsync(request).ConfigureAwait(false);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        string content1 = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                        response = JsonConvert.DeserializeObject<AccessTokenResponse>(content1);
                    }
                    else
                        LogManager.Write(string.Format("Failed response status code = {0}, Reason =  {1}", httpResponse.StatusCode, httpResponse.ReasonPhrase));
                }

                // Null when the status was not a success. The caller treats null as a failed
                // login.
                return response;
            }
        }

        /// <summary>
        /// Passing null credentials switches the handler to the logged-on user's default
        /// credentials.
        /// </summary>
        private static HttpClientHandler CreateClientHandler(ICredentials credentials = null)
        {
            return new HttpClientHandler
            {
                Credentials = credentials,
                UseDefaultCredentials = credentials == null
            };
        }
    }
}
