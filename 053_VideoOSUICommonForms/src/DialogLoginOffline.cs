/*
 * Wraps a login form in a single modal show. The constructor only stores its arguments. Show
 * builds a fresh DialogLoginForm from them, lets an optional handler adjust it, runs it modally,
 * then disposes it and drops the reference. While the dialog is open, UpdateProgress and
 * IsCancelling forward to that form. Outside a Show call, progress is ignored and the login reads
 * as cancelled.
 */
using System;
using System.Windows.Forms;

using VideoOS.UI.Common.Forms;
using VideoOS.Common;
using System.Drawing;
using VideoOS.UI.Common.Forms.Properties;
using VideoOS.UI.Common.Forms.resources;
using VideoOS.Common.UIThemes;

namespace VideoOS.UI.Common.Forms
{
    public class DialogLoginOffline
    {
        private string _langDir;

        private DialogLoginForm _loginForm;
        private OpenProjectPasswordMode _loginPasswordMode;

        private Image _logo;
        private OpenProjectInfo _openProjectInfo;
        private OpenProjectResultDelegate _openProjectCallback;

        private IPreConfigureDialogHandler _preConfigureDialogHandler;
        private Icon _applicationIcon;

        public DialogLoginOffline(OpenProjectPasswordMode loginPasswordMode, OpenProjectInfo openProjectInfo, OpenProjectResultDelegate openProjectCallback, string langDir, Image logo, IPreConfigureDialogHandler preConfigureDialogHandler, Icon applicationIcon)
        {
            _loginPasswordMode = loginPasswordMode;
            _openProjectInfo = openProjectInfo;
            _openProjectCallback = openProjectCallback;
            _langDir = langDir;
            _logo = logo;
            _preConfigureDialogHandler = preConfigureDialogHandler;
            _applicationIcon = applicationIcon;
        }

        /// <summary>
        /// Shows the login dialog modally and returns its result.
        /// </summary>
        public DialogResult Show()
        {
            // A new form is created on each Show call, so state from an earlier dialog does not
            // carry over.
            _loginForm = new DialogLoginForm(_loginPasswordMode, _openProjectInfo, _openProjectCallback, _langDir, _logo, _preConfigureDialogHandler, _applicationIcon);

            if (_preConfigureDialogHandler != null)
            {
                _preConfigureDialogHandler.PreConfigureDialog(_loginForm);
            }

            // This runs after the pre-configure handler, so any EnsureDomain value the handler set
            // is overwritten with false.
            _loginForm.EnsureDomain = false;
            DialogResult result = _loginForm.ShowDialog();
            _loginForm.Dispose();
            // Clearing the field makes later UpdateProgress calls do nothing and makes
            // IsCancelling report true once the dialog has closed.
            _loginForm = null;
            return result;
        }

       
        public void UpdateProgress(double progress, string text)
        {
            if (_loginForm != null)
            {
                _loginForm.UpdateProgress(progress, text);
            }
        }

        public bool IsCancelling()
        {
            // With no form open this returns true, so callers treat a closed or not-yet-shown
            // dialog as cancelled.
            return _loginForm == null || _loginForm.IsCancelling();
        }

        private void ConnectHandler(object sender, ConnectEventArgs e)
        {
            if (e.ShowMessage)
                Utils.ShowMessageAsInformation(Resources.LoginDialogTitle, e.Message);
        }

        private void CancelHandler(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Stores whether error occured during login process
        /// </summary>
        public bool _errorOcurred = false;

        /// <summary>
        /// The error message is shown before the failure is recorded in _errorOcurred.
        /// </summary>
        private void ErrorHandler(object sender, ConnectionErrorEventArgs e)
        {
            CancelHandler(sender, e);
            Utils.ShowMessageAsError(Resources.LoginDialogTitle, e.Exception);
            _errorOcurred = true;
        }
    }
}
