/*
 * Talks to the event server's access control service over WCF, using Windows credentials from the
 * login cache. CreateClient builds the client: a credentials WSHttp binding with the configured
 * send timeout, and an endpoint at a fixed path on the server URI with an SPN identity. It then
 * sets the Windows credential and applies two inherited helpers. Each override passes its
 * parameter object unchanged to the matching client operation through the inherited
 * CallWithExceptionHandling wrapper. The request timeout is the only state this class adds, and it
 * is fixed at construction.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.Login;

namespace VideoOS.EventServer.Communication.AccessControl
{
    /// <summary>
    /// The generic arguments give the base class the concrete client type returned by CreateClient
    /// and the service contract it implements.
    /// </summary>
    public class AccessControlClientCredentials : AbstractAccessControlClient<AccessControlCommandCredentialsClient, IAccessControlCommandCredentials>
    {
        /// <summary>
        /// Used as the binding's SendTimeout in every client built by CreateClient. It is readonly,
        /// so a different timeout needs a new instance.
        /// </summary>
        private readonly TimeSpan _requestTimeout;

        /// <summary>
        /// Uses a one-minute timeout, so each call on a client built by this instance gets 60
        /// seconds.
        /// </summary>
        public AccessControlClientCredentials(ServerId serverId, Version eventServerVersion, Uri uri)
            : this(serverId, eventServerVersion, uri, TimeSpan.FromMinutes(1))
        {
        }

        public AccessControlClientCredentials(ServerId serverId, Version eventServerVersion, Uri uri, TimeSpan requestTimeout)
            : base(serverId, eventServerVersion, uri)
        {
            // Only stored here. It takes effect when CreateClient builds a binding, not when this
            // object is constructed.
            _requestTimeout = requestTimeout;
        }

        /// <summary>
        /// The client built here is returned rather than disposed, so whoever receives it owns its
        /// disposal. The warning is suppressed for that reason.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        protected override AccessControlCommandCredentialsClient CreateClient()
        {
            var binding = BindingFactory.CreateWSHttpBindingCredentials();

            // In WCF, SendTimeout bounds a whole client request-reply operation, so a call that
            // runs longer than this fails with a timeout.
            binding.SendTimeout = _requestTimeout;

            var uriBuilder = new UriBuilder(Uri);
            uriBuilder.Path = "Central/AccessControlServiceCredentials";
            // The SPN identity is what the client expects the service to authenticate as under
            // Windows security. The variable named channelFactory holds the generated client
            // object itself.
            var channelFactory = new AccessControlCommandCredentialsClient(binding, new EndpointAddress(uriBuilder.Uri, EndpointIdentity.CreateSpnIdentity("AccessControlServiceCredentials")));

            // Settings are looked up by ServerId, so a login must already have cached them for
            // this server before any call can build a client.
            var loginSettings = LoginSettingsCache.GetLoginSettings(ServerId);
            if (loginSettings == null)
            {
                // Thrown after the client object above has been created but before any credential
                // is set. A missing login therefore surfaces on the first call, not at
                // construction.
                throw new LoginSettingsNotFoundException(ServerId);
            }
            // Calls run with the cached NetworkCredential of the logged-in user, not the identity
            // of the current process.
            channelFactory.ClientCredentials.Windows.ClientCredential = loginSettings.NetworkCredential;

            // WCF behaviors and endpoint settings must be in place before the client opens a
            // channel. That is why both helpers run here, before the client is handed out.
            EnsureLargeObjectGraphsAllowed(channelFactory);

            // Applied last, after credentials and size settings, so every message sent by this
            // client carries the header behavior.
            AddClientSessionIdHeaderBehavior(channelFactory);

            return channelFactory;
        }

        /// <summary>
        /// Each override follows the same pattern. The lambda receives the client and forwards the
        /// parameter object untouched. ConfigureAwait(false) resumes off the caller's
        /// synchronization context, which avoids deadlocks when a UI caller blocks on the task.
        /// </summary>
        public override async Task<GetAccessControlPluginsResp> GetAccessControlPluginsAsync(GetAccessControlPluginsParams parameters)
        {
            return await CallWithExceptionHandling(c => c.GetAccessControlPluginsAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<GetAccessControlPluginIconsResp> GetAccessControlPluginIconsAsync(GetAccessControlPluginIconsParams parameters)
        {
            return await CallWithExceptionHandling(c => c.GetAccessControlPluginIconsAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<GetAccessControlPluginCategoriesResp> GetAccessControlPluginCategoriesAsync(GetAccessControlPluginCategoriesParams parameters)
        {
            return await CallWithExceptionHandling(c => c.GetAccessControlPluginCategoriesAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<GetAccessControlSystemsResp> GetAccessControlSystemsAsync(GetAccessControlSystemsParams parameters)
        {
            return await CallWithExceptionHandling(c => c.GetAccessControlSystemsAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<ValidateAccessControlSystemPropertiesResp> ValidateAccessControlSystemPropertiesAsync(ValidateAccessControlSystemPropertiesParams parameters)
        {
            return await CallWithExceptionHandling(c => c.ValidateAccessControlSystemPropertiesAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<CreateAccessControlSystemResp> CreateAccessControlSystemAsync(CreateAccessControlSystemParams parameters)
        {
            return await CallWithExceptionHandling(c => c.CreateAccessControlSystemAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<DeleteAccessControlSystemResp> DeleteAccessControlSystemAsync(DeleteAccessControlSystemParams parameters)
        {
            return await CallWithExceptionHandling(c => c.DeleteAccessControlSystemAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<GetAccessControlSystemConfigurationResp> GetAccessControlSystemConfigurationAsync(GetAccessControlSystemConfigurationParams parameters)
        {
            return await CallWithExceptionHandling(c => c.GetAccessControlSystemConfigurationAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<SetAccessControlSystemConfigurationResp> SetAccessControlSystemConfigurationAsync(SetAccessControlSystemConfigurationParams parameters)
        {
            return await CallWithExceptionHandling(c => c.SetAccessControlSystemConfigurationAsync(parameters)).ConfigureAwait(false);
        }

        /// <summary>
        /// Starting and cancelling a configuration fetch are separate calls. This class keeps no
        /// state linking them, so pairing a cancel with its start is left to the caller and the
        /// server.
        /// </summary>
        public override async Task<StartFetchAccessControlSystemConfigurationResp> StartFetchAccessControlSystemConfigurationAsync(StartFetchAccessControlSystemConfigurationParams parameters)
        {
            return await CallWithExceptionHandling(c => c.StartFetchAccessControlSystemConfigurationAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<CancelFetchAccessControlSystemConfigurationResp> CancelFetchAccessControlSystemConfigurationAsync(CancelFetchAccessControlSystemConfigurationParams parameters)
        {
            return await CallWithExceptionHandling(c => c.CancelFetchAccessControlSystemConfigurationAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<GetCredentialHoldersResp> GetCredentialHoldersAsync(GetCredentialHoldersParams parameters)
        {
            return await CallWithExceptionHandling(c => c.GetCredentialHoldersAsync(parameters)).ConfigureAwait(false);
        }

        /// <summary>
        /// An image upload is bounded by the same request timeout as every other call. With the
        /// one-minute default, a large image over a slow link can time out.
        /// </summary>
        public override async Task<SetCredentialHolderImageResp> SetCredentialHolderImageAsync(SetCredentialHolderImageParams parameters)
        {
            return await CallWithExceptionHandling(c => c.SetCredentialHolderImageAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<SearchCredentialHoldersResp> SearchCredentialHoldersAsync(SearchCredentialHoldersParams parameters)
        {
            return await CallWithExceptionHandling(c => c.SearchCredentialHoldersAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<GetStatesResp> GetStatesAsync(GetStatesParams parameters)
        {
            return await CallWithExceptionHandling(c => c.GetStatesAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<ExecuteCommandResp> ExecuteCommandAsync(ExecuteCommandParams parameters)
        {
            return await CallWithExceptionHandling(c => c.ExecuteCommandAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<GetGlobalSettingsResp> GetGlobalSettingsAsync(GetGlobalSettingsParams parameters)
        {
            return await CallWithExceptionHandling(c => c.GetGlobalSettingsAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<SetGlobalSettingsResp> SetGlobalSettingsAsync(SetGlobalSettingsParams parameters)
        {
            return await CallWithExceptionHandling(c => c.SetGlobalSettingsAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<GetUserDefinedCategoriesResp> GetUserDefinedCategoriesAsync(GetUserDefinedCategoriesParams parameters)
        {
            return await CallWithExceptionHandling(c => c.GetUserDefinedCategoriesAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<SetUserDefinedCategoriesResp> SetUserDefinedCategoriesAsync(SetUserDefinedCategoriesParams parameters)
        {
            return await CallWithExceptionHandling(c => c.SetUserDefinedCategoriesAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<ValidateUserCredentialsResp> ValidateUserCredentialsAsync(ValidateUserCredentialsParams parameters)
        {
            return await CallWithExceptionHandling(c => c.ValidateUserCredentialsAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<GetAccessControlEventsResp> GetAccessControlEventsAsync(GetAccessControlEventsParams parameters)
        {
            return await CallWithExceptionHandling(c => c.GetAccessControlEventsAsync(parameters)).ConfigureAwait(false);
        }

        /// <summary>
        /// The downtime variants are distinct service operations with their own parameter and
        /// response types, not flags on the plain event calls.
        /// </summary>
        public override async Task<GetAccessControlEventsWithDowntimesResp> GetAccessControlEventsWithDowntimesAsync(GetAccessControlEventsWithDowntimesParams parameters)
        {
            return await CallWithExceptionHandling(c => c.GetAccessControlEventsWithDowntimesAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<GetAccessControlEventPageResp> GetAccessControlEventPageAsync(GetAccessControlEventPageParams parameters)
        {
            return await CallWithExceptionHandling(c => c.GetAccessControlEventPageAsync(parameters)).ConfigureAwait(false);
        }

        /// <summary>
        /// Like every other call here, a paged request opens no state in this class, so each page
        /// is an independent request.
        /// </summary>
        public override async Task<GetAccessControlEventPageWithDowntimesResp> GetAccessControlEventPageWithDowntimesAsync(GetAccessControlEventPageWithDowntimesParams parameters)
        {
            return await CallWithExceptionHandling(c => c.GetAccessControlEventPageWithDowntimesAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<GetAccessControlEventCountResp> GetAccessControlEventCountAsync(GetAccessControlEventCountParams parameters)
        {
            return await CallWithExceptionHandling(c => c.GetAccessControlEventCountAsync(parameters)).ConfigureAwait(false);
        }

        public override async Task<GetDowntimesResp> GetDowntimesAsync(GetDowntimesParams parameters)
        {
            return await CallWithExceptionHandling(c => c.GetDowntimesAsync(parameters)).ConfigureAwait(false);
        }

        /// <summary>
        /// Ends the set of forwarding overrides. A new service operation needs a matching override
        /// here following the same wrapper pattern.
        /// </summary>
        public override async Task<SetAccessControlUnitPositionResp> SetAccessControlUnitPositionAsync(SetAccessControlUnitPositionParams parameters)
        {
            return await CallWithExceptionHandling(c => c.SetAccessControlUnitPositionAsync(parameters)).ConfigureAwait(false);
        }
    }
}
