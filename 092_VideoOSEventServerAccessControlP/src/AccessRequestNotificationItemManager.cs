/*
 * Exposes one item for each access control rule that contains an access request action, so these
 * rules can act as sources of the access request notification kind. Items live in a cache keyed by
 * rule id. Init fills the cache, and it is rebuilt whenever the manager raises
 * AccessControlSystemsChanged. A configuration-changed message is posted only when a rebuild
 * added, renamed or removed an item. Close detaches the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.EventServer.AccessControl.Domain.EventRuleActions;
using VideoOS.EventServer.AccessControl.Domain.EventRuleActions.Provider;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Messaging;
using AccessControlSystem = VideoOS.EventServer.AccessControl.Domain.AccessControlSystem;

namespace VideoOS.EventServer.AccessControl.Plugin
{
    public class AccessRequestNotificationItemManager : ItemManager
    {
        private readonly IAccessControlManager _accessControlManager;
        /// <summary>
        /// Guards every read and write of _cache, so a rebuild from the change event cannot
        /// interleave with lookups.
        /// </summary>
        private object _lock = new object();
        private Dictionary<Guid, Item> _cache = new Dictionary<Guid, Item>();

        public AccessRequestNotificationItemManager(IAccessControlManager accessControlManager)
        {
            _accessControlManager = accessControlManager;
        }

        public override void Init()
        {
            // The handler is attached before the first fill, so a change that arrives during Init
            // still triggers a rebuild.
            _accessControlManager.AccessControlSystemsChanged += Instance_AccessControlSystemsChanged;
            UpdateCache();
        }

        private void Instance_AccessControlSystemsChanged(object sender, EventArgs e)
        {
            if (UpdateCache())
            {
                EnvironmentManager.Instance.PostMessage(new Message(MessageId.Server.ConfigurationChangedIndication, new FQID { Kind = AccessControlEventSourceProvider.AccessRequestNotificationKind }));
            }
        }
        public override void Close()
        {
            _accessControlManager.AccessControlSystemsChanged -= Instance_AccessControlSystemsChanged;
        }

        public override List<Item> GetItems()
        {
            List<Item> items;
            lock (_lock)
            {
                // Returns a copy, so callers can enumerate it while the cache is being rebuilt.
                items = _cache.Values.ToList();
            }
            return items;
        }

        public override List<Item> GetItems(Item parentItem)
        {
            lock (_lock)
            {
                // Items form a flat list: only a null parent lists them, and any real parent has
                // no children.
                if (parentItem == null)
                {
                    return _cache.Values.ToList();
                }
                return new List<Item>();
            }
        }

        public override Item GetItem(FQID fqid)
        {
            Item item = null;
            lock (_lock)
            {
                if (fqid != null)
                {
                    // Only ObjectId, the rule id, is matched. A null FQID or an unknown id gives
                    // null.
                    _cache.TryGetValue(fqid.ObjectId, out item);
                }
            }
            return item;
        }

        private bool UpdateCache()
        {
            lock (_lock)
            {
                bool changed = false;
                // Starts with every cached id and removes each one seen again. Ids still left at
                // the end belong to rules that are gone or no longer have an access request
                // action.
                var idsNotFound = new HashSet<Guid>(_cache.Keys);
                foreach (IAccessControlSystem system in _accessControlManager.GetAccessControlSystems())
                {
                    // Every system returned must be the domain AccessControlSystem type; any other
                    // implementation throws InvalidCastException here.
                    foreach (AccessControlRule rule in ((AccessControlSystem)system).GetAccessControlSystemManager().GetAccessControlRules())
                    {
                        bool hasActionType = false;
                        foreach (RuleActionBase action in rule.RuleActions)
                        {
                            if (action is AccessRequestRuleAction)
                            {
                                hasActionType = true;
                                break;
                            }
                        }

                        if (hasActionType)
                        {
                            if (!_cache.TryGetValue(rule.Id, out var item))
                            {
                                // New items get a fixed local server id and use the rule id as
                                // ObjectId, which is the key GetItem matches on.
                                var kindFQID = new FQID(new ServerId("XP", "localhost", 80, System.Guid.Empty), System.Guid.Empty, rule.Id, FolderType.No, AccessControlEventSourceProvider.AccessRequestNotificationKind);
                                _cache.Add(rule.Id, new Item(kindFQID, rule.Name));
                                changed = true;
                            }
                            else
                            {
                                idsNotFound.Remove(rule.Id);
                                // Renamed rules update the existing Item in place, so Item objects
                                // already returned by GetItems also show the new name.
                                if (item.Name != rule.Name)
                                {
                                    item.Name = rule.Name;
                                    changed = true;
                                }
                            }
                        }
                    }
                }

                foreach (var id in idsNotFound)
                {
                    _cache.Remove(id);
                    changed = true;
                }

                return changed;
            }
        }
    }
}
