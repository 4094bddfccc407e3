/*
 * Answers whether a user may run an action on an item by asking a SecurityApiClient scoped to one
 * namespace Guid, with one client per user Sid. Start creates the client table and sets a
 * 20-second expiration, so it must run before CheckAuthorization, Close or Dispose.
 * CheckAuthorization returns Ok at once for administrators. Otherwise it reuses or creates the
 * user's client, flushing that client's cache for the namespace once its timestamp is older than
 * the expiration. Close and Dispose both close every stored client.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.Clients;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Security.Action;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.Management.VmoClient;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.SecurityApi;

namespace VideoOS.EventServer.Security
{
    using Configuration = VideoOS.Platform.Configuration;
    /// <summary>
    /// This caching class only accepts Security Api's Kind with RoleBased support and is also designed to work with Application Kind.
    /// </summary>
    class BulkUpdateAuthorizationTimeoutCache : IActionAuthorizationCache
    {
        private TimeSpan _cacheExpiration;
        private Guid _namespace;
        private LoginSettings _loginSettings;
        
        /// <summary>
        /// Maps a user Sid to the time its client was created or last flushed, paired with the
        /// client itself.
        /// </summary>
        private Dictionary<string, (DateTime, SecurityApiClient)> _securityApiClients;

        public BulkUpdateAuthorizationTimeoutCache(Guid @namespace)
        {
            // An empty namespace is rejected here because every FlushCache and HasPermission call
            // is scoped by this value.
            if (@namespace == Guid.Empty)
            {
                throw new ArgumentException("Kind id cannot be empty");
            }
            this._namespace = @namespace;
        }        

        public void Start()
        {
            _securityApiClients = new Dictionary<string, (DateTime, SecurityApiClient)>();
            _cacheExpiration = TimeSpan.FromSeconds(20);
        }

        public void Close()
        {
            foreach (var client in _securityApiClients.Values)
            {
                client.Item2.Close();
            }
        }


        #region IActionAuthorizationCache Members

        /// <summary>
        /// Check whether a user has permission to execute an action on a specific entity
        /// </summary>
        /// <param name="itemId">the FQID of the item the action is targeting</param>
        /// <param name="actionId">The id of the action to be executed, VideoOS.Platform.Groups.xxx</param>
        /// <param name="user">The user to check</param>
        /// <returns>The authorization type for the action</returns>
        public AuthorizationType CheckAuthorization(FQID itemId, string actionId, IUser user)
        {
            // If IsAdministrator throws NotImplementedException, the check falls through to the
            // permission query instead of failing.
            try
            {
                if (user.IsAdministrator)
                    return AuthorizationType.Ok;
            }
            catch (NotImplementedException)
            {
                // can happen if the user is not from a supported identity provider
            }

            SecurityApiClient securityApiClient;
            if(_securityApiClients.TryGetValue(user.Sid, out var value))
            {
                securityApiClient = value.Item2;
                // Example: a client stamped at t=0 answers from its cache until t=20s. The first
                // call after that flushes the namespace and restamps the entry, so the next flush
                // comes no sooner than 20 seconds later.
                if (value.Item1.Add(_cacheExpiration) < DateTime.UtcNow)
                {
                    securityApiClient.FlushCache(_namespace);
                    _securityApiClients[user.Sid] = (DateTime.UtcNow, securityApiClient);
                }
            } else
            {
                securityApiClient = new SecurityApiClient();
                // Login settings are fetched once and shared by every client created afterwards.
                if (_loginSettings == null)
                {
                    _loginSettings = LoginSettingsCache.GetLoginSettings(Configuration.Instance.ServerFQID.ServerId);
                }
                // If the cached settings have no product version, it is read from the management
                // server and written into the shared settings before the client is initialized.
                if (String.IsNullOrEmpty(_loginSettings.ServerProductInfo.ProductVersion))
                {
                    using (var vmoClient = EventServerVmoClientFactory.CreateVmoClient())
                    {
                        _loginSettings.ServerProductInfo.ProductVersion = vmoClient.ManagementServer.Version.ToString();
                    }
                }
                securityApiClient.Initialize(_loginSettings, false, user.Sid);
                _securityApiClients[user.Sid] = (DateTime.UtcNow, securityApiClient);
            }

            // Only the item's ObjectId is passed along with the action id; the FQID's server and
            // kind parts are not used here.
            if (securityApiClient.HasPermission(_namespace, itemId.ObjectId, actionId))
            {
                return AuthorizationType.Ok;
            }
            return AuthorizationType.NotAuthorized;
        }

        public AuthorizationType CheckAuthorization(Guid pluginDefinitionId, string actionId, IUser user)
        {
            FQID targetObject = GetItemFQID(pluginDefinitionId);
            return CheckAuthorization(targetObject, actionId, user);
        }

        /// <summary>
        /// Builds an FQID on this server whose ObjectId and Kind are both the plugin definition
        /// Guid, with no folder type.
        /// </summary>
        private static FQID GetItemFQID(Guid pluginDefinitionId)
        {
            return new FQID(Configuration.Instance.ServerFQID.ServerId, Configuration.Instance.ServerFQID.ServerId.Id, pluginDefinitionId, FolderType.No, pluginDefinitionId);
        }

        public void Dispose()
        {
            foreach (var client in _securityApiClients.Values)
            {
                client.Item2.Close();
            }
        }

        #endregion
    }
}
