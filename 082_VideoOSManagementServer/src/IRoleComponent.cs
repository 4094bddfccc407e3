/*
 * Declares the role operations: looking roles up by id, name, member SID or claim; creating,
 * copying, updating and deleting roles; adding and removing member identities and claims; and
 * reading or setting a role's client login legacy permission and default time profile. Most
 * changing members take a Guid sessionId, but CreateRole, CopyRole and
 * UserUpdatedCacheCreateOrUpdate take none. The interface extends IDisposable, so whoever obtains
 * an implementation must dispose it.
 */
using System;

namespace VideoOS.Management.Server
{
    internal interface IRoleComponent : IDisposable
    {
        Role QueryRoleById(String roleId);
        
        String[] QueryRoleMembers(String roleId, Boolean includeDynamicallyAddedIdentities);

        String[] QueryRoleMembersWithDeleted(String roleId, Boolean includeDynamicallyAddedIdentities);

        Role QueryRoleByName(String name);
        
        Role[] QueryRolesByUserSid(String memberSid);

        /// <summary>
        /// These are all top level roles (role id == sid)
        /// </summary>
        /// <returns></returns>
        Role[] QueryRoles();

        Role[] QueryRolesByIds(String[] ids);

        String[] QueryRoleIds();

        /// <summary>
        /// Returns Guid ids, while QueryRoleIds returns strings, so callers comparing the two
        /// results must convert one form to the other.
        /// </summary>
        Guid[] QueryRoleIdsByUserSidDynamic(String memberSid);

        String[] QueryUserSidDynamicByRoleId(String roleId);

        String CreateRole(Role newRole);

        String CopyRole(Role newRole, String sourceRoleId);

        /// <summary>
        /// Each Nullable&lt;bool&gt; flag can be passed as null on its own, apart from the other
        /// flags and from name and description.
        /// </summary>
        void UpdateRole(String roleId, String name, String description, Nullable<bool> dualAuthorizationRequired, Nullable<bool> showPtzReservedNameAsAnonymous, Nullable<Boolean> allowMobileClientLogOn, Nullable<Boolean> allowSmartClientLogOn, Nullable<Boolean> allowWebClientLogOn, Guid sessionId);

        void DeleteRole(String roleId, Guid sessionId);

        void AddIdentityToRole(String roleId, VideoOS.Management.Common.Identity identity, Boolean isDynamic, Guid sessionId);

        void RemoveIdentityFromRole(String roleId, String memberSid, Boolean removeDynamic, Guid sessionId);
        
        void AddClaimToRole(String roleId, String claimProvider, String claimName, String claimValue, Guid sessionId);

        void RemoveClaimFromRole(String roleId, String claimProvider, String claimName, String claimValue, Guid sessionId);

        Claim[] QueryClaimsForRole(String roleId);

        /// <summary>
        /// The claim provider is a Guid here, but AddClaimToRole and RemoveClaimFromRole take it as
        /// a string.
        /// </summary>
        Guid[] QueryRolesByClaim(Guid claimProvider, String claimName, String claimValue);

        UserUpdateInfo[] UserUpdatedCacheQueryWithCleanup();

        void UserUpdatedCacheCreateOrUpdate(Guid userId, DateTime lastModified);

        void UpdateClientLoginLegacyPermission(string roleId, string timeProfileId, bool isDefaultTimeProfile, Guid sessionId);

        string QueryClientLoginLegacyPermission(string roleId);

        string[] QueryRoleIdsByClientProfileId(string parentId);

        string QueryDefaultTimeProfileId(string roleId);

        void UpdateDefaultTimeProfileId(string roleId, string timeProfileId, Guid sessionId);

        /// <summary>
        /// Returns an unnamed Tuple of a string and a bool, so callers read the values by position
        /// as Item1 and Item2.
        /// </summary>
        Tuple<string, bool> QueryClientLoginLegacyPermissionId(string roleId);
    }
}
