using System;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    /// <summary>
    /// Exception that is used for the Open Project scenario when the password was wrong.
    /// </summary>
    public class ProjectPasswordWrongException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the ProjectPasswordWrongException class.
        /// </summary>
        public ProjectPasswordWrongException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ProjectPasswordWrongException class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public ProjectPasswordWrongException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ProjectPasswordWrongException class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">The inner exception</param>
        public ProjectPasswordWrongException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

}
