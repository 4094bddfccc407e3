/*
 * Runs a modal dialog that either logs in to a server or opens a project offline, chosen by which
 * constructor is used. Each constructor puts a login or password control into panel1 and shrinks
 * panel1 and the form so that control fits exactly. Connect copies the entered values into the
 * connection or project info and starts a LoginWorker, whose Start, Connect, Cancel and Error
 * events drive the progress bar, control enabling and DialogResult. DialogResult stays None while
 * work runs; only ConnectHandler or the auto-close timer sets OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using VideoOS.Common;
using VideoOS.Common.UIThemes;
using VideoOS.UI.Common.Forms.resources;
using VideoOS.UI.Common.Forms.Properties;
using ConnectionInfo = VideoOS.Common.Login.ConnectionInfo;

namespace VideoOS.UI.Common.Forms
{
    internal partial class DialogLoginForm : Form
    {
        #region Private Fields

        /// <summary>
        /// Pixels taken off the form height when the restart warning label is hidden.
        /// </summary>
        private readonly int _messageOffset = 35;

        private IContainer components;
        private LoginWorker _loginWorker;
        /// <summary>
        /// True from OnConnect until the worker reports Connect or Cancel; OnCancel acts only while
        /// it is set, and the auto-close timer closes only while it is clear.
        /// </summary>
        private bool _isConnecting;
        /// <summary>
        /// Set by Cancelled and cleared at the next OnConnect; while set, UpdateProgress drops late
        /// reports so the cancelled text stays.
        /// </summary>
        private bool _isCancelling;
        private string _langDir;
        private Icon _applicationIcon;

        private UIConnectionInfo _uiConnectionInfo;
        private ConnectionInfo _connectionInfo;

        private OpenProjectPasswordMode _openProjectPasswordMode;
        private OpenProjectInfo _openProjectInfo;
        private OpenProjectResultDelegate _openProjectCallback;
        /// <summary>
        /// Only the open-project constructor changes this from Login.
        /// </summary>
        private DialogMode _dialogMode = DialogMode.Login;

        private ILoginControl _loginControl;
        private IOpenProjectControl _passwordControl;
        private IPreConfigureDialogHandler _preConfigureDialogHandler;
        /// <summary>
        /// Exists only in the NoPassword open-project mode.
        /// </summary>
        private Timer _autoCloseTimer;

        #endregion

        #region Constructor

        public DialogLoginForm(LoginViewMode loginViewMode, UIConnectionInfo uiConnectionInfo, string langDir, ShowRestartWarningMode showRestartWarningMode, IPreConfigureDialogHandler preConfigureDialogHandler)
        {
            _preConfigureDialogHandler = preConfigureDialogHandler;
            InitializeComponent();
            _uiConnectionInfo = uiConnectionInfo;
            _langDir = langDir;

            // Add controls
            switch (loginViewMode)
            {
                case LoginViewMode.Simple:
                    _loginControl = new SimpleLoginControl();
                    break;

                case LoginViewMode.SmartClient:
                    _loginControl = CreateSmartClientLoginWpfControl();
                    break;
            }

            SuspendLayout();

            // Show message on Server Service restart
            switch (showRestartWarningMode)
            {
                case ShowRestartWarningMode.RestartedAfterUserInActivity:
                    _restartedWarningLabel.Text = DialogLoginResources.RestartedAfterInactivityWarning;
                    break;

                case ShowRestartWarningMode.RestartedByTimeProfile:
                    _restartedWarningLabel.Text = DialogLoginResources.RestartedAfterTimeProfileWarning;
                    break;

                // No warning to show, so the label's space is removed from the form.
                default:
                    _restartedWarningLabel.Visible = false;
                    Height -= _messageOffset;
                    break;
            }

            panel1.Controls.Add(_loginControl.Control);

            // The login control is initialized before it is measured below.
            InitializeData();

            // Offset is how much taller panel1 is than the control; panel1 at 200 px with a 150 px
            // control gives 50, so panel1 and the form both lose 50 px, and a negative value grows
            // them.
            int heightOffset = panel1.Height - _loginControl.Control.Height;
            panel1.Height -= heightOffset;
            Height -= heightOffset;

            // Docking after the resize makes the control fill the now exactly-sized panel.
            _loginControl.Control.Dock = DockStyle.Fill;
            _loginControl.Control.Parent = panel1;

            ResumeLayout();
        }

        public DialogLoginForm(OpenProjectPasswordMode openProjectPasswordMode, OpenProjectInfo openProjectInfo, OpenProjectResultDelegate openProjectCallback, string langDir, Image logo, IPreConfigureDialogHandler preConfigureDialogHandler, Icon applicationIcon)
        {
            _dialogMode = DialogMode.OpenProject;
            _preConfigureDialogHandler = preConfigureDialogHandler;
            _applicationIcon = applicationIcon;
            InitializeComponent();

            BackColor = Color.White;

            _openProjectPasswordMode = openProjectPasswordMode;
            _openProjectInfo = openProjectInfo;
            _openProjectCallback = openProjectCallback;
            _uiConnectionInfo = null;
            _langDir = langDir;

            SuspendLayout();
            btnConnect.Text = DialogLoginResources.OpenProjectOpenButtonText;
            switch(openProjectPasswordMode)
            {
                // No password to enter, so Connect is hidden and Shown starts opening at once.
                case OpenProjectPasswordMode.NoPassword:
                    _passwordControl = new OpenProjectNoPwdControl();
                    btnConnect.Visible = false;
                    // One-shot timer that keeps the dialog open at least 2 seconds. If opening
                    // ends at 0.5 s, ConnectHandler sees the timer running and waits, and the tick
                    // at 2 s closes with OK. If opening still runs at 2 s, the tick only stops the
                    // timer and ConnectHandler later sets OK.
                    _autoCloseTimer = new Timer();
                    _autoCloseTimer.Interval = 2000;
                    _autoCloseTimer.Tick += new EventHandler(_autoCloseTimer_Tick);
                    _autoCloseTimer.Enabled = true;
                break;
                case OpenProjectPasswordMode.ProjectPassword:
                    _passwordControl = new OpenProjectProjPwdControl();
                    break;
                case OpenProjectPasswordMode.SourcePasswords:
                    _passwordControl = new OpenProjectSrcPwdControl();
                    if (_passwordControl != null)
                    {
                        // The control gets new PasswordSourceInfo objects built from the project's
                        // entries; OnConnect later writes the edited passwords back by Guid.
                        Dictionary<Guid, PasswordSourceInfo> pswdControlInfos = new Dictionary<Guid, PasswordSourceInfo>();
                        foreach (KeyValuePair<Guid, PasswordSourceInfo> info in _openProjectInfo.PasswordSourceInfos)
                        {
                            PasswordSourceInfo psi = new PasswordSourceInfo(info.Key, info.Value.SourceName, info.Value.SourcePassword);
                            pswdControlInfos.Add(info.Key, psi);
                        }
                        _passwordControl.Passwords = pswdControlInfos;
                    }
                    break;
            }
            _passwordControl.ProjectName = openProjectInfo.ProjectName;
            // Open-project mode never shows the restart warning, so its space is always removed.
            _restartedWarningLabel.Visible = false;
            Height -= _messageOffset;

            panel1.Controls.Add(_passwordControl as Control);
            InitializeData(logo);
            // Same fitting as the login constructor: panel1 and the form shrink by panel1's extra
            // height over the password control.
            int heightOffset = panel1.Height - (_passwordControl as Control).Height;
            panel1.Height -= heightOffset;
            Height -= heightOffset;
            (_passwordControl as Control).Dock = DockStyle.Fill;
            (_passwordControl as Control).Parent = panel1;
            ResumeLayout();
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Update status message and progress indication for ongoing login attempt.
        /// </summary>
        /// <param name="progress">Value for login progress, in range 0-1, where 0 = 0%, 1 = 100%.</param>
        /// <param name="text">Text to display with progress bar.</param>
        public void UpdateProgress(double progress, string text)
        {
            // After a cancel, progress from the still-running worker is dropped.
            if (_isCancelling)
            {
                return;
            }

            // Called from the worker's thread; BeginInvoke queues the update on the UI thread
            // without waiting.
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateProgressSafe(UpdateProgress), new object[] { progress, text });
                return;
            }

            // Progress is scaled to a whole percent and truncated: 0.375 becomes 37, 0.999 becomes
            // 99.
            loginProgressBar.Progress = (int)(progress*100);
            loginProgressBar.Text = text;
        }

        /// <summary>
        /// After showing the dialog, it will automatically login and wait for a result.
        /// </summary>
        public bool AutoLogin
        {
            set; get;
        }
        
        /// <summary>
        /// Controls that should be focussed after the dialog has been shown.
        /// </summary>
        public DialogLoginControls ControlToFocus
        {
            set; get;
        }

        /// <summary>
        /// Makes sure that username contains domain name, except for empty names
        /// </summary>
        public bool EnsureDomain
        {
            // Read only in OnConnect, for Windows authentication with a non-empty user name that
            // has no backslash.
            set; get;
        }
        #endregion

        #region Event Handlers
        private void ConnectHandler(object sender, ConnectEventArgs e)
        {
            try
            {
                // _uiConnectionInfo is null in open-project mode, so only the login settings are
                // saved.
                if (_uiConnectionInfo != null)
                {
                    _uiConnectionInfo.SaveToFile();
                }
            }
            catch
            {
                // Ignore if something happens
            }

            // Auto close timer is still running and will close the dialog.
            if (_autoCloseTimer != null && _autoCloseTimer.Enabled)
            {
                // The opening finished before the timer's 2 seconds; None keeps the dialog up and
                // the tick closes it with OK.
                DialogResult = DialogResult.None;
                _isConnecting = false;
                return;
            }

            loginProgressBar.Speed = 0;
            loginProgressBar.Progress = 0;
            loginProgressBar.Text = "";

            // The message box comes before OK so it shows while the dialog is still open.
            if (e.ShowMessage)
                Utils.ShowMessage(Properties.Resources.LoginDialogTitle, e.Message, MessageBoxButtons.OK, e.MessageBoxIcon, this);

            // OK closes the modal dialog.
            DialogResult = DialogResult.OK;

            _isConnecting = false;
        }

        private void CancelHandler(object sender, EventArgs e)
        {
            // Also runs after errors, through ErrorHandler, to return the dialog to its editable
            // state.
            EnableControls();

            loginProgressBar.Speed = 0;
            loginProgressBar.Progress = 0;
            loginProgressBar.Text = "";

            // _loginControl is null in open-project mode.
            if (_loginControl != null)
                _loginControl.SetFocus(DialogLoginControls.None);
            if (_autoCloseTimer != null)
                _autoCloseTimer.Enabled = false;
            _isConnecting = false;
        }

        private void ErrorHandler(object sender, ConnectionErrorEventArgs e)
        {
            if (_autoCloseTimer != null)
                _autoCloseTimer.Enabled = false;

            loginProgressBar.Speed = 0;
            loginProgressBar.Progress = 0;
            loginProgressBar.Text = "";

            // A wrong project password is shown inside the project-password control, an
            // OpenProjectFailedException shows no box here, and any other error gets an error box.
            if (e.Exception is ProjectPasswordWrongException)
            {
                OpenProjectProjPwdControl openProjControl = _passwordControl as OpenProjectProjPwdControl;
                openProjControl.ShowWrongPasswordMessage();
            }
            else if (!(e.Exception is OpenProjectFailedException))
            {
                Utils.ShowMessageAsError(Resources.LoginDialogTitle, e.Exception, this);
            }
            // Makes Connect visible even in NoPassword mode, where it started hidden, so a failed
            // open can be retried.
            btnConnect.Visible = true;
            CancelHandler(sender, e);
            // Set after CancelHandler so the dialog stays open after the error.
            DialogResult = DialogResult.None;
        }

        private void DialogLoginForm_Load(object sender, EventArgs e)
        {
            if (_dialogMode == DialogMode.Login)
            {
                Text = Properties.Resources.LoginDialogTitle;
                // The login control gets focus first, then picks its inner field from
                // ControlToFocus.
                _loginControl.Control.Focus();
                _loginControl.SetFocus(ControlToFocus);
            }
            else if (_dialogMode == DialogMode.OpenProject)
            {
                Text = Properties.Resources.LoginDialogOfflineTitle;
                (_passwordControl as Control).Focus();
            }
        }

        private void DialogLoginForm_Shown(object sender, EventArgs e)
        {
            // && binds tighter than ||: connects for a login with AutoLogin set, or for an
            // open-project dialog with no password.
            if (_dialogMode == DialogMode.Login && AutoLogin || _dialogMode == DialogMode.OpenProject && _openProjectPasswordMode == OpenProjectPasswordMode.NoPassword)
            {
                OnConnect(null, null);
            }
        }

        /// Gets called when DialogLoginForm is closed, releases the auto close timer.
        private void DialogLoginForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_autoCloseTimer != null)
            {
                // With the timer gone, ConnectHandler and CancelHandler skip their timer checks.
                _autoCloseTimer.Tick -= new EventHandler(_autoCloseTimer_Tick);
                _autoCloseTimer = null;
            }
        }

        private void DialogLoginForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            OnlineHelp.ShowHelp(366, this, _langDir);
            // Handled keeps the help request from passing to parent controls.
            hlpevent.Handled = true;
        }

        private void _autoCloseTimer_Tick(object sender, EventArgs e)
        {
            if (_autoCloseTimer != null)
            {
                // Disabled on the first tick, so the timer fires at most once.
                _autoCloseTimer.Enabled = false;
                // While still connecting nothing closes; since the timer is now disabled,
                // ConnectHandler sets OK when the worker finishes.
                if (!_isConnecting)
                {
                    loginProgressBar.Speed = 0;
                    loginProgressBar.Progress = 0;
                    loginProgressBar.Text = "";
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }
        #endregion

        #region Public Methods
        public bool IsCancelling()
        {
            return _isCancelling;
        }
        #endregion

        #region Private Methods
        
        // Initialize the logo and the login control.
        private void InitializeData()
        {
            // A logo that is not a WPF BitmapSource leaves the picture box empty.
            var logo = _uiConnectionInfo.LogoImage as System.Windows.Media.Imaging.BitmapSource;
            PictureLogo.Image = logo != null ? ToImage(logo) : null;
            _loginControl.Initialize(panel1, _uiConnectionInfo);
        }

        /// <summary>
        /// UIConnectionInfo holds the logo as a WPF image; the picture box takes a GDI+ one.
        /// </summary>
        private static Image ToImage(System.Windows.Media.Imaging.BitmapSource logo)
        {
            // Encodes the WPF bitmap as PNG into memory and builds a GDI+ image from those bytes;
            // the stream stays open, as GDI+ needs it for the image's lifetime.
            var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(logo));
            var stream = new System.IO.MemoryStream();
            encoder.Save(stream);
            return Image.FromStream(stream);
        }

        /// <summary>
        /// The WPF control is made in a method of its own, so WPF is loaded only for the
        /// SmartClient view and the Simple view also runs where WPF is missing (Mono).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static ILoginControl CreateSmartClientLoginWpfControl()
        {
            return new SmartClientLoginWpfControl();
        }

        private void InitializeData(Image logo)
        {
            // Open-project mode only takes the given logo; there is no login control to
            // initialize.
            PictureLogo.Image = logo;
        }

        /// <summary>
        /// Each branch sets DialogResult to None and waits for the worker's events. btnConnect
        /// carries no DialogResult: Mono closes a modal form after such a button's click even when
        /// the handler sets None again.
        /// </summary>
        private void OnConnect(object sender, EventArgs e)
        {
            // Login dialog mode
            if (_dialogMode == DialogMode.Login)
            {
                string serverAddressString;
                try
                {
                    // If base uri has http or https scheme, use that type.
                    serverAddressString = _loginControl.ServerAddress;
                    if (!Uri.IsWellFormedUriString(serverAddressString, UriKind.Absolute))
                    {
                        if (!serverAddressString.StartsWith("http://") && !serverAddressString.StartsWith("https://"))
                        {
                            serverAddressString = "http://" + serverAddressString;
                        }
                    }

                    _isCancelling = false;

                    _uiConnectionInfo.ServerTypeId = _loginControl.SelectedServerType.ServerTypeId;
                    // An address that still fails to parse throws UriFormatException, handled
                    // below by focusing the address field.
                    _uiConnectionInfo.ServerAddress = new Uri(serverAddressString);
                    _uiConnectionInfo.AuthenticationType = _loginControl.SelectedAuthenticationInfo.Type;
                    _uiConnectionInfo.UserName = _loginControl.UserName;
                    _uiConnectionInfo.Password = _loginControl.Password;
                    _uiConnectionInfo.PersistPassword = _loginControl.PersistPassword;
                    _uiConnectionInfo.AutoLogin = _loginControl.AutoLogin;
                    // Windows user names get the machine's domain added: user "operator" in domain
                    // "CORP" becomes "CORP\operator"; a null or empty domain leaves the name
                    // unchanged.
                    if (EnsureDomain && _uiConnectionInfo.AuthenticationType == AuthenticationType.Windows && !string.IsNullOrEmpty(_uiConnectionInfo.UserName) && !_uiConnectionInfo.UserName.Contains("\\"))
                    {
                        string domain = GetDomainName();
                        string userName = BuildUserNameInput(domain);
                        string password = _uiConnectionInfo.Password;
                        _uiConnectionInfo.UserName = userName;
                        _uiConnectionInfo.Password = password;
                    }

                    _connectionInfo = new ConnectionInfo(_uiConnectionInfo);
                }
                catch (UriFormatException)
                {
                    Utils.ShowMessageAsError(Resources.LoginDialogTitle, Resources.URIError, this);
                    _loginControl.SetFocus(DialogLoginControls.ServerAddress);
                    DialogResult = DialogResult.None;
                    return;
                }
                catch (UIConnectionInfoException cie)
                {
                    // A UIConnectionInfoException from any step above shows its message and keeps
                    // the dialog open with values unchanged.
                    Utils.ShowMessageAsError(Resources.LoginDialogTitle, cie.Message, this);
                    DialogResult = DialogResult.None;
                    return;
                }

                DialogResult = DialogResult.None;  // Connect instead

                // Set before the worker starts so OnCancel can stop it and the auto-close timer
                // waits for it.
                _isConnecting = true;

                CultureInfo currentCulture = CultureInfo.CurrentUICulture;
                _loginWorker = new LoginWorker(this, _uiConnectionInfo.LoginCallback, _connectionInfo, currentCulture, _preConfigureDialogHandler);
                _loginWorker.Start += StartHandler;
                _loginWorker.Connect += ConnectHandler;
                _loginWorker.Cancel += CancelHandler;
                _loginWorker.Error += ErrorHandler;
                // Returns at once; the result arrives through the four events subscribed above.
                _loginWorker.OpenConnectionAsync();
            }
            // Open project mode
            else if (_dialogMode == DialogMode.OpenProject)
            {
                _isCancelling = false;

                switch (_openProjectPasswordMode)
                {
                    case OpenProjectPasswordMode.ProjectPassword:
                        // The project password is taken only when the control holds an entry under
                        // the project-password Guid.
                        if (_passwordControl != null && _passwordControl.Passwords != null && _passwordControl.Passwords.ContainsKey(OpenProjectProjPwdControl.ProjectPasswordGuid))
                            _openProjectInfo.ProjectPassword = _passwordControl.Passwords[OpenProjectProjPwdControl.ProjectPasswordGuid].SourcePassword;
                        break;
                    case OpenProjectPasswordMode.SourcePasswords:
                        if (_passwordControl != null)
                        {
                            Dictionary<Guid, PasswordSourceInfo> pswdControlInfos = _passwordControl.Passwords;
                            // Only Guids already in the project info are updated; extra entries
                            // from the control are ignored.
                            foreach (KeyValuePair<Guid, PasswordSourceInfo> pair in pswdControlInfos)
                            {
                                if (_openProjectInfo.PasswordSourceInfos.ContainsKey(pair.Key))
                                    _openProjectInfo.PasswordSourceInfos[pair.Key].SourcePassword = pair.Value.SourcePassword;
                            }
                        }
                        break;
                    case OpenProjectPasswordMode.NoPassword:
                        break;
                }
                DialogResult = DialogResult.None; // Connect instead

                _isConnecting = true;

                CultureInfo currentCulture = CultureInfo.CurrentUICulture;
                // Same event wiring as login mode, but the worker opens the project and gets the
                // application icon.
                _loginWorker = new LoginWorker(this, _openProjectCallback, _openProjectInfo, currentCulture, _preConfigureDialogHandler, _applicationIcon);
                _loginWorker.Start += StartHandler;
                _loginWorker.Connect += ConnectHandler;
                _loginWorker.Cancel += CancelHandler;
                _loginWorker.Error += ErrorHandler;
                _loginWorker.OpenProjectAsync();
            }
        }

        private void OnCancel(object sender, EventArgs e)
        {
            // Close the login thread.
            if (_isConnecting)
            {
                // While connecting, None keeps the Cancel button's DialogResult from closing the
                // form; when idle, that button closes the dialog with Cancel.
                DialogResult = DialogResult.None;
                // The worker is told to stop first; Cancelled then marks the dialog so late
                // progress reports are dropped.
                _loginWorker.CancelConnection();
                Cancelled();
            }
        }

        private void Cancelled()
        {
            _isCancelling = true;
            loginProgressBar.Speed = 0;
            loginProgressBar.Progress = 0;
            loginProgressBar.Text = DialogLoginResources.LoginCancelled;
        }

        private void StartHandler(object sender, EventArgs e)
        {
            DisableControls();
            // A nonzero speed animates the bar while the worker runs; every handler that ends the
            // work sets it back to 0.
            loginProgressBar.Speed = 3;
        }

        private void EnableControls()
        {
            // Only the mode's own control is toggled, as the other control is null; Connect
            // follows in both modes.
            switch(_dialogMode)
            {
                case DialogMode.Login:
                    _loginControl.EnableControls();
                    break;
                case DialogMode.OpenProject:
                    _passwordControl.EnableControls();
                    break;
            }
            btnConnect.Enabled = true;
        }

        private void DisableControls()
        {
            switch (_dialogMode)
            {
                case DialogMode.Login:
                    _loginControl.DisableControls();
                    break;
                case DialogMode.OpenProject:
                    _passwordControl.DisableControls();
                    break;
            }
            btnConnect.Enabled = false;
        }

        private string GetDomainName()
        {
            string domain = null;
            try
            {
                // Any failure reading the domain gives null, which leaves the user name unchanged.
                domain = Environment.UserDomainName;
            }
            catch
            {
                // Silently Ignore
                domain = null;
            }
            return domain;
        }

        private string BuildUserNameInput(string domainName)
        {
            string userName;

            // Null or empty domain keeps the user name as entered.
            if (string.IsNullOrEmpty(domainName))
            {
                userName = _uiConnectionInfo.UserName;
            }
            else
            {
                userName = domainName + "\\" + _uiConnectionInfo.UserName;
            }

            return userName;
        }

        #endregion

        #region Public Enums
        public enum DialogMode
        {
            Login,
            OpenProject
        }
        #endregion

        #region Protected Delegates
        /// <summary>
        /// Lets UpdateProgress queue itself on the UI thread through BeginInvoke.
        /// </summary>
        protected delegate void UpdateProgressSafe(double progress, string text);
        #endregion
    }

    /// <summary>
    /// Wraps a raw window handle as an IWin32Window; Handle returns the handle given to the
    /// constructor.
    /// </summary>
    [GuidAttribute("E3652DDB-FA99-44b7-8A28-41F77719CEBF")]
    internal sealed class ExceptionMessageBoxParent : IWin32Window
    {
        private IntPtr _hwnd;

        public IntPtr Handle
        {
            get { return _hwnd; }
        }

        internal ExceptionMessageBoxParent(IntPtr hwnd)
        {
            _hwnd = hwnd;
        }
    }
}
