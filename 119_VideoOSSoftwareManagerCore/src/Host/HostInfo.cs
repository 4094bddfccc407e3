using System;

namespace VideoOS.SoftwareManager.Core.Host
{
    /// <summary>
    /// Contains the hostname and credential for connecting a host.
    /// </summary>
    public class HostInfo : Credentials
    {
        #region Internal fields

        /// <summary>
        /// The host name is stored as given, with no validation.
        /// </summary>
        protected string _hostName;


        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="HostInfo"/> class for the current user.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        public HostInfo(string hostName) : base()
        {
            // Uses the process identity to connect, because the base constructor sets CurrentUser.
            _hostName = hostName;
        }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="HostInfo"/> class.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="user">The user.</param>
        /// <param name="password">The password.</param>
        /// <param name="domain">The domain.</param>
        public HostInfo(string hostName, String user, String password, String domain) : base(user, password, domain)
        {
            // A null user or domain is kept as it is; AccountName then formats the null user as an
            // empty string.
            _hostName = hostName;
        }
        #endregion
        #region Public properties

        /// <summary>
        /// Gets the name of the host.
        /// </summary>
        /// <value>The name of the host.</value>
        public virtual string HostName
        {
            get { return _hostName; }
        }
        #endregion
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            String localUser;
            if (_currentUser)
            {
                localUser = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            }
            else
            {
                localUser = _user;
                if ((!string.IsNullOrEmpty(_domain)))
                {
                    localUser = (_domain + ("\\" + _user));
                }
            }
            // Example: "Host Name=srv1, User=corp\bob". The password is never included.
            return "Host Name=" + _hostName + ", User=" + localUser;
        }
    }
}
