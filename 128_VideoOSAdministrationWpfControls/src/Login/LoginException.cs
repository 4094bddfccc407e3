/*
 * Exception type for login failures, with the standard constructors, including the protected one
 * that [Serializable] needs for deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration.WpfControls.Login
{
    [Serializable]
    public class LoginException : Exception
    {
        public LoginException()
            : base()
        {
        }

        public LoginException(string message)
            : base(message)
        {
        }

        public LoginException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the message and inner exception from serialized data.
        /// </summary>
        protected LoginException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
