/*
 * Serves the configuration API view of access control groups: a tree of server groups under a root
 * group that is never listed, where each group item exposes a sub-group folder and a member
 * folder. Reads go through GetItem and GetChildItems, which check the path shape, confirm the
 * group exists with the access control structure type, and report groups a non-administrator may
 * not read as not found. Edits go through ValidateItem then SetItem, and add/remove actions go
 * through InvokeMethod, which first returns a wizard item and applies the change when called again
 * with the filled-in item. Filtered hierarchy queries call PrepareCache to load the shared
 * _accessControlGroupCache and then walk it recursively, so the fill methods depend on that
 * preparation. A separate none group receives the members of deleted groups and cannot be removed
 * or given sub-groups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Principal;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Access;
using VideoOS.Management.Server.ConfigurationApi.AccessControl;
using VideoOS.Management.Server.ConfigurationApi.Version8_8;
using VideoOS.Management.Server.Properties;
using VideoOS.Management.Server.Security;

namespace VideoOS.Management.Server.ConfigurationApi
{
    using AccessControlConstants = VideoOS.Management.Server.ConfigurationApi.AccessControl.Constants;
    using ItemUIHints = VideoOS.ConfigurationAPI.UIHints;
    using MethodIds = VideoOS.Management.Server.ConfigurationApi.AccessControl.ItemTypesConstants;

    /// <summary>
    /// One provider serves both the group items and the folders that hold them, so most public
    /// methods branch on path.IsFolder first.
    /// </summary>
    [EntityName("ConfigAPIAccessControlGroup")]
    [EntityName("ConfigAPIAccessControlGroupFolder")]
    internal class AccessControlGroupConfigurationApi : SecurityConfigurationApi, IConfigurationApiSupport
    {
        #region IConfigurationApiSupport implementation (used by ConfigurationApiProvider)

        /// <summary>
        /// Id of the group that parents every top-level group; system-level folder paths are mapped
        /// onto it, it is skipped in listings and GetItem rejects it as an invalid path.
        /// </summary>
        private const string AcRootGroupId = "6ACA51C5-A716-48A1-A2DC-AEEADA59C771";
        /// <summary>
        /// Id of the special none group: non-administrators get not-found for it, it cannot be
        /// selected for removal, it shows only a member folder, and DeleteMembersAndGroups moves
        /// members of deleted groups into it.
        /// </summary>
        private const string AcNoneGroupId = "9EA76B67-E0FF-4A8F-A904-F4DB1DB6A9CF";

        /// <summary>
        /// Instance state shared by PrepareCache and the recursive fill methods; it is loaded per
        /// query, so it must be prepared before FillFolderChildrenRecursive or
        /// FillChildrenToGroupItem read from it.
        /// </summary>
        private AccessControlGroupCache _accessControlGroupCache = new AccessControlGroupCache();

        /// <summary>
        /// MS Server access control group and -unit configuration support.
        /// </summary>
        public AccessControlGroupConfigurationApi()
        {
        }

        /// <summary>
        /// Changes an item. Called from Configuration Client.
        /// </summary>
        /// <remarks>Call <see cref="ValidateItem">ValidateItem</see> prior to this call.</remarks>
        /// <exception cref="System.ArgumentNullException"><c>null</c> is not valid for requestContext</exception>
        /// <exception cref="System.ArgumentNullException"><c>null</c> is not valid for item</exception>
        /// <exception cref="System.ArgumentNullException"><c>null</c> is not valid for path</exception>
        /// <exception cref="System.ArgumentNullException"><c>null</c> is not valid for parentPath</exception>
        /// <exception cref="PathInvalidException">Path is invalid</exception>
        /// <exception cref="ConfigurationFaultException.PathNotFoundException">Path was not found</exception>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            if (parentPath == null)
            {
                throw new ArgumentNullException("parentPath");
            }

            // Both paths are checked for shape only; existence and type of the group are checked
            // later against the store.
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            GroupMemberUtility.HasManagementPermission(requestContext, path.Id);

            // Only group items can be edited; folder paths fall through to NotSupportedException.
            if (!path.IsFolder)
            {
                string name;
                string description;

                // Validation is repeated here rather than trusted from an earlier ValidateItem
                // call, and it also extracts the Name and Description values used for the update.
                ValidateResult validateResult = ValidateItemInternal(requestContext, item, path, out name, out description);
                if (!validateResult.ValidatedOk)
                {
                    return validateResult;
                }

                try
                {
                    // The group is read again and its structure type checked so a path holding the
                    // id of a non-access-control group is reported as not found instead of being
                    // edited.
                    ServerGroup serverGroup = ServerGroup.QueryServerGroupById(requestContext, path.Id);
                    if (serverGroup == null || serverGroup.StructureType != ServerGroup.EnumStructureType.AccessControlGroup)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }

                    // The store is only written when the name or description actually differs, so
                    // resubmitting an unchanged item performs no update.
                    if (serverGroup.Name != name || serverGroup.Description != description)
                    {
                        serverGroup.Name = name;
                        serverGroup.Description = description;
                        ServerGroup.UpdateServerGroup(requestContext, serverGroup);
                    }

                    // A null ResultItem is returned on success, unlike ValidateItemInternal, which
                    // returns the submitted item.
                    ConfigurationItem returnItem = null;
                    return new ValidateResult { ValidatedOk = true, ResultItem = returnItem };
                }
                catch (ServerGroupNotFoundException e)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }
                catch (Exception e)
                {
                    // Any failure other than a missing group is turned into a name-already-exists
                    // validation result instead of being thrown to the caller.
                    return ErrorHelper.ErrorResultNameAlreadyExists();
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Validates an item that is being changed. Called from Configuration Client.
        /// </summary>
        /// <exception cref="System.ArgumentNullException"><c>null</c> is not valid for requestContext</exception>
        /// <exception cref="System.ArgumentNullException"><c>null</c> is not valid for item</exception>
        /// <exception cref="System.ArgumentNullException"><c>null</c> is not valid for path</exception>
        /// <exception cref="System.ArgumentNullException"><c>null</c> is not valid for parentPath</exception>
        /// <exception cref="ConfigurationFaultException.PathNotFoundException">Path was not found</exception>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            if (parentPath == null)
            {
                throw new ArgumentNullException("parentPath");
            }

            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            GroupMemberUtility.HasManagementPermission(requestContext, path.Id);

            // Same checks as SetItem, but nothing is written; name and description are discarded.
            if (!path.IsFolder)
            {
                string name;
                string description;
                return ValidateItemInternal(requestContext, item, path, out name, out description);
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Shared validation for ValidateItem and SetItem: reads Name and Description from the
        /// item, confirms the path is an access control group, runs the store-side validation and
        /// then the read-permission check. Argument exceptions raised along the way are turned into
        /// a failed ValidateResult when ErrorHelper can map them to a property; otherwise they are
        /// rethrown.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext,
            ConfigurationItem item, ConfigurationItemPath path, out string name, out string description)
        {
            name = null;
            description = null;
            try
            {
                if (!path.IsFolder)
                {
                    // With no property array both values stay null, and the store-side validation
                    // decides whether that is acceptable.
                    if (item.Properties != null)
                    {
                        item.Properties.TryGetPropertyValue("Name", out name);
                        item.Properties.TryGetPropertyValue("Description", out description);
                    }

                    // Check the parameters
                    try
                    {
                        var groupAtPath = ServerGroup.QueryServerGroupById(requestContext, path.Id);
                        // A group of another structure type at this id is reported as not found,
                        // the same as a missing group.
                        if (groupAtPath.StructureType != ServerGroup.EnumStructureType.AccessControlGroup)
                        {
                            throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                        }
                    }
                    catch (ServerGroupNotFoundException exception)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }

                    // Without read permission on the object we must give a not-found exception to prevent leakage
                    ServerGroup.UpdateServerGroupValidation(requestContext, path.Id, name, description);
                    // A caller without permission gets the same not-found error as for a missing
                    // group, so the response does not reveal the group exists.
                    if (!GroupMemberUtility.HasPermission(requestContext, path.Id))
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }

                    return new ValidateResult { ValidatedOk = true, ResultItem = item };
                }

                throw new NotSupportedException();
            }
            catch (ArgumentNullException e)
            {
                // ArgumentNullException derives from ArgumentException, so this clause must stay
                // before the next one to be reached.
                ValidateResult validateResult = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (validateResult != null)
                {
                    return validateResult;
                }

                throw;
            }
            catch (ArgumentException e)
            {
                ValidateResult validateResult = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (validateResult != null)
                {
                    return validateResult;
                }

                throw;
            }
        }

        /// <summary>
        /// Allows to traverse "Access Control Group" &lt;--&gt; "System" in hierarchy
        /// </summary>
        public override bool SupportGetChildItemsWithItemTypes => true;

        /// <summary>
        /// Permissions for this item type are set only per role.
        /// </summary>
        public override bool SetSecurityOnRoleOnly()
        {
            return true;
        }

        /// <summary>
        /// Removes the ADMIN_SECURITY action from the actions offered for access control group
        /// items; a new dictionary is built on each read.
        /// </summary>
        protected override Dictionary<string, List<string>> ItemTypeActionsToExclude =>
            new Dictionary<string, List<string>>
            {
                { ItemTypes.AccessControlGroup, new List<string> { "ADMIN_SECURITY" } }
            };

        /// <summary>
        /// Builds the item form of a group below parentPath; its own path is derived only from the
        /// item type and group id, so the same group gets the same path whatever parent is passed.
        /// </summary>
        internal static ConfigurationItem ConvertToConfigurationItem(ConfigurationItemPath parentPath, ServerGroup serverGroup)
        {
            ConfigurationItem returnItem = new ConfigurationItem();
            returnItem.ItemType = ItemTypes.AccessControlGroup;
            returnItem.UIHint = ItemUIHints.DirectionHorizontal;
            returnItem.ItemCategory = ItemCategories.Item;
            returnItem.DisplayName = serverGroup.Name;
            returnItem.ParentPath = parentPath.Text;
            returnItem.Path = ConfigurationItemPath.CreateItemPath(returnItem.ItemType, serverGroup.Id).Text;
            // Changing security permissions is the only method offered on a group item; adding and
            // removing groups and members are offered on the folders.
            returnItem.MethodIds = new string[] { MethodIds.ChangeSecurityPermissions };
            List<Property> returnProperties = new List<Property>();
            returnProperties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(serverGroup.Id));
            returnProperties.Add(GeneralPropertyDefinitions.GetNameProperty(serverGroup.Name));
            returnProperties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(serverGroup.Description));
            returnProperties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(serverGroup.LastModified));
            returnItem.Properties = returnProperties.ToArray();
            // Children are left unfilled so the framework asks GetChildItems for the group's two
            // folders on demand.
            returnItem.ChildrenFilled = false;
            return returnItem;
        }

        /// <summary>
        /// Gives list of group items
        /// </summary>
        /// <exception cref="System.ArgumentNullException"><c>null</c> is not valid for requestContext</exception>
        /// <exception cref="System.ArgumentNullException"><c>null</c> is not valid for path</exception>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            ThrowIfPathInvalid(path);

            // A folder path lists sub-groups; an item path returns the group's sub-group and
            // member folders.
            if (path.IsFolder)
            {
                // A folder directly under System lists the top-level groups, which are children of
                // the root group; any other folder path carries the owning group's id. Example:
                // the system-level group folder queries parent AcRootGroupId, a folder under group
                // G queries parent G.
                string parentId = String.Equals(path.ParentItemType, ItemTypes.System, StringComparison.Ordinal) ? AcRootGroupId : path.Id;
                var subGroups = ServerGroup.QueryServerGroupsByParentGroupId(requestContext, ServerGroup.EnumStructureType.AccessControlGroup, parentId);
                var localIsAdmin = requestContext.GetSecurityManagerService().IsAdministrator(requestContext);
                var groupList = new List<ConfigurationItem>();
                foreach (var group in subGroups)
                {
                    // The parent query can return the root group or the queried group itself, and
                    // neither belongs in the list of children.
                    if (group.Id == AcRootGroupId || group.Id == path.Id)
                        continue; // avoid showing "root" or self group

                    // Administrators see every group; others see only those where the security
                    // manager grants GENERIC_READ on the group's full path in the access control
                    // security namespace.
                    if (localIsAdmin == false)
                    {
                        // non-admin users - filter the ones they are allowed to see
                        string fullPath = requestContext.SecurityObjectMapCache.GetFullPath(requestContext, AccessControlConstants.AccessControlSecurityNamespace, group.Id);

                        if (requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, AccessControlConstants.AccessControlSecurityNamespace,
                            "GENERIC_READ", fullPath) == false)
                            continue;
                    }

                    var item = ConvertToConfigurationItem(path, group);
                    groupList.Add(item);
                }

                return groupList.ToArray();
            }
            // Item path: the group must exist as an access control group before its folders are
            // built; no read-permission check is made on this branch.
            CheckGroupExistsAndHasAccess(requestContext, path);

            ConfigurationItem groupFolder;
            ConfigurationItem memberFolder;
            return ConstructGroupFolders(path, out groupFolder, out memberFolder);
        }

        /// <summary>
        /// Gives a single item for a path
        /// </summary>
        /// <exception cref="System.ArgumentNullException"><c>null</c> is not valid for requestContext</exception>
        /// <exception cref="System.ArgumentNullException"><c>null</c> is not valid for path</exception>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            ThrowIfPathInvalid(path);

            // A folder path returns the folder item itself, resolved against either System or its
            // owning group.
            if (path.IsFolder)
            {
                if (string.Equals(path.ParentItemType, ItemTypes.System, StringComparison.Ordinal))
                {
                    // The system-level folder needs no store lookup.
                    return GroupConfigurationItemFactory.CreateFolderItem(path.ItemType, ConfigurationItemPath.CreateSystemPath());
                }
                var groupId = path.Id;
                try
                {
                    var groupAtPath = ServerGroup.QueryServerGroupById(requestContext, groupId);
                    if (groupAtPath.StructureType != ServerGroup.EnumStructureType.AccessControlGroup)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }
                }
                catch (ServerGroupNotFoundException exception)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }


                // Without read permission on the object we must give a not-found exception to prevent leakage
                if (!GroupMemberUtility.HasPermission(requestContext, path.Id))
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                // The folder's parent is rebuilt as an item path of the owning group, using the
                // parent type and id the folder path carries.
                var parentPath = ConfigurationItemPath.CreateItemPath(path.ParentItemType, groupId);
                return GroupConfigurationItemFactory.CreateFolderItem(path.ItemType, parentPath);
            }
            else
            {
                var groupId = path.Id;
                // The root group is never returned as an item; its id is treated as an invalid
                // path, the same as a blank or non-GUID id.
                if (string.IsNullOrWhiteSpace(groupId) ||
                    !groupId.IsGuid() ||
                    string.CompareOrdinal(groupId, AcRootGroupId) == 0)
                {
                    throw new PathInvalidException("Invalid path: " + path.Text);
                }

                // only need to check security for non-admin users
                var localIsAdmin = requestContext.GetSecurityManagerService().IsAdministrator(requestContext);
                // The none group is hidden from non-administrators entirely, even if they hold
                // read permission on it.
                if (localIsAdmin == false && groupId.Equals(AcNoneGroupId, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                if (localIsAdmin == false)
                {
                    string fullPathGroup =
                        requestContext.SecurityObjectMapCache.GetFullPath(requestContext, AccessControlConstants.AccessControlSecurityNamespace, groupId);

                    // The repeated localIsAdmin test is always true inside this block, so only the
                    // permission check decides.
                    if (localIsAdmin == false &&
                        requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, AccessControlConstants.AccessControlSecurityNamespace,
                        "GENERIC_READ", fullPathGroup) == false)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }
                }

                ServerGroup group = null;
                try
                {
                    // The read-permission check above happens before this existence check, so a
                    // non-administrator gets not-found for a missing group either way.
                    group = ServerGroup.QueryServerGroupById(requestContext, groupId);
                }
                catch (ServerGroupNotFoundException exception)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                // determine parent path
                string parentGroupId = group.ParentId;
                ConfigurationItemPath parentPath = null;
                // Groups parented by the root group, or with no parent id, hang under the
                // system-level group folder; all others under the group folder of their parent.
                // Example: parent P gives the folder path of type AccessControlGroupFolder under
                // group P.
                if (string.CompareOrdinal(parentGroupId, AcRootGroupId) == 0 || string.IsNullOrWhiteSpace(parentGroupId))
                {
                    parentPath = ConfigurationItemPath.CreateSystemFolderPath(ItemTypes.AccessControlGroupFolder);
                }
                else
                {
                    parentPath = ConfigurationItemPath.CreateFolderPath(ItemTypes.AccessControlGroup, parentGroupId, ItemTypes.AccessControlGroupFolder);
                }

                // The structure type of the returned group is not checked on this branch.
                return ConvertToConfigurationItem(parentPath, group);
            }
        }

        /// <summary>
        /// Invokes a method. Called from Configuration Client
        /// </summary>
        /// <exception cref="System.ArgumentNullException"><c>null</c> is not valid for item</exception>
        /// <exception cref="System.ArgumentNullException"><c>null</c> is not valid for methodId</exception>
        /// <exception cref="ArgumentException">Unknown methodId.</exception>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (methodId == null)
            {
                throw new ArgumentNullException("methodId");
            }

            // Unlike the other entry points, requestContext and path are used here without a null
            // check.
            GroupMemberUtility.HasManagementPermission(requestContext, path.Id);

            switch (methodId)
            {
                // Each action runs in two calls: a normal item gets back an InvokeInfo wizard item
                // to fill in, and when that InvokeInfo item comes back the action is performed.
                case MethodIds.AddAccessControlGroup:
                    if (string.Equals(item.ItemType, ItemTypes.InvokeInfo, StringComparison.Ordinal))
                    {
                        return AddGroup(requestContext, item, path);
                    }

                    // The wizard asks for the new group's name and description; AddGroup reads
                    // them back as GroupName and GroupDescription.
                    return CreateItemAddGroup(item, methodId);

                case MethodIds.RemoveAccessControlGroup:
                    if (string.Equals(item.ItemType, ItemTypes.InvokeInfo, StringComparison.Ordinal))
                    {
                        return RemoveGroup(requestContext, item, path);
                    }

                    // expected to be at parent when creating wizard
                    {
                        // The selectable groups are the sub-groups GetChildItems returns at this
                        // folder path, so non-administrators only see groups they may read; any
                        // path containing the none group id is dropped so it can never be chosen
                        // for removal.
                        var members = GetChildItems(requestContext, path)
                            .ToList()
                            .Where(i => i.Path.IndexOf(AcNoneGroupId, StringComparison.OrdinalIgnoreCase) == -1);
                        return CreateItemRemoveGroup(item, members.ToArray(), methodId);
                    }

                case MethodIds.ChangeSecurityPermissions:
                    // Security permission changes are handled entirely by the base class.
                    return InvokeSecurityMethod(requestContext, item, path, methodId);

                default:
                    // An unrecognised method id fails with ArgumentException rather than a
                    // not-found fault.
                    throw new ArgumentException("Unknown methodId:" + methodId);
            }
        }

        /// <summary>
        /// Builds a nested result: the groups under folderPath, each with its folders filled from
        /// the cache as far as the child filters ask. Only the child filters and the cache decide
        /// the result; the filter's item count and start index do not limit it.
        /// </summary>
        public override ConfigurationItem[] QueryItems(IGeminiRequestContext requestContext,
            ConfigurationItemPath folderPath, ItemFilter itemFilter, int maxResults, int startIndex, List<ItemFilter> childItemFilter)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (folderPath == null)
            {
                throw new ArgumentNullException("folderPath");
            }

            // prepare cache with objects
            PrepareCache(requestContext, folderPath, itemFilter, childItemFilter, out var childGroupItemTypes, out var includeMembers);

            // we need to find the full hierarchy
            if (folderPath.ParentItemType == ItemTypes.System)
            {
                // FillFolderChildrenRecursive parses the path id as a GUID, so a system-level
                // folder is swapped for the folder under the root group, which lists the same
                // top-level groups.
                folderPath = ConfigurationItemPath.CreateFolderPath(ItemTypes.AccessControlGroup, AcRootGroupId,
                    ItemTypes.AccessControlGroupFolder);
            }
            // we start at folder path and then include members and sub-groups all the way up and until leaf node or max count is reached
            ConfigurationItem rootItem = new ConfigurationItem { Path = folderPath.Text };

            // rootItem is a placeholder carrying only the path; the caller receives its children,
            // not the placeholder.
            FillFolderChildrenRecursive(requestContext, rootItem, includeMembers, childItemFilter);

            return rootItem.Children;
        }

        /// <summary>
        /// After building general hierarchy on somewhat optimized approach
        /// some additional caching is being done to make it more optimized when
        /// recursively filling children</summary>
        /// <param name="requestContext"></param>
        /// <param name="folderPath"></param>
        /// <param name="itemFilter"></param>
        /// <param name="childItemFilter"></param>
        /// <param name="childGroupItemTypes"></param>
        /// <param name="includeMembers"></param>
        private void PrepareCache(IGeminiRequestContext requestContext, ConfigurationItemPath folderPath, ItemFilter itemFilter,
            List<ItemFilter> childItemFilter, out HashSet<string> childGroupItemTypes, out bool includeMembers)
        {
            HashSet<string> itemTypes = new HashSet<string>();
            childGroupItemTypes = new HashSet<string>();
            if (itemFilter != null)
                itemTypes.Add(itemFilter.ItemType);
            includeMembers = false;
            if (childItemFilter != null)
            {
                foreach (var filter in childItemFilter)
                {
                    if (filter.ItemType == ItemTypes.AccessControlGroup)
                    {
                        // if #groups > 0 include empty groups in the filter
                        itemTypes.Add(filter.ItemType);
                        childGroupItemTypes.Add(filter.ItemType);
                    }

                    if (filter.ItemType == ItemTypes.AccessControlUnit)
                    {
                        includeMembers = true;
                    }
                }
            }
            // Preparation comes before loading groups so that the member setting is in place for
            // the whole query.
            _accessControlGroupCache.Prepare(requestContext, includeMembers);
            _accessControlGroupCache.LoadGroupsForHierarchy(requestContext);
        }

        /// <summary>
        /// Sets the sub-groups of the group owning groupFolder as its children, then fills each
        /// one. Recursion ends at groups with no sub-groups in the cache; the path id must parse as
        /// a GUID or the Guid constructor throws FormatException.
        /// </summary>
        private void FillFolderChildrenRecursive(IGeminiRequestContext requestContext, ConfigurationItem groupFolder,
            bool includeMembers, List<ItemFilter> childItemFilter)
        {
            var path = ConfigurationItemPath.CreatePath(groupFolder.Path);
            var id = new Guid(path.Id);
            var groups = _accessControlGroupCache.QuerySubGroups(id);
            groupFolder.Children = BuildSubGroups(requestContext, groups, groupFolder);
            // Marking children as filled keeps the framework from querying the folder again and
            // overwriting the tree built here.
            groupFolder.ChildrenFilled = true; // prevent API framework to fill this again
            foreach (var groupItem in groupFolder.Children)
            {
                FillChildrenToGroupItem(requestContext, groupItem, includeMembers, childItemFilter);

            }
        }

        /// <summary>
        /// Gives groupItem its sub-group and member folders, fills the member folder when members
        /// were requested, and descends into sub-groups only if the child filters ask for
        /// AccessControlGroup items.
        /// </summary>
        private void FillChildrenToGroupItem(IGeminiRequestContext requestContext, ConfigurationItem groupItem,
            bool includeMembers, List<ItemFilter> childItemFilter)
        {
            var groupItemPath = ConfigurationItemPath.CreatePath(groupItem.Path);

            ConfigurationItem childGroupFolder;
            ConfigurationItem childMemberFolder;
            // The none group gets only its member folder, so the sub-group folder returned through
            // the out parameter is not part of its children.
            groupItem.Children = ConstructGroupFolders(groupItemPath, out childGroupFolder, out childMemberFolder);
            groupItem.ChildrenFilled = true; // prevents automatic querying

            // we now have a group folder and a member folder add the relevant items to the correct as defined by itemfilter

            var id = new System.Guid(ConfigurationItemPath.CreatePath(groupItem.Path).Id);
            // This flag does two jobs: it chooses how members are loaded in
            // BuildAccessControlItems and whether the walk continues into sub-groups.
            bool childItemFilterForSubGroups =
                childItemFilter != null && childItemFilter.Any(f => f.ItemType == ItemTypes.AccessControlGroup);

            if (includeMembers)
            {
                // Only the first AccessControlUnit filter is applied to members; with no such
                // filter every member of the group is kept.
                var childFilter = childItemFilter != null ? childItemFilter.FirstOrDefault(f => f.ItemType == ItemTypes.AccessControlUnit) : null;

                var members = BuildAccessControlItems(requestContext, _accessControlGroupCache.QueryMembersInGroup(id), childItemFilterForSubGroups);
                if (childFilter != null)
                {
                    var filteredResult = new List<ConfigurationItem>();
                    foreach (var configurationItem in members)
                    {
                        // Match comes from the base class and tests one item against the filter.
                        if (Match(configurationItem, childFilter))
                        {
                            filteredResult.Add(configurationItem);
                        }
                    }


                    childMemberFolder.Children = filteredResult.ToArray();
                }
                else
                {
                    childMemberFolder.Children = members.ToArray();
                }

                childMemberFolder.ChildrenFilled = true; // prevents automatic querying
            }

            // Without a sub-group filter the walk stops after the first level of groups, leaving
            // their group folders unfilled.
            if (childItemFilterForSubGroups)
            {
                FillFolderChildrenRecursive(requestContext, childGroupFolder, includeMembers,
                    childItemFilter);
            }
        }

        /// <summary>
        /// Returns cached member items for memberIds. When the hierarchy is being walked, only this
        /// group's members are loaded on each call; otherwise the members for the whole hierarchy
        /// are loaded at once.
        /// </summary>
        private ConfigurationItem[] BuildAccessControlItems(IGeminiRequestContext requestContext, IEnumerable<Guid> memberIds, bool fillHierarchy)
        {
            if (_accessControlGroupCache == null)
            {
                throw new ArgumentException("_accessControlGroupCache is null");
            }

            if (fillHierarchy)
            {
                _accessControlGroupCache.LoadMembersForGroup(requestContext, memberIds);
            }
            else
            {
                _accessControlGroupCache.LoadMembersForHierarchy(requestContext);
            }

            // Members not present in the cache after loading depend on LoadMembersFromCache, so
            // the result can be shorter than memberIds.
            return _accessControlGroupCache.LoadMembersFromCache(memberIds).ToArray();
        }

        /// <summary>
        /// Turns cached groups into items whose parent path is the folder being filled; the order
        /// follows what LoadGroupsFromCache returns.
        /// </summary>
        private ConfigurationItem[] BuildSubGroups(IGeminiRequestContext requestContext, IEnumerable<Guid> groupIds, ConfigurationItem parentFolder)
        {
            List<ConfigurationItem> result = new List<ConfigurationItem>();
            var groups = _accessControlGroupCache.LoadGroupsFromCache(groupIds);
            var parentPath = ConfigurationItemPath.CreatePath(parentFolder.Path);
            foreach (var group in groups)
            {
                var item = ConvertToConfigurationItem(parentPath, group);
                result.Add(item);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Throws PathNotFoundException when the group is missing or of another structure type; no
        /// permission check is made.
        /// </summary>
        private static void CheckGroupExistsAndHasAccess(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            try
            {
                var groupAtPath = ServerGroup.QueryServerGroupById(requestContext, path.Id);
                if (groupAtPath.StructureType != ServerGroup.EnumStructureType.AccessControlGroup)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }
            }
            catch (ServerGroupNotFoundException exception)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// Creates the two folders of a group; both are always handed back through the out
        /// parameters, even when only the member folder is returned.
        /// </summary>
        private static ConfigurationItem[] ConstructGroupFolders(ConfigurationItemPath parentPath,
            out ConfigurationItem groupFolder, out ConfigurationItem memberFolder)
        {
            groupFolder = GroupConfigurationItemFactory.CreateFolderItem(ItemTypes.AccessControlGroupFolder, parentPath);
            memberFolder = GroupConfigurationItemFactory.CreateFolderItem(ItemTypes.AccessControlUnitFolder, parentPath);
            if (parentPath.Id.Equals(AcNoneGroupId, StringComparison.OrdinalIgnoreCase))
            {
                // "None" group shouldn't allow adding or removing members and should not show any other members than itself
                // The reason is that this group conceptually isn't a real group (the fact that is exist is an implementation detail)
                // but it is more like a special (read-only) case.
                // At the API level we make it look as if it has no sub-groups (only the member folder is returned)
                // because it should never contain those.
                return new[] { memberFolder };
            }

            // show both folders if not special case
            memberFolder.MethodIds = new string[] { MethodIds.AddAccessControlGroupMember, MethodIds.RemoveAccessControlGroupMember };
            return new[] { groupFolder, memberFolder };
        }

        #endregion

        #region GetChildItems

        /// <summary>
        /// Extended child query used when callers pass item types and filters. On a folder path it
        /// turns the item filters into child filters and runs QueryItems; on a group item path it
        /// returns the two folders, filled from the cache when child filters are given and
        /// otherwise built by the base class.
        /// </summary>
        public override ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext,
            ConfigurationItemPath path, string[] itemTypes, ItemFilter[] itemFilters, int maxResult, int startIndex, string[] childItemTypes, ItemFilter[] childItemFilters)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // Unlike childItemFilters, itemFilters must be supplied, even as an empty array.
            if (itemFilters == null)
            {
                throw new ArgumentNullException("itemFilters");
            }

            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                var itemFilterForSubGroups = itemFilters.FirstOrDefault(f => f.ItemType == ItemTypes.AccessControlGroup);
                var childItemFilterForMembers = itemFilters.FirstOrDefault(f => f.ItemType == ItemTypes.AccessControlUnit);

                List<ItemFilter> childFilters = new List<ItemFilter>();

                // The member filter is added first; FillChildrenToGroupItem looks filters up by
                // item type, so the order does not change the result.
                if (childItemFilterForMembers != null)
                {
                    // members is included
                    childFilters.Add(childItemFilterForMembers);
                }
                // An explicit sub-group filter takes the place of all childItemFilters; only
                // without one are the caller's child filters used, letting them reach through the
                // whole hierarchy.
                if (itemFilterForSubGroups != null)
                {
                    // sub-groups is included
                    childFilters.Add(itemFilterForSubGroups);
                }
                else if (childItemFilters != null)
                {
                    // search in the whole hierarchy
                    childFilters.AddRange(childItemFilters);
                }

                // top level folder: query from the root group
                if (path.ParentItemType == ItemTypes.System)
                {
                    // Unlike QueryItems, the swap here produces an item path of the root group;
                    // both forms carry the root id that the fill methods parse.
                    path = ConfigurationItemPath.CreateItemPath(ItemTypes.AccessControlGroup, AcRootGroupId);
                }

                return QueryItems(requestContext, path, itemFilterForSubGroups, maxResult, startIndex, childFilters);
            }

            // child items for group, always two folders group and member
            if (childItemFilters == null)
            {
                // A null array is treated as no child filters.
                childItemFilters = Array.Empty<ItemFilter>();
            }
            var childItemFilterGroups = itemFilters.FirstOrDefault(f => f.ItemType == ItemTypes.AccessControlGroup);
            // don't bother about when filters are defined for item type AccessControlGroup. we should always return the folder.
            if (childItemFilters.Length == 0)
            {
                return base.GetChildItems(requestContext, path, itemTypes, itemFilters, maxResult, startIndex, childItemTypes, childItemFilters.ToArray());
            }

            ConfigurationItem groupsFolder;
            ConfigurationItem membersFolder;
            // The folders are built here only so the group folder's path can be passed to
            // PrepareCache; FillChildrenToGroupItem builds its own copies.
            ConstructGroupFolders(path, out groupsFolder, out membersFolder);

            HashSet<string> childGroupItemTypes;
            bool includeMembers;
            PrepareCache(requestContext, ConfigurationItemPath.CreatePath(groupsFolder.Path), childItemFilterGroups, childItemFilters.ToList(), out childGroupItemTypes, out includeMembers);
            // tempRootFolder stands in for the group item so its children can be filled from the
            // cache and returned without the wrapper.
            ConfigurationItem tempRootFolder = new ConfigurationItem { Path = path.Text };
            FillChildrenToGroupItem(requestContext, tempRootFolder, includeMembers, childItemFilters.ToList());
            return tempRootFolder.Children;
        }

        #endregion


        #region internal members

        /// <summary>
        /// Creates a group below the folder given in parentPath from the GroupName and
        /// GroupDescription properties of a filled-in wizard item, registers it as a security
        /// object and returns an invoke result pointing at the new group.
        /// </summary>
        private static ConfigurationItem AddGroup(IGeminiRequestContext requestContext,
            ConfigurationItem configurationItem, ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (configurationItem == null)
            {
                throw new ArgumentNullException("configurationItem");
            }

            if (parentPath == null)
            {
                throw new ArgumentNullException("parentPath");
            }

            // this will given an invalid request exception if parent folder is not valid
            if (!string.Equals(parentPath.ParentItemType, ItemTypes.System, StringComparison.Ordinal) &&
                !string.Equals(parentPath.ParentItemType, ItemTypes.AccessControlGroup, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent folder path: " + parentPath.Text);
            }

            // A top-level group is stored under the root group but registered as a security object
            // directly under "/"; a nested group uses the parent group id for both.
            string parentId = AcRootGroupId;
            string securityObjectParentId = "/";
            if (!string.Equals(parentPath.ParentItemType, ItemTypes.System, StringComparison.Ordinal))
            {
                parentId = parentPath.Id;
                securityObjectParentId = parentId;
            }

            // The id is generated here, so two adds with the same name produce two separate groups
            // unless the store rejects the name.
            string groupId = Guid.NewGuid().ToString();
            // Note. always relative to the parent group.

            configurationItem.Properties.TryGetPropertyValue("GroupName", out string name);
            configurationItem.Properties.TryGetPropertyValue("GroupDescription", out string description);

            ServerGroup serverGroup = new ServerGroup
            {
                Id = groupId,
                ParentId = parentId,
                Name = name,
                Description = description,
                StructureType = ServerGroup.EnumStructureType.AccessControlGroup
            };

            // this gives an PathNotFoundException if parent folder is not found
            try
            {
                // The group is created before being registered, so the security object always
                // refers to an id the store has accepted.
                serverGroup = ServerGroup.CreateServerGroup(requestContext, serverGroup);

                // register group as security object
                AccessControlGroupSecurity.RegisterSecurityObject(requestContext, securityObjectParentId, serverGroup.Id);
            }
            catch (ArgumentException)
            {
                // the ArgumentException could be throw if information is not valid for the create request
                throw;
            }
            catch (ServerGroupNotFoundException)
            {
                // A missing parent group is reported against the folder the caller used.
                throw new ConfigurationFaultException.PathNotFoundException(parentPath.Text);
            }

            // The result path is built from the new id only; parentPath is used for the item's
            // parent path.
            ConfigurationItem groupItem = ConvertToConfigurationItem(parentPath, serverGroup);

            return MethodTypesHelper.CreateInvokeResult(configurationItem, groupItem.Path, "Result",
                "Success", true);
        }

        /// <summary>
        /// Deletes the group named by the ItemSelection property. With RemoveMembers true, its
        /// sub-groups are deleted and its members moved to the none group; otherwise a group with
        /// visible sub-groups is refused and only the group itself is deleted.
        /// </summary>
        private ConfigurationItem RemoveGroup(IGeminiRequestContext requestContext,
            ConfigurationItem configurationItem, ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (configurationItem == null)
            {
                throw new ArgumentNullException("configurationItem");
            }

            if (parentPath == null)
            {
                throw new ArgumentNullException("parentPath");
            }

            // this will given an invalid request exception if parent folder is not valid
            if (string.Equals(parentPath.ParentItemType, ItemTypes.AccessControlGroup, StringComparison.Ordinal))
            {
                if (!parentPath.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid parent folder path: " + parentPath.Text);
                }
                // else, path to valid group
            }
            else if (!string.Equals(parentPath.ParentItemType, ItemTypes.System, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent folder path: " + parentPath.Text);
            }

            string groupPathText = null;
            // A missing ItemSelection property is a property error, while a present but null value
            // raises an ArgumentNullException.
            if (!configurationItem.Properties.TryGetPropertyValue("ItemSelection", out groupPathText))
            {
                throw new PropertyInvalidException("No selection.", "ItemSelection");
            }

            if (groupPathText == null)
            {
                throw ExceptionFactory.CreateArgumentNullException("ItemSelection");
            }

            bool removeMembers = false;
            // RemoveMembers is optional and defaults to false; bool.TryParse accepts True or False
            // in any letter case, so a value such as "yes" is rejected.
            if (configurationItem.Properties.TryGetPropertyValue("RemoveMembers", out string removeMembersStr))
            {
                if (!bool.TryParse(removeMembersStr, out removeMembers))
                {
                    throw new PropertyInvalidException("Invalid value, expected True/False", "RemoveMembers");
                }
            }

            ConfigurationItemPath groupPath;
            try
            {
                // Text that does not parse as a path is reported against ItemSelection, with the
                // parse error kept as the inner exception.
                groupPath = ConfigurationItemPath.CreatePath(groupPathText);
            }
            catch (ArgumentException e)
            {
                throw new PropertyInvalidException("Invalid path. " + groupPathText, "ItemSelection", e);
            }

            // The selection must be a group item, not a folder, with a GUID id, and never the none
            // group.
            if (groupPath.IsFolder || !string.Equals(ItemTypes.AccessControlGroup, groupPath.ItemType, StringComparison.Ordinal) ||
                !groupPath.Id.IsGuid() || groupPath.Id.Equals(AcNoneGroupId, StringComparison.OrdinalIgnoreCase))
            {
                // not allowed to remove AC none group
                throw new PropertyInvalidException("Invalid group path. " + groupPathText, "ItemSelection");
            }

            // Only sub-groups visible through GetChildItems are counted; for a non-administrator,
            // groups they cannot read are not seen here.
            var hasChildren = CheckForSubGroups(requestContext, groupPath);
            if (!removeMembers && hasChildren)
            {
                throw new PropertyInvalidException(groupPathText + " is not empty. Remove all sub-groups and members before deleting.", "ItemSelection");
            }

            string groupId = groupPath.Id;
            try
            {
                if (removeMembers)
                {
                    // The recursive delete also clears sub-groups, so the check above is skipped
                    // when removeMembers is true.
                    DeleteMembersAndGroups(requestContext, groupId);
                }
                else
                {
                    // The group is deleted from the store before its security object is removed,
                    // so a failed delete leaves the security entry in place.
                    ServerGroup.DeleteServerGroup(requestContext, groupId);
                    // remove group security object
                    AccessControlGroupSecurity.UnregisterSecurityObject(requestContext, groupId);
                }
            }
            catch (ServerGroupNotFoundException exception)
            {
                // A group that vanished meanwhile is reported against the parent folder path, not
                // the selected group.
                throw new ConfigurationFaultException.PathNotFoundException(parentPath.Text);
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(configurationItem);
        }

        /// <summary>
        /// Deletes a group depth-first: every sub-group is removed first, then each member of this
        /// group is moved to the none group, then the group and its security object are deleted.
        /// Members of a sub-group are moved when that sub-group is processed.
        /// </summary>
        private static void DeleteMembersAndGroups(IGeminiRequestContext requestContext, string groupId)
        {
            foreach (var serverGroup in ServerGroup.QueryServerGroupsByParentGroupId(requestContext, ServerGroup.EnumStructureType.AccessControlGroup, groupId))
            {
                // The parent query can return the group itself; without this skip the recursion
                // would never end.
                if (serverGroup.Id == groupId) continue;
                DeleteMembersAndGroups(requestContext, serverGroup.Id);
            }
            var members = GroupMemberUtility.QueryMembersInGroup(requestContext, groupId);
            DRARIVELObjectProxy proxy = new DRARIVELObjectProxy();
            foreach (var member in members)
            {
                DRARIVELObject unitObject = proxy.QueryDRARIVELObject(requestContext, member.ToString());
                // Each unit's own child units are collected so they move with it rather than being
                // left in the deleted group.
                List<Guid> additionalChildren = GroupMemberUtility.CollectAllACUnitChildren(requestContext, proxy, unitObject);
                GroupMemberUtility.RemoveMembers(requestContext, proxy, groupId, member.ToString(), additionalChildren);
                // Removal comes before adding to the none group, so a unit is never a member of
                // both at once.
                GroupMemberUtility.AddMembers(requestContext, AcNoneGroupId, member.ToString(), additionalChildren);
            }
            // The group is deleted only after it has no sub-groups or members left.
            ServerGroup.DeleteServerGroup(requestContext, groupId);
            AccessControlGroupSecurity.UnregisterSecurityObject(requestContext, groupId);
        }

        /// <summary>
        /// Returns whether the group has sub-groups by listing its group folder through
        /// GetChildItems, which applies the read-permission filter for non-administrators.
        /// </summary>
        private bool CheckForSubGroups(IGeminiRequestContext requestContext, ConfigurationItemPath groupPath)
        {
            if (!groupPath.Id.IsGuid())
            {
                throw new PathInvalidException("Invalid group path: " + groupPath.Text);
            }

            // The folder path uses the group id, so GetChildItems queries that group's sub-groups
            // rather than the top level.
            var folderPath = ConfigurationItemPath.CreateFolderPath(ItemTypes.AccessControlGroup, groupPath.Id, ItemTypes.AccessControlGroupFolder);
            return GetChildItems(requestContext, folderPath).Length != 0;
        }

        /// <summary>
        /// Builds the remove-group wizard: a RemoveMembers choice starting at false plus the
        /// selectable groups; the wizard keeps the path of the item it was opened from.
        /// </summary>
        private static ConfigurationItem CreateItemRemoveGroup(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            ConfigurationItem returnItem = new ConfigurationItem();
            returnItem.ItemType = ItemTypes.InvokeInfo;
            returnItem.UIHint = ItemUIHints.DirectionVertical;
            returnItem.ItemCategory = ItemCategories.Item;
            returnItem.DisplayName = ConfigurationApiResources.WizardRemoveAccessControlGroup;
            returnItem.ParentPath = item.ParentPath;
            returnItem.Path = item.Path;

            List<Property> returnProperties = new List<Property>();
            returnProperties.Add(AccessControlGroupProperties.RemoveMembersProperty(false));
            returnItem.MethodIds = new string[] { methodId };
            returnProperties.Add(AccessControlGroupProperties.GetMembersAsEnumsProperty(members));

            returnItem.Properties = returnProperties.ToArray();

            return returnItem;
        }

        /// <summary>
        /// Builds the add-group wizard with only a name and a description field; the new group's
        /// place comes from the path used when the filled item is sent back.
        /// </summary>
        private static ConfigurationItem CreateItemAddGroup(ConfigurationItem item, string methodId)
        {
            ConfigurationItem returnItem = new ConfigurationItem();
            returnItem.ItemType = ItemTypes.InvokeInfo;
            returnItem.UIHint = ItemUIHints.DirectionVertical;
            returnItem.ItemCategory = ItemCategories.Item;
            returnItem.DisplayName = ConfigurationApiResources.MethodAddAccessControlGroup;
            returnItem.ParentPath = item.ParentPath;
            returnItem.Path = item.Path;

            var returnProperties = new List<Property>();
            returnItem.MethodIds = new string[] { methodId };
            returnProperties.Add(AccessControlGroupProperties.GetSelectGroupName());
            returnProperties.Add(AccessControlGroupProperties.GetSelectGroupDescription());

            returnItem.Properties = returnProperties.ToArray();

            return returnItem;
        }

        /// <summary>
        /// Builds the add-member wizard, whose single ItemSelection property is a path picker of
        /// the calling item's type, labelled from a resource format string filled with the
        /// AccessControlUnit type name.
        /// </summary>
        public static ConfigurationItem CreateWizardItemAddMember(ConfigurationItem item, string methodId)
        {
            ConfigurationItem returnItem = new ConfigurationItem();
            returnItem.ItemType = ItemTypes.InvokeInfo;
            returnItem.UIHint = ItemUIHints.DirectionVertical;
            returnItem.ItemCategory = ItemCategories.Item;
            returnItem.DisplayName = ConfigurationApiResources.WizardAddAccessControlGroupMember;
            returnItem.ParentPath = item.ParentPath;
            returnItem.Path = item.Path;

            var returnProperties = new List<Property>();
            returnItem.MethodIds = new string[] { methodId };
            var itemType = ItemTypes.AccessControlUnit;
            // The type name comes from the resource key "ItemType" plus the item type, looked up
            // in the invariant culture like the format itself.
            var path = string.Format(CultureInfo.InvariantCulture, ConfigurationApiResources.PropertySelectNewMember,
                ConfigurationApiResources.ResourceManager.GetString("ItemType" + itemType, CultureInfo.InvariantCulture));
            returnProperties.Add(GeneralPropertyDefinitions.GetPathSelectionProperty(item.ItemType, "ItemSelection", path));

            returnItem.Properties = returnProperties.ToArray();

            return returnItem;
        }

        /// <summary>
        /// Builds the remove-member wizard, offering the given members as choices.
        /// </summary>
        public static ConfigurationItem CreateWizardItemRemoveMember(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            ConfigurationItem returnItem = new ConfigurationItem();
            returnItem.ItemType = ItemTypes.InvokeInfo;
            returnItem.UIHint = ItemUIHints.DirectionVertical;
            returnItem.ItemCategory = ItemCategories.Item;
            returnItem.DisplayName = ConfigurationApiResources.WizardRemoveAccessControlGroupMember;
            returnItem.ParentPath = item.ParentPath;
            returnItem.Path = item.Path;

            List<Property> returnProperties = new List<Property>();
            returnItem.MethodIds = new string[] { methodId };
            returnProperties.Add(AccessControlGroupProperties.GetMembersAsEnumsProperty(members));

            returnItem.Properties = returnProperties.ToArray();

            return returnItem;
        }

        /// <summary>
        /// Checks path shape only: item paths need a GUID id, and folder paths not directly under
        /// System need a GUID owner id. A group folder must sit under a group. It does not check
        /// that the group exists.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, ItemTypes.System, StringComparison.Ordinal))
                {
                    if (!path.Id.IsGuid())
                    {
                        throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                    }

                    // Other folder types, such as the member folder, may sit under any parent type
                    // that passed the GUID check.
                    if (String.Equals(path.ItemType, ItemTypes.AccessControlGroupFolder, StringComparison.Ordinal) &&
                        !String.Equals(path.ParentItemType, ItemTypes.AccessControlGroup, StringComparison.Ordinal))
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

        #endregion
    }
}
