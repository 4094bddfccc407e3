/*
 * Registers, re-registers and removes OpenID Connect login schemes at runtime, one per
 * LoginProvider, keyed by the provider's Id as a string. Each registration runs the same steps in
 * order: it builds options from the provider, post-configures them, caches them under the scheme
 * name in the options monitor cache, and then adds an AuthenticationScheme handled by
 * OpenIdConnectHandler. Removal always drops the scheme and the cached options together, so the
 * handler does not pick up stale options after a change. Disabled providers and providers without
 * a client secret are skipped with a log entry rather than an exception.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.Extensions.Options;
using System;
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Extensions;

namespace VideoOS.IdentityServer.Repositories
{
    internal class ExternalProviderManager : IExternalProviderManager
    {
        private readonly IAuthenticationSchemeProvider _authenticationSchemeProvider;
        private readonly IPostConfigureOptions<OpenIdConnectOptions> _postConfigureOptions;
        private readonly IOptionsMonitorCache<OpenIdConnectOptions> _monitorCache;
        private readonly ILogger _logger;

        public ExternalProviderManager(
            IAuthenticationSchemeProvider authenticationSchemeProvider,
            IOptionsMonitorCache<OpenIdConnectOptions> monitorCache,
            IPostConfigureOptions<OpenIdConnectOptions> postConfigureOptions,
            ILogger<IExternalProviderManager> logger)
        {
            _authenticationSchemeProvider = authenticationSchemeProvider;
            _postConfigureOptions = postConfigureOptions;
            _monitorCache = monitorCache;
            _logger = logger;
        }

        public void AddProvider(LoginProvider loginProvider)
        {
            if (loginProvider == null)
            {
                throw new ArgumentNullException(nameof(loginProvider));
            }

            if (!loginProvider.Enabled)
            {
                // Being disabled is not an error, so the method logs at information level and
                // registers nothing.
                _logger.LogInformation($"Login provider '{loginProvider.DisplayName}' not configured because it is disabled.");
                return;
            }

            if (string.IsNullOrEmpty(loginProvider.ClientSecret))
            {
                _logger.LogError($"Unable to configure the login provider '{loginProvider.DisplayName}' due to missing client secret.");
                return;
            }

            var options = loginProvider.BuildOptions();
            var name = loginProvider.Id.ToString();

            // Post-configuration fills in the defaults the handler relies on, so it must happen
            // before the options are cached for the handler to read.
            _postConfigureOptions.PostConfigure(name, options);
            _monitorCache.TryAdd(name, options);

            // The scheme name matches the cache key, which is how the handler finds these options
            // when a login uses this scheme.
            _authenticationSchemeProvider.AddScheme(new AuthenticationScheme(name, loginProvider.DisplayName,
                typeof(OpenIdConnectHandler)));

            _logger.LogInformation($"Login provider '{loginProvider.DisplayName}' configured successfully.");
        }

        public void UpdateProvider(LoginProvider loginProvider)
        {
            if (loginProvider == null)
            {
                throw new ArgumentNullException(nameof(loginProvider));
            }

            var name = loginProvider.Id.ToString();

            // A disabled provider is unregistered if it is currently registered; otherwise nothing
            // happens and nothing is logged.
            if (!loginProvider.Enabled)
            {
                if (_authenticationSchemeProvider.SchemeExists(name))
                {
                    _authenticationSchemeProvider.RemoveScheme(name);
                    _monitorCache.TryRemove(name);
                    _logger.LogInformation($"Configuration of login provider '{loginProvider.DisplayName}' removed because it is disabled.");
                }
                return;
            }

            // A provider that loses its secret is removed if registered, so it stops being
            // offered; otherwise only an error is logged.
            if (string.IsNullOrEmpty(loginProvider.ClientSecret))
            {
                if (_authenticationSchemeProvider.SchemeExists(name))
                {
                    _authenticationSchemeProvider.RemoveScheme(name);
                    _monitorCache.TryRemove(name);
                    _logger.LogError($"Configuration of login provider '{loginProvider.DisplayName}' removed due to missing client secret.");
                    return;
                }

                _logger.LogError($"Unable to configure the login provider '{loginProvider.DisplayName}' due to missing client secret.");
                return;
            }

            var update = false;

            // Both entries are cleared before re-adding, because AddScheme throws for a name that
            // already exists and TryAdd keeps the old cached options. The update flag only selects
            // which success message is logged.
            if (_authenticationSchemeProvider.SchemeExists(name))
            {
                _authenticationSchemeProvider.RemoveScheme(name);
                _monitorCache.TryRemove(name);
                update = true;
            }

            var options = loginProvider.BuildOptions();

            _postConfigureOptions.PostConfigure(name, options);
            _monitorCache.TryAdd(name, options);

            _authenticationSchemeProvider.AddScheme(new AuthenticationScheme(name, loginProvider.DisplayName,
                typeof(OpenIdConnectHandler)));

            if (update)
            {
                _logger.LogInformation($"Configuration of login provider '{loginProvider.DisplayName}' updated successfully.");
                return;
            }

            _logger.LogInformation($"Login provider '{loginProvider.DisplayName}' configured successfully.");
        }
        /// <summary>
        /// Does nothing when no scheme has this name. The displayName is used only in the log
        /// message, yet it is still required to be non-null.
        /// </summary>
        public void RemoveProvider(string name, string displayName)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (displayName == null)
            {
                throw new ArgumentNullException(nameof(displayName));
            }

            if (_authenticationSchemeProvider.SchemeExists(name))
            {
                _authenticationSchemeProvider.RemoveScheme(name);
                _monitorCache.TryRemove(name);
                _logger.LogInformation($"Configuration of login provider '{displayName}' successfully removed.");
            }
        }
    }
}
