/*
 * Serves the access control branch of the configuration tree: it lists child items, returns single
 * items and dispatches methods for access control systems, units and their folders. Every public
 * entry point except SetItem and ValidateItem first calls PrepareRequest. Items are built from
 * DRARIVEL objects and the server groups they relate to, reached through the two proxies. The
 * first trimmed id in an object's semicolon-separated RelationIds names its server group, and the
 * first object found in a server group stands for that group. Read permission is checked per
 * object id through GroupMemberUtility.HasPermission, so unreadable items are left out of lists or
 * reported as not found.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.AccessControl.Builders;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.ConfigurationApi.Validators;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.AccessControl
{
    /// <summary>
    /// The method ids attached to items depend on their kind: systems get the ids from the system
    /// method provider, units get only ChangeSecurityPermissions (units listed under a server group
    /// get none), and unit folders of real access control groups get the add and remove member
    /// methods.
    /// </summary>
    internal class ConfigurationApiService : ConfigurationApiBase, IConfigurationApiSupport
    {
        private readonly IConfigurationItemBuilder _itemBuilder;
        /// <summary>
        /// Supplies both the method ids put on AccessControlSystem items and the method that
        /// InvokeMethod runs for them.
        /// </summary>
        private readonly IMethodProvider _systemMethodProvider;
        /// <summary>
        /// Used only for the add and remove member methods on unit folders under an access control
        /// group.
        /// </summary>
        private readonly IMethodProvider _acUnitMethodProvider;
        private readonly ICommonValidator _commonValidator;
        private readonly IMIPServerGroupProxy _drarivelServerGroupProxy;
        private readonly IMIPObjectProxy _drarivelObjectProxy;
        /// <summary>
        /// Root server group: its direct children are listed as access control systems, and a unit
        /// whose parent server group sits directly under it gets an AccessControlSystem parent
        /// path.
        /// </summary>
        private const string AllSystemsGroupId = "C3BAD46C-BBA8-0FB0-1580-244BCFE26ADD";

        public ConfigurationApiService(
            IConfigurationItemBuilder itemBuilder,
            IMethodProvider systemMethodProvider,
            IMethodProvider acUnitMethodProvider,
            ICommonValidator commonValidator,
            IMIPServerGroupProxy drarivelServerGroupProxy,
            IMIPObjectProxy drarivelObjectProxy)
        {
            _itemBuilder = itemBuilder;
            _systemMethodProvider = systemMethodProvider;
            _acUnitMethodProvider = acUnitMethodProvider;
            _commonValidator = commonValidator;
            _drarivelServerGroupProxy = drarivelServerGroupProxy;
            _drarivelObjectProxy = drarivelObjectProxy;
        }


        /// <summary>
        /// For a folder path, returns the items inside that folder. For any other path, returns one
        /// AccessControlUnitFolder item that has that path as its parent.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            PrepareRequest(requestContext, path);

            if (path.IsFolder)
            {
                var res = new List<ConfigurationItem>();


                switch (path.ItemType)
                {
                    // The when guard makes a folder the caller cannot read fall through to the
                    // unguarded AccessControlUnitFolder case below, which throws. Case labels are
                    // tried in order, so this case must stay first.
                    case "AccessControlUnitFolder" when GroupMemberUtility.HasPermission(requestContext, path.Id):
                    {
                        // Under an access control group, units come from the group's membership
                        // records. Otherwise they come from walking the server group hierarchy
                        // below the folder's own object.
                        if (path.ParentItemType == "AccessControlGroup")
                        {
                            // AC Unit grouped lookup
                            var members = GroupMemberUtility.QueryMembersInGroup(requestContext, path.Id);
                            // Intial setup of the list contains the current folders member ids
                            var accessControllableMemberGuids = new List<string>();
                            foreach (var member in members)
                            {
                                if (GroupMemberUtility.HasPermission(requestContext, member.ToString()))
                                    accessControllableMemberGuids.Add(member.ToString());
                            }
                            
                            // Only members that passed the permission check are fetched, so a
                            // group with no readable members gives an empty list.
                            var objects = DRARIVELObject.QueryDRARIVELObjectsByIds(requestContext,
                                accessControllableMemberGuids.ToArray(), false);

                            foreach (var drarivelObject in objects)
                            {
                                var fullPath = ConfigurationItemPath.CreateItemPath("AccessControlUnit",
                                    drarivelObject.Id);
                                // Grouped units use the object's own name as display name and
                                // offer only ChangeSecurityPermissions.
                                res.Add(_itemBuilder.BuildAccessControlItem(fullPath, path, drarivelObject.Name, drarivelObject, new string[]{"ChangeSecurityPermissions"}));
                            }
                        }
                        else
                        {
                            // Lookup item from DrarivelObject, but using folder ServerGroup as base
                            var thisServerGroupId = _drarivelObjectProxy.QueryDRARIVELObject(requestContext, path.Id).RelationIds
                                .Split(';')
                                .FirstOrDefault()
                                ?.Trim();

                            // The folder's server group is the first RelationIds entry, trimmed.
                            // For example, " g1 ; g2" gives "g1". Its direct child server groups
                            // are the candidate units.
                            var systems = _drarivelServerGroupProxy.QueryServerGroupsByParentGroupId(
                                requestContext, thisServerGroupId);


                            foreach (var system in systems)
                            {
                                var objects = _drarivelObjectProxy.QueryDRARIVELObjects(requestContext, system.Id);

                                if (objects.Any())
                                {
                                    // Only the first DRARIVEL object of each server group represents
                                    // it; server groups without objects are skipped.
                                    var id = objects.First().Id; // Add DRARIVELObject ID as id
                                    // Permission is checked on the representing object's id, not
                                    // on the server group id.
                                    if (GroupMemberUtility.HasPermission(requestContext, id))
                                    {
                                        var fullPath = ConfigurationItemPath.CreateItemPath("AccessControlUnit",
                                            id);
                                        // Unlike grouped units, units reached through the server
                                        // group hierarchy carry no method ids, and the server
                                        // group is passed to the builder instead of a name.
                                        res.Add(_itemBuilder.BuildAccessControlItem(fullPath, path, system,
                                            objects.First(),
                                            Array.Empty<string>()));
                                    }
                                }
                            }
                        }
                        break;
                    }

                    // Lists the direct children of the root server group as systems, using the
                    // same first-object rule as units. No folder-level permission check is made
                    // here.
                    case "AccessControlSystemFolder":
                    {
                        var systems = _drarivelServerGroupProxy.QueryServerGroupsByParentGroupId(
                            requestContext, AllSystemsGroupId);

                        foreach (var system in systems)
                        {
                            var objects = _drarivelObjectProxy.QueryDRARIVELObjects(requestContext, system.Id);
                            if(objects.Any())
                            {
                                var id = objects.First().Id; // Add DRARIVELObject ID as id
                                if (GroupMemberUtility.HasPermission(requestContext, id))
                                {
                                    var fullPath = ConfigurationItemPath.CreateItemPath("AccessControlSystem",
                                        objects.First().Id);
                                    res.Add(_itemBuilder.BuildAccessControlItem(fullPath, path, system,
                                        objects.First(), _systemMethodProvider.GetIds()));
                                }
                            }
                        }

                        break;
                    }

                    // Reached only when the permission guard above fails, so an unreadable unit
                    // folder looks missing rather than empty.
                    case "AccessControlUnitFolder":
                        throw new ConfigurationFaultException.PathNotFoundException(path.Id);

                    // Any other folder type yields an empty array.
                    default:
                        break;
                }

                return res.ToArray();
            }

            // A non-folder path is treated as the owner of a unit folder, and that folder is the
            // only child.
            var acItemFolder =
                GroupConfigurationItemFactory.CreateFolderItem("AccessControlUnitFolder",
                    path);
            // The ungrouped id is compared case-insensitively, so any casing of it clears the
            // folder's method ids.
            if (path.Id.Equals(Constants.AccessControlUngroupedId,
                    StringComparison.OrdinalIgnoreCase))
            {
                // Unable to manage membership for ungrouped, unable to have it's own properties
                acItemFolder.MethodIds = Array.Empty<string>();
            }
            return new[]
            {
                acItemFolder
            };
        }

        /// <summary>
        /// Folder paths resolve to folder items without any object lookup. Other paths must pass
        /// the read permission check and be a system or unit, or the call fails with
        /// PathNotFoundException.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            PrepareRequest(requestContext, path);

            if (path.IsFolder)
            {
                switch (path.ItemType)
                {
                    case "AccessControlSystemFolder":
                        return CreateAccessControlSystemFolderItem(ConfigurationItemPath.CreateSystemPath());

                    // Must come before the unguarded AccessControlUnitFolder case, since case
                    // labels are matched in order.
                    case "AccessControlUnitFolder" when !GroupMemberUtility.HasPermission(requestContext, path.Id):
                        throw new ConfigurationFaultException.PathNotFoundException(path.Id);
                        
                        // Non system folder
                    case "AccessControlUnitFolder":
                    {
                        // Rebuilds the owning item's path from the folder's parent type and id.
                        // For example, a unit folder under AccessControlGroup[X] gives parent path
                        // AccessControlGroup[X].
                        ConfigurationItemPath parentPath = ConfigurationItemPath.CreateItemPath(path.ParentItemType, path.Id);
                        var item = GroupConfigurationItemFactory.CreateFolderItem(
                            "AccessControlUnitFolder", parentPath);
                        // Only real groups get the add and remove member method ids. The ungrouped
                        // node and non-group owners keep whatever method ids the factory set.
                        if (parentPath.ItemType == "AccessControlGroup" &&
                            !parentPath.Id.Equals(Constants.AccessControlUngroupedId,
                                StringComparison.OrdinalIgnoreCase))
                        {
                            // Overridde of method allows for support for further selection of ACUnits to add to its members
                            item.MethodIds = new[]
                            {
                                "AddAccessControlGroupMember",  // Custom for Access Control Groups
                                "RemoveAccessControlGroupMember"  // Custom for Access Control Groups
                            };
                        }
                        return item;
                    }

                    default:
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }
            }


            // Permission is checked before any lookup, so ids the caller cannot read are reported
            // the same way as ids that do not exist.
            if (!GroupMemberUtility.HasPermission(requestContext, path.Id))
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Id);
            }

            switch (path.ItemType)
            {
                // A system's parent is always the single system folder. Its server group comes
                // from the first RelationIds entry.
                case "AccessControlSystem":
                {
                    try
                    {
                        var drarivelObject = _drarivelObjectProxy.QueryDRARIVELObject(requestContext, path.Id);
                        var thisServerGroupId = drarivelObject.RelationIds
                            .Split(';')
                            .FirstOrDefault()
                            ?.Trim();
                        var thisServerGroup = _drarivelServerGroupProxy.QueryServerGroupById(requestContext, thisServerGroupId);
                        
                        var parentFolderPath = ConfigurationItemPath.CreateSystemFolderPath(
                            "AccessControlSystemFolder");
                        var item = _itemBuilder.BuildAccessControlItem(path, parentFolderPath, thisServerGroup,
                            drarivelObject,
                            _systemMethodProvider.GetIds());
                        return item;
                    }
                    catch (DRARIVELObjectNotFoundException)
                    {
                        // A missing object or an ambiguous lookup (extra rows) both surface to the
                        // caller as a plain path-not-found.
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }
                    catch (DatabaseConfigExtraRowsException)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }
                }

                case "AccessControlUnit":
                    return CreateAccessControlUnitItem(requestContext, path);
            }

            // Item types other than system and unit are not served here.
            throw new ConfigurationFaultException.PathNotFoundException(path.Text);
        }

        /// <summary>
        /// Walks two levels up to find the parent path: object, its server group, that group's
        /// parent, then the first object in the parent group. Lookup failures of the object or
        /// server group queries become PathNotFoundException.
        /// </summary>
        private ConfigurationItem CreateAccessControlUnitItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            try
            {
                var drarivelObject = _drarivelObjectProxy.QueryDRARIVELObject(requestContext, path.Id);
                var thisServerGroupId = drarivelObject.RelationIds
                    .Split(';')
                    .FirstOrDefault()
                    ?.Trim();
                var thisServerGroup = _drarivelServerGroupProxy.QueryServerGroupById(requestContext, thisServerGroupId);

                // Requires the parent server group to hold at least one DRARIVEL object, whose id
                // becomes the parent item's id.
                var parentServerGroupId = thisServerGroup.ParentId;
                
                // We need to lookup DRARIVEL objects via group id, then setup or parent path
                var parentObjectId = _drarivelObjectProxy.QueryDRARIVELObjects(requestContext, parentServerGroupId)
                    .First().Id;
                var parentServerGroup = _drarivelServerGroupProxy.QueryServerGroupById(requestContext, parentServerGroupId);
                // The parent's type depends on the grandparent server group. If the parent group P
                // sits directly under the root group, the parent path is the unit folder of
                // AccessControlSystem[first object of P]. Otherwise it is the unit folder of
                // AccessControlUnit[first object of P].
                var parentFolderPath = ConfigurationItemPath.CreateFolderPath(
                    ConfigurationItemPath.CreateItemPath(
                        string.Equals(parentServerGroup.ParentId, AllSystemsGroupId,
                            StringComparison.OrdinalIgnoreCase)
                            ? "AccessControlSystem"
                            : "AccessControlUnit", parentObjectId),
                    "AccessControlUnitFolder");
                var item = _itemBuilder.BuildAccessControlItem(path, parentFolderPath, thisServerGroup, drarivelObject, 
                    new[] { "ChangeSecurityPermissions" });
                return item;
            }
            catch (DRARIVELObjectNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            catch (DatabaseConfigExtraRowsException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// Builds the single system folder. Its only property is a read-only RuleGroup path that
        /// points at the root server group.
        /// </summary>
        internal static ConfigurationItem CreateAccessControlSystemFolderItem(ConfigurationItemPath parentPath)
        {
            var rulePropertyName = "RuleGroup";
            var rulePropertyValue = AllSystemsGroupId;

            // The path value is formatted as AccessControlRuleGroup[<root group id>], and only
            // AccessControlRuleGroup items are allowed as its target type.
            var parentProperties = new[]
            {
                GeneralPropertyDefinitions.GetPathProperty(rulePropertyName, ConfigurationApiResources.PropertyAccessControlRuleGroup,
                    $"{Constants.AccessControlRuleGroupItemType}[{rulePropertyValue}]",
                    new[] { Constants.AccessControlRuleGroupItemType }, nameof(ConfigurationApiResources.PropertyAccessControlRuleGroup),
                    isSettable: false)
            };

            return GroupConfigurationItemFactory.CreateFolderItem(
                "AccessControlSystemFolder", parentPath,
                parentProperties);
        }

        /// <summary>
        /// Systems pass any method name straight to the system provider. Unit folders under a real
        /// group accept only the add and remove member methods. Every other combination throws
        /// ArgumentException.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            // The item is null-checked before the context and path, so a null item is reported
            // first.
            item.NullCheck(nameof(item));
            PrepareRequest(requestContext, path);

            // Dispatch depends only on the item type, so the system provider alone decides whether
            // the method name is valid.
            if (path.ItemType == "AccessControlSystem")
            {
                return _systemMethodProvider.Provide(item, method).Invoke(requestContext, item, path, parentPath);
            }

            // Only unit folders whose parent is an access control group can manage membership.
            if (path.ItemType == "AccessControlUnitFolder" && parentPath.ItemType == "AccessControlGroup")
            {
                // This mechanism is not supported for the 'Ungrouped' AC Group
                if (path.Id.Equals(Constants.AccessControlUngroupedId,
                        StringComparison.OrdinalIgnoreCase))
                {
                    throw new ConfigurationFaultException.PathNotFoundException(
                        string.Format(CultureInfo.InvariantCulture, "Cannot invoke method {0} on the Un-Grouped Folder.", method));
                }
                // Method names are matched case-insensitively.
                if (string.Equals(method, "AddAccessControlGroupMember",
                        StringComparison.OrdinalIgnoreCase))
                {
                    return _acUnitMethodProvider.Provide(item, method).Invoke(requestContext, item, path, parentPath);
                }

                if (string.Equals(method, "RemoveAccessControlGroupMember",
                        StringComparison.OrdinalIgnoreCase))
                {
                    // Removal goes through IMethod2.Invoke2, which also receives this service. The
                    // provider must return an IMethod2 for this id, or the cast throws
                    // InvalidCastException.
                    return ((IMethod2)_acUnitMethodProvider.Provide(item, method)).Invoke2(
                        requestContext, item, path, parentPath, this);
                }
            }

            // Also reached for unit folders whose parent is not a group, and for unrecognised
            // method names on group unit folders.
            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown methodId: {0}", method),
                method);
        }

        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path,
            ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shared first step of GetChildItems, GetItem and InvokeMethod: the context is
        /// null-checked before the path is validated.
        /// </summary>
        private void PrepareRequest(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            requestContext.NullCheck(nameof(requestContext));

            _commonValidator.ValidatePath(path);
        }
    }
}
