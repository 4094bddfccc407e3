/*
 * Converts access-control model objects to and from SerializableItem trees, and back. Each
 * serializer copies the Id, stamps an item type, writes scalar fields as string properties under
 * fixed keys, and nests collections inside Folder children that are identified by name. Each
 * matching reader checks the item type first and returns null on a mismatch. It then copies back
 * only the keys it finds and looks folders up by name. Credential holders and commands are written
 * by private helpers shared by the event and door serializers. The key strings and folder names
 * are the only contract between both sides, so a rename must be made on both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Holds no state: every member is static and reads only its arguments, so serialize and
    /// deserialize calls can be made in any order.
    /// </summary>
    public class SerializableAccessControl
    {
        /// <summary>
        /// Passes each event to the single-item serializer with the same includeDetails flag. The
        /// input must be non-null because Select is called on it directly, and an empty sequence
        /// yields an empty list.
        /// </summary>
        public static List<SerializableItem> GetAccessControlEventsDetailsSerializedItem(IEnumerable<AccessControlEventDetails> accessControlEvents, bool includeDetails)
        {
            return accessControlEvents.Select(e => GetAccessControlEventDetailsSerializedItem(e, includeDetails)).ToList();
        }

        /// <summary>
        /// Without details, only the rule id, system name, message, source name and timestamp are
        /// written. With details, the system id, source id and reason are added, plus up to three
        /// Folder children: RelatedCameras, AccessControlCredentialHolders and
        /// AccessControlCommands. Each folder is emitted only when its collection is non-null and
        /// non-empty, so readers never see an empty folder.
        /// </summary>
        public static SerializableItem GetAccessControlEventDetailsSerializedItem(AccessControlEventDetails accessControlEvent, bool includeDetails)
        {
            // The Id travels as the item's own Id, not as a property, and
            // GetAccessControlEventDetails copies it back unconditionally.
            var result = new SerializableItem { Id = accessControlEvent.Id };
            // The item type is the only thing the reader checks before accepting the item; any
            // other type makes it return null.
            result.SetItemType(SerializableItemTypes.AccessControlEvent);
            // Guid.ToString() writes the hyphenated form that new Guid(string) in the reader
            // parses back.
            result.Properties.Add("AccessControlRuleId", accessControlEvent.AccessControlRuleId.ToString());
            result.Properties.Add("AccessControlSystemName", accessControlEvent.AccessControlSystemName);
            result.Properties.Add("Message", accessControlEvent.Message);
            result.Properties.Add("Source", accessControlEvent.SourceName);
            // Written with TimeConverter.ToMilisecString and read with TimeConverter.FromString,
            // so the two must stay paired.
            result.Properties.Add("Timestamp", TimeConverter.ToMilisecString(accessControlEvent.Timestamp));
            // With includeDetails false, the reader leaves AccessControlSystemId, SourceId, Reason
            // and all child collections at the object's defaults, so a summary round trip loses
            // those fields.
            if (includeDetails)
            {
                result.Properties.Add("AccessControlSystemId", accessControlEvent.AccessControlSystemId.ToString());
                result.Properties.Add("SourceId", accessControlEvent.SourceId.ToString());
                result.Properties.Add("AccessControlReason", accessControlEvent.Reason);
                if (accessControlEvent.RelatedCameras != null && accessControlEvent.RelatedCameras.Any())
                {
                    var childRelatedCameras = new SerializableItem { Name = "RelatedCameras" };
                    childRelatedCameras.SetItemType(SerializableItemTypes.Folder);
                    // Each camera tuple becomes a Camera item with Item1 as Id and Item2 as Name,
                    // and the reader rebuilds the tuple from exactly these two fields, e.g. (g,
                    // "Lobby") becomes Id g, Name "Lobby", then (g, "Lobby") again.
                    childRelatedCameras.Children.AddRange(accessControlEvent.RelatedCameras.Select(x => new SerializableItem(SerializableItemTypes.Camera) { Id = x.Item1, Name = x.Item2 }).ToList());
                    result.Children.Add(childRelatedCameras);
                }
                if (accessControlEvent.CredentialHolders != null && accessControlEvent.CredentialHolders.Any())
                {
                    var childCredentialHolders = new SerializableItem { Name = "AccessControlCredentialHolders" };
                    childCredentialHolders.SetItemType(SerializableItemTypes.Folder);
                    // Holder items carry no item type; the reader recognises them only by their
                    // position inside this folder.
                    childCredentialHolders.Children.AddRange(GetCredentialHoldersSerializedItems(accessControlEvent.CredentialHolders));
                    result.Children.Add(childCredentialHolders);
                }
                if (accessControlEvent.Commands != null && accessControlEvent.Commands.Any())
                {
                    var childCommands = new SerializableItem { Name = "AccessControlCommands"};
                    childCommands.SetItemType(SerializableItemTypes.Folder);
                    // Commands go through the shared helper, so events and doors use one command
                    // layout and are read back by identical loops.
                    childCommands.Children.AddRange(GetCommandsSerializedItems(accessControlEvent.Commands));
                    result.Children.Add(childCommands);
                }                
            }
            return result;
        }

        /// <summary>
        /// Returns null for a null item or one not typed AccessControlEvent, so the list reader can
        /// yield null entries. Each property is applied only when its key is present; otherwise the
        /// object's default stays. Guid-valued keys, when present, must hold parseable Guid text or
        /// the Guid constructor throws.
        /// </summary>
        public static AccessControlEventDetails GetAccessControlEventDetails(SerializableItem item)
        {
            AccessControlEventDetails result = null;
            if (item != null && item.GetItemType() == SerializableItemTypes.AccessControlEvent)
            {
                result = new AccessControlEventDetails();
                result.Id = item.Id;
                var properties = item.Properties;
                if (properties.ContainsKey("AccessControlRuleId"))
                {
                    result.AccessControlRuleId = new Guid(properties["AccessControlRuleId"]);
                }
                if (properties.ContainsKey("AccessControlSystemId"))
                {
                    result.AccessControlSystemId = new Guid(properties["AccessControlSystemId"]);
                }
                if (properties.ContainsKey("AccessControlSystemName"))
                {
                    result.AccessControlSystemName = properties["AccessControlSystemName"];
                }
                if (properties.ContainsKey("Message"))
                {
                    result.Message = properties["Message"];
                }
                if (properties.ContainsKey("SourceId"))
                {
                    result.SourceId = new Guid(properties["SourceId"]);
                }
                if (properties.ContainsKey("Source"))
                {
                    result.SourceName = properties["Source"];
                }
                if (properties.ContainsKey("Timestamp"))
                {
                    result.Timestamp = TimeConverter.FromString(properties["Timestamp"]);
                }
                if (properties.ContainsKey("AccessControlReason"))
                {
                    result.Reason = properties["AccessControlReason"];
                }
                // Child collections are touched only when some child exists. An item with no
                // children leaves RelatedCameras, CredentialHolders and Commands at the object's
                // defaults instead of empty lists.
                if (item.Children.Count > 0)
                {
                    // SingleOrDefault returns null when no child has this name and throws if more
                    // than one does; the serializer adds each folder at most once. The name match
                    // is ordinal and case-sensitive.
                    var childRelatedCameras = item.Children.SingleOrDefault(child => !string.IsNullOrEmpty(child.Name) && child.Name.Equals("RelatedCameras"));
                    // With children present but no camera folder (e.g. only a commands folder),
                    // RelatedCameras becomes an empty list rather than null.
                    result.RelatedCameras = childRelatedCameras?.Children.Select(camera => new Tuple<Guid, string>(camera.Id, camera.Name)).ToList() ?? new List<Tuple<Guid, string>>();
                    var childCredentialHolders = item.Children.SingleOrDefault(child => !string.IsNullOrEmpty(child.Name) && child.Name.Equals("AccessControlCredentialHolders"));
                    // A missing or empty holder folder leaves CredentialHolders unassigned, unlike
                    // RelatedCameras, which falls back to an empty list.
                    if(childCredentialHolders != null && childCredentialHolders.Children != null && childCredentialHolders.Children.Any())
                    {
                        result.CredentialHolders = new List<AccessControlCredentialHolder>();
                        foreach (var childCredentialHolder in childCredentialHolders.Children)
                        {
                            // A missing name reads as the empty string. A missing or null picture
                            // property gives null PictureData; otherwise the Base64 text is
                            // decoded back to bytes, e.g. "AQI=" becomes {1, 2}.
                            var credentialHolder = new AccessControlCredentialHolder
                            {
                                Name = childCredentialHolder.Properties.ContainsKey("AccessControlCredentialHolderName") ? childCredentialHolder.Properties["AccessControlCredentialHolderName"] : string.Empty,
                                PictureData = childCredentialHolder.Properties.ContainsKey("AccessControlCredentialHolderPictureData") && (childCredentialHolder.Properties["AccessControlCredentialHolderPictureData"] != null) ? Convert.FromBase64String(childCredentialHolder.Properties["AccessControlCredentialHolderPictureData"]) : null
                            };
                            // Roles stay null when the roles folder is absent, because no fallback
                            // list is supplied here; each role is the Name of one child item.
                            var childCredentialHolderRoles = childCredentialHolder.Children.SingleOrDefault(child => !string.IsNullOrEmpty(child.Name) && child.Name.Equals("AccessControlCredentialHolderRoles"));
                            credentialHolder.CredentialHolderRoles = childCredentialHolderRoles?.Children.Select(role => role.Name).ToList();
                            var childCredentialHolderProperties = childCredentialHolder.Children.SingleOrDefault(child => !string.IsNullOrEmpty(child.Name) && child.Name.Equals("AccessControlCredentialHolderProperties"));
                            if(childCredentialHolderProperties != null && childCredentialHolderProperties.Children != null && childCredentialHolderProperties.Children.Any())
                            {
                                // Dictionary.Add throws on a repeated key. Two property entries
                                // with the same name, or two lacking a name (both mapped to the
                                // empty string), therefore abort the whole read.
                                credentialHolder.Properties = new Dictionary<string, string>();
                                foreach (var property in childCredentialHolderProperties.Children)
                                {
                                    // A null child or a missing name or value key falls back to
                                    // the empty string for that half of the pair.
                                    credentialHolder.Properties.Add(property != null && property.Properties.ContainsKey("AccessControlCredentialHolderPropertyName") ? property.Properties["AccessControlCredentialHolderPropertyName"] : string.Empty, property != null && property.Properties.ContainsKey("AccessControlCredentialHolderPropertyValue") ? property.Properties["AccessControlCredentialHolderPropertyValue"] : string.Empty);
                                }
                            }
                            result.CredentialHolders.Add(credentialHolder);
                        }
                    }                    
                    var childCommands = item.Children.SingleOrDefault(child => !string.IsNullOrEmpty(child.Name) && child.Name.Equals("AccessControlCommands"));
                    // As with holders, Commands is assigned only when the folder has at least one
                    // child.
                    if (childCommands != null && childCommands.Children != null && childCommands.Children.Any())
                    {
                        result.Commands = new List<AccessControlCommandBase>();
                        foreach (var childCommand in childCommands.Children)
                        {
                            AccessControlCommandType accessControlCommandType;
                            // Enum.TryParse gets null when the type key is missing and then
                            // returns false. It is case-sensitive, so "RuleCommand" parses but
                            // "rulecommand" does not; it also accepts numeric text.
                            var parsingResult = Enum.TryParse(childCommand.Properties.ContainsKey("AccessControlCommandType") ? childCommand.Properties["AccessControlCommandType"] : null, out accessControlCommandType);
                            // Entries whose type fails to parse, or parses to something other than
                            // RuleCommand or SystemCommand, are skipped without error, so Commands
                            // can end up shorter than the folder or even empty.
                            if (parsingResult)
                            {
                                if (accessControlCommandType == AccessControlCommandType.RuleCommand)
                                {
                                    // Absent Guids become Guid.Empty, an absent label the empty
                                    // string, and an absent order 0. Convert.ToInt32 parses the
                                    // decimal text written by AddRuleCommandProperties, e.g. "3"
                                    // becomes 3.
                                    result.Commands.Add(new AccessControlRuleCommand
                                    {
                                        AccessControlOperationalInstanceId = childCommand.Properties.ContainsKey("AccessControlOperationalInstanceId") ? new Guid(childCommand.Properties["AccessControlOperationalInstanceId"]) : Guid.Empty,
                                        AccessControlCommandTypeId = childCommand.Properties.ContainsKey("AccessControlCommandTypeId") ? new Guid(childCommand.Properties["AccessControlCommandTypeId"]) : Guid.Empty,
                                        Label = childCommand.Properties.ContainsKey("AccessControlCommandLabel") ? childCommand.Properties["AccessControlCommandLabel"] : string.Empty,
                                        Order = childCommand.Properties.ContainsKey("AccessControlCommandOrder") ? Convert.ToInt32(childCommand.Properties["AccessControlCommandOrder"]) : 0
                                    });
                                }
                                else if(accessControlCommandType == AccessControlCommandType.SystemCommand)
                                {
                                    // System commands use the same Guid.Empty and empty-string
                                    // fallbacks and carry no order.
                                    result.Commands.Add(new AccessControlSystemCommand
                                    {
                                        EventId = childCommand.Properties.ContainsKey("AccessControlEventId") ? new Guid(childCommand.Properties["AccessControlEventId"]) : Guid.Empty,
                                        TriggerSourceObjectId = childCommand.Properties.ContainsKey("AccessControlTriggerSourceObjectId") ? new Guid(childCommand.Properties["AccessControlTriggerSourceObjectId"]) : Guid.Empty,
                                        KindId = childCommand.Properties.ContainsKey("AccessControlKindId") ? new Guid(childCommand.Properties["AccessControlKindId"]) : Guid.Empty,
                                        Label = childCommand.Properties.ContainsKey("AccessControlCommandLabel") ? childCommand.Properties["AccessControlCommandLabel"] : string.Empty
                                    });
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null for a null input; otherwise one entry per item in input order, with null
        /// where an item is not an AccessControlEvent. ToList evaluates the conversion once, here.
        /// </summary>
        public static IEnumerable<AccessControlEventDetails> GetAccessControlEventsDetail(IEnumerable<SerializableItem> accessControlEvents)
        {
            return accessControlEvents?.Select(GetAccessControlEventDetails).ToList();
        }

        /// <summary>
        /// Requires a non-null sequence, like every list serializer in this class.
        /// </summary>
        public static List<SerializableItem> GetAccessControlDoorsSerializedItems(IEnumerable<AccessControlDoor> accessControlDoors)
        {
            return accessControlDoors.Select(GetAccessControlDoorSerializedItem).ToList();
        }

        /// <summary>
        /// Writes system id, door name, system name and type as properties, then up to three Folder
        /// children (AccessControlDoorCategories, RelatedCameras, AccessControlCommands), each only
        /// when its collection has entries. Doors have no summary mode.
        /// </summary>
        public static SerializableItem GetAccessControlDoorSerializedItem(AccessControlDoor accessControlDoor)
        {
            var result = new SerializableItem { Id = accessControlDoor.Id };
            result.SetItemType(SerializableItemTypes.AccessControlDoor);
            result.Properties.Add("AccessControlSystemId", accessControlDoor.AccessControlSystemId.ToString());
            result.Properties.Add("AccessControlDoorName", accessControlDoor.Name);
            result.Properties.Add("AccessControlSystemName", accessControlDoor.AccessControlSystemName);
            result.Properties.Add("AccessControlDoorType", accessControlDoor.Type);
            if (accessControlDoor.Categories != null && accessControlDoor.Categories.Any())
            {
                var childCategories = new SerializableItem { Name = "AccessControlDoorCategories" };
                childCategories.SetItemType(SerializableItemTypes.Folder);
                // Categories are plain strings stored as Name-only children, e.g. ["Main", "Exit"]
                // becomes a folder holding two children named "Main" and "Exit".
                childCategories.Children.AddRange(GetDoorCategoriesSerializedItems(accessControlDoor.Categories));
                result.Children.Add(childCategories);
            }
            if (accessControlDoor.RelatedCameras != null && accessControlDoor.RelatedCameras.Any())
            {
                var childCameras = new SerializableItem { Name = "RelatedCameras" };
                childCameras.SetItemType(SerializableItemTypes.Folder);
                childCameras.Children.AddRange(accessControlDoor.RelatedCameras.Select(x => new SerializableItem(SerializableItemTypes.Camera) { Id = x.Item1, Name = x.Item2 }).ToList());
                result.Children.Add(childCameras);
            }
            if (accessControlDoor.Commands != null && accessControlDoor.Commands.Any())
            {
                var childCommands = new SerializableItem { Name = "AccessControlCommands" };
                childCommands.SetItemType(SerializableItemTypes.Folder);
                // Uses the same command helper as events, so the door reader's command loop
                // mirrors the event reader's.
                childCommands.Children.AddRange(GetCommandsSerializedItems(accessControlDoor.Commands));
                result.Children.Add(childCommands);
            }
            return result;
        }

        /// <summary>
        /// Null input gives null; items not typed AccessControlDoor become null entries.
        /// </summary>
        public static IEnumerable<AccessControlDoor> GetAccessControlDoors(IEnumerable<SerializableItem> accessControlDoors)
        {
            return accessControlDoors?.Select(GetAccessControlDoor).ToList();
        }

        /// <summary>
        /// Follows the event reader's rules: the type is checked first, null is returned otherwise,
        /// and each property is copied only when its key is present.
        /// </summary>
        public static AccessControlDoor GetAccessControlDoor(SerializableItem item)
        {
            AccessControlDoor result = null;
            if (item != null && item.GetItemType() == SerializableItemTypes.AccessControlDoor)
            {
                result = new AccessControlDoor();
                result.Id = item.Id;
                var properties = item.Properties;
                if (properties.ContainsKey("AccessControlSystemId"))
                {
                    result.AccessControlSystemId = new Guid(properties["AccessControlSystemId"]);
                }
                if (properties.ContainsKey("AccessControlDoorName"))
                {
                    result.Name = properties["AccessControlDoorName"];
                }
                if (properties.ContainsKey("AccessControlSystemName"))
                {
                    result.AccessControlSystemName = properties["AccessControlSystemName"];
                }
                if (properties.ContainsKey("AccessControlDoorType"))
                {
                    result.Type = properties["AccessControlDoorType"];
                }
                // Categories and RelatedCameras fall back to empty lists only when the item has
                // some child; with no children at all, both keep the object's defaults.
                if (item.Children.Count > 0)
                {
                    // Category names come back from each child's Name in folder order.
                    var childCategories = item.Children.SingleOrDefault(child => !string.IsNullOrEmpty(child.Name) && child.Name.Equals("AccessControlDoorCategories"));
                    result.Categories = childCategories?.Children.Select(category => category.Name).ToList() ?? new List<string>();
                    var childRelatedCameras = item.Children.SingleOrDefault(child => !string.IsNullOrEmpty(child.Name) && child.Name.Equals("RelatedCameras"));
                    result.RelatedCameras = childRelatedCameras?.Children.Select(camera => new Tuple<Guid, string>(camera.Id, camera.Name)).ToList() ?? new List<Tuple<Guid, string>>();
                    var childCommands = item.Children.SingleOrDefault(child => !string.IsNullOrEmpty(child.Name) && child.Name.Equals("AccessControlCommands"));
                    if (childCommands != null && childCommands.Children != null && childCommands.Children.Any())
                    {
                        result.Commands = new List<AccessControlCommandBase>();
                        foreach (var childCommand in childCommands.Children)
                        {
                            AccessControlCommandType accessControlCommandType;
                            // Same parse-and-skip rule as the event reader: a missing, misspelled
                            // or unmatched command type drops that entry silently.
                            var parsingResult = Enum.TryParse(childCommand.Properties.ContainsKey("AccessControlCommandType") ? childCommand.Properties["AccessControlCommandType"] : null, out accessControlCommandType);
                            if (parsingResult)
                            {
                                if (accessControlCommandType == AccessControlCommandType.RuleCommand)
                                {
                                    // Absent keys become Guid.Empty, the empty string or order 0,
                                    // exactly as in the event reader.
                                    result.Commands.Add(new AccessControlRuleCommand
                                    {
                                        AccessControlOperationalInstanceId = childCommand.Properties.ContainsKey("AccessControlOperationalInstanceId") ? new Guid(childCommand.Properties["AccessControlOperationalInstanceId"]) : Guid.Empty,
                                        AccessControlCommandTypeId = childCommand.Properties.ContainsKey("AccessControlCommandTypeId") ? new Guid(childCommand.Properties["AccessControlCommandTypeId"]) : Guid.Empty,
                                        Label = childCommand.Properties.ContainsKey("AccessControlCommandLabel") ? childCommand.Properties["AccessControlCommandLabel"] : string.Empty,
                                        Order = childCommand.Properties.ContainsKey("AccessControlCommandOrder") ? Convert.ToInt32(childCommand.Properties["AccessControlCommandOrder"]) : 0
                                    });
                                }
                                else if (accessControlCommandType == AccessControlCommandType.SystemCommand)
                                {
                                    result.Commands.Add(new AccessControlSystemCommand
                                    {
                                        EventId = childCommand.Properties.ContainsKey("AccessControlEventId") ? new Guid(childCommand.Properties["AccessControlEventId"]) : Guid.Empty,
                                        TriggerSourceObjectId = childCommand.Properties.ContainsKey("AccessControlTriggerSourceObjectId") ? new Guid(childCommand.Properties["AccessControlTriggerSourceObjectId"]) : Guid.Empty,
                                        KindId = childCommand.Properties.ContainsKey("AccessControlKindId") ? new Guid(childCommand.Properties["AccessControlKindId"]) : Guid.Empty,
                                        Label = childCommand.Properties.ContainsKey("AccessControlCommandLabel") ? childCommand.Properties["AccessControlCommandLabel"] : string.Empty
                                    });
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Door state snapshots carry no Id, only the received time and the state names. The names
        /// go in a Folder that is omitted when the list is null or empty.
        /// </summary>
        public static SerializableItem GetAccessControlDoorStatesSerializedItem(AccessControlDoorStates accessControlDoorStates)
        {
            var result = new SerializableItem();
            result.SetItemType(SerializableItemTypes.AccessControlDoorStates);
            result.Properties.Add("AccessControlDoorStatesReceivedTime", TimeConverter.ToMilisecString(accessControlDoorStates.ReceivedTime));
            if (accessControlDoorStates.States != null && accessControlDoorStates.States.Any())
            {
                var childStates = new SerializableItem { Name = "AccessControlDoorStateNames" };
                childStates.SetItemType(SerializableItemTypes.Folder);
                // Each state name becomes a Name-only child, the same layout used for door
                // categories.
                childStates.Children.AddRange(GetDoorStateNamesSerializedItems(accessControlDoorStates.States));
                result.Children.Add(childStates);
            }
            return result;
        }

        /// <summary>
        /// Returns null unless the item is typed AccessControlDoorStates. States becomes an empty
        /// list when there are children but no state folder, and keeps the object's default when
        /// there are no children.
        /// </summary>
        public static AccessControlDoorStates GetAccessControlDoorStates(SerializableItem item)
        {
            AccessControlDoorStates result = null;
            if (item != null && item.GetItemType() == SerializableItemTypes.AccessControlDoorStates)
            {
                result = new AccessControlDoorStates();
                var properties = item.Properties;
                if (properties.ContainsKey("AccessControlDoorStatesReceivedTime"))
                {
                    // Same TimeConverter pairing as the event timestamp, so both sides must agree
                    // on that format.
                    result.ReceivedTime = TimeConverter.FromString(properties["AccessControlDoorStatesReceivedTime"]);
                }
                if (item.Children.Count > 0)
                {
                    var childStates = item.Children.SingleOrDefault(child => !string.IsNullOrEmpty(child.Name) && child.Name.Equals("AccessControlDoorStateNames"));
                    result.States = childStates?.Children.Select(state => state.Name).ToList() ?? new List<string>();
                }
            }
            return result;
        }

        /// <summary>
        /// The remaining model types have no children: each is an Id, an item type and one or two
        /// properties, and every reader returns null for a null or mistyped item.
        /// </summary>
        public static List<SerializableItem> GetAccessControlEventTypesSerializedItems(IEnumerable<AccessControlEventType> accessControlEventTypes)
        {
            return accessControlEventTypes.Select(GetAccessControlEventTypeSerializedItem).ToList();
        }

        /// <summary>
        /// Event types store their owning system as Guid text beside the name.
        /// </summary>
        public static SerializableItem GetAccessControlEventTypeSerializedItem(AccessControlEventType accessControlEventType)
        {
            var result = new SerializableItem { Id = accessControlEventType.Id };
            result.SetItemType(SerializableItemTypes.AccessControlEventType);
            result.Properties.Add("AccessControlSystemId", accessControlEventType.AccessControlSystemId.ToString());
            result.Properties.Add("AccessControlEventTypeName", accessControlEventType.Name);
            return result;
        }

        /// <summary>
        /// Null input gives null; mistyped items become null entries.
        /// </summary>
        public static IEnumerable<AccessControlEventType> GetAccessControlEventTypes(IEnumerable<SerializableItem> accessControlEventTypes)
        {
            return accessControlEventTypes?.Select(GetAccessControlEventType).ToList();
        }

        /// <summary>
        /// Missing keys leave the system id and name at the object's defaults.
        /// </summary>
        public static AccessControlEventType GetAccessControlEventType(SerializableItem item)
        {
            AccessControlEventType result = null;
            if (item != null && item.GetItemType() == SerializableItemTypes.AccessControlEventType)
            {
                result = new AccessControlEventType();
                result.Id = item.Id;
                var properties = item.Properties;
                if (properties.ContainsKey("AccessControlSystemId"))
                {
                    result.AccessControlSystemId = new Guid(properties["AccessControlSystemId"]);
                }
                if (properties.ContainsKey("AccessControlEventTypeName"))
                {
                    result.Name = properties["AccessControlEventTypeName"];
                }
            }
            return result;
        }

        public static List<SerializableItem> GetAccessControlSystemsSerializedItems(IEnumerable<AccessControlSystem> accessControlSystems)
        {
            return accessControlSystems.Select(GetAccessControlSystemSerializedItem).ToList();
        }

        /// <summary>
        /// A system is written as just its Id and name.
        /// </summary>
        public static SerializableItem GetAccessControlSystemSerializedItem(AccessControlSystem accessControlSystem)
        {
            var result = new SerializableItem { Id = accessControlSystem.Id };
            result.SetItemType(SerializableItemTypes.AccessControlSystem);
            result.Properties.Add("AccessControlSystemName", accessControlSystem.Name);
            return result;
        }

        public static IEnumerable<AccessControlSystem> GetAccessControlSystems(IEnumerable<SerializableItem> accessControlSystems)
        {
            return accessControlSystems?.Select(GetAccessControlSystem).ToList();
        }

        /// <summary>
        /// Returns null unless the item is typed AccessControlSystem; a missing name key leaves
        /// Name at its default.
        /// </summary>
        public static AccessControlSystem GetAccessControlSystem(SerializableItem item)
        {
            AccessControlSystem result = null;
            if (item != null && item.GetItemType() == SerializableItemTypes.AccessControlSystem)
            {
                result = new AccessControlSystem();
                result.Id = item.Id;
                var properties = item.Properties;
                if (properties.ContainsKey("AccessControlSystemName"))
                {
                    result.Name = properties["AccessControlSystemName"];
                }
            }
            return result;
        }

        /// <summary>
        /// These typed category items carry an Id and are separate from the Name-only category
        /// strings nested inside a door item.
        /// </summary>
        public static List<SerializableItem> GetAccessControlDoorCategoriesSerializedItems(IEnumerable<AccessControlDoorCategory> accessControlDoorCategories)
        {
            return accessControlDoorCategories.Select(GetAccessControlDoorCategorySerializedItem).ToList();
        }

        public static SerializableItem GetAccessControlDoorCategorySerializedItem(AccessControlDoorCategory accessControlDoorCategory)
        {
            var result = new SerializableItem { Id = accessControlDoorCategory.Id };
            result.SetItemType(SerializableItemTypes.AccessControlDoorCategory);
            result.Properties.Add("AccessControlDoorCategoryName", accessControlDoorCategory.Name);
            return result;
        }

        public static IEnumerable<AccessControlDoorCategory> GetAccessControlDoorCategories(IEnumerable<SerializableItem> accessControlDoorCategoies)
        {
            return accessControlDoorCategoies?.Select(GetAccessControlDoorCategory).ToList();
        }

        /// <summary>
        /// Returns null unless the item is typed AccessControlDoorCategory.
        /// </summary>
        public static AccessControlDoorCategory GetAccessControlDoorCategory(SerializableItem item)
        {
            AccessControlDoorCategory result = null;
            if (item != null && item.GetItemType() == SerializableItemTypes.AccessControlDoorCategory)
            {
                result = new AccessControlDoorCategory();
                result.Id = item.Id;
                var properties = item.Properties;
                if (properties.ContainsKey("AccessControlDoorCategoryName"))
                {
                    result.Name = properties["AccessControlDoorCategoryName"];
                }
            }
            return result;
        }

        public static List<SerializableItem> GetAccessControlDoorTypesSerializedItems(IEnumerable<AccessControlDoorType> accessControlDoorTypes)
        {
            return accessControlDoorTypes.Select(GetAccessControlDoorTypeSerializedItem).ToList();
        }

        /// <summary>
        /// Door types store their owning system id, like event types.
        /// </summary>
        public static SerializableItem GetAccessControlDoorTypeSerializedItem(AccessControlDoorType accessControlDoorType)
        {
            var result = new SerializableItem { Id = accessControlDoorType.Id };
            result.SetItemType(SerializableItemTypes.AccessControlDoorType);
            result.Properties.Add("AccessControlSystemId", accessControlDoorType.AccessControlSystemId.ToString());
            result.Properties.Add("AccessControlDoorTypeName", accessControlDoorType.Name);
            return result;
        }

        public static IEnumerable<AccessControlDoorType> GetAccessControlDoorTypes(IEnumerable<SerializableItem> accessControlDoorTypes)
        {
            return accessControlDoorTypes?.Select(GetAccessControlDoorType).ToList();
        }

        /// <summary>
        /// Returns null unless the item is typed AccessControlDoorType; each missing key leaves its
        /// field at the default.
        /// </summary>
        public static AccessControlDoorType GetAccessControlDoorType(SerializableItem item)
        {
            AccessControlDoorType result = null;
            if (item != null && item.GetItemType() == SerializableItemTypes.AccessControlDoorType)
            {
                result = new AccessControlDoorType();
                result.Id = item.Id;
                var properties = item.Properties;
                if (properties.ContainsKey("AccessControlSystemId"))
                {
                    result.AccessControlSystemId = new Guid(properties["AccessControlSystemId"]);
                }
                if (properties.ContainsKey("AccessControlDoorTypeName"))
                {
                    result.Name = properties["AccessControlDoorTypeName"];
                }
            }
            return result;
        }

        public static List<SerializableItem> GetAccessControlEventCategoriesSerializedItems(IEnumerable<AccessControlEventCategory> accessControlEventCategories)
        {
            return accessControlEventCategories.Select(GetAccessControlEventCategorySerializedItem).ToList();
        }

        /// <summary>
        /// An event category is just its Id and name.
        /// </summary>
        public static SerializableItem GetAccessControlEventCategorySerializedItem(AccessControlEventCategory accessControlEventCategory)
        {
            var result = new SerializableItem { Id = accessControlEventCategory.Id };
            result.SetItemType(SerializableItemTypes.AccessControlEventCategory);
            result.Properties.Add("AccessControlEventCategoryName", accessControlEventCategory.Name);
            return result;
        }

        public static IEnumerable<AccessControlEventCategory> GetAccessControlEventCategories(IEnumerable<SerializableItem> accessControlEventCategoies)
        {
            return accessControlEventCategoies?.Select(GetAccessControlEventCategory).ToList();
        }

        /// <summary>
        /// Returns null unless the item is typed AccessControlEventCategory.
        /// </summary>
        public static AccessControlEventCategory GetAccessControlEventCategory(SerializableItem item)
        {
            AccessControlEventCategory result = null;
            if (item != null && item.GetItemType() == SerializableItemTypes.AccessControlEventCategory)
            {
                result = new AccessControlEventCategory();
                result.Id = item.Id;
                var properties = item.Properties;
                if (properties.ContainsKey("AccessControlEventCategoryName"))
                {
                    result.Name = properties["AccessControlEventCategoryName"];
                }
            }
            return result;
        }

        /// <summary>
        /// Produces untyped, Id-less items holding the category text in Name. The door reader takes
        /// Name back, so a null category comes back as null.
        /// </summary>
        private static List<SerializableItem> GetDoorCategoriesSerializedItems(IEnumerable<string> categories)
        {
            return categories.Select(category => new SerializableItem { Name = category }).ToList();
        }

        /// <summary>
        /// Same Name-only layout, used for door state names.
        /// </summary>
        private static List<SerializableItem> GetDoorStateNamesSerializedItems(IEnumerable<string> states)
        {
            return states.Select(state => new SerializableItem { Name = state }).ToList();
        }

        private static List<SerializableItem> GetCredentialHoldersSerializedItems(IEnumerable<AccessControlCredentialHolder> holders)
        {
            return holders.Select(GetCredentialHolderSerializedItem).ToList();
        }

        /// <summary>
        /// Holder items are untyped. The name and the Base64 picture are properties, and roles and
        /// extra properties go into named Folder children only when they have entries. A null
        /// picture is stored as a null property value, which the reader maps back to null
        /// PictureData.
        /// </summary>
        private static SerializableItem GetCredentialHolderSerializedItem(AccessControlCredentialHolder holder)
        {
            var result = new SerializableItem();
            result.Properties.Add("AccessControlCredentialHolderName", holder.Name);
            result.Properties.Add("AccessControlCredentialHolderPictureData", holder.PictureData != null ? Convert.ToBase64String(holder.PictureData) : null);
            if (holder.CredentialHolderRoles != null && holder.CredentialHolderRoles.Any())
            {
                var childRoles = new SerializableItem { Name = "AccessControlCredentialHolderRoles" };
                childRoles.SetItemType(SerializableItemTypes.Folder);
                childRoles.Children.AddRange(holder.CredentialHolderRoles.Select(role => new SerializableItem() { Name = role }).ToList());
                result.Children.Add(childRoles);
            }
            if (holder.Properties != null && holder.Properties.Any())
            {
                var childProperties = new SerializableItem { Name = "AccessControlCredentialHolderProperties" };
                childProperties.SetItemType(SerializableItemTypes.Folder);
                // Each key/value pair becomes its own child with a name property and a value
                // property. This keeps arbitrary keys from colliding with the holder's own
                // property keys.
                foreach (var item in holder.Properties)
                {
                    var childProperty = new SerializableItem();
                    childProperty.Properties.Add("AccessControlCredentialHolderPropertyName", item.Key);
                    childProperty.Properties.Add("AccessControlCredentialHolderPropertyValue", item.Value);
                    childProperties.Children.Add(childProperty);
                }
                result.Children.Add(childProperties);
            }
            return result;
        }

        private static List<SerializableItem> GetCommandsSerializedItems(IEnumerable<AccessControlCommandBase> commands)
        {
            return commands.Select(GetCommandSerializedItem).ToList();
        }

        /// <summary>
        /// Every command gets its type name and label. Subclass fields are added only for rule and
        /// system commands, so any other subclass is written with just those two properties.
        /// </summary>
        private static SerializableItem GetCommandSerializedItem(AccessControlCommandBase command)
        {
            var result = new SerializableItem();
            // The enum name written here is what Enum.TryParse matches in the readers, e.g.
            // AccessControlCommandType.SystemCommand becomes "SystemCommand".
            result.Properties.Add("AccessControlCommandType", command.CommandType.ToString());
            result.Properties.Add("AccessControlCommandLabel", command.Label);
            if (command is AccessControlRuleCommand)
            {
                AddRuleCommandProperties(result, (AccessControlRuleCommand) command);
            }
            else if (command is AccessControlSystemCommand)
            {
                AddSystemCommandProperties(result, (AccessControlSystemCommand) command);
            }
            return result;
        }

        /// <summary>
        /// Order is written as int text and read back with Convert.ToInt32, e.g. 12 becomes "12",
        /// then 12.
        /// </summary>
        private static void AddRuleCommandProperties(SerializableItem result, AccessControlRuleCommand command)
        {
            result.Properties.Add("AccessControlOperationalInstanceId", command.AccessControlOperationalInstanceId.ToString());
            result.Properties.Add("AccessControlCommandTypeId", command.AccessControlCommandTypeId.ToString());
            result.Properties.Add("AccessControlCommandOrder", command.Order.ToString());
        }

        /// <summary>
        /// Event, trigger source object and kind ids are written as Guid text; the readers default
        /// each one to Guid.Empty when its key is missing.
        /// </summary>
        private static void AddSystemCommandProperties(SerializableItem result, AccessControlSystemCommand command)
        {
            result.Properties.Add("AccessControlEventId", command.EventId.ToString());
            result.Properties.Add("AccessControlTriggerSourceObjectId", command.TriggerSourceObjectId.ToString());
            result.Properties.Add("AccessControlKindId", command.KindId.ToString());
        }
    }
}
