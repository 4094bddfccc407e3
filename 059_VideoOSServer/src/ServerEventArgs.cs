using System;
using System.Linq;

namespace VideoOS.Server
{
    /// <summary>
    /// Defines arguments to be passed to a subscriber of Status messages from the server.
    /// </summary>
    public sealed class StatusMessageEventArgs : EventArgs
    {
        /// <summary>
        /// Timestamp of when the message was produced
        /// </summary>
        public DateTime Timestamp { get; private set; }

        /// <summary>
        /// The message body.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Initializes an instance of <see cref="StatusMessageEventArgs" />
        /// </summary>
        /// <param name="timestamp">The timestamp of the message.</param>
        /// <param name="message">The message body</param>
        public StatusMessageEventArgs(DateTime timestamp, string message)
        {
            // The values are stored as given: there is no validation, and a null message is
            // accepted. The private setters keep the arguments unchanged after construction.
            Timestamp = timestamp;
            Message = message;
        }
    }

    /// <summary>
    /// Defines arguments to be passed to a subscriber of the server shutdown event.
    /// </summary>
    public sealed class ShutdownRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes an instance of <see cref="ShutdownRequestedEventArgs" />.
        /// </summary>
        /// <param name="message">The shutdown message</param>
        public ShutdownRequestedEventArgs(string message)
        {
            // Stored as given with no validation; null is accepted. The private setter keeps the
            // value fixed after construction.
            Message = message;
        }

        /// <summary>
        /// The message body.
        /// </summary>
        public string Message { get; private set; }
    }

}
