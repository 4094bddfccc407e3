/*
 * Raised by IdpExceptionsHelper for a LockedOutException, which it keeps as the inner exception.
 */
using System;

namespace VideoOS.Platform
{
    public class LockedOutDRARIVELException : DRARIVELException
    {
        public LockedOutDRARIVELException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
