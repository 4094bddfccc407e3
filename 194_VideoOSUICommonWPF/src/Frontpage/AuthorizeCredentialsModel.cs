/*
 * Holds the credential fields a bound view edits (authentication type, domain, user name, secure
 * password and an in-progress flag) and raises PropertyChanged when they change. Changing the user
 * name or the selected authentication type recomputes Domain through ServerLoginModelHelper.
 * Switching the type also rewrites the user name: it strips the domain for Windows and prefixes
 * one for Simple. The constructor fills the type list from DualAuthType and selects the first
 * entry, so SelectedAuthenticationInfo is set before any UserName change reads its Type.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using VideoOS.Common;
using VideoOS.Common.Login;
using VideoOS.Utilities.Security;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    public class AuthorizeCredentialsModel : INotifyPropertyChanged
    {
        private List<AuthenticationInfo> _authenticationTypes;
        private AuthenticationInfo _selectedAuthenticationInfo;

        private string _domain;
        private string _userName;
        private SecureString _password;
        private bool _autorizationInProgress;

        public event PropertyChangedEventHandler PropertyChanged;

        public AuthorizeCredentialsModel()
        {
            // First() throws if DualAuthType yields no types; the first entry becomes the default
            // selection.
            AuthenticationTypes = new DualAuthType(string.Empty).AuthenticationTypes.ToList();
            SelectedAuthenticationInfo = AuthenticationTypes.First();
        }
        
        public List<AuthenticationInfo> AuthenticationTypes
        {
            get => _authenticationTypes;
            set
            {
                _authenticationTypes = value;
                FirePropertyChanged(nameof(AuthenticationTypes));
            }
        }

        public AuthenticationInfo SelectedAuthenticationInfo
        {
            get => _selectedAuthenticationInfo;
            set
            {
                _selectedAuthenticationInfo = value;
                // Domain is recomputed here before UserName is rewritten below, and the UserName
                // setter recomputes it again if the name actually changes.
                Domain = ServerLoginModelHelper.GetDomainNameInfo(UserName, SelectedAuthenticationInfo.Type);
                if (value.Type == AuthenticationType.Windows)
                {
                    UserName = ServerLoginModelHelper.RemoveDomainFromUserName(UserName);
                }
                else if (value.Type == AuthenticationType.Simple)
                {
                    // For a name such as "bob", the result is the helper's domain for that name, a
                    // backslash, then "bob".
                    UserName = $"{ServerLoginModelHelper.GetDomainNameFromUsrName(UserName)}\\{UserName}";
                }
                // Raised under the name SelectedAuthenticationType rather than this property's own
                // name.
                FirePropertyChanged("SelectedAuthenticationType");
            }
        }

        public string Domain
        {
            get => _domain;
            set
            {
                _domain = value;
                FirePropertyChanged(nameof(Domain));
            }
        }

        public string UserName
        {
            get => _userName;
            set
            {
                // Equal values return early, so there is no notification and no Domain recompute.
                if (_userName != value)
                {
                    _userName = value;
                    Domain = ServerLoginModelHelper.GetDomainNameInfo(UserName, SelectedAuthenticationInfo.Type);
                    FirePropertyChanged(nameof(UserName));
                }
            }
        }

        public SecureString Password
        {
            get => _password;
            set
            {
                // SecureString is compared by reference, so any new instance notifies even if it
                // holds the same characters.
                if (_password != value)
                {
                    _password = value;
                    FirePropertyChanged(nameof(Password));
                }
            }
        }

        public bool AutorizationInProgress
        {
            get { return _autorizationInProgress; }
            set
            {
                if (_autorizationInProgress != value)
                {
                    _autorizationInProgress = value;
                    FirePropertyChanged(nameof(AutorizationInProgress));
                }
            }
        }

        private void FirePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
