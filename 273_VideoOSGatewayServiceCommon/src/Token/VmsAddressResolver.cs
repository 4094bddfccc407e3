/*
 * Finds the addresses of the Identity Provider and the Event Server, starting from the management
 * server address in configuration. The Identity Provider address comes from an unauthenticated
 * JSON uris document fetched with the injected HTTP client. That fetch is retried once a second
 * until the document names a provider or the call is cancelled. Event Server addresses need an
 * identity token: a registration service proxy lists the registered services, the Event Server
 * entry is picked by its type GUID, and its port is raised by one. Failures on that path come out
 * as HttpResponseException with a gateway status. The resolver owns the HTTP client and releases
 * it in Dispose.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

using Newtonsoft.Json;

using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.ServiceModel;

using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.GatewayService.Common.Helpers;

namespace VideoOS.GatewayService.Common.Token;

#pragma warning disable CA1848

/// <summary>
/// Handle IP address resolution for identity provider and event server
/// </summary>
public class VmsAddressResolver : IVmsAddressResolver
{
    /// <summary>
    /// Event server service type GUID as defined in VMS.
    /// </summary>
    private static readonly Guid EventServerServiceType = new("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");

    private readonly ILogger _logger;
    private readonly IConfiguration _configuration;
    private readonly IHttpClient _httpClient;
    private const int EventServerRestAndWsPortOffset = 1;
    /// <summary>
    /// Makes repeated Dispose calls return early, so the HTTP client is disposed only once.
    /// </summary>
    private bool _disposed;

    /// <summary>
    /// Create <see cref="VmsAddressResolver"/> instance from <see cref="IConfiguration"/>.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="configuration"></param>
    /// <param name="httpClientFactory"></param>
    public VmsAddressResolver(ILogger<VmsAddressResolver> logger, IConfiguration configuration, IHttpClientFactory httpClientFactory)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        // The client is created once from the factory and kept for the life of the resolver. A
        // null factory yields null here and so throws the ArgumentNullException.
        _httpClient = httpClientFactory?.Create() ?? throw new ArgumentNullException(nameof(httpClientFactory));
    }

    /// <summary>
    /// Get identity provider address from address resolver.
    /// </summary>
    /// <returns></returns>
    public async Task<Uri> ResolveIdpAddressesAsync(CancellationToken cancellationToken)
    {
        // Loop until the correct IDP address is found or cancelled using the cancellationToken.
        while (true)
        {
            ManagementServerUrisData urisData = null;
            // The resolver URI is rebuilt on every attempt, so a changed configured address is
            // used on the next retry.
            var addressResolverUri = GetAddressResolverUri();
            try
            {
                urisData = await GetManagementServerUris(addressResolverUri, cancellationToken);
            }
            catch (HttpRequestException)
            {
                _logger.LogWarning($"Could not get management server URIs from address: {addressResolverUri}. Retrying...");
            }
            catch (JsonSerializationException)
            {
                _logger.LogWarning($"Could not deserializing management server URI data. Retrying...");
            }
            catch (Exception ex) when(ex is not OperationCanceledException)
            {
                _logger.LogWarning($"Could not get management server URIs. Retrying...");
            }

            // This covers a failed request, a JSON body that deserializes to null, and a document
            // without IdentityProvider.
            if(string.IsNullOrEmpty(urisData?.IdentityProvider))
            {
                _logger.LogWarning($"The Identity Provider address could not be found. Retrying...");
            }

            if (urisData != null && !string.IsNullOrEmpty(urisData.IdentityProvider))
            {
#pragma warning disable CA1054 
                // new Uri throws UriFormatException for a value that is not an absolute URI. This
                // line is outside the try, so such a value ends the loop instead of being retried.
                var result = new Uri(urisData.IdentityProvider);
#pragma warning restore CA1054
                _logger.LogInformation($"Identity Provider address set to: {result}");
                return result;
            }

            // Waits one second between attempts; cancelling during the wait throws
            // TaskCanceledException out of the method.
            await Task.Delay(1_000, cancellationToken);
            urisData = null;
        }
    }

    /// <summary>
    /// Get event server http address from Management Server
    /// </summary>
    /// <param name="addressResolverUri"></param>
    /// <param name="identityToken"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="HttpResponseException"></exception>
    private async Task<Uri> ResolveEventServerAddressAsync(Uri addressResolverUri, JwtSecurityToken identityToken, CancellationToken cancellationToken)
    {
        using IServiceRegistrationService serviceRegistration = GetServiceRegistrationService(addressResolverUri, identityToken);
        // The proxy comes from the virtual GetServiceRegistrationService, and the using
        // declaration disposes it when the method returns.
        ServiceInfo[] services;
        try
        {
            services = await serviceRegistration.GetServicesAsync();
        }
        catch (CommunicationException e)
        {
            // CommunicationException maps to 503, TimeoutException to 504, and any other exception
            // to 502 with the full exception text in the message.
            throw new HttpResponseException(HttpStatusCode.ServiceUnavailable, $"Error communicating with the Management Server, error message:{e.Message}");
        }
        catch (TimeoutException e)
        {
            throw new HttpResponseException(HttpStatusCode.GatewayTimeout, $"Timeout communicating with the Management Server, error message:{e.Message}");
        }
        catch (Exception ex)
        {
            throw new HttpResponseException(HttpStatusCode.BadGateway, $"An unknown exception was recieved. Error message:{ex.Message} {Environment.NewLine} {ex}");
        }

        // Takes the first service whose Type equals the Event Server type, then the first string
        // in its Uri array. No match, a null Uri array or an empty one all give null, which leads
        // to the 502 below.
        var eventServerAddress = services.FirstOrDefault(s => s.Type == EventServerServiceType)?.Uri?.FirstOrDefault();
#pragma warning disable CA1054 
        var result = eventServerAddress is not null 
            ? new Uri(eventServerAddress)
            : null;
#pragma warning restore CA1054
        if (result == null)
        {
            throw new HttpResponseException(HttpStatusCode.BadGateway,
                "Unable to obtain Event Server address. Event Server may not be installed, or the Event Server service registration may be incomplete");
        }
        return result;
    }

    /// <summary>
    /// Get event server address from Management Server (Web Socket protocol)
    /// </summary>
    /// <param name="identityToken"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="HttpResponseException"></exception>
    public async Task<Uri> ResolveEventServerWebSocketAddressAsync(JwtSecurityToken identityToken, CancellationToken cancellationToken)
    {
        var registrationServiceUri = GetRegistrationServiceUri();
        var httpUri = await ResolveEventServerAddressAsync(registrationServiceUri, identityToken, cancellationToken);

        var webSocketScheme = httpUri.Scheme == Uri.UriSchemeHttps ? Uri.UriSchemeWss : Uri.UriSchemeWs;
        var eventServerPath = "ws/events/v1";

        var eventServiceWssUri = new UriBuilder(webSocketScheme, httpUri.Host, httpUri.Port + EventServerRestAndWsPortOffset, eventServerPath).Uri;

        return eventServiceWssUri;
    }

    /// <summary>
    /// Get event server address from Management Server (REST API)
    /// </summary>
    /// <param name="identityToken"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public async Task<Uri> ResolveEventServerAddressAsync(JwtSecurityToken identityToken, CancellationToken cancellationToken)
    {
        var registrationServiceUri = GetRegistrationServiceUri();
        var httpUri = await ResolveEventServerAddressAsync(registrationServiceUri, identityToken, cancellationToken);

        // Keeps only the scheme, the host and the port plus one; any registered path is dropped.
        var eventServerUri = new UriBuilder(httpUri.Scheme, httpUri.Host, httpUri.Port + EventServerRestAndWsPortOffset).Uri;

        return eventServerUri;
    }

    private async Task<ManagementServerUrisData> GetManagementServerUris(Uri addressResolverUri, CancellationToken cancellationToken)
    {
        var rawUris = await GetRawUris(addressResolverUri, cancellationToken);

        // Malformed JSON throws, and the loop in ResolveIdpAddressesAsync logs it and retries; a
        // body of null returns null.
        var uris = JsonConvert.DeserializeObject<ManagementServerUrisData>(rawUris);

        return uris;
    }
    
    private Uri GetAddressResolverUri()
    {
        // UriBuilder keeps the scheme, host and port of the configured address and replaces its
        // whole path.
        var uriBuilder = new UriBuilder(GetManagementServerAddress());
        uriBuilder.Path = "/managementserver/.Well-known/uris";

        return uriBuilder.Uri;
    }
    
    private Uri GetRegistrationServiceUri()
    {
        var uriBuilder = new UriBuilder(GetManagementServerAddress());
        uriBuilder.Path = "/ManagementServer/ServiceRegistrationServiceOAuth.svc";
        return uriBuilder.Uri;
    }

    /// <summary>
    /// Returns an implementation of <see cref="IServiceRegistrationService"/> used to call registration service
    /// </summary>
    /// <param name="registrationService"></param>
    /// <param name="identityToken"></param>
    /// <returns></returns>
    public virtual IServiceRegistrationService GetServiceRegistrationService(Uri registrationService, JwtSecurityToken identityToken)
    {
        // Because this method is virtual, a derived class can return another
        // IServiceRegistrationService implementation.
        return new ServiceRegistrationProxy(registrationService, identityToken);
    }

    private async Task<string> GetRawUris(Uri urisRequestAddress, CancellationToken cancellationToken)
    {
        using var urisResponse = await _httpClient.GetAsync(urisRequestAddress, cancellationToken);
        // A non-success status throws HttpRequestException, which ResolveIdpAddressesAsync logs
        // and retries.
        urisResponse.EnsureSuccessStatusCode();
        var uris = await urisResponse.Content.ReadAsStringAsync(cancellationToken);
        return uris;
    }

    /// <summary>
    /// The address to the VMS Management Server.
    /// </summary>
    /// <returns>The VMS Management Server <see cref="Uri"/>.</returns>
    public virtual Uri GetManagementServerAddress()
    {
        // The address is the reverse-proxy destination for the managementserver cluster. If the
        // key is missing, GetValue returns null and new Uri throws ArgumentNullException.
        var managementUri = _configuration.GetValue<string>("ReverseProxy:Clusters:managementserver:Destinations:hostname:Address");
        return new Uri(managementUri);
    }

    /// <inheritdoc />
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases the unmanaged resources and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
        // Only the disposing path releases anything, since the HTTP client is a managed object.
        if (!disposing || _disposed)
        {
            return;
        }

        _httpClient.Dispose();

        _disposed = true;
    }
}
