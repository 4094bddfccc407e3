namespace VideoOS.Failover.Service
{
    using System;

    /// <summary>
    /// Event args for 'invalid setup error' event.
    /// </summary>
    internal sealed class InvalidSetupErrorEventArgs : EventArgs
    {
        /// <summary>
        /// The failure that made the setup invalid. May be null if the caller passes null.
        /// </summary>
        public Exception Exception { get; private set; }

        public InvalidSetupErrorEventArgs(Exception exception)
        {
            this.Exception = exception;
        }
    }
}
