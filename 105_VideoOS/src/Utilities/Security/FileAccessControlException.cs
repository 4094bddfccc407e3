using System;

namespace VideoOS.Utilities.Security
{
    /// <summary>
    /// Provides an error for the <see cref="SecureFolder"/> type.
    /// </summary>
    public class FileAccessControlException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileAccessControlException"/> class.
        /// </summary>
        public FileAccessControlException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileAccessControlException"/> class.
        /// </summary>
        /// <param name="message"> The message.</param>
        public FileAccessControlException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileAccessControlException"/> class.
        /// </summary>
        /// <param name="message"> The message.</param>
        /// <param name="innerException"> The inner exception.</param>
        public FileAccessControlException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
