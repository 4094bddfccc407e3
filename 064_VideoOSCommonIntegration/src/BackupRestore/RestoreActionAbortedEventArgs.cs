namespace VideoOS.Common.Integration.BackupRestore
{
    using System;

    /// <summary>
    /// Argument for restore script aborted event.
    /// </summary>
    public class RestoreActionAbortedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public RestoreConfigActionStatus ActionStatus { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RestoreActionAbortedEventArgs"/> class.
        /// </summary>
        /// <param name="status">The status.</param>
        public RestoreActionAbortedEventArgs(RestoreConfigActionStatus status)
        {
            // Only the status is carried, because an abort is not an error and has no code,
            // description or exception to report.
            ActionStatus = status;
        }
    }
}
