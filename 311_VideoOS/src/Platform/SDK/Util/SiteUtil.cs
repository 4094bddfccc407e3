/*
 * Builds a site item describing a management server, for single-user and multi-user environments.
 * The URI-only overloads reuse login settings already stored for the host. The credential
 * overloads first learn the server's type and transport from ServerTypeCache, probing through
 * ParallelHandler when no usable entry exists. They then get login settings from the cache, an
 * OAuth login or plain construction, and hand them to SiteInfoManager. A token cache created by an
 * OAuth login here is disposed once the item is built.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Web.Services.Description;
using VideoOS.Platform.Login;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.SDK.Server;

namespace VideoOS.Platform.SDK.Util
{
    internal class SiteUtil : ISiteUtil
    {
        public Item LoadSiteItem(bool secureOnly, Uri uri)
        {
            // This overload serves only single-user environments; in multi-user ones it logs and
            // returns null, and the UserContext overload must be used.
            if (EnvironmentManager.UsingUserContext)
            {
                EnvironmentManager.Instance.Log(
                    false,
                    $@"{nameof(LoadSiteItem)}(bool, {nameof(Uri)})",
                    $@"Use {nameof(LoadSiteItem)}(bool, {nameof(Uri)}, {nameof(UserContext)}) for an environment which is using multi-user context");
                return null;
            }

            // Lookup is by host name only, so the scheme and port of the given URI play no part.
            var loginSettings = LoginSettingsCache.GetLoginSettings(uri.DnsSafeHost);
            if (loginSettings != null)
            {
                return GetServerSiteItem(loginSettings);
            }
            EnvironmentManager.Instance.Log(
                false,
                $@"{nameof(LoadSiteItem)}(bool, {nameof(Uri)})",
                $@"Failed to retrieve login settings from the cache for URI: {uri}");

            return null;
        }

        public Item LoadSiteItem(bool secureOnly, Uri uri, UserContext userContext)
        {
            // Mirror of the single-user overload: login settings come from the caller's context
            // instead of the shared cache.
            if (!EnvironmentManager.UsingUserContext)
            {
                EnvironmentManager.Instance.Log(
                    false,
                    $@"{ nameof(LoadSiteItem)}(bool, {nameof(Uri)}, { nameof(UserContext)})",
                    $@"Use { nameof(LoadSiteItem)}(bool, {nameof(Uri)}) for an environment which is not using multi-user context");
                return null;
            }

            var loginSettings = userContext.GetLoginSettings(uri.DnsSafeHost, 0);
            if (loginSettings != null)
            {
                return GetServerSiteItem(loginSettings);
            }
            EnvironmentManager.Instance.Log(
                false,
                $@"{ nameof(LoadSiteItem)}(bool, {nameof(Uri)}, { nameof(UserContext)})",
                $@"Failed to retrieve login settings from {nameof(UserContext)} for URI: {uri}");
            return null;
        }

        private static SiteServerItem GetServerSiteItem(LoginSettings loginSettings)
        {
            return GetServerSiteItem(loginSettings.Uri, loginSettings.ServerType, loginSettings);
        }

        public Item LoadSiteItem(bool secureOnly, Uri uri, CredentialCache credentialCache)
        {
            // On a cache miss the address is probed, and the probe is what may add the entry. The
            // cache is therefore read again, and null is returned if the entry is still absent.
            if (!ServerTypeCache.Contains(uri))
            {
                // try to look it up - if found the serverType is taken from cache
                ParallelHandler.FindBestAddress(secureOnly, new List<string> { uri.ToString() }, credentialCache);
                if (!ServerTypeCache.Contains(uri))
                {
                    return null;
                }
            }

            // The cached type is passed on, so GetServerInfo accepts this same entry without
            // probing again.
            var serverType = ServerTypeCache.GetServerType(uri);

            return LoadSiteItem(secureOnly, uri, credentialCache, serverType);
        }

        public Item LoadSiteItem(bool secureOnly, Uri uri, CredentialCache credentialCache, string serverType)
        {
            var serverInfo = GetServerInfo(secureOnly, uri, credentialCache, serverType);
            if (serverInfo == null)
            {
                EnvironmentManager.Instance.Log(false, nameof(LoadSiteItem), $"ServerInfo not found for URI: {uri}");
                return null;
            }

            // The entry may have been found under its original-address key, so its own address can
            // differ from uri; from here on the answering address is used.
            var serverInfoUri = new Uri(serverInfo.ServerAddress);
            // Runs before login settings are resolved, because that step looks credentials up by
            // serverInfoUri.
            UpdateCredentialCacheUri(uri, serverInfoUri, credentialCache);

            if (!IsSecureOnlyConfigurationValid(secureOnly, serverInfo, serverInfoUri))
            {
                EnvironmentManager.Instance.Log(
                    false,
                    nameof(LoadSiteItem),
                    "Secure only requires OAuth server and HTTPS scheme");
                return null;
            }

            var loginSettings = GetLoginSettings(
                secureOnly,
                serverInfoUri,
                credentialCache,
                serverInfo,
                out var disposeTokenCache);
            if (loginSettings == null)
            {
                EnvironmentManager.Instance.Log(
                    true,
                    nameof(LoadSiteItem),
                    $"Failed to retrieve loginSettings for URI: {serverInfoUri}");
                return null;
            }

            var result = GetServerSiteItem(serverInfoUri, serverType, loginSettings);
            // The item is built before disposal, so the token cache is released only after
            // SiteInfoManager has used the login settings.
            if (disposeTokenCache)
            {
                EnvironmentManager.Instance.Log(
                    false,
                    nameof(SiteUtil),
                    $"Setting IdentityToken = null for instance={loginSettings.InstanceGuid}");
                loginSettings.IdentityTokenCache?.Dispose();
                loginSettings.IdentityTokenCache = null;
            }
            return result;
        }

        private static bool IsSecureOnlyConfigurationValid(bool secureOnly, ServerTypeCache.ServerInfo serverInfo, Uri serverInfoUri)
        {
            // Without secure-only any server passes; with it, both an https address and an OAuth
            // server are required.
            if (!secureOnly)
            {
                return true;
            }

            return serverInfoUri.Scheme == Uri.UriSchemeHttps && serverInfo.IsOAuthServer;
        }

        private static void UpdateCredentialCacheUri(Uri inputUri, Uri serverInfoUri, CredentialCache credentialCache)
        {
            if (credentialCache == null)
            {
                return;
            }

            // The update is skipped when the cached address equals the requested one.
            if (inputUri != serverInfoUri)
            {
                CredentialUtil.UpdateCredentialCacheUri(inputUri, serverInfoUri, credentialCache);
            }
        }

        private static SiteServerItem GetServerSiteItem(Uri uri, string serverType, LoginSettings loginSettings)
        {
            var siteInfoManager = new SiteInfoManager();
            var userContext = CreateUserContext(loginSettings);

            var siteInfoId = siteInfoManager.BuildSiteInfo(uri, serverType, loginSettings, userContext);
            // Guid.Empty signals that no site info was built, and the result is then null.
            if (siteInfoId != Guid.Empty)
            {
                var siteInfo = siteInfoManager.GetSite(siteInfoId, userContext);
                if (siteInfo != null)
                {
                    // The ServerId is built from what the site info reports, not from the URI
                    // passed in.
                    var serverId = new ServerId(siteInfo.ServerType, siteInfo.ServerUri.DnsSafeHost, siteInfo.ServerUri.Port, siteInfo.Id);
                    return new SiteServerItem(serverId, siteInfo, siteInfoManager);
                }
            }
            return null;
        }

        /// <summary>
        /// A sub-site inherits secure-only only if its version is at least 21.1. With a secure
        /// master, "21.1.3" gives true and "20.4" gives false, and an empty version parses as 0.0
        /// and gives false.
        /// </summary>
        public static bool GetSecureOnlyFlagForSubSite(bool secureOnlyMaster, string serverVersionSlave)
        {
            var major = 0;
            var minor = 0;
            
            if (!string.IsNullOrEmpty(serverVersionSlave))
            {
                string[] versionNumberSlave = serverVersionSlave.Split('.');
                // A part that is not a number leaves 0 through TryParse.
                int.TryParse(versionNumberSlave[0], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out major);
                int.TryParse(versionNumberSlave[1], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out minor);
            }
            var secureOnly = (major > 21 || (major == 21 && minor >= 1)) && secureOnlyMaster;
            return secureOnly;
        }

        private static LoginSettings GetLoginSettings(
            bool secureOnly,
            Uri uri,
            CredentialCache credentialCache,
            ServerTypeCache.ServerInfo serverInfo,
            out bool disposeTokenCache)
        {
            disposeTokenCache = false;

            // Cached settings are reused only when the credentials match; otherwise an OAuth login
            // or a plain construction follows.
            var loginSettings = GetLoginSettingsFromCache(uri, credentialCache);
            if (loginSettings != null)
            {
                return loginSettings;
            }

            if (serverInfo.IsOAuthServer)
            {
                loginSettings = LoginSettingsUtil.LoginOAuth(uri, credentialCache, secureOnly);
                if (loginSettings == null)
                {
                    EnvironmentManager.Instance.Log(false, nameof(LoadSiteItem), $@"Login to OAuth server failed. Server URI: {uri}");
                }
                // Only this path signals disposal; cached and plainly constructed settings keep
                // their token cache.
                disposeTokenCache = true; // Login may have created a IdentityTokenCache, so let's dispose it in outer.
                return loginSettings;
            }

            // For non-OAuth servers no login happens here. The settings are built from the URI,
            // credentials and cached server type, with Guid.Empty and an empty string for the
            // remaining arguments.
            return new LoginSettings(uri, credentialCache, Guid.Empty, string.Empty, serverInfo.ServerType,
                secureOnly);
        }

        private static LoginSettings GetLoginSettingsFromCache(Uri uri, CredentialCache credentialCache)
        {
            // Multi-user environments keep login settings per UserContext, so the shared cache is
            // not consulted.
            if (EnvironmentManager.UsingUserContext)
            {
                return null;
            }

            var loginSettings = LoginSettingsCache.GetLoginSettings(uri.DnsSafeHost);

            if (loginSettings == null)
            {
                return null;
            }

            // Basic credentials are tried first and Negotiate second; if the caller's cache has
            // neither for this URI, the cached settings are not reused.
            var networkCredential = credentialCache.GetCredential(uri, "Basic") ??
                                    credentialCache.GetCredential(uri, "Negotiate");

            return networkCredential != null
                   && CredentialUtil.AreNetworkCredentialsEqual(networkCredential, loginSettings.NetworkCredential)
                    ? loginSettings
                    : null;
        }

        private static ServerTypeCache.ServerInfo GetServerInfo(
            bool secureOnly,
            Uri uri,
            CredentialCache credentialCache,
            string serverType)
        {

            var serverInfo = ServerTypeCache.TryGet(uri);
            // A cached entry with no recorded type matches any requested type; one with a
            // different type forces a new probe restricted to serverType.
            if (serverInfo != null && (string.IsNullOrEmpty(serverInfo.ServerType) || string.Equals(serverInfo.ServerType, serverType, StringComparison.OrdinalIgnoreCase)))
            {
                return serverInfo;
            }

            // if not in cache, check if available by pinging all possible types
            string url = ParallelHandler.FindBestAddress(secureOnly, new List<string> { uri.ToString() }, credentialCache, out bool _, serverType);
            // The probe's returned URL serves only as a success signal; the entry is then read
            // from the cache under the requested URI.
            return !string.IsNullOrEmpty(url) ? ServerTypeCache.TryGet(uri) : null;
        }

        private static UserContext CreateUserContext(LoginSettings loginSettings)
        {
            // Single-user environments pass a null context to SiteInfoManager.
            if (!EnvironmentManager.UsingUserContext)
            {
                return null;
            }

            var result = new UserContext { CredentialCache = loginSettings.CredentialCache };
            // The configuration is created after the context exists because it takes the context
            // itself.
            result.Configuration = new SDKConfiguration(result);
            result.AddLoginSettings(loginSettings);
            return result;
        }
    }
}
