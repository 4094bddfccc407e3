using System;

namespace VideoOS.DatabaseUtility
{
    /// <summary>
    /// Error type of this utility. It derives from ApplicationException, so a handler for that base
    /// type also catches it. The parameterless form leaves the message to the base default.
    /// </summary>
    public class UtilityException : System.ApplicationException
    {         
        /// <summary>
        /// Initializes a new instance of the <see cref="UtilityException"/> class.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="innerException">The inner exception.</param>
        public UtilityException(string errorMessage, Exception innerException): base (errorMessage, innerException)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UtilityException"/> class.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        public UtilityException(string errorMessage): base (errorMessage)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UtilityException"/> class.
        /// </summary>
        public UtilityException()
        {
        }
    }
}
