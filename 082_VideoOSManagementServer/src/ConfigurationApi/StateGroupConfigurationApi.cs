/*
 * Exposes state groups, which are named lists of state strings, through the configuration API.
 * There is one system folder whose children are the groups. Each group is read, validated and
 * updated by its Guid id, and groups are added or removed through two invoke methods. Each invoke
 * method runs in two rounds: a call whose item is not of type "InvokeInfo" returns a form
 * describing the input needed, and a second call that carries that InvokeInfo item makes the
 * change. Validation and removal both use BuildEventTypeUsage, which scans every event type
 * definition for referenced group ids and state names. This keeps a referenced state from being
 * dropped and a referenced group from being deleted. ConstructItem builds the item returned by
 * reads, updates and adds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.BusinessObjects.EventTypes;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The two EntityName attributes route both the folder type and the single group type to this
    /// class. That is why most entry points branch on path.IsFolder.
    /// </summary>
    [EntityName("ConfigAPIStateGroupFolder")]
    [EntityName("ConfigAPIStateGroup")]
    internal class StateGroupConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        // Constants
        internal const string StatesPropertyKey = "States";


        //
        // IConfigurationAPISupport members
        //

        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Both paths are checked before any storage access. ThrowIfPathInvalid requires a
            // folder to sit under System and an item to carry a Guid id.
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            // Only individual groups can be set; the folder itself has nothing to update.
            if (path.IsFolder)
                throw new NotSupportedException();

            // Validate the data
            string name;
            Collection<string> states;
            // Validation runs first and supplies the parsed name and states. A failed result goes
            // back to the client without touching storage.
            var result = ValidateItemInternal(requestContext, item, path, out name, out states);
            if (!result.ValidatedOk)
            {
                return result;
            }

            // Update object information
            StateGroupInfo stateGroupInfo = StateGroup.GetStateGroupInfo(requestContext, new Guid(path.Id));
            // The stored group is loaded again so that only the supplied values overwrite it, and
            // a group deleted in the meantime yields PathNotFound.
            if (stateGroupInfo == null)
                throw new ConfigurationFaultException.PathNotFoundException();
            {
                if (name != null)
                {
                    stateGroupInfo.Name = name;
                }
                // States stays null when the client sent no states array, so the stored states are
                // kept. An empty array replaces them with an empty list.
                if (states != null)
                {
                    stateGroupInfo.States = states;
                }
            }

            // Save changes
            StateGroup.UpdateStateGroupInfo(requestContext, stateGroupInfo);

            // Construct item
            var newItem = ConstructItem(stateGroupInfo, parentPath);
            {
                // The result carries an item rebuilt from the updated StateGroupInfo, so the
                // client sees the stored form, for example trimmed state names, not its own input.
                result = new ValidateResult();
                result.ValidatedOk = true;
                result.ResultItem = newItem;
            }

            return result;
        }

        /// <summary>
        /// Runs the same checks as SetItem but throws away the parsed name and states and saves
        /// nothing.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            if (path.IsFolder)
                throw new NotSupportedException();

            string name;
            Collection<string> states;
            return ValidateItemInternal(requestContext, item, path, out name, out states);
        }

        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (path == null)
                throw new ArgumentNullException("path");

            // The folder path returns the state group folder item placed under the system root.
            if (path.IsFolder)
                return GroupConfigurationItemFactory.CreateFolderItem("StateGroupFolder",
                                                                      ConfigurationItemPath.CreateSystemPath());

            Guid id;
            // This uses TryParse, so an id that is not a Guid raises PathInvalidException here
            // instead of a parse error.
            if (!Guid.TryParse(path.Id, out id))
                throw new PathInvalidException();

            // A well-formed Guid that matches no stored group raises PathNotFoundException.
            var stateGroupInfo = StateGroup.GetStateGroupInfo(requestContext, id);
            if (stateGroupInfo != null)
                return ConstructItem(stateGroupInfo, ConfigurationItemPath.CreateSystemFolderPath("StateGroupFolder"));

            throw new ConfigurationFaultException.PathNotFoundException();
        }

        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (path == null)
                throw new ArgumentNullException("path");

            // Only parent is the root item
            if (!path.IsFolder)
                return new ConfigurationItem[0];

            // Each stored group becomes a child whose parent path is the folder path passed in.
            List<ConfigurationItem> list = new List<ConfigurationItem>();
            foreach (StateGroupInfo stateGroupInfo in StateGroup.GetAllStateGroups(requestContext))
            {
                list.Add(ConstructItem(stateGroupInfo, path));
            }

            return list.ToArray();
        }

        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // The comparison is ordinal, so only the exact text "InvokeInfo" counts as a
            // second-round request; "invokeinfo" would get the form again.
            bool isRequestData = string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal);

            switch (methodId)
            {
                case "AddStateGroup":
                    {
                        if (isRequestData == false)
                        {
                            // First round: returns an input form for the client to fill in and
                            // send back with the same method id.
                            return CreateInvokeInfoAddStateGroup(item, methodId);
                        }
                        else
                        {
                            return AddStateGroup(requestContext, item, path);
                        }
                    }
                case "RemoveStateGroup":
                    {
                        if (isRequestData == false)
                        {
                            // The removal form lists the current groups through GetChildItems on
                            // this same path. A non-folder path therefore yields an empty
                            // selection list.
                            ConfigurationItem[] members = GetChildItems(requestContext, path);
                            return CreateInvokeInfoRemoveStateGroup(item, members, methodId);
                        }
                        else
                        {
                            return RemoveStateGroup(requestContext, item, path);
                        }
                    }
                default:
                    // Any other method id throws, and the method id itself is passed as the
                    // parameter name.
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown methodId: {0}", methodId), methodId);
            }
        }

        //
        // StateGroup specific helper functions
        //

        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, out string name, out Collection<string> states)
        {
            // The out values start as null so callers can tell that a property was not supplied.
            name = null;
            states = null;
            ValidateResult result;
            try
            {
                if (!path.IsFolder)
                {
                    // The id is used below to leave this group out of the duplicate-name scan and
                    // to look up which of its states are in use.
                    Guid id = new Guid(path.Id);

                    if (item.Properties != null)
                    {
                        item.Properties.TryGetPropertyValue("Name", out name);
                        string[] statesArray;
                        item.Properties.TryGetPropertyValue(StatesPropertyKey, out statesArray);
                        // A collection is created only when an array was obtained; otherwise
                        // states stays null and the foreach runs over an empty array.
                        states = statesArray != null ? new Collection<string>() : null;
                        foreach (string state in statesArray ?? new string[0])
                        {
                            // A comma anywhere in a state aborts validation. The catch below turns
                            // the ArgumentException into a validation result when possible.
                            if (state.Contains(","))
                                throw new ArgumentException("Comma not allowed in state name", "states");
                            // Only spaces are trimmed, so " On " becomes "On" while tabs are kept.
                            // Later comparisons use the trimmed value.
                            states.Add(state.Trim(' '));
                        }
                    }

                    // Check for name change
                    ThrowIfDuplicateName(requestContext, name, id);
                    // Blank names are rejected after the duplicate check, so an empty name is
                    // compared against existing names first.
                    if (string.IsNullOrEmpty(name))
                        throw new ArgumentException("Name cannot be blank");

                    // Check that current state possible to change
                    var stateUsed = BuildEventTypeUsage(requestContext);
                    // Every state that an event type definition uses for this group must still be
                    // in the new list. For example, with "Off" in use, {On, Idle} is rejected
                    // while {Off, Busy} is accepted. The match is case-sensitive.
                    if (states != null && stateUsed.ContainsKey(id))
                    {
                        foreach (string state in stateUsed[id])
                        {
                            if (states.Contains(state) == false)
                            {
                                throw new ArgumentException("Cannot remove/change a state that is referenced in an EventType definition");
                            }
                        }
                    }


                    result = new ValidateResult();
                    result.ValidatedOk = true;
                    result.ResultItem = item;
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
            catch (ArgumentException e)
            {
                // ErrorHelper maps the exception to a validation result tied to the item's
                // properties. If it gives null, the original exception is rethrown to the caller.
                result = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (result != null)
                    return result;
                throw;
            }

            return result;
        }

        /// <summary>
        /// Create a dummy output item for requesting user input for AddStateGroup
        /// </summary>
        /// <param name="item">The item sent by the client</param>
        /// <param name="methodId">The method for which we want to request user input</param>
        /// <returns>User input request configuration item</returns>
        private static ConfigurationItem CreateInvokeInfoAddStateGroup(ConfigurationItem item, string methodId)
        {
            // The form is prefilled with a new Guid id, an empty name and an empty states list.
            // MethodIds carries the method id so the client can send the filled form back to it.
            return new ConfigurationItem
            {
                ItemType = "InvokeInfo",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddStateGroup,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new[]
                            {
                                GeneralPropertyDefinitions.GetIdPropertyGuid(Guid.NewGuid(), true, true),
                                GeneralPropertyDefinitions.GetNameProperty("", true),
                                GetStatesProperty(Enumerable.Empty<string>())
                            }
            };
        }

        private static ConfigurationItem CreateInvokeInfoRemoveStateGroup(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            // Builds a member-selection form listing the existing groups, from which the client
            // picks the group to remove.
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId,
                                                               ConfigurationApiResources.WizardRemoveStateGroup,
                                                               "WizardRemoveStateGroup",
                                                               ConfigurationApiResources.PropertyRemoveStateGroup,
                                                               item,
                                                               members);
        }

        /// <summary>
        /// Creates a StateGroupInfo object and stores it in the DB.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="item">The item (formated according to ConfigAPIStateGroup) containing the resource to add</param>
        /// <param name="path">The parent path, seen from the client</param>
        /// <returns>An InvokeResult ConfigurationItem</returns>
        private static ConfigurationItem AddStateGroup(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // check path validity
            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);

            // resourceIdString starts as a new Guid and is then passed to the Id property lookup.
            // The resulting text becomes the group's id at the creation step below.
            string resourceIdString = Guid.NewGuid().ToString();

            if (item.Properties == null)
                throw new ArgumentException("Item.Properties is null");

            item.Properties.TryGetPropertyValue("Id", out resourceIdString);

            string name;
            item.Properties.TryGetPropertyValue("Name", out name);

            string[] statesArray;
            item.Properties.TryGetPropertyValue(StatesPropertyKey, out statesArray);
            Collection<string> states = new Collection<string>();
            // States are checked and trimmed as in ValidateItemInternal. Here the comma
            // ArgumentException is not caught, so it reaches the caller directly.
            foreach (string state in statesArray)
            {
                if (state.Contains(","))
                    throw new ArgumentException("Comma not allowed in state name", StatesPropertyKey);
                states.Add(state.Trim(' '));
            }

            // Check for unique name
            try
            {
                // Guid.Empty is passed as the object id so every existing group is compared. Name
                // errors are rethrown as PropertyInvalidException.
                ThrowIfDuplicateName(requestContext, name, Guid.Empty);
            }
            catch (ArgumentException e)
            {
                throw new PropertyInvalidException(e.Message);
            }

            StateGroupInfo stateGroupInfo = new StateGroupInfo
            {
                Id = new Guid(resourceIdString),
                Name = name,
                States = states
            };

            StateGroup.CreateStateGroupInfo(requestContext, stateGroupInfo);

            var newItem = ConstructItem(stateGroupInfo, path);

            // The invoke result wraps the new item and its path and marks the call as a success.
            return MethodTypesHelper.CreateInvokeResult(
                newItem,
                newItem.Path,
                "Result",
                "Success",
                true);
        }

        /// <summary>
        /// Deletes a StateGroup from the database.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="item">The item to remove</param>
        /// <param name="path">The path (seen from client's view) to the item to remove</param>
        /// <returns>A Gemini InvokeResult configuration item</returns>
        private static ConfigurationItem RemoveStateGroup(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // Path verification
            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);

            // Deserialize path to get path to group to remove
            ConfigurationItemPath itemSelection = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);

            // Get StateGroupInfo
            StateGroupInfo groupInfo = StateGroup.GetStateGroupInfo(requestContext, new Guid(itemSelection.Id));
            // The selected group must exist before the usage check is made.
            if (groupInfo == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(itemSelection.Text);
            }

            // Check if state group is in use
            var stateGroupsUsed = BuildEventTypeUsage(requestContext);
            // Any event type that references the group blocks deletion, whichever state it uses.
            if (stateGroupsUsed.ContainsKey(new Guid(itemSelection.Id)))
            {
                throw new PropertyInvalidException("Cannot delete state group in use");
            }

            StateGroup.DeleteStateGroup(requestContext, new Guid(itemSelection.Id));

            // The result echoes the request item without its properties or children.
            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }




        /// <summary>
        /// CheckName runs first, then the name is compared with every group whose id differs from
        /// objectId. Equality is exact, so "Doors" and "doors" can coexist.
        /// </summary>
        private static void ThrowIfDuplicateName(IGeminiRequestContext requestContext, string name, Guid objectId)
        {
            Validation.CheckName(name, "Name", false);

            foreach (StateGroupInfo stateGroupInfo in StateGroup.GetAllStateGroups(requestContext))
            {
                if (stateGroupInfo.Id != objectId)
                {
                    if (stateGroupInfo.Name == name)
                    {
                        throw new ArgumentException("Duplicate name");
                    }
                }
            }
        }

        private static Dictionary<Guid, HashSet<string>> BuildEventTypeUsage(IGeminiRequestContext requestContext)
        {
            var stateGroupsUsed = new Dictionary<Guid, HashSet<string>>();
            var all = new List<string>();

            // Event types are requested for every GeneratorType name, so references from any
            // generator are counted.
            foreach (var x in Enum.GetValues(typeof(GeneratorType)))
            {
                all.Add(x.ToString());
            }

            var eventTypeInfos = EventType.GetEventTypes(requestContext, all.ToArray(), null);
            foreach (EventTypeInfo eventTypeInfo in eventTypeInfos)
            {
                // Each stored definition is parsed; only those with a StateGroupId add to the map.
                // For example, two event types on group G that both use "Open" give G -> {"Open"}.
                EventDefinition eventDefinition = new EventDefinition(eventTypeInfo.Definition);
                if (eventDefinition.StateGroupId != null)
                {
                    if (!stateGroupsUsed.ContainsKey(eventDefinition.StateGroupId.Value))
                    {
                        stateGroupsUsed.Add(eventDefinition.StateGroupId.Value, new HashSet<string>());
                    }
                    stateGroupsUsed[eventDefinition.StateGroupId.Value].Add(eventDefinition.State);
                }
            }

            return stateGroupsUsed;
        }

        private static ConfigurationItem ConstructItem(StateGroupInfo stateGroupInfo, ConfigurationItemPath parentPath)
        {
            // The item path is built from the group id alone, so parentPath only fills in
            // ParentPath.
            ConfigurationItemPath path = ConfigurationItemPath.CreateItemPath("StateGroup", stateGroupInfo.Id.ToString());
            var item = new ConfigurationItem
            {
                ItemCategory = ItemCategories.Item,
                ItemType = "StateGroup",
                Path = path.Text,
                DisplayName = stateGroupInfo.Name,
                ParentPath = parentPath.Text,
                UIHint = "DirectionHorizontal",
                Children = new ConfigurationItem[0],
                ChildrenFilled = true
            };

            item.Properties = new[] 
            {
                    GeneralPropertyDefinitions.GetNameProperty(stateGroupInfo.Name, true),
                    GeneralPropertyDefinitions.GetIdPropertyGuid(stateGroupInfo.Id),
                    GeneralPropertyDefinitions.GetLastModifiedProperty(stateGroupInfo.LastModified),
                    GetStatesProperty(stateGroupInfo.States)
            };
            return item;
        }

        private static Property GetStatesProperty(IEnumerable<string> states)
        {
            // The states are copied into an array for the property value. Unlike the event type
            // array properties, this one is settable so clients can edit the list.
            var property = new Property(StatesPropertyKey, states.ToArray());
            property.ValueType = "Array";
            property.IsSettable = true;
            property.DisplayName = ConfigurationApiResources.PropertyStateGroupStates;
            property.ItemReference = false;
            property.ServerValidation = false;
            property.TranslationId = "PropertyStateGroupStates";
            property.ToolTipTranslationId = "PropertyStateGroupStatesTooltip";
            property.UIImportance = UIImportance.Default;
            property.SortKey = 100;
            property.ValueTypeInfos = new[] { new ValueTypeInfo() { Name = "ArrayValueType", Value = "String" } };

            return property;
        }


        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            // If folder--parent have to be root item
            if (path.IsFolder)
            {
                // A folder path is valid only directly under System.
                if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }
            else
            {
                // An item path must carry a Guid id, which lets callers construct a Guid from
                // path.Id afterwards.
                if (!path.Id.IsGuid())
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }
    }
}
