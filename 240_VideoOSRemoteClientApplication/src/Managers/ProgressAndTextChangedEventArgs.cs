using System;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// This class specifies two properties for communicating the values to a Progress bar and a TextBlock or similar control
    /// </summary>
    public class ProgressAndTextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Value used for the progress
        /// </summary>
        public double Progress { get; private set; }

        /// <summary>
        /// Text used for informing user of status, current operation etc.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Create eventarg for updating user interface
        /// </summary>
        /// <param name="progress">Progress value</param>
        /// <param name="message">Descriptive text</param>
        public ProgressAndTextChangedEventArgs(double progress, string message)
        {
            // Both values are set only here, so each instance describes one fixed progress and
            // message pair; the range of the progress value is not checked.
            Progress = progress;
            Message = message;
        }
    }
}
