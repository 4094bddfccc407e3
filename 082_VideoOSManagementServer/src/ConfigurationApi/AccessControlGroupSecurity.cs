/*
 * Registers and unregisters access-control objects with the request's security manager under the
 * access control namespace. Object and parent ids are upper-cased with the invariant culture, so
 * ids that differ only in letter case map to one entry.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    internal class AccessControlGroupSecurity
    {
        internal static void RegisterSecurityObject(IGeminiRequestContext context, string parentObjectId, string objectId)
        {
            context.GetSecurityManagerService().RegisterSecurityObject(context, VideoOS.Management.Server.ConfigurationApi.AccessControl.Constants.AccessControlSecurityNamespace, objectId.ToUpperInvariant(), parentObjectId.ToUpperInvariant());
        }

        internal static void UnregisterSecurityObject(IGeminiRequestContext context, string objectId)
        {
            context.GetSecurityManagerService().UnregisterSecurityObject(context, VideoOS.Management.Server.ConfigurationApi.AccessControl.Constants.AccessControlSecurityNamespace, objectId.ToUpperInvariant());
        }
    }
}
