/*
 * Builds OAuth login settings for a management server. A token cache is created for the server's
 * "idp" endpoint using the credential found in the cache. GetServerId then opens a ServerClient
 * with the OAuth binding, checks authentication and reads the server's instance id into
 * LoginSettings.Guid.
 */
using System;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Platform.Login;
using System.Net;
using System.ServiceModel;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.SDK.Proxy;

namespace VideoOS.Platform.SDK.Util
{
    internal class LoginSettingsUtil
    {
        public static LoginSettings LoginOAuth(Uri uri, CredentialCache credentialCache, bool secureOnly)
        {
            LoginSettings serverLoginSetting;
            DrarivelTokenCacheInternal drarivelTokenCacheInternal = null;
            try
            {
                var identityProviderUri = new Uri(uri, "idp");
                var nc = CredentialUtil.ConvertCredentialCacheToNetworkCredential(uri, credentialCache, out bool isBasic);
                drarivelTokenCacheInternal = new DrarivelTokenCacheInternal(identityProviderUri, nc, isBasic);
                serverLoginSetting = new LoginSettings(uri, credentialCache,
                    drarivelTokenCacheInternal,
                    Guid.Empty, uri.Host, "XPCO",
                    secureOnly);
                // Guid starts as Guid.Empty and is filled from the server. Any failure here,
                // authentication included, makes the method return null.
                serverLoginSetting.Guid = GetServerId(serverLoginSetting);
            }
            catch
            {
                // The token cache is disposed only on failure. On success it stays with the
                // returned LoginSettings.
                drarivelTokenCacheInternal?.Dispose();
                return null;
            }

            return serverLoginSetting;
        }

        /// <summary>
        /// Gets a unique identifier for this server installation
        /// </summary>
        /// <returns></returns>
        public static Guid GetServerId(LoginSettings loginSettings)
        {
            // This check sits outside the try block, so its ArgumentException is not wrapped
            // below.
            if (loginSettings.IdentityTokenCache == null)
            {
                throw new ArgumentException("LoginSettings.IdentityTokenCache must not be null", nameof(loginSettings));
            }
            try
            {
                using (var serverClient = new ServerClient(loginSettings,
                    ManagementServerWcfHelper.GetOAuthBinding(loginSettings.Uri.Scheme == Uri.UriSchemeHttps)))
                {
                    serverClient.Initialize();
 
                    serverClient.CheckAuthentication();

                    // InstanceId is parsed as a Guid, and a malformed value throws, which the
                    // catch below wraps.
                    return new Guid(serverClient.GetServerInformation().InstanceId);
                }
            }
            catch (Exception exception)
            {
                throw new InvalidOperationException("Failed to get server ID from the server.", exception);
            }
        }
    }
}
