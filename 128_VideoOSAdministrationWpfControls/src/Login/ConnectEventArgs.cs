using System;

namespace VideoOS.Administration.WpfControls.Login
{
    /// <summary>
    /// Arguments send to handlers that wants to start the connection process
    /// </summary>
    public sealed class ConnectEventArgs : EventArgs
    {
        /// <summary>
        /// Read-only after construction. ShowMessage is derived from the message, so a null or
        /// empty message shows nothing even when an icon is given.
        /// </summary>
        private string _message;
        private WpfMessageBoxImage _icon;
        private DialogLoginResult _result;

        /// <summary>
        /// Flag indicating that a message should be shown
        /// </summary>
        public bool ShowMessage => !string.IsNullOrEmpty(_message);

        /// <summary>
        /// Message that should be shown
        /// </summary>
        public string Message => _message;

        /// <summary>
        /// Icon to show together with the message
        /// </summary>
        public WpfMessageBoxImage MessageBoxIcon => _icon;

        /// <summary>
        /// What should happen after the message is shown and the user clicked ok
        /// </summary>
        public DialogLoginResult DialogLoginResult => _result;

        /// <summary>
        /// Without a message the icon keeps its enum default value and ShowMessage is false.
        /// </summary>
        internal ConnectEventArgs(DialogLoginResult dialogLoginResult)
        {
            _result = dialogLoginResult;
        }

        internal ConnectEventArgs(DialogLoginResult dialogLoginResult, string message, WpfMessageBoxImage icon)
        {
            _result = dialogLoginResult;
            _message = message;
            _icon = icon;
        }
    }
}
