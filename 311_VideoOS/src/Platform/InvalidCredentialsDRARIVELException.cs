/*
 * A credential rejection with two forms: a host-based message, or a caller's message wrapping a
 * cause.
 */
using System;

namespace VideoOS.Platform
{
    /// <summary>
    /// Credential rejection, a NotAuthorizedDRARIVELException subtype.
    /// </summary>
    public class InvalidCredentialsDRARIVELException : NotAuthorizedDRARIVELException
    {
        /// <summary>
        /// For example, host srv1 gives "Credentials are not valid for the server. Host name:
        /// srv1."
        /// </summary>
        public InvalidCredentialsDRARIVELException(string host) : base(string.Format("Credentials are not valid for the server. Host name: {0}.", host))
        {
        }

        /// <summary>
        /// IdpExceptionsHelper uses this form to wrap an UnauthorizedException.
        /// </summary>
        public InvalidCredentialsDRARIVELException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
