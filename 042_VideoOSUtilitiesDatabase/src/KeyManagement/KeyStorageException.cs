using System;

namespace VideoOS.Utilities.Database.KeyManagement
{
    /// <summary>
    /// Exception that can be thrown by the key management framework
    /// </summary>
    public sealed class KeyStorageException : Exception
    {
        /// <summary>
        /// Create the exception with the specified error type and message
        /// </summary>
        /// <param name="errorType">The error type</param>
        /// <param name="message">The text message</param>
        public KeyStorageException(KeyStorageErrorCode errorType, string message)
            : base(message)
        {
            ErrorType = errorType;
        }

        /// <summary>
        /// Internal so only the key management code attaches inner exceptions. Callers such as the
        /// state check inspect InnerException.
        /// </summary>
        internal KeyStorageException(KeyStorageErrorCode errorType, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorType = errorType;
        }

        /// <summary>
        /// The error type of this exception
        /// </summary>
        public KeyStorageErrorCode ErrorType { get; }
    }
}
