/*
 * Contract that answers whether a user holds a named permission within a security namespace.
 */
namespace VideoOS.Common.UserAuthentication
{
    internal interface IPermissionCheckHandler
    {
        bool CheckPermission(IUser user, string securityNamespace, string permission);
    }
}
