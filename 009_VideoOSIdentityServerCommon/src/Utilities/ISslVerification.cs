/*
 * Checks whether a URI's endpoint supports SSL, optionally with a timeout in seconds, and returns
 * an SslEndpointVerificationResult.
 */
using System;

namespace VideoOS.IdentityServer.Common.Utilities
{
    public interface ISslVerification
    {
        SslEndpointVerificationResult VerifyEndpointSupportsSsl(Uri uri);
        SslEndpointVerificationResult VerifyEndpointSupportsSsl(Uri uri, int timeoutInSeconds);
    }
}
