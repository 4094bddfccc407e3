/*
 * Decorates another Web API action result so that an unauthorized response carries a
 * WWW-Authenticate challenge.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Linq;

namespace VideoOS.Management.Server.RestApi;

public class AddChallengeOnUnauthorizedResult : IHttpActionResult
{
    public AddChallengeOnUnauthorizedResult(AuthenticationHeaderValue challenge, IHttpActionResult innerResult)
    {
        Challenge = challenge;
        InnerResult = innerResult;
    }

    public AuthenticationHeaderValue Challenge { get; private set; }

    public IHttpActionResult InnerResult { get; private set; }

    public async Task<System.Net.Http.HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
    {
        // The inner result runs first; its response is returned as is for any status other than
        // 401 Unauthorized.
        System.Net.Http.HttpResponseMessage response = await InnerResult.ExecuteAsync(cancellationToken);

        if (response.StatusCode == HttpStatusCode.Unauthorized)
        {
            // Only add one challenge per authentication scheme.
            if (!response.Headers.WwwAuthenticate.Any((h) => h.Scheme == Challenge.Scheme))
            {
                // The added challenge tells the client which scheme to authenticate with when it
                // retries.
                response.Headers.WwwAuthenticate.Add(Challenge);
            }
        }

        return response;
    }
}
