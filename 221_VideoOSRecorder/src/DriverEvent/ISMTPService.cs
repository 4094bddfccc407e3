using VideoOS.Recorder.DriverEvent.SMTP;

namespace VideoOS.Recorder.DriverEvent
{
    /// <summary>
    /// Settings for the SMTP receiver. MaxMessageSize is compared against the declared SIZE values
    /// and against the counted DATA bytes, including two bytes per line for the CRLF.
    /// </summary>
    internal interface ISMTPService
    {
        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ISMTPService"/> is enabled.
        /// </summary>
        /// <value><see langword="true"/> if enabled; otherwise, <see langword="false"/>.</value>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the listener port.
        /// </summary>
        /// <value>The listener port.</value>
        int Port { get; set; }

        /// <summary>
        /// Get or sets if SMTP commands and responses are to be logged.
        /// </summary>
        bool LogCommands { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of sessions.
        /// </summary>
        int MaxSessions { get; set; }

        /// <summary>
        /// Gets or sets the maximum size of an SMTP message.
        /// </summary>
        int MaxMessageSize { get; set; }
        #endregion
    }
}
