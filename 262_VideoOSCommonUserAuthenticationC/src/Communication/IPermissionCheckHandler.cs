/*
 * Answers whether a user holds a named permission within a security namespace.
 */
using VideoOS.Common.UserAuthenticationCache.User;

namespace VideoOS.Common.UserAuthenticationCache.Communication
{
    internal interface IPermissionCheckHandler
    {
        bool CheckPermission(IUser user, string securityNamespace, string permission);
    }
}
