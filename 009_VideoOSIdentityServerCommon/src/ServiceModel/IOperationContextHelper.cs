/*
 * Internal contract that exposes an authorization header value and collects claims for a given
 * action and resource.
 */
using System.Security.Claims;

namespace VideoOS.IdentityServer.Common.ServiceModel
{
    internal interface IOperationContextHelper
    {
        string AuthorizationHeaderValue { get; }
        Claim[] CollectCurrentActionClaims(string action, string resource);
    }
}
