/*
 * Disposable create, read, update and delete contract for login provider records keyed by Guid,
 * each returned as LoginProviderData. Reads come as a full list, a single lookup or a batch lookup
 * by id. Create and update take the same field list, but update takes promptForLogin and enabled
 * as nullable bools while create requires both.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    internal interface ILoginProviderIdpComponent : IDisposable
    {
        LoginProviderData CreateLoginProvider(Guid id, string name, string clientId, string clientSecret, string clientSecretType, string callbackPath, string authority, IEnumerable<string> scopes,
            string userNameClaimType, bool promptForLogin, bool enabled);
        LoginProviderData[] QueryLoginProviders();
        LoginProviderData QueryLoginProviderById(Guid id);
        LoginProviderData[] QueryLoginProvidersByIds(IEnumerable<Guid> ids);
        /// <summary>
        /// Unlike CreateLoginProvider, the last two flags here are bool?, so a caller can pass null
        /// for either of them.
        /// </summary>
        LoginProviderData UpdateLoginProvider(Guid id, string name, string clientId, string clientSecret, string clientSecretType, string callbackPath, string authority, IEnumerable<string> scopes,
            string userNameClaimType, bool? promptForLogin, bool? enabled);
        void DeleteLoginProvider(Guid id);
    }
}
