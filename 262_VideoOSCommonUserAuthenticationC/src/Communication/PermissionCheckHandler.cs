/*
 * Asks the management server's security service whether a user holds one permission in a given
 * namespace. A new proxy is opened for the server URI's host and port and disposed after each
 * check. The answer for the single requested permission is returned; any exception is logged at
 * debug level and gives false.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.Extensions;
using VideoOS.Common.UserAuthenticationCache.User;
using VideoOS.Diagnostics.Logging;
using VideoOS.WebService.Common.SecurityService;

namespace VideoOS.Common.UserAuthenticationCache.Communication
{
    /// <summary>
    /// Asks the security service of the management server whether a user holds one permission at
    /// the root path "/". Any failure denies the permission.
    /// </summary>
    internal class PermissionCheckHandler : IPermissionCheckHandler
    {
        private readonly Uri _serverUri;
        private readonly ILog _logger;

        public PermissionCheckHandler(Uri serverUri, ILog logger)
        {
            _serverUri = serverUri ?? throw new ArgumentNullException(nameof(serverUri));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public bool CheckPermission(IUser user, string securityNamespace, string permission)
        {
            try
            {
                using (var proxy = SecurityProxy.CreateNew(_serverUri.Host, _serverUri.Port))
                {
                    // One permission is sent, so the answer is the first element of the returned
                    // array. The query uses user.Sid.
                    return proxy.HasPermissionByActionList(securityNamespace, user.Sid, new[] { permission }, "/")[0];
                }
            }
            catch (Exception ex)
            {
                _logger.LogDebug(this.GetPrefixedLogFormat("Unable to check permission for: '{0}', Namespace: {1}, Permission: {2}. Error: {3}", nameof(CheckPermission)), user.Name, securityNamespace, permission, ex.GetInnerMessage());
                return false;
            }
        }
    }
}
