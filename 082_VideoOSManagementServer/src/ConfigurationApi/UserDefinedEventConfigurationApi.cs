/*
 * Exposes user-defined events through the configuration API: one folder under the System path, and
 * one item per event addressed by its GUID id. Reads and writes go through the static
 * UserDefinedEvent query, create, update and delete calls, and results are converted to
 * ConfigurationItems by ConvertToUserDefinedEventConfigurationItem. InvokeMethod works in two
 * phases: a call with an ordinary item returns an "InvokeInfo" form, and a call with the filled-in
 * form performs the add or remove. Events with Subtype "System" are listed, but only "UserDefined"
 * ones can be renamed, updated or removed through the checks here. Permission changes are passed
 * to the NewSecurityConfigurationApi base class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Both the folder and the item entity names are served by this one class; the code tells them
    /// apart by path.IsFolder.
    /// </summary>
    [EntityName("ConfigAPIUserDefinedEventFolder")]
    [EntityName("ConfigAPIUserDefinedEvent")]
    internal class UserDefinedEventConfigurationApi : NewSecurityConfigurationApi, IConfigurationApiSupport
    {
        #region IConfigurationApiSupport Members

        /// <summary>
        /// Updates one event's name. Checks arguments and paths, validates the incoming properties,
        /// reloads the event, applies the name, saves it and returns the stored state.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            // Folders have nothing to update.
            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            string name;
            // allowNameIsNull is true here, so an item without a Name property passes validation,
            // name stays null, and the existing name is kept.
            var validateResult = ValidateItemInternal(item, path, out name, true);
            // Validation failures are returned as a ValidateResult rather than thrown.
            if (!validateResult.ValidatedOk) return validateResult;

            var userDefinedEvent = UserDefinedEvent.QueryUserDefinedEvent(requestContext, path.Id);
            if (userDefinedEvent == null) throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            // System events can be read but not changed; this throws before any update is
            // attempted.
            if (userDefinedEvent.Subtype != "UserDefined") throw new ArgumentException("Only event types with subtype='UserDefined' can be updated");
            if (name != null) userDefinedEvent.Name = name;

            // The object returned by UpdateUserDefinedEvent replaces the local copy, so the result
            // reflects what was stored.
            userDefinedEvent = UserDefinedEvent.UpdateUserDefinedEvent(requestContext, userDefinedEvent);
            var configurationItem = ConvertToUserDefinedEventConfigurationItem(parentPath, userDefinedEvent);

            return new ValidateResult { ValidatedOk = true, ResultItem = configurationItem };
        }

        /// <summary>
        /// Checks a prospective change without saving it. Unlike SetItem, it requires a name
        /// (allowNameIsNull is false) and does not check the subtype.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            // Check if event must exists.
            var userDefinedEvent = UserDefinedEvent.QueryUserDefinedEvent(requestContext, path.Id);
            if (userDefinedEvent == null) throw new ConfigurationFaultException.PathNotFoundException(path.Text);


            string name;
            // The extracted name is discarded; only the result matters here.
            return ValidateItemInternal(item, path, out name, false);
        }

        /// <summary>
        /// Reads "Name" from the item's properties into name and checks it with
        /// Validation.CheckName. It returns a success result carrying the unchanged item, or a
        /// failure result built from the ArgumentException.
        /// </summary>
        private static ValidateResult ValidateItemInternal(VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, out string name, bool allowNameIsNull)
        {
            name = null;

            ValidateResult result;
            try
            {
                // Both callers already reject folder paths, so the NotSupportedException below is
                // not reached from them.
                if (!path.IsFolder)
                {
                    // Fetch properties to save on backend.
                    if (item.Properties != null) item.Properties.TryGetPropertyValue("Name", out name);

                    Validation.CheckName(name, "Name", allowNameIsNull);

                    result = new ValidateResult();
                    result.ValidatedOk = true;
                    result.ResultItem = item;
                    return result;
                }
                throw new NotSupportedException();
            }
            catch (ArgumentException e)
            {
                // ErrorHelper maps the exception onto the offending property. If it returns null,
                // the bare throw rethrows the original exception with its stack intact.
                result = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (result != null) return result;
                throw;
            }
        }

        /// <summary>
        /// A folder path returns one item per event; an item path has no children and yields an
        /// empty array.
        /// </summary>
        public VideoOS.ConfigurationAPI.ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);
            if (path.IsFolder)
            {
                var userDefinedEventIds = UserDefinedEvent.QueryUserDefinedEventIds(requestContext);
                var configurationItems = new List<VideoOS.ConfigurationAPI.ConfigurationItem>();
                // When there are no ids, the second query is skipped and an empty array is
                // returned.
                if (userDefinedEventIds != null && userDefinedEventIds.Length > 0)
                {
                    var userDefinedEvents = UserDefinedEvent.QueryUserDefinedEvents(requestContext, userDefinedEventIds);
                    foreach (var userDefinedEvent in userDefinedEvents)
                    {
                        // Events with any other subtype are left out of the listing.
                        if (userDefinedEvent.Subtype == "System" || userDefinedEvent.Subtype == "UserDefined")
                            configurationItems.Add(ConvertToUserDefinedEventConfigurationItem(path, userDefinedEvent));
                    }
                }

                return configurationItems.ToArray();
            }
            return new VideoOS.ConfigurationAPI.ConfigurationItem[0];
        }

        public VideoOS.ConfigurationAPI.ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);
            if (path.IsFolder)
            {
                // The folder item is built with the System path as its parent.
                return GroupConfigurationItemFactory.CreateFolderItem("UserDefinedEventFolder", ConfigurationItemPath.CreateSystemPath());
            }

            var userDefinedEvent = UserDefinedEvent.QueryUserDefinedEvent(requestContext, path.Id);
            if (userDefinedEvent == null) throw new ConfigurationFaultException.PathNotFoundException(path.Text);

            // The parent path is rebuilt as the folder under System, so an item fetched alone gets
            // the same parent path as one listed by GetChildItems.
            var builder = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), "UserDefinedEventFolder");
            return ConvertToUserDefinedEventConfigurationItem(builder.CreatePath(), userDefinedEvent);
        }

        public VideoOS.ConfigurationAPI.ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // The method must be one the item advertises in MethodIds. For example, a form whose
            // MethodIds holds only "AddUserDefinedEvent" cannot be used to invoke
            // "RemoveUserDefinedEvent".
            if (!item.MethodIds.Contains(method)) throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", method, item.ItemType), "method");
            // An item of type "InvokeInfo" is a filled-in form from the first phase, so the action
            // is carried out; any other item type gets the form returned.
            bool infoInvoke = string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal);
            switch (method)
            {
                // Add user defined event
                case "AddUserDefinedEvent":
                    if (!infoInvoke) return CreateInvokeInfoAddUserDefinedEvent(item, method);
                    return AddUserDefinedEvent(requestContext, item, path);

                // Remove user defined event
                case "RemoveUserDefinedEvent":
                    // The remove form offers the current events from GetChildItems as selectable
                    // members. That is only non-empty when path is the folder.
                    if (!infoInvoke) return CreateInvokeInfoRemoveUserDefinedEvent(item, GetChildItems(requestContext, path), method);
                    return RemoveUserDefinedEvent(requestContext, item, path);

                // Change permissions on this configuration level.
                case "ChangeSecurityPermissions":
                    // Permission changes are handled by the base class in a single phase.
                    return InvokeSecurityMethod(requestContext, item, path, method);

                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown methodId: {0}", method), method);
            }
        }

        #endregion

        #region Invoke Information Methods

        /// <summary>
        /// The add form carries a single empty Name property for the caller to fill in, and keeps
        /// the caller's path and parent path.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddUserDefinedEvent(VideoOS.ConfigurationAPI.ConfigurationItem item, string methodId)
        {
            var invokeItem = new ConfigurationItem();
            invokeItem.ItemType = "InvokeInfo";
            invokeItem.UIHint = "DirectionVertical";
            invokeItem.ItemCategory = ItemCategories.Item;
            invokeItem.DisplayName = Server.Properties.ConfigurationApiResources.WizardAddUserDefinedEvent;
            invokeItem.ParentPath = item.ParentPath;
            invokeItem.Path = item.Path;
            invokeItem.MethodIds = new[] { methodId };
            invokeItem.Properties = new[]
                                    {
                                        GeneralPropertyDefinitions.GetNameProperty(string.Empty)
                                    };
            return invokeItem;
        }

        private static ConfigurationItem CreateInvokeInfoRemoveUserDefinedEvent(VideoOS.ConfigurationAPI.ConfigurationItem item, VideoOS.ConfigurationAPI.ConfigurationItem[] members, string methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(
                methodId,
                Server.Properties.ConfigurationApiResources.WizardRemoveUserDefinedEvent,
                "PropertyRemoveUserDefinedEvent", Server.Properties.ConfigurationApiResources.PropertyRemoveUserDefinedEvent,
                item,
                members);
        }

        #endregion

        #region Item Handling

        /// <summary>
        /// Second phase of "AddUserDefinedEvent": validates the name from the filled form, creates
        /// the event and wraps it in a success result.
        /// </summary>
        private static ConfigurationItem AddUserDefinedEvent(IGeminiRequestContext requestContext, VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);


            // Parent must be user defined event folder
            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // Fetch properties for parent to add on backend.
            string name = null;
            if (item.Properties != null) item.Properties.TryGetPropertyValue("Name", out name);

            // A name that fails CheckName, including a missing one, is reported as
            // PropertyInvalidException.
            try
            {
                Validation.CheckName(name, "Name", false);
            }
            catch (ArgumentException e)
            {
                throw new PropertyInvalidException(e.Message);
            }

            try
            {
                // The subtype is always "UserDefined", so events created here can later be renamed
                // and removed.
                var userDefinedEvent = UserDefinedEvent.CreateUserDefinedEvent(requestContext, new UserDefinedEvent { Name = name, Subtype = "UserDefined" });

                var resultItem = ConvertToUserDefinedEventConfigurationItem(path, userDefinedEvent);
                return MethodTypesHelper.CreateInvokeResult(resultItem, resultItem.Path, "Result", "Success", true, new Property[] { });
            }
            catch (Exception x)
            {
                // Any failure in creating or converting the event is rethrown as
                // PropertyInvalidException carrying only the original message.
                throw new PropertyInvalidException(x.Message);
            }
        }

        /// <summary>
        /// Second phase of "RemoveUserDefinedEvent": reads the member selected in the form and
        /// deletes that event if its subtype allows it.
        /// </summary>
        private static ConfigurationItem RemoveUserDefinedEvent(IGeminiRequestContext requestContext, VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);


            // Parent must be user defined event folder
            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // Get Members to remove
            var member = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);

            try
            {
                var userDefinedEvent = UserDefinedEvent.QueryUserDefinedEvent(requestContext, member.Id);
                // A missing event (null) is not rejected here; deletion is still attempted, and a
                // RemoveNonExistingUserDefinedEventException from it becomes
                // PathNotFoundException.
                if (userDefinedEvent != null && userDefinedEvent.Subtype != "UserDefined")
                {
                    // This ArgumentException is not caught by the handler below and reaches the
                    // caller as is.
                    throw new ArgumentException("Cannot remove this type of event");
                }
                UserDefinedEvent.DeleteUserDefinedEvent(requestContext, member.Id);
            }
            catch (RemoveNonExistingUserDefinedEventException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(member.Text);
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Folder paths must sit directly under System, and item paths must carry a GUID id. For
        /// example, a path with a non-GUID id is rejected before any query runs.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }
            else if (!path.Id.IsGuid())
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
        }

        /// <summary>
        /// Builds the ConfigurationItem for one event under parentPath. The item's own path is
        /// derived from the item type and the event id.
        /// </summary>
        private static ConfigurationItem ConvertToUserDefinedEventConfigurationItem(ConfigurationItemPath parentPath, UserDefinedEvent userDefinedEvent)
        {
            var configurationItem = new ConfigurationItem
                                    {
                                        ItemType = "UserDefinedEvent",
                                        UIHint = "DirectionHorizontal",
                                        ItemCategory = ItemCategories.Item,
                                        DisplayName = userDefinedEvent.Name,
                                        ParentPath = parentPath.Text
                                    };
            configurationItem.Path = ConfigurationItemPath.CreateItemPath(configurationItem.ItemType, userDefinedEvent.Id).Text;
            var properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(userDefinedEvent.Id));

            // Only events of subtype "UserDefined" get an editable Name property; all others get a
            // read-only one.
            if (userDefinedEvent.Subtype == "UserDefined")
            {
                properties.Add(GeneralPropertyDefinitions.GetNameProperty(userDefinedEvent.Name, true)); // Editable name
            }
            else
            {
                properties.Add(GeneralPropertyDefinitions.GetNameProperty(userDefinedEvent.Name, false)); // Not editable name
            }
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(userDefinedEvent.LastModified));
            properties.Add(GeneralPropertyDefinitions.GetCreatedDateProperty(userDefinedEvent.CreatedDate));
            properties.Add(SubtypeProperty(userDefinedEvent.Subtype));
            configurationItem.Properties = properties.ToArray();

            // Starts from an empty list, so every method id on the item comes from
            // AddSecurityMethods.
            var methodIds = new List<string>();
            configurationItem.MethodIds = methodIds.ToArray();
            configurationItem.MethodIds = AddSecurityMethods(configurationItem.MethodIds);
            return configurationItem;
        }

        private static Property SubtypeProperty(string val)
        {
            // Read-only string property that shows the subtype in the summary view, with sort key
            // 100.
            return new Property("Subtype", val)
                    {
                        ValueType = "String",
                        IsSettable = false,
                        DisplayName = Server.Properties.ConfigurationApiResources.PropertyUserDefinedEventSubtype,
                        ItemReference = false,
                        ServerValidation = false,
                        TranslationId = "PropertyUserDefinedEventSubtype",
                        UIImportance = UIImportance.Summary,
                        SortKey = 100
                    };
        }

        public override bool SetSecurityOnRoleOnly()
        {
            return false;
        }

        /// <summary>
        /// Each read builds a new dictionary that lists, for item type "UserDefinedEvent", the
        /// CREATE_USER_DEFINED_EVENT and ADMIN_SECURITY actions to exclude.
        /// </summary>
        protected override Dictionary<string, List<string>> ItemTypeActionsToExclude
        {
            get
            {
                return new Dictionary<string, List<string>>()
                {
                    {"UserDefinedEvent", 
                        new List<string>()
                        {
                            "CREATE_USER_DEFINED_EVENT",
                            "ADMIN_SECURITY"
                        }
                    }
                };
            }
        }

        #endregion
    }
}
