using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using VideoOS.Administration.WpfControls.Login;

namespace VideoOS.Administration
{
    /// <summary>
    /// The login dialog: the WPF connection control (its server login page) in a Windows Forms
    /// window. The login worker's steps are handed on as this dialog's events; the dialog closes
    /// with OK when the login completes and with Cancel when the user cancels it.
    /// </summary>
    public class ConnectionDialog : Form
    {
        private readonly LoginWorker _loginWorker = new LoginWorker();
        private readonly ConnectionModel _connectionModel;

        public event EventHandler<AuthenticateEventArgs> GetTokenCache;
        public event EventHandler<AuthenticateEventArgs> DetectVersion;
        public event EventHandler<AuthenticateEventArgs> Authenticate;
        public event EventHandler<AuthenticateEventArgs> Authorize;
        public event EventHandler<AuthenticateEventArgs> LogOnComplete;

        /// <param name="credentialsProvider">The login's settings and history</param>
        /// <param name="progressDelay">The caller's delay for the progress display; the WPF control times its own, so it is not used</param>
        public ConnectionDialog(UICredentialsProvider credentialsProvider, TimeSpan progressDelay)
        {
            _loginWorker.GetTokenCache += (sender, e) => GetTokenCache?.Invoke(this, e);
            _loginWorker.DetectVersion += (sender, e) => DetectVersion?.Invoke(this, e);
            _loginWorker.Authenticate += (sender, e) => Authenticate?.Invoke(this, e);
            _loginWorker.Authorize += (sender, e) => Authorize?.Invoke(this, e);
            _loginWorker.LogOnComplete += (sender, e) => LogOnComplete?.Invoke(this, e);

            ServerLogOnModel logOnModel = new ServerLogOnModel(credentialsProvider, _loginWorker, null);
            logOnModel.ConnectCompleted += (sender, e) => BeginInvoke(new Action(() => { DialogResult = DialogResult.OK; Close(); }));
            logOnModel.CancelRequested += (sender, e) => BeginInvoke(new Action(() => { DialogResult = DialogResult.Cancel; Close(); }));
            _connectionModel = new ConnectionModel { SubViewModel = logOnModel };
            _connectionModel.CloseEvent += (sender, e) => Close();

            Text = VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(640, 480);
            ConnectionControlHost = new ElementHost { Dock = DockStyle.Fill, Child = new ConnectionControl(_connectionModel) };
            Controls.Add(ConnectionControlHost);
        }

        /// <summary>
        /// The host of the WPF connection control (the reset password dialog is shown over it).
        /// </summary>
        public ElementHost ConnectionControlHost { get; }

        /// <summary>
        /// The result of the last login attempt; null before one has run.
        /// </summary>
        public AuthenticateEventArgs AuthenticationInfo => _loginWorker.ResultAuthenticationEventArgs;
    }
}
