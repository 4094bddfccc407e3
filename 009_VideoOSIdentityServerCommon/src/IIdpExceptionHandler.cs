/*
 * Declares a check for whether a failed operation may be retried.
 */
using System;

namespace VideoOS.IdentityServer.Common
{
    public interface IIdpExceptionHandler
    {
        bool CanRetryAfterException(Exception exception);
    }
}
