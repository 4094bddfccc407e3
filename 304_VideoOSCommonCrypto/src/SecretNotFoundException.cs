using System;

namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// Class for throwing exceptions when secret is not found
    /// </summary>
    public class SecretNotFoundException : SecretException
    {
        /// <summary>
        /// Standard message when throwing the exception
        /// </summary>
        private const string DefaultMessage = "The secret was not found";

        /// <summary>
        /// Initializes a new instance of the SecretNotFoundException class
        /// </summary>
        public SecretNotFoundException() : base(DefaultMessage)
        { }

        /// <summary>
        /// Initializes a new instance of the SecretNotFoundException class
        /// </summary>
        /// <param name="message">The message passed as a part of the exception</param>
        public SecretNotFoundException(string message) : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the SecretNotFoundException class
        /// </summary>
        /// <param name="innerException">An exception that caused the current exception</param>
        public SecretNotFoundException(Exception innerException) : base(DefaultMessage, innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the SecretNotFoundException class
        /// </summary>
        /// <param name="message">The message passed as a part of the exception</param>
        /// <param name="innerException">An exception that caused the current exception</param>
        public SecretNotFoundException(string message, Exception innerException) : base(message, innerException)
        { }
    }
}
