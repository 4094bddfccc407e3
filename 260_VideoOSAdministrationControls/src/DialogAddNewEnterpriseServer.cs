/*
 * Adds or edits a remote server entry in the enterprise server configuration, along with the
 * credentials used to reach it. When an existing server is passed in, Load fills the fields from
 * it. The radio buttons and text editors control the OK button, the picker button and a cached
 * directory identity. Pressing OK runs HandleOK, which validates host and port, uses DNS to check
 * that no other configured server shares an address and port, validates credentials and then
 * fetches the remote system's configuration document. Save writes the entry and its authentication
 * attributes through the security manager and commits both, rejecting security changes if the
 * commit fails.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using VideoOS.Administration.Client;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Network;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// The caller reads EnterpriseServer and ConnectionStatus after the form closes with
    /// DialogResult.OK.
    /// </summary>
    public class DialogAddNewEnterpriseServer : HelpForm
    {
        /// <summary>
        /// Null means the dialog adds a new server; otherwise it edits this one. After a successful
        /// Save in add mode it holds the newly created entry.
        /// </summary>
        public EnterpriseServer EnterpriseServer { get; private set; }

        /// <summary>
        /// Set to OK when the remote configuration document was fetched, or to Offline when the
        /// user chose to save a server that could not be reached; HandleOK sets it on no other
        /// path.
        /// </summary>
        internal ConnectionStatus ConnectionStatus { get; private set; }

        /// <summary>
        /// Directory identity for Windows authentication, taken from the picker, the stored account
        /// or a lookup of the typed name. It is reset to null on any edit of user name or password,
        /// so ValidateCredentials resolves the typed name again.
        /// </summary>
        private Identity _identity = null;
        /// <summary>
        /// Supplied by the caller; Load and Save build attribute views over it, and Save rejects
        /// its data set changes if committing fails.
        /// </summary>
        private SecurityManager securityManager = null;

        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.Misc.UltraButton btnOK;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraGroupBox groupConnectionDetails;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPassword;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtUserName;
        private Infragistics.Win.Misc.UltraLabel lblPassword;
        private Infragistics.Win.Misc.UltraLabel lblUserName;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPort;
        private Infragistics.Win.Misc.UltraLabel lblPortNumber;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtServerName;
        private Infragistics.Win.Misc.UltraLabel lblServerName;
        private Infragistics.Win.Misc.UltraLabel lblCredentialNote;
        private Infragistics.Win.Misc.UltraButton btnSelectUser;
        private System.Windows.Forms.RadioButton rbWindows;
        private System.Windows.Forms.RadioButton rbBasic;

        /// <summary>
        /// Add mode: EnterpriseServer stays null, so Load selects Windows authentication and Save
        /// creates a new entry with a fresh Guid.
        /// </summary>
        public DialogAddNewEnterpriseServer(SecurityManager securityManager)
        {
            InitializeComponent();
            this.securityManager = securityManager;

            // Both the title and the server label are format strings filled with the application
            // name.
            Text = string.Format(CultureInfo.CurrentCulture, Properties.Forms.DialogAddNewEnterpriseServerTitle, OemResources.Instance.Manager.ApplicationName);
            lblServerName.Text = string.Format(CultureInfo.CurrentCulture, Properties.Forms.DialogAddNewEnterpriseServerName, OemResources.Instance.Manager.ApplicationName);
        }

        /// <summary>
        /// Edit mode: runs the add-mode constructor first, then stores the server to edit and
        /// replaces the title with the edit variant.
        /// </summary>
        public DialogAddNewEnterpriseServer(SecurityManager securityManager, EnterpriseServer enterpriseServer) : this(securityManager)
        {
            EnterpriseServer = enterpriseServer;
            Text = string.Format(CultureInfo.CurrentCulture, Properties.Forms.DialogEditEnterpriseServerTitle, OemResources.Instance.Manager.ApplicationName);
        }

        /// <summary>
        /// Dialog is loading
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void DialogAddNewEnterpriseServer_Load(object sender, EventArgs e)
        {
            // if a change request then populate with current values
            if (EnterpriseServer != null)
            {
                txtServerName.Text = new Uri(EnterpriseServer.Address).DnsSafeHost;
                txtPort.Text = new Uri(EnterpriseServer.Address).Port.ToString(CultureInfo.CurrentCulture);

                // Attributes are read through the administrator role's view of the security
                // manager, the same view Save writes through.
                SecurityPermissionsEnterpriseServer permissionsEnterprise = new SecurityPermissionsEnterpriseServer(securityManager, SecurityManager.AdministratorRoleId);

                // Only the exact value Windows selects Windows authentication; any other stored
                // value, including an absent one, falls into the Basic branch. The radio button is
                // set before the text fields are filled because AuthenticationType_ValueChanged
                // clears both fields when the checked state changes.
                if (permissionsEnterprise.GetAttributeValue(EnterpriseServer.IDEnterpriseServer, "ENTERPRISESERVERAUTHENTICATION") == "Windows")
                {
                    rbWindows.Checked = true;
                    // The stored account name is the distinguished name written by Save; it is
                    // resolved back to an identity so the box can show the domain account name.
                    string accountName = permissionsEnterprise.GetAttributeValue(EnterpriseServer.IDEnterpriseServer, "ENTERPRISESERVERWINDOWSACCOUNTNAME");
                    try
                    {
                        Identity identity = StaticApp.App.VmoClient.ManagementServer.SecuritySection.ReadIdentityFromSource(SearchFactor.AccountName, accountName);
                        if (identity != null)
                        {
                            _identity = identity;
                            txtUserName.Text = identity.DomainAccountName;
                            txtPassword.Text = permissionsEnterprise.GetAttributeValue(EnterpriseServer.IDEnterpriseServer, "ENTERPRISESERVERWINDOWSACCOUNTPASSWORD");
                        }
                    }
                    catch (VmoException ex)
                    {
                        // A lookup failure is reported but does not stop loading; user name and
                        // password then stay empty.
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                    }
                }
                else
                {
                    rbBasic.Checked = true;
                    txtUserName.Text = permissionsEnterprise.GetAttributeValue(EnterpriseServer.IDEnterpriseServer, "ENTERPRISESERVERUSERNAME");
                    txtPassword.Text = permissionsEnterprise.GetAttributeValue(EnterpriseServer.IDEnterpriseServer, "ENTERPRISESERVERPASSWORD");
                }
            }
            else
            {
                // New servers default to Windows authentication.
                rbWindows.Checked = true;
            }
        }

        /// <summary>
        /// Event handler for when the server name has changed
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void ServerName_ValueChanged(object sender, EventArgs e)
        {
            // OK is enabled only while some server name is typed; whether the host is valid is
            // checked later in ValidateAddressAndPort.
            btnOK.Enabled = txtServerName.Text.Length > 0;
        }

        /// <summary>
        /// Event handler for when the user name or password has changed
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void UserNamePassword_ValueChanged(object sender, EventArgs e)
        {
            // Any edit drops the cached identity, so a hand-typed name is looked up again when OK
            // is pressed.
            _identity = null;
        }

        /// <summary>
        /// Event handler when the authentication type has changed
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void AuthenticationType_ValueChanged(object sender, EventArgs e)
        {
            // Runs for both radio buttons; the current checked state decides, so either sender
            // gives the same result. Both fields are cleared, and the user picker is enabled only
            // for Windows.
            if (rbBasic.Checked)
            {
                btnSelectUser.Enabled = false;
                txtUserName.Text = string.Empty;
                txtPassword.Text = string.Empty;
            }
            else if (rbWindows.Checked)
            {
                btnSelectUser.Enabled = true;
                txtUserName.Text = string.Empty;
                txtPassword.Text = string.Empty;
            }
        }

        /// <summary>
        /// Event handler when the browse user button is pressed
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void SelectUserButton_Click(object sender, EventArgs e)
        {
            // The picker returns null when cancelled; a COM failure while showing it is reported
            // and ends the handler.
            DirectoryObject[] directoryObjects;
            try
            {
                // display the directory object picker
                directoryObjects = ObjectPickerEx.ShowUserObjectPicker(this);
            }
            catch (COMException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.Forms.MsgBoxErrorShowingADObjectPicker, ex, this);
                return;
            }

            // selection was canceled by user
            if (directoryObjects == null)
            {
                return;
            }

            // Only the first selected object is used; its Path is resolved through the management
            // server into an identity.
            try
            {
                Cursor = Cursors.WaitCursor;

                // get the identity
                Identity identity = StaticApp.App.VmoClient.ManagementServer.SecuritySection.ReadIdentityFromSource(SearchFactor.AccountName, directoryObjects[0].Path);
                if (identity != null)
                {
                    _identity = identity;
                    txtUserName.Text = _identity.DomainAccountName;
                    // The password is cleared and focused because a newly chosen account needs its
                    // own password.
                    txtPassword.Text = string.Empty;
                    txtPassword.Focus();
                }
                else
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, Properties.Forms.MsgBoxCouldNotIdentifyUser, directoryObjects[0].Name), this);
                }
            }
            finally
            {
                // The cursor is restored even if the lookup throws.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Event Handler for when OK button is pressed
        /// </summary>
        /// <param name="sender">Event sendor</param>
        /// <param name="e">Event arguments</param>
        private void OKButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // HandleOK returns None to keep the form open after a failed check, replacing the
                // OK result the button carries, or returns OK to close it.
                DialogResult = HandleOK();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, each having shown its own message:
        /// address and port, uniqueness, credentials, then connection. If fetching the remote
        /// document throws, the user may still save the server as offline. If the fetch succeeds,
        /// the document must be present and valid, and its master engine name becomes the server
        /// name.
        /// </summary>
        private DialogResult HandleOK()
        {
            Uri serverAddressUri;

            // Make sure address and port was valid
            if (!ValidateAddressAndPort(out serverAddressUri))
            {
                return DialogResult.None;
            }

            // Make sure we don't already have this server
            if (!ValidateServerAddressUnique(serverAddressUri))
            {
                return DialogResult.None;
            }

            // Make sure credentials were filled in
            if (!ValidateCredentials())
            {
                return DialogResult.None;
            }

            // Check if server can be reached taking into consideration that basic authentication is allowed
            XmlDocument slaveDoc = null;
            try
            {
                ICredentials credentials;
                if (rbBasic.Checked)
                {
                    NetworkCredential networkCredential = new NetworkCredential(txtUserName.Text, txtPassword.Text);
                    // Basic credentials are bound to this URI and the Basic scheme, so they are
                    // offered only for Basic challenges from this address.
                    credentials = new CredentialCache { { serverAddressUri, "Basic", networkCredential } };
                }
                else
                {
                    // Windows credentials use the resolved account name and domain; _identity is
                    // set here because ValidateCredentials ran first and fails without it.
                    credentials = new NetworkCredential(_identity.AccountName, txtPassword.Text, _identity.Domain);
                }

                slaveDoc = DataConvert.GetImageServerDocument(serverAddressUri, credentials);
                ConnectionStatus = ConnectionStatus.OK;
            }
            catch (Exception ex)
            {
                string messageText = string.Format(CultureInfo.CurrentCulture, Properties.Forms.AddOfflineServer, 
                    serverAddressUri.AbsoluteUri, OemResources.Instance.Manager.ApplicationName, ex.Message);
                // No is the default button; answering No keeps the dialog open without saving.
                if (DialogResult.Yes == Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, messageText, MessageBoxDefaultButton.Button2, this))
                {
                    ConnectionStatus = ConnectionStatus.Offline;
                    // The offline save stores the address under the Unknown resource name because
                    // no remote document is available; if the save fails, the dialog stays open.
                    if (Save(serverAddressUri.AbsoluteUri, Properties.Forms.Unknown))
                    {
                        return DialogResult.OK;
                    }
                    return DialogResult.None;
                }

                return DialogResult.None;
            }

            // A fetch that returns no document without throwing counts as a missing remote
            // configuration, not as an offline server.
            if (slaveDoc == null)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.EnterpriseServerResources.MsgBoxNoSlaveConfiguration, this);
                return DialogResult.None;
            }

            if (!DataConvert.IsValidSlaveSystemInfoXml(slaveDoc))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.EnterpriseServerResources.MsgBoxNotValidSlaveSystem, this);
                return DialogResult.None;
            }

            // The saved server name comes from the remote document, not from the typed host.
            string masterEngineName = DataConvert.GetMasterEngineName(slaveDoc);

            if (Save(serverAddressUri.AbsoluteUri, masterEngineName))
            {
                return DialogResult.OK;
            }
            return DialogResult.None;
        }

        /// <summary>
        /// For Windows, a user name is required and must resolve to an identity when none is
        /// cached; a successful lookup caches it in _identity, and the password may be empty. For
        /// Basic, both user name and password are required.
        /// </summary>
        private bool ValidateCredentials()
        {
            if (rbWindows.Checked && _identity == null)
            {
                if (!string.IsNullOrEmpty(txtUserName.Text))
                {
                    Identity identity = StaticApp.App.VmoClient.ManagementServer.SecuritySection.ReadIdentityFromSource(SearchFactor.AccountName, txtUserName.Text);
                    if (identity == null)
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.EnterpriseServerResources.MsgBoxSelectUserNotFound, this);
                        return false;
                    }

                    _identity = identity;
                }
                else
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.EnterpriseServerResources.MsgBoxNoUserSelected, this);
                    return false;
                }
            }

            if (rbBasic.Checked)
            {
                if (string.IsNullOrEmpty(txtUserName.Text) || string.IsNullOrEmpty(txtPassword.Text))
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, 
                                             Properties.EnterpriseServerResources.MsgBoxNoUserSelected, this);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rejects a host with invalid characters or an invalid address, then requires a port that
        /// parses as an unsigned 16-bit number; for example, 70000, -1 or a blank field fails. On
        /// failure the offending box is focused and selected.
        /// </summary>
        private bool ValidateAddressAndPort(out Uri serverAddress)
        {
            serverAddress = null;
            switch (IPHelper.ValidateIPorHost(txtServerName.Text))
            {
                case IPHelper.IPValidator.InvalidCharacter:
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Properties.Forms.MsgBoxServerInvalidCharacter, this);
                    txtServerName.Focus();
                    txtServerName.SelectAll();
                    return false;
                case IPHelper.IPValidator.InvalidAddress:
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Properties.Forms.MsgBoxServerInvalidAddress, this);
                    txtServerName.Focus();
                    txtServerName.SelectAll();
                    return false;
                default:
                    ushort serverPort = 0;
                    if (!UInt16.TryParse(txtPort.Text, out serverPort))
                    {
                        Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Properties.Forms.MsgBoxInvalidPort, this);
                        txtPort.Focus();
                        txtPort.SelectAll();
                        return false;
                    }

                    serverAddress = new UriBuilder(Uri.UriSchemeHttp, txtServerName.Text, serverPort).Uri;

                    return true;
            }
        }

        /// <summary>
        /// In edit mode with an unchanged address the uniqueness check is skipped, so re-saving a
        /// server cannot match itself. Otherwise the typed host must resolve through DNS; if it
        /// cannot be resolved, the error is reported and saving is blocked.
        /// </summary>
        private bool ValidateServerAddressUnique(Uri serverAddressUri)
        {
            // if there's already an object and the address has changed
            // or a new object the check if the server has been added already
            if (EnterpriseServer == null || new Uri(EnterpriseServer.Address) != serverAddressUri)
            {
                IPHostEntry serverHostEntry;
                try
                {
                    serverHostEntry = IPHelper.DnsGetHostEntry(txtServerName.Text);
                }
                catch (SocketException ex)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, Properties.Forms.MsgBoxInvalidAddressNetwork, txtServerName.Text);
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, ex, this);
                    return false;
                }

                if (!ValidateServerHostEntryAddressesUnique(serverHostEntry, serverAddressUri.Port))
                {
                    string message = string.Format(CultureInfo.CurrentCulture, Properties.Forms.MsgBoxEnterpriseServersServerAlreadyExists, OemResources.Instance.Manager.ApplicationName);
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, message, this);
                    txtServerName.Focus();
                    txtServerName.SelectAll();
                    return false;
                }
            }
            return true;
        }

        private bool ValidateServerHostEntryAddressesUnique(IPHostEntry serverHostEntry, int serverPort)
        {
            // Get all the Enterprise Servers
            CollectionBase enterpriseServers = StaticApp.App.ServerConfigurationManager.ConfigurationManager.EnterpriseServers;

            foreach (EnterpriseServer enterpriseServer in enterpriseServers.Values)
            {
                // Compare all the IP addesses
                foreach (IPAddress ipAddress in serverHostEntry.AddressList)
                {
                    // Resolve the enterprise server dns to ip addresses list
                    IPHostEntry enterpriseServerHostEntry;
                    try
                    {
                        // Each configured server is resolved again for every address of the typed
                        // host; a name that cannot be resolved is skipped and never counts as a
                        // duplicate.
                        enterpriseServerHostEntry = IPHelper.DnsGetHostEntry(new Uri(enterpriseServer.Address).DnsSafeHost);
                    }
                    catch (SocketException)
                    {
                        // Just skip to the next if we can't resolve the dns name for some reason
                        continue;
                    }
                    foreach (IPAddress serverIPAddress in enterpriseServerHostEntry.AddressList)
                    {
                        if (ipAddress.Equals(serverIPAddress) && serverPort == new Uri(enterpriseServer.Address).Port)
                        {
                            // if a change request or the candidate isn't the current system then the server already exists
                            if (EnterpriseServer == null || EnterpriseServer.IDEnterpriseServer != enterpriseServer.IDEnterpriseServer)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Creates or updates the entry, then writes its attributes keyed by server ID: enabled,
        /// authentication kind, and the matching user name and password. For Windows it saves the
        /// identity's distinguished name, which Load resolves back. Returns true only when both the
        /// configuration save and the security manager update succeed.
        /// </summary>
        private bool Save(string serverAddress, string engineName)
        {
            SecurityPermissionsEnterpriseServer permissionsEnterprise = new SecurityPermissionsEnterpriseServer(securityManager, SecurityManager.AdministratorRoleId);

            Guid enterpriseServerId = Guid.Empty;
            // if it's a new enterprise server object to create
            if (EnterpriseServer == null)
            {
                enterpriseServerId = Guid.NewGuid();
                // Add returns the created entry, which becomes EnterpriseServer for the caller.
                EnterpriseServer = StaticApp.App.ServerConfigurationManager.ConfigurationManager.EnterpriseServers.Add(
                    enterpriseServerId, engineName, serverAddress);
            }
            // else it's a modification request
            else
            {
                EnterpriseServer.Name = engineName;
                EnterpriseServer.Address = serverAddress;

                // get the enterprise server ID before saving
                // (this needs to be retrieved before saving because it's unknown after SaveChanges)
                enterpriseServerId = EnterpriseServer.IDEnterpriseServer;
            }

            // Every saved server is marked enabled, on both add and edit.
            permissionsEnterprise.SetAttributeValue(enterpriseServerId, "ENTERPRISESERVERENABLED", true.ToString());

            if (rbBasic.Checked)
            {
                permissionsEnterprise.SetAttributeValue(enterpriseServerId, "ENTERPRISESERVERAUTHENTICATION", "Basic");
                permissionsEnterprise.SetAttributeValue(enterpriseServerId, "ENTERPRISESERVERUSERNAME", txtUserName.Text);
                permissionsEnterprise.SetAttributeValue(enterpriseServerId, "ENTERPRISESERVERPASSWORD", txtPassword.Text);
            }
            else if (rbWindows.Checked)
            {
                permissionsEnterprise.SetAttributeValue(enterpriseServerId, "ENTERPRISESERVERAUTHENTICATION", "Windows");
                permissionsEnterprise.SetAttributeValue(enterpriseServerId, "ENTERPRISESERVERWINDOWSACCOUNTNAME", _identity.DistinguishedName);
                permissionsEnterprise.SetAttributeValue(enterpriseServerId, "ENTERPRISESERVERWINDOWSACCOUNTPASSWORD", txtPassword.Text);
            }

            // Save all changes
            if (StaticApp.App.ServerConfigurationManager.SaveChanges(true) && ((IServerConfiguration)StaticApp.App.ServerManager).UpdateSecurityManager(securityManager))
            {
                return true;
            }

            // Rollback on fail safe due to exception
            if (securityManager.IsDirty)
            {
                // Pending security attribute edits are discarded, so the data set returns to its
                // last accepted values.
                securityManager.DataSet.RejectChanges();
            }

            return false;
        }

        #region Standard Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container before the base form disposes.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Designer layout. Connects OK, the user picker, both radio buttons, both credential
        /// editors and the server name editor to the handlers above. Checks Windows by default and
        /// masks the password with asterisks. btnOK carries DialogResult.OK, which OKButton_Click
        /// replaces with HandleOK's result.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAddNewEnterpriseServer));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.btnOK = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.groupConnectionDetails = new Infragistics.Win.Misc.UltraGroupBox();
            this.btnSelectUser = new Infragistics.Win.Misc.UltraButton();
            this.rbWindows = new System.Windows.Forms.RadioButton();
            this.rbBasic = new System.Windows.Forms.RadioButton();
            this.txtPort = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblPortNumber = new Infragistics.Win.Misc.UltraLabel();
            this.txtPassword = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtUserName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblPassword = new Infragistics.Win.Misc.UltraLabel();
            this.lblUserName = new Infragistics.Win.Misc.UltraLabel();
            this.txtServerName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblServerName = new Infragistics.Win.Misc.UltraLabel();
            this.lblCredentialNote = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.groupConnectionDetails)).BeginInit();
            this.groupConnectionDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtServerName)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // groupConnectionDetails
            // 
            this.groupConnectionDetails.Controls.Add(this.btnSelectUser);
            this.groupConnectionDetails.Controls.Add(this.rbWindows);
            this.groupConnectionDetails.Controls.Add(this.rbBasic);
            this.groupConnectionDetails.Controls.Add(this.txtPort);
            this.groupConnectionDetails.Controls.Add(this.lblPortNumber);
            this.groupConnectionDetails.Controls.Add(this.txtPassword);
            this.groupConnectionDetails.Controls.Add(this.txtUserName);
            this.groupConnectionDetails.Controls.Add(this.lblPassword);
            this.groupConnectionDetails.Controls.Add(this.lblUserName);
            resources.ApplyResources(this.groupConnectionDetails, "groupConnectionDetails");
            this.groupConnectionDetails.Name = "groupConnectionDetails";
            // 
            // btnSelectUser
            // 
            resources.ApplyResources(this.btnSelectUser, "btnSelectUser");
            this.btnSelectUser.Name = "btnSelectUser";
            this.btnSelectUser.Click += new System.EventHandler(this.SelectUserButton_Click);
            // 
            // rbWindows
            // 
            resources.ApplyResources(this.rbWindows, "rbWindows");
            this.rbWindows.Checked = true;
            this.rbWindows.Name = "rbWindows";
            this.rbWindows.TabStop = true;
            this.rbWindows.UseVisualStyleBackColor = true;
            this.rbWindows.CheckedChanged += new System.EventHandler(this.AuthenticationType_ValueChanged);
            // 
            // rbBasic
            // 
            resources.ApplyResources(this.rbBasic, "rbBasic");
            this.rbBasic.Name = "rbBasic";
            this.rbBasic.UseVisualStyleBackColor = true;
            this.rbBasic.CheckedChanged += new System.EventHandler(this.AuthenticationType_ValueChanged);
            // 
            // txtPort
            // 
            resources.ApplyResources(this.txtPort, "txtPort");
            this.txtPort.Name = "txtPort";
            // 
            // lblPortNumber
            // 
            resources.ApplyResources(this.lblPortNumber, "lblPortNumber");
            this.lblPortNumber.Name = "lblPortNumber";
            // 
            // txtPassword
            // 
            appearance1.TextTrimming = Infragistics.Win.TextTrimming.None;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.txtPassword.Appearance = appearance1;
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.ValueChanged += new System.EventHandler(this.UserNamePassword_ValueChanged);
            // 
            // txtUserName
            // 
            appearance2.TextTrimming = Infragistics.Win.TextTrimming.None;
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            this.txtUserName.Appearance = appearance2;
            resources.ApplyResources(this.txtUserName, "txtUserName");
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.ValueChanged += new System.EventHandler(this.UserNamePassword_ValueChanged);
            // 
            // lblPassword
            // 
            resources.ApplyResources(appearance3, "appearance3");
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            appearance3.ForceApplyResources = "|FontData";
            this.lblPassword.Appearance = appearance3;
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // lblUserName
            // 
            resources.ApplyResources(appearance4, "appearance4");
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            appearance4.ForceApplyResources = "|FontData";
            this.lblUserName.Appearance = appearance4;
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // txtServerName
            // 
            appearance5.TextTrimming = Infragistics.Win.TextTrimming.None;
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "FontData|";
            this.txtServerName.Appearance = appearance5;
            resources.ApplyResources(this.txtServerName, "txtServerName");
            this.txtServerName.Name = "txtServerName";
            this.txtServerName.ValueChanged += new System.EventHandler(this.ServerName_ValueChanged);
            // 
            // lblServerName
            // 
            resources.ApplyResources(appearance6, "appearance6");
            resources.ApplyResources(appearance6.FontData, "appearance6.FontData");
            appearance6.ForceApplyResources = "|FontData";
            this.lblServerName.Appearance = appearance6;
            resources.ApplyResources(this.lblServerName, "lblServerName");
            this.lblServerName.Name = "lblServerName";
            // 
            // lblCredentialNote
            // 
            resources.ApplyResources(this.lblCredentialNote, "lblCredentialNote");
            this.lblCredentialNote.Name = "lblCredentialNote";
            // 
            // DialogAddNewEnterpriseServer
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lblCredentialNote);
            this.Controls.Add(this.txtServerName);
            this.Controls.Add(this.lblServerName);
            this.Controls.Add(this.groupConnectionDetails);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogAddNewEnterpriseServer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogAddNewEnterpriseServer_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupConnectionDetails)).EndInit();
            this.groupConnectionDetails.ResumeLayout(false);
            this.groupConnectionDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtServerName)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
