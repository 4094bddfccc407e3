using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Common.Domain.Authorization
{
    /// <summary>
    /// Class managing internal cache containing mapping between users and security permissions. 
    /// It is implemented as part of this library and is both EventServer and MeltaLio Corporate API (see Corporate dir) independent.
    /// </summary>
    public interface ISecurityPermissionsManager
    {
        /// <summary>
        /// Method initializing mappings between users and security permissions context.
        /// </summary>
        void Init();
        /// <summary>
        /// The Has* queries answer from the user-to-permission mapping that Init sets up and the
        /// Check methods fill. Call Init first, and make sure a user's permissions are loaded
        /// before querying them. This overload takes a sequence of users, where
        /// CheckUserPermissionsLoaded takes one. The HasPermission overloads differ only by an
        /// extra Guid, and the namespace id comes before the object id. Passing the two Guids
        /// swapped, or picking the wrong overload, compiles without any error.
        /// </summary>
        void CheckUserPermissions(IEnumerable<IUser> users, bool sync);

        /// <summary>
        /// Check if the user user permissions is in mapping. If not it loads them.
        /// </summary>
        /// <param name="vmsUser">User to check their security permissions for.</param>
        /// <param name="sync">If <c>true</c> the method synchronously unloads all removed users.</param>
        void CheckUserPermissionsLoaded(IUser vmsUser, bool sync);

        /// <summary>
        /// Checks if user has the permission for given security namespace.
        /// </summary>
        /// <param name="user">User to check permissions for.</param>
        /// <param name="securityNamespaceId">Security namespace id to check permissions for.</param>
        /// <param name="permissionName">Permission name to check permission for.</param>
        /// <returns><c>true</c> if user permission is available for given security namespace, <c>false</c> - otherwise.</returns>
        bool HasOverallPermission(IUser user, Guid securityNamespaceId, string permissionName);
        /// <summary>
        /// Checks if user has the permission for given security namespace and permission object.
        /// </summary>
        /// <param name="user">User to check permissions for.</param> 
        /// <param name="securityNamespaceId">Security namespace id to check permissions for.</param>
        /// <param name="objectId">Security permission object id to check permissions for.</param>
        /// <param name="permissionName">Permission name to check permission for.</param>
        /// <returns><c>true</c> if user permission is available for given security namespace and permission object, <c>false</c> - otherwise.</returns>
        bool HasPermission(IUser user, Guid securityNamespaceId, Guid objectId, string permissionName);
        /// <summary>
        /// Checks if user has the permission for permission object.
        /// </summary>
        /// <param name="user">User to check permissions for.</param> 
        /// <param name="objectId">Security permission object id to check permissions for.</param>
        /// <param name="permissionName">Permission name to check permission for.</param>
        /// <returns><c>true</c> if user permission is available for given security permission object, <c>false</c> - otherwise.</returns>
        bool HasPermission(IUser user, Guid objectId, string permissionName);
    }
}
