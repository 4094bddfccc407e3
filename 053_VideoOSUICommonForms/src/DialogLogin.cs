using System;
using System.IO;
using System.Windows.Forms;

using VideoOS.Common;
using VideoOS.Common.UIThemes;
using VideoOS.UI.Common.Forms;
using VideoOS.UI.Common.Forms.Properties;


namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Shows the Login/AutoLogin dialog and owns the actual execution or abort of the login.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class is a base class, containing all required members to let the user log in on a collector.
    /// Inherit from this class and add new members on subclass level.
    /// </para>
    /// <para>
    /// When used inline, inherit this class and use it as it is.
    /// When used in a separate thread, inherit this class, implement the proper event handler(s)
    /// to determine the proper behaviour.
    /// </para>
    /// </remarks>
    public class DialogLogin
    {
        #region Private members
        private LoginViewMode _logOnViewMode;
        private UIConnectionInfo _uiConnectionInfo;
        private string _langDir;
        private DialogLoginForm _loginForm;
        private IPreConfigureDialogHandler _preConfigureDialogHandler;
        #endregion
        #region public members

        /// <summary>
        /// A boolean value indicating if the dialog should ensure that a domain name is always included in username
        /// </summary>
        public bool EnsureDomain { get; set; }

        /// <summary>
        /// A enum value indicating what conditions for showing restarting the mobileserver, information on the login page. 
        /// Default is <b>NoWarning</b>
        /// </summary>
        public ShowRestartWarningMode ShowRestartedWarning { get; set; }

        /// <summary>
        /// Set by ErrorHandler and never reset here.
        /// </summary>
        public bool _errorOcurred;
        #endregion

        #region constructor


        /// <summary>
        /// Sets up dialog class for the simple login use case
        /// </summary>
        /// <param name="logOnViewMode"></param>
        /// <param name="uiConnectionInfo"></param>
        /// <param name="langDir"></param>
        public DialogLogin(LoginViewMode logOnViewMode, UIConnectionInfo uiConnectionInfo, string langDir)
            : this(logOnViewMode, uiConnectionInfo, langDir, null)
        {
        }

        /// <summary>
        /// Sets up the new Login dialog class
        /// </summary>
        /// <param name="loginViewMode">What login mode to use</param>
        /// <param name="uiConnectionInfo">Connectioin info</param>
        /// <param name="langDir">Directory containing lang strings</param>
        /// <param name="preConfigureDialogHandler"></param>
        public DialogLogin(LoginViewMode loginViewMode, UIConnectionInfo uiConnectionInfo, string langDir,
                           IPreConfigureDialogHandler preConfigureDialogHandler)
        {
            _logOnViewMode = loginViewMode;
            _uiConnectionInfo = uiConnectionInfo;
            _langDir = langDir;
            _preConfigureDialogHandler = preConfigureDialogHandler;
            ShowRestartedWarning = ShowRestartWarningMode.NoWarning;
        }

        #endregion

        #region Login

        /// <summary>
        /// Show the login dialog and setup the controls
        /// </summary>
        /// <returns></returns>
        public DialogResult Show()
        {
            // Returns None when nothing is missing; any other value names the control to focus,
            // and auto-login is then not enabled.
            var initControlToFocus = _uiConnectionInfo.ValidateAndCollect();
            // Must run before the form is built, because it may change ShowRestartedWarning and
            // AutoLogin, which the form receives.
            HandleShowRestartedWarningMode();
            _loginForm = new DialogLoginForm(_logOnViewMode, _uiConnectionInfo, _langDir, this.ShowRestartedWarning, _preConfigureDialogHandler);
            if (_preConfigureDialogHandler != null)
            {
                // Runs after the form is constructed and before it is shown.
                _preConfigureDialogHandler.PreConfigureDialog(_loginForm);
            }
            _loginForm.EnsureDomain = this.EnsureDomain;
            if (initControlToFocus == DialogLoginControls.None)
            {
                // DisableAutoLogin overrides a stored AutoLogin setting.
                _loginForm.AutoLogin = _uiConnectionInfo.AutoLogin && !_uiConnectionInfo.DisableAutoLogin;
            }
            else
            {
                _loginForm.ControlToFocus = initControlToFocus;
            }
            DialogResult loginResult = _loginForm.ShowDialog();
            // Static, so after the first dialog closes, every later Show in the process drops the
            // restart warning.
            _isFirstLogin = false;
            // Clearing the field makes UpdateProgress a no-op once the dialog is closed.
            _loginForm.Dispose();
            _loginForm = null;
            return loginResult;
        }

        /// <summary>
        /// See if we have a login form currently displayed and if so update the progress indicator.
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="text"></param>
        public void UpdateProgress(double progress, string text)
        {
            // Nothing is updated while no dialog is open.
            if (_loginForm != null)
            {
                _loginForm.UpdateProgress(progress,text);
            }
        }

        /// <summary>
        /// Handler showing a message upon connect.
        /// </summary>
        /// <remarks>
        /// Shows an information message when the connect result asks for it.
        /// </remarks>
        /// <param name="sender">The object that fired this event</param>
        /// <param name="e">Event argument</param>
        private void ConnectHandler(object sender, ConnectEventArgs e)
        {
            if (e.ShowMessage)
            {
                Utils.ShowMessageAsInformation(Resources.LoginDialogTitle, e.Message, null);
            }
        }

        /// <summary>
        /// Handler getting invoked when the user cancels.
        /// </summary>
        /// <remarks>
        /// Does nothing.
        /// </remarks>
        /// <param name="sender">The object that fired this event</param>
        /// <param name="e">Event argument</param>
        private void CancelHandler(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handler getting invoked when an error occurs.
        /// </summary>
        /// <remarks>
        /// Shows a message box with the error and marks that an error occurred.
        /// </remarks>
        /// <param name="sender">The object that fired this event</param>
        /// <param name="e">Event argument</param>
        private void ErrorHandler(object sender, ConnectionErrorEventArgs e)
        {
            CancelHandler(sender, e);
            Utils.ShowMessageAsError(Resources.LoginDialogTitle, e.Exception, null);
            _errorOcurred = true;
        }

        /// <summary>
        /// Handle different conditions related to showing restarted service warnings
        /// </summary>
        void HandleShowRestartedWarningMode()
        {
            if (!_isFirstLogin)
            {
                ShowRestartedWarning = ShowRestartWarningMode.NoWarning; // Only alert the user on first login after restart
            }
            // Either restart warning turns auto-login off so the form is shown with the warning
            // instead of connecting at once.
            if (ShowRestartedWarning == ShowRestartWarningMode.RestartedAfterUserInActivity || ShowRestartedWarning == ShowRestartWarningMode.RestartedByTimeProfile)
            {
                _uiConnectionInfo.AutoLogin = false;
            }
        }
        static bool _isFirstLogin = true;

        #endregion
    }
}
