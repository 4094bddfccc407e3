/*
 * Holds the server identity and login credentials for one connection, and builds a CredentialCache
 * keyed by the server address according to the authentication type. Both constructors set
 * ServerTypeId and ServerAddress before calling SetAuthentication, because the cache entries use
 * ServerAddress as their URI prefix. The password is kept only in protected form through
 * DataProtection and is unprotected on every read. Protection failures either yield an empty
 * string or leave the stored value unchanged. IsCanceled is a flag that another thread can set.
 */
using System;
using System.Net;
using System.Security;
using System.Security.Principal;

namespace VideoOS.Common.Login
{
    public class ConnectionInfo : IConnectionInfo, IOnlineConnectionInfo
    {
        // ReSharper disable once InconsistentNaming
        private string _domainName;

        /// <summary>
        /// Volatile so a cancellation written on one thread is seen by readers on another without a
        /// lock.
        /// </summary>
        private volatile bool _isCancelled;

        // ReSharper disable once InconsistentNaming
        private string _userName;

        /// <summary>
        /// If credentials is not a NetworkCredential, including null, nothing is set and
        /// AuthenticationType keeps its default value.
        /// </summary>
        public ConnectionInfo(Guid serverTypeId, Uri serverAddress, AuthenticationType authenticationType, ICredentials credentials)
        {
            ServerTypeId = serverTypeId;
            ServerAddress = serverAddress;
            SetAuthentication(authenticationType, credentials);
        }

        public ConnectionInfo(UIConnectionInfo uiConnectionInfo)
        {
            ServerTypeId = uiConnectionInfo.ServerTypeId;
            ServerAddress = uiConnectionInfo.ServerAddress;
            SetAuthentication(uiConnectionInfo.AuthenticationType, uiConnectionInfo.UserName, uiConnectionInfo.Password, "");
            LoginProviderId = uiConnectionInfo.LoginProviderId;
        }

        public Guid ServerTypeId { get; internal set; }

        public string ServerTypeName { get; set; }

        public Uri ServerAddress { get; internal set; }

        public AuthenticationType AuthenticationType { get; private set; }

        public string LoginProviderId { get; }

        public string DomainName
        {
            get { return _domainName; }
        }

        public string UserName
        {
            get { return _userName; }
        }

        public string EncryptedPassword { get; private set; }

        public string Password
        {
            get
            {
                if (string.IsNullOrEmpty(EncryptedPassword))
                    return string.Empty;
                try
                {
                    // A failed Unprotect returns an empty string instead of throwing, so callers
                    // cannot tell bad protected data from no password.
                    return DataProtection.Unprotect(EncryptedPassword);
                }
                catch
                {
                    return string.Empty;
                }
            }
            internal set
            {
                try
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        // If Protect throws, the exception is swallowed and the previous
                        // EncryptedPassword stays in place.
                        EncryptedPassword = DataProtection.Protect(value);
                    }
                    else
                    {
                        EncryptedPassword = string.Empty;
                    }
                }
                catch
                {
                }
            }
        }

        public CredentialCache Credentials { get; private set; }

        private void SetWindowsAuthentication()
        {
            // The user name becomes the current process identity and the stored password is
            // cleared, since Negotiate then uses DefaultNetworkCredentials.
            _userName = WindowsIdentity.GetCurrent().Name;
            EncryptedPassword = string.Empty;
            if (Credentials == null)
                Credentials = new CredentialCache();
            // An existing Negotiate entry for this address is removed first, because
            // CredentialCache.Add throws on a duplicate prefix and scheme.
            if (Credentials.GetCredential(ServerAddress, "Negotiate") != null)
                Credentials.Remove(ServerAddress, "Negotiate");
            Credentials.Add(ServerAddress, "Negotiate", CredentialCache.DefaultNetworkCredentials);
        }

        private void SetAuthentication(AuthenticationType authenticationType, ICredentials credentials)
        {
            var networkCredential = credentials as NetworkCredential;
            if (networkCredential == null)
                return;
            SetAuthentication(authenticationType, networkCredential.UserName, networkCredential.Password, networkCredential.Domain);
        }

        private void SetAuthentication(AuthenticationType authenticationType, string userName, string password, string domain)
        {
            _userName = userName;
            // Assigned through the property so it is stored protected; the Windows and Simple
            // cases read it back through the getter.
            Password = password;

            switch (authenticationType)
            {
                // Did not want to ask for username and password so we use the current credentials
                case AuthenticationType.WindowsDefault:
                    SetWindowsAuthentication();
                    break;

                case AuthenticationType.Windows:
                    _domainName = domain;
                    // If domain is included in username we extract it and set userName to just the name without the domain part
                    if (userName.Contains(@"\"))
                        SplitDomainAndUserName(userName, out _domainName, out _userName);
                    Credentials = new CredentialCache();
                    Credentials.Add(ServerAddress, "Negotiate", new NetworkCredential(_userName, Password, _domainName));
                    break;

                case AuthenticationType.Simple:
                    Credentials = new CredentialCache();
                    // Simple authentication uses the Basic scheme with a fixed domain value and
                    // replaces any earlier cache.
                    Credentials.Add(ServerAddress, "Basic", new NetworkCredential(_userName, Password, "[BASIC]"));
                    break;

                // External builds no cache, so Credentials keeps whatever value it had before,
                // which is null on a new instance.
                case AuthenticationType.External:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(authenticationType));
            }

            // Set only after the switch succeeds, so an unknown type throws with user name and
            // password already changed but AuthenticationType untouched.
            AuthenticationType = authenticationType;
        }

        internal static void SplitDomainAndUserName(string combinedUserName, out string domainName, out string userName)
        {
            // For example, "CORP\alice" splits into two parts, giving domain CORP and user alice.
            // "alice" gives one part and an empty domain. "a\b\c" gives three parts and throws.
            var splitted1 = combinedUserName.Split(new[] { '\\' });
            if (splitted1.Length == 1)
            {
                userName = splitted1[0];
                domainName = string.Empty;
                return;
            }
            if (splitted1.Length == 2)
            {
                domainName = splitted1[0];
                userName = splitted1[1];
                return;
            }
            throw new UIConnectionInfoException(Resources.LoginInvalidUsername);
        }

        public bool IsCanceled
        {
            get { return _isCancelled; }
            set { _isCancelled = value; }
        }
    }
}
