/*
 * Declares updates of a user's rights and of access control items for one system, each drawing on
 * an AccessControlSystemManager, plus removal of that system's items and user.
 */
using System;
using VideoOS.Common.UserAuthentication;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.EventServer.AccessControl.Domain.Repository
{
    public interface IAccessControlUserRightsUtils
    {
        bool UpdateAccessControlUserRights(Guid accessControlSystemId,
            IUser user,
            AccessControlSystemManager accessControlSystemManager);

        void UpdateAccessControlItems(Guid accessControlSystemId,
            AccessControlSystemManager accessControlSystemManager);

        void RemoveAccessControlItemsAndUser(Guid accessControlSystemId);
    }
}
