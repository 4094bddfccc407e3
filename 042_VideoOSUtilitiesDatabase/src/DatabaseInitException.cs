#region

using System;

#endregion

namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Exception thrown when something went wrong while initializing the database. (Failed to connect, create corresponding schema, ...)
    /// </summary>
    public class DatabaseInitException : DatabaseException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DatabaseInitException() : this(false, string.Empty)
        {
        }

        /// <summary>
        /// Retry stays false with this constructor, so the error is reported as not worth retrying.
        /// </summary>
        public DatabaseInitException(string message) : base(message)
        {
        }

        /// <summary>
        /// Retry stays false here as well; use the overloads taking a bool to mark a failure as
        /// retryable.
        /// </summary>
        public DatabaseInitException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="retry">Suggests the operation might peak designated to this exception can succeed after retrying</param>
        /// <param name="message">Message exception is describing</param>
        public DatabaseInitException(bool retry, string message) : base(message)
        {
            Retry = retry;
        }

        /// <summary>
        /// Keeps the underlying cause while letting callers decide whether to retry the setup step.
        /// </summary>
        public DatabaseInitException(bool retry, string message, Exception innerException) : base(message, innerException)
        {
            Retry = retry;
        }

        /// <summary>
        /// Suggests the operation might peak designated to this exception can succeed after retrying
        /// </summary>
        public bool Retry { get; private set; }
    }
}
