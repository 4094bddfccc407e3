using System;

namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// Class for throwing exceptions when you have trouble removing secret files
    /// </summary>
    public class RemoveFileSecretException : SecretException
    {
        /// <summary>
        /// Initializes a new instance of the RemoveFileSecretException class
        /// </summary>
        public RemoveFileSecretException() : base("Unable to remove secret file")
        { }

        /// <summary>
        /// Initializes a new instance of the RemoveFileSecretException class
        /// </summary>
        /// <param name="message">The message passed as a part of the exception</param>
        public RemoveFileSecretException(string message) : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the RemoveFileSecretException class
        /// </summary>
        /// <param name="message">The message passed as a part of the exception</param>
        /// <param name="innerException">An exception that caused the current exception</param>
        public RemoveFileSecretException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
