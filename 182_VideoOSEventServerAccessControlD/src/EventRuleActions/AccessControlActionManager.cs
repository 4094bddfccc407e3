/*
 * Runs event rule actions for access control. One fixed action id sends access request
 * notifications, and any other id is treated as a command type and sent to matching elements of
 * the configured access control systems. Init registers for server configuration change messages
 * and Close unregisters them. When a change concerns an access control server,
 * OnActionConfigurationChanged is raised so the action definitions, which come from the injected
 * action provider, can be read again. On the notification path, a camera-sourced event first gets
 * a camera reference and is then dispatched, either directly from an access control event or by
 * matching rule ids across all systems.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.RuleAction;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;

namespace VideoOS.EventServer.AccessControl.Domain.EventRuleActions
{
    public class AccessControlActionManager : ActionManager
    {
        #region Private fields

        /// <summary>
        /// Registration handle from Init; it is null before Init and after Close, so Close can be
        /// called more than once.
        /// </summary>
        private object _messageReciever;
        private IActionProvider _accessControlActionProvider;
        private readonly IAccessControlManager _accControlManager;

        #endregion Private fields

        public static Guid AccessRequestNotificationActionId
        {
            // A new Guid is built on each read, but it always has the same value, so the ==
            // comparison in ExecuteAction matches.
            get { return new Guid("40121049-598F-4741-8FD3-0B00A64882D2"); }
        }

        public AccessControlActionManager(IAccessControlManager accControlManager, IActionProvider accessControlActionProvider)
        {
            _accControlManager = accControlManager;
            _accessControlActionProvider = accessControlActionProvider;
        }

        public void Init()
        {
            // Only ConfigurationChangedIndication messages reach AccessControlConfigurationChange.
            _messageReciever = EnvironmentManager.Instance.RegisterReceiver(AccessControlConfigurationChange, new MessageIdFilter(MessageId.Server.ConfigurationChangedIndication));
        }

        public void Close()
        {
            if (_messageReciever != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_messageReciever);
                _messageReciever = null;
            }
        }

        #region ActionManager Members

        /// <summary>
        /// Execute a action
        /// </summary>
        /// <param name="actionId">Id of action</param>
        /// <param name="actionItems">Items to execute the action on</param>
        /// <param name="sourceEvent">The source event</param>
        /// <remarks>
        /// Actions may be executed some time after the triggering event
        /// </remarks>
        public override void ExecuteAction(Guid actionId, Collection<FQID> actionItems, BaseEvent sourceEvent)
        {
            if (actionId == AccessRequestNotificationActionId)
            {
                // The event passes through AddCameraSourceAsReference before dispatch, so
                // notifications from a camera-sourced event carry that camera as a reference.
                ExecuteAccessRequestNotification(actionItems, AddCameraSourceAsReference(sourceEvent));
            }
            else
            {
                ExecutePluginCommand(actionId, actionItems);
            }
        }

        public override Collection<ActionDefinition> GetActionDefinitions()
        {
            return new Collection<ActionDefinition>(_accessControlActionProvider.GetActionDefinitions().Select(a => a.GetActionDefinition()).ToList());
        }

        #endregion ActionManager Members

        #region EventRuleAction

        private void ExecuteAccessRequestNotification(Collection<FQID> actionItems, BaseEvent sourceEvent)
        {
            // An access control event already names its system, so each action item id is sent as
            // a rule id for that system without any lookup, and the method returns.
            AccessControlEvent acEvent = sourceEvent as AccessControlEvent;
            if (acEvent != null)
            {
                foreach (FQID fqid in actionItems)
                {
                    AccessRequestEventRuleAction.ExecuteAccessRequestNotification(acEvent, acEvent.AccessControlSystemId, fqid.ObjectId);
                }
                return;
            }

            // For other events, each item equal to the default rule id triggers
            // ExecuteBuiltInRequestNotification, so two such items send two notifications.
            foreach (FQID fqid in actionItems)
            {
                if (fqid.ObjectId.Equals(AccessControlRule.DefaultAccessRequestRuleId))
                {
                    ExecuteBuiltInRequestNotification(sourceEvent);
                }
            }
            // The remaining items are matched against the rules of every system; the query is lazy
            // and is evaluated again on each Any call. Example: items {Default, R1} and system S
            // with rules R1 and R2 give one built-in notification and one notification for (S,
            // R1).
            IEnumerable<FQID> actionItemsExceptialIblt = actionItems.Where(a => !a.ObjectId.Equals(AccessControlRule.DefaultAccessRequestRuleId));
            if (actionItemsExceptialIblt.Any())
            {
                foreach (IAccessControlSystem accessControlSystem in _accControlManager.GetAccessControlSystems())
                {
                    // The cast requires every system returned by the manager to be an
                    // AccessControlSystem; any other type throws InvalidCastException here.
                    var acSystemManager = ((AccessControlSystem)accessControlSystem).GetAccessControlSystemManager();
                    foreach (var acRule in acSystemManager.GetAccessControlRules())
                    {
                        if (actionItemsExceptialIblt.Any(id => id.ObjectId == acRule.Id))
                        {
                            AccessRequestEventRuleAction.ExecuteAccessRequestNotification(sourceEvent, acSystemManager.Id, acRule.Id);
                        }
                    }
                }
            }
        }

        private void ExecuteBuiltInRequestNotification(BaseEvent sourceEvent)
        {
            // Default rule notifications go to the first system only; with no systems, nothing is
            // sent.
            IAccessControlSystem accessControlSystem = _accControlManager.GetAccessControlSystems().FirstOrDefault();
            if (accessControlSystem != null)
            {
                AccessRequestEventRuleAction.ExecuteAccessRequestNotification(sourceEvent, accessControlSystem.GetAccessControlSystemManager().Id, AccessControlRule.DefaultAccessRequestRuleId);
            }
        }

        /// <summary>
        /// Send command to plug-in
        /// </summary>
        /// <param name="actionId">the command to execute, id is the type of access control element</param>
        /// <param name="actionItems">items which to execute the command on</param>
        private void ExecutePluginCommand(Guid actionId, Collection<FQID> actionItems)
        {
            // For each item, the systems are searched for an element with that id; elements that
            // are not operationable instances are skipped.
            foreach (FQID deviceId in actionItems)
            {
                foreach (IAccessControlSystem accessControlSystem in _accControlManager.GetAccessControlSystems())
                {
                    AccessControlElement accessControlElement = accessControlSystem.GetAccessControlSystemManager().GetAccessControlElement(deviceId.ObjectId);

                    if (accessControlElement != null)
                    {
                        AccessControlOperationableInstance accessControlElementInstance = accessControlElement as AccessControlOperationableInstance;
                        if (accessControlElementInstance != null)
                        {
                            // When the element itself supports the command type, the command runs
                            // as the system's internal admin user.
                            if (accessControlElementInstance.SupportedAccessControlCommandTypes.Any(a => a.Id == actionId))
                            {
                                accessControlSystem.ExecuteCommand(new[] { accessControlSystem.GetInternalAdminUserId() }, accessControlElementInstance.Id, actionId);
                                // break leaves only the system loop, so later systems are not
                                // tried for this item and the next item is handled.
                                break;
                            }
                            // Otherwise, an access point unit falls back to its door ancestor
                            // unit, so a command chosen on an access point runs on the door.
                            AccessControlUnit accessControlUnit = accessControlElementInstance as AccessControlUnit;
                            if (accessControlUnit != null && VideoOS.Platform.AccessControl.Internal.Util.DoorHelper.IsAccessPointUnit(accessControlUnit))
                            {
                                AccessControlUnit doorAncestorUnit = VideoOS.Platform.AccessControl.Internal.Util.DoorHelper.GetDoorAncestorUnit(accessControlUnit);
                                if (doorAncestorUnit != null)
                                {
                                    if (doorAncestorUnit.SupportedAccessControlCommandTypes.Any(a => a.Id == actionId))
                                    {
                                        accessControlSystem.ExecuteCommand(new[] { accessControlSystem.GetInternalAdminUserId() }, doorAncestorUnit.Id, actionId);
                                        // As above, this moves on to the next action item.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion EventRuleAction

        /// <summary>
        /// To be able to track camera reference when executing rule actions
        /// </summary>
        /// <param name="sourceEvent">Original event</param>
        /// <returns>extended event with reference</returns>
        private static BaseEvent AddCameraSourceAsReference(BaseEvent sourceEvent)
        {
            // Each link of the chain is checked for null; only events whose source kind is Camera
            // get a reference, and all others are returned unchanged.
            if (sourceEvent != null && sourceEvent.EventHeader != null && sourceEvent.EventHeader.Source != null && sourceEvent.EventHeader.Source.FQID != null && sourceEvent.EventHeader.Source.FQID.Kind == Kind.Camera)
            {
                Reference r = new Reference();
                r.FQID = sourceEvent.EventHeader.Source.FQID;
                AnalyticsEvent ae = sourceEvent as AnalyticsEvent;
                if (ae != null)
                {
                    // An analytics event is changed in place: its reference list is created if
                    // missing, and the camera reference is appended.
                    if (ae.ReferenceList == null)
                    {
                        ae.ReferenceList = new ReferenceList();
                    }
                    ae.ReferenceList.Add(r);
                }
                else
                {
                    // Any other event is replaced by a new AnalyticsEvent that has only the same
                    // header and the camera reference; the original object is not returned.
                    ReferenceList rrefList = new ReferenceList();
                    rrefList.Add(r);
                    AnalyticsEvent a = new AnalyticsEvent();
                    a.EventHeader = sourceEvent.EventHeader;
                    a.ReferenceList = rrefList;
                    return a;
                }
            }
            return sourceEvent;
        }

        /// <summary>
        /// Action if configuration has changed. Action that are supported by access controls is added
        /// </summary>
        /// <param name="message">messgage about change</param>
        /// <param name="dest">drarivel destination</param>
        /// <param name="source">drarivel source</param>
        /// <returns>result of sent message, if any</returns>
        private object AccessControlConfigurationChange(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            // Only changes whose related kind is an access control server raise the change event;
            // the receiver always returns null.
            if (message.RelatedFQID.Kind == VideoOS.Platform.AccessControl.Internal.AccessControlKind.AccessControlServerKind)
            {
                OnActionConfigurationChanged(new EventArgs());
            }
            return null;
        }
    }
}
