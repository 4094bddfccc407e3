/*
 * Converts platform access control data (events, door units and door states) into the mobile
 * comm-entry objects sent to clients, with every lookup going through the AccessControlManager
 * singleton. Event conversion resolves the system, the door, related cameras, credential holders
 * and the commands a client may offer. When a rule id is given, those commands come from the
 * rule's first action. Otherwise they come from the source element or its door ancestor. Door
 * conversion gathers cameras from the unit and all its descendants through a recursive walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Mobile.Server.Service.MetaChannel.CommChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using RuleActionBase = VideoOS.Platform.AccessControl.Internal.Data.Rule.RuleActionBase;
using RuleSourceBase = VideoOS.Platform.AccessControl.Internal.Data.Rule.RuleSourceBase;
using AccessControlRule = VideoOS.Platform.AccessControl.Internal.Data.Rule.AccessControlRule;
using AccessRequestRuleAction = VideoOS.Platform.AccessControl.Internal.Data.Rule.AccessRequestRuleAction;
using AccessControlCommandType = VideoOS.Platform.AccessControl.Internal.AccessControlElements.AccessControlCommandType;
using AccessControlDoorRuleSource = VideoOS.Platform.AccessControl.Internal.Data.Rule.AccessControlDoorRuleSource;
using AccessControlAllDoorsRuleSource = VideoOS.Platform.AccessControl.Internal.Data.Rule.AccessControlAllDoorsRuleSource;
using AccessRequestCommand = VideoOS.Platform.AccessControl.Internal.Data.Rule.AccessRequestRuleAction.AccessControlCommand;
using AccessRequestCommandCategory = VideoOS.Platform.AccessControl.Internal.Data.Rule.AccessRequestRuleAction.AccessControlCommandCategory;
using AccessRequestAllCommands = VideoOS.Platform.AccessControl.Internal.Data.Rule.AccessRequestRuleAction.AccessControlAllCommands;
using AccessRequestSystemCommand = VideoOS.Platform.AccessControl.Internal.Data.Rule.AccessRequestRuleAction.SystemCommand;
using AccessControlCredentialHolder = VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl.AccessControlCredentialHolder;
using VideoOS.Platform.Data;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.AccessControl
{
    internal static class AccessControlExtensions
    {
        /// <summary>
        /// Returns null unless baseEvent is a platform AccessControlEvent. The rule, door and
        /// system lookups may each come back null, and every use of them is guarded.
        /// </summary>
        public static AccessControlEventDetails ToAccessControlEventDetails(this BaseEvent baseEvent, Guid accessControlRuleId, IAlarmRelatedCamerasNameProvider cameraNamesProvider, IAccessControlAccessFilter accessFilter)
        {
            AccessControlEventDetails accessControlEventDetails = null;
            if (baseEvent is Platform.Data.AccessControlEvent accessControlEvent)
            {
                AccessControlRule rule = AccessControlManager.Instance.GetRule(accessControlEvent.AccessControlSystemId, accessControlRuleId);
                // Take(1) before OfType means only the first rule action is considered. For
                // actions [other, AccessRequest] the result is null, so cameras fall back to the
                // event's related items.
                var accessControlRuleAction = rule?.RuleActions.Take(1).OfType<AccessRequestRuleAction>().FirstOrDefault();

                Platform.AccessControl.Internal.AccessControlSystem.AccessControlSystemManager accessControlSystem = AccessControlManager.Instance.GetAccessControlSystem(accessControlEvent.AccessControlSystemId);
                // The door lookup is filtered by accessFilter. When it yields no door, SourceId
                // becomes Guid.Empty while SourceName still comes from the event header.
                AccessControlUnit door = AccessControlManager.Instance.GetAccessControlDoorUnit(baseEvent.EventHeader.Source.FQID.ObjectId, accessFilter);
                // Cameras come from the rule action's camera ids only when that action exists and
                // lists at least one id; otherwise they come from the event's related surveillance
                // items. Commands use the rule path only for a non-empty rule id.
                accessControlEventDetails = new AccessControlEventDetails
                {
                    Id = baseEvent.EventHeader.ID,
                    AccessControlRuleId = accessControlRuleId,
                    AccessControlSystemId = accessControlEvent.AccessControlSystemId,
                    AccessControlSystemName = accessControlSystem != null ? accessControlSystem.Name : string.Empty,
                    Message = baseEvent.EventHeader.Message,
                    SourceId = door != null ? door.Id : Guid.Empty,
                    SourceName = baseEvent.EventHeader.Source.Name,
                    Timestamp = baseEvent.EventHeader.Timestamp,
                    Reason = accessControlEvent.Reason,
                    RelatedCameras = accessControlRuleAction != null && accessControlRuleAction.CameraIds != null && accessControlRuleAction.CameraIds.Any() ?
                        GetRelatedCameras(accessControlRuleAction.CameraIds.ToArray(), cameraNamesProvider) : GetRelatedCameras(accessControlEvent.RelatedSurveillanceItems, cameraNamesProvider),
                    CredentialHolders = AccessControlManager.Instance.GetCredentialHolders(accessControlEvent.AccessControlSystemId,
                        accessControlEvent.RelatedAccessControlCredentialHolderIds.ToList()).Select(holder => new AccessControlCredentialHolder
                        {
                            Name = holder.Name,
                            PictureData = holder.PictureData,
                            CredentialHolderRoles = holder.CredentialHolderRoles.ToList(),
                            Properties = holder.Properties.ToDictionary(property => property.Key, property => property.Value)
                        }).ToList(),
                    Commands = accessControlRuleId != Guid.Empty ? GetCommandsFromRule(accessControlEvent, accessControlRuleId) : GetCommandsFromSourceType(accessControlEvent)
                };
            }
            // Callers must handle null, which is returned for any event that is not an access
            // control event.
            return accessControlEventDetails;
        }

        /// <summary>
        /// Each supported command type of the unit becomes one command tagged with the unit's own
        /// id. Related cameras are collected from the unit and all descendants, then passed through
        /// Distinct so an item shared by a parent and a child is listed once, per FQID equality.
        /// </summary>
        public static AccessControlDoor ToAccessControlDoor(this AccessControlUnit accessControlUnit, IAlarmRelatedCamerasNameProvider cameraNamesProvider)
        {
            AccessControlDoor accessControlDoor = new AccessControlDoor
            {
                Id = accessControlUnit.Id,
                AccessControlSystemId = accessControlUnit.AccessControlSystemManager.Id,
                Name = accessControlUnit.Name,
                AccessControlSystemName = accessControlUnit.AccessControlSystemManager.Name,
                Type = accessControlUnit.AccessControlType.Name,
                Categories = accessControlUnit.AccessControlType.Categories.Select(category => category.Name).ToList(),
                RelatedCameras = GetRelatedCameras(GetRelatedSurveillanceItems(accessControlUnit).Distinct().ToArray(), cameraNamesProvider),
                Commands = new List<AccessControlCommandBase>(accessControlUnit.SupportedAccessControlCommandTypes.Select(commandType => new AccessControlRuleCommand
                {
                    AccessControlOperationalInstanceId = accessControlUnit.Id,
                    AccessControlCommandTypeId = commandType.Id,
                    Label = commandType.Name,
                    Order = commandType.Order
                }).ToList())
            };
            return accessControlDoor;
        }

        /// <summary>
        /// Returns null when the state's system id is not a key in AccessControlSystems. Each state
        /// type id is mapped to the name of the matching element in that system, keeping the input
        /// order.
        /// </summary>
        public static AccessControlDoorStates ToAccessControlDoorStates(this AccessControlState accessControlState)
        {
            AccessControlDoorStates accessControlDoorStates = null;
            // This guard keeps the dictionary indexer inside the Select below from throwing for an
            // unknown system.
            if (AccessControlManager.Instance.AccessControlSystems.ContainsKey(accessControlState.AccessControlSystemId))
            {
                accessControlDoorStates = new AccessControlDoorStates
                {
                    States = accessControlState.AccessControlStateTypeIds.Select(typeId => AccessControlManager.Instance.AccessControlSystems[accessControlState.AccessControlSystemId].AccessControlSystemManager.GetAccessControlElement(typeId).Name).ToList(),
                    ReceivedTime = accessControlState.ReceivedTime
                };
            }
            return accessControlDoorStates;
        }

        /// <summary>
        /// Walks the unit tree depth-first in pre-order, yielding a unit's own items before each
        /// child's subtree. A null unit yields nothing. Because it uses yield, nothing runs until
        /// the result is enumerated.
        /// </summary>
        private static IEnumerable<FQID> GetRelatedSurveillanceItems(AccessControlUnit accessControlUnit)
        {
            if (accessControlUnit != null)
            {
                foreach (FQID fqid in accessControlUnit.RelatedSurveillanceItems)
                {
                    yield return fqid;
                }

                foreach (AccessControlUnit child in accessControlUnit.Children)
                {
                    foreach (FQID fqid in GetRelatedSurveillanceItems(child))
                    {
                        yield return fqid;
                    }
                }
            }
        }

        /// <summary>
        /// Produces one (ObjectId, camera name) pair per input item, in input order, with no
        /// deduplication.
        /// </summary>
        private static List<Tuple<Guid, string>> GetRelatedCameras(FQID[] relatedItems, IAlarmRelatedCamerasNameProvider cameraNamesProvider)
        {
            return relatedItems.Select(camera => new Tuple<Guid, string>(camera.ObjectId, cameraNamesProvider.CameraName(camera.ObjectId))).ToList();
        }

        /// <summary>
        /// Picks a target element for the event, then expands the first rule action's commands
        /// against it. With a door or all-doors rule source, the target is the source element's
        /// door ancestor. Other source types use the source element itself. With no sources, the
        /// door ancestor is tried first, falling back to the source element.
        /// </summary>
        private static List<AccessControlCommandBase> GetCommandsFromRule(Platform.Data.AccessControlEvent accessControlEvent, Guid accessControlRuleId)
        {
            List<AccessControlCommandBase> accessControlCommandBases = new List<AccessControlCommandBase>();
            Platform.AccessControl.Internal.AccessControlSystem.AccessControlSystemManager accessControlSystem = AccessControlManager.Instance.GetAccessControlSystem(accessControlEvent.AccessControlSystemId);
            AccessControlRule rule = AccessControlManager.Instance.GetRule(accessControlEvent.AccessControlSystemId, accessControlRuleId);
            // An unknown system or rule gives an empty list, and so does a first action that is
            // not an access request.
            if (accessControlSystem != null && rule != null)
            {
                AccessRequestRuleAction accessControlRuleAction = rule.RuleActions.Take(1).OfType<AccessRequestRuleAction>().FirstOrDefault();
                if (accessControlRuleAction != null)  // Only support RuleActionType.AccessRequest
                {
                    AccessControlElement sourceElement = accessControlSystem.GetAccessControlElement(accessControlEvent.EventHeader.Source.FQID.ObjectId);
                    RuleSourceBase firstRuleSource = rule.RuleSources.FirstOrDefault();

                    AccessControlElement accessControlInstance;
                    if (firstRuleSource != null)
                    {
                        // Unlike the no-source branch, this branch has no fallback. A null
                        // ancestor makes the all-commands and category cases add nothing, while
                        // explicit commands that carry their own instance id still resolve.
                        if (firstRuleSource is AccessControlDoorRuleSource || firstRuleSource is AccessControlAllDoorsRuleSource)
                        {
                            // The AccessControlDoorRuleSource filters at door level, but the source.FQID.ObjectId can also be from Device or Input.
                            // Find Door at the element ancestor, but most elements will probably have doors as ancestor.
                            accessControlInstance = DoorHelper.GetDoorAncestorUnit(sourceElement as AccessControlUnit);
                        }
                        else
                        {
                            accessControlInstance = sourceElement;
                        }
                    }
                    else
                    {
                        accessControlInstance = DoorHelper.GetDoorAncestorUnit(sourceElement as AccessControlUnit);
                        if (accessControlInstance == null)
                        {
                            accessControlInstance = sourceElement;
                        }
                    }

                    // Entries are appended in the action's command order with no deduplication. An
                    // all-commands entry plus a specific command for the same type therefore
                    // yields that type twice.
                    foreach (var command in accessControlRuleAction.Commands)
                    {
                        // This adds every command type the target supports. A target that is null
                        // or not operable adds nothing.
                        if (command is AccessRequestAllCommands)
                        {
                            if (accessControlInstance is AccessControlOperationableInstance)
                            {
                                accessControlCommandBases.AddRange((accessControlInstance as AccessControlOperationableInstance).SupportedAccessControlCommandTypes.Select(
                                    commandType => new AccessControlRuleCommand
                                    {
                                        AccessControlOperationalInstanceId = accessControlInstance.Id,
                                        AccessControlCommandTypeId = commandType.Id,
                                        Label = commandType.Name,
                                        Order = commandType.Order
                                    }).ToList());
                            }
                        }
                        else if (command is AccessRequestCommandCategory)
                        {
                            if (accessControlInstance is AccessControlOperationableInstance)
                            {
                                // A command type matches when its categories list contains the
                                // resolved category. With a null category, only types whose
                                // category list contains null would match.
                                Category accessControlCommandCategory = CategoryHandler.GetCategory((command as AccessRequestCommandCategory).CategoryId);
                                accessControlCommandBases.AddRange((accessControlInstance as AccessControlOperationableInstance).SupportedAccessControlCommandTypes.Where(
                                    commandType => commandType.Categories.Contains(accessControlCommandCategory)).Select(
                                    commandType => new AccessControlRuleCommand
                                    {
                                        AccessControlOperationalInstanceId = accessControlInstance.Id,
                                        AccessControlCommandTypeId = commandType.Id,
                                        Label = commandType.Name,
                                        Order = commandType.Order
                                    }).ToList());
                            }
                        }
                        else if (command is AccessRequestCommand)
                        {
                            // An explicit command defaults to the chosen target. A non-empty
                            // OperationableInstanceId redirects it to that element of the same
                            // system instead.
                            AccessControlElement elementInstance = accessControlInstance;
                            AccessRequestCommand accessRequestCommand = command as AccessRequestCommand;
                            if (accessRequestCommand.OperationableInstanceId != Guid.Empty)
                            {
                                elementInstance = accessControlSystem.GetAccessControlElement(accessRequestCommand.OperationableInstanceId);
                            }

                            AccessControlOperationableInstance controlInstance = elementInstance as AccessControlOperationableInstance;
                            if (controlInstance != null)
                            {
                                // The command is added only when the element supports that exact
                                // command type id. Otherwise it is skipped without error.
                                AccessControlCommandType commandType = controlInstance.SupportedAccessControlCommandTypes.FirstOrDefault(type => type.Id.Equals(accessRequestCommand.CommandTypeId));
                                if (commandType != null)
                                {
                                    accessControlCommandBases.Add(new AccessControlRuleCommand
                                    {
                                        AccessControlOperationalInstanceId = controlInstance.Id,
                                        AccessControlCommandTypeId = commandType.Id,
                                        Label = commandType.Name,
                                        Order = commandType.Order
                                    });
                                }
                            }
                        }
                        else if (command is AccessRequestSystemCommand)
                        { 
                            // A system command is resolved as a configuration item and skipped
                            // when no item is found. The entry carries the event id, so the client
                            // can tie the trigger back to this event.
                            var triggerItem = VideoOS.Platform.Configuration.Instance.GetItem((command as AccessRequestSystemCommand).ItemId);
                            if (triggerItem != null)
                            {
                                accessControlCommandBases.Add(new AccessControlSystemCommand
                                {
                                    EventId = accessControlEvent.EventHeader.ID,
                                    TriggerSourceObjectId = triggerItem.FQID.ObjectId,
                                    KindId = triggerItem.FQID.Kind,
                                    Label = triggerItem.Name
                                });
                            }
                        }

                    }
                }
            }
            return accessControlCommandBases;
        }

        /// <summary>
        /// Used when no rule id is given. The target is the source element's door ancestor, or the
        /// source element itself, and every command type it supports is listed. The list is empty
        /// when the system is unknown or the target is not operable.
        /// </summary>
        private static List<AccessControlCommandBase> GetCommandsFromSourceType(Platform.Data.AccessControlEvent accessControlEvent)
        {
            List<AccessControlCommandBase> accessControlCommandBases = new List<AccessControlCommandBase>();
            Platform.AccessControl.Internal.AccessControlSystem.AccessControlSystemManager accessControlSystem = AccessControlManager.Instance.GetAccessControlSystem(accessControlEvent.AccessControlSystemId);
            if (accessControlSystem != null)
            {
                AccessControlElement sourceElement = accessControlSystem.GetAccessControlElement(accessControlEvent.EventHeader.Source.FQID.ObjectId);
                AccessControlElement accessControlInstance = DoorHelper.GetDoorAncestorUnit(sourceElement as AccessControlUnit);
                if (accessControlInstance == null)
                {
                    accessControlInstance = sourceElement;
                }

                if (accessControlInstance is AccessControlOperationableInstance accessControlOperationableInstance)
                {
                    accessControlCommandBases.AddRange(accessControlOperationableInstance.SupportedAccessControlCommandTypes.Select(
                        commandType => new AccessControlRuleCommand
                        {
                            AccessControlOperationalInstanceId = accessControlOperationableInstance.Id,
                            AccessControlCommandTypeId = commandType.Id,
                            Label = commandType.Name,
                            Order = commandType.Order
                        }).ToList());
                }
            }
            return accessControlCommandBases;
        }
    }
}
