namespace VideoOS.Common.Telemetry;

using System;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Sends every request of the telemetry exporters' HTTP client with the token that the refresh
/// function gives (a token cache's) as its bearer token; without an inner handler the requests go out
/// through a plain HttpClientHandler.
/// </summary>
public sealed class TokenCacheDelegatingHandler : DelegatingHandler
{
    private readonly Func<CancellationToken, Task<JwtSecurityToken>> _refreshToken;

    public TokenCacheDelegatingHandler(Func<CancellationToken, Task<JwtSecurityToken>> refreshToken, HttpMessageHandler innerHandler = null)
        : base(innerHandler ?? new HttpClientHandler())
    {
        _refreshToken = refreshToken ?? throw new ArgumentNullException(nameof(refreshToken));
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        JwtSecurityToken token = await _refreshToken(cancellationToken).ConfigureAwait(false);
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.RawData);
        return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
    }
}
