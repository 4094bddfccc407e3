using System;
using System.Runtime.Serialization;

namespace VideoOS.UI.Common.WPF.LoginDialog
{
    /// <summary>
    /// Exception for handling the case when we cannot open project link (actually connect to management server)
    /// using the specified password. (Often users cannot connect because they are confused by upper and lower case characters
    /// so we have created this specific exception with the purpose of specifically notifying users that they have mixed up one
    /// or more characters.
    /// </summary>
    [Serializable]
    public class OpenProjectFailedException : Exception
    {
        /// <summary>
        /// Constructor with no parameters.
        /// </summary>
        public OpenProjectFailedException()
        {
        }

        /// <summary>
        /// Constructor with message passed as parameter.
        /// </summary>
        /// <param name="message">Message.</param>
        public OpenProjectFailedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor with message and inner exception passed as parameter.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="innerException">Inner exception.</param>
        public OpenProjectFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor with serialization information and streaming context passed as parameter.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        protected OpenProjectFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
