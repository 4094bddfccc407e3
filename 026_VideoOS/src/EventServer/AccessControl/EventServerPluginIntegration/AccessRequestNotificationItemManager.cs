/*
 * Keeps an item list of the access control rules that contain an access request action, for use as
 * targets of the access request notification. Init subscribes to system changes and fills the
 * cache. Each later change rebuilds it and, when anything was added, renamed or removed, posts a
 * configuration-changed message. All reads and the rebuild share one lock over the dictionary,
 * which is keyed by rule Id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.EventServer.AccessControl.Domain.EventRuleActions.Provider;
using VideoOS.Event.Server.AccessControl;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using AccessControlManager = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager;

namespace VideoOS.EventServer.AccessControl.EventServerPluginIntegration
{
    ///Makes a list of all of the access control Access requested rules
    ///to trigger a access request notification
    public class AccessRequestNotificationItemManager : ItemManager
    {
        private object _lock = new System.Object();
        /// <summary>
        /// Keyed by rule Id, which is also the ObjectId of each item's FQID, so GetItem can look up
        /// by fqid.ObjectId.
        /// </summary>
        private Dictionary<Guid, Item> _cache = new Dictionary<Guid, Item>();

        public override void Init()
        {
            AccessControlManager.Instance.AccessControlSystemsChanged += Instance_AccessControlSystemsChanged;
            UpdateCache();
        }

        private void Instance_AccessControlSystemsChanged(object sender, EventArgs e)
        {
            // The change message is posted only when the cache actually differs, so system events
            // that leave the rules as they were cause no notification.
            if (UpdateCache())
            {
                EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message("Server.ConfigurationChangedIndication", new FQID
                {
                    Kind = AccessControlEventSourceProvider.AccessRequestNotificationKind
                }));
            }
        }

        public override void Close()
        {
            // Close does not clear the cache; it only stops further updates.
            AccessControlManager.Instance.AccessControlSystemsChanged -= Instance_AccessControlSystemsChanged;
        }

        /// <summary>
        /// Returns all actions of the kind
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<Item> GetItems()
        {
            List<Item> items;
            lock (_lock)
            {
                // A copy is taken under the lock, so callers can enumerate it while UpdateCache
                // changes the dictionary.
                items = _cache.Values.ToList();
            }
            return items;
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        ///parent of all actions is null
        public override List<Item> GetItems(Item parentItem)
        {
            lock (_lock)
            {
                if (parentItem == null)
                {
                    return _cache.Values.ToList();
                }
                // Items form a flat list, so any non-null parent has no children.
                return new List<Item>();
            }
        }

        public override Item GetItem(FQID fqid)
        {
            Item retObject = null;
            lock (_lock)
            {
                // A null fqid returns null instead of throwing.
                if (fqid != null)
                {
                    _cache.TryGetValue(fqid.ObjectId, out retObject);
                }
            }
            return retObject;
        }

        private bool UpdateCache()
        {
            lock (_lock)
            {
                bool someUpdated = false;
                ///assume both are the same until dificiency is found
                var cacheAlreadyInSystem = new HashSet<Guid>(_cache.Keys);
                foreach (var accessControlSystem in AccessControlManager.Instance.GetAccessControlSystems())
                {
                    var manager = accessControlSystem.GetAccessControlSystemManager();
                    foreach (var accessControlRule in manager.GetAccessControlRules())
                    {
                        bool hasActions = false;
                        foreach (var action in accessControlRule.RuleActions)
                        {
                            // One AccessRequestRuleAction is enough to list the rule; other action
                            // types are ignored.
                            if (action is AccessRequestRuleAction)
                            {
                                hasActions = true;
                                break;
                            }
                        }
                        if (hasActions)
                        {
                            Item temp;
                            if (!_cache.TryGetValue(accessControlRule.Id, out temp))
                            {
                                // The FQID carries the rule Id as ObjectId and the notification
                                // kind, which is what the action manager later reads from its
                                // action items.
                                var item = new FQID(new ServerId("XP", "localhost", 80, Guid.Empty), Guid.Empty, accessControlRule.Id, FolderType.No, AccessControlEventSourceProvider.AccessRequestNotificationKind);
                                _cache.Add(accessControlRule.Id, new Item(item, accessControlRule.Name));
                                someUpdated = true;
                            }
                            else
                            {
                                // When two systems share a rule Id, the second occurrence only
                                // compares names against the same cached item.
                                cacheAlreadyInSystem.Remove(accessControlRule.Id);
                                if (temp.Name != accessControlRule.Name)
                                {
                                    temp.Name = accessControlRule.Name;
                                    someUpdated = true;
                                }
                            }
                        }
                    }

                }
                //Removes any extra
                foreach (var extraCacheElement in cacheAlreadyInSystem)
                {
                    _cache.Remove(extraCacheElement);
                    someUpdated = true;
                }
                return someUpdated;
            }
        }
    }
}
