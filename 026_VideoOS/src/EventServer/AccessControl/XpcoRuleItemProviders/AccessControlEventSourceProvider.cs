/*
 * Builds the tree of event sources that rules can be triggered from in access control. Each system
 * gets a folder holding its server element and nested folders for its unit hierarchy. A "systems
 * [+units]" root is added when any system exists, and a notification folder with one source per
 * rule that has an access request action. Parent links are set through the parent id given to each
 * FQID. Start and Close manage a receiver for configuration-changed messages, and changes of the
 * server kind or the notification kind raise ConfigurationChange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Event.Server.AccessControl;
using VideoOS.EventServer.AccessControl.EventServerPluginIntegration;
using VideoOS.EventServer.RuleItems;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Messaging;
using Message = VideoOS.Platform.Messaging.Message;
using AccessControlManager = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager;

namespace VideoOS.EventServer.AccessControl.XpcoRuleItemProviders
{
    internal class AccessControlEventSourceProvider : ISourceProvider, IConfiguration
    {
        /// <summary>
        /// The root id is the object id of the "systems [+units]" folder and the parent of each
        /// system folder. The notification root is the object id of the notification folder and the
        /// parent of each rule source. The notification kind marks those sources and is shared with
        /// the action provider's notification action.
        /// </summary>
        public static readonly Guid RootEventSourceSourceId = new Guid("AE810F5F-62BB-48BF-9204-199F2176B151");
        public static readonly Guid RootAccessRequestNotificationId = new Guid("4368215A-F9DA-48DE-8B87-DFF47CCD2C80");
        public static readonly Guid AccessRequestNotificationKind = new Guid("8C65A718-9A1E-4615-AE0B-9BDB0B5D6B75");
        /// <summary>
        /// The empty default handler lets Invoke run when nothing has subscribed.
        /// </summary>
        public event EventHandler ConfigurationChange = delegate { };
        private object _messageReciever;

        #region ISourceProvider Implementation

        public Guid Id => AccessControlPluginDefinition.PluginDefinitionId;

        public string Name => "Access control source provider";

        public bool ConfigurationCanChangeWhileOffline
        { get { return false; } }

        public void Start()
        {
            _messageReciever = EnvironmentManager.Instance.RegisterReceiver(AccessControlConfigurationChange,
                new MessageIdFilter("Server.ConfigurationChangedIndication"));
        }

        public void Close()
        {
            if (_messageReciever != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_messageReciever);
                _messageReciever = null;
            }
        }

        public IEnumerable<EventSource> GetEventSources()
        {
            var sources = new List<EventSource>();

            foreach (var accessControlSystem in AccessControlManager.Instance.GetAccessControlSystems())
            {
                var accessControlSystemManager = accessControlSystem.GetAccessControlSystemManager();

                var accessControlServerElement = accessControlSystemManager.GetAccessControlServerElement();
                // The system folder sits under the root id, with the system manager's id as its
                // object id and the manager's name as its name.
                var accessControlServerCategoryEventSource = new EventSource(new FQID(accessControlServerElement.DrarivelItem.FQID.ServerId, RootEventSourceSourceId, accessControlSystemManager.Id, FolderType.SubFolder, AccessControlKind.AccessControlEventSourceKind), accessControlSystemManager.Name, Guid.Empty, true, AccessControlKind.AccessControlEventSourceKind);
                sources.Add(accessControlServerCategoryEventSource);
                // The server element becomes a leaf under the system folder and carries the
                // server's access control type id.
                sources.Add(new EventSource(new FQID(accessControlServerElement.DrarivelItem.FQID.ServerId, accessControlServerCategoryEventSource.FQID.ObjectId, accessControlServerElement.Id, FolderType.No, AccessControlKind.AccessControlEventSourceKind), accessControlServerElement.Name, accessControlServerElement.AccessControlType.Id, false, AccessControlKind.AccessControlEventSourceKind));

                foreach (var child in accessControlSystemManager.GetAccessControlElements(typeof(AccessControlUnit)))
                {
                    var unit = (AccessControlUnit)child;
                    // Only units without a parent start a walk; all others are reached through
                    // their parent's Children.
                    if (unit.Parent == null)
                    {
                        BuildUnitHierarchy(unit, accessControlServerCategoryEventSource.FQID.ObjectId, sources);
                    }
                }
            }

            // Added after every system's entries, and only when at least one system exists; its
            // parent id is Guid.Empty.
            if (AccessControlManager.Instance.GetAccessControlSystems().Count() > 0)
            {
                //Create an unit hierarchy folder to support the 'systems [+units]' action on all sources
                var fqid = new FQID(new ServerId("XP", "localhost", 80, Guid.Empty), Guid.Empty, RootEventSourceSourceId, FolderType.SubFolder, AccessControlKind.AccessControlEventSourceKind);
                var allSources = new EventSource(fqid, "systems [+units]", Guid.Empty, true, AccessControlKind.AccessControlEventSourceKind, true);
                sources.Add(allSources);
            }

            List<EventSource> accessRequestEventSources = new List<EventSource>();
            foreach (var accessControlSystem in AccessControlManager.Instance.GetAccessControlSystems())
            {
                var accessControlSystemManager = accessControlSystem.GetAccessControlSystemManager();
                foreach (var accessControlRule in accessControlSystemManager.GetAccessControlRules())
                {
                    // A rule qualifies when any of its actions is an AccessRequestRuleAction; the
                    // loop stops at the first match.
                    bool hasAccessRequestAction = false;
                    foreach (var ruleAction in accessControlRule.RuleActions)
                    {
                        if (ruleAction is AccessRequestRuleAction)
                        {
                            hasAccessRequestAction = true;
                            break;
                        }
                    }

                    if (hasAccessRequestAction)
                    {
                        // Each rule source sits under the notification root and uses the rule's id
                        // as its object id.
                        var accessControlRuleFQID = new FQID(new ServerId("XP", "localhost", 80, Guid.Empty), RootAccessRequestNotificationId, accessControlRule.Id, FolderType.No, AccessRequestNotificationKind);
                        accessRequestEventSources.Add(new EventSource(accessControlRuleFQID, accessControlRule.Name, Guid.Empty, false, AccessRequestNotificationKind));
                    }
                }
            }

            // The notification folder, followed by its rule sources, goes at the end of the list,
            // and only when at least one rule qualifies.
            if (accessRequestEventSources.Count > 0)
            {
                var fqid = new FQID(new ServerId("XP", "localhost", 80, Guid.Empty), Guid.Empty, RootAccessRequestNotificationId, FolderType.SubFolder, AccessRequestNotificationKind);
                var allSources = new EventSource(fqid, "Access request notification", Guid.Empty, true, AccessRequestNotificationKind, allowSubFilter: true);
                sources.Add(allSources);
                sources.AddRange(accessRequestEventSources);
            }

            return sources;
        }

        private void BuildUnitHierarchy(AccessControlUnit accessControlUnit, Guid parentId, List<EventSource> eventSources)
        {
            // Each unit yields a folder and a leaf with the same object id, and the leaf's parent
            // is that folder. For unit U under system S, the folder's parent is S's id and the
            // leaf's parent is U's id. U's children then become folders under U's id, so the depth
            // follows the unit tree.
            var folder = new EventSource(new FQID(accessControlUnit.DrarivelItem.FQID.ServerId, parentId, accessControlUnit.Id, FolderType.SubFolder, AccessControlKind.AccessControlEventSourceKind), accessControlUnit.Name, Guid.Empty, true, AccessControlKind.AccessControlEventSourceKind);
            eventSources.Add(folder);
            eventSources.Add(new EventSource(new FQID(accessControlUnit.DrarivelItem.FQID.ServerId, folder.FQID.ObjectId, accessControlUnit.Id, FolderType.No, AccessControlKind.AccessControlEventSourceKind), accessControlUnit.Name, accessControlUnit.AccessControlType.Id, false, AccessControlKind.AccessControlEventSourceKind));
            foreach (var unit in accessControlUnit.Children)
            {
                BuildUnitHierarchy(unit, folder.FQID.ObjectId, eventSources);
            }
        }

        #endregion ISourceProvider Implementation

        private object AccessControlConfigurationChange(Message message, FQID dest, FQID source)
        {
            // Unlike the action provider, changes of the notification kind also trigger a refresh;
            // other kinds are ignored and null is returned.
            if (message.RelatedFQID.Kind == AccessControlKind.AccessControlServerKind || message.RelatedFQID.Kind == AccessRequestNotificationKind)
            {
                VideoOS.Event.Server.Utils.Loggers.Log.Debug(this, string.Format(System.Globalization.CultureInfo.CurrentCulture, $"Access control configuration changed. Updating event source rule items."));
                ConfigurationChange.Invoke(this, EventArgs.Empty);
            }

            return null;
        }
    }
}
