using System;
using System.Net;
using VideoOS.Platform.OAuth;

namespace VideoOS.Platform.Login
{
    /// <summary>
    /// What is known about the login to one server: its address, the credentials used, and the token
    /// the server gave.
    /// </summary>
    public class LoginSettings
    {
        private string _token;

        public LoginSettings(Uri uri, NetworkCredential networkCredential, Guid guid, string name, bool secureOnly)
            : this(uri, guid, name, secureOnly)
        {
            NetworkCredential = networkCredential;
        }

        public LoginSettings(Uri uri, CredentialCache credentialCache, Guid guid, string name, bool secureOnly)
            : this(uri, guid, name, secureOnly)
        {
            CredentialCache = credentialCache;
        }

        public LoginSettings(Uri uri, IDrarivelTokenCache identityTokenCache, Guid guid, string name, bool secureOnly)
            : this(uri, guid, name, secureOnly)
        {
            IdentityTokenCache = identityTokenCache;
        }

        public LoginSettings(Uri uri, CredentialCache credentialCache, IDrarivelTokenCache identityTokenCache, Guid guid, string name, bool secureOnly)
            : this(uri, guid, name, secureOnly)
        {
            CredentialCache = credentialCache;
            IdentityTokenCache = identityTokenCache;
        }

        public LoginSettings(Uri uri, CredentialCache credentialCache, Guid guid, string name, string serverType, bool secureOnly)
            : this(uri, credentialCache, guid, name, secureOnly)
        {
            ServerType = serverType;
        }

        public LoginSettings(Uri uri, CredentialCache credentialCache, IDrarivelTokenCache identityTokenCache, Guid guid, string name, string serverType, bool secureOnly)
            : this(uri, credentialCache, identityTokenCache, guid, name, secureOnly)
        {
            ServerType = serverType;
        }

        private LoginSettings(Uri uri, Guid guid, string name, bool secureOnly)
        {
            Uri = uri;
            Guid = guid;
            Name = name;
            SecureOnly = secureOnly;
            InstanceGuid = Guid.NewGuid();
        }

        /// <summary>Address of the server.</summary>
        public Uri Uri { get; set; }

        /// <summary>Address of the server as the corporate network sees it.</summary>
        public Uri UriCorporate { get; set; }

        /// <summary>Id of the server (its ServerId.Id); Guid.Empty until the server has told it.</summary>
        public Guid Guid { get; set; }

        /// <summary>Id of this login, new for each instance.</summary>
        public Guid InstanceGuid { get; set; }

        /// <summary>Name of the server.</summary>
        public string Name { get; set; }

        /// <summary>True when only secure connections may be used.</summary>
        public bool SecureOnly { get; set; }

        /// <summary>Server type, as in ServerId.ServerType.</summary>
        public string ServerType { get; set; }

        /// <summary>The web server type of the server.</summary>
        public string ServerWebType { get; set; }

        /// <summary>Product and version of the server.</summary>
        public LoginServerProductInfo ServerProductInfo { get; set; }

        public NetworkCredential NetworkCredential { get; set; }

        public CredentialCache CredentialCache { get; set; }

        /// <summary>The identity provider's token cache, for OAuth logins.</summary>
        public IDrarivelTokenCache IdentityTokenCache { get; set; }

        /// <summary>True for a basic (not Windows) user.</summary>
        public bool IsBasicUser { get; set; }

        /// <summary>True when the connection is authorised by an OAuth token.</summary>
        public bool IsOAuthConnection
        {
            get { return IdentityTokenCache != null; }
        }

        /// <summary>True when the user came from an external identity provider.</summary>
        public bool IsOAuthIdentity { get; set; }

        /// <summary>The user name logged on with.</summary>
        public string UserName
        {
            get { return NetworkCredential?.UserName; }
        }

        /// <summary>The user name logged on with, after its domain (domain\user) where it has one.</summary>
        public string FullyQualifiedUserName
        {
            get
            {
                if (string.IsNullOrEmpty(NetworkCredential?.Domain))
                    return UserName;
                return NetworkCredential.Domain + "\\" + NetworkCredential.UserName;
            }
        }

        /// <summary>
        /// What the server told about the logged-in user (account name, SID, group memberships),
        /// or null when it is not known.
        /// </summary>
        public VideoOS.Platform.Util.ImageServer.UserIdentification UserInformation { get; set; }

        /// <summary>
        /// The identity (SID) that the server knows the logged-in user by. Unless set explicitly it
        /// is the SID of <see cref="UserInformation"/>.
        /// </summary>
        public string UserIdentity
        {
            get { return _userIdentity ?? UserInformation?.Sid; }
            set { _userIdentity = value; }
        }

        private string _userIdentity;

        /// <summary>
        /// The groups and roles (by SID or id) the logged-in user is a member of, as the server told; empty when not known.
        /// </summary>
        public string[] GroupMemberShip
        {
            get { return UserInformation?.MemberOf ?? new string[0]; }
        }

        /// <summary>When the token expires (UTC).</summary>
        public DateTime TokenTimeToLive { get; set; }

        /// <summary>The token of the login; setting it raises <see cref="TokenChangedEvent"/> when it changes.</summary>
        public virtual string Token
        {
            get { return _token; }
            set
            {
                if (_token == value)
                    return;
                _token = value;
                TokenChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Raised when <see cref="Token"/> changes.</summary>
        public event EventHandler TokenChangedEvent;

        /// <summary>Raised when the token must be renewed.</summary>
        public event EventHandler RequestNewToken;

        /// <summary>Asks the owner of the login for a new token.</summary>
        public void FireRequestNewToken()
        {
            RequestNewToken?.Invoke(this, EventArgs.Empty);
        }
    }
}
