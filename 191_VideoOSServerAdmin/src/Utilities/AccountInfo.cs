namespace VideoOS.Server.Admin.Utilities {
    using System;
    using System.Security.Principal;
    using System.ServiceProcess;

    /// <summary>
    /// Contains details about a particular Windows account.
    /// </summary>
    public class AccountInfo
    {
        /// <summary>
        /// These three SIDs are built once and compared by value against the account's translated
        /// SID, so the service-account checks hold whatever name or language the account was given
        /// in.
        /// </summary>
        private static readonly SecurityIdentifier _networkServiceSid = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);
        private static readonly SecurityIdentifier _localServiceSid = new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null);
        private static readonly SecurityIdentifier _localSystemSid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
        private readonly SecurityIdentifier _securityIdentifier;
        private string _accountName;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountInfo"/> class.
        /// <example>
        /// <code>
        /// new AccountInfo("NetworkService", "", false)
        /// new AccountInfo("Domain\user", "p@ssw0rd", true)
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="accountName">The name of the account.</param>
        /// <param name="password">The password.</param>
        /// <param name="requirePassword">if set to <c>true</c>, it indicates that a password is required, otherwise, it's not.</param>
        /// <exception cref="ServerAdminException">Missing Password</exception>
        public AccountInfo(string accountName, string password, bool requirePassword)
        {
            // The setter strips a leading ".\" before anything else reads AccountName, so the
            // lookup below and Domain and UserName all see the bare name.
            AccountName = accountName;
            Password = password;

            // Translate throws if the name cannot be resolved to a SID, so an unknown account
            // fails here before any password check.
            var ntAccount = new NTAccount(AccountName);
            _securityIdentifier = (SecurityIdentifier)ntAccount.Translate(typeof(SecurityIdentifier));
            // Translating the SID back gives the account's name as Windows spells it locally,
            // which GetDatabaseAccount and GetLocalizedName return later.
            NTAccount localizedNTAccount = (NTAccount)_securityIdentifier.Translate(typeof(NTAccount));
            LocalizedName = localizedNTAccount.Value.ToString();

            // Built-in service accounts never need a password, so requirePassword only applies to
            // user accounts.
            if (!IsServiceAccount)
            {
                if (requirePassword && string.IsNullOrEmpty(Password))
                {
                    throw new ServerAdminException("Missing Password");
                }
            }
        }

        /// <summary>
        /// Gets the name of the account.
        /// </summary>
        /// <value>The name of the account.</value>
        public string AccountName
        {
            get
            {
                return _accountName;
            }

            private set
            {
                // For example ".\svcuser" is stored as "svcuser". A null or empty value is stored
                // unchanged.
                if (!string.IsNullOrEmpty(value) && value.StartsWith(@".\", StringComparison.OrdinalIgnoreCase))
                {
                    _accountName = value.Substring(2, value.Length - 2);
                }
                else
                {
                    _accountName = value;
                }
            }
        }

        /// <summary>
        /// Gets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password { get; private set; }

        /// <summary>
        /// Gets the domain part of Account Name string, if specified.
        /// Otherwise it is <see cref="string.Empty"/>
        /// </summary>
        /// <value>The domain.</value>
        public string Domain
        {
            get
            {
                var index = AccountName.IndexOf('\\');
                if (index > 0
                    && index != (AccountName.Length - 1))
                {
                    return AccountName.Substring(0, index);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the type of the service account.
        /// </summary>
        /// <value>The type of the service account.</value>
        public ServiceAccount ServiceAccountType
        {
            get
            {
                // The checks are exclusive because each compares against a different well-known
                // SID. Anything else, including a domain user, maps to User.
                if (IsLocalService)
                {
                    return ServiceAccount.LocalService;
                }

                if (IsLocalSystem)
                {
                    return ServiceAccount.LocalSystem;
                }

                if (IsNetworkService)
                {
                    return ServiceAccount.NetworkService;
                }

                return ServiceAccount.User;
            }
        }

        /// <summary>
        /// Gets the user name part of Account Name string.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName
        {
            get
            {
                // Returns empty when there is no usable backslash, so a bare name such as
                // "svcuser" gives an empty UserName even though AccountName is set.
                var index = AccountName.IndexOf('\\');
                if (index > 0
                    && index != (AccountName.Length - 1))
                {
                    return AccountName.Substring(index + 1);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the sid.
        /// </summary>
        /// <value>The sid.</value>
        public string Sid
        {
            get
            {
                // The lookup runs again on every read, so it can throw here if the account is
                // removed after construction.
                NTAccount ntaccount = new NTAccount(AccountName);
                SecurityIdentifier sidAccount = (SecurityIdentifier)ntaccount.Translate(typeof(SecurityIdentifier));
                return sidAccount.Value;
            }
        }

        #region Well-known Service accounts

        private static string _computerDomain = null;

        /// <summary>
        /// Gets a value indicating whether this instance is service account.
        /// </summary>
        /// <value><c>true</c> if this instance is service account; otherwise, <c>false</c>.</value>
        public bool IsServiceAccount
        {
            get
            {
                if (IsNetworkService || IsLocalService || IsLocalSystem)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is network service.
        /// </summary>
        /// <value><c>true</c> if this instance is network service; otherwise, <c>false</c>.</value>
        public bool IsNetworkService
        {
            get
            {
                if (_securityIdentifier == null)
                {
                    return false;
                }

                return _securityIdentifier.Equals(_networkServiceSid);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is local service.
        /// </summary>
        /// <value><c>true</c> if this instance is local service; otherwise, <c>false</c>.</value>
        public bool IsLocalService
        {
            get
            {
                if (_securityIdentifier == null)
                {
                    return false;
                }

                return _securityIdentifier.Equals(_localServiceSid);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is local system.
        /// </summary>
        /// <value><c>true</c> if this instance is local system; otherwise, <c>false</c>.</value>
        public bool IsLocalSystem
        {
            get
            {
                if (_securityIdentifier == null)
                {
                    return false;
                }

                return _securityIdentifier.Equals(_localSystemSid);
            }
        }

        /// <summary>
        /// Gets the computer's domain.
        /// </summary>
        /// <value>The computer's domain.</value>
        internal static string ComputerDomain
        {
            get
            {
                // Computed once per process and cached. The order of fallbacks is NetBIOS domain,
                // then the first label of the DNS domain, then the machine name.
                if (_computerDomain == null)
                {
                    string computerDomain = null;
                    string fullDnsDomain = NativeMethods.GetComputerNameEx(NativeMethods.COMPUTER_NAME_FORMAT.ComputerNameDnsDomain);
                    if (fullDnsDomain != null)
                    {
                        computerDomain = NativeMethods.GetNetBIOSDomainName(fullDnsDomain);

                        // fall back to first part of the DNS domain name.
                        if (computerDomain == null)
                        {
                            computerDomain = NativeMethods.DnsHostnameToComputerName(fullDnsDomain);
                        }
                    }

                    if (computerDomain == null)
                    {
                        computerDomain = Environment.MachineName;
                    }

                    _computerDomain = computerDomain;
                }

                return _computerDomain;
            }
        }

        /// <summary>
        /// Gets or sets the name of the localized.
        /// </summary>
        /// <value>The name of the localized.</value>
        private string LocalizedName { get; set; }

        /// <summary>
        /// Gets the name of the network service remote credentials.
        /// </summary>
        /// <returns></returns>
        internal static string GetNetworkServiceRemoteCredentials()
        {
            // This builds the machine account form, for example "CORP\HOST01$", under which
            // NetworkService appears to remote servers.
            return ComputerDomain + @"\" + Environment.MachineName + @"$";
        }

        internal static bool IsLegalAccountName(string accountName)
        {
            // strip off the domain if there is one
            int index = accountName.IndexOf('\\');
            if (index > 0
                    && index != (accountName.Length - 1))
            {
                accountName = accountName.Substring(index + 1);
            }

            // Names of 256 characters or more are rejected.
            return !string.IsNullOrEmpty(accountName)
                && accountName.Length < 256; // max size of user name is 256
        }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns><c>true</c> if this instance is valid; otherwise, <c>false</c>.</returns>
        internal bool IsValid()
        {
            return !string.IsNullOrEmpty(AccountName) && IsLegalAccountName(AccountName);
        }

        internal string GetDatabaseAccount(bool isDualServer)
        {
            // When the database is on another machine, a NetworkService process reaches it as the
            // machine account, so that name is returned instead of the local one.
            if (IsNetworkService && isDualServer)
            {
                return ComputerDomain + @"\" + Environment.MachineName + @"$";
            }

            return LocalizedName;
        }

        internal string GetLocalizedName()
        {
            return LocalizedName;
        }

        #endregion
    }
}
