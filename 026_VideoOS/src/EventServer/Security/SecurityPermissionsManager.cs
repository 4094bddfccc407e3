/*
 * Init must run before anything else, as it creates the client table that every other member locks
 * and reads. A client is created lazily the first time a user is seen, whether by a check or by
 * any permission query. The login settings behind all clients are fetched once and kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.Clients;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.SecurityApi;

namespace VideoOS.EventServer.Security
{
    /// <summary>
    /// Keeps one SecurityApiClient per user SID, after BulkUpdateAuthorizationTimeoutCache, and answers
    /// the permission queries from it.
    /// </summary>
    class SecurityPermissionsManager : ISecurityPermissionsManager
    {
        private readonly object _lock = new object();
        private Dictionary<string, SecurityApiClient> _securityApiClients;
        private LoginSettings _loginSettings;

        public void Init()
        {
            lock (_lock)
            {
                _securityApiClients = new Dictionary<string, SecurityApiClient>();
            }
        }

        public void CheckUserPermissions(IEnumerable<IUser> users, bool sync)
        {
            // users is enumerated several times, and null entries are skipped each time.
            var sids = new HashSet<string>(users.Where(u => u != null).Select(u => u.Sid));
            foreach (IUser user in users.Where(u => u != null))
            {
                CheckUserPermissionsLoaded(user, sync);
            }
            // Only a sync pass drops users. With cached SIDs {S1, S2} and users S2 and S3, S3 gets
            // a client, S2 keeps its own, and S1's client is closed and removed.
            if (sync)
            {
                lock (_lock)
                {
                    foreach (string removed in _securityApiClients.Keys.Where(sid => !sids.Contains(sid)).ToList())
                    {
                        _securityApiClients[removed].Close();
                        _securityApiClients.Remove(removed);
                    }
                }
            }
        }

        public void CheckUserPermissionsLoaded(IUser vmsUser, bool sync)
        {
            // sync has no effect here; this only ensures the user has a client.
            GetClient(vmsUser);
        }

        public bool HasOverallPermission(IUser user, Guid securityNamespaceId, string permissionName)
        {
            return GetClient(user).HasPermission(securityNamespaceId, permissionName);
        }

        public bool HasPermission(IUser user, Guid securityNamespaceId, Guid objectId, string permissionName)
        {
            return GetClient(user).HasPermission(securityNamespaceId, objectId, permissionName);
        }

        public bool HasPermission(IUser user, Guid objectId, string permissionName)
        {
            return GetClient(user).HasPermission(objectId, permissionName);
        }

        private SecurityApiClient GetClient(IUser user)
        {
            // Everything, including creating a client and any call to the management server,
            // happens under the one lock, so a slow first lookup holds up all other users'
            // queries.
            lock (_lock)
            {
                if (_securityApiClients.TryGetValue(user.Sid, out SecurityApiClient securityApiClient))
                {
                    return securityApiClient;
                }
                if (_loginSettings == null)
                {
                    _loginSettings = LoginSettingsCache.GetLoginSettings(VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId);
                }
                // An empty product version is filled in from the management server's version on
                // the cached settings object, before any client is initialized with it; once
                // filled, the check no longer calls out.
                if (String.IsNullOrEmpty(_loginSettings.ServerProductInfo.ProductVersion))
                {
                    using (var vmoClient = EventServerVmoClientFactory.CreateVmoClient())
                    {
                        _loginSettings.ServerProductInfo.ProductVersion = vmoClient.ManagementServer.Version.ToString();
                    }
                }
                securityApiClient = new SecurityApiClient();
                securityApiClient.Initialize(_loginSettings, false, user.Sid);
                // Keyed by the SID exactly as given, with the dictionary's default comparer, so
                // SIDs that differ only in case get separate clients.
                _securityApiClients[user.Sid] = securityApiClient;
                return securityApiClient;
            }
        }
    }
}
