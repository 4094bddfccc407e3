/*
 * Declares the operations of the standalone SDK environment: adding and removing servers, logging
 * in and out, loading and reloading configuration, and querying login state. Servers can be given
 * by URI, by credentials, by login settings or by site item, and the overloads differ in how the
 * server and its credentials are passed.
 */
using System;
using System.Net;
using System.Windows.Media;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.SDK
{
    /// <summary>
    /// The standalone SDK's environment: its servers, their login and configuration. Environment is
    /// its static front; EnvironmentService implements it.
    /// </summary>
    internal interface IEnvironmentService
    {
        IEnvironmentProperties Properties { get; }
        void Init();
        void Reset();
        /// <summary>
        /// Every URI-based or site-based AddServer overload takes secureOnly; the LoginSettings
        /// overload has no such flag.
        /// </summary>
        void AddServer(bool secureOnly, Uri uri, NetworkCredential networkCredential, bool masterOnly);
        void AddServer(bool secureOnly, Uri uri, CredentialCache credentialCache, bool masterOnly);
        void AddServer(LoginSettings loginSettings, bool masterOnly);
        void AddServer(bool secureOnly, Item siteItem, CredentialCache credentialCache, bool masterOnly);
        Item LoadSiteItem(bool secureOnly, Uri uri, CredentialCache credentialCache);
        Item LoadSiteItem(bool secureOnly, Uri uri, CredentialCache credentialCache, string serverType);
        Item LoadSiteItem(bool secureOnly, Uri uri);
        bool IsServerConnected(Uri uri);
        bool LoadConfiguration(Uri serverUri);
        bool IsLoggedIn(Uri serverUri);
        bool IsLoggedInToAnyServer();
        void ReloadConfiguration(FQID serverFQID);
        void Login(Uri serverUri, bool masterOnly);
        void Login(Uri serverUri, bool masterOnly, Guid integrationId, string integrationName, string version, string manufacturerName);
        void Logout(Uri serverUri);
        void Logout();
        void RemoveAllServers();
        void RemoveServer(Guid id);
        void RemoveServer(Uri uri);
        System.Collections.Generic.List<Item> GetDisabledDevices(Guid serverId);
        /// <summary>
        /// Takes brand colors keyed by name as WPF Color values.
        /// </summary>
        void InitializeUIFramework(System.Collections.Generic.IDictionary<string, Color> brandColors);
        void LogError(string where, string text);
    }
}
