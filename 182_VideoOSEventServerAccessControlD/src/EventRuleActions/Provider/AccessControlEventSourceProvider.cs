/*
 * Builds the access control event source tree as one flat list, in which each item names its
 * parent through the parent id of its FQID. For each system it adds a system folder and the server
 * entity beneath it. It also adds a folder-plus-entity pair for every unit reached from the
 * top-level units. A shared root folder goes to the front once any system exists. Rules carrying
 * an access request action become notification sources, appended with their own root at the end.
 * Between Start and Close, matching configuration indications raise ConfigurationChange so the
 * list can be rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.EventServer.Common.Domain.Repository.VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.AccessControl.Domain.EventRuleActions.Provider
{
    using Message = VideoOS.Platform.Messaging.Message;

    /// <summary>
    /// Access control source provider
    /// </summary>
    public class AccessControlEventSourceProvider : ISourceProvider, IConfiguration
    {
        /// <summary>
        /// Description of type FQID
        /// </summary>
        public static readonly Guid RootEventSourceSourceId = new Guid("AE810F5F-62BB-48BF-9204-199F2176B151");

        /// <summary>
        /// Description of type FQID
        /// </summary>
        public static readonly Guid RootAccessRequestNotificationId = new Guid("4368215A-F9DA-48DE-8B87-DFF47CCD2C80");

        /// <summary>
        /// Description of type FQID
        /// </summary>
        public static readonly Guid AccessRequestNotificationKind = new Guid("8C65A718-9A1E-4615-AE0B-9BDB0B5D6B75");

        /// <summary>
        /// ConfigurationChange event
        /// </summary>
#pragma warning disable CS0067
        public event EventHandler ConfigurationChange = delegate { };
#pragma warning restore CS0067

        /// <summary>
        /// Handle returned by the registration in Start. It is null before Start and after Close.
        /// </summary>
        private object _messageReceiver;
        private readonly ILogger _logger;
        private readonly IAccessControlManager _accessControlManager;

        /// <summary>
        /// Constructor
        /// </summary>
        public AccessControlEventSourceProvider(Guid pluginDefinition,
                                                IAccessControlManager accessControlManager,
                                                ILogger logger)
        {
            // Stores dependencies only; registration waits for Start.
            Id = pluginDefinition;
            _accessControlManager = accessControlManager;
            _logger = logger;
        }

        /// <summary>
        /// The operational machanisms of the plugin is specified through the Id property.
        /// The guid must be identical to the ClassId in Plugindefinition tab in the sample manifest file 
        /// and also the class guid for DRARIVEL plugin.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// The logical name of the plug-in.
        /// </summary>
        public string Name => "Access control source provider";

        /// <summary>
        /// Returns true if the provider supports configuration changes while the server is offline.
        /// </summary>
        public bool ConfigurationCanChangeWhileOffline => false;

        /// <summary>
        /// Use Start to register IEP  MessageReceiver etc.
        /// </summary>
        public void Start()
        {
            // Receives every configuration changed indication; AccessControlConfigurationChange
            // filters them by kind.
            _messageReceiver = EnvironmentManager.Instance.RegisterReceiver(AccessControlConfigurationChange,
                                                                new MessageIdFilter("Server.ConfigurationChangedIndication"));

        }

        /// <summary>
        /// Use Close to UnRegister IEP  MessageReceiver etc.
        /// </summary>
        public void Close()
        {
            if (_messageReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_messageReceiver);
                // Clearing the handle makes a second Close skip the unregister.
                _messageReceiver = null;
            }
        }

        /// <summary>
        /// Function to refresh the event source data
        /// </summary>
        public IEnumerable<EventSource> GetEventSources()
        {
            // Items are linked only by ids: a child's FQID parent id must equal the object id of
            // its folder, so ids must line up across the whole list.
            var eventSources = new List<EventSource>();

            foreach (var accessControlSystem in _accessControlManager.GetAccessControlSystems())
            {
                var accessControlSystemManager = accessControlSystem.GetAccessControlSystemManager();
                var rootAccessControlServer = accessControlSystemManager.GetAccessControlServerElement();

                // The parent is RootEventSourceSourceId, the object id of the shared root added
                // later, and the object id is the manager's Id. Across this file the fourth flag
                // is true for folders and false for entities.
                var systemsFolder = new EventSource(new FQID(rootAccessControlServer.DrarivelItem.FQID.ServerId,
                                                                                   RootEventSourceSourceId,
                                                                                   accessControlSystemManager.Id,
                                                                                   FolderType.SystemDefined,
                                                                                   AccessControlKind.AccessControlEventSourceKind),
                                                                     accessControlSystemManager.Name,
                                                                     Guid.Empty,
                                                                     true,
                                                                     AccessControlKind.AccessControlEventSourceKind,
                                                                     false);
                eventSources.Add(systemsFolder);

                // The server entity sits under the system folder by using its object id as parent,
                // and it carries the server's access control type id.
                var eventSource = new EventSource(new FQID(rootAccessControlServer.DrarivelItem.FQID.ServerId,
                                                            systemsFolder.FQID.ObjectId,
                                                            rootAccessControlServer.Id,
                                                            FolderType.No,
                                                            AccessControlKind.AccessControlEventSourceKind),
                                                  rootAccessControlServer.Name,
                                                  rootAccessControlServer.AccessControlType.Id,
                                                  false,
                                                  AccessControlKind.AccessControlEventSourceKind,
                                                  false);
                eventSources.Add(eventSource);

                // Only units without a parent start a recursion; children are reached through
                // Children, so each unit lands under its own parent rather than directly under the
                // system folder.
                foreach (AccessControlUnit accessControlUnit in accessControlSystemManager.GetAccessControlElements(typeof(AccessControlUnit)))
                {
                    // Build up tree of event sources from object model of non-system owned access control units
                    if (accessControlUnit.Parent == null)
                    {
                        BuildUnitHierarchy(accessControlUnit, systemsFolder.FQID.ObjectId, eventSources);
                    }
                }
            }

            // The shared root folder is added only when a system exists, and ahead of the system
            // folders that point to it.
            if (_accessControlManager.GetAccessControlSystems().Any())
            {
                // Empty parent and object id RootEventSourceSourceId, the value every system
                // folder names as its parent. The last flag is set true only on this root and on
                // the notification root.
                EventSource eventSource = new EventSource(new FQID(new ServerId("XP", "localhost", 80), Guid.Empty, RootEventSourceSourceId, FolderType.SystemDefined, AccessControlKind.AccessControlEventSourceKind),
                                                          "systems [+units]",
                                                          Guid.Empty,
                                                          true,
                                                          AccessControlKind.AccessControlEventSourceKind,
                                                          true);
                eventSources.Insert(0, eventSource);
            }
            
            var accessRequestNotificationReqEventSources = new List<EventSource>();

            // A second pass over the systems, independent of the tree above; it reads each
            // system's rules.
            foreach (var accessControlSystem in _accessControlManager.GetAccessControlSystems())
            {
                var accessControlMetadataRules = accessControlSystem.GetAccessControlSystemManager().GetAccessControlRules();

                foreach (var accessControlMetadataRule in accessControlMetadataRules)
                {
                    // A rule is included once however many access request actions it holds,
                    // because the loop breaks at the first.
                    bool isConfiguredForAccessRequestNotification = false;
                    foreach (var ruleActionBase in accessControlMetadataRule.RuleActions)
                    {
                        if (ruleActionBase is AccessRequestRuleAction)
                        {
                            isConfiguredForAccessRequestNotification = true;
                            break;
                        }
                    }

                    if (isConfiguredForAccessRequestNotification)
                    {
                        // The rule's Id is the object id and the notification root is the parent.
                        // The kind matches the one the action provider's notification action
                        // filters on.
                        var eventSourceId = new FQID(new ServerId("XP", "localhost", 80),
                            RootAccessRequestNotificationId,
                            accessControlMetadataRule.Id,
                            FolderType.No,
                            AccessRequestNotificationKind);

                        var accessRequestNotificationEventSource = new EventSource(
                            eventSourceId,
                            accessControlMetadataRule.Name,
                            Guid.Empty,
                            false,
                            AccessRequestNotificationKind,
                            false);

                        accessRequestNotificationReqEventSources.Add(accessRequestNotificationEventSource);
                    }
                }
            }

            // The notification root is added only when at least one rule qualifies, and it always
            // precedes its children in the list.
            if (accessRequestNotificationReqEventSources.Count > 0)
            {
                FQID eventSourceId = new FQID(new ServerId("XP", "localhost", 80),
                     Guid.Empty,
                     RootAccessRequestNotificationId,
                     FolderType.SystemDefined,
                     AccessRequestNotificationKind);

                 var rootAccessRequestNotificationEventSource =
                    new EventSource(eventSourceId, "Access request notification", Guid.Empty, true, AccessRequestNotificationKind, true);

                eventSources.Add(rootAccessRequestNotificationEventSource);
                eventSources.AddRange(accessRequestNotificationReqEventSources);
            }
            return eventSources;
        }

        /// <summary>
        /// Recursive function to build up a full tree of units
        /// </summary>
        private static void BuildUnitHierarchy(AccessControlUnit accessControlUnit, Guid parentId, List<EventSource> eventSources)
        {
            // Represent unit as entity
            var unitFolder = new EventSource(new FQID(accessControlUnit.DrarivelItem.FQID.ServerId,
                                                       parentId,
                                                       accessControlUnit.Id,
                                                       FolderType.SystemDefined,
                                                       AccessControlKind.AccessControlEventSourceKind),
                                              accessControlUnit.Name,
                                              Guid.Empty,
                                              true,
                                              AccessControlKind.AccessControlEventSourceKind,
                                              false);
            // The folder and the entity share the unit Id as object id and differ by folder type,
            // so the entity's parent is effectively the unit itself. Example: unit U under system
            // folder S gives folder (parent S, object U) and entity (parent U, object U); a child
            // C gives folder (parent U, object C).
            eventSources.Add(unitFolder);

            var unitEntity = new EventSource(new FQID(accessControlUnit.DrarivelItem.FQID.ServerId,
                                                      unitFolder.FQID.ObjectId,
                                                      accessControlUnit.Id,
                                                      FolderType.No,
                                                      AccessControlKind.AccessControlEventSourceKind),
                                              accessControlUnit.Name,
                                              accessControlUnit.AccessControlType.Id,
                                              false,
                                              AccessControlKind.AccessControlEventSourceKind,
                                              false);
            eventSources.Add(unitEntity);

            // Add child folders with child entities
            foreach (AccessControlUnit subAccessControlUnit in accessControlUnit.Children)
            {
                // Each level of children adds one level of recursion, and the traversal follows
                // Children only.
                BuildUnitHierarchy(subAccessControlUnit, unitFolder.FQID.ObjectId, eventSources);
            }
        }


        /// <summary>
        /// Raises the event for server-kind or notification-kind messages and returns null as no
        /// reply. The event starts with an empty delegate, so the direct invoke works even without
        /// subscribers.
        /// </summary>
        private object AccessControlConfigurationChange(Message message, FQID dest, FQID source)
        {
            if (message.RelatedFQID.Kind == AccessControlKind.AccessControlServerKind || message.RelatedFQID.Kind == AccessRequestNotificationKind)
            {
                _logger.LogDebug(string.Format(CultureInfo.CurrentCulture, "Access control configuration changed. Updating event source rule items."));
                ConfigurationChange(this, EventArgs.Empty);
            }

            return null;
        }

    }
}
