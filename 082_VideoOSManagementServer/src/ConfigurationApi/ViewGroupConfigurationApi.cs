using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.Platform;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;

using VideoOS.Common.SharedComponent;
using VideoOS.Management.Server.Properties;
using VideoOS.ConfigurationAPI.Operations;
using VideoOS.Utilities.Validation;
using KnownEntityTypes = VideoOS.ConfigurationAPI.ItemTypes;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Item Type = ViewGroup group implementation
    /// </summary>
    [EntityName("ConfigAPIViewGroup")]
    [EntityName("ConfigAPIViewGroupFolder")]
    internal class ViewGroupConfigurationApi : SecurityConfigurationApi, IConfigurationApiSupport
    {
        private const string GroupNodeName = "group";
        private const string DisplayNameAttributeName = "displayname";

        /// <summary>
        /// Name of Property that contains the ViewGroup Data Xml
        /// </summary>
        internal const string ViewGroupDataXmlKey = "ViewGroupDataXml";

        /// <summary>
        /// This tells the caller of the server that we support Security settings pr Role instead of pr Role/Resource
        /// </summary>
        public override bool SetSecurityOnRoleOnly()
        {
            // Returning true makes callers apply security per role, not per role and resource.
            return true;
        }

        /// <summary>
        /// Override properties that need to be different than the default security implementation
        /// </summary>
        protected override Dictionary<string, List<string>> ItemTypeActionsToExclude
        {
            get
            {
                // Builds a fresh dictionary on every read, so a caller that edits the returned
                // lists does not affect later reads.
                return new Dictionary<string, List<string>>
                {
                    {KnownEntityTypes.ViewGroup, new List<string>
                        {
                            "CREATE_VIEWGROUP",
                            "ADMIN_SECURITY"
                        }
                    }
                };
            }
        }

        #region SetItem methods

        /// <summary>
        /// SetItem from the standard ViewGroup item type.
        /// This method may only be called from within ConfigurationApi.SetItem since it contains no security checks
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="item">ViewGroupGroup sent from the Management Application</param>
        /// <param name="path">Path for current item.</param>
        /// <param name="parentPath">Path for parent of item.</param>
        /// <returns>ValidateResult</returns>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            requestContext.NullCheck(nameof(requestContext));
            item.NullCheck(nameof(item));
            path.NullCheck(nameof(path));
            parentPath.NullCheck(nameof(parentPath));

            // Both paths are checked before any database access, so a malformed id fails with
            // PathInvalidException and never reaches the ServerGroup queries.
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            string name;
            string description;
            CustomProperty customProperty;
            ValidateResult validateResult;

            // Only item paths can be set. Folder paths fall through to NotSupportedException.
            if (!path.IsFolder)
            {
                // Validation runs first and also supplies the name, description and custom
                // property, so the update uses exactly the values that passed the duplicate-name
                // check.
                validateResult = ValidateItemInternal(requestContext, item, path, out name, out description, out customProperty);

                if (!validateResult.ValidatedOk)
                {
                    return validateResult;
                }

                try
                {
                    ServerGroup viewGroupToChange = ServerGroup.QueryServerGroupById(requestContext, path.Id);

                    // Fill in Custom Properties to set data so that we can check the name consistency
                    viewGroupToChange.CustomProperties = CustomProperty.GetCustomProperties(requestContext, viewGroupToChange.Id);

                    // This must run before UpdateServerGroup. It decides which name wins and keeps
                    // the group name and the XML displayname equal.
                    AlignNameAndCustomProperty(viewGroupToChange, name, customProperty);
                    viewGroupToChange.Description = description;

                    var updatedViewGroup = ServerGroup.UpdateServerGroup(requestContext, viewGroupToChange);

                    // Refetch custom properties
                    updatedViewGroup.CustomProperties = CustomProperty.GetCustomProperties(requestContext, updatedViewGroup.Id);

                    var updatedItem = ConvertToConfigurationItem(parentPath, updatedViewGroup);

                    validateResult = new ValidateResult
                    {
                        ValidatedOk = true,
                        ResultItem = updatedItem
                    };
                }
                catch (ServerGroupNotFoundException)
                {
                    // A group removed between validation and update is reported as a missing path,
                    // not as a server-group error.
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }
            }
            else
            {
                throw new NotSupportedException();
            }

            return validateResult;
        }

        /// <summary>
        /// The ViewGroupDataXml custom property must have the same name and displayname as the server group.
        /// The user may submit the same name twice with different values. The case where one of them has not changed needs to be handled.
        /// </summary>
        /// <param name="currentServerGroup">current item in db</param>
        /// <param name="name">name value from property</param>
        /// <param name="customProperty">customProperty from property. May be NULL</param>
        private static void AlignNameAndCustomProperty(ServerGroup currentServerGroup, string name, CustomProperty customProperty)
        {
            // Only the first stored custom property is examined. Any others on the group are
            // ignored here.
            CustomProperty currentCustomProperty = null;
            XmlDocument xmlDocument = null;
            string currentDisplayName = null;
            if (currentServerGroup.CustomProperties != null)
            {
                currentCustomProperty = currentServerGroup.CustomProperties.FirstOrDefault();
            }

            // An empty or missing stored XML leaves currentDisplayName null. Any submitted
            // displayname then counts as changed, and that name wins over the Name property.
            if (currentCustomProperty != null && !string.IsNullOrEmpty(currentCustomProperty.Value))
            {
                xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(currentCustomProperty.Value);
                // A stored XML with no "group" root or no "displayname" attribute throws
                // NullReferenceException here. Nothing in this method catches it.
                currentDisplayName = xmlDocument[GroupNodeName].Attributes[DisplayNameAttributeName].Value;
            }

            // With no XML submitted, the Name property alone decides the name. The stored XML, if
            // any, is rewritten to match it.
            if (customProperty == null || string.IsNullOrEmpty(customProperty.Value))
            {
                currentServerGroup.Name = name;

                // Update custom property to match changed name
                if (xmlDocument != null)
                {
                    xmlDocument[GroupNodeName].Attributes[DisplayNameAttributeName].Value = name;

                    // The smartClientId is always regenerated on a rename without submitted XML,
                    // so each rename gives the group a new id.
                    EnsureSmartClientIdIsSet(xmlDocument, true);

                    currentCustomProperty.Value = xmlDocument.OuterXml;
                }

                // CustomProperties keeps the stored instance, now with its Value edited, so the
                // update writes the renamed XML back.
                return;
            }

            XmlDocument newXmlDocument = new XmlDocument();
            newXmlDocument.LoadXml(customProperty.Value);
            // A submitted XML without the "group" root or "displayname" attribute throws
            // NullReferenceException. ValidateItemInternal only checks that the XML is well
            // formed.
            string newDisplayName = newXmlDocument[GroupNodeName].Attributes[DisplayNameAttributeName].Value;

            // A displayname that differs from the stored one wins over the Name property. For
            // example, stored "A", submitted XML "B" and Name "C" gives the name "B".
            if (currentDisplayName != newDisplayName)
            {
                // Client is coming from before Name for ViewGroup was writable
                currentServerGroup.Name = newDisplayName;
            }
            else if (currentServerGroup.Name != name)
            {
                currentServerGroup.Name = name;

                // Update custom property to match changed name
                newXmlDocument[GroupNodeName].Attributes[DisplayNameAttributeName].Value = name;
            }

            // Only a missing or empty id is filled in here. A client-supplied smartClientId is
            // kept.
            EnsureSmartClientIdIsSet(newXmlDocument, false);

            customProperty.Value = newXmlDocument.OuterXml;
            // The submitted property replaces the whole set on the group. Any other stored custom
            // properties are dropped from the object that gets updated.
            currentServerGroup.CustomProperties = new[] { customProperty };
        }

        /// <summary>
        /// The custom property XML schema requires a SmartClient ID element. Some older clients do not always set it.
        /// In addition to that, two clients cannot typically set it to the same value if they both set it initially.
        /// This is a workaround to patch the custom property XML if it does not include the SmartClient ID, or enforce it if requested.
        /// </summary>
        /// <param name="customPropertyXml"></param>
        /// <param name="enforce">Set to true to enforce a new value even if one exists</param>
        private static void EnsureSmartClientIdIsSet(XmlDocument customPropertyXml, bool enforce)
        {
            // This assumes the "group" root exists. Both callers have already read its
            // displayname, so it does.
            XmlAttribute smartClientAttribute = customPropertyXml[GroupNodeName].Attributes["smartClientId"];

            if (smartClientAttribute == null)
            {
                smartClientAttribute = customPropertyXml.CreateAttribute("smartClientId");
                customPropertyXml[GroupNodeName].Attributes.Append(smartClientAttribute);
                // A new id is a random GUID in the default "D" format.
                smartClientAttribute.Value = Guid.NewGuid().ToString();
            }
            else if (enforce || string.IsNullOrEmpty(smartClientAttribute.Value))
            {
                smartClientAttribute.Value = Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// Validate an item
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="item">View group sent from the Management Application</param>
        /// <param name="path">Path for current item.</param>
        /// <param name="parentPath">Path for parent of item.</param>
        /// <returns></returns>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            requestContext.NullCheck(nameof(requestContext));
            item.NullCheck(nameof(item));
            path.NullCheck(nameof(path));
            parentPath.NullCheck(nameof(parentPath));

            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (!path.IsFolder)
            {
                // Same validation as SetItem, but the extracted values are discarded and nothing
                // is written.
                ValidateResult validateResult = ValidateItemInternal(requestContext, item, path, out _, out _, out _);

                return validateResult;
            }
            // Folders cannot be validated, same as in SetItem.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shared validate logic for SetItem and ValidateItem.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="item">View group sent from the Management Application</param>
        /// <param name="path">Path for current item.</param>
        /// <param name="name">Extracted name property</param>
        /// <param name="description">Extracted Description property</param>
        /// <param name="customProperty">Extracted CustomProperty</param>
        /// <returns></returns>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, out string name, out string description, out CustomProperty customProperty)
        {
            // The out values stay null when Properties is null or a key is missing. SetItem then
            // passes a null name to the update.
            name = null;
            description = null;
            customProperty = null;
            ValidateResult returnResult;

            try
            {
                if (!path.IsFolder)
                {
                    if (item.Properties != null)
                    {
                        item.Properties.TryGetPropertyValue("Name", out name);
                        item.Properties.TryGetPropertyValue("Description", out description);
                        // An empty ViewGroupDataXml counts as not supplied. customProperty stays
                        // null, and SetItem then takes the name from the Name property.
                        if (item.Properties.TryGetPropertyValue(ViewGroupDataXmlKey, out string viewGroupData) && !string.IsNullOrEmpty(viewGroupData))
                        {
                            XmlDocument xmlDocument = new XmlDocument();

                            try
                            {
                                // The XML is parsed only to reject malformed input. The original
                                // string, not a re-serialized one, is stored.
                                xmlDocument.LoadXml(viewGroupData);

                                customProperty = new CustomProperty
                                {
                                    ObjectId = path.Id,
                                    Name = VMOConstants.CustomPropertyXmlDefinition,
                                    Value = viewGroupData
                                };
                            }
                            catch (XmlException ex)
                            {
                                // This is rethrown as ArgumentException with the property key as
                                // the parameter name, so the catch below can turn it into a
                                // validation result on that property.
                                throw new ArgumentException(ex.Message, ViewGroupDataXmlKey, ex);
                            }
                        }
                    }

                    try
                    {
                        ServerGroup viewGroup = ServerGroup.QueryServerGroupById(requestContext, path.Id);
                        // An id that belongs to a group of another structure type is reported as
                        // not found, so other group types cannot be edited through this path.
                        if (viewGroup.StructureType != ServerGroup.EnumStructureType.ViewGroup)
                        {
                            throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                        }

                        // verify that new name does not create a duplicate name on this level.
                        string nameToCheck = name;
                        // The duplicate check covers only direct siblings under the same parent,
                        // and names are compared with ordinal, case-sensitive equality.
                        ServerGroup sameNameGroup = ServerGroup.QueryServerGroupsByParentGroupId(requestContext, ServerGroup.EnumStructureType.ViewGroup, viewGroup.ParentId)
                            .FirstOrDefault(s => s.Name == nameToCheck);
                        // The ids are compared as Guids, so a match on the item itself, even with
                        // different casing or formatting, is not counted as a duplicate.
                        if (sameNameGroup != null && new Guid(sameNameGroup.Id).CompareTo(new Guid(path.Id)) != 0)
                        {
                            throw new PropertyInvalidException("Group name already exists", "Name");
                        }
                    }
                    catch (ServerGroupNotFoundException)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }

                    returnResult = new ValidateResult
                    {
                        ValidatedOk = true,
                        ResultItem = item
                    };
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
            catch (ArgumentException ex)
            {
                // ArgumentException subtypes, including those raised above, become a failed
                // ValidateResult when the helper can map them. Otherwise they are rethrown
                // unchanged.
                returnResult = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (returnResult != null)
                {
                    return returnResult;
                }

                throw;
            }

            return returnResult;
        }

        #endregion

        #region GetChildItems, GetItem

        /// <summary>
        /// Get the list of sub items from the standard ViewGroup item type.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="path">A path can either be a folder or an item and that effects what is returned.
        /// If a folder is is requested, all children of that folder is returned.
        /// In case it is an item, we need to respond with all child sub folders below the item.
        /// </param>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            requestContext.NullCheck(nameof(requestContext));
            path.NullCheck(nameof(path));

            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                ServerGroup[] viewGroups = null;

                // A folder directly under System lists the top-level groups, which live under the
                // special root group.
                if (string.Equals(path.ParentItemType, KnownEntityTypes.System, StringComparison.Ordinal))
                {
                    viewGroups = ServerGroup.QueryServerGroupsByParentGroupId(requestContext, ServerGroup.EnumStructureType.ViewGroup, ServerGroup.SpecialGroupId);
                }
                else
                {
                    try
                    {
                        // Otherwise the folder's Id is the parent view group whose direct
                        // subgroups are listed.
                        viewGroups = ServerGroup.QueryServerGroupsByParentGroupId(requestContext, ServerGroup.EnumStructureType.ViewGroup, path.Id);
                    }
                    catch (ServerGroupNotFoundException)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }
                }

                List<ConfigurationItem> viewGroupList = new List<ConfigurationItem>();
                foreach (var vg in viewGroups)
                {
                    // The private view group root is replaced by the private view group of the current user
                    if (vg.Id != ServerGroup.PrivateViewGroupId)
                    {
                        viewGroupList.Add(ConvertToConfigurationItem(path, vg));
                    }
                    else
                    {
                        ServerGroup privateVG = ServerGroup.QueryPrivateViewGroup(requestContext, requestContext.AuthenticatedUserSid);
                        if (privateVG != null)
                        {
                            viewGroupList.Add(ConvertToConfigurationItem(path, privateVG));
                        }
                    }
                }
                return viewGroupList.ToArray();
            }

            ServerGroup serverGroup = null;

            try
            {
                serverGroup = ServerGroup.QueryServerGroupById(requestContext, path.Id);
            }
            catch (ServerGroupNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            // A group that is not a folder exposes child folders. Top-level and private groups
            // offer only the subgroup folder, while nested groups also offer the views folder.
            ConfigurationItem viewGroupFolder = GroupConfigurationItemFactory.CreateFolderItem(KnownEntityTypes.ViewGroupFolder, path);
            ConfigurationItem viewFolder = GroupConfigurationItemFactory.CreateFolderItem(KnownEntityTypes.ViewFolder, path);
            if (ServerGroup.IsPrivateViewGroupRoot(serverGroup.ParentId) || ServerGroup.IsSpecialType(serverGroup.ParentId, ServerGroup.SpecialGroupId))
            {
                return new ConfigurationItem[] { viewGroupFolder };
            }

            return new ConfigurationItem[]
            {
                viewGroupFolder,
                viewFolder
            };
        }


        /// <summary>
        /// Get a specific item from the standard ViewGroup item type.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="path">A path can either be a folder or an item and that effects what is returned.
        /// If a folder is is requested, all children of that folder is returned.
        /// In case it is an item, we need to respond with all including child objects (groups and devices)</param>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            requestContext.NullCheck(nameof(requestContext));
            path.NullCheck(nameof(path));

            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                if (string.Equals(path.ParentItemType, KnownEntityTypes.System, StringComparison.Ordinal))
                {
                    // A top-level folder needs no database lookup and is answered with a system
                    // path.
                    return GroupConfigurationItemFactory.CreateFolderItem(path.ItemType, ConfigurationItemPath.CreateSystemPath());
                }

                string id = path.Id;

                try
                {
                    // This confirms that the parent exists and is a view group before a folder
                    // path under it is returned.
                    if (ServerGroup.QueryServerGroupById(requestContext, id).StructureType != ServerGroup.EnumStructureType.ViewGroup)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }
                }
                catch (ServerGroupNotFoundException)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                var itempath = ConfigurationItemPath.CreateItemPath(path.ParentItemType, id);
                return GroupConfigurationItemFactory.CreateFolderItem(path.ItemType, itempath);
            }

            string assedId = path.Id;
            ServerGroup viewGroup = null;

            try
            {
                viewGroup = ServerGroup.QueryServerGroupById(requestContext, assedId);
                CustomProperty[] customProperties = CustomProperty.GetCustomProperties(requestContext, assedId);
                viewGroup.CustomProperties = customProperties;
            }
            catch (ServerGroupNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            string parentId = viewGroup.ParentId;
            ConfigurationItemPath parentPath = null;
            string parentPathItemType = KnownEntityTypes.ViewGroupFolder;

            // Top-level and private groups get the System ViewGroupFolder as their parent path,
            // the same as the listing in GetChildItems gives them.
            if (string.IsNullOrEmpty(parentId) || ServerGroup.IsSpecialType(parentId, ServerGroup.SpecialGroupId) || ServerGroup.IsPrivateViewGroupRoot(viewGroup.ParentId))
            {
                parentPath = ConfigurationItemPath.CreateSystemFolderPath(parentPathItemType);
            }
            else
            {
                parentPath = ConfigurationItemPath.CreateFolderPath(KnownEntityTypes.ViewGroup, parentId, parentPathItemType);
            }

            return ConvertToConfigurationItem(parentPath, viewGroup);
        }

        #endregion

        #region InvokeMethod

        /// <summary>
        /// InvokeMethod is Used for Add/Remove
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="item">ViewGroupGroup object sent from the Management Application</param>
        /// <param name="path">Path for current  item.</param>
        /// <param name="parentPath">Path for parent of item.</param>
        /// <param name="methodId">Id of the method triggering the invocation</param>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            item.NullCheck(nameof(item));
            methodId.NullCheck(nameof(methodId));

            switch (methodId)
            {
                case MethodIdInvokeInfoCreator.AddViewGroupMethod:
                {
                    // The first call, with a non-InvokeInfo item, returns the input form. The
                    // second call, with the filled-in InvokeInfo, performs the action.
                    if (!string.Equals(item.ItemType, KnownEntityTypes.InvokeInfo, StringComparison.Ordinal))
                    {
                        return CreateAddViewGroup(item, methodId);
                    }

                    return AddViewGroup(requestContext, item, path);
                }
                case MethodIdInvokeInfoCreator.RemoveViewGroupMethod:
                {
                    if (!string.Equals(item.ItemType, KnownEntityTypes.InvokeInfo, StringComparison.Ordinal))
                    {
                        // Depth = 1 should include members.
                        var members = GetChildItems(requestContext, path);
                        return CreateRemoveViewGroup(item, members, methodId);
                    }

                    return RemoveViewGroup(requestContext, item, path);
                }
                case MethodIdInvokeInfoCreator.ChangePermissionsMethod:
                    // Only top-level view groups have permission settings
                    if (ServerGroup.IsPrivateViewGroupRoot(parentPath.Id) || !String.IsNullOrEmpty(parentPath.Id))
                    {
                        throw new NotSupportedException();
                    }

                    return InvokeSecurityMethod(requestContext, item, path, methodId);
                default:
                    // An unknown method id is rejected as an ArgumentException naming methodId.
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", methodId, item.ItemType), nameof(methodId));
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Validate the item path
        /// </summary>
        /// <param name="path"></param>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            // A folder path under System needs no Id. Any other folder must have a GUID parent id,
            // and a ViewGroupFolder may hang only under a ViewGroup.
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, KnownEntityTypes.System, StringComparison.Ordinal))
                {
                    if (!path.Id.IsGuid())
                    {
                        throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                    }

                    if (string.Equals(path.ItemType, KnownEntityTypes.ViewGroupFolder, StringComparison.Ordinal) &&
                        !string.Equals(path.ParentItemType, KnownEntityTypes.ViewGroup, StringComparison.Ordinal))
                    {
                        throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                    }
                }
            }
            else
            {
                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
                }
            }
        }

        /// <summary>
        /// AddViewGroup invoke method.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="configurationItem"></param>
        /// <param name="parentPath"></param>
        /// <returns></returns>
        private static ConfigurationItem AddViewGroup(IGeminiRequestContext requestContext, ConfigurationItem configurationItem, ConfigurationItemPath parentPath)
        {
            // A new group may be created only at the top level or inside a view group. Here the
            // path is the target folder, not an item.
            if (!string.Equals(parentPath.ParentItemType, KnownEntityTypes.System, StringComparison.Ordinal)
                && !string.Equals(parentPath.ParentItemType, KnownEntityTypes.ViewGroup, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent folder path: " + parentPath.Text);
            }

            string parentId = null;

            if (!string.Equals(parentPath.ParentItemType, KnownEntityTypes.System, StringComparison.Ordinal))
            {
                // Parent ids are upper-cased, matching the case of the special root id used for
                // top-level groups.
                parentId = parentPath.Id.ToUpperInvariant();
            }
            else
            {
                parentId = ServerGroup.SpecialGroupId;
            }

            configurationItem.Properties.TryGetPropertyValue("Name", out string name);
            string id;
            // A client may supply the Id, for example the one offered in the add form. Otherwise a
            // new GUID is generated. The Id is not checked to be a GUID.
            if (!configurationItem.Properties.TryGetPropertyValue("Id", out id))
            {
                id = Guid.NewGuid().ToString();
            }
            CustomProperty[] customProperties = null;
            configurationItem.Properties.TryGetPropertyValue("Description", out string description);

            if (configurationItem.Properties.TryGetPropertyValue(ViewGroupDataXmlKey, out string viewGroupData) && !string.IsNullOrEmpty(viewGroupData))
            {
                XmlDocument xmlDocument = new XmlDocument();

                try
                {
                    xmlDocument.LoadXml(viewGroupData);

                    customProperties = new CustomProperty[]
                    {
                        new CustomProperty
                        {
                            // The ObjectId is set to the parent id, not the new group id.
                            ObjectId = parentId,
                            Name = VMOConstants.CustomPropertyXmlDefinition,
                            Value = viewGroupData
                        }
                    };
                }
                catch (XmlException ex)
                {
                    throw new ArgumentException(ex.Message, ViewGroupDataXmlKey, ex);
                }
            }

            // verify that new name does not create a duplicate name on this level.
            string nameToCheck = name;
            // Unlike in validation, any sibling with the same name is a conflict, since the new
            // group has no id to exclude.
            ServerGroup sameNameGroup = ServerGroup.QueryServerGroupsByParentGroupId(requestContext, ServerGroup.EnumStructureType.ViewGroup, parentId)
                .FirstOrDefault(s => s.Name == nameToCheck);
            if (sameNameGroup != null)
            {
                throw new PropertyInvalidException("Group name already exists", "Name");
            }
            
            var viewGroup = new ServerGroup
            {
                Id = id,
                ParentId = parentId,
                Name = name,
                Description = description,
                StructureType = ServerGroup.EnumStructureType.ViewGroup
            };

            // Add CustomProperties if supplied otherwise build new one
            if (customProperties != null)
            {
                viewGroup.CustomProperties = customProperties;
            }
            else
            {
                // Without submitted XML, a minimal default XML is generated. This keeps the
                // groups's XML present and its displayname equal to the group name.
                viewGroup.CustomProperties = new[]
                {
                    new CustomProperty
                    {
                        Name = "CustomPropertyXmlDefinition",
                        Value = BuildCustomProperty(viewGroup)
                    }
                };
            }

            try
            {
                viewGroup = ServerGroup.CreateServerGroup(requestContext, viewGroup);
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (ServerGroupNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(parentPath.Text);
            }
            catch (ServerGroupMaxDepthExceededException)
            {
                // The depth error carries no parameter name, so it is not tied to any property.
                throw new ArgumentException("Too many levels created");
            }
            catch (ServerGroupCreationException)
            {
                // A creation failure is reported as a clash on the Id property, which covers a
                // client-supplied Id that is already taken.
                throw new PropertyInvalidException("Group ID already exists", "Id");
            }
            catch (UnauthorizedAccessException)
            {
                throw;
            }

            var newItem = ConvertToConfigurationItem(parentPath, viewGroup);

            return MethodTypesHelper.CreateInvokeResult(configurationItem, newItem.Path, "Result", "Success", true, System.Array.Empty<Property>());
        }

        /// <summary>
        /// RemoveViewGroup invoke method
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="configurationItem"></param>
        /// <param name="parentPath"></param>        
        /// <returns></returns>
        private static ConfigurationItem RemoveViewGroup(IGeminiRequestContext requestContext, ConfigurationItem configurationItem, ConfigurationItemPath parentPath)
        {
            // Removal is invoked on a folder path, either top level or inside a view group with a
            // GUID id.
            if (string.Equals(parentPath.ParentItemType, KnownEntityTypes.ViewGroup, StringComparison.Ordinal))
            {
                if (!parentPath.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid parent folder path: " + parentPath.Text);
                }
            }
            else if (!string.Equals(parentPath.ParentItemType, KnownEntityTypes.System, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent folder path: " + parentPath.Text);
            }

            if (!configurationItem.Properties.TryGetPropertyValue("ItemSelection",
                out string itemSelection))
            {
                throw new PropertyInvalidException("No selection.", "ItemSelection");
            }

            if (itemSelection == null)
            {
                throw ExceptionFactory.CreateArgumentNullException("ItemSelection");
            }

            // RemoveMembers is optional and defaults to false. If present, it must parse as a
            // boolean.
            bool removeMembers = false;
            if (configurationItem.Properties.TryGetPropertyValue("RemoveMembers",
                out string removeMembersValue) &&
                !bool.TryParse(removeMembersValue, out removeMembers))
            {
                throw new PropertyInvalidException("Invalid value, expected True/False", "RemoveMembers");
            }

            ConfigurationItemPath itemSelectionPath;
            try
            {
                itemSelectionPath = ConfigurationItemPath.CreatePath(itemSelection);
            }
            catch (ArgumentException ex)
            {
                throw new PropertyInvalidException("Invalid path. " + itemSelection, "ItemSelection", ex);
            }

            // The selection must be an item path to a ViewGroup with a GUID id. Folders and other
            // item types are rejected before any lookup.
            if (itemSelectionPath.IsFolder || !string.Equals(KnownEntityTypes.ViewGroup, itemSelectionPath.ItemType, StringComparison.Ordinal) || !itemSelectionPath.Id.IsGuid())
            {
                throw new PropertyInvalidException("Invalid path. " + itemSelection, "ItemSelection");
            }

            try
            {
                ServerGroup sg = ServerGroup.QueryServerGroupById(requestContext, itemSelectionPath.Id);

                // As I don't have visibility of any eventual child groups and devices it might no be smart to delete
                // a private view group on behalf of someone else. This may change later.
                if (ServerGroup.IsPrivateViewGroupRoot(sg.ParentId))
                {
                    throw new PropertyInvalidException("Cannot remove private view group");
                }
            }
            catch (ServerGroupNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(itemSelectionPath.Text);
            }

            string idToRemove = itemSelectionPath.Id;

            try
            {
                // Delete members and sub groups too if the property is activated.
                if (removeMembers)
                {
                    DeleteMembersAndGroups(requestContext, idToRemove);
                }
                else
                {
                    // Without RemoveMembers only the group itself is deleted. Whether that
                    // succeeds when the group still has content is left to DeleteServerGroup.
                    ServerGroup.DeleteServerGroup(requestContext, idToRemove);
                }
            }
            catch (ServerGroupNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(itemSelectionPath.Text);
            }
            catch (UnauthorizedAccessException)
            {
                throw;
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(configurationItem);
        }

        /// <summary>
        /// Delete all members of the Server Group
        /// </summary>
        /// <remarks>
        /// This method fails if child objects are not deleted, for instance if direct sub groups still has sub groups or views.
        /// Note that always remove both members and sub groups when calling this method
        /// </remarks>
        private static void DeleteMembersAndGroups(IGeminiRequestContext requestContext, string groupId)
        {
            // Delete sub groups recursively first
            ServerGroup[] viewGroups = ServerGroup.QueryServerGroupsByParentGroupId(requestContext, ServerGroup.EnumStructureType.ViewGroup, groupId);
            foreach (var vg in viewGroups)
            {
                DeleteMembersAndGroups(requestContext, vg.Id);
            }

            // Fetch views in view group, with no security (will return empty resultset if none found)
            View[] views = View.QueryViewHeriarchyByServerGroupIdNoSecurity(requestContext, groupId);

            // Iterate and delete all of them
            foreach (var v in views)
            {
                View.DeleteView(requestContext, v.Id);
            }

            // Finally delete group itself
            ServerGroup.DeleteServerGroup(requestContext, groupId);
        }

        /// <summary>
        /// Convert ServerGroup to ConfigurationItem
        /// </summary>
        /// <param name="parentPath"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        internal static ConfigurationItem ConvertToConfigurationItem(ConfigurationItemPath parentPath, ServerGroup group)
        {
            // Hack to make display name on Private view groups "Private", which is reserved
            // and thus not allowed as a candidate server group name
            string groupDisplayName = ServerGroup.IsPrivateViewGroupRoot(group.ParentId) ? ConfigurationApiResources.ViewGroupPrivate : group.Name;

            var retItem = new ConfigurationItem
            {
                ItemType = KnownEntityTypes.ViewGroup,
                UIHint = UIHints.DirectionHorizontal,
                ItemCategory = ItemCategories.Item,
                DisplayName = groupDisplayName,
                ParentPath = parentPath.Text
            };

            ConfigurationItemPath retItemPath = ConfigurationItemPath.CreateItemPath(retItem.ItemType, group.Id);
            retItem.Path = retItemPath.Text;

            List<Property> viewGroupProperties = new List<Property>();

            viewGroupProperties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(group.Id));
            viewGroupProperties.Add(GeneralPropertyDefinitions.GetNameProperty(group.Name));
            viewGroupProperties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(group.Description));
            viewGroupProperties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(group.LastModified));
            viewGroupProperties.Add(GetViewGroupDataXmml(group.CustomProperties?.FirstOrDefault()));


            retItem.MethodIds = new string[] { };

            // Security methods are only offered on top-level view groups that are not private.
            if (!ServerGroup.IsPrivateViewGroupRoot(group.ParentId) &&
                ServerGroup.IsSpecialType(group.ParentId, ServerGroup.SpecialGroupId))
            {
                retItem.MethodIds = SecurityConfigurationApiBase.AddSecurityMethods(retItem.MethodIds);
            }

            // This defines that we implements the ViewGroupFolder
            ConfigurationItem folderViewGroup = GroupConfigurationItemFactory.CreateFolderItem(KnownEntityTypes.ViewGroupFolder, retItemPath);
            {
                // This defines that we implements the ViewFolder
                ConfigurationItem folderView = GroupConfigurationItemFactory.CreateFolderItem(KnownEntityTypes.ViewFolder, retItemPath);

                // Top-level and private groups get only a subgroup folder. Only nested groups also
                // expose a views folder, matching GetChildItems.
                if (ServerGroup.IsPrivateViewGroupRoot(group.ParentId) ||
                    ServerGroup.IsSpecialType(group.ParentId, ServerGroup.SpecialGroupId))
                {
                    retItem.Children = new ConfigurationItem[] { folderViewGroup };
                }
                else
                {
                    retItem.Children = new ConfigurationItem[] { folderViewGroup, folderView };
                }
            }

            // Children are filled in directly, so callers need no second request for the folders.
            retItem.ChildrenFilled = true;

            retItem.Properties = viewGroupProperties.ToArray();

            return retItem;
        }

        /// <summary>
        /// Create result used when an Invoke RemoveViewGroup MethodInfo is requested.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="members">Children of View Group</param>
        /// <param name="methodId"> </param>
        /// <returns></returns>
        private static ConfigurationItem CreateRemoveViewGroup(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            ConfigurationItem retValue = new ConfigurationItem
            {
                ItemType = KnownEntityTypes.InvokeInfo,
                UIHint = UIHints.DirectionVertical,
                DisplayName = ConfigurationApiResources.WizardRemoveViewGroup,
                ParentPath = item.ParentPath,
                Path = item.Path
            };

            List<Property> retProperties = new List<Property>();
            retProperties.Add(DeviceGroupPropertyDefinition.RemoveMembersProperty(false));

            retValue.MethodIds = new string[] { methodId };

            // Members are filtered on the literal display name "Private". This relies on the
            // resource text being exactly that string.
            var membersWithout = members.Where((ConfigurationItem m) => m.DisplayName != "Private");

            retProperties.Add(GetMembersAsEnumsProperty(membersWithout.ToArray()));

            retValue.Properties = retProperties.ToArray();
            return retValue;
        }

        /// <summary>
        /// Create result used when an Invoke AddViewGroup MethodInfo is requested.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="methodId"> </param>
        /// <returns></returns>
        private static ConfigurationItem CreateAddViewGroup(ConfigurationItem item, string methodId)
        {
            ConfigurationItem result = new ConfigurationItem
            {
                ItemType = KnownEntityTypes.InvokeInfo,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddViewGroup,
                ParentPath = item.ParentPath,
                Path = item.Path
            };

            List<Property> properties = new List<Property>();

            result.MethodIds = new string[] { methodId };

            // Id is available. In the future, the client might have the intelligence to provide it. We need it
            // to support the loading of new server groups created from another smartclient to this server.
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(Guid.NewGuid(), true, true));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty("New View Group"));
            properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(""));
            properties.Add(GetViewGroupDataXmml(null));

            result.Properties = properties.ToArray();

            return result;
        }


        /// <summary>
        /// Get ViewGroupDataXml Property
        /// </summary>
        /// <param name="customProperty"></param>
        private static Property GetViewGroupDataXmml(CustomProperty customProperty)
        {
            // A missing custom property yields an empty string, which AddViewGroup and validation
            // both treat as no XML.
            string customPropertyXml = customProperty == null ? "" : customProperty.Value;
            return new Property(ViewGroupDataXmlKey, customPropertyXml)
            {
                ValueType = ValueTypes.StringType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyViewGroupDataXml,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 1
            };
        }

        /// <summary>
        /// Get an Enum-type property. Values are derived from the ConfigurationItem array passed in
        /// </summary>
        private static Property GetMembersAsEnumsProperty(ConfigurationItem[] members)
        {
            Property retProperty = new Property("ItemSelection", string.Empty)
            {
                ValueType = ValueTypes.EnumType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertySelectMemberToRemove,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 1,
            };

            List<ValueTypeInfo> valueTypes = new List<ValueTypeInfo>();

            foreach (ConfigurationItem cur in members)
            {
                ValueTypeInfo valueTypeInfo = new ValueTypeInfo
                {
                    Name = cur.DisplayName,
                    TranslationId = "",
                    Value = cur.Path
                };
                valueTypes.Add(valueTypeInfo);
            }

            retProperty.ValueTypeInfos = valueTypes.ToArray();

            return retProperty;
        }

        private static string BuildCustomProperty(ServerGroup viewGroup)
        {
            StringBuilder builder = new StringBuilder();

            using (var writer = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement(GroupNodeName);
                // The id is written in lower case, while the group name goes into displayname so
                // the two stay aligned from creation.
                writer.WriteAttributeString("id", viewGroup.Id.ToLower());
                writer.WriteAttributeString(DisplayNameAttributeName, viewGroup.Name);
                writer.WriteAttributeString("shortcut", "");
                // Every generated XML gets a new smartClientId, in the same form that
                // EnsureSmartClientIdIsSet uses.
                writer.WriteAttributeString("smartClientId", Guid.NewGuid().ToString());

                writer.WriteStartElement("properties");
                writer.WriteEndElement();

                writer.WriteEndElement();
                // The writer is flushed before reading the builder. Otherwise the closing tags
                // might not be in the string yet, because the return comes before the writer is
                // disposed.
                writer.Flush();

                return builder.ToString();
            }
        }

        #endregion

    }
}
