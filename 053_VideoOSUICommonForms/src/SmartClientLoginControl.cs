/*
 * Shows a login panel filled from a UIConnectionInfo and exposes the entered server, user name,
 * password and checkbox choices through ILoginControl. Initialize must run before anything else,
 * since the handlers and most properties read _uiConnectionInfo and the first server type. It
 * loads the authentication types, server and user histories and stored credentials, then hides the
 * remember-password and auto-login checkboxes when asked, shrinking the control to close the gap.
 * Afterwards the event handlers keep the fields consistent: a change of authentication type or
 * user name looks up a stored password, the remember-password box gates auto-login for every type
 * except Windows, and the domain label follows the user name text.
 */
using System;
using System.Windows.Forms;
using VideoOS.Common;
using System.Security.Principal;
using VideoOS.UI.Common.Forms.Properties;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// LoginControl for entering server and credentials.
    /// </summary>
    public partial class SmartClientLoginControl : UserControl, ILoginControl
    {
        private UIConnectionInfo _uiConnectionInfo;

        /// <summary>
        /// The selected <see cref="ServerType"/> (for the currently selected line in the dialog).
        /// </summary>
        public ServerType SelectedServerType
        {
            // Only the first server type in the collection is ever used.
            get { return _uiConnectionInfo.ServerTypeCollection[0];  }
        }

        /// <summary>
        /// The selected <see cref="AuthenticationInfo"/> (for the currently selected line in the dialog).
        /// </summary>
        public AuthenticationInfo SelectedAuthenticationInfo
        {
            // Most callers dereference this without a null check, relying on
            // SelectAuthenticationType having selected an item, which holds whenever the list is
            // not empty.
            get
            {
                if (cbAuthentication.SelectedItem != null) // if no *selected* authentication then login attempt will fail
                {
                    return (AuthenticationInfo)cbAuthentication.SelectedItem;
                }
                return null;
            }
        }

        #region implementing ILoginControl

        /// <summary>
        /// Get the <see cref="System.Windows.Forms.Control"/> that hosts the login component.
        /// </summary>
        public Control Control
        {
            get { return this; }
        }

        /// <summary>
        /// User entered server address.
        /// </summary>
        public string ServerAddress
        {
            get { return cbServerName.Text;  }
        }

        /// <summary>
        /// User entered user name.
        /// </summary>
        public string UserName
        {
            get { return cbUserName.Text; }
        }

        /// <summary>
        /// User entered password.
        /// </summary>
        public string Password
        {
            get { return txtPassword.Text; }
        }

        /// <summary>
        /// Make an override to the displayed user name and password.
        /// <para>Used to indicate a wrong username/password to the user.</para>
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        public void SetUserNamePassword(string username, string password)
        {
            cbUserName.Text = username;
            txtPassword.Text = password;
        }

        /// <summary>
        /// Get the persist password value.
        /// </summary>
        public bool PersistPassword
        {
            get { return chkRememberPassword.Checked; }
        }

        /// <summary>
        /// Get the value for automatic login.
        /// </summary>
        public bool AutoLogin
        {
            get { return chkAutoLogin.Checked; }
        }

		#endregion

        #region Controller implementation
        /// <summary>
        /// Construct UserControl LoginControl.
        /// </summary>
        public SmartClientLoginControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialize the control.
        /// </summary>
        /// <param name="parent">Parent control.</param>
        /// <param name="uiConnectionInfo">UIConnectionInfo.</param>
        public void Initialize(Control parent, UIConnectionInfo uiConnectionInfo)
        {
            // Assigned first because selecting an authentication type below raises
            // OnAuthenticationChanged, which reads this field.
            _uiConnectionInfo = uiConnectionInfo;

            foreach (AuthenticationInfo ai in SelectedServerType.AuthenticationTypes)
            {
                cbAuthentication.Items.Add(ai);
            }

            SelectAuthenticationType(uiConnectionInfo.AuthenticationType);

            foreach (string serverAddress in _uiConnectionInfo.ServerAddressHistory)
            {
                cbServerName.Items.Add(serverAddress);
            }

            // A null address becomes an empty string; otherwise the value is turned into text with
            // ToString.
            string serverAddressText = _uiConnectionInfo.ServerAddress == null ? "" : _uiConnectionInfo.ServerAddress.ToString();

            cbServerName.Text = serverAddressText;
            cbServerName.SelectedText = serverAddressText;

            foreach (string userName in _uiConnectionInfo.UserNameHistory.Keys)
            {
                cbUserName.Items.Add(userName);
            }
            // Set after the authentication type is selected, so the stored user name replaces
            // whatever OnAuthenticationChanged put in the box.
            cbUserName.Text = _uiConnectionInfo.UserName;
            cbUserName.SelectedText = _uiConnectionInfo.UserName;
            lblUserName.Enabled = cbUserName.Enabled = SelectedAuthenticationInfo.SupportUserName;

            txtPassword.Text = _uiConnectionInfo.Password;
            lblPassword.Enabled = txtPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;

            SuspendLayout();
            // The two checkbox branches run in this order because the second one uses
            // chkAutoLogin.Top, which the first may have moved up.
            if (_uiConnectionInfo.ShowRememberPassword)
            {
                chkRememberPassword.Checked = _uiConnectionInfo.PersistPassword;
                chkRememberPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;
            }
            else
            {
                // hide the remember password checkbox
                chkRememberPassword.Checked = false;
                chkRememberPassword.Enabled = false;
                chkRememberPassword.Visible = false;

                // restore spacing to autologin checkbox
                Height = Height - (chkAutoLogin.Top - chkRememberPassword.Top);
                chkAutoLogin.Top = chkRememberPassword.Top;
            }

            if (_uiConnectionInfo.ShowAutoLogin)
            {
                chkAutoLogin.Checked = _uiConnectionInfo.AutoLogin;
            }
            else
            {
                // hide the login checkbox
                chkAutoLogin.Checked = false;
                chkAutoLogin.Enabled = false;
                chkAutoLogin.Visible = false;

                // Works out to Height = chkAutoLogin.Top, cutting the control off at the top edge
                // of the hidden checkbox.
                Height = Height - (Height - chkAutoLogin.Top);
            }
            UpdateDomainNameInfo();
            ResumeLayout();
        }

        /// <summary>
        /// Enable all controls in the LoginControl.
        /// </summary>
        public void EnableControls()
        {
            lblServerName.Enabled = cbServerName.Enabled = true;
            lblAuthentication.Enabled = true;
            // Re-applies the configured authentication type; if it matches no entry, the current
            // selection stays.
            SelectAuthenticationType(_uiConnectionInfo.AuthenticationType);
            // The authentication list is only selectable when there is a real choice.
            cbAuthentication.Enabled = cbAuthentication.Items.Count > 1;
            lblUserName.Enabled = cbUserName.Enabled = SelectedAuthenticationInfo.SupportUserName;
            lblPassword.Enabled = txtPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;
            chkRememberPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;
            // Enabled here regardless of the remember-password box, unlike
            // OnRememberPasswordCheckedChanged.
            chkAutoLogin.Enabled = true;
        }

        /// <summary>
        /// Disable all controls in the LoginControl.
        /// </summary>
        public void DisableControls()
        {
            lblServerName.Enabled = cbServerName.Enabled = false;
            // Clears any highlighted text while the boxes are disabled.
            cbServerName.SelectionLength = 0;

            lblAuthentication.Enabled = cbAuthentication.Enabled = false;

            lblUserName.Enabled = cbUserName.Enabled = false;
            cbUserName.SelectionLength = 0;

            lblPassword.Enabled = txtPassword.Enabled = false;
            txtPassword.SelectionLength = 0;

            chkRememberPassword.Enabled = false;
            chkAutoLogin.Enabled = false;
        }

        /// <summary>
        /// Set focus on one of the LoginControls.
        /// <para>This function should ask the LoginControl to set the focus on the specified LoginControl.</para>
        /// </summary>
        /// <param name="controlToFocus">Which Control should have the focus.</param>
        public void SetFocus(DialogLoginControls controlToFocus)
        {
            // Any other value leaves focus unchanged.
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

        /// <summary>
        /// Picks the first entry whose Type matches; Unknown is first mapped to the server type's
        /// default.
        /// </summary>
        private void SelectAuthenticationType(AuthenticationType authenticationType)
        {
            // Unknown means the server type's default is used.
            if (authenticationType == AuthenticationType.Unknown)
            {
                authenticationType = SelectedServerType.DefaultAuthenticationType;
            }
            for (int i = 0; i < cbAuthentication.Items.Count; i++)
            {
                AuthenticationInfo ai = (AuthenticationInfo)(cbAuthentication.Items[i]);
                if (ai.Type == authenticationType)
                {
                    cbAuthentication.SelectedIndex = i;
                    break;
                }
            }

            // The fallback to the first entry applies only when nothing is selected yet; an
            // existing selection is kept if no entry matches, and an empty list leaves nothing
            // selected.
            if (cbAuthentication.SelectedItem == null && cbAuthentication.Items.Count > 0)
            {
                cbAuthentication.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Resets the user name to the stored one before applying rules for the new type.
        /// </summary>
        private void OnAuthenticationChanged(object sender, EventArgs e)
        {
            cbUserName.Text = _uiConnectionInfo.UserName;
            lblUserName.Enabled = cbUserName.Enabled = SelectedAuthenticationInfo.SupportUserName;
            lblUserName.Text = SelectedAuthenticationInfo.UserLabel;
            if (SelectedAuthenticationInfo.Type == AuthenticationType.Windows)
            {
                cbUserName.Text = WindowsIdentity.GetCurrent().Name;

                // we do not know password stored for Windows authentication - simply do not use it
                txtPassword.Text = String.Empty;
                chkRememberPassword.Checked = false;

                // For Windows authentication we allow autologin to be set.
                chkAutoLogin.Enabled = true;
                chkAutoLogin.Checked = false;
            }
            else
            {
                // Remember-password is ticked exactly when a stored password is found for this
                // user name and type.
                txtPassword.Text = _uiConnectionInfo.TryFindPassword(cbUserName.Text, SelectedAuthenticationInfo.Type);
                if (txtPassword.Text != String.Empty)
                {
                    chkRememberPassword.Checked = true;
                }
                else
                {
                    chkRememberPassword.Checked = false;
                }
            }

            // Simple (basic) authentication hides the domain line.
            lblDomain.Visible = (SelectedAuthenticationInfo.Type != AuthenticationType.Simple);
            chkRememberPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;
            // Called directly because CheckedChanged does not fire when Checked is set to the
            // value it already has, so the auto-login state is recomputed either way.
            OnRememberPasswordCheckedChanged(sender, e);
            lblPassword.Enabled = txtPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;
            lblPassword.Text = SelectedAuthenticationInfo.PasswordLabel;
            UpdateDomainNameInfo();
        }

        /// <summary>
        /// Editing the user name text clears the password; OnUserNameLeave then looks one up for
        /// the final text.
        /// </summary>
        private void OnUserNameTextUpdate(object sender, System.EventArgs e)
        {
            txtPassword.Clear();
        }

        private void OnUserNameLeave(object sender, System.EventArgs e)
        {
            OnUserNameSelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Unlike OnAuthenticationChanged, a failed lookup unticks remember-password but leaves the
        /// password box as it is.
        /// </summary>
        private void OnUserNameSelectedIndexChanged(object sender, System.EventArgs e)
        {
            string password = _uiConnectionInfo.TryFindPassword(cbUserName.Text, SelectedAuthenticationInfo.Type);
            if (password != String.Empty)
            {
                txtPassword.Text = password;
                chkRememberPassword.Checked = true;
            }
            else
            {
                chkRememberPassword.Checked = false;
            }
            UpdateDomainNameInfo();
        }
        private void UpdateDomainNameInfo()
        {
            string domain = GetDomainNameFromUsrName(cbUserName.Text);
            // A null domain is rendered as an empty string by String.Format.
            string lblDomainText = String.Format("{0}: {1}", Resources.DomainInfo, domain);
            lblDomain.Text = lblDomainText;
        }

        private string GetDomainNameFromUsrName(string userName)
        {
            string domainName;
            int index = userName.IndexOf("\\");
            if (index > 0)
            {
                domainName = userName.Substring(0, index);
            }
            else
            {
                domainName = TryGetDomainName();
            }
            return domainName;
        }

        /// <summary>
        /// Returns null instead of throwing when the domain cannot be read.
        /// </summary>
        private string TryGetDomainName()
        {
            string domainName = null;
            try
            {
                domainName = System.Environment.UserDomainName;
            }
            catch (Exception)
            {
                domainName = null;
            }
            return domainName;
        }
        
        /// <summary>
        /// For Windows authentication the auto-login state is left unchanged; for every other type
        /// auto-login is only available while remember-password is ticked, and unticking it also
        /// clears auto-login.
        /// </summary>
        private void OnRememberPasswordCheckedChanged(object sender, System.EventArgs e)
        {
            if (SelectedAuthenticationInfo.Type != AuthenticationType.Windows)
            {
                chkAutoLogin.Enabled = chkRememberPassword.Checked;
                if (!chkAutoLogin.Enabled)
                {
                    chkAutoLogin.Checked = false;
                }
            }
        }

        /// <summary>
        /// Refreshes the domain label on every key release, so it tracks the user name while it is
        /// being typed.
        /// </summary>
        private void cbUserName_KeyUp(object sender, KeyEventArgs e)
        {
            UpdateDomainNameInfo();
        }
    }
}
