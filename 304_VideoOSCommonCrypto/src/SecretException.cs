using System;

namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// Generic exception for secret handling
    /// </summary>
    public class SecretException : Exception
    {
        /// <summary>
        /// Standard message when throwing the exception
        /// </summary>
        private const string DefaultMessage = "An error occurred during handling of secret";

        /// <summary>
        /// Initializes a new instance of the SecretException class
        /// </summary>
        public SecretException() : base(DefaultMessage)
        { }

        /// <summary>
        /// Initializes a new instance of the SecretException class
        /// </summary>
        /// <param name="message">The message passed as a part of the exception</param>
        public SecretException(string message) : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the SecretException class
        /// </summary>
        /// <param name="innerException">An exception that caused the current exception</param>
        public SecretException(Exception innerException) : base(DefaultMessage, innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the SecretException class
        /// </summary>
        /// <param name="message">The message passed as a part of the exception</param>
        /// <param name="innerException">An exception that caused the current exception</param>
        public SecretException(string message, Exception innerException) : base(message, innerException)
        { }
    }
}
