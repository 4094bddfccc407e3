using System.Net;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Utility class for handling credentials.
    /// </summary>
    internal class CredentialRetriever
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CredentialRetriever"/> class.
        /// </summary>
        /// <param name="networkCredential">The network credential.</param>
        public CredentialRetriever(ICredentials networkCredential)
        {
            if (networkCredential != null)
            {
                NetworkCredential nc = networkCredential.GetCredential(null, null);
                UserName = GetUserDomainNameOrEmpty(nc);
                Password = nc.Password;
                // ConnectAsUser becomes true only when both the combined user name and the
                // password are non-empty. A null argument leaves all three properties at their
                // defaults.
                if (!string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password))
                {
                    ConnectAsUser = true;
                }
            }
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Returns a Boolean value that indicates whether there is a user name and password set
        /// </summary>
        /// <value><c>true</c>if there is a user name and password set; otherwise, <c>false</c>.</value>
        public bool ConnectAsUser { get; }

        /// <summary>
        /// Gets the user name.
        /// </summary>
        /// <value>The user name.</value>
        public string UserName { get; }

        /// <summary>
        /// Gets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password { get; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Gets the user domain name or empty.
        /// </summary>
        /// <param name="networkCredential">The network credential.</param>
        public static string GetUserDomainNameOrEmpty(NetworkCredential networkCredential)
        {
            if (networkCredential == null)
            {
                return string.Empty;
            }

            // Example: Domain CORP and UserName admin give CORP\admin. Without a domain, the bare
            // UserName is returned, which may itself be null or empty.
            if (!string.IsNullOrEmpty(networkCredential.Domain) && !string.IsNullOrEmpty(networkCredential.UserName))
            {
                return $"{networkCredential.Domain}\\{networkCredential.UserName}";
            }

            return networkCredential.UserName;
        }
        #endregion Methods
    }
}
