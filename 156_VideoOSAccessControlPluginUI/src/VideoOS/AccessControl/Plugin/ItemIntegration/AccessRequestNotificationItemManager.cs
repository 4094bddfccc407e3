using System;
using System.Collections.Generic;

using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;

using VideoOS.AccessControl.Plugin.Resources.Strings;

namespace VideoOS.AccessControl.Plugin.ItemIntegration
{
    /// <summary>
    /// This class manages the integration item for access requests.
    /// To avoid having two types of boolean triggers for access requests, the integration item
    /// is used as a proxy object.
    /// </summary>
    public class AccessRequestNotificationItemManager : ItemManager
    {
        /// <summary>
        /// Guards _cache, because PopulateCache can run from configuration-change events while
        /// GetItem reads the cache.
        /// </summary>
        private readonly object _lock = new object();
        private Dictionary<Guid, Item> _cache = new Dictionary<Guid, Item>();

        /// <summary>
        /// Default Constructor
        /// </summary>
        public AccessRequestNotificationItemManager()
        {
        }

        #region overrides

        /// <summary>
        /// Called after construction to initialize the manager and add event handlers
        /// </summary>
        public override void Init()
        {
            // The cache is filled before the handlers are attached, so GetItem already finds rules
            // that existed at start-up.
            PopulateCache();
            AccessControlSystemConfigurationManager.Instance.AccessControlSystemConfigurationChanged += AccessControlSystemConfigurationManager_AccessControlSystemConfigurationChanged;
            AccessControlSystemConfigurationManager.Instance.AvailableAccessControlSystemsChanged += AccessControlSystemConfigurationManager_AvailableAccessControlSystemsChanged;
        }

        /// <summary>
        /// Called when closing the item manager. Remove any event handlers.
        /// </summary>
        public override void Close()
        {
            AccessControlSystemConfigurationManager.Instance.AccessControlSystemConfigurationChanged -= AccessControlSystemConfigurationManager_AccessControlSystemConfigurationChanged;
            AccessControlSystemConfigurationManager.Instance.AvailableAccessControlSystemsChanged -= AccessControlSystemConfigurationManager_AvailableAccessControlSystemsChanged;
        }

        /// <summary>
        /// Get all root items
        /// </summary>
        /// <returns>No root items</returns>
        public override List<Item> GetItems()
        {
            return new List<Item>();
        }

        /// <summary>
        /// Get children of the current node
        /// </summary>
        /// <param name="parentItem">Parent of children</param>
        /// <returns>No child items</returns>
        public override List<Item> GetItems(Item parentItem)
        {
            return new List<Item>();
        }

        /// <summary>
        /// Get specify information about the item with the specified fqid
        /// </summary>
        /// <param name="fqid">Information about the item to get</param>
        /// <returns>item for integration</returns>
        public override Item GetItem(FQID fqid)
        {
            Item item = null;
                
            lock (_lock)
            {
                // On a miss, TryGetValue leaves item as null, so an unknown rule id returns null.
                _cache.TryGetValue(fqid.ObjectId, out item);
            }

            return item;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Rebuilds the cache from scratch under the lock, so rules that have been removed drop
        /// out. A rule becomes one item keyed by its Id only if it has at least one
        /// AccessRequestRuleAction.
        /// </summary>
        private void PopulateCache()
        {
            lock (_lock)
            {
                _cache.Clear();

                foreach (var accessControlSystemManager in AccessControlSystemConfigurationManager.Instance.AccessControlSystems)
                {
                    foreach (var accessControlRule in accessControlSystemManager.GetAccessControlRules())
                    {
                        foreach (var ruleAction in accessControlRule.RuleActions)
                        {
                            // We are only interested in AccessRequestRuleActions
                            if (ruleAction is AccessRequestRuleAction == false)
                            {
                                continue;
                            }

                            // The FQID has only the rule Id as its object id and the notification
                            // kind. It gets a new ServerId and a Guid.Empty parent.
                            FQID fqid = new FQID(new ServerId(), Guid.Empty, accessControlRule.Id, FolderType.No, PlugInDefinition.AccessRequestNotificationKind);
                            // The same rule Id can come from more than one access control system.
                            // The first one found keeps its item, and the later ones are skipped.
                            if (_cache.ContainsKey(accessControlRule.Id))
                            {
                                break; // We only want to add the rule once
                            }

                            string name = accessControlRule.Name;
                            // The built-in default rule is shown under a localized name instead of
                            // its stored name.
                            if (accessControlRule.Id == AccessControlRule.DefaultAccessRequestRuleId)
                            {
                                name = StringResources.WizardStepGetConfiguration_BuiltInAccessRequestNotification;
                            }
                            _cache.Add(accessControlRule.Id, new Item(fqid, name));
                            // One matching action is enough, so the remaining actions of this rule
                            // are not checked.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any change to the set of systems or to their configuration triggers a full rebuild.
        /// There is no incremental update.
        /// </summary>
        private void AccessControlSystemConfigurationManager_AvailableAccessControlSystemsChanged(object sender, EventArgs e)
        {
            PopulateCache();
        }

        private void AccessControlSystemConfigurationManager_AccessControlSystemConfigurationChanged(object sender, AccessControlSystemConfigurationManager.AccessControlSystemEventArgs e)
        {
            PopulateCache();
        }

        #endregion
    }
}
