/*
 * Provides the login panel of a WinForms dialog: Initialize fills the authentication choices and
 * the server and user histories from a UIConnectionInfo, and the internal getters read the entered
 * values back. Changing the user name or authentication type looks up a stored password through
 * TryFindPassword and keeps the remember-password and auto-login boxes consistent with it. Editing
 * the server address starts a background lookup of external identity providers over HTTPS and/or
 * HTTP. The result comes back to the UI thread through BeginInvoke, and a version counter drops
 * stale answers before a fourth authentication entry is added or removed. The event handlers
 * dereference _uiConnectionInfo, so they rely on Initialize having set it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Security;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Platform.SDK.UI.Properties;

namespace VideoOS.Platform.SDK.UI.LoginDialog
{
    // The SDK UI's own texts; the SDK's namespace VideoOS.Platform.SDK.Resources would hide them.
    using Resources = VideoOS.Platform.SDK.UI.Properties.Resources;

    internal partial class LoginControl : UserControl
    {
        /// <summary>
        /// Set once by Initialize; the handlers read the stored user name, password and
        /// authentication type from it.
        /// </summary>
        private UIConnectionInfo _uiConnectionInfo;
        private readonly IdpExternalProviderUtility _idpExternalProviderUtility = new IdpExternalProviderUtility();
        /// <summary>
        /// Incremented each time a provider lookup starts. A finished lookup is applied only if no
        /// newer one started since: typing "a" starts lookup 1, typing "ab" starts lookup 2, and a
        /// late answer for 1 is then ignored.
        /// </summary>
        private int _externalProviderLookupVersion;

        internal LoginControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when nothing is selected. Every item is an AuthenticationInfo added by Initialize
        /// or UpdateExternalProvider, so the cast holds.
        /// </summary>
        internal AuthenticationInfo SelectedAuthenticationInfo
        {
            get
            {
                if (cbAuthentication.SelectedItem != null)
                    return (AuthenticationInfo)cbAuthentication.SelectedItem;
                return null;
            }
        }

        internal string ServerAddress
        {
            get { return cbServerName.Text; }
        }
        internal string UserName
        {
            get { return cbUserName.Text; }
        }
        internal SecureString Password
        {
            get
            {
                // Builds a new SecureString from the box's plain text on every read.
                return VideoOS.Platform.Login.Util.ToSecureString(txtPassword.Text);
            }
        }

        /// <summary>
        /// Kept out of designer serialization. UpdateDropdown sets it to the first provider found,
        /// or to null when none is found.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal IdpExternalProviderInfo IdpExternalProviderInfo { get; set; }

        internal event EventHandler ChangePasswordClicked;

        internal void SetUserNamePassword(string username, SecureString password)
        {
            cbUserName.Text = username;
            // NetworkCredential turns the SecureString back into the plain string that a TextBox
            // needs.
            txtPassword.Text = new NetworkCredential(string.Empty, password).Password;
        }

        internal bool SecureOnly
        {
            get { return chkSecureOnly.Checked; }
        }
        internal bool PersistPassword
        {
            get { return chkRememberPassword.Checked; }
        }
        internal bool AutoLogin
        {
            get { return chkAutoLogin.Checked; }
        }

        /// <summary>
        /// Suspends any displaying of dialog controls until all initialization has been set, to avoid flickering controls.
        /// </summary>
        internal void Initialize(Control parent, UIConnectionInfo uiConnectionInfo)
        {
            _uiConnectionInfo = uiConnectionInfo;
            // The three built-in entries take indexes 0 to 2; UpdateExternalProvider relies on
            // that count to tell whether the fourth, external-provider entry exists.
            cbAuthentication.Items.Clear();
            cbAuthentication.Items.Add(new AuthenticationWindowsDefault(Resources.UserLabelWindows, Resources.PasswordLabelWindows));
            cbAuthentication.Items.Add(new AuthenticationWindows(Resources.UserLabelWindows, Resources.PasswordLabelWindows));
            cbAuthentication.Items.Add(new AuthenticationSimple(Resources.UserLabelSimple, Resources.PasswordLabelSimple));
            foreach (string serversInList in _uiConnectionInfo.ServerAddressHistory)
            {
                cbServerName.Items.Add(serversInList);
            }

            string serverAddressString = (_uiConnectionInfo.ServerAddress == null) ? "" : _uiConnectionInfo.ServerAddress.ToString();
            AddAndSetDefaultComboItem(cbServerName, serverAddressString);

            // The first selection changes the index from -1, so OnAuthenticationChanged runs here
            // and loads the user name, password and labels for that type.
            SelectAuthenticationType(_uiConnectionInfo.AuthenticationType);
            // This is true here because the three built-in entries are present.
            cbAuthentication.Enabled = cbAuthentication.Items.Count > 1;

            SelectAuthenticationType(uiConnectionInfo.AuthenticationType);

            foreach (string userNameInList in _uiConnectionInfo.UserNameHistory.Keys)
            {
                cbUserName.Items.Add(userNameInList);
            }

            // Selecting the user name raises OnUserNameSelectedIndexChanged, which may set the
            // password and remember-password. The next lines then overwrite the password with the
            // stored one.
            AddAndSetDefaultComboItem(cbUserName, _uiConnectionInfo.UserName);

            // Not null here, because SelectAuthenticationType falls back to index 0 whenever items
            // exist.
            lblUserName.Enabled = cbUserName.Enabled = SelectedAuthenticationInfo.SupportUserName;
            txtPassword.Text = new NetworkCredential(string.Empty, _uiConnectionInfo.Password).Password;

            lblPassword.Enabled = txtPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;

            // Moving and hiding the check boxes is batched, so layout runs once at ResumeLayout.
            SuspendLayout();
            chkSecureOnly.Checked = _uiConnectionInfo.SecureOnly;

            // Hide login controls as configured
            if (_uiConnectionInfo.ShowRememberPassword)
            {
                chkRememberPassword.Checked = _uiConnectionInfo.PersistPassword;
                chkRememberPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;
            }
            else
            {
                chkRememberPassword.Checked = false;
                chkRememberPassword.Enabled = false;
                chkRememberPassword.Visible = false;
                // Height is reduced before the auto-login box moves, otherwise the difference
                // would be zero. With remember-password at Top 100 and auto-login at Top 125, the
                // control loses 25 pixels and auto-login takes the freed row at 100.
                Height -= chkAutoLogin.Top - chkRememberPassword.Top; // move up and shrink
                chkAutoLogin.Top = chkRememberPassword.Top;
            }
            if (_uiConnectionInfo.ShowAutoLogin)
            {
                chkAutoLogin.Checked = _uiConnectionInfo.AutoLogin;
            }
            else
            {
                chkAutoLogin.Checked = false;
                chkAutoLogin.Enabled = false;
                chkAutoLogin.Visible = false;
                // Height minus (Height minus Top) leaves Top, so the control ends just above the
                // auto-login row. With Height 180 and auto-login Top 150, Height becomes 150. If
                // remember-password was hidden, the moved Top is used.
                Height -= Height - chkAutoLogin.Top;// shrink
            }
            ResumeLayout();
        }

        /// <summary>
        /// Keeps at most one external-provider entry, always at index 3. A non-empty name adds it
        /// only when it is missing, so a different name leaves an existing entry unchanged.
        /// </summary>
        internal void UpdateExternalProvider(string externalProviderName)
        {
            if (!string.IsNullOrEmpty(externalProviderName))
            {
                if (cbAuthentication.Items.Count == 3) //no custom provider yet
                {
                    cbAuthentication.Items.Add(new AuthenticationExternalProvider(Resources.UserLabelSimple,Resources.PasswordLabelSimple, externalProviderName));
                }
            }
            else //Delete Custom item
            {
                if (cbAuthentication.Items.Count == 4)
                {
                    // The selection moves to index 0 before the removal, so it never points at a
                    // removed item; this change raises OnAuthenticationChanged.
                    if (cbAuthentication.SelectedIndex == 3)
                        cbAuthentication.SelectedIndex = 0;
                    cbAuthentication.Items.RemoveAt(3);
                }
            }
        }

        /// <summary>
        /// Add new item to combobox, update index so the item appears in the control
        /// </summary>
        private static void AddAndSetDefaultComboItem(ComboBox cbBox, string item)
        {
            // Both lists are Sorted, so the added item's position is not its insertion order;
            // FindString, a case-insensitive prefix search, locates it afterwards.
            if (!cbBox.Items.Contains(item))
                cbBox.Items.Add(item);
            int index = cbBox.FindString(item);
            cbBox.SelectedIndex = index;
        }

        /// <summary>
        /// Setting autologin to false is forced if a dialog after the login dialog presents an input control
        /// (Example: cameratreedialog if enabled by offline operation)
        /// </summary>
        internal void SetAutoOff()
        {
            chkAutoLogin.Checked = false;
        }

        /// <summary>
        /// Re-selects the type stored in _uiConnectionInfo instead of keeping the current choice.
        /// If that changes the index, OnAuthenticationChanged reloads the user name and password.
        /// The other states are then derived from the selected type.
        /// </summary>
        internal void EnableControls()
        {
            lblServerName.Enabled = cbServerName.Enabled = true;
            lblAuthentication.Enabled = true;
            SelectAuthenticationType(_uiConnectionInfo.AuthenticationType);
            cbAuthentication.Enabled = cbAuthentication.Items.Count > 1; 
            lblUserName.Enabled = cbUserName.Enabled = SelectedAuthenticationInfo.SupportUserName;
            lblPassword.Enabled = txtPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;
            chkRememberPassword.Enabled = SelectedAuthenticationInfo.SupportPassword; //Handles whether to show always
            chkAutoLogin.Enabled = true; //! Always
        }

        /// <summary>
        /// Counterpart of EnableControls: disables every input with its label and collapses text
        /// selections, so no highlight stays on greyed-out fields.
        /// </summary>
        internal void DisableControls()
        {
            lblServerName.Enabled = cbServerName.Enabled = false;
            cbServerName.SelectionLength = 0; //deselect

            lblAuthentication.Enabled = cbAuthentication.Enabled = false;

            lblUserName.Enabled = cbUserName.Enabled = false;
            cbUserName.SelectionLength = 0; //deselect
            lblPassword.Enabled = txtPassword.Enabled = false;
            txtPassword.SelectionLength = 0; //deselect

            chkRememberPassword.Enabled = false; 
            chkAutoLogin.Enabled = false; 
        }

        /// <summary>
        /// Any other value leaves the focus where it is.
        /// </summary>
        internal void SetFocus(DialogLoginControls controlToFocus)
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
                default:
                    break;
            }

        }

        private void SelectAuthenticationType(
            AuthenticationType authenticationType)
        {
            // Unknown is treated as Windows, so Windows authentication is selected.
            if (authenticationType == AuthenticationType.Unknown)
            {
                authenticationType = AuthenticationType.Windows; // default
            }

            for (int i = 0; i < cbAuthentication.Items.Count; i++)
            {
                var authInfo = (AuthenticationInfo)cbAuthentication.Items[i];
                if (authInfo.Type == authenticationType)
                {
                    cbAuthentication.SelectedIndex = i;
                    break;
                }
            }
            // The first matching entry wins. If none matches, for example ExternalProvider before
            // the fourth entry exists, index 0 is chosen, but only when nothing was selected
            // before; an existing selection is kept.
            if (cbAuthentication.SelectedItem == null && cbAuthentication.Items.Count > 0)
            {
                cbAuthentication.SelectedIndex = 0;
            }
        }

        private void OnAuthenticationChanged(object sender, EventArgs e)
        {
            // Each change of type starts from the stored user name. WindowsDefault then replaces
            // it with the current Windows account and clears the password.
            cbUserName.Text = _uiConnectionInfo.UserName;

            lblUserName.Enabled = cbUserName.Enabled = SelectedAuthenticationInfo.SupportUserName;
            lblUserName.Text = SelectedAuthenticationInfo.UserLabel;
            if (SelectedAuthenticationInfo.Type == AuthenticationType.WindowsDefault)
            {
                cbUserName.Text = WindowsIdentity.GetCurrent().Name;
                txtPassword.Text = string.Empty;
                chkRememberPassword.Checked = false;
                chkAutoLogin.Enabled = true;
                chkAutoLogin.Checked = false;
            }
            else
            {
                // A non-null result only gates the copy; the text shown is
                // _uiConnectionInfo.Password. Remember-password is checked exactly when that text
                // is non-empty.
                if (_uiConnectionInfo.TryFindPassword(cbUserName.Text, SelectedAuthenticationInfo.Type) != null)
                {
                    txtPassword.Text = new NetworkCredential(string.Empty, _uiConnectionInfo.Password).Password;
                }
                else
                {
                    txtPassword.Text = string.Empty;
                }
                if (txtPassword.Text != string.Empty)
                {
                    chkRememberPassword.Checked = true;
                }
                else
                {
                    chkRememberPassword.Checked = false;
                }
            }

            chkRememberPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;
            // Called directly because setting Checked to its current value raises no
            // CheckedChanged, and auto-login must still be recomputed for the new type.
            OnRememberPasswordCheckedChanged(sender, e);
            lblPassword.Enabled = txtPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;
            lblPassword.Text = SelectedAuthenticationInfo.PasswordLabel;

            // The change-password link depends on the authentication type as well as on the server
            // text, so it is refreshed here too.
            UpdateChangePasswordEnabledState();
        }

        private void OnUserNameTextUpdate(object sender, EventArgs e)
        {
            // Every typed edit of the user name clears the password, so a typed name never keeps
            // the previous user's password.
            txtPassword.Clear();
        }

        private void OnUserNameLeave(object sender, EventArgs e)
        {
            // Typing raises no SelectedIndexChanged, so leaving the box runs the stored-password
            // lookup for the typed name.
            OnUserNameSelectedIndexChanged(sender, e);
        }

        private void OnUserNameSelectedIndexChanged(object sender, EventArgs e)
        {
            string password = string.Empty;
            // A non-empty stored password checks remember-password. That raises
            // OnRememberPasswordCheckedChanged and enables auto-login for non-WindowsDefault
            // types.
            if (_uiConnectionInfo.TryFindPassword(cbUserName.Text, SelectedAuthenticationInfo.Type) != null)
            {
                password = new NetworkCredential(string.Empty, _uiConnectionInfo.Password).Password;
            }
            if (password != string.Empty)
            {
                txtPassword.Text = password;
                chkRememberPassword.Checked = true;
            }
            else
            {
                chkRememberPassword.Checked = false;
                txtPassword.Clear();
            }
        }

        private void OnRememberPasswordCheckedChanged(object sender, EventArgs e)
        {
            // Under WindowsDefault, auto-login keeps the state OnAuthenticationChanged gave it.
            // For other types auto-login is usable only while remember-password is checked, and is
            // cleared otherwise.
            if (SelectedAuthenticationInfo.Type != AuthenticationType.WindowsDefault)
            {
                chkAutoLogin.Enabled = chkRememberPassword.Checked;
                if (!chkAutoLogin.Enabled)
                {
                    chkAutoLogin.Checked = false;
                }
            }
        }
        private void OnLinkLabelChangePasswordClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The click is re-raised as ChangePasswordClicked with the link label as sender.
            ChangePasswordClicked?.Invoke(sender, EventArgs.Empty);
        }

        private void cbServerName_TextUpdate(object sender, EventArgs e)
        {
            // TextUpdate fires on each typed change, so each keystroke starts a new provider
            // lookup; the version counter discards all but the latest.
            UpdateChangePasswordEnabledState();
            UpdateExternalProviderSelection();
        }

        private void cbServerName_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateExternalProviderSelection();
        }

        private void UpdateChangePasswordEnabledState()
        {
            // Enabled only for Simple authentication with a non-empty server address.
            linkLabelChangePassword.Enabled = SelectedAuthenticationInfo.Type == AuthenticationType.Simple && !string.IsNullOrEmpty(cbServerName.Text);
        }

        /// <summary>
        /// Checks for external provider availability and updates external provider authentication type selection.
        /// </summary>
        private void UpdateExternalProviderSelection()
        {
            var lookupVersion = ++_externalProviderLookupVersion;
            // The callback can run on a thread-pool thread. BeginInvoke posts the version check to
            // the UI thread, the same thread that increments the counter, so both sides read it
            // without a race.
            UpdateExternalProviderName(cbServerName.Text, (s, idpInfos) =>
                BeginInvoke(new Action(() =>
                {
                    if (lookupVersion == _externalProviderLookupVersion)
                        UpdateDropdown(s, idpInfos);
                })));
        }

        private void UpdateDropdown(object sender, List<IdpExternalProviderInfo> idpInfos)
        {
            BeginInvoke(new Action(() =>
            {
                // A null or empty list removes the external entry and clears
                // IdpExternalProviderInfo.
                if (idpInfos == null || idpInfos.Count == 0)
                {
                    IdpExternalProviderInfo = null;
                    UpdateExternalProvider(null);
                    return;
                }
                
                // New logic how to use Idps, if there are multiple choose the first configruation
                var idpInfo = idpInfos[0];
                UpdateExternalProvider(idpInfo.DisplayName);
                IdpExternalProviderInfo = idpInfo;

                // The external entry did not exist when Initialize selected the stored type, so
                // that call fell back to another entry. The stored ExternalProvider type is
                // selected here only when the box still shows the stored address.
                if (_uiConnectionInfo.ServerAddress != null &&
                    cbServerName.Text == _uiConnectionInfo.ServerAddress.ToString() &&
                    _uiConnectionInfo.AuthenticationType == AuthenticationType.ExternalProvider)
                {
                    SelectAuthenticationType(_uiConnectionInfo.AuthenticationType);
                }
            }));
        }

        private void UpdateExternalProviderName(string address, EventHandler<List<IdpExternalProviderInfo>> callbackIdpInfo)
        {
            // Try HTTPS or user-defined URI
            Uri plainUri;
            // Only an explicit http: or https: prefix limits which protocols are tried.
            var securitySpecified = // Security specified, HTTP or HTTPS
                address.StartsWith("http:", StringComparison.OrdinalIgnoreCase) ||
                address.StartsWith("https:", StringComparison.OrdinalIgnoreCase);
            try
            {
                plainUri = new Uri(address.Contains(Uri.SchemeDelimiter) ? address : Uri.UriSchemeHttp + Uri.SchemeDelimiter + address);
            }
            catch (UriFormatException)
            {
                // Unparsable
                callbackIdpInfo(this, null);
                return;
            }
            // Both addresses keep only the host and port of the parsed text; path and query are
            // dropped.
            var httpsAddress = GetHttpsAddress(plainUri);
            var httpAddress = GetHttpAddress(plainUri);

            Task.Run(() =>
            {
                try
                {
                    if (!securitySpecified || plainUri.Scheme == Uri.UriSchemeHttps)
                    {
                        // Try HTTPS
                        var idpInfos = _idpExternalProviderUtility.ExternalProviders(httpsAddress)
                            .ConfigureAwait(false).GetAwaiter().GetResult();
                        if (idpInfos != null)
                        {
                            callbackIdpInfo(this, idpInfos);
                            return;
                        }
                    }

                    // Also reached after an HTTPS attempt that returned null when no scheme was
                    // given.
                    if (!securitySpecified || plainUri.Scheme == Uri.UriSchemeHttp)
                    {
                        // Try HTTP
                        var idpInfos = _idpExternalProviderUtility.ExternalProviders(httpAddress)
                            .ConfigureAwait(false).GetAwaiter().GetResult();
                        if (idpInfos != null)
                        {
                            callbackIdpInfo(this, idpInfos);
                            return;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                }
                // Failed to connect via both protocols (or ones explicitly required)
                callbackIdpInfo(this, null);
            });
        }

        private static string GetHttpAddress(Uri plainUri)
        {
            return plainUri.IsDefaultPort
                ? new UriBuilder(Uri.UriSchemeHttp, plainUri.Host).Uri.ToString()
                : new UriBuilder(Uri.UriSchemeHttp, plainUri.Host, plainUri.Port).Uri.ToString();
        }

        private static string GetHttpsAddress(Uri plainUri)
        {
            return plainUri.IsDefaultPort
                ? new UriBuilder(Uri.UriSchemeHttps, plainUri.Host).Uri.ToString()
                : new UriBuilder(Uri.UriSchemeHttps, plainUri.Host, plainUri.Port).Uri.ToString();
        }
    }
}
