using System;

namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// Exception generated when not possible to retrieve token from the Identity Server
    /// </summary>
    public class IdentityServerTokenException : Exception
    {
        /// <summary>
        /// Constructs an exception with no message
        /// </summary>
        public IdentityServerTokenException()
        {
        }
        /// <summary>
        /// Constructs an exception with the provided message
        /// </summary>
        /// <param name="message">Message of the exception</param>
        public IdentityServerTokenException(String message) : base(message)
        {
        }
        /// <summary>
        /// Constructs an exception with the provided message and with an inner exception
        /// </summary>
        /// <param name="message">Message of the exception</param>
        /// <param name="inner">Inner exception that has been wrapped</param>
        public IdentityServerTokenException(String message, System.Exception inner) : base(message, inner)
        {
        }
    }
}
