using System;
using System.Net;
using System.Security.Principal;
using System.Threading;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Interfaces.Communication;
using VideoOS.Common.Interfaces.ServerValidation;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// A login's connection to a management server (the admin client's login and its licence
    /// overview build it). The server tells whether it takes a secure connection, and the address
    /// is given that scheme. A NetworkCredential gives the user name, domain (also from
    /// "domain\user") and password, kept protected as VideoOS.Common.Login.ConnectionInfo keeps it;
    /// the default credentials are the current Windows user's.
    /// </summary>
    public class ConnectionInfo : VideoOS.Common.Interfaces.IConnectionInfo
    {
        public ConnectionInfo(Guid serverTypeId, Uri serverAddress, ConnectionAuthenticationType authenticationType, ICredentials credentials,
            IServerConnectionInfo serverConnectionInfo, IUriHandler uriHandler)
            : this(serverTypeId, serverAddress, authenticationType, null, credentials, serverConnectionInfo, uriHandler, CancellationToken.None)
        {
        }

        public ConnectionInfo(Guid serverTypeId, Uri serverAddress, ConnectionAuthenticationType authenticationType, string loginProviderId, ICredentials credentials,
            IServerConnectionInfo serverConnectionInfo, IUriHandler uriHandler, CancellationToken cancellationToken)
        {
            if (serverAddress == null)
                throw new ArgumentNullException(nameof(serverAddress));
            ServerTypeId = serverTypeId;
            AuthenticationType = authenticationType;
            LoginProviderId = loginProviderId;
            UseSecureConnection = serverConnectionInfo.IsSecureConnection(serverAddress, cancellationToken);
            ServerAddress = uriHandler.ForceModifyUri(serverAddress, UseSecureConnection);
            Credentials = credentials;
            SupportedScopes = new string[0];

            string userName = string.Empty;
            string domainName = string.Empty;
            string password = string.Empty;
            if (credentials == CredentialCache.DefaultCredentials)
            {
                // Nothing was asked for: the current Windows user logs in.
                UserIdentity = WindowsIdentity.GetCurrent();
                userName = UserIdentity.Name;
            }
            else if (credentials is NetworkCredential networkCredential)
            {
                userName = networkCredential.UserName ?? string.Empty;
                domainName = networkCredential.Domain ?? string.Empty;
                password = networkCredential.Password;
            }
            int separator = userName.IndexOf('\\');
            if (separator >= 0)
            {
                domainName = userName.Substring(0, separator);
                userName = userName.Substring(separator + 1);
            }
            UserName = userName;
            DomainName = domainName;
            EncryptedPassword = string.IsNullOrEmpty(password) ? string.Empty : DataProtection.Protect(password);
        }

        public ConnectionAuthenticationType AuthenticationType { get; }

        public string AuthorizationId { get; set; }

        public string ClientDisplayVersion { get; set; }

        public ICredentials Credentials { get; }

        public string DomainName { get; }

        public string EncryptedPassword { get; }

        public string LoginProviderId { get; }

        public string Password
        {
            get { return string.IsNullOrEmpty(EncryptedPassword) ? string.Empty : DataProtection.Unprotect(EncryptedPassword); }
        }

        public Uri ServerAddress { get; }

        public string ServerDisplayVersion { get; set; }

        public Guid ServerTypeId { get; }

        /// <summary>
        /// "domain\user", or the user name alone without a domain.
        /// </summary>
        public string UserDomainName
        {
            get { return string.IsNullOrEmpty(DomainName) ? UserName : DomainName + "\\" + UserName; }
        }

        public IIdentity UserIdentity { get; }

        public string UserName { get; }

        public bool UseSecureConnection { get; }

        public string[] SupportedScopes { get; }

        public string ExternalProvider { get; }
    }
}
