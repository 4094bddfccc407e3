/*
 * Raised by IdpExceptionsHelper for a ChangePasswordException, which it keeps as the inner
 * exception.
 */
using System;

namespace VideoOS.Platform
{
    public class ChangePasswordDRARIVELException : DRARIVELException
    {
        public ChangePasswordDRARIVELException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
