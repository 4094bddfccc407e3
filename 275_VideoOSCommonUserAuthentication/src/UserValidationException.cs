using System;

namespace VideoOS.Common.UserAuthentication
{
    /// <summary>
    /// Exception containing information about user validation errors.
    /// </summary>
    public class UserValidationException : Exception
    {
        /// <summary>
        /// Constructor of <see cref="UserValidationException"/> taking a message.
        /// </summary>
        public UserValidationException(string message) : base(message) { }
    }
}
