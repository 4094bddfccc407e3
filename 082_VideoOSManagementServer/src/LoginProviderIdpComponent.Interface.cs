/*
 * Declares the login provider operations: create, update, read one, several or all, and delete.
 * Each operation is keyed by a Guid and returns LoginProviderData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Model.Responses;
using VideoOS.Management.Common;
using VideoOS.Management.Server.DataComponents.Idp;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Contract for managing external login providers through the identity-provider administration
    /// service; implementations map its errors to the system's own exceptions.
    /// </summary>
    internal interface ILoginProviderIdpComponent : IIdpComponent
    {
        /// <summary>
        /// Scopes are accepted as any enumerable of strings, and the client secret travels with its
        /// type as a separate string.
        /// </summary>
        LoginProviderData CreateLoginProvider(Guid id, string name, string clientId, string clientSecret, string clientSecretType, string callbackPath, string authority, IEnumerable<string> scopes, string userNameClaimType, bool promptForLogin, bool enabled);
        /// <summary>
        /// Takes the same parameters as create, except that promptForLogin and enabled are nullable
        /// here.
        /// </summary>
        LoginProviderData UpdateLoginProvider(Guid id, string name, string clientId, string clientSecret, string clientSecretType, string callbackPath, string authority, IEnumerable<string> scopes, string userNameClaimType, bool? promptForLogin, bool? enabled);
        LoginProviderData[] QueryLoginProviders();
        LoginProviderData QueryLoginProviderById(Guid id);
        LoginProviderData[] QueryLoginProvidersByIds(IEnumerable<Guid> ids);
        void DeleteLoginProvider(Guid id);
    }
}
