/*
 * Records DRARIVEL items and per-user item rights in the server database. UpdateDRARIVELItems
 * takes one UTC time and adds each item through a single ItemHandler, updating the item's object
 * security as it goes. It then runs the handler's cleanup for that kind with the same time.
 * UpdateDRARIVELUserRights writes the user with an empty rights element, then asks a new
 * ItemHandler to add rights for the given item ids and returns the handler's result.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.UserValidation.Data;
using VideoOS.Event.Server.DB.UserAndDeviceRightDbHandlers;
using VideoOS.Event.Server.DB.AlarmDbHandlers;

namespace VideoOS.Event.Server.DRARIVEL
{
    /// <summary>
    /// Writes DRARIVEL items and per-user item rights to the server database through the item and user
    /// handlers.
    /// </summary>
    internal class DRARIVELUserRightsUtil
    {
        /// <summary>
        /// Both fields are passed to every ItemHandler this class creates.
        /// </summary>
        private readonly IAuditLogger _auditLogger;
        private readonly IConfigFilterManager _configFilterManager;

        public DRARIVELUserRightsUtil(IAuditLogger auditLogger, IConfigFilterManager configFilterManager)
        {
            _auditLogger = auditLogger ?? throw new ArgumentNullException(nameof(auditLogger));
            _configFilterManager = configFilterManager ?? throw new ArgumentNullException(nameof(configFilterManager));
        }

        private static void AddUser(DateTime lastChanged, Guid kind, IUser user)
        {
            var userHandler = new UserHandler();
            // The user row gets the kind and an empty rights element; the item rights themselves
            // are added separately by AddItemRights.
            userHandler.AddUser(user.Guid, kind, user.Name, user.DisplayName, user.Sid,
                UserTypeConstants.ConvertToConstant(user.Type), "<rights/>", lastChanged);
        }

        private void AddItems(DateTime lastChanged, Guid kind, List<Item> items)
        {
            var itemHandler = new ItemHandler(_auditLogger, _configFilterManager);
            foreach (var item in items)
            {
                itemHandler.AddItem(item.FQID.ObjectId, item.FQID.Kind, item.Name,
                    item.Name, kind, lastChanged);
                ObjectSecurityHandler.UpdateObjectSecurity(item.FQID.ObjectId, true);
            }
            // Runs once after the loop, with the timestamp that every item in this batch was
            // written with.
            itemHandler.ItemsCleanup(kind, lastChanged);
        }

        private bool AddItemRights(Guid kind, IUser user, Guid[] itemIds)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }
            var itemHandler = new ItemHandler(_auditLogger, _configFilterManager);
            return itemHandler.AddItemRights(user.Guid, kind, itemIds);
        }

        internal void UpdateDRARIVELItems(Guid kind, List<Item> items)
        {
            // One timestamp covers the whole batch, so the items and the cleanup call share the
            // same value.
            var lastChanged = DateTime.UtcNow;
            AddItems(lastChanged, kind, items);
        }

        internal bool UpdateDRARIVELUserRights(Guid kind, IUser user, Guid[] itemIds)
        {
            AddUser(DateTime.UtcNow, kind, user);
            return AddItemRights(kind, user, itemIds);
        }
    }
}
