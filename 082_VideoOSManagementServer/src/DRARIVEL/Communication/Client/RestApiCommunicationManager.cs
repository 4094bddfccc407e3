/*
 * Generic holder of one REST client per server: the client is created on first access from the
 * server's first address plus a path suffix, and its bearer token is renewed through a token cache
 * whenever it is missing or near expiry. All creation and renewal happens under one lock inside
 * the RestClient getter.
 */
using VideoOS.EventServer.Communication.Rest.Client;

namespace VideoOS.Management.Server.DRARIVEL.Communication.Client;

using System;
using System.Net.Http;
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.Common.Handlers;

public class RestApiCommunicationManager<TInterface, TClass> where TClass : IClientWithBearerToken, TInterface
{
    private TClass _restClient;
    private readonly Func<string, HttpClient, TClass> _factory;
    private readonly ITokenCache _tokenCache;
    private readonly RegisteredServer _serverAddress;
    private readonly ILogger _logger;
    private readonly object _clientLock = new object();
    private DateTime _tokenTimeout = DateTime.MinValue;
    private readonly string _restApiPathExtension;

    public RestApiCommunicationManager(Func<string, HttpClient, TClass> factory, ITokenCache tokenCache, RegisteredServer serverAddress, ILogger logger, string restApiPathExtension)
    {
        _factory = factory ?? throw new ArgumentNullException(nameof(factory));
        _tokenCache = tokenCache;
        _serverAddress = serverAddress;
        _logger = logger;
        _restApiPathExtension = restApiPathExtension;
    }

    /// <summary>
    /// Refresh is due when the token is empty, its expiry is unknown, or fewer than 10 seconds
    /// remain; e.g. a token valid to 12:00:00 is renewed from 11:59:50 on. With no client there is
    /// nothing to refresh.
    /// </summary>
    private bool ShouldRefreshEventsClientToken()
    {
        if (_restClient == null)
        {
            return false;
        }

        // isTokenMissing?
        if (_restClient.BearerToken == string.Empty)
        {
            return true;
        }

        // isTokenValidTimeMissing?
        if (_tokenTimeout == DateTime.MinValue)
        {
            return true;
        }

        // tokenTimeout - 10 seconds < UtcNow?
        if (_tokenTimeout.AddSeconds(-10) < DateTime.UtcNow)
        {
            return true;
        }

        return false;
    }

    public TInterface RestClient
    {
        get
        {
            lock (_clientLock)
            {
                if (_restClient == null && _serverAddress != null && _serverAddress.Addresses.Length != 0)
                {
                    var baseUri = _serverAddress.Addresses[0].URL + _restApiPathExtension;
                    _restClient = _factory(baseUri, new HttpClient());
                    // Resetting the expiry forces a token fetch for the new client just below.
                    _tokenTimeout = DateTime.MinValue;
                    _logger.LogInformation("RestClient created: " + baseUri);
                }

                if (ShouldRefreshEventsClientToken())
                {
                    // The refresh blocks while holding the lock, so concurrent callers wait for
                    // the same new token; its ValidTo is later compared with UtcNow.
                    var jwt = _tokenCache.RefreshToken().GetAwaiter().GetResult();
                    _tokenTimeout = jwt.ValidTo;
                    _restClient.BearerToken = jwt.RawData;
                    _logger.LogInformation("RestClient token updated");
                }

                return _restClient;
            }
        }
    }
}
