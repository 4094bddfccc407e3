/*
 * Accepts the command only when Token parses as an HTTP authorization header value, such as a
 * scheme followed by credentials.
 */
using System.Net.Http.Headers;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class Authenticate : CommandBase
    {
        public string Token { get; set; }

        public override bool IsValid()
        {
            bool isValidToken = AuthenticationHeaderValue.TryParse(Token, out _);
            return isValidToken;
        }

    }

}
