/*
 * Backs a Windows Forms login panel that fills server type, server address, authentication, user
 * name and password fields from a UIConnectionInfo and returns the user's choices through the
 * ILoginControl members. Initialize must run first, because it stores the connection info that
 * every handler reads. Choosing a server type reloads the authentication list and picks an entry,
 * which in turn refreshes the user name and password fields and their labels. Typing a user name
 * clears the password, while selecting or leaving the user name box looks up a stored password for
 * that name and authentication type.
 */
using System;
using System.Windows.Forms;
using VideoOS.Common;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Subclass this control to make custom Login Controls
    /// which can be used by the LoginDialog object
    /// </summary>
    public partial class SimpleLoginControl : UserControl, ILoginControl
    {
        /// <summary>
        /// Set only by Initialize; the event handlers and EnableControls read it, so they assume
        /// Initialize has already run.
        /// </summary>
        private UIConnectionInfo _uiConnectionInfo;

        #region Construction and destruction

        /// <summary>
        /// Releases the unmanaged resources used by an UserControl and optionally
        /// releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to
        /// releases only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Initializes the control
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="uiConnectionInfo"></param>
        public void Initialize(Control parent, UIConnectionInfo uiConnectionInfo)
        {
            Parent = parent;

            _uiConnectionInfo = uiConnectionInfo;

            // Server types must be in the list before SelectServerType runs, since its index
            // change fills the authentication list through OnServerTypeChanged.
            foreach (VideoOS.Common.ServerType serverType in _uiConnectionInfo.ServerTypeCollection)
            {
                cbServerType.Items.Add(serverType);
            }
            // The box can be changed only when there is a real choice; with a single server type
            // it stays disabled but still shows that type.
            cbServerType.Enabled = cbServerType.Items.Count > 1;

            // Selecting here raises SelectedIndexChanged, so by the following lines
            // cbAuthentication is filled and SelectedAuthenticationInfo has a value to read.
            SelectServerType(_uiConnectionInfo.ServerTypeId);

            foreach (string item in _uiConnectionInfo.ServerAddressHistory)
            {
                cbServerName.Items.Add(item);
            }
            // A null address becomes an empty string, so the box text is never null.
            string addressString = (_uiConnectionInfo.ServerAddress != null) ? _uiConnectionInfo.ServerAddress.ToString() : "";
            cbServerName.Text = addressString;
            cbServerName.SelectedText = addressString;

            // Only the keys of the user name history are listed; its values are not used here.
            foreach (string userName in _uiConnectionInfo.UserNameHistory.Keys)
            {
                cbUserName.Items.Add(userName);
            }
            cbUserName.Text = _uiConnectionInfo.UserName;
            cbUserName.SelectedText = _uiConnectionInfo.UserName;

            // The label and box are enabled together from the selected authentication's
            // capabilities.
            lblUserName.Enabled = cbUserName.Enabled = SelectedAuthenticationInfo.SupportUserName;
            
            txtPassword.Text = _uiConnectionInfo.Password;
            lblPassword.Enabled = txtPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;

            if (uiConnectionInfo.ShowRememberPassword)
            {
                chkRememberPassword.Checked = _uiConnectionInfo.PersistPassword;
                chkRememberPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;
            }
            else
            {
                chkRememberPassword.Checked = false;
                chkRememberPassword.Enabled = false;
                chkRememberPassword.Visible = false;
                // This shortens the control so its bottom edge sits at the checkbox top: with
                // Height 200 and Top 170, Height becomes 200 - 30 = 170.
                Height -= (Height - chkRememberPassword.Top);
            }
        }

        #region Selections

        /// <summary>
        /// Guid.Empty picks the first server type; otherwise the first entry with a matching id is
        /// selected, and with no match the current selection stays. A changed SelectedIndex
        /// triggers OnServerTypeChanged.
        /// </summary>
        private void SelectServerType(Guid serverTypeId)
        {
            if (serverTypeId == Guid.Empty)
            {
                cbServerType.SelectedIndex = 0;
            }
            else
            {
                for (int i = 0; i < cbServerType.Items.Count; i++)
                {
                    VideoOS.Common.ServerType serverType = (VideoOS.Common.ServerType)(cbServerType.Items[i]);
                    if (serverType.ServerTypeId == serverTypeId)
                    {
                        cbServerType.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Tries the given type, using the server type default when it is Unknown, then falls back
        /// to the first listed entry if nothing matched. Each SelectedIndex change raises
        /// OnAuthenticationChanged.
        /// </summary>
        private void SelectAuthenticationType(AuthenticationType authenticationType)
        {
            // if there was no recorded AuthType, use the most secure option from this Server Type
            if (authenticationType == AuthenticationType.Unknown)
                authenticationType = SelectedServerType.DefaultAuthenticationType;

            for (int i = 0; i < cbAuthentication.Items.Count; i++)
            {
                VideoOS.Common.AuthenticationInfo authenticationInfo = (VideoOS.Common.AuthenticationInfo)(cbAuthentication.Items[i]);
                if (authenticationInfo.Type == authenticationType)
                {
                    cbAuthentication.SelectedIndex = i;

                    break;
                }
            }

            // SelectedItem is null here only when no entry matched, because OnServerTypeChanged
            // cleared the list before refilling it.
            if (cbAuthentication.SelectedItem == null && cbAuthentication.Items.Count > 0)
            {
                cbAuthentication.SelectedIndex = 0;
            }
        }

        #endregion

        #region Method Overrides - Server type, authentication and username

        /// <summary>
        /// Clearing the items drops the previous selection, so the rebuilt list gets a fresh
        /// selection from SelectAuthenticationType.
        /// </summary>
        private void OnServerTypeChanged(object sender, EventArgs e)
        {
            cbAuthentication.Items.Clear();

            foreach (VideoOS.Common.AuthenticationInfo authenticationInfo in SelectedServerType.AuthenticationTypes)
            {
                cbAuthentication.Items.Add(authenticationInfo);
            }

            // by convention try and select the last selected authentication type (eg. what was stored in settings)
            SelectAuthenticationType(_uiConnectionInfo.AuthenticationType);

            cbAuthentication.Enabled = cbAuthentication.Items.Count > 1;
        }

        /// <summary>
        /// Resets the user name to the stored one and relabels the fields for the new
        /// authentication. Windows authentication takes no typed password, so the password and
        /// remember flag are cleared; other types look up a stored password and tick the remember
        /// box only when one is found, leaving it as it was otherwise.
        /// </summary>
        private void OnAuthenticationChanged(object sender, EventArgs e)
        {
            cbUserName.Text = _uiConnectionInfo.UserName;
            lblUserName.Enabled = cbUserName.Enabled = SelectedAuthenticationInfo.SupportUserName;
            lblUserName.Text = SelectedAuthenticationInfo.UserLabel;

            if (SelectedAuthenticationInfo.Type == AuthenticationType.Windows)
            {
                txtPassword.Text = "";
                chkRememberPassword.Checked = false;
            }
            else
            {
                txtPassword.Text = _uiConnectionInfo.TryFindPassword(cbUserName.Text, SelectedAuthenticationInfo.Type);
                if (txtPassword.Text != "")
                {
                    chkRememberPassword.Checked = true;
                }
            }
            lblPassword.Enabled = txtPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;
            lblPassword.Text = SelectedAuthenticationInfo.PasswordLabel;
            chkRememberPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;
        }

        /// <summary>
        /// TextUpdate fires on user typing, not on Text set from code, so the programmatic user
        /// name changes elsewhere do not clear the password.
        /// </summary>
        private void OnUserNameTextUpdate(object sender, EventArgs e)
        {
            // when the text is updated in the username drop down, it means that the password is stale
            // so we clear the password immediately.
            txtPassword.Clear();
        }

        /// <summary>
        /// Leaving the box runs the same lookup as picking from the list, so a typed name also gets
        /// its stored password.
        /// </summary>
        private void OnUserNameLeave(object sender, EventArgs e)
        {
            OnUserNameSelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// A found password fills the field and ticks remember; an empty result only unticks it and
        /// keeps whatever password is already in the field.
        /// </summary>
        private void OnUserNameSelectedIndexChanged(object sender, EventArgs e)
        {
            string candidate = _uiConnectionInfo.TryFindPassword(cbUserName.Text, SelectedAuthenticationInfo.Type);

            // only change the credentials - never the persistence
            if (candidate != "")
            {
                txtPassword.Text = candidate;
                chkRememberPassword.Checked = true;
            }
            else
            {
                chkRememberPassword.Checked = false;
            }
        }

        #endregion

        #region ILoginControl Members

        /// <summary>
        /// Enables the controls
        /// </summary>
        public void EnableControls()
        {
            lblServerType.Enabled = true;
            // Re-selects the stored server type and authentication; if an index does not change,
            // no SelectedIndexChanged is raised and the lists are not reloaded.
            SelectServerType(_uiConnectionInfo.ServerTypeId);
            cbServerType.Enabled = cbServerType.Items.Count > 1;

            lblServerName.Enabled = cbServerName.Enabled = true;

            lblAuthentication.Enabled = true;
            SelectAuthenticationType(_uiConnectionInfo.AuthenticationType);
            cbAuthentication.Enabled = cbAuthentication.Items.Count > 1;

            lblUserName.Enabled = cbUserName.Enabled = SelectedAuthenticationInfo.SupportUserName;

            lblPassword.Enabled = txtPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;

            chkRememberPassword.Enabled = SelectedAuthenticationInfo.SupportPassword;
        }

        /// <summary>
        /// Disables the controls
        /// </summary>
        public void DisableControls()
        {
            lblServerType.Enabled = cbServerType.Enabled = false;

            lblServerName.Enabled = cbServerName.Enabled = false;
            // Zeroing SelectionLength removes any highlighted text from the disabled boxes.
            cbServerName.SelectionLength = 0;

            lblAuthentication.Enabled = cbAuthentication.Enabled = false;

            lblUserName.Enabled = cbUserName.Enabled = false;
            cbUserName.SelectionLength = 0;

            lblPassword.Enabled = txtPassword.Enabled = false;
            txtPassword.SelectionLength = 0;

            chkRememberPassword.Enabled = false;
        }

        /// <summary>
        /// Sets the focus
        /// </summary>
        /// <param name="controlToFocus"></param>
        public void SetFocus(DialogLoginControls controlToFocus)
        {
            // The requested control is ignored; focus always goes to the server address box.
            cbServerName.Focus();
        }

        #endregion
    }
}
