/*
 * Decides whether an exception is worth retrying: an IdentityServerTokenException always is, and a
 * WebException qualifies only for a few connection, trust or timeout statuses. Every other
 * exception yields false.
 */
using System;
using System.Net;

namespace VideoOS.IdentityServer.Common
{
    
    public sealed class IdpExceptionHandler : IIdpExceptionHandler
    {

        public bool CanRetryAfterException(Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }
            if (exception is Common.Handlers.IdentityServerTokenException)
            {
                return true;
            }
            // Looks only at the exception itself and its direct inner exception, so a WebException
            // nested two levels deep returns false.
            var webException = exception as WebException ?? (exception.InnerException as WebException);
            if (webException != null)
            {
                switch ((webException).Status)
                {
                    // For example, a Timeout status returns true, while NameResolutionFailure
                    // falls to default and returns false.
                    case WebExceptionStatus.ConnectionClosed:
                    case WebExceptionStatus.TrustFailure:
                    case WebExceptionStatus.KeepAliveFailure:
                    case WebExceptionStatus.Timeout:
                        return true;
                    default:
                        return false;
                }
            }
            return false;
        }
    }    
}
