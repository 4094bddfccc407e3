using System;

namespace VideoOS.Common
{
    /// <summary>
    /// Exception that indicate that there is something wrong with the connect information
    /// used to make connections to the Server.
    /// </summary>
    public class ConnectionInfoException : Exception
    {
        /// <summary>
        /// Construct the ConnectionInfoException class.
        /// </summary>
        /// <param name="message">Details what is wrong.</param>
        public ConnectionInfoException(string message) : base(message)
        { }
    }
}
