using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Security;
using System.Globalization;
using System.Diagnostics;
using System.Web;
using System.Windows.Forms;
using System.IO;
using VideoOS.IdentityServer.Common;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.SDK.UI.Properties;
using VideoOS.Platform.Util;
using Environment = VideoOS.Platform.SDK.Environment;

namespace VideoOS.Platform.SDK.UI.LoginDialog
{
    // The SDK UI's own texts; the SDK's namespace VideoOS.Platform.SDK.Resources would hide them.
    using Resources = VideoOS.Platform.SDK.UI.Properties.Resources;
    // The SDK's Environment (AddServer, Login); the SDK UI's own Environment class would hide the alias above.
    using Environment = VideoOS.Platform.SDK.Environment;

    /// <summary>
    /// Login dialog  that usually is shown when a user logs on to a Video OS system.
    /// Add a call to this dialog in the initialization of the DRARIVEL plugin if users of the plugin need to access the management server 
    /// To use this login dialog - just call
    ///   DialogLoginForm form = new DialogLoginForm(new SetLoginResultDelegate(SetLoginResult));
    ///   form.ShowDialog()
    ///
    /// </summary>
    public class DialogLoginForm : Form
    {
        /// <summary>
        /// Placeholders in order: URL scheme, host name, URL-encoded user name, and the current UI
        /// culture name. Formatting uses the invariant culture so that only these values vary.
        /// </summary>
        private static string ChangePasswordUrl = "{0}://{1}/IDP/Identity/Account/Manage/ChangePassword?Username={2}&Culture={3}";

        /// <summary>
        /// Deprecated, use MasterOnly property instead
        /// </summary>
        [Obsolete("Deprecated")]
        public enum ServerConfigurationEnum
        {
            /// <summary>
            /// Deprecated, here for backwards compatibility
            /// </summary>
            MasterAndSlaves = 0,
            /// <summary>
            /// Deprecated, here for backwards compatibility
            /// </summary>
            MasterOnly = 1,
            /// <summary>
            /// When multiple management servers are configured,
            /// each management server is reachable individually and has its own encryption setting (secure or not secure)
            /// </summary>
            AllServersIndividually = 2
        }

        /// <summary>
        /// Deprecated, use MasterOnly property instead
        /// </summary>
        // ReSharper disable once FieldCanBeMadeReadOnly.Global
        // ReSharper disable once InconsistentNaming ReSharper disable once MemberCanBePrivate.Global
        [Obsolete("Deprecated, use MasterOnly property instead")]
        public ServerConfigurationEnum ServerConfiguration = ServerConfigurationEnum.AllServersIndividually;   //default is AllServersIndividually


        /// <summary>
        /// Defines which management servers to include in this login.
        /// True: Only the management server itself (default); False: Includes all failover servers as well.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool MasterOnly { get; set; } = true;
        /// <summary>
        /// Deprecated
        /// </summary>
        public delegate void SetLoginResultDelegate(bool connected);

        /// <summary>
        /// Called with true when the login form has logged in to a Management Server.
        /// </summary>
        private SetLoginResultDelegate setLoginResultDelegate;

        #region Private

        private LoginWorker _loginWorker;
        private bool _isConnecting;
        private bool _isCancelling;
        private Guid _integrationId;
        private string _integrationName;
        private string _version;
        private string _manufacturerName;
        private UIConnectionInfo _uiConnectionInfo;
        private ConnectionInfo _connectionInfo;

        #endregion

        #region UserControls

        private LoginControl loginControl;

        private bool _autoLogin;
        /// <summary>
        /// Set if the Login form should connect to Management server on load of the form, without user interaction
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AutoLogin
        {
            // Reads only the local field. The value held in _uiConnectionInfo can differ, for
            // example after OnConnect copies the checkbox state into it.
            get
            {
                return _autoLogin;
            }
            set
            {
                _autoLogin = value;
                // The constructor sets this property before DialogLoginInit creates
                // _uiConnectionInfo, so at that point only the field is stored. Line 255 later
                // overwrites it with the value loaded from the history file.
                if (_uiConnectionInfo != null)
                {
                    _uiConnectionInfo.AutoLogin = value;
                }
            }
        }

        private bool _disableAutoLogin;
        /// <summary>
        /// Set this property to 'True' to disable the auto-login behaviour of the login form
        /// (e.g. because the calling code indicates that auto login is not possible because of not enough information).
        /// If this is set, the AutoLogin property is set to 'false' internally
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisableAutoLogin
        {
            get
            {
                return _disableAutoLogin;
            }
            set
            {
                _disableAutoLogin = value;
                // As with AutoLogin, the constructor's default is only stored in the field. Only
                // values set after construction reach _uiConnectionInfo and the login control.
                if (_uiConnectionInfo != null)
                {
                    _uiConnectionInfo.DisableAutoLogin = value;
                    if (value)
                    {
                        // Disabling also clears the stored auto-login flag and the control's
                        // checkbox, so a saved auto-login cannot fire on Shown.
                        _uiConnectionInfo.AutoLogin = false;
                        if (loginControl != null)
                        {
                            loginControl.SetAutoOff();
                        }
                    }
                }
            }
        }

        private DialogLoginControls _controlToFocus = DialogLoginControls.UserName;
        /// <summary>
        /// Specifies what control in the Login dialog to give focus to after Login Dialog is activated
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal DialogLoginControls ControlToFocus
        {
            get { return _controlToFocus; }
            set { _controlToFocus = value; }
        }

        /// <summary>
        /// Should we check for domain information and use the fully qualified domain username, when logging in with Active Directory
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EnsureDomain { get; set; } = false;

        #region Login progress bar
        /// <summary>
        /// First progress step, shown as 20 on the 0–100 bar (0.2 * 100).
        /// </summary>
        private readonly double _loginProgress = 0.2;

        #endregion

        /// <summary>
        /// overview initialization
        /// <para>
        /// initialization the instance of the class DialogLoginForm
        /// </para>
        /// </summary>
        /// <param name="setLoginResult">
        /// A delegate to use to tell the login manager that user has logged in
        /// <para>DIT: Was called once the login is successful, however it is no longer used, so it can be set to null in the call</para>
        /// </param>
        /// <remarks>
        /// <para>
        /// DIT: Recommend to use constructor with additional parameters (to ensure logging shows integration information)
        /// </para>
        /// </remarks>
        public DialogLoginForm(SetLoginResultDelegate setLoginResult)
        {
            // Must run first because PictureLogo, panel1 and the buttons are created here.
            InitializeComponent();
            AutoLogin = false;  // Default setting
            DisableAutoLogin = false;   // Default setting
            setLoginResultDelegate = setLoginResult;
            PictureLogo.Image = Resources.LogonLogo;
            // Runs last so that history data and the login control are set up after the default
            // flags above.
            DialogLoginInit();
        }

        /// <summary>
        /// Overview initialization
        /// <para>
        /// initialization the instance of the class DialogLoginForm with additional parameters that will be logged by server (for troubleshooting clients and integrations)
        /// </para>
        /// </summary>
        /// <param name="setLoginResult">
        /// A delegate to use to tell the login manager that user has logged in
        /// <para>DIT: Was called once the login is successful, however it is no longer used, so it can be set to null in the call</para>
        /// </param>
        /// <param name="integrationId">
        /// Unique Id of Integration.
        /// <para>DIT: This is constant in the entire integration script, so it will be known in all generations of your plugin</para>
        /// </param>
        /// <param name="integrationName">
        /// Name of the integration.
        /// <para>DIT: This is not a unique name, so it can change over time (but must not be localized)</para>
        /// </param>
        /// <param name="version">
        /// Version of the integration.
        /// <para>DIT: This is not a unique name, so it can change over time (but must not be localized)</para>
        /// </param>
        /// <param name="manufacturerName">
        /// Manufacturer of the integration.
        /// <para>DIT: This is not a unique name, so it can change over time (but must not be localized)</para>
        /// </param>
        public DialogLoginForm(SetLoginResultDelegate setLoginResult, Guid integrationId, string integrationName, string version, string manufacturerName) : this(setLoginResult)
        {
            _integrationId = integrationId;
            _integrationName = integrationName;
            _version = version;
            _manufacturerName = manufacturerName;
        }

        /// <summary>
        /// The logo that is displayed in the upper left corner
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image LoginLogoImage
        {
            set
            {
                PictureLogo.Image = (Image)value;
            }
        }

        private void DialogLoginInit()
        {
            LoginCallback loginCallback = new LoginCallback(ValidateLoginCallback);
            _uiConnectionInfo = new UIConnectionInfo(loginCallback);

            // Use history file to predefine fields
            string histPath = Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "PRIBEZO"), "LoginHistory.xml");
            _uiConnectionInfo.HistoryFile = histPath;

            // Takes the auto-login flag as loaded for this history, replacing the false default
            // set by the constructor.
            AutoLogin = _uiConnectionInfo.AutoLogin;

            loginControl = new LoginControl();
            SuspendLayout();
            panel1.Controls.Add(loginControl);
            InitializeData();
            loginControl.ChangePasswordClicked += LoginControl_ChangePasswordClicked;

            // The panel and the form shrink by the same amount so the panel fits the login control
            // exactly. For a panel of 300 and a control of 220, both shrink by 80. A taller
            // control gives a negative value and the form grows.
            int height = panel1.Height - loginControl.Height;
            panel1.Height -= height;
            Height -= height;

            loginControl.Dock = DockStyle.Fill;
            loginControl.Parent = panel1;
            ResumeLayout();
        }

        /// <summary>
        /// Login callback handed to the worker. Every path ends in a result: specific login
        /// failures map to their own messages, and anything else, including cancellation, becomes
        /// LoginErrorUnknown. In each failure case the configured servers are removed first.
        /// </summary>
        private DialogLoginResult ValidateLoginCallback(ConnectionInfo connectionInfo)
        {
            try
            {
                string msg = string.Empty;
                string userName = connectionInfo.UserName;
                SecureString password = connectionInfo.Password;

                // Cancellation is signalled by throwing. The outer catch logs it and returns the
                // generic failure result.
                CheckForCancellation(connectionInfo);

                LoginProgressChanged(_loginProgress, Resources.LoginProgressTextConnect);
                string authType = "Basic";

                if (connectionInfo.AuthenticationType == AuthenticationType.Windows)
                {
                    authType = "Negotiate";
                    if (!string.IsNullOrEmpty(connectionInfo.DomainName) && !userName.Contains(@"\"))
                    {
                        userName = connectionInfo.DomainName + @"\" + connectionInfo.UserName;
                    }
                }

                // WindowsDefault sends an empty user name and a null password to
                // BuildNetworkCredential with Negotiate.
                if (connectionInfo.AuthenticationType == AuthenticationType.WindowsDefault)
                {
                    authType = "Negotiate";
                    userName = "";
                    password = null;
                }

                var credCache = new CredentialCache();
                NetworkCredential nc = null;
                // With an external provider no NetworkCredential is built, so nc stays null and
                // null is what gets stored at line 329.
                if (connectionInfo.AuthenticationType == AuthenticationType.ExternalProvider)
                {
                    authType = "External";
                    userName = "";
                    password = null;
                    // Existing servers are cleared before adding, so only this one server entry is
                    // configured for the login.
                    Environment.RemoveAllServers();
                    Environment.AddServerOAuth(connectionInfo.SecureOnly, connectionInfo.ServerAddress, connectionInfo.DrarivelTokenCache, MasterOnly);
                }
                else
                {
                    nc = VideoOS.Platform.Login.Util.BuildNetworkCredential(userName, password, authType);
                    credCache.Add(connectionInfo.ServerAddress, authType, nc);
                    Environment.RemoveAllServers();
                    Environment.AddServer(connectionInfo.SecureOnly, connectionInfo.ServerAddress, credCache, MasterOnly);
                }

                // Checked again before Environment.Login, so a cancel during server setup skips
                // the login call.
                CheckForCancellation(connectionInfo);

                DialogLoginResult loginResult = null;

                try
                {
                    // Guid.Empty means the one-argument constructor was used and no integration
                    // details were given.
                    if (_integrationId != Guid.Empty)
                        Environment.Login(connectionInfo.ServerAddress, _integrationId, _integrationName, _version, _manufacturerName, MasterOnly);
                    else
                        Environment.Login(connectionInfo.ServerAddress, MasterOnly);
                    // The credentials are recorded on the environment manager only after Login
                    // returns without throwing.
                    EnvironmentManager.Instance.LoginNetworkCredential = nc;
                    EnvironmentManager.Instance.LoginAuthType = authType;

                    EnvironmentManager.Instance.LoginCredentialCache = credCache;
                }
                catch (ServerNotFoundDRARIVELException)
                {
                    VideoOS.Platform.SDK.Environment.RemoveAllServers();
                    loginResult = new DialogLoginResult(false, Resources.LoginErrorServerNotFound);
                }
                catch (InvalidCredentialsDRARIVELException)
                {
                    VideoOS.Platform.SDK.Environment.RemoveAllServers();
                    loginResult = new DialogLoginResult(false, Resources.LoginErrorUserNotOk);
                }
                catch (VideoOS.Platform.NotAuthorizedDRARIVELException)
                {
                    VideoOS.Platform.SDK.Environment.RemoveAllServers();
                    loginResult = new DialogLoginResult(false, Resources.LoginErrorUserNotOk);
                }
                catch (VideoOS.Platform.NotDualAuthorizedDRARIVELException)
                {
                    VideoOS.Platform.SDK.Environment.RemoveAllServers();
                    loginResult = new DialogLoginResult(false, Resources.LoginErrorDualLoginRequiredOk);
                }
                catch (ChangePasswordDRARIVELException)
                {
                    VideoOS.Platform.SDK.Environment.RemoveAllServers();
                    loginResult = new DialogLoginResult(false, Resources.LoginErrorChangePassword);
                }
                catch (LockedOutDRARIVELException)
                {
                    VideoOS.Platform.SDK.Environment.RemoveAllServers();
                    loginResult = new DialogLoginResult(false, Resources.LoginErrorLockedOut);
                }
                catch (System.Exception)
                {
                    VideoOS.Platform.SDK.Environment.RemoveAllServers();
                    loginResult = new DialogLoginResult(false, Resources.LoginErrorUnknown);
                }

                // Still null only when no catch ran, that is, when the login succeeded.
                if (loginResult == null)
                {
                    LoginProgressChanged(1, "");
                    if (setLoginResultDelegate != null)
                        setLoginResultDelegate(true);

                    // returns a new object with the property set to 'true'
                    loginResult = new DialogLoginResult(true, msg, MessageBoxIcon.Information);
                }

                return loginResult;
            }
            catch (System.Exception innerException)
            {
                // Reached for cancellation and for failures outside the inner try, such as server
                // setup.
                EnvironmentManager.Instance.ExceptionHandler("LoginManager", innerException);
            }
            VideoOS.Platform.SDK.Environment.RemoveAllServers();
            return new DialogLoginResult(false, Resources.LoginErrorUnknown);
        }

        // start connecting
        private void LoginProgressChanged(double progress, string text)
        {
            UpdateProgress(progress, text);
        }

        private static void CheckForCancellation(ConnectionInfo connectionInfo)
        {
            if (connectionInfo.IsCancelled)
                throw new System.Exception(Resources.LoginErrorCancelled);
        }

        // update Progress bar
        protected delegate void UpdateProgressSafe(double progress, string text);
        /// <summary>
        /// Update the login process bar
        /// </summary>
        /// <param name="progress">Progress in 0.0 to 1.0</param>
        /// <param name="text">Text to display in the process bar</param>
        public void UpdateProgress(double progress, string text)
        {
            // Once a cancel has started, progress updates that arrive late from the login path are
            // dropped so they cannot overwrite the "cancelled" text.
            if (_isCancelling == true)
                return;
            // prevent cross thread exceptions
            if (InvokeRequired)
            {
                // BeginInvoke queues the update without blocking the calling thread while it waits
                // for the UI thread.
                BeginInvoke(new UpdateProgressSafe(UpdateProgress), new object[] { progress, text });
                return;
            }

            // Converts the 0.0–1.0 fraction to a percentage. 0.2 gives 20 and 1 gives 100;
            // fractional parts are truncated.
            loginProgressBar.Progress = (int)(progress * 100.0);
            loginProgressBar.Text = text;
        }

        private void DialogLoginForm_Load(object sender, System.EventArgs e)
        {
            Text = Resources.LoginDialogTitle;

            loginControl.Focus();
            loginControl.SetFocus(ControlToFocus);
        }

        private void DialogLoginForm_Shown(object sender, System.EventArgs e)
        {
            // Runs on Shown rather than Load, so the window is visible before the automatic
            // connect starts.
            if (_uiConnectionInfo.AutoLogin == true && _uiConnectionInfo.DisableAutoLogin == false)
            {
                OnConnect(null, null);
            }
        }

        private void InitializeData()
        {
            loginControl.Initialize(panel1, _uiConnectionInfo);
        }

        private void LoginControl_ChangePasswordClicked(object sender, EventArgs e)
        {
            ChangePassword();
        }

        private async void ChangePassword()
        {

            Uri siteUri;
            try
            {
                siteUri = VideoOS.Platform.Util.UrlUtil.BuildUri(loginControl.ServerAddress);
            }
            catch (DRARIVELException)
            {
                MessageBox.Show(Resources.URIError, Resources.LoginDialogTitle);
                loginControl.SetFocus(DialogLoginControls.ServerAddress);
                return;
            }
            string serverScheme = siteUri.Scheme;
            if (loginControl.SecureOnly)
            {
                // SecureOnly forces https for the password page, whatever scheme was typed.
                serverScheme = Uri.UriSchemeHttps;
            }
            // A relative Uri: "idp" is resolved against the server address under standard Uri
            // rules, replacing the last path segment when there is no trailing slash.
            var siteAddressWithIdp = new Uri(siteUri, "idp");

            // Discover IDP server version and fail with error message if its major version is lower than 21
            var client = new DiscoveryClientFactory().Create(new List<Uri> { siteAddressWithIdp });
            var discoveryResponse = await client.GetAsync();
            // Both a discovery error and a major version below 21 produce the same error box, and
            // no page is opened.
            if (discoveryResponse.IsError || discoveryResponse.ServerMajorVersion < 21)
            {
                MessageBox.Show(Resources.ChangePasswordServerError, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Process.Start with a URL opens it in the default handler, normally the browser. The
            // user name is URL-encoded so characters such as '\' or '&' cannot break the query
            // string.
            Process.Start(new ProcessStartInfo(string.Format(CultureInfo.InvariantCulture, ChangePasswordUrl, serverScheme, siteUri.DnsSafeHost, HttpUtility.UrlEncode(loginControl.UserName), CultureInfo.CurrentUICulture.Name)));
        }

        // Event when user clicks the connect button
        private void OnConnect(object sender, System.EventArgs e)
        {
            try
            {
                // Cleared so that UpdateProgress shows progress again after an earlier cancel.
                _isCancelling = false;

                // BuildUri refuses an address that it cannot parse (an empty one too) with a
                // DRARIVELException, which is handled below by refocusing the address field.
                _uiConnectionInfo.ServerAddress = VideoOS.Platform.Util.UrlUtil.BuildUri(loginControl.ServerAddress);
                _uiConnectionInfo.AuthenticationType = loginControl.SelectedAuthenticationInfo.Type;
                _uiConnectionInfo.UserName = loginControl.UserName;
                _uiConnectionInfo.Password = loginControl.Password;
                _uiConnectionInfo.SecureOnly = loginControl.SecureOnly;
                _uiConnectionInfo.PersistPassword = loginControl.PersistPassword;
                _uiConnectionInfo.AutoLogin = loginControl.AutoLogin;
                _uiConnectionInfo.IdpExternalProviderInfo = loginControl.IdpExternalProviderInfo;

                // Qualification applies only with EnsureDomain, Windows authentication, and a
                // non-empty name that has no backslash.
                if (EnsureDomain && _uiConnectionInfo.AuthenticationType == AuthenticationType.Windows && !string.IsNullOrEmpty(_uiConnectionInfo.UserName) && !_uiConnectionInfo.UserName.Contains(@"\"))
                {
                    // GetDomainName returns null on failure. BuildUserNameInput then keeps the
                    // name unchanged.
                    string domainName = GetDomainName();
                    string userName = BuildUserNameInput(domainName);
                    // The userName parameter must be in a UPN, Flat, or Down-Level Logon Name format
                    // for example,
                    // UPN: "someone@example.com"
                    // Flat: "example.com\someone"
                    // Down-Level Logon Name: "example\someone"
                    SecureString secureString = _uiConnectionInfo.Password;
                    // The qualified name is written back to the control so the user sees what was
                    // sent and the history stores it.
                    loginControl.SetUserNamePassword(userName, secureString);
                    _uiConnectionInfo.UserName = userName;
                    _uiConnectionInfo.Password = secureString;
                }
                _connectionInfo = new ConnectionInfo(_uiConnectionInfo);
            }
            catch (Exception ex) when (ex is UriFormatException || ex is DRARIVELException)
            {
                MessageBox.Show(Resources.URIError, Resources.LoginDialogTitle);
                loginControl.SetFocus(DialogLoginControls.ServerAddress);
                // btnConnect has DialogResult.OK, which would close the form after the click.
                // Resetting it to None keeps the form open.
                DialogResult = DialogResult.None; // Stay in form
                return;
            }
            catch (UIConnectionInfoException cex)
            {
                EnvironmentManager.Instance.ExceptionHandler(Resources.LoginDialogTitle, cex.Message, cex);
                DialogResult = DialogResult.None;
                return;
            }

            // Also reset on the success path: the form must stay open until ConnectHandler sets OK
            // itself.
            DialogResult = DialogResult.None;

            _isConnecting = true;

            // The UI culture is captured here, on the UI thread, and passed to the worker.
            CultureInfo culture = CultureInfo.CurrentUICulture;

            _loginWorker = new LoginWorker(this, _uiConnectionInfo.LoginCallback, _connectionInfo, culture);
            // Handlers are attached before OpenConnectionAsync so that no event is missed.
            _loginWorker.Start += StartHandler;
            _loginWorker.Connect += ConnectHandler;
            _loginWorker.Cancel += CancelHandler;
            _loginWorker.Error += ErrorHandler;
            _loginWorker.OpenConnectionAsync();
        }

        // event on cancel button
        private void OnCancel(object sender, System.EventArgs e)
        {
            // With no connection in progress, the form simply closes. During a connect, the worker
            // is cancelled and the bar is reset before closing.
            if (_isConnecting)
            {
                DialogResult = DialogResult.None; // Stay in form
                _loginWorker.CancelConnection();
                Cancelled();
            }
            Close();
        }

        private void Cancelled()
        {
            // Blocks further progress updates; OnConnect clears this flag on the next attempt.
            _isCancelling = true;
            loginProgressBar.Speed = 0;
            loginProgressBar.Progress = 0;
            loginProgressBar.Text = Resources.LoginCancelled;
        }

        private void StartHandler(object sender, EventArgs e)
        {
            DisableControls();
            loginProgressBar.Speed = 3;
        }

        private void ConnectHandler(object sender, ConnectEventArgs e)
        {
            try
            {
                // A failure to save the history is ignored, so the successful login still closes
                // the dialog.
                _uiConnectionInfo.SaveToFile();
            }
            catch
            {//no handler
            }
            loginProgressBar.Speed = 0;
            loginProgressBar.Progress = 0;
            loginProgressBar.Text = "";

            // The message box appears only when the result carried a non-empty message.
            if (e.ShowMessage)
            {
                MessageBox.Show(e.Message,
                    VideoOS.Platform.SDK.UI.Properties.Resources.LoginDialogTitle,
                    MessageBoxButtons.OK,
                    e.MessageBoxIcon);
            }

            DialogResult = DialogResult.OK;
            Close();
        }
        private void CancelHandler(object sender, EventArgs e)
        {
            EnableControls();
            loginProgressBar.Speed = 0;
            loginProgressBar.Progress = 0;
            loginProgressBar.Text = "";
            loginControl.SetFocus(DialogLoginControls.None);
            _isConnecting = false;
        }

        private void ErrorHandler(object sender, ConnectionErrorEventArgs e)
        {
            loginProgressBar.Speed = 0;
            loginProgressBar.Progress = 0;
            loginProgressBar.Text = "";
            EnvironmentManager.Instance.ExceptionDialog(Resources.LoginDialogTitle, e.Exception);
            // Reuses CancelHandler to re-enable the controls and clear _isConnecting, so the user
            // can try again.
            CancelHandler(sender, e);
            // Set after CancelHandler so the form stays open after an error.
            DialogResult = DialogResult.None;
        }

        //Enable all controls
        private void EnableControls()
        {
            loginControl.EnableControls();
            btnConnect.Enabled = true;
        }
        //Disable controls while connecting
        private void DisableControls()
        {
            loginControl.DisableControls();
            btnConnect.Enabled = false;
        }
        /// <summary>
        /// Any exception from reading UserDomainName becomes null, which means the name is not
        /// qualified.
        /// </summary>
        private static string GetDomainName()
        {
            string domainName = null;
            try
            {
                domainName = System.Environment.UserDomainName;
            }
            catch
            {
                domainName = null; // Not running on a domain/security context not present
            }
            return domainName;
        }

        private string BuildUserNameInput(string domainName)
        {
            string userName;
            if (string.IsNullOrEmpty(domainName))
            {
                userName = _uiConnectionInfo.UserName;
            }
            else
            {
                userName = domainName + @"\" + _uiConnectionInfo.UserName;
            }

            return userName;
        }

        #endregion Private

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox PictureLogo;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnConnect;
        private VideoOS.UI.Common.Forms.Login.LoginProgressBar loginProgressBar;
        private Panel panel1;
        private Line _lowerHorizontalLine;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogLoginForm));
            this.PictureLogo = new System.Windows.Forms.PictureBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.loginProgressBar = new VideoOS.UI.Common.Forms.Login.LoginProgressBar();
            this._lowerHorizontalLine = new VideoOS.Platform.SDK.UI.LoginDialog.Line();
            ((System.ComponentModel.ISupportInitialize)(this.PictureLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // PictureLogo
            // 
            resources.ApplyResources(this.PictureLogo, "PictureLogo");
            this.PictureLogo.Name = "PictureLogo";
            this.PictureLogo.TabStop = false;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.OnConnect);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // loginProgressBar
            // 
            resources.ApplyResources(this.loginProgressBar, "loginProgressBar");
            this.loginProgressBar.BackColor = System.Drawing.Color.LightBlue;
            this.loginProgressBar.GradientColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(73)))), ((int)(((byte)(116)))));
            this.loginProgressBar.GradientColor2 = System.Drawing.Color.LightBlue;
            this.loginProgressBar.Interval = 10;
            this.loginProgressBar.Name = "loginProgressBar";
            this.loginProgressBar.Progress = 0;
            this.loginProgressBar.ScrollWay = VideoOS.UI.Common.Forms.Login.LoginProgressBar.SCROLLGRADIENTALIGN.HORIZONTAL;
            this.loginProgressBar.Speed = 0;
            // 
            // _lowerHorizontalLine
            // 
            resources.ApplyResources(this._lowerHorizontalLine, "_lowerHorizontalLine");
            this._lowerHorizontalLine.Name = "_lowerHorizontalLine";
            // 
            // DialogLoginForm
            // 
            this.AcceptButton = this.btnConnect;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.loginProgressBar);
            this.Controls.Add(this._lowerHorizontalLine);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.PictureLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogLoginForm";
            this.Load += new System.EventHandler(this.DialogLoginForm_Load);
            this.Shown += new System.EventHandler(this.DialogLoginForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.PictureLogo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// Connect arguments
    /// </summary>
    internal sealed class ConnectEventArgs : System.EventArgs
    {
        /// <summary>
        /// Message
        /// </summary>
        private string _message;
        /// <summary>
        /// Icon
        /// </summary>
        private MessageBoxIcon _icon;

        /// <summary>
        /// Show the message box
        /// </summary>
        internal bool ShowMessage
        {
            // An empty or null message means no message box, so the default constructor produces a
            // silent success.
            get { return !string.IsNullOrEmpty(_message); }
        }

        /// <summary>
        /// Message
        /// </summary>
        internal string Message
        {
            get { return _message; }
        }

        /// <summary>
        /// Icon
        /// </summary>
        internal MessageBoxIcon MessageBoxIcon
        {
            get { return _icon; }
        }

        /// <summary>
        /// Default initiialization
        /// </summary>
        internal ConnectEventArgs()
        {
        }

        /// <summary>
        /// Initialization with parameters
        /// </summary>
        /// <param name="message"></param>
        /// <param name="icon"></param>
        internal ConnectEventArgs(string message, MessageBoxIcon icon)
        {
            _message = message;
            _icon = icon;
        }
    }

    internal sealed class ConnectionErrorEventArgs : System.EventArgs
    {
        private System.Exception _exception;
        internal System.Exception Exception
        {
            get { return _exception; }
        }

        internal ConnectionErrorEventArgs(System.Exception ex)
        {
            _exception = ex;
        }
    }
}
