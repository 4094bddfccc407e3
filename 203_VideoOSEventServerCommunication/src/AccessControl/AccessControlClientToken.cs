/*
 * Sends access-control requests to the event server's token-authenticated service and passes the
 * current login token as the first argument of each request. CreateClient, an override of the base
 * class, builds the WCF client. It uses a plain WSHttp binding, the configured send timeout and an
 * endpoint path fixed under the given server URI. Each public async method hands a lambda to the
 * base class's CallWithExceptionHandling, and that lambda makes exactly one service call on the
 * client it is given. The token is read from LoginSettingsCache for this ServerId each time a
 * lambda runs, so no token is stored in this class.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.Login;

namespace VideoOS.EventServer.Communication.AccessControl
{
    /// <summary>
    /// Access Control client
    /// </summary>
    public class AccessControlClientToken : AbstractAccessControlClient<AccessControlCommandTokenClient, IAccessControlCommandToken>
    {
        /// <summary>
        /// Send timeout for every binding that CreateClient builds. It is assigned only in the
        /// constructor, so all clients created by this instance share the same value.
        /// </summary>
        private TimeSpan _requestTimeout;

        /// <summary>
        /// Uses a one-minute request timeout and otherwise behaves exactly like the four-argument
        /// constructor.
        /// </summary>
        public AccessControlClientToken(ServerId serverId, Version eventServerVersion, Uri uri)
            : this(serverId, eventServerVersion, uri, TimeSpan.FromMinutes(1))
        {
        }

        /// <summary>
        /// The base class receives serverId, eventServerVersion and uri. ServerId later selects the
        /// cached login settings that supply the token. Uri supplies the scheme, host and port for
        /// the endpoint, while CreateClient replaces its path.
        /// </summary>
        public AccessControlClientToken(ServerId serverId, Version eventServerVersion, Uri uri, TimeSpan requestTimeout)
            : base(serverId, eventServerVersion, uri)
        {
            // The timeout is only stored here; it takes effect when CreateClient assigns it to a
            // new binding.
            _requestTimeout = requestTimeout;
        }

        /// <summary>
        /// Fetches the token again on every call instead of caching it, so a token updated in
        /// LoginSettingsCache is used by the next request. GetToken runs inside the lambdas, so
        /// LoginSettingsNotFoundException is thrown while CallWithExceptionHandling is invoking the
        /// call.
        /// </summary>
        private string GetToken()
        {
            LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(ServerId);
            // A missing cache entry for this server is reported as a specific exception rather
            // than a NullReferenceException on the Token access below.
            if (loginSettings == null)
                throw new LoginSettingsNotFoundException(ServerId);

            return loginSettings.Token;
        }

        /// <summary>
        /// The new client is returned to the caller, which then owns it, so the
        /// dispose-before-scope warning does not apply here.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        protected override AccessControlCommandTokenClient CreateClient()
        {
            System.ServiceModel.Channels.Binding binding = BindingFactory.CreateWSHttpBindingPlain();
            // Only SendTimeout is set; any other timeouts keep the binding factory's values.
            binding.SendTimeout = _requestTimeout;

            UriBuilder uribuilder = new UriBuilder(Uri);
            uribuilder.Path = "Central/AccessControlServiceToken";
            // The endpoint carries an SPN identity named after the service, so WCF checks the
            // server against that identity name rather than one derived from the host.
            AccessControlCommandTokenClient client = new AccessControlCommandTokenClient(binding, new EndpointAddress(uribuilder.Uri, EndpointIdentity.CreateSpnIdentity("AccessControlServiceToken")));

            // Both base-class helpers run before the client is returned, so every client handed
            // out by CreateClient gets the same configuration.
            EnsureLargeObjectGraphsAllowed(client);
            AddClientSessionIdHeaderBehavior(client);


            return client;
        }

        /// <summary>
        /// Every request method below follows this pattern. The lambda receives a client from
        /// CallWithExceptionHandling, reads the token, then forwards the caller's parameters
        /// unchanged. ConfigureAwait(false) stops the continuation from resuming on the caller's
        /// synchronization context.
        /// </summary>
        public override async Task<GetAccessControlPluginsResp> GetAccessControlPluginsAsync(GetAccessControlPluginsParams parameters)
        {
            // Passing a lambda rather than a finished task lets the base class decide which client
            // instance runs the call and handle exceptions thrown while the call starts, including
            // those from GetToken.
            return await CallWithExceptionHandling(client => client.GetAccessControlPluginsAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<GetAccessControlPluginIconsResp> GetAccessControlPluginIconsAsync(GetAccessControlPluginIconsParams parameters)
        {
            return await CallWithExceptionHandling(client => client.GetAccessControlPluginIconsAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<GetAccessControlPluginCategoriesResp> GetAccessControlPluginCategoriesAsync(GetAccessControlPluginCategoriesParams parameters)
        {
            return await CallWithExceptionHandling(client => client.GetAccessControlPluginCategoriesAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<GetAccessControlSystemsResp> GetAccessControlSystemsAsync(GetAccessControlSystemsParams parameters)
        {
            return await CallWithExceptionHandling(client => client.GetAccessControlSystemsAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<ValidateAccessControlSystemPropertiesResp> ValidateAccessControlSystemPropertiesAsync(ValidateAccessControlSystemPropertiesParams parameters)
        {
            // Validation is a separate service operation from creation, so a caller can check
            // properties with this call before CreateAccessControlSystemAsync.
            return await CallWithExceptionHandling(client => client.ValidateAccessControlSystemPropertiesAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<CreateAccessControlSystemResp> CreateAccessControlSystemAsync(CreateAccessControlSystemParams parameters)
        {
            return await CallWithExceptionHandling(client => client.CreateAccessControlSystemAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<DeleteAccessControlSystemResp> DeleteAccessControlSystemAsync(DeleteAccessControlSystemParams parameters)
        {
            return await CallWithExceptionHandling(client => client.DeleteAccessControlSystemAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<GetAccessControlSystemConfigurationResp> GetAccessControlSystemConfigurationAsync(GetAccessControlSystemConfigurationParams parameters)
        {
            return await CallWithExceptionHandling(client => client.GetAccessControlSystemConfigurationAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<SetAccessControlSystemConfigurationResp> SetAccessControlSystemConfigurationAsync(SetAccessControlSystemConfigurationParams parameters)
        {
            return await CallWithExceptionHandling(client => client.SetAccessControlSystemConfigurationAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<StartFetchAccessControlSystemConfigurationResp> StartFetchAccessControlSystemConfigurationAsync(StartFetchAccessControlSystemConfigurationParams parameters)
        {
            // Starting and cancelling a configuration fetch are two separate operations. This
            // client keeps no fetch state, so the start and cancel parameters alone connect the
            // two calls.
            return await CallWithExceptionHandling(client => client.StartFetchAccessControlSystemConfigurationAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<CancelFetchAccessControlSystemConfigurationResp> CancelFetchAccessControlSystemConfigurationAsync(CancelFetchAccessControlSystemConfigurationParams parameters)
        {
            return await CallWithExceptionHandling(client => client.CancelFetchAccessControlSystemConfigurationAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<GetCredentialHoldersResp> GetCredentialHoldersAsync(GetCredentialHoldersParams parameters)
        {
            return await CallWithExceptionHandling(client => client.GetCredentialHoldersAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        /// <summary>
        /// Image data travels inside the parameters object like any other field, so no separate
        /// upload channel is used.
        /// </summary>
        public override async Task<SetCredentialHolderImageResp> SetCredentialHolderImageAsync(SetCredentialHolderImageParams parameters)
        {
            return await CallWithExceptionHandling(client => client.SetCredentialHolderImageAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<SearchCredentialHoldersResp> SearchCredentialHoldersAsync(SearchCredentialHoldersParams parameters)
        {
            return await CallWithExceptionHandling(client => client.SearchCredentialHoldersAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<GetStatesResp> GetStatesAsync(GetStatesParams parameters)
        {
            return await CallWithExceptionHandling(client => client.GetStatesAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<ExecuteCommandResp> ExecuteCommandAsync(ExecuteCommandParams parameters)
        {
            // Commands go through the same token-authenticated call path as reads; this class adds
            // no extra checks for them.
            return await CallWithExceptionHandling(client => client.ExecuteCommandAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<GetGlobalSettingsResp> GetGlobalSettingsAsync(GetGlobalSettingsParams parameters)
        {
            return await CallWithExceptionHandling(client => client.GetGlobalSettingsAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<SetGlobalSettingsResp> SetGlobalSettingsAsync(SetGlobalSettingsParams parameters)
        {
            return await CallWithExceptionHandling(client => client.SetGlobalSettingsAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<GetUserDefinedCategoriesResp> GetUserDefinedCategoriesAsync(GetUserDefinedCategoriesParams parameters)
        {
            return await CallWithExceptionHandling(client => client.GetUserDefinedCategoriesAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<SetUserDefinedCategoriesResp> SetUserDefinedCategoriesAsync(SetUserDefinedCategoriesParams parameters)
        {
            return await CallWithExceptionHandling(client => client.SetUserDefinedCategoriesAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<ValidateUserCredentialsResp> ValidateUserCredentialsAsync(ValidateUserCredentialsParams parameters)
        {
            return await CallWithExceptionHandling(client => client.ValidateUserCredentialsAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<GetAccessControlEventsResp> GetAccessControlEventsAsync(GetAccessControlEventsParams parameters)
        {
            return await CallWithExceptionHandling(client => client.GetAccessControlEventsAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        /// <summary>
        /// The WithDowntimes variants of the event queries are distinct service operations with
        /// their own parameter and response types, not flags on the plain queries.
        /// </summary>
        public override async Task<GetAccessControlEventsWithDowntimesResp> GetAccessControlEventsWithDowntimesAsync(GetAccessControlEventsWithDowntimesParams parameters)
        {
            return await CallWithExceptionHandling(client => client.GetAccessControlEventsWithDowntimesAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<GetAccessControlEventPageResp> GetAccessControlEventPageAsync(GetAccessControlEventPageParams parameters)
        {
            // Paging is driven entirely by the values in the parameters object; this method holds
            // no cursor between calls.
            return await CallWithExceptionHandling(client => client.GetAccessControlEventPageAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<GetAccessControlEventPageWithDowntimesResp> GetAccessControlEventPageWithDowntimesAsync(GetAccessControlEventPageWithDowntimesParams parameters)
        {
            return await CallWithExceptionHandling(client => client.GetAccessControlEventPageWithDowntimesAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<GetAccessControlEventCountResp> GetAccessControlEventCountAsync(GetAccessControlEventCountParams parameters)
        {
            return await CallWithExceptionHandling(client => client.GetAccessControlEventCountAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<GetDowntimesResp> GetDowntimesAsync(GetDowntimesParams parameters)
        {
            // Downtimes can also be fetched on their own through this call, apart from the
            // combined event queries above.
            return await CallWithExceptionHandling(client => client.GetDowntimesAsync(GetToken(), parameters)).ConfigureAwait(false);
        }

        public override async Task<SetAccessControlUnitPositionResp> SetAccessControlUnitPositionAsync(SetAccessControlUnitPositionParams parameters)
        {
            // Like every other method here, this call fails through GetToken if this server's
            // login settings have left the cache.
            return await CallWithExceptionHandling(client => client.SetAccessControlUnitPositionAsync(GetToken(), parameters)).ConfigureAwait(false);
        }
    }
}
