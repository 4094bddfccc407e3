/*
 * Reuses all of SecurityService unchanged and only adds a ScopeRequirement of "managementserver"
 * to it.
 */
using System.IdentityModel.Claims;
using System.ServiceModel;
using VideoOS.IdentityServer.Common.ServiceModel;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    [ScopeRequirement("managementserver")]
    class SecurityServiceOAuth : SecurityService
    {
    }
}
