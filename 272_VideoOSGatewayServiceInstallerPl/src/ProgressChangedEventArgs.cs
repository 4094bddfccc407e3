using System;

namespace VideoOS.GatewayService.InstallerPlugin
{
    /// <summary>
    /// Extends EventArgs class which is sent as Event with more information for ProgressChanged event
    /// </summary>
    public class ProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Not checked against the range; the receiver takes the value as given.
        /// </summary>
        private int _progress;

        /// <summary>
        /// Current progress, 0..MaximumProgress
        /// </summary>
        public int Progress
        {
            // Read-only; the value is fixed when the arguments are created.
            get { return _progress; }
        }

        /// <summary>
        /// Create the event arguments
        /// </summary>
        /// <param name="progress">0..MaximumProgress value</param>
        public ProgressChangedEventArgs(int progress)
        {
            _progress = progress;
        }
    }
}
