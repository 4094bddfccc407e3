/*
 * Runs rule actions for the access control integration and reports which actions exist.
 * ExecuteAction splits by action id. The access request notification id goes to the notification
 * path, after a camera reference has been attached to the source event. Any other id is treated as
 * a command type and sent to the matching access control element. The receiver registered in Init
 * raises OnActionConfigurationChanged when an access control server configuration change arrives,
 * so Init and Close must bracket the manager's use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.Event.Server.AccessControl;
using VideoOS.Event.Server.AccessControl.EventRuleActions;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.EventServer.AccessControl.EventServerPluginIntegration;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.EventServer.XPCORuleSystem;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.RuleAction;
using Message = VideoOS.Platform.Messaging.Message;
using AccessControlManager = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager;

namespace VideoOS.EventServer.AccessControl.EventServerPluginIntegration
{
    /// <summary>
    /// Executes actions from the server
    /// </summary>
    public class AccessControlActionManager : ActionManager
    {
        /// <summary>
        /// ExecuteAction compares incoming action ids with this value; a match selects the
        /// notification path instead of command execution.
        /// </summary>
        internal static Guid AccessRequestNotificationActionId = new Guid("40121049-598F-4741-8FD3-0B00A64882D2");
        /// <summary>
        /// Created with the manager and used only by GetActionDefinitions.
        /// </summary>
        private IActionProvider _accessControlActionProvider = ActionProviderFactory.CreateACActionProvider();
        private object _messageReciever = null;

        internal void Init()
        {
            // The handle returned here is the only way to unregister later, so it is kept until
            // Close.
            _messageReciever = VideoOS.Platform.EnvironmentManager.Instance.RegisterReceiver(AccessControlConfigurationChange, new MessageIdFilter("Server.ConfigurationChangedIndication"));
        }

        internal void Close()
        {
            // Close clears the handle, so calling Close twice, or before Init, does nothing.
            if (_messageReciever != null)
            {
                VideoOS.Platform.EnvironmentManager.Instance.UnRegisterReceiver(_messageReciever);
                _messageReciever = null;
            }
        }

        /// <summary>
        /// Executes an action.
        /// </summary>
        /// <param name="actionId">The ID of the action which should be executed.</param>
        /// <param name="actionItems">Action targets, typically configured via a rule configuration.</param>
        /// <param name="sourceEvent">The event which caused the execution of the action. This can be either a system event or a plug-in event.</param>
        public override void ExecuteAction(Guid actionId, Collection<FQID> actionItems, VideoOS.Platform.Data.BaseEvent sourceEvent)
        {
            // Any id other than the notification id is assumed to be a command type id supported
            // by some element in the action items.
            if(actionId == AccessRequestNotificationActionId)
            {
                // The event is enriched first, so the notification gets the camera reference that
                // makes it findable on timelines.
                ExecuteAccessRequestNotification(actionItems, AddCameraSourceAsReference(sourceEvent));
            }
            else
            {
                ExecutePluginCommand(actionId, actionItems);
            }
        }

        /// <summary>
        /// Gets the plug-in action definition subscribed to by action providers.
        /// </summary>
        public override Collection<ActionDefinition> GetActionDefinitions()
        {
            // The action definitions are rebuilt from the provider on every call, so they follow
            // the provider's current state.
            return new Collection<ActionDefinition>(_accessControlActionProvider.GetActionDefinitions().Select(a => a.GetActionDefinition()).ToList());
        }

        private static void ExecuteAccessRequestNotification(System.Collections.ObjectModel.Collection<FQID> actionItems, BaseEvent sourceEvent)
        {
            // An access control event already names its system, so each action item's ObjectId is
            // used directly as a rule id without any lookup.
            var sourceBaseEvent = sourceEvent as VideoOS.Platform.Data.AccessControlEvent;
            if (sourceBaseEvent != null)
            {
                foreach (var actionItem in actionItems)
                {
                    VideoOS.Event.Server.AccessControl.EventRuleActions.AccessRequestEventRuleAction.ExecuteAccessRequestNotification(sourceBaseEvent, sourceBaseEvent.AccessControlSystemId, actionItem.ObjectId);
                }
            }
            /// Not an access control event, so the access control system has to be looked up
            else
            {
                foreach (var item in actionItems)
                {
                    // The built-in rule is handled separately and fires once per matching item, so
                    // duplicate default ids trigger it more than once.
                    if (item.ObjectId.Equals(AccessControlRule.DefaultAccessRequestRuleId))
                    {
                        ExecuteBuiltInRequestNotification(sourceEvent);
                    }
                }


                // This query is deferred, so the action items are filtered again on every Any call
                // below.
                var customRules = actionItems.Where(a => !(a.ObjectId.Equals(AccessControlRule.DefaultAccessRequestRuleId)));

                if (customRules.Any())
                {
                    // Each system's rules are scanned, and each rule whose Id matches a custom
                    // item fires with that system's manager Id. A rule id present in two systems
                    // therefore fires in both.
                    foreach (var accessControlSystem in AccessControlManager.Instance.GetAccessControlSystems())
                    {
                        var systemManager = accessControlSystem.GetAccessControlSystemManager();
                        foreach (var rule in systemManager.GetAccessControlRules())
                        {
                            if(customRules.Any(id => id.ObjectId == rule.Id))
                            {
                                VideoOS.Event.Server.AccessControl.EventRuleActions.AccessRequestEventRuleAction.ExecuteAccessRequestNotification(sourceEvent, systemManager.Id, rule.Id);
                            }
                        }
                    }
                }
            }
        }

        private static void ExecuteBuiltInRequestNotification(BaseEvent sourceEvent)
        {
            // Only the first access control system is used; with none configured the built-in
            // notification is silently skipped.
            var access = AccessControlManager.Instance.GetAccessControlSystems().FirstOrDefault();
            if (access != null)
            {
                VideoOS.Event.Server.AccessControl.EventRuleActions.AccessRequestEventRuleAction.ExecuteAccessRequestNotification(sourceEvent, access.GetAccessControlSystemManager().Id, VideoOS.Platform.AccessControl.Internal.Data.Rule.AccessControlRule.DefaultAccessRequestRuleId);
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "VideoOS.Event.Server.AccessControl.AccessControlSystem.ExecuteCommand(VideoOS.Event.Server.UserValidation.Data.UserId[],System.Guid,System.Guid)", Justification = "Culture is being handled in ExecuteCommand via auto-generated resource class wrapper")]
        private static void ExecutePluginCommand(Guid actionId, System.Collections.ObjectModel.Collection<FQID> actionItems)
        {
            // For each item the systems are searched in order for an element with the item's
            // ObjectId. The command runs as the system's internal admin user on the element
            // itself, or else on the door above an access point unit. The breaks only end the
            // search over systems for the current item; the outer loop goes on to the next item.
            foreach (var id in actionItems)
            {
                foreach (var acSystem in AccessControlManager.Instance.GetAccessControlSystems())
                {
                    var elem = acSystem.GetAccessControlSystemManager().GetAccessControlElement(id.ObjectId);
                    if (elem != null)
                    {
                        var operationableInstance = elem as VideoOS.Platform.AccessControl.Internal.AccessControlElements.AccessControlOperationableInstance;
                        if (operationableInstance != null)
                        {
                            // An element that does not support the command falls through to the
                            // door check; if that fails too, the search moves on to the next
                            // system.
                            if (operationableInstance.SupportedAccessControlCommandTypes.Any(a => a.Id == actionId))
                            {
                                acSystem.ExecuteCommand(new[] { acSystem.GetInternalAdminUserId() }, operationableInstance.Id, actionId);
                                break;
                            }
                            else
                            {
                                var unitInstance = operationableInstance as VideoOS.Platform.AccessControl.Internal.AccessControlElements.AccessControlUnit;
                                if (unitInstance != null)
                                {
                                    if (DoorHelper.IsAccessPointUnit(unitInstance))
                                    {
                                        // The door ancestor is tried only when the element is an
                                        // access point unit, so a door command on its reader still
                                        // reaches the door.
                                        var door = DoorHelper.GetDoorAncestorUnit(unitInstance);
                                        if (door != null)
                                        {
                                            if (door.SupportedAccessControlCommandTypes.Any(a => a.Id == actionId))
                                            {
                                                acSystem.ExecuteCommand(new[] {acSystem.GetInternalAdminUserId()}, door.Id,
                                                    actionId);
                                                break;
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A camera source becomes a Reference. An AnalyticsEvent gets it appended to its own list,
        /// and that same object is returned. Any other event is replaced by a new AnalyticsEvent
        /// that carries only the original header and this single reference. A null event, a missing
        /// header or source, or a non-camera source is returned unchanged.
        /// </summary>
        private static BaseEvent AddCameraSourceAsReference(BaseEvent sourceEvent)
        {
            /// create a reference to the camera so it can be searched on the timelines
            if (sourceEvent != null && sourceEvent.EventHeader != null && sourceEvent.EventHeader.Source != null && sourceEvent.EventHeader.Source.FQID != null && sourceEvent.EventHeader.Source.FQID.Kind == Kind.Camera)
            {
                var analyticsEvent = sourceEvent as AnalyticsEvent;
                var reference = new Reference() { FQID = sourceEvent.EventHeader.Source.FQID };
                if (analyticsEvent != null)
                {
                    // The list is created on demand, so an event that arrives without references
                    // still gets one.
                    if (analyticsEvent.ReferenceList == null)
                    {
                        analyticsEvent.ReferenceList = new ReferenceList();
                    }
                    (analyticsEvent.ReferenceList as List<Reference>).Add(reference);
                }
                else
                {
                    var refList = new ReferenceList();
                    (refList as List<Reference>).Add(reference);
                    return new AnalyticsEvent() { EventHeader = sourceEvent.EventHeader, ReferenceList = refList };
                }
            }
            return sourceEvent;
        }

        private object AccessControlConfigurationChange(Message message, FQID dest, FQID source)
        {
            // Configuration changes for other kinds are ignored; the handler always returns null
            // as the receiver result.
            if (message.RelatedFQID.Kind == VideoOS.Platform.AccessControl.Internal.AccessControlKind.AccessControlServerKind)
            {
                OnActionConfigurationChanged(new EventArgs());
            }
            return null;
        }
    }
}
