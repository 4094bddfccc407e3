/*
 * Asks the security service whether a user's SID holds one permission in a security namespace. It
 * uses a fresh proxy per call and checks against the root path "/".
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.WebService.Common.SecurityService;

namespace VideoOS.Common.UserAuthentication
{
    internal class PermissionCheckHandler : IPermissionCheckHandler
    {
        private readonly SecurityProxyFactory _securityProxyFactory;
        private readonly ILogger _logger;

        public PermissionCheckHandler(SecurityProxyFactory securityProxyFactory, ILogger logger)
        {
            _securityProxyFactory = securityProxyFactory ?? throw new ArgumentNullException(nameof(securityProxyFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public bool CheckPermission(IUser user, string securityNamespace, string permission)
        {
            try
            {
                using (var securityProxy = _securityProxyFactory.CreateNew())
                {
                    var permissionResults = securityProxy.HasPermissionByActionList(
                        securityNamespace,
                        user.Sid,
                        new[] { permission },
                        "/");

                    // Only one action is sent, so only the first result is read.
                    return permissionResults[0];
                }
            }
            catch (Exception ex)
            {
                // Any failure from the proxy call, including an empty result array, is logged at
                // debug level and treated as denied.
                _logger.LogDebug(this.GetPrefixedLogFormat("Unable to check permission for: '{0}', Namespace: {1}, Permission: {2}. Error: {3}"), user.Name, securityNamespace, permission, ex.GetInnerMessage());
                // Returning false to prevent blocking all further actions
                return false;
            }
        }
    }
}
