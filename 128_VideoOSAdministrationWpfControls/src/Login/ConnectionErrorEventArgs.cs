using System;

namespace VideoOS.Administration.WpfControls.Login
{
    /// <summary>
    /// Reports a connection error together with a DialogLoginResult
    /// indicating the effect on the Login process.
    /// </summary>
    public sealed class ConnectionErrorEventArgs : EventArgs
    {
        private Exception _exception;
        /// <summary>
        /// The reported Exception
        /// </summary>
        public Exception Exception => _exception;

        /// <summary>
        /// The effect on the Login process.
        /// </summary>
        public DialogLoginResult DialogLoginResult { get; private set; }

        /// <summary>
        /// Both values are stored as given, without a null check, and are read-only to handlers.
        /// </summary>
        internal ConnectionErrorEventArgs(Exception ex, DialogLoginResult dialogResult)
        {
            _exception = ex;
            DialogLoginResult = dialogResult;
        }
    }
}
