/*
 * Immutable outcome of a login attempt: a success flag, an optional message with an icon, and
 * whether a message box should be shown. Only the constructors that take a message set ShowDialog.
 * The two-argument constructor picks the Information icon.
 */
using System;

namespace VideoOS.Administration.WpfControls.Login
{
    public class DialogLoginResult
    {
        private bool _loginSuccess;
        private bool _showDialog;
        private string _message;
        private WpfMessageBoxImage _icon;

        public virtual bool LoginSuccess
        {
            get { return _loginSuccess; }
        }

        public bool ShowDialog
        {
            get { return _showDialog; }
        }

        public virtual Exception Exception
        {
            // Builds a new LoginException from Message on every read. With the one-argument
            // constructor, that message is null.
            get { return new LoginException(Message); }
        }

        public string Message
        {
            get { return _message; }
        }

        public WpfMessageBoxImage MessageBoxIcon
        {
            get { return _icon; }
        }

        public DialogLoginResult(bool loginSuccess)
        {
            _loginSuccess = loginSuccess;

            // The icon stays at WpfMessageBoxImage's default value.
            _message = null;
            _showDialog = false;
        }

        public DialogLoginResult(bool loginSuccess, string message)
        {
            _loginSuccess = loginSuccess;

            _message = message;
            _icon = WpfMessageBoxImage.Information;
            _showDialog = true;
        }

        public DialogLoginResult(bool loginSuccess, string message, WpfMessageBoxImage icon)
        {
            _loginSuccess = loginSuccess;

            _message = message;
            _icon = icon;
            _showDialog = true;
        }
    }
}
