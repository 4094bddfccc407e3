/*
 * Copies an access control system's users and elements into the event server's user and item
 * tables, keyed by the system id. UpdateAccessControlUserRights stores one user and then grants it
 * rights to each element the system manager currently reports. UpdateAccessControlItems adds each
 * element and then calls ItemsCleanup with the same timestamp. RemoveAccessControlItemsAndUser
 * deletes that system's users and items.
 */
using System;
using System.Linq;
using VideoOS.Event.Server.DB.UserAndDeviceRightDbHandlers;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.Event.Server.AccessControl
{
    internal class AccessControlUserRightsUtils
    {
        /// <summary>
        /// This id is passed as the user type for every user AddUser writes.
        /// </summary>
        static private readonly Guid _accessControlUserIdType = new Guid("4E44057D-0AC2-4D34-BDA1-ADFA7CA3884A");

        static private void AddUser(DateTime lastChanged, Guid accessControlSystemId, UserId userId)
        {
            var userHandler = new UserHandler();
            // The user is stored with an empty <rights/> document. Its item access is granted
            // separately by AddItemRights.
            userHandler.AddUser(userId.Guid, accessControlSystemId, userId.Name, userId.DisplayName, userId.Sid, _accessControlUserIdType, "<rights/>", lastChanged);
        }

        static private void AddDevices(DateTime lastChanged, Guid accessControlSystemId, AccessControlSystemManager accessControlSystemManager)
        {
            var itemHandler = new ItemHandler();
            var accessControlElements = accessControlSystemManager.GetAccessControlElements();
            foreach (var accessControlElement in accessControlElements)
            {
                itemHandler.AddItem(accessControlElement.Id, accessControlSystemId, accessControlElement.Name, accessControlElement.Name, accessControlElement.TypeId, lastChanged);
            }
            // ItemsCleanup gets the same lastChanged value that every AddItem call in this pass
            // received.
            itemHandler.ItemsCleanup(accessControlSystemId, lastChanged);
        }

        static private bool AddItemRights(Guid accessControlSystemId, UserId userId, AccessControlSystemManager accessControlSystemManager)
        {
            if (userId == null)
                throw new ArgumentNullException("userId");

            if (accessControlSystemManager == null)
                throw new ArgumentNullException("accessControlSystemManager");

            var itemHandler = new ItemHandler();
            var accessControlElements = accessControlSystemManager.GetAccessControlElements();
            // Element ids are collected into a set, so duplicates collapse. For example, elements
            // A, B, A yield the set {A, B}.
            var itemNormalIds = new System.Collections.Generic.HashSet<Guid>(accessControlElements.ToList().ConvertAll(x => x.Id));
            return itemHandler.AddItemRights(userId.Guid, accessControlSystemId, itemNormalIds);
        }

        internal static bool UpdateAccessControlUserRights(Guid accessControlSystemId, UserId userId, AccessControlSystemManager accessControlSystemManager)
        {
            var lastChanged = DateTime.UtcNow;
            AddUser(lastChanged, accessControlSystemId, userId);
            // Returns whatever AddItemRights reports. AddUser has already run, and it is not
            // undone if the rights step returns false or throws.
            return AddItemRights(accessControlSystemId, userId, accessControlSystemManager);
        }

        internal static void UpdateAccessControlItems(Guid accessControlSystemId, AccessControlSystemManager accessControlSystemManager)
        {
            // One timestamp is taken before any item is written, so all items in this pass and the
            // cleanup share it.
            var lastChanged = DateTime.UtcNow;
            AddDevices(lastChanged, accessControlSystemId, accessControlSystemManager);
        }

        internal static void RemoveAccessControlItemsAndUser(Guid accessControlSystemId)
        {
            //remove all users
            var userHandler = new UserHandler();
            userHandler.RemoveAllUsers(accessControlSystemId);

            //remove all items
            var itemHandler = new ItemHandler();
            itemHandler.RemoveAllItems(accessControlSystemId);
        }
    }
}
