using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace VideoOS.Platform.Login
{
    /// <summary>
    /// The logins of the process, one per server, looked up by server id, FQID or address.
    /// </summary>
    public static class LoginSettingsCache
    {
        private static readonly object _lock = new object();
        private static readonly List<LoginSettings> _loginSettings = new List<LoginSettings>();

        /// <summary>A copy of all logins.</summary>
        public static List<LoginSettings> LoginSettings
        {
            get
            {
                lock (_lock)
                {
                    return new List<LoginSettings>(_loginSettings);
                }
            }
        }

        /// <summary>Adds a login, replacing one for the same server.</summary>
        public static void AddLoginSettings(LoginSettings loginSettings)
        {
            if (loginSettings == null)
                throw new ArgumentNullException(nameof(loginSettings));
            lock (_lock)
            {
                if (loginSettings.Guid != Guid.Empty)
                {
                    _loginSettings.RemoveAll(l => l.Guid == loginSettings.Guid);
                }
                _loginSettings.Remove(loginSettings);
                _loginSettings.Add(loginSettings);
            }
        }

        public static void RemoveLoginSettings(LoginSettings loginSettings)
        {
            lock (_lock)
            {
                _loginSettings.Remove(loginSettings);
            }
        }

        public static void Clear()
        {
            lock (_lock)
            {
                _loginSettings.Clear();
            }
        }

        public static LoginSettings GetLoginSettings(Guid serverId)
        {
            lock (_lock)
            {
                return _loginSettings.FirstOrDefault(l => l.Guid == serverId);
            }
        }

        public static LoginSettings GetLoginSettings(ServerId serverId)
        {
            return serverId == null ? null : GetLoginSettings(serverId.Id);
        }

        public static LoginSettings GetLoginSettings(FQID fqid)
        {
            return fqid == null ? null : GetLoginSettings(fqid.ServerId);
        }

        /// <summary>The login to the server at the host (any port), or null.</summary>
        public static LoginSettings GetLoginSettings(string host)
        {
            lock (_lock)
            {
                return _loginSettings.FirstOrDefault(l => l.Uri != null
                                                          && string.Equals(l.Uri.Host, host, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>The login to the server at the host and port, or null.</summary>
        public static LoginSettings GetLoginSettings(string host, int port)
        {
            lock (_lock)
            {
                return _loginSettings.FirstOrDefault(l => l.Uri != null && l.Uri.Port == port
                                                          && string.Equals(l.Uri.Host, host, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>The credential of the login to a server, or null.</summary>
        public static NetworkCredential GetNetworkCredential(ServerId serverId)
        {
            LoginSettings loginSettings = GetLoginSettings(serverId);
            if (loginSettings == null)
                return null;
            return loginSettings.NetworkCredential ?? loginSettings.CredentialCache?.GetCredential(loginSettings.Uri, "Negotiate");
        }
    }
}
