/*
 * Looks up and copies network credentials between CredentialCache instances, keyed by URI and
 * authentication scheme. TryCreateParentUri picks the first site address that already has a cached
 * credential. MergeCredentialCache copies one scheme's credential from one URI to another. Remove
 * drops the entry that matches a login's scheme. Lookups and copies try Negotiate before Basic,
 * while Remove picks a single scheme from the login settings.
 */
using System;
using System.Net;

using VideoOS.Platform.Login;

namespace VideoOS.Platform.SDK.Platform
{
    internal class CredentialCacheService : ICredentialCacheService
    {
        private readonly ISDKEnvironmentManager _environmentManager;

        public CredentialCacheService(ISDKEnvironmentManager environmentManager)
        {
            _environmentManager = environmentManager;
        }
        /// <summary>
        /// Site property names are tried in this order, and the first address with a cached
        /// credential wins.
        /// </summary>
        public static readonly string[] Urlkeys = new[] { "Address0", "Address1" };

        public Uri TryCreateParentUri(Item siteItem, CredentialCache credentialCache)
        {
            foreach (var key in Urlkeys)
            {
                // A missing or malformed address only moves on to the next key, because exceptions
                // from building the Uri are swallowed.
                try
                {
                    string url;
                    if (siteItem.Properties.TryGetValue(key, out url))
                    {
                        Uri uri = CreateParentUri(credentialCache, url);
                        if (uri != null)
                        {
                            return uri;
                        }
                    }
                }
                catch (Exception)
                {

                }
            }

            // Null when neither address has a Negotiate or Basic credential.
            return null;
        }

        public void MergeCredentialCache(Uri inUri, CredentialCache inCredentialCache, Uri outUri, CredentialCache outCredentialCache)
        {
            try
            {
                // Basic is copied only when the input cache has no Negotiate credential for inUri.
                if (!AddCredential(inUri, outUri, "Negotiate", inCredentialCache, outCredentialCache))
                {
                    AddCredential(inUri, outUri, "Basic", inCredentialCache, outCredentialCache);
                }
            }
            catch (Exception ex)
            {
                _environmentManager.Log(true, "MergeCredentialCache", $"Unable to merge CredentialCache: {ex.Message}");
            }
        }

        public void Remove(CredentialCache cache, LoginSettings ls)
        {
            string authType = GetAuthType(ls);
            var credential = cache.GetCredential(ls.Uri, authType);
            if (credential != null)
            {
                cache.Remove(ls.Uri, authType);
            }
        }

        private static bool AddCredential(Uri inUri, Uri outUri, string authType, CredentialCache inCredentialCache, CredentialCache outCredentialCache)
        {
            NetworkCredential credential = inCredentialCache.GetCredential(inUri, authType);
            if (credential == null)
            {
                return false;
            }

            // An entry already present for outUri under this scheme is kept, not replaced, yet the
            // method still reports success.
            if (outCredentialCache.GetCredential(outUri, authType) == null)
            {
                outCredentialCache.Add(outUri, authType, credential);
            }

            return true;
        }

        private static string GetAuthType(LoginSettings ls)
        {
            return ls.IsBasicUser ? "Basic" : "Negotiate";
        }

        private static Uri CreateParentUri(CredentialCache credentialCache, string url)
        {
            return CreateParentUri(credentialCache, url, "Negotiate") ?? CreateParentUri(credentialCache, url, "Basic");
        }

        private static Uri CreateParentUri(CredentialCache credentialCache, string url, string authType)
        {
            var serverUri = new Uri(url);
            return null != credentialCache.GetCredential(serverUri, authType) ? serverUri : null;
        }
    }
}
