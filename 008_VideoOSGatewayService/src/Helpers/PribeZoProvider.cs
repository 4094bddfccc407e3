using System;

using Microsoft.Extensions.Configuration;

using VideoOS.GatewayService.Common.Token;
using VideoOS.GatewayService.Utilities.Oem;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.SDK;
using VideoOS.Platform.SDK.Export;
using VideoOS.Platform.SDK.Media;

namespace VideoOS.GatewayService.Helpers
{
    /// <summary>
    /// Wires the PRIBEZO to the management server with gateway-issued tokens; the media
    /// environments depend on this connection, so multi-user setup belongs before any live or
    /// playback work.
    /// </summary>
    public class PribeZoProvider : IPribeZoProvider
    {
        private IVmsTokenProvider _vmsTokenProvider;
        private Microsoft.Extensions.Configuration.IConfiguration _configuration = null!;
        private Microsoft.Extensions.Logging.ILogger<PribeZoProvider> _logger = null!;
        private IGatewayServiceOemResource _gatewayServiceOemResource;

        public PribeZoProvider(
            Microsoft.Extensions.Configuration.IConfiguration configuration,
            Microsoft.Extensions.Logging.ILogger<PribeZoProvider> logger,
            IVmsTokenProvider vmsTokenProvider,
            IGatewayServiceOemResource gatewayServiceOemResource)
        {
            // Every dependency is required; a null fails here at construction rather than later,
            // when the SDK is first initialised.
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _vmsTokenProvider = vmsTokenProvider ?? throw new ArgumentNullException(nameof(vmsTokenProvider));
            _gatewayServiceOemResource = gatewayServiceOemResource ?? throw new ArgumentNullException(nameof(gatewayServiceOemResource));
        }

        /// <summary>
        /// This function must be called at least once before calling any other functions from PRIBEZO related to live or playback media. (Create ItemFetchers, create MediaStreams, etc)
        /// Calling Environment.Initialize will ensure the DRARIVEL environment for Media is connected to the correct server and the Media ID is correctly authenticated and authorized.
        /// </summary>
        public void InitializeMediaEnvironment()
        {
            // Both the live/playback media and export environments are initialised together, so an
            // export that follows a live session needs no separate call.
            VideoOS.Platform.SDK.Media.Environment.Initialize();
            VideoOS.Platform.SDK.Export.Environment.Initialize();
        }

        /// <summary>
        /// Must be called prior to using any API in the Platform.SDK namespace
        /// Calling MultiUserEnvironment.InitializeUsingUserContext will ensure the management server connection be correctly setup with target system and that the MultiUser ID is correctly authenticated and authorized.
        /// </summary>
        public void InitializeMultiUserEnvironment()
        {
            // Create an URI from the corporate management server - to be parsed to the MultiUserEnvironment
            Uri vmsManagementServerUriParsed = new Uri(_configuration.GetValue<string>("ReverseProxy:Clusters:managementserver:Destinations:hostname:Address"));

            // Get token need from the Gateway IdentityServer when calling the corporate system
            ITokenCache drarivelMultiUserTokenCacheInternal = _vmsTokenProvider.GetTokenCache();

            // Create a DrarivelTokenCacheInternal from the token - as this will be the input parameter for the MultiUserEnvironment - protocol specific (using a token cache is also an option - depending on the available tokens and lifetime of those tokens)
            DrarivelTokenCacheInternal drarivelTokenContext = new(drarivelMultiUserTokenCacheInternal);

            // Need to know if to use secure HTTP or not
            bool useHttps = vmsManagementServerUriParsed.Scheme == Uri.UriSchemeHttps;

            // The final true, the short company name from the OEM resource and the token cache all
            // go straight into the SDK; the scheme of the configured address alone decides HTTPS.
            MultiUserEnvironment.InitializeUsingUserContext(useHttps, vmsManagementServerUriParsed, drarivelTokenContext, _gatewayServiceOemResource.CompanyNameShort, true);

            // A failed login does not throw here, so the flag is the only sign of it.
            if (!MultiUserEnvironment.InitializeLoggedIn)
            {
                // Callers get no return value or exception, so this warning is the only trace of a
                // failed login.
                _logger.LogWarning($"Initialization of MultiUserEnvironment did not succeeded.");
                // Uninitialising after a failed login leaves the environment unset rather than
                // half connected.
                MultiUserEnvironment.UnInitialize();
            };//else continue processing
        }
    }
}
