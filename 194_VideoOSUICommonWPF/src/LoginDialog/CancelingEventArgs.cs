using System;

namespace VideoOS.UI.Common.WPF.LoginDialog
{
    /// <summary>
    /// CancelingEventArgs is an object passed as a sender argument in the Canceling event.
    /// Information indicates if the operation that is being canceled is ConnectionInfo.State.Connecting.
    /// </summary>
    public class CancelingEventArgs : EventArgs
    {
        /// <summary>
        /// True when the cancel came while a connect attempt was running, and false when there was
        /// nothing to abort.
        /// </summary>
        private bool _isConnecting;

        public bool IsConnecting
        {
            get { return _isConnecting; }
        }

        public CancelingEventArgs(bool isConnecting)
        {
            _isConnecting = isConnecting;
        }
    }
}
