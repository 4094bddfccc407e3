/*
 * Exposes failover groups through the configuration API. It reads a group or its folder, lists
 * children, validates and saves name and description edits, and runs the Add, Remove and Move
 * methods. GetItem, GetChildItems, SetItem and AddFailoverGroup all turn a ServerGroup of the
 * failover structure type into a ConfigurationItem through one converter, so an item has the same
 * shape whether it was read or written. Methods run in two rounds through InvokeMethod: a first
 * call returns an InvokeInfo form, and a second call carrying that filled form makes the change.
 * New groups are created under one well-known root group id, and group names are kept unique among
 * that root's children.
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
    /// Implements the failover group construct.
    /// </summary>
    [EntityName("ConfigAPIFailoverGroup")]
    [EntityName("ConfigAPIFailoverGroupFolder")]
    internal class FailoverGroupConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Validates first and returns a failed result unchanged, so nothing is written for a
        /// duplicate or invalid name. Only after that is the stored group loaded, patched and
        /// saved.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path,
            ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            var validate = ValidateItemInternal(requestContext, item, path, out var name, out var description);
            if (!validate.ValidatedOk)
                return validate;

            var failoverGroup = ServerGroup.QueryServerGroupById(requestContext, path.Id);
            if (failoverGroup == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);

            // Absent properties come back as null from ValidateItemInternal. For example, a
            // request carrying only Description leaves the stored name as it is.
            if (name != null)
                failoverGroup.Name = name;
            if (description != null)
                failoverGroup.Description = description;

            ServerGroup.UpdateServerGroup(requestContext, failoverGroup);
            // The returned item is rebuilt from the group object that was just updated rather than
            // echoing the input. parentPath only supplies its ParentPath text.
            var resultItem = ConvertToFailoverGroupConfigurationItem(parentPath, failoverGroup);

            validate = new ValidateResult();
            validate.ValidatedOk = true;
            validate.ResultItem = resultItem;
            return validate;
        }

        /// <summary>
        /// Dry-run counterpart of SetItem: checks that the group exists and applies the same name
        /// rules without saving anything. The name and description out values are discarded.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path,
            ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (path.IsFolder)
                throw new NotSupportedException(); // Only failover group objects

            try
            {
                var existingFailoverGroup = ServerGroup.QueryServerGroupById(requestContext, path.Id);
                if (existingFailoverGroup == null)
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);

                return ValidateItemInternal(requestContext, item, path, out var _, out var _);
            }
            catch (ServerGroupNotFoundException)
            {
                // Both a null lookup result and ServerGroupNotFoundException end as PathNotFound,
                // so callers see one error for an unknown id.
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// Shared by SetItem and ValidateItem. It reads Name and Description from the item's
        /// properties and hands them back through the out parameters; when Properties is null, both
        /// stay null. path.Id is passed as the object id so that the group being edited is not
        /// counted as its own duplicate.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, out string name, out string description)
        {
            name = null;
            description = null;

            if (path.IsFolder)
                throw new NotSupportedException(); // Only failover group objects

            try
            {
                if (item.Properties != null)
                {
                    item.Properties.TryGetPropertyValue("Name", out name);
                    item.Properties.TryGetPropertyValue("Description", out description);
                }

                ThrowIfDuplicateName(requestContext, name, path.Id);

                var validate = new ValidateResult();
                validate.ValidatedOk = true;
                validate.ResultItem = item;
                return validate;
            }
            catch (ArgumentException argumentException)
            {
                // An ArgumentException from the name checks, including the duplicate-name one,
                // becomes a failed ValidateResult tied to the item's properties when ErrorHelper
                // can build one. Otherwise the exception is rethrown with its stack intact.
                var validateResult = ErrorHelper.CreateValidateResult(argumentException, item.Properties);
                if (validateResult != null)
                    return validateResult;
                throw;
            }
        }

        /// <summary>
        /// For a folder path, lists the failover groups and then the failover servers whose parent
        /// is the resolved group id. For a group item path, returns folder items instead of data.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                // ThrowIfPathInvalid has already rejected folder paths whose parent type isn't
                // System, so in this branch the condition holds and the root id is chosen.
                var parentGroupId = string.Equals(path.ParentItemType, "System", StringComparison.Ordinal)
                    ? "6A85FFC3-C134-4338-A072-024817CB5820"
                    : path.Id; // Use well known group id for System root to save a lookup
                var items = new List<ConfigurationItem>();
                var failoverGroups = ServerGroup.QueryServerGroupsByParentGroupId(requestContext, ServerGroup.EnumStructureType.FailoverGroup, parentGroupId);
                foreach (var failoverGroup in failoverGroups)
                {
                    var configurationItem = ConvertToFailoverGroupConfigurationItem(path, failoverGroup);
                    items.Add(configurationItem);
                }

                // Failover servers come after the groups and are converted by the recorder API, so
                // both kinds share one array.
                var failoverServers = FailoverServer.QueryFailoverServers(requestContext, parentGroupId);
                foreach (var failoverServer in failoverServers)
                {
                    items.Add(FailoverRecorderConfigurationApi.ConvertToFailoverRecorderConfigurationItem(path, failoverServer));
                }

                return items.ToArray();
            }
            else
            {
                var isSystemParent = string.Equals(path.ParentItemType, "System", StringComparison.Ordinal);
                var groupFolder = GroupConfigurationItemFactory.CreateFolderItem("FailoverGroupFolder", path);
                var recorderFolder = GroupConfigurationItemFactory.CreateFolderItem("FailoverRecorderFolder", path);
                // Example: a group path whose parent type is System yields two folders, the group
                // folder and then the recorder folder. Any other parent type yields only the
                // recorder folder.
                if (isSystemParent)
                    return new[] { groupFolder, recorderFolder };
                return new[] { recorderFolder };
            }
        }

        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            // Any folder path returns the single group folder rooted at the System path. Nothing
            // about the request path is consulted beyond IsFolder.
            if (path.IsFolder)
                return GroupConfigurationItemFactory.CreateFolderItem("FailoverGroupFolder",
                    ConfigurationItemPath.CreateSystemPath());

            try
            {
                // A null group and ServerGroupNotFoundException both map to PathNotFound.
                var failoverGroup = ServerGroup.QueryServerGroupById(requestContext, path.Id);
                if (failoverGroup == null)
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                // The parent path is always rebuilt as the group folder under the System path, not
                // taken from the request. This matches the root group under which AddFailoverGroup
                // creates groups.
                var parentPathBuilder = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), "FailoverGroupFolder");
                return ConvertToFailoverGroupConfigurationItem(parentPathBuilder.CreatePath(), failoverGroup);
            }
            catch (ServerGroupNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        #region Methods

        /// <inheritdoc/>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path,
            ConfigurationItemPath parentPath, string method)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            // An item of type InvokeInfo marks the second round: the form that the first round
            // returned, now filled in. Example: AddFailoverGroup called with any other item type
            // returns a form holding Name and Description; sending that form back with values runs
            // AddFailoverGroup itself.
            var isResultInvocation = string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal);
            switch (method)
            {
                case "AddFailoverGroup":
                    return isResultInvocation
                        ? AddFailoverGroup(requestContext, item, path)
                        : CreateInvokeInfoAddFailoverGroup(item, method);

                case "RemoveFailoverGroup":
                    // The remove form offers the children of the current path, as listed by
                    // GetChildItems, for the caller to pick from. GetChildItems also runs the path
                    // checks that InvokeMethod itself skips.
                    return isResultInvocation
                        ? RemoveFailoverGroup(requestContext, item, path)
                        : CreateInvokeInfoRemoveFailoverGroup(item, GetChildItems(requestContext, path), method);

                case "MoveFailoverGroup":
                    return isResultInvocation
                        ? MoveFailoverGroup(requestContext, item, path)
                        : CreateInvokeInfoMoveFailoverGroup(item, method);

                default:
                    // The method name is also passed as the exception's parameter name.
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown methodId: {0}", method), method);
            }
        }

        #region AddFailoverGroup

        /// <summary>
        /// Builds the first-round form for AddFailoverGroup: an InvokeInfo item that keeps the
        /// caller's paths and lists this method id as the only one to invoke next. Name and
        /// Description start empty.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddFailoverGroup(ConfigurationItem item, string methodId)
        {
            var invokeInfo = new ConfigurationItem();
            invokeInfo.ItemType = "InvokeInfo";
            invokeInfo.UIHint = "DirectionVertical";
            invokeInfo.ItemCategory = ItemCategories.Item;
            invokeInfo.DisplayName = ConfigurationApiResources.WizardAddFailoverGroup;
            invokeInfo.ParentPath = item.ParentPath;
            invokeInfo.Path = item.Path;
            invokeInfo.MethodIds = new[] { methodId };
            invokeInfo.Properties = new[]
            {
                GeneralPropertyDefinitions.GetNameProperty("", true),
                GeneralPropertyDefinitions.GetDescriptionProperty(""),
            };

            return invokeInfo;
        }

        /// <summary>
        /// The path passed in must have System as its parent type. The new group is created under
        /// the root group id whatever that path names, with a freshly generated Guid as its id.
        /// </summary>
        private static ConfigurationItem AddFailoverGroup(IGeminiRequestContext requestContext, ConfigurationItem configurationItem,
            ConfigurationItemPath parentPath)
        {
            if (!string.Equals(parentPath.ParentItemType, "System", StringComparison.Ordinal))
                throw new PathInvalidException("Invalid parent folder path: " + parentPath.Text);

            var parentGroupId = "6A85FFC3-C134-4338-A072-024817CB5820";
            var newFailoverGroupId = Guid.NewGuid().ToString();

            configurationItem.Properties.TryGetPropertyValue("Name", out string name);

            configurationItem.Properties.TryGetPropertyValue("Description", out string description);

            // The new id matches no stored group, so no existing group is skipped as self. Any
            // root group with the same name raises the duplicate ArgumentException, which reaches
            // the caller here, not a ValidateResult.
            ThrowIfDuplicateName(requestContext, name, newFailoverGroupId);

            var failoverGroup = new ServerGroup();
            failoverGroup.Id = newFailoverGroupId;
            failoverGroup.ParentId = parentGroupId;
            failoverGroup.Name = name;
            failoverGroup.Description = description;
            failoverGroup.StructureType = ServerGroup.EnumStructureType.FailoverGroup;
            // Given an empty array before creation, so the group starts with no custom properties.
            failoverGroup.CustomProperties = new CustomProperty[] { };
            try
            {
                failoverGroup = ServerGroup.CreateServerGroup(requestContext, failoverGroup, true);
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (ServerGroupNotFoundException)
            {
                // ServerGroupNotFoundException during creation is reported against the request
                // path, and a licensing failure becomes the configuration LicenseException.
                throw new ConfigurationFaultException.PathNotFoundException(parentPath.Text);
            }
            catch (FeatureNotLicensedException)
            {
                throw new ConfigurationFaultException.LicenseException();
            }

            // The result wraps the item built from the object that CreateServerGroup returned.
            // Fields such as the created and modified dates therefore come from that object.
            var resultItem = ConvertToFailoverGroupConfigurationItem(parentPath, failoverGroup);
            return MethodTypesHelper.CreateInvokeResult(resultItem, resultItem.Path, "Result", "Success", true);
        }
        #endregion AddFailoverGroup

        #region RemoveFailoverGroup

        /// <summary>
        /// Reuses the shared member-selection helper, labelled with the remove wizard and property
        /// texts, over the members that InvokeMethod supplies.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoRemoveFailoverGroup(ConfigurationItem item,
            ConfigurationItem[] members, string methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardRemoveFailoverGroup,
                "PropertyRemoveFailoverGroup", ConfigurationApiResources.PropertyRemoveFailoverGroup, item, members);
        }

        /// <summary>
        /// Deletes the group that the caller selected in the form, not the group named by path;
        /// path is only checked for a System parent.
        /// </summary>
        private static ConfigurationItem RemoveFailoverGroup(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);

            var failoverGroupPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
            try
            {
                var failoverGroup = ServerGroup.QueryServerGroupById(requestContext, failoverGroupPath.Id);
                var members = FailoverServer.QueryFailoverServers(requestContext, failoverGroupPath.Id);
                // A group that still holds failover servers is refused with ArgumentException,
                // which this method doesn't catch. Its servers must first be moved out, for
                // example through MoveFailoverGroup with an empty target group.
                if (members.Any() == true)
                    throw new ArgumentException("Cannot delete group with members");

                ServerGroup.DeleteServerGroup(requestContext, failoverGroupPath.Id);
            }
            catch (ServerGroupNotFoundException)
            {
                // If the lookup, the member query or the delete throws
                // ServerGroupNotFoundException, the caller gets PathNotFound.
                throw new ConfigurationFaultException.PathNotFoundException("Group not found");
            }
            catch (FeatureNotLicensedException)
            {
                throw new ConfigurationFaultException.LicenseException();
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        #endregion RemoveFailoverGroup

        #region MoveFailoverGroup move one member to the group

        /// <summary>
        /// The move form asks for a failover server, a target group and a position, in that order.
        /// The position property is built with the arguments -1 and true.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoMoveFailoverGroup(ConfigurationItem item, string methodId)
        {
            var invokeInfo = new ConfigurationItem();
            invokeInfo.ItemType = "InvokeInfo";
            invokeInfo.UIHint = "DirectionVertical";
            invokeInfo.ItemCategory = ItemCategories.Item;
            invokeInfo.DisplayName = ConfigurationApiResources.WizardMoveFailoverGroup;
            invokeInfo.ParentPath = item.ParentPath;
            invokeInfo.Path = item.Path;
            invokeInfo.MethodIds = new[] { methodId };
            invokeInfo.Properties = new[]
                {
                    FailoverGroupPropertyDefinitions.SelectFailoverServerProperty(),
                    FailoverGroupPropertyDefinitions.SelectFailoverGroupProperty(),
                    FailoverRecorderPropertyDefinitions.GroupPositionProperty(-1,true), //Optional
                };

            return invokeInfo;
        }

        /// <summary>
        /// Moves one failover server into a group, or back to the root group when no target group
        /// is given.
        /// </summary>
        private static ConfigurationItem MoveFailoverGroup(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path)
        {
            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);

            item.Properties.TryGetPropertyValue("FailoverServer", out string failoverRecorderPath);
            item.Properties.TryGetPropertyValue("FailoverGroup", out string failoverGroupPath);
            item.Properties.TryGetPropertyValue("Position", out string positionText);
            // Position must still parse as an integer, whatever the form's optional marking. A
            // missing or non-numeric value fails here with PropertyInvalidException before any
            // lookup; for example, "2" becomes 2, while "" fails.
            if (!int.TryParse(positionText, out var position))
                throw new PropertyInvalidException("Invalid integer", "Position");

            var failoverRecorderItemPath = ConfigurationItemPath.CreatePath(failoverRecorderPath);
            // An empty or missing FailoverGroup value is kept as null, and the next step then
            // picks the root group id.
            var failoverGroupItemPath = string.IsNullOrEmpty(failoverGroupPath) ? null : ConfigurationItemPath.CreatePath(failoverGroupPath);
            try
            {
                string parentId;
                if (failoverGroupItemPath == null)
                {
                    parentId = "6A85FFC3-C134-4338-A072-024817CB5820"; //!! Well known id !!
                }
                else
                {
                    parentId = failoverGroupItemPath.Id;
                    // In this branch the target group is looked up first, so an unknown group
                    // surfaces as ServerGroupNotFoundException and becomes PathNotFound. The
                    // failover server is then checked before the move.
                    ServerGroup.QueryServerGroupById(requestContext,failoverGroupItemPath.Id); //Must exist if id is not well known
                    if (FailoverServer.QueryFailoverServer(requestContext, failoverRecorderItemPath.Id) == null)
                        throw new ConfigurationFaultException.PathNotFoundException("Failover server not found");
                }

                // The server id, the chosen parent id and the parsed position go straight to
                // FailoverServer.Move.
                FailoverServer.Move(requestContext, failoverRecorderItemPath.Id, parentId, position);
            }
            catch (ServerGroupNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException("Group not found");
            }

            // The input item is echoed as the result, with no path.
            return MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success", true);
        }

        #endregion MoveFailoverGroup

        #endregion Methods

        #region Helper methods

        /// <summary>
        /// Folder paths must sit directly under System, and item paths must carry a Guid id.
        /// Example: a group path with a non-Guid id fails here with PathInvalidException.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }
            else
            {
                if (!path.Id.IsGuid())
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }

        /// <summary>
        /// Checks the name format first, then compares only against the failover groups directly
        /// under the root group id. Ids match case-insensitively, so the object's own record is
        /// skipped whatever the casing of its id. Names use case-sensitive ordinal equality, so
        /// "East" and "east" can both exist.
        /// </summary>
        private static void ThrowIfDuplicateName(IGeminiRequestContext requestContext, string name, string objectId)
        {
            Validation.CheckName(name, "Name", false);

            // Enforce that all failover groups have unique names
            var failoverGroups = ServerGroup.QueryServerGroupsByParentGroupId(requestContext,
                ServerGroup.EnumStructureType.FailoverGroup, "6A85FFC3-C134-4338-A072-024817CB5820"); // Root groups!
            foreach (var existingFailoverGroup in failoverGroups)
            {
                if (string.Equals(existingFailoverGroup.Id, objectId, StringComparison.OrdinalIgnoreCase)) 
                    continue; //self
                if (existingFailoverGroup.Name == name)
                    throw new ArgumentException("Duplicate name");
            }
        }

        /// <summary>
        /// The single converter for groups, used by the reads, by SetItem and by AddFailoverGroup.
        /// The item path is built from the FailoverGroup item type and the group id, and the
        /// display name mirrors the Name property.
        /// </summary>
        private static ConfigurationItem ConvertToFailoverGroupConfigurationItem(ConfigurationItemPath parentPath,
            ServerGroup failoverGroup)
        {
            var configurationItem = new ConfigurationItem
            {
                ItemType = "FailoverGroup",
                UIHint = "DirectionHorizontal",
                ItemCategory = ItemCategories.Item,
                DisplayName = failoverGroup.Name,
                ParentPath = parentPath.Text,
            };
            configurationItem.Path = ConfigurationItemPath.CreateItemPath(configurationItem.ItemType, failoverGroup.Id).Text;

            var properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(failoverGroup.Id));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(failoverGroup.Name, true));
            properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(failoverGroup.Description, true));
            properties.Add(GeneralPropertyDefinitions.GetCreatedDateProperty(failoverGroup.CreatedDate));
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(failoverGroup.LastModified));
            configurationItem.Properties = properties.ToArray();

            // The method list is left empty, so a group item offers no methods of its own.
            var methods = new List<string>();
            configurationItem.MethodIds = methods.ToArray();

            return configurationItem;
        }

        #endregion Helper methods
    }

    /// <summary>
    /// Helper class, which defines the failover group configuration API properties.
    /// </summary>
    internal class FailoverGroupPropertyDefinitions
    {
        /// <summary>
        /// These keys match the property names that MoveFailoverGroup reads, so the values entered
        /// in the move form come back under them.
        /// </summary>
        public const string FailoverServerKey = "FailoverServer";
        public const string FailoverGroupKey = "FailoverGroup";
        /// <summary>
        /// A settable Path property that references an item and is restricted to FailoverRecorder
        /// items, so it selects the failover server to move.
        /// </summary>
        public static Property SelectFailoverServerProperty()
        {
            var property = new Property(FailoverServerKey, "");
            property.ValueType = "Path";
            property.IsSettable = true;
            property.DisplayName = ConfigurationApiResources.PropertyFailoverServer;
            property.ItemReference = true;
            property.ServerValidation = false;
            property.TranslationId = "PropertyFailoverServer";
            property.UIImportance = UIImportance.Default;
            property.SortKey = 1;
            property.ValueTypeInfos = new[] { new ValueTypeInfo { Name = "PathItemType", Value = "FailoverRecorder" } };
            return property;
        }

        /// <summary>
        /// Same shape as the server picker but restricted to FailoverGroup items. Left empty,
        /// MoveFailoverGroup moves the server to the root group.
        /// </summary>
        public static Property SelectFailoverGroupProperty()
        {
            var property = new Property(FailoverGroupKey, "");
            property.ValueType = "Path";
            property.IsSettable = true;
            property.DisplayName = ConfigurationApiResources.PropertyMoveFailoverGroup;
            property.ItemReference = true;
            property.ServerValidation = false;
            property.TranslationId = "PropertyMoveFailoverGroup";
            property.UIImportance = UIImportance.Default;
            property.SortKey = 1;
            property.ValueTypeInfos = new[] { new ValueTypeInfo { Name = "PathItemType", Value = FailoverGroupKey } };
            return property;
        }
    }
}
