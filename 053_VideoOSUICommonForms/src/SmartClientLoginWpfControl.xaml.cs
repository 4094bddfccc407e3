/*
 * A WPF login form offered to WinForms code through an ElementHost. Initialize must run first: it
 * stores the UIConnectionInfo, fills the authentication, server and user-name lists, copies the
 * saved values into the fields, and finally makes this control the ElementHost's child. Most
 * members read _uiConnectionInfo and SelectedAuthenticationInfo, so they depend on Initialize
 * having run and an authentication type being selected. The event handlers keep the fields
 * consistent with each other. A change of authentication type resets the user name and password,
 * picking or leaving a user name looks up a stored password, and the remember-password box
 * controls whether auto-login is available.
 */
using System.Linq;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using VideoOS.Common;
using VideoOS.UI.Common.Forms.Properties;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Interaction logic for SmartClientLoginWpfControl.xaml
    /// </summary>
    public partial class SmartClientLoginWpfControl : UserControl, ILoginControl
    {
        /// <summary>
        /// Null until Initialize, yet SelectedServerType, EnableControls and the event handlers all
        /// read it.
        /// </summary>
        UIConnectionInfo _uiConnectionInfo = null;
        /// <summary>
        /// Returned by Control; it receives this WPF control as its child only at the end of
        /// Initialize.
        /// </summary>
        private ElementHost _elementHost = new ElementHost();

        public SmartClientLoginWpfControl()
        {
            InitializeComponent();
        }

        #region ILoginControl Members

        public ServerType SelectedServerType
        {
            // Only the first server type in the collection is ever used.
            get { return _uiConnectionInfo.ServerTypeCollection[0]; }
        }

        public string ServerAddress
        {
            get { return cbServerName.Text; }
        }

        public AuthenticationInfo SelectedAuthenticationInfo
        {
            get
            {
                // The items are the AuthenticationInfo objects added in Initialize; null means no
                // item is selected.
                if (cbAuthentication.SelectedItem != null)
                    return (AuthenticationInfo)cbAuthentication.SelectedItem;
                return null;
            }
        }

        public string UserName
        {
            get { return cbUserName.Text; }
        }

        public string Password
        {
            get { return txtPassword.Password; }
        }
        public void SetUserNamePassword(string username, string password)
        {
            cbUserName.Text = username;
            txtPassword.Password = password;
        }

        public bool PersistPassword
        {
            // IsChecked is a nullable bool; the comparison with true treats the indeterminate
            // (null) state as false.
            get { return chkRememberPassword.IsChecked == true; }
        }

        public bool AutoLogin
        {
            get { return chkAutoLogin.IsChecked == true; }
        }

        public System.Windows.Forms.Control Control
        {
            get { return _elementHost; }
        }
        #endregion

        #region ILoginControl Members


        public void Initialize(System.Windows.Forms.Control parent, UIConnectionInfo uiConnectionInfo)
        {
            // Stored before anything else because SelectedServerType, used just below, reads this
            // field.
            _uiConnectionInfo = uiConnectionInfo;

            // Authentication type list
            foreach (var ai in SelectedServerType.AuthenticationTypes)
            {
                cbAuthentication.Items.Add(ai);
            }

            // Has to follow the loop, because the selection searches the items that were just
            // added.
            SelectAuthenticationType(uiConnectionInfo.AuthenticationType);

            // History is shown sorted, e.g. "srv2","srv1" appears as "srv1","srv2".
            foreach (string sa in _uiConnectionInfo.ServerAddressHistory.OrderBy(sa => sa))
            {
                cbServerName.Items.Add(sa);
            }

            // A null address becomes empty text rather than failing on ToString.
            string serverAddress = _uiConnectionInfo.ServerAddress == null ? "" : _uiConnectionInfo.ServerAddress.ToString(); ;
            cbServerName.Text = serverAddress;

            foreach (string u in _uiConnectionInfo.UserNameHistory.Keys)
            {
                cbUserName.Items.Add(u);
            }

            cbUserName.Text = _uiConnectionInfo.UserName;
            txtPassword.Password = _uiConnectionInfo.Password;
            txtPassword.IsEnabled = SelectedAuthenticationInfo.SupportPassword;

            // When the option is hidden it is also unchecked, so PersistPassword reports false.
            if (_uiConnectionInfo.ShowRememberPassword)
            {
                chkRememberPassword.IsChecked = _uiConnectionInfo.PersistPassword;
                chkRememberPassword.IsEnabled = SelectedAuthenticationInfo.SupportPassword;
            }
            else
            {
                chkRememberPassword.IsChecked = false;
                chkRememberPassword.IsEnabled = false;
                chkRememberPassword.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (_uiConnectionInfo.ShowAutoLogin)
            {
                chkAutoLogin.IsChecked = _uiConnectionInfo.AutoLogin;
            }
            else
            {
                chkAutoLogin.IsChecked = false;
                chkAutoLogin.IsEnabled = false;
                chkAutoLogin.Visibility = System.Windows.Visibility.Collapsed;
            }

            UpdateDomainNameInfo();

            // Set last, so the WinForms side only ever hosts a fully populated control; the height
            // is fixed at 165.
            _elementHost.Child = this;
            _elementHost.Height = 165;
        }

        private void UpdateDomainNameInfo()
        {
            string domainName = GetDomainNameFromUsrName(cbUserName.Text);
            string text = string.Format("{0}: {1}", VideoOS.UI.Common.Forms.Properties.Resources.DomainInfo, domainName);
            lblDomain.Text = text;
        }

        private string GetDomainNameFromUsrName(string userName)
        {
            string idomainName;
            int idx = userName.IndexOf("\\");
            if (idx > 0)
            {
                idomainName = userName.Substring(0, idx);
            }
            else
            {
                idomainName = TryGetDomainName();
            }

            return idomainName;
        }

        /// <summary>
        /// Any exception from Environment.UserDomainName gives null, which string.Format shows as
        /// empty text after the label.
        /// </summary>
        private string TryGetDomainName()
        {
            string domainName = null;
            try
            {
                domainName = System.Environment.UserDomainName;
            }
            catch
            {
                domainName = null;
            }
            return domainName;
        }

        /// <summary>
        /// Unknown is resolved to the server type's default first. If no item matches, the first
        /// item is chosen, so some item is always selected whenever the list is non-empty.
        /// </summary>
        private void SelectAuthenticationType(AuthenticationType authenticationType)
        {
            // initialize the DefaultAuthenticationType
            if (authenticationType == AuthenticationType.Unknown)
                authenticationType = SelectedServerType.DefaultAuthenticationType;

            for (int i = 0; i < cbAuthentication.Items.Count; i++)
            {
                AuthenticationInfo ai = (AuthenticationInfo)cbAuthentication.Items[i];
                if (ai.Type == authenticationType)
                {
                    cbAuthentication.SelectedIndex = i;
                    break;
                }
            }
            if (cbAuthentication.SelectedItem == null && cbAuthentication.Items.Count > 0)
                cbAuthentication.SelectedIndex = 0;
        }

        public void EnableControls()
        {
            cbServerName.IsEnabled = true;
            // Applies the stored authentication type again, replacing whatever the user picked;
            // the list is enabled only when there is more than one choice.
            SelectAuthenticationType(_uiConnectionInfo.AuthenticationType);
            cbAuthentication.IsEnabled = cbAuthentication.Items.Count > 1;
            cbUserName.IsEnabled = SelectedAuthenticationInfo.SupportUserName;
            txtPassword.IsEnabled = SelectedAuthenticationInfo.SupportPassword;
            chkRememberPassword.IsEnabled = SelectedAuthenticationInfo.SupportPassword;
            chkAutoLogin.IsEnabled = true;
        }

        public void DisableControls()
        {
            cbServerName.IsEnabled = false;
            cbAuthentication.IsEnabled = false;
            cbUserName.IsEnabled = false;
            txtPassword.IsEnabled = false;
            chkRememberPassword.IsEnabled = false;
            chkAutoLogin.IsEnabled = false;
        }

        public void SetFocus(DialogLoginControls controlToFocus)
        {
            switch (controlToFocus)
            {
                case DialogLoginControls.ServerAddress:
                    cbServerName.Focus();
                    break;
                case DialogLoginControls.UserName:
                    cbUserName.Focus();
                    break;
                case DialogLoginControls.Password:
                    txtPassword.Focus();
                    break;
            }
        }
        #endregion

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The editable ComboBox's inner text box exists only once its template has been
            // applied, hence the lookup in Loaded; after that every change to the typed user name
            // clears the password and refreshes the domain label.
            System.Windows.Controls.TextBox txtBox = cbUserName.Template.FindName("PART_EditableTextBox", cbUserName) as System.Windows.Controls.TextBox;
            if (txtBox != null)
            {
                txtBox.TextChanged += (object sender2, TextChangedEventArgs e2) =>
                                          {
                                              txtPassword.Clear();
                                              UpdateDomainNameInfo();
                                          };
            }
        }

        private void cbAuthentication_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Starts from the saved user name; Windows authentication then replaces it with the
            // current Windows identity and clears the password and the remember flag.
            cbUserName.Text = _uiConnectionInfo.UserName;
            cbUserName.IsEnabled = SelectedAuthenticationInfo.SupportUserName;
            if (SelectedAuthenticationInfo.Type == AuthenticationType.Windows)
            {
                cbUserName.Text = WindowsIdentity.GetCurrent().Name;
                txtPassword.Password = string.Empty;
                chkRememberPassword.IsChecked = false;
                chkAutoLogin.IsEnabled = true;
                chkAutoLogin.IsChecked = false;
            }
            else
            {
                // A non-empty stored password for this user and type is taken to mean it was
                // remembered, so the box is checked.
                txtPassword.Password = _uiConnectionInfo.TryFindPassword(cbUserName.Text, SelectedAuthenticationInfo.Type);
                if (txtPassword.Password != string.Empty)
                    chkRememberPassword.IsChecked = true;
                else
                    chkRememberPassword.IsChecked = false;
            }

            chkRememberPassword.IsEnabled = SelectedAuthenticationInfo.SupportPassword;
            // Called directly so the auto-login rule is applied again to the remember state that
            // was just set.
            chkRememberPassword_Checked(sender, e);

            txtPassword.IsEnabled = SelectedAuthenticationInfo.SupportPassword;
            lblDomain.Visibility = SelectedAuthenticationInfo.Type == AuthenticationType.External ? Visibility.Collapsed : Visibility.Visible;
            UpdateDomainNameInfo();
        }

        private void chkRememberPassword_Checked(object sender, RoutedEventArgs e)
        {
            // Under Windows authentication auto-login stays as it is; otherwise it requires a
            // remembered password and is unchecked whenever it is disabled.
            if (SelectedAuthenticationInfo.Type != AuthenticationType.Windows)
            {
                chkAutoLogin.IsEnabled = chkRememberPassword.IsChecked == true;
                if (!chkAutoLogin.IsEnabled)
                {
                    chkAutoLogin.IsChecked = false;
                }
            }
        }

        private void cbUserName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string password = _uiConnectionInfo.TryFindPassword(cbUserName.Text, SelectedAuthenticationInfo.Type);

            // If no password is found, only the checkbox is cleared and the password field keeps
            // its current text.
            if (password != string.Empty)
            {
                txtPassword.Password = password;
                chkRememberPassword.IsChecked = true;
            }
            else
                chkRememberPassword.IsChecked = false;

            UpdateDomainNameInfo();
        }

        private void cbUserName_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the box runs the same lookup, so typed names, not just picked ones, get
            // their stored password; the null event argument is never read.
            cbUserName_SelectionChanged(sender, null);
        }
    }
}
