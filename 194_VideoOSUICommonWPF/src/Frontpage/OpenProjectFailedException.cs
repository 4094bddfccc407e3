using System;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    /// <summary>
    /// Exception that is used when open project fails. Tells if this is a recoverable error.
    /// </summary>
    public class OpenProjectFailedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the OpenProjectFailedException class.
        /// </summary>
        public OpenProjectFailedException() 
            : this(true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OpenProjectFailedException class.
        /// </summary>
        /// <param name="isRecoverable">Set to true if this error is recoverable</param>
        public OpenProjectFailedException(bool isRecoverable)
        {
            // The parameterless constructor passes true. The message constructors never set this,
            // so for them IsRecoverable stays false, and OfflineLoginModelBase then closes the
            // dialog.
            IsRecoverable = isRecoverable;
        }

        /// <summary>
        /// Initializes a new instance of the OpenProjectFailedException class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public OpenProjectFailedException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OpenProjectFailedException class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">The inner exception</param>
        public OpenProjectFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Gets a bool that tells you if this is a reoverable error or not
        /// </summary>
        public bool IsRecoverable { get; }
    }

}
