using System;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    /// <summary>
    /// This exception indicates errors related to using the MDR from a high level API
    /// </summary>
    [Serializable]
    public class HighLevelDatabaseException : DatabaseException
    {
        /// <summary>
        /// Parameterless constructor for callers that have no message.
        /// </summary>
        public HighLevelDatabaseException()
        {
        }

        /// <summary>
        /// This constructor is used to create exceptions from a specified message and thereby
        /// describe the error that occured.
        /// </summary>
        /// <param name="message">
        /// The error message
        /// </param>
        public HighLevelDatabaseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// This constructor is used to create exceptions that are inner exceptions of other
        /// more general exceptions.
        /// </summary>
        /// <param name="message">
        /// The message text
        /// </param>
        /// <param name="inner">
        /// The more general exception
        /// </param>
        public HighLevelDatabaseException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
