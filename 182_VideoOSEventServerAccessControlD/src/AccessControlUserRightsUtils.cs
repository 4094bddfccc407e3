/*
 * Mirrors an access control system's users and elements into the event server's user and item
 * stores through the two injected handlers. UpdateAccessControlUserRights first records the user
 * and then grants that user rights to every element the system manager currently reports.
 * UpdateAccessControlItems registers each element as an item and then calls item cleanup for that
 * system. Each public update takes one UTC timestamp per call and passes it to every handler call
 * it makes, so records written together share one lastChanged value.
 * RemoveAccessControlItemsAndUser drops the users and items of one system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.AccessControl.Domain
{
    public class AccessControlUserRightsUtils : Repository.IAccessControlUserRightsUtils
    {
        private readonly IItemHandler _itemHandler;
        private readonly IUserHandler _userHandler;

        /// <summary>
        /// Fixed id type passed with every user this class adds, so all of them are tagged alike in
        /// the user store.
        /// </summary>
        private static readonly Guid _accessControlUserIdType = new Guid("4E44057D-0AC2-4D34-BDA1-ADFA7CA3884A");

        public AccessControlUserRightsUtils(IItemHandler itemHandler, IUserHandler userHandler)
        {
            _itemHandler = itemHandler;
            _userHandler = userHandler;
        }

        private void AddUser(DateTime lastChanged, Guid accessControlSystemId, IUser user)
        {
            _userHandler.AddUser(user.Guid, accessControlSystemId, user.Name, user.DisplayName, user.Sid, _accessControlUserIdType, "<rights/>", lastChanged);
        }

        private void AddDevices(DateTime lastChanged, Guid accessControlSystemId, AccessControlSystemManager accessControlSystemManager)
        {
            foreach (AccessControlElement accessControlElement in accessControlSystemManager.GetAccessControlElements())
            {
                // The element's Name fills both name arguments of AddItem.
                _itemHandler.AddItem(accessControlElement.Id, accessControlSystemId, accessControlElement.Name, accessControlElement.Name, accessControlElement.TypeId, lastChanged);
            }
            // Cleanup is called only after every element has been added with the same lastChanged
            // value, and it is scoped to this system.
            _itemHandler.ItemsCleanup(accessControlSystemId, lastChanged);
        }

        private bool AddItemRights(Guid accessControlSystemId, IUser user, AccessControlSystemManager accessControlSystemManager)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            if (accessControlSystemManager == null)
            {
                throw new ArgumentNullException("accessControlSystemManager");
            }

            // Element ids go into a HashSet, so an id reported twice is passed only once; an empty
            // element list gives an empty set.
            HashSet<Guid> accessControlItemIdSet = new HashSet<Guid>(accessControlSystemManager.GetAccessControlElements().ToList().ConvertAll(x => x.Id));
            // The handler's result is returned unchanged to the caller of
            // UpdateAccessControlUserRights.
            return _itemHandler.AddItemRights(user.Guid, accessControlSystemId, accessControlItemIdSet);
        }

        public bool UpdateAccessControlUserRights(Guid accessControlSystemId, IUser user, AccessControlSystemManager accessControlSystemManager)
        {
            DateTime lastChanged = DateTime.UtcNow;

            // The user is added before its rights are granted, and both steps use the same
            // timestamp.
            AddUser(lastChanged, accessControlSystemId, user);
            return AddItemRights(accessControlSystemId, user, accessControlSystemManager);
        }

        public void UpdateAccessControlItems(Guid accessControlSystemId, AccessControlSystemManager accessControlSystemManager)
        {
            DateTime lastChanged = DateTime.UtcNow;

            AddDevices(lastChanged, accessControlSystemId, accessControlSystemManager);
        }

        public void RemoveAccessControlItemsAndUser(Guid accessControlSystemId)
        {
            // Users are removed before items, both by system id only.
            _userHandler.RemoveAllUsers(accessControlSystemId);
            _itemHandler.RemoveAllItems(accessControlSystemId);
        }
    }
}
