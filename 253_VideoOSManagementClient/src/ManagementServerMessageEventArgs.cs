using System;
using System.Globalization;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Provides data for a message from the management server.
    /// </summary>
    public class ManagementServerMessageEventArgs : EventArgs
    {
        /// <summary>
        /// Mutable: a handler can replace the message through the setter.
        /// </summary>
        private string _message;
        /// <summary>
        /// Initializes a new instance of <see cref="ManagementServerMessageEventArgs"/> class.
        /// </summary>
        /// <param name="message">Message of this event.</param>
        public ManagementServerMessageEventArgs(string message)
        {
            _message = message;
        }

        /// <summary>
        /// Returns the text describing the associated message.
        /// </summary>
        /// <returns>String describing the associated event.</returns>
        public override string ToString()
        {
            // Returns the raw message, so ToString may be null.
            return _message;
        }

        /// <summary>
        /// Gets the details of the event.
        /// </summary>
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
    }

    /// <summary>
    /// Provides message data on a percent complete event.
    /// </summary>
    public class PercentCompleteEventArgs : ManagementServerMessageEventArgs
    {
        private int _percent;
        /// <summary>
        /// Initializes a new instance of <see cref="PercentCompleteEventArgs"/> class.
        /// </summary>
        /// <param name="message">Message of this event.</param>
        internal PercentCompleteEventArgs(string message) : base(message)
        {
            // The message must be an integer string; "42" gives 42, while non-numeric text throws
            // FormatException and null gives 0. Parsing uses the current culture.
            _percent = Convert.ToInt32(message, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets the percent of completion. Value ranges from 0-100.
        /// </summary>
        public int Percent
        {
            // Fixed at construction; the stated 0-100 range is not enforced here.
            get { return _percent; }
        }
    }
}
