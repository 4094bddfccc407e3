/*
 * Holds the outcome of one login attempt: a success flag, an optional message and the icon for its
 * message box. ShowDialog is false only when no message is given.
 */
using System.Windows.Forms;

namespace VideoOS.Platform.SDK.UI.LoginDialog
{
    internal class DialogLoginResult
    {
        internal bool LoginSuccess { get; }
        internal bool ShowDialog { get; }
        internal string Message { get; }
        internal MessageBoxIcon MessageBoxIcon { get; }

        /// <summary>
        /// No message is set here, so MessageBoxIcon keeps its enum default, None, and ShowDialog
        /// tells callers there is nothing to display.
        /// </summary>
        internal DialogLoginResult(bool loginSuccess)
        {
            LoginSuccess = loginSuccess;
            Message = null;
            ShowDialog = false;
        }

        internal DialogLoginResult(bool loginSuccess, string message)
        {
            LoginSuccess = loginSuccess;
            Message = message;
            MessageBoxIcon = MessageBoxIcon.Information; // default/fallback
            ShowDialog = true;
        }

        internal DialogLoginResult(bool loginSuccess, string message, MessageBoxIcon icon)
        {
            LoginSuccess = loginSuccess;
            Message = message;
            MessageBoxIcon = icon;
            ShowDialog = true;
        }
    }
}
