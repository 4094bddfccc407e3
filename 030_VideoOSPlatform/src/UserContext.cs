using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using VideoOS.Platform.Login;

namespace VideoOS.Platform
{
    /// <summary>
    /// One user's login with its own configuration, for processes where several users are logged on
    /// at once (see <see cref="EnvironmentManager.UsingUserContext"/>).
    /// </summary>
    public class UserContext
    {
        private readonly object _lock = new object();
        private readonly List<LoginSettings> _loginSettings = new List<LoginSettings>();
        private bool _privacyMaskLifted;

        public UserContext()
        {
            InstanceGuid = Guid.NewGuid();
        }

        /// <summary>Id of this context.</summary>
        public Guid InstanceGuid { get; }

        /// <summary>The configuration seen by this user.</summary>
        public Configuration Configuration { get; set; }

        /// <summary>The credentials of this user (empty until credentials are added).</summary>
        public CredentialCache CredentialCache { get; set; } = new CredentialCache();

        /// <summary>The logins of this user, one per server.</summary>
        public List<LoginSettings> LoginSettings
        {
            get { return _loginSettings; }
        }

        /// <summary>The log of this user (the SDK sets it from its log client factory).</summary>
        public VideoOS.Platform.Log.LogClient LogClient { get; set; }

        /// <summary>The kind of client this user logs on with.</summary>
        public string ClientType { get; set; }

        /// <summary>True while the user has lifted privacy masks.</summary>
        public bool PrivacyMaskLifted
        {
            get { return _privacyMaskLifted; }
            set
            {
                if (_privacyMaskLifted == value)
                    return;
                _privacyMaskLifted = value;
                PrivacyMaskLiftChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Raised when <see cref="PrivacyMaskLifted"/> changes.</summary>
        public event EventHandler PrivacyMaskLiftChanged;

        public void AddLoginSettings(LoginSettings loginSettings)
        {
            if (loginSettings == null)
                throw new ArgumentNullException(nameof(loginSettings));
            lock (_lock)
            {
                if (loginSettings.Guid != Guid.Empty)
                    _loginSettings.RemoveAll(l => l.Guid == loginSettings.Guid);
                _loginSettings.Remove(loginSettings);
                _loginSettings.Add(loginSettings);
            }
        }

        public void RemoveLoginSettings(LoginSettings loginSettings)
        {
            lock (_lock)
            {
                _loginSettings.Remove(loginSettings);
            }
        }

        /// <summary>The logins of this user that hold a token (the servers it is logged in to).</summary>
        public IEnumerable<LoginSettings> ValidLoginSettings()
        {
            lock (_lock)
            {
                return _loginSettings.Where(l => !string.IsNullOrEmpty(l.Token)).ToList();
            }
        }

        public LoginSettings GetLoginSettings(Guid serverId)
        {
            lock (_lock)
            {
                return _loginSettings.FirstOrDefault(l => l.Guid == serverId);
            }
        }

        /// <summary>The login to the server at the host and port (any port when 0), or null.</summary>
        public LoginSettings GetLoginSettings(string host, int port)
        {
            lock (_lock)
            {
                return _loginSettings.FirstOrDefault(l => l.Uri != null && (port == 0 || l.Uri.Port == port)
                                                          && string.Equals(l.Uri.Host, host, StringComparison.OrdinalIgnoreCase));
            }
        }

        public LoginSettings GetLoginSettings(ServerId serverId)
        {
            return serverId == null ? null : GetLoginSettings(serverId.Id);
        }

        public LoginSettings GetLoginSettings(FQID fqid)
        {
            return fqid == null ? null : GetLoginSettings(fqid.ServerId);
        }

        public void Clear()
        {
            lock (_lock)
            {
                _loginSettings.Clear();
            }
        }
    }
}
