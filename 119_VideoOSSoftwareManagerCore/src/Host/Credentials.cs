using System;
using System.Security.Principal;

namespace VideoOS.SoftwareManager.Core.Host
{
    /// <summary>
    /// Contains credential for a user.
    /// </summary>
    public class Credentials
    {
        #region Internal fields

        protected bool _currentUser;
        protected string _user;
        protected string _password;
        protected string _domain;

        #endregion
        #region Constructor

        /// <summary>
        /// With no arguments the credentials stand for the process identity; user, password and
        /// domain are left empty.
        /// </summary>
        public Credentials()
        {
            _user = "";
            _password = "";
            _domain = "";
            _currentUser = true;
        }

        /// <summary>
        /// Passing explicit credentials always sets CurrentUser to false, even when the values are
        /// empty.
        /// </summary>
        public Credentials(string user, string password, string domain)
        {
            _user = user;
            _password = password;
            _domain = domain;
            _currentUser = false;
        }
        #endregion
        #region Public properties

        /// <summary>
        /// Gets a value indicating whether [current user].
        /// </summary>
        /// <value><c>true</c> if [current user]; otherwise, <c>false</c>.</value>
        public virtual bool CurrentUser
        {
            get { return _currentUser; }
        }

        /// <summary>
        /// Gets the user.
        /// </summary>
        /// <value>The user.</value>
        public virtual string User
        {
            get { return _user; }
        }

        /// <summary>
        /// Gets the password.
        /// </summary>
        /// <value>The password.</value>
        public virtual string Password
        {
            get { return _password; }
        }

        /// <summary>
        /// Gets the domain.
        /// </summary>
        /// <value>The domain.</value>
        public virtual string Domain
        {
            get { return _domain; }
        }

        /// <summary>
        /// Gets the name of the account.
        /// </summary>
        /// <value>The name of the account.</value>
        public virtual string AccountName
        {
            get
            {
                // For the current user, the identity of the running process is read at call time.
                if (_currentUser)
                {
                    return WindowsIdentity.GetCurrent().Name;
                }
                else
                {
                    // With no domain the account is qualified with ".\", for example "bob" becomes
                    // ".\bob". With domain "corp" it becomes "corp\bob".
                    string accountName = String.Format(@".\{0}", _user);
                    if (!String.IsNullOrWhiteSpace(_domain))
                    {
                        accountName = String.Format(@"{0}\{1}", _domain, _user);
                    }
                    return accountName;
                }
            }
        }

        /// <summary>
        /// Gets the short name of the account.
        /// </summary>
        /// <value>The short name of the account.</value>
        public virtual string ShortAccountName
        {
            get
            {
                if (_currentUser)
                {
                    return WindowsIdentity.GetCurrent().Name;
                }
                else
                {
                    // Unlike AccountName, the bare user is returned when there is no domain, for
                    // example "bob".
                    string accountName = _user;
                    if (!String.IsNullOrWhiteSpace(_domain))
                    {
                        accountName = String.Format(@"{0}\{1}", _domain, _user);
                    }
                    return accountName;
                }
            }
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
                localUser = WindowsIdentity.GetCurrent().Name;
            }
            else
            {
                localUser = _user;
                // Unlike the account name properties, a whitespace-only domain is still prefixed
                // here.
                if ((!string.IsNullOrEmpty(_domain)))
                {
                    localUser = (_domain + ("\\" + _user));
                }
            }

            // The password is never included in this string.
            return "Credentials User=" + localUser;
        }

    }
}
