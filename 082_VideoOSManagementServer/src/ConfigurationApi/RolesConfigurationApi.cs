/*
 * Exposes roles through the configuration API. It lists roles under a role folder, reads,
 * validates and saves a single role, and runs named methods such as adding, copying and removing
 * roles or setting a role's client login time profile, client profile and evidence lock profile.
 * ConvertToRoleConfigurationItem turns each role into a ConfigurationItem, and some of its
 * optional properties depend on licensed features. InvokeMethod works in two steps: an ordinary
 * item gets back an InvokeInfo form that describes the inputs, and a filled-in InvokeInfo item
 * makes the action run. Profile choices travel as path text; UpdateRoleProfiles translates them on
 * write and FetchTimeProfileInfo on read, with two sentinel ids standing for the Default and
 * Always choices.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Server.OldConfigurationApi;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    [EntityName("ConfigAPIRole")]
    [EntityName("ConfigAPIRoleFolder")]
    internal class RolesConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Sentinel ids for the two synthetic time profile choices that GetTimeProfileItems appends
        /// to the stored profiles. UpdateRoleProfiles maps them to a null stored id, plus an
        /// inverted flag for client logon. FetchTimeProfileInfo maps the stored form back to these
        /// ids when a role is read.
        /// </summary>
        internal static readonly Guid DefaultTimeProfileId = new Guid("00000000-0000-0000-0000-000000000000");
        internal static readonly Guid AlwaysTimeProfileId = new Guid("11111111-1111-1111-1111-111111111111");
        /// <summary>
        /// Property key shared by AddRole, SetItem and ValidateItemInternal for the
        /// anonymous-during-PTZ flag. ConvertToRoleConfigurationItem fills it from the role's
        /// ShowPtzReservedNameAsAnonymous.
        /// </summary>
        public const string MakeUsersAnonymousDuringPTZSession = "MakeUsersAnonymousDuringPTZSession";
        public const string TimeProfilePropertyName = "ClientLoginTimeProfile";

        /// <summary>
        /// For the role folder, lists every role returned by Role.QueryRoles. Each role is
        /// converted without profile properties, so no client profile, evidence lock or time
        /// profile lookups run per role. For a single role path, returns the user and claim
        /// sub-folders instead. The argument and path checks run first, so a non-GUID role id fails
        /// before any query.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                var roles = Role.QueryRoles(requestContext);

                var children = new List<ConfigurationItem>();
                foreach (var role in roles)
                {
                    children.Add(ConvertToRoleConfigurationItem(requestContext, path, role, false));
                }

                return children.ToArray();
            }

            // For a role path the children are fixed sub-folder items rather than stored data, and
            // each one is parented to the role path.
            var userFolderItem = GroupConfigurationItemFactory.CreateFolderItem("UserFolder", path);
            var claimFolderItem = GroupConfigurationItemFactory.CreateFolderItem("ClaimFolder", path);
            return new[] { userFolderItem, claimFolderItem };
        }

        /// <summary>
        /// Lists the same roles as GetChildItems for a folder path, but skips the argument and path
        /// checks. For a role path it returns only the user sub-folder. InvokeMethod uses the
        /// result as the selectable members of the remove and copy forms, so when the path is the
        /// role folder the members offered are the roles.
        /// </summary>
        private static ConfigurationItem[] GetChildItemsInternal(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                var roles = Role.QueryRoles(requestContext);

                var children = new List<ConfigurationItem>();
                foreach (var role in roles)
                {
                    children.Add(ConvertToRoleConfigurationItem(requestContext, path, role, false));
                }

                return children.ToArray();
            }
            var userFolderItem = GroupConfigurationItemFactory.CreateFolderItem("UserFolder", path);

            return new[] { userFolderItem };
        }

        /// <summary>
        /// For a folder path, returns the role folder itself under the system path. For a role
        /// path, a missing role becomes PathNotFoundException. A found role is converted with its
        /// profile properties included, and its parent path is rebuilt as the system path's
        /// RoleFolder rather than taken from the caller.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                return GroupConfigurationItemFactory.CreateFolderItem("RoleFolder", ConfigurationItemPath.CreateSystemPath());
            }

            var role = Role.QueryRoleById(requestContext, path.Id);
            if (role == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            // Path to parent.
            var builder = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), "RoleFolder");
            var parentPath = builder.CreatePath();

            return ConvertToRoleConfigurationItem(requestContext, parentPath, role);
        }

        /// <summary>
        /// Dispatches a named method in two steps. When the incoming item is not an InvokeInfo
        /// item, the matching CreateInvokeInfo helper returns a form describing the inputs the
        /// method needs. When the caller sends that InvokeInfo item back with values filled in, the
        /// method itself runs. ChangeOverallSecurityPermissions skips this split and goes to
        /// OverallSecurityConfigurationApi whatever the item type. A null item or method throws
        /// ArgumentNullException, and any other method name throws ArgumentException.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }

            // True when the incoming item's type is InvokeInfo, as it is on the forms built by the
            // CreateInvokeInfo helpers below.
            var isInfo = ItemTypes.InvokeInfo.Equals(item.ItemType);
            switch (method)
            {
                case "AddRole":
                    {
                        if (!isInfo)
                        {
                            // The licence checks only decide which optional properties the AddRole
                            // form offers. AddRole reads the profile properties whether or not the
                            // form offered them.
                            bool includeTimeProfileProperties = GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "TimeControlledAccessRights");
                            bool includeEvidenceLockProfile = GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "EvidenceLock");

                            return CreateInvokeInfoAddRole(item, method, includeTimeProfileProperties, includeEvidenceLockProfile);
                        }
                        return AddRole(requestContext, item, path);
                    }
                case "RemoveRole":
                    {
                        if (!isInfo)
                        {
                            // The current children of path become the selectable members. For the
                            // role folder these are the roles, so the caller picks the role to
                            // remove from them.
                            return CreateInvokeInfoRemoveRole(item, GetChildItemsInternal(requestContext, path), method);
                        }
                        return RemoveRole(requestContext, item, path);
                    }
                case "CopyRole":
                    {
                        if (!isInfo)
                        {
                            return CreateInvokeInfoCopyRole(item, GetChildItemsInternal(requestContext, path), method);
                        }
                        return CopyRole(requestContext, item, path);
                    }
                case "GetClientTimeProfile":
                    {
                        if (!isInfo)
                        {
                            return CreateInvokeInfoGetSmartClientTimeProfile(item, method);
                        }
                        return GetClientLoginTime(requestContext, item, path);
                    }
                case "SetClientTimeProfile":
                    {
                        if (!isInfo)
                        {
                            return CreateInvokeInfoSetSmartClientTimeProfile(requestContext, item, path, method);
                        }
                        return SetClientLoginTime(requestContext, item, path);
                    }
                case "ChangeOverallSecurityPermissions":
                    {
                        return OverallSecurityConfigurationApi.InvokeSecurityMethod(requestContext, item, path, method);
                    }
                case "SetClientProfile":
                    {
                        if (!isInfo)
                        {
                            return CreateInvokeInfoSetClientProfile(requestContext, item, method);
                        }
                        return SetClientProfile(requestContext, item, path);
                    }
                case "QueryUsersWithAccess":
                {
                    if (!isInfo)
                    {
                        return CreateInvokeInfoQueryUsersWithAccess(item);
                    }
                    return QueryUsersWithAccess(requestContext, item, path);
                }
                case "QueryIsPermittedTimeBasedAction":
                {
                    if (!isInfo)
                    {
                        return CreateInvokeInfoQueryIsPermittedTimeBasedAction(item);
                    }
                    return QueryIsPermittedTimeBasedAction(requestContext, item, path);
                }
            }
            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown methodId: {0}", method), method);
        }

        /// <summary>
        /// Creates a role from the InvokeInfo properties. The invoke path's parent must be the
        /// system item. The order matters: the role must exist before its server group and profile
        /// relations are made, because both use the new role's name or id. Only
        /// RoleCreationException is turned into PropertyInvalidException; failures from the later
        /// steps propagate unchanged.
        /// </summary>
        private static ConfigurationItem AddRole(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!ItemTypes.System.Equals(path.ParentItemType))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string name = null;
            string description = null;
            bool? dualAuth = null;
            bool? makeUsersAnonymous = null;
            bool? allowMobileClientLogOn = null;
            bool? allowSmartClientLogOn = null;
            bool? allowWebClientLogOn = null;
            // These defaults apply only when a property is absent. Dual authorization and
            // anonymous PTZ also default to off, further below. A caller that omits
            // AllowMobileClientLogOn gets false, even though the AddRole form pre-fills it with
            // true.
            bool defaultAllowMobileClientLogOn = false;
            bool defaultAllowSmartClientLogon = true;
            bool defaultAllowWebClientLogOn = false;
            string defaultTimeProfilePathText = null;
            string clientLogOnTimeProfilePathText = null;
            string evidenceLockProfilePathText = null;
            // With no property array, name and description reach Role.CreateRole as null. Any
            // rejection it reports through RoleCreationException comes back to the caller as
            // PropertyInvalidException.
            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue("Name", out name);
                item.Properties.TryGetPropertyValue("Description", out description);
                item.Properties.TryGetPropertyValue("DualAuthorizationRequired", out dualAuth);
                item.Properties.TryGetPropertyValue(MakeUsersAnonymousDuringPTZSession, out makeUsersAnonymous);
                item.Properties.TryGetPropertyValue("AllowMobileClientLogOn", out allowMobileClientLogOn);
                item.Properties.TryGetPropertyValue("AllowSmartClientLogOn", out allowSmartClientLogOn);
                item.Properties.TryGetPropertyValue("AllowWebClientLogOn", out allowWebClientLogOn);
                item.Properties.TryGetPropertyValue("RoleDefaultTimeProfile", out defaultTimeProfilePathText);
                item.Properties.TryGetPropertyValue("RoleClientLogOnTimeProfile", out clientLogOnTimeProfilePathText);
                item.Properties.TryGetPropertyValue("EvidenceLockProfile", out evidenceLockProfilePathText);
            }

            var dualAuthorizationRequired = false;
            if (dualAuth.HasValue)
            {
                dualAuthorizationRequired = dualAuth.Value;
            }
            var makeUserAnonymous = false;
            if (makeUsersAnonymous.HasValue)
            {
                makeUserAnonymous = makeUsersAnonymous.Value;
            }
            if (allowMobileClientLogOn.HasValue)
            {
                defaultAllowMobileClientLogOn = allowMobileClientLogOn.Value;
            }
            if (allowSmartClientLogOn.HasValue)
            {
                defaultAllowSmartClientLogon = allowSmartClientLogOn.Value;
            }
            if (allowWebClientLogOn.HasValue)
            {
                defaultAllowWebClientLogOn = allowWebClientLogOn.Value;
            }

            try
            {
                var role = Role.CreateRole(requestContext, name, description, dualAuthorizationRequired, makeUserAnonymous, defaultAllowMobileClientLogOn, defaultAllowSmartClientLogon, defaultAllowWebClientLogOn);

                CreateRoleServerGroup(requestContext, role);


                UpdateRoleProfiles(requestContext, role, defaultTimeProfilePathText, clientLogOnTimeProfilePathText, evidenceLockProfilePathText);

                // The new role item is built with path as its parent path, and the invoke result
                // carries the new role's own path.
                var result = ConvertToRoleConfigurationItem(requestContext, path, role);

                return MethodTypesHelper.CreateInvokeResult(result, result.Path, "Result", "Success", true);
            }
            catch (RoleCreationException e)
            {
                throw new PropertyInvalidException(e.Message);
            }
        }

        /// <summary>
        /// Makes sure a view-type server group named after the role exists under a fixed parent
        /// group id. If a group with that name is found, it is reused and nothing is created. A
        /// ServerGroupNotFoundException from the lookup is treated the same as a null result, so
        /// both lead to creation. Because the match is by name only, any group already holding the
        /// role's name is reused.
        /// </summary>
        private static void CreateRoleServerGroup(IGeminiRequestContext requestContext, Role role)
        {
            try
            {
                var existingGroup = ServerGroup.QueryServerGroupByName(requestContext, "430C2FE2-B233-42DA-B508-1A22EF03383D", role.Name);
                if (existingGroup != null)
                {
                    // There is already a server group with this name. Use this one..
                    return;
                }
            }
            catch (ServerGroupNotFoundException)
            {
            }

            // The new group is sent with an empty Id and a UTC creation time, under the same fixed
            // parent id used for the lookup.
            var newGroup = new ServerGroup
            {
                Id = string.Empty,
                ParentId = "430C2FE2-B233-42DA-B508-1A22EF03383D",
                Name = role.Name,
                Description = "",
                CreatedDate = DateTime.UtcNow,
                StructureType = ServerGroup.EnumStructureType.ViewGroup,
            };
            ServerGroup.CreateServerGroup(requestContext, newGroup, false);
        }

        /// <summary>
        /// Copies the role chosen in the member selection into a new role with the given name and
        /// description. The same system-parent rule as AddRole applies. The source role id comes
        /// from GetInvokeMemberItemSelectionPath, which reads the selection made on the
        /// CreateInvokeInfoCopyRole form. This method creates no server group or profile relations
        /// itself. A RoleCreationException becomes PropertyInvalidException.
        /// </summary>
        private static ConfigurationItem CopyRole(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!ItemTypes.System.Equals(path.ParentItemType))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string name = null;
            string description = null;
            ConfigurationItemPath sourcePath = null;
            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue("Name", out name);
                item.Properties.TryGetPropertyValue("Description", out description);
                sourcePath = item.GetInvokeMemberItemSelectionPath();
            }

            try
            {
                var role = Role.CopyRole(requestContext, sourcePath.Id, name, description);

                var result = ConvertToRoleConfigurationItem(requestContext, path, role);

                return MethodTypesHelper.CreateInvokeResult(result, result.Path, "Result", "Success", true);
            }
            catch (RoleCreationException e)
            {
                throw new PropertyInvalidException(e.Message);
            }
        }

        /// <summary>
        /// Deletes the role selected on the form, then removes its evidence lock relation. The
        /// relation cleanup runs only after a successful delete. RemoveNonExistingRoleException is
        /// reported as PathNotFoundException on the selection path. The result echoes the request
        /// item without properties or children.
        /// </summary>
        private static ConfigurationItem RemoveRole(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!ItemTypes.System.Equals(path.ParentItemType))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // The role to delete is the member chosen on the form, not path. Path only has to pass
            // the system-parent check above.
            var roleToRemovePath = item.GetInvokeMemberItemSelectionPath();

            try
            {
                Role.DeleteRole(requestContext, roleToRemovePath.Id);

                RemoveRoleProfiles(requestContext, roleToRemovePath.Id);

            }
            catch (RemoveNonExistingRoleException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(roleToRemovePath.Text);
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        /// <summary>
        /// Builds the AddRole form. Name and description start empty, dual authorization and
        /// anonymous PTZ start off, and all three client logon flags start on. With
        /// TimeControlledAccessRights licensed, the default time profile is pre-set to the Always
        /// sentinel and the client logon profile to the Default sentinel, both as TimeProfile[...]
        /// path text. With EvidenceLock licensed, the evidence lock choice is pre-set to the
        /// default evidence lock profile path.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddRole(ConfigurationItem item, string methodId, bool includeTimeProfileProperties, bool includeEvidenceLockProfile)
        {
            ConfigurationItem returnItem = new ConfigurationItem
            {
                ItemType = ItemTypes.InvokeInfo,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddRole,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
            };
            List<Property> props =
                new List<Property>
                {
                    GeneralPropertyDefinitions.GetNameProperty(string.Empty),
                    GeneralPropertyDefinitions.GetDescriptionProperty(string.Empty),
                    RolesPropertyDefinition.DualAuthorizationRequiredProperty(false),
                    RolesPropertyDefinition.MakeUsersAnonymousDuringPTZSessionProperty(false),
                    RolesPropertyDefinition.AllowMobileClientLogOnProperty(true),
                    RolesPropertyDefinition.AllowSmartClientLogOnProperty(true),
                    RolesPropertyDefinition.AllowWebClientLogOnProperty(true)
                };

            if (includeTimeProfileProperties)
            {
                props.Add(RolesPropertyDefinition.TimeProfileProperty("RoleDefaultTimeProfile", string.Format(CultureInfo.InvariantCulture, "TimeProfile[{0}]", AlwaysTimeProfileId)));
                props.Add(RolesPropertyDefinition.TimeProfileProperty("RoleClientLogOnTimeProfile", string.Format(CultureInfo.InvariantCulture, "TimeProfile[{0}]", DefaultTimeProfileId)));
            }


            if (includeEvidenceLockProfile)
            {
                string evidenceLockProfileId = EvidenceLockProfileConfigurationApi.DefaultEvidenceLockProfileId.ToString();
                string evidenceLockProfilePathText = ConfigurationItemPath.CreateItemPath("EvidenceLockProfile", evidenceLockProfileId).Text;
                props.Add(RolesPropertyDefinition.EvidenceLockProfileProperty(evidenceLockProfilePathText));
            }

            returnItem.Properties = props.ToArray();
            return returnItem;
        }

        /// <summary>
        /// Starts from the generic member-selection form built over the listed members, then
        /// appends empty Name and Description properties for the copy. The property array is
        /// rebuilt through a list because arrays cannot grow in place.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoCopyRole(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            ConfigurationItem returnItem = MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardCopyRole, "PropertyCopyRole", ConfigurationApiResources.PropertyCopyRole, item, members);
            var properties = new List<Property>(returnItem.Properties);
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(string.Empty));
            properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(string.Empty));
            returnItem.Properties = properties.ToArray();
            return returnItem;
        }

        private static ConfigurationItem CreateInvokeInfoRemoveRole(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardRemoveRole, "PropertyRemoveRole", ConfigurationApiResources.PropertyRemoveRole, item, members);
        }

        /// <summary>
        /// Builds a member-selection form whose choices are all stored time profiles plus the
        /// Default and Always entries. It then pre-sets ItemSelection to the role's current legacy
        /// client login permission, so the form starts at the current choice. The path id is used
        /// as the role id, so path must name a role. A FeatureNotLicensedException from that query
        /// becomes ConfigurationFaultException.LicenseException.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoSetSmartClientTimeProfile(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            var items = GetTimeProfileItems(requestContext, path);

            // Each choice is identified by its path text. That text is what SetClientLoginTime
            // later receives in ItemSelection and passes on to UpdateRoleProfiles.
            var returnItem = MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardSetClientLoginTimeProfile, "PropertyClientLoginTimeProfile", ConfigurationApiResources.PropertyClientLoginTimeProfile, item, items, profileItem => profileItem.Path);

            try
            {
                string clientLoginPermission = Role.QueryClientLoginLegacyPermission(requestContext, path.Id);
                returnItem.Properties.SetValue("ItemSelection", clientLoginPermission);
            }
            catch (FeatureNotLicensedException)
            {
                throw new ConfigurationFaultException.LicenseException();
            }

            return returnItem;
        }

        /// <summary>
        /// The Get form takes no inputs. It carries an empty property array and only names the
        /// method to call back.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoGetSmartClientTimeProfile(ConfigurationItem item, string methodId)
        {
            var returnItem = new ConfigurationItem
            {
                ItemType = ItemTypes.InvokeInfo,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardGetClientLoginTimeProfile,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new Property[0]
            };
            return returnItem;
        }

        /// <summary>
        /// Reads the current client login time profile by reusing the Set form builder. That form's
        /// ItemSelection already holds the role's current value, so the form is returned inside a
        /// success result. GetClientTimeProfile is passed as the method id, so the embedded form
        /// names this method rather than the setter.
        /// </summary>
        private static ConfigurationItem GetClientLoginTime(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!ItemTypes.Role.Equals(path.ItemType))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            var selectedMember = CreateInvokeInfoSetSmartClientTimeProfile(requestContext, item, path, "GetClientTimeProfile");
            return MethodTypesHelper.CreateInvokeResult(selectedMember, null, "Result", "Success", true);
        }

        /// <summary>
        /// Stores the ItemSelection path text as the role's client logon time profile. A missing
        /// selection or a missing role is rejected before anything is written. The other two
        /// profile arguments are String.Empty, which UpdateRoleProfiles treats as no change, so
        /// only the client logon setting is touched.
        /// </summary>
        private static ConfigurationItem SetClientLoginTime(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!ItemTypes.Role.Equals(path.ItemType))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string clientLoginPermission = null;
            // A missing property array and a TryGetPropertyValue that returns false are both
            // reported as no selection on ItemSelection.
            if ((item.Properties == null) || !item.Properties.TryGetPropertyValue("ItemSelection", out clientLoginPermission))
            {
                throw new PropertyInvalidException("No selection.", "ItemSelection");
            }

            var role = Role.QueryRoleById(requestContext, path.Id);
            if (role == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            try
            {
                UpdateRoleProfiles(requestContext, role, String.Empty, clientLoginPermission, String.Empty);
            }
            catch (FeatureNotLicensedException)
            {
                throw new ConfigurationFaultException.LicenseException();
            }

            // We cannot return the full resulting item here. SecurityApi cannot find the object.
            // So :
            return MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success", true);
        }

        /// <summary>
        /// The choices are the Smart Client profiles, keyed by ClientProfile[id] path text with the
        /// profile name as the label, as GetClientProfileItems builds them.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoSetClientProfile(IGeminiRequestContext requestContext, ConfigurationItem item, string methodId)
        {
            var clientProfiles = GetClientProfileItems(requestContext);

            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(
                methodId,
                ConfigurationApiResources.WizardSetClientProfile,
                "PropertyClientProfile",
                ConfigurationApiResources.PropertyClientProfile,
                item,
                clientProfiles);
        }

        /// <summary>
        /// Attaches the selected client profile to the role named by path. The path must be of item
        /// type Role, and the selection must be present.
        /// </summary>
        private static ConfigurationItem SetClientProfile(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!ItemTypes.Role.Equals(path.ItemType))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string selectedItemPath = null;
            if ((item.Properties == null) || !item.Properties.TryGetPropertyValue("ItemSelection", out selectedItemPath))
            {
                throw new PropertyInvalidException("No selection.", "ItemSelection");
            }

            // A selection such as ClientProfile[<guid>] gives item type ClientProfile and that
            // guid as the id. A path of any other item type is rejected as an invalid path.
            ConfigurationItemPath newSelectionPath = ConfigurationItemPath.CreatePath(selectedItemPath);
            string clientProfileId = newSelectionPath.Id;
            if (newSelectionPath.ItemType != "ClientProfile")
            {
                throw new PathInvalidException("Invalid path");
            }

            try
            {
                // The existence query runs before the attach. An unknown id therefore raises
                // ClientProfileNotExistException, reported as an invalid ItemSelection, and
                // AttachClientProfileToRole is never called.
                ClientProfile.QueryClientProfileById(requestContext, clientProfileId);
                ClientProfile.AttachClientProfileToRole(requestContext, clientProfileId, path.Id);

                return MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success", true);
            }
            catch (ClientProfileNotExistException)
            {
                throw new PropertyInvalidException("Client profile not found", "ItemSelection");
            }
            catch (FeatureNotLicensedException)
            {
                throw new ConfigurationFaultException.LicenseException();
            }
        }


        /// <summary>
        /// Form for the time-based permission check, asking for the object path and the action id.
        /// Its method id is a literal rather than the methodId InvokeMethod received.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoQueryIsPermittedTimeBasedAction(ConfigurationItem item)
        {
            var returnItem = new ConfigurationItem
                {
                    ItemType = ItemTypes.InvokeInfo,
                    UIHint = UIHints.DirectionVertical,
                    ItemCategory = ItemCategories.Item,
                    DisplayName = ConfigurationApiResources.WizardQueryIsPermittedTimeBasedAction,
                    ParentPath = item.ParentPath,
                    Path = item.Path,
                    MethodIds = new[] { "QueryIsPermittedTimeBasedAction" },
                    Properties = new[]
                    {
                        RolesPropertyDefinition.RelatedObjectPath(),
                        RolesPropertyDefinition.ActionId(),
                    }
                };
            return returnItem;
        }

        /// <summary>
        /// Answers whether an action on an object is currently allowed by time-based security.
        /// RelatedObjectPath and ActionId must both be present. A path text that CreatePath rejects
        /// with ArgumentException is reported as an invalid RelatedObjectPath. The answer comes
        /// back as an IsPermitted property on a success result.
        /// </summary>
        private static ConfigurationItem QueryIsPermittedTimeBasedAction(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            string relatedObjectPathText;
            if (!item.Properties.TryGetPropertyValue("RelatedObjectPath", out relatedObjectPathText))
            {
                throw new PropertyInvalidException("No selection", "RelatedObjectPath");
            }

            string actionId;
            if (!item.Properties.TryGetPropertyValue("ActionId", out actionId))
            {
                throw new PropertyInvalidException("Action id missing", "ActionId");
            }

            ConfigurationItemPath relatedObjectPath;
            try
            {
                relatedObjectPath = ConfigurationItemPath.CreatePath(relatedObjectPathText);
            }
            catch (ArgumentException)
            {
                throw new PropertyInvalidException("Invalid path", "RelatedObjectPath");
            }

            SecurityManagerService securityManagerService = requestContext.GetService<SecurityManagerService>();
            var namespaceHandler = securityManagerService.GetSecurityNamespaceFromToken(requestContext, relatedObjectPath.Id);

            Guid namespaceId;
            var relatedObjectId = relatedObjectPath.Id;

            // The namespace id from the token lookup is used for both the GENERIC_READ check and
            // the time-based query. Without read access, UnauthorizedAccessException is thrown
            // before the time-based check runs.
            namespaceId = new Guid(namespaceHandler.NamespaceInfo.NamespaceId);
            if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, namespaceId, "GENERIC_READ", relatedObjectPath.Id))
            {
                throw new UnauthorizedAccessException();
            }

            var isPermitted = securityManagerService.TimeBasedSecurityIsPermitted(requestContext, namespaceId, relatedObjectId, actionId);

            return MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success", true, new[] { RolesPropertyDefinition.IsPermitted(isPermitted) });
        }

        /// <summary>
        /// Creates the source configuration item to query users with access as invoke info.
        /// </summary>
        /// <returns>Configuration item with invoke information.</returns>
        private static ConfigurationItem CreateInvokeInfoQueryUsersWithAccess(ConfigurationItem item)
        {
            var returnItem = new ConfigurationItem
            {
                ItemType = ItemTypes.InvokeInfo,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardQueryUsersWithAccess,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { "QueryUsersWithAccess" },
                Properties = new[]
                    {
                        RolesPropertyDefinition.QueryUsersWithAccessProperty(),
                        RolesPropertyDefinition.IncludeAdministratorsProperty(),
                        RolesPropertyDefinition.ExpandGroupsProperty(),
                        RolesPropertyDefinition.IncludeGroupsProperty(),
                    }
            };
            return returnItem;
        }

        /// <summary>
        /// Gets users who have access to an item or role.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <returns>Configuration item collection containing users who have access.</returns>
        private static ConfigurationItem QueryUsersWithAccess(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            // The target is given as path text in QueryUsersWithAccessPath. Its id is used both to
            // find the security namespace and as the object whose access list is read.
            string accessPathText;
            if (!item.Properties.TryGetPropertyValue("QueryUsersWithAccessPath", out accessPathText))
            {
                throw new PropertyInvalidException("No selection", "QueryUsersWithAccessPath");
            }

            // Defaults when an option is absent: administrators included, group memberships
            // expanded, Windows groups themselves excluded. bool.TryParse sets its output to false
            // when parsing fails. So an option that is present but unparseable turns off instead
            // of keeping its default.
            var includeAdmins = true;
            var expandGroups = true;
            var includegroupvalue = false;

            string includeAdministratorsProperty;
            if (item.Properties.TryGetPropertyValue("IncludeAdministrators", out includeAdministratorsProperty))
            {
                bool.TryParse(includeAdministratorsProperty, out includeAdmins);
            }
            string expandGroupsProperty;
            if (item.Properties.TryGetPropertyValue("ExpandGroups", out expandGroupsProperty))
            {
                bool.TryParse(expandGroupsProperty, out expandGroups);
            }
            string includeGroupsProperty;
            if (item.Properties.TryGetPropertyValue("IncludeGroups", out includeGroupsProperty))
            {
                bool.TryParse(includeGroupsProperty, out includegroupvalue);
            }

            ConfigurationItemPath testPath;
            try
            {
                testPath = ConfigurationItemPath.CreatePath(accessPathText);
            }
            catch (ArgumentException)
            {
                throw new PropertyInvalidException("Invalid path", "QueryUsersWithAccessPath");
            }

            var securityManagerService = requestContext.GetService<SecurityManagerService>();
            var namespaceHandler = securityManagerService.GetSecurityNamespaceFromToken(requestContext, testPath.Id);

            var itemId = testPath.Id;
            Guid namespaceId;

            // For user defined securities
            if (namespaceHandler.NamespaceInfo.UserDefined)
            {
                // GetItem checks GENERIC_READ on the item's full security path and throws when it is missing.
                var modelItem = DRARIVELItem.GetItem(requestContext, new Guid(testPath.Id));
                // For a user-defined namespace, the namespace comes from the item's FQID kind
                // rather than from the token lookup. The id passed to QueryPermissions stays
                // testPath.Id.
                namespaceHandler = securityManagerService.GetSecurityNamespace(requestContext, modelItem.FQID.Kind);
                namespaceId = new Guid(namespaceHandler.NamespaceInfo.NamespaceId);
            }
            else
            {
                namespaceId = new Guid(namespaceHandler.NamespaceInfo.NamespaceId);
                // Other namespaces need an explicit GENERIC_READ check on the object before its
                // access list is read.
                if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, namespaceId, "GENERIC_READ", testPath.Id))
                {
                    throw new UnauthorizedAccessException();
                }
            }

            var accessControlEntries =
                securityManagerService.QueryPermissions(requestContext, namespaceId, itemId);

            // Entries whose sid parses as a GUID are collected as role ids. Only those role ids
            // are expanded into members further down.
            var roleIdSet = new HashSet<Guid>();
            var sidSet = new HashSet<string>();
            foreach (var acl in accessControlEntries)
            {
                Guid sidGuid;
                if (Guid.TryParse(acl.Sid, out sidGuid))
                {
                    roleIdSet.Add(sidGuid);
                }
                else
                {
                    sidSet.Add(acl.Sid);
                }
            }

            // Add administrators by default
            if (includeAdmins)
            {
                // The HashSet keeps one copy of each id. For example, entries for role R1 and for
                // the administrator role, with includeAdmins true, still give a set of two role
                // ids.
                roleIdSet.Add(SecurityManager.AdministratorRoleId);
            }


            // Collects member sids across all roles into one set, so a user reached through
            // several roles or groups is listed once. A role component is created and disposed for
            // each role id. For each member, the identity is read with expanded or direct
            // membership according to ExpandGroups. Null identities are skipped, and a Windows
            // group is skipped entirely, Members included, unless IncludeGroups is true. A kept
            // identity adds its own sid and every sid in its Members.
            var identitySet = new HashSet<string>();
            foreach (var roleId in roleIdSet)
            {
                using (var roleComponent = requestContext.CreateRoleComponent())
                {
                    var roleMembers = roleComponent.QueryRoleMembers(roleId.ToString(), true);

                    foreach (var member in roleMembers)
                    {
                        var QueryMembership = expandGroups ? VideoOS.Management.Common.QueryMembership.Expanded : VideoOS.Management.Common.QueryMembership.Direct;
                        Identity identity = IdentityCache.ReadIdentityFromCache(requestContext, member, QueryMembership);
                        if (identity != null && (identity.Type != IdentityType.WindowsGroup || includegroupvalue))
                        {
                            identitySet.Add(identity.Sid);
                            if (identity.Members != null)
                            {
                                foreach (string member1 in identity.Members)
                                {
                                    identitySet.Add(member1);
                                }
                            }
                        }
                    }
                }
            }

            // The gathered sids are read back in one batch with no membership expansion, and each
            // identity becomes a child item of the result.
            var identities = IdentityCache.ReadIdentitiesFromCache(requestContext, identitySet.ToArray(), Management.Common.QueryMembership.None);

            var children = new List<ConfigurationItem>();

            foreach (Identity entry in identities)
            {
                var member = RoleMembersConfigurationApi.ConvertToIdentityConfigurationItem(entry);
                children.Add(member);
            }

            // ChildrenFilled marks the attached children as populated on the returned result.
            var retItem = MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success", true);
            retItem.Children = children.ToArray();
            retItem.ChildrenFilled = true;

            return retItem;
        }

        /// <summary>
        /// Applies up to three profile selections to a role, each given as path text. A null or
        /// empty text leaves that setting unchanged. Each new value is compared with the stored one
        /// and written only when it differs. Ids are parsed with new Guid, which throws
        /// FormatException for a non-GUID id. AddRole, SetItem and SetClientLoginTime all use this
        /// method.
        /// </summary>
        private static void UpdateRoleProfiles(IGeminiRequestContext requestContext, Role role, string defaultTimeProfilePathText, string clientLogOnTimeProfileText, string evidenceLockProfileText)
        {
            // Update default time profile
            if (!string.IsNullOrEmpty(defaultTimeProfilePathText))
            {
                // The Always sentinel is stored as a null default time profile id. For example,
                // TimeProfile[AlwaysTimeProfileId] stores null, while TimeProfile[<guid>] stores
                // that id. The comparison with the stored id ignores case, so an id that differs
                // only in letter case is not rewritten.
                var timeProfileId = (string)null;

                var path = ConfigurationItemPath.CreatePath(defaultTimeProfilePathText);
                if (new Guid(path.Id) != AlwaysTimeProfileId)
                {
                    timeProfileId = path.Id;
                }
                if (!string.Equals(Role.QueryDefaultTimeProfileId(requestContext, role.Id), timeProfileId, StringComparison.OrdinalIgnoreCase))
                {
                    Role.UpdateDefaultTimeProfileId(requestContext, role.Id, timeProfileId);
                }
            }

            // Update client login
            if (!string.IsNullOrEmpty(clientLogOnTimeProfileText))
            {
                // The client logon setting is stored as an id plus an inverted flag. The Default
                // sentinel becomes (null, true), the Always sentinel becomes (null, false), and
                // any other profile becomes (its id, false). FetchTimeProfileInfo reverses this
                // mapping when the role is read.
                var timeProfileId = (string)null;
                var inverted = false;

                var path = ConfigurationItemPath.CreatePath(clientLogOnTimeProfileText);
                var timeProfileIdGuid = new Guid(path.Id);

                if (timeProfileIdGuid == DefaultTimeProfileId)
                {
                    inverted = true;
                }
                else if (timeProfileIdGuid == AlwaysTimeProfileId)
                {
                    inverted = false;
                }
                else
                {
                    // Guid.ToString gives the lowercase hyphenated form, so the stored id may
                    // differ in letter case from the text the caller sent.
                    timeProfileId = timeProfileIdGuid.ToString();
                }

                // According to .net Tuples Items should start with Item1, so disabling sylecop
#pragma warning disable SA1300
                var queryClientLoginLegacyPermissionId = Role.QueryClientLoginLegacyPermissionId(requestContext, role.Id);
                // A role with no legacy client login permission record cannot be updated here. The
                // request fails and no record is created.
                if (queryClientLoginLegacyPermissionId == null)
                {
                    throw new PropertyInvalidException("Cannot update client time profile");
                }
                // Unlike the default time profile comparison, this one is case-sensitive on the
                // id, and the inverted flag must match too. Either difference triggers a write.
                if (queryClientLoginLegacyPermissionId.Item1 != timeProfileId || queryClientLoginLegacyPermissionId.Item2 != inverted)
                {
                    Role.UpdateClientLoginLegacyPermission(requestContext, role.Id, timeProfileId, inverted);
                }
#pragma warning restore SA1300
            }

            // The evidence lock profile id is looked up in the RetentionOptions system setting.
            // The matching option's Name is stored with the relation when an existing relation is
            // updated. An id with no matching option is rejected with PropertyInvalidException
            // before any relation is touched.
            if (!string.IsNullOrEmpty(evidenceLockProfileText))
            {
                var path = ConfigurationItemPath.CreatePath(evidenceLockProfileText);
                var profileId = new Guid(path.Id);

                string newRetentionTime = RetentionOptionsXmlManager.Deserialize(SystemSetting.GetSystemSetting(requestContext, "RetentionOptions")).RetentionOptions.FirstOrDefault(r => r.Id == profileId)?.Name;

                if (newRetentionTime == null)
                {
                    throw new PropertyInvalidException("EvidenceLockProfile not found");
                }

                try
                {
                    // The query serves only as an existence test. If the role already has a
                    // relation, that relation is updated, even to the default profile. On
                    // RetentionOptionRoleRelationNotExistException, a relation is created only for
                    // a non-default profile, so choosing the default for a role without a relation
                    // writes nothing.
                    RetentionOptionRoleRelation.QueryRetentionOptionRoleRelationByRoleId(requestContext, role.Id);
                    RetentionOptionRoleRelation.UpdateRetentionOptionRoleRelation(requestContext, role.Id, path.Id, newRetentionTime);
                }
                catch (RetentionOptionRoleRelationNotExistException)
                {
                    // New role, not having any relations
                    if (new Guid(path.Id) != EvidenceLockProfileConfigurationApi.DefaultEvidenceLockProfileId)
                    {
                        RetentionOptionRoleRelation.CreateRetentionOptionRoleRelation(requestContext, role.Id, path.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the role's evidence lock relation when EvidenceLock is licensed. A role that
        /// never had a relation is not an error. Without the licence, any relation is left in
        /// place.
        /// </summary>
        private static void RemoveRoleProfiles(IGeminiRequestContext requestContext, string roleId)
        {
            // Remove Evidence Lock
            if (GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "EvidenceLock"))
            {
                try
                {
                    RetentionOptionRoleRelation.QueryRetentionOptionRoleRelationByRoleId(requestContext, roleId);
                    RetentionOptionRoleRelation.DeleteRetentionOptionRoleRelation(requestContext, roleId);
                }
                catch (RetentionOptionRoleRelationNotExistException)
                {
                    // Nothing to do here
                }
            }
        }

        /// <summary>
        /// Saves changes to an existing role. A failed validation result is returned without
        /// writing anything. Absent boolean properties are passed to Role.UpdateRole as null,
        /// whereas AddRole replaces them with defaults. The role update runs before the profile
        /// updates, so a RoleUpdateException or RoleRenameException stops the profile changes. They
        /// are reported as PathNotFoundException and as an invalid Name, respectively.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // "Reuse" ValidateItem before saving. It validates well enough
            ValidateResult result = ValidateItemInternal(requestContext, item, path, parentPath);
            if (!result.ValidatedOk)
            {
                return result;
            }

            // Find properties
            string name, description;
            bool? dualAuth,
                allowMobileClientLogOn, allowSmartClientLogOn, allowWebClientLogOn;
            string defaultTimeProfilePathText, clientLogOnTimeProfilePathText;
            string evidenceLockProfilePathText;
            
            dualAuth =
                allowMobileClientLogOn = allowSmartClientLogOn = allowWebClientLogOn = null;
            defaultTimeProfilePathText = clientLogOnTimeProfilePathText = evidenceLockProfilePathText = null;

            item.Properties.TryGetPropertyValue("Name", out name);
            item.Properties.TryGetPropertyValue("Description", out description);
            item.Properties.TryGetPropertyValue("DualAuthorizationRequired", out dualAuth);
            item.Properties.TryGetPropertyValue(MakeUsersAnonymousDuringPTZSession, out bool? makeUsersAnonymous);
            item.Properties.TryGetPropertyValue("AllowMobileClientLogOn", out allowMobileClientLogOn);
            item.Properties.TryGetPropertyValue("AllowSmartClientLogOn", out allowSmartClientLogOn);
            item.Properties.TryGetPropertyValue("AllowWebClientLogOn", out allowWebClientLogOn);
            item.Properties.TryGetPropertyValue("RoleDefaultTimeProfile", out defaultTimeProfilePathText);
            item.Properties.TryGetPropertyValue("RoleClientLogOnTimeProfile", out clientLogOnTimeProfilePathText);
            item.Properties.TryGetPropertyValue("EvidenceLockProfile", out evidenceLockProfilePathText);

            Role role;
            try
            {
                role = Role.UpdateRole(requestContext, path.Id, name, description, dualAuth, makeUsersAnonymous, allowMobileClientLogOn, allowSmartClientLogOn, allowWebClientLogOn);
                UpdateRoleProfiles(requestContext, role, defaultTimeProfilePathText, clientLogOnTimeProfilePathText, evidenceLockProfilePathText);
            }
            catch (RoleUpdateException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            catch (RoleRenameException e)
            {
                throw new PropertyInvalidException(e.Message, "Name");
            }
            // A fresh result is built from the updated role under parentPath, replacing the
            // validation result.
            result = new ValidateResult();
            result.ValidatedOk = true;
            result.ResultItem = ConvertToRoleConfigurationItem(requestContext, parentPath, role);
            return result;
        }

        /// <summary>
        /// Public entry point for validation. The work is done in ValidateItemInternal, which
        /// SetItem also calls before saving.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            return ValidateItemInternal(requestContext, item, path, parentPath);
        }

        /// <summary>
        /// Checks a proposed change to one role without writing it. Folder paths throw
        /// NotSupportedException, and a role path must name an existing role. Field checks are
        /// delegated to Role.UpdateRoleValidation. When present, the two time profile texts must
        /// parse to paths of item type TimeProfile. On success, the incoming item itself is
        /// returned as the result item.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            if (parentPath == null)
            {
                throw new ArgumentNullException("parentPath");
            }
            ThrowIfPathInvalid(path);
            // parentPath is held to the same rule: a folder parent must sit under the system item,
            // and an item parent must have a GUID id.
            ThrowIfPathInvalid(parentPath);

            if (!path.IsFolder)
            {
                var role = Role.QueryRoleById(requestContext, path.Id);
                if (role == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                // Find properties
                string name = null, description = null;
                bool? dualAuth, makeUsersAnonymous,
                    allowMobileClientLogOn, allowSmartClientLogOn, allowWebClientLogOn;
                string defaultTimeProfilePathText, clientLogOnTimeProfilePathText;

                dualAuth = makeUsersAnonymous =
                    allowMobileClientLogOn = allowSmartClientLogOn = allowWebClientLogOn = null;
                defaultTimeProfilePathText = clientLogOnTimeProfilePathText = null;

                if (item.Properties != null)
                {
                    item.Properties.TryGetPropertyValue("Name", out name);
                    item.Properties.TryGetPropertyValue("Description", out description);
                    item.Properties.TryGetPropertyValue("DualAuthorizationRequired", out dualAuth);
                    item.Properties.TryGetPropertyValue(MakeUsersAnonymousDuringPTZSession, out makeUsersAnonymous);
                    item.Properties.TryGetPropertyValue("AllowMobileClientLogOn", out allowMobileClientLogOn);
                    item.Properties.TryGetPropertyValue("AllowSmartClientLogOn", out allowSmartClientLogOn);
                    item.Properties.TryGetPropertyValue("AllowWebClientLogOn", out allowWebClientLogOn);
                    item.Properties.TryGetPropertyValue("RoleDefaultTimeProfile", out defaultTimeProfilePathText);
                    item.Properties.TryGetPropertyValue("RoleClientLogOnTimeProfile", out clientLogOnTimeProfilePathText);
                }

                try
                {
                    Role.UpdateRoleValidation(requestContext, path.Id, name, description, dualAuth, makeUsersAnonymous, allowMobileClientLogOn, allowSmartClientLogOn, allowWebClientLogOn);


                    if (!string.IsNullOrEmpty(defaultTimeProfilePathText))
                    {
                        var path1 = ConfigurationItemPath.CreatePath(defaultTimeProfilePathText);
                        if (!ItemTypes.TimeProfile.Equals(path1.ItemType))
                        {
                            throw new PropertyInvalidException("ItemType must be TimeProfile", "RoleDefaultTimeProfile");
                        }
                    }

                    if (!string.IsNullOrEmpty(clientLogOnTimeProfilePathText))
                    {
                        var path1 = ConfigurationItemPath.CreatePath(clientLogOnTimeProfilePathText);
                        if (!ItemTypes.TimeProfile.Equals(path1.ItemType))
                        {
                            throw new PropertyInvalidException("ItemType must be TimeProfile", "RoleClientLogOnTimeProfile");
                        }
                    }

                    return new ValidateResult { ValidatedOk = true, ResultItem = item };
                }
                catch (ArgumentNullException e)
                {
                    // ArgumentNullException has to be caught before ArgumentException because it
                    // derives from it. Both go through ErrorHelper.CreateValidateResult, which may
                    // turn the exception into a failed ValidateResult tied to item.Properties. A
                    // null answer rethrows the original exception with its stack trace intact.
                    ValidateResult argument = ErrorHelper.CreateValidateResult(e, item.Properties);
                    if (argument != null)
                        return argument;
                    throw;
                }
                catch (ArgumentException e)
                {
                    ValidateResult argument = ErrorHelper.CreateValidateResult(e, item.Properties);
                    if (argument != null)
                        return argument;
                    throw;
                }
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Lists the selectable time profiles: all stored profiles first, then synthetic entries
        /// for the Default and Always sentinels. A null id list is reported as
        /// PathNotFoundException on the given path. An empty list skips the profile query but still
        /// yields the two synthetic entries. Each entry is parented to the given path and carries
        /// only its id.
        /// </summary>
        private static ConfigurationItem[] GetTimeProfileItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            var result = new List<ConfigurationItem>();

            var profileIds = TimeProfile.QueryTimeProfileIds(requestContext);
            if (profileIds == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            if (profileIds.Length > 0)
            {
                foreach (var profile in TimeProfile.QueryTimeProfiles(requestContext, profileIds))
                {
                    result.Add(ConvertToTimeProfileConfigurationItem(path, profile));
                }
            }

            // Add default and 'Always' profiles.
            var profile2 = new TimeProfile
            {
                Id = DefaultTimeProfileId.ToString(),
                Name = "Default",
                Description = ConfigurationApiResources.PropertyDefaultClientLoginTimeProfileDescription
            };
            result.Add(ConvertToTimeProfileConfigurationItem(path, profile2));

            var profile3 = new TimeProfile
            {
                Id = AlwaysTimeProfileId.ToString(),
                Name = "Always",
                Description = ConfigurationApiResources.PropertyDefaultClientLoginTimeProfileDescription
            };
            result.Add(ConvertToTimeProfileConfigurationItem(path, profile3));

            return result.ToArray();
        }

        /// <summary>
        /// Maps ClientProfile[id] path text to the profile name for every Smart Client profile.
        /// SetClientProfile expects this same path text back in ItemSelection. A repeated id would
        /// make Dictionary.Add throw ArgumentException.
        /// </summary>
        private static Dictionary<string, string> GetClientProfileItems(IGeminiRequestContext requestContext)
        {
            string[] clientProfileIds = ClientProfile.QueryClientProfileIds(requestContext, ClientProfileType.SmartClientProfile);

            var items = new Dictionary<string, string>();
            foreach (ClientProfile clientProfile in ClientProfile.QueryClientProfilesByIds(requestContext, clientProfileIds))
            {
                items.Add(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "ClientProfile[{0}]",
                        clientProfile.Id),
                    clientProfile.Name);
            }

            return items;
        }

        /// <summary>
        /// A folder path is valid only under the system item, and any other path must carry a GUID
        /// id. For example, a folder path whose parent is a role fails the first rule, and
        /// Role[abc] fails the second.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!ItemTypes.System.Equals(path.ParentItemType))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }
            }
            else if (!path.Id.IsGuid())
            {
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }

        /// <summary>
        /// Turns a role into its configuration item, with the path built from the Role item type
        /// and the role id. Ten basic properties are always present. With includeProfiles, it adds
        /// the Smart Client profile path; the evidence lock profile when EvidenceLock is licensed;
        /// and both time profiles when TimeControlledAccessRights is licensed and the role is not
        /// the administrator role. These extra properties each need further queries, which
        /// GetChildItems avoids by passing false.
        /// </summary>
        private static ConfigurationItem ConvertToRoleConfigurationItem(IGeminiRequestContext requestContext, ConfigurationItemPath parentPath, Role role, bool includeProfiles = true)
        {
            var item = new ConfigurationItem
            {
                ItemType = ItemTypes.Role,
                UIHint = UIHints.DirectionHorizontal,
                ItemCategory = ItemCategories.Item,
                DisplayName = role.Name,
                ParentPath = parentPath.Text,
            };
            item.Path = ConfigurationItemPath.CreateItemPath(item.ItemType, role.Id).Text;

            var properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(role.Id));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(role.Name));
            properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(role.Description));
            properties.Add(RolesPropertyDefinition.RoleTypeProperty(role.Type));
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(role.LastModified));
            properties.Add(RolesPropertyDefinition.DualAuthorizationRequiredProperty(role.DualAuthorizationRequired));
            properties.Add(RolesPropertyDefinition.MakeUsersAnonymousDuringPTZSessionProperty(role.ShowPtzReservedNameAsAnonymous));
            properties.Add(RolesPropertyDefinition.AllowMobileClientLogOnProperty(role.AllowMobileClientLogOn));
            properties.Add(RolesPropertyDefinition.AllowSmartClientLogOnProperty(role.AllowSmartClientLogOn));
            properties.Add(RolesPropertyDefinition.AllowWebClientLogOnProperty(role.AllowWebClientLogOn));

            if (includeProfiles)
            {
                string clientProfileId = ClientProfile.QueryClientProfileIdByRoleId(requestContext, ClientProfileType.SmartClientProfile, role.Id);

                string clientProfilePathText = ConfigurationItemPath.CreateItemPath("ClientProfile", clientProfileId).Text;
                properties.Add(RolesPropertyDefinition.ClientProfileProperty(clientProfilePathText));

                // If EvidenceLock license feature is available, return relation associated to Role
                if (GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "EvidenceLock"))
                {
                    string retentionOptionRoleRelationId;
                    try
                    {
                        // A role without a relation shows the default evidence lock profile. This
                        // matches UpdateRoleProfiles, which creates no relation when such a role
                        // is given the default.
                        retentionOptionRoleRelationId = RetentionOptionRoleRelation.QueryRetentionOptionRoleRelationByRoleId(requestContext, role.Id).IdRetention;
                    }
                    catch (RetentionOptionRoleRelationNotExistException)
                    {
                        // Set relation to default value (i.e. none)
                        retentionOptionRoleRelationId = EvidenceLockProfileConfigurationApi.DefaultEvidenceLockProfileId.ToString();
                    }
                    string retentionOptionRoleRelationPathText = ConfigurationItemPath.CreateItemPath("EvidenceLockProfile", retentionOptionRoleRelationId).Text;
                    properties.Add(RolesPropertyDefinition.EvidenceLockProfileProperty(retentionOptionRoleRelationPathText));
                }
            }

            // The administrator role is matched case-insensitively against the formatted
            // AdministratorRoleId. When it matches, no time profile properties are added.
            if (includeProfiles &&
                GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "TimeControlledAccessRights") &&
                !role.Id.Equals(SecurityManager.AdministratorRoleId.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                properties.AddRange(FetchTimeProfileInfo(requestContext, role.Id));
            }

            item.Properties = properties.ToArray();

            // Create list of MethodIds, so that clients can query method information from this item.
            var methodIdList = new List<string>()
            {
                // If license is missing, method will fail. This is expected behavior
                "SetClientTimeProfile", "GetClientTimeProfile", "SetClientProfile"
            };
            // ChangeOverallSecurityPermissions is offered for every role except the administrator
            // role, so that role lists three methods instead of four.
            if (!role.Id.Equals(SecurityManager.AdministratorRoleId.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                methodIdList.Add("ChangeOverallSecurityPermissions");
            }
            item.MethodIds = methodIdList.ToArray();

            return item;
        }

        /// <summary>
        /// Reads both time profile settings back as TimeProfile[...] path text, reversing the
        /// mapping done by UpdateRoleProfiles. For client logon, a missing record shows as Always.
        /// A record with a null id shows as Default when inverted and Always otherwise, and a
        /// record with an id shows that profile. For example, a stored (null, true) gives
        /// TimeProfile[DefaultTimeProfileId].
        /// </summary>
        private static List<Property> FetchTimeProfileInfo(IGeminiRequestContext requestContext, string roleId)
        {
            string timeProfileId = Role.QueryDefaultTimeProfileId(requestContext, roleId);

            // Default profile (when DB entry is null)
            string defaultTimeProfilePathText = ConfigurationItemPath.CreateItemPath("TimeProfile", string.IsNullOrEmpty(timeProfileId) ? AlwaysTimeProfileId.ToString() : timeProfileId).Text;

            var queryClientLoginLegacyPermissionId = Role.QueryClientLoginLegacyPermissionId(requestContext, roleId);
            string clientLogOnTimeProfilePathText;
            if (queryClientLoginLegacyPermissionId == null)
            {
                clientLogOnTimeProfilePathText = ConfigurationItemPath.CreateItemPath("TimeProfile", AlwaysTimeProfileId.ToString()).Text;
            }
            else if (queryClientLoginLegacyPermissionId.Item1 == null)
            {
                clientLogOnTimeProfilePathText = ConfigurationItemPath.CreateItemPath("TimeProfile", (queryClientLoginLegacyPermissionId.Item2 ? DefaultTimeProfileId : AlwaysTimeProfileId).ToString()).Text;
            }
            else
            {
                clientLogOnTimeProfilePathText = ConfigurationItemPath.CreateItemPath("TimeProfile", queryClientLoginLegacyPermissionId.Item1).Text;
            }

            return new List<Property>
                    {
                        RolesPropertyDefinition.TimeProfileProperty("RoleDefaultTimeProfile", defaultTimeProfilePathText),
                        RolesPropertyDefinition.TimeProfileProperty("RoleClientLogOnTimeProfile", clientLogOnTimeProfilePathText),
                    };
        }

        /// <summary>
        /// Builds the minimal time profile item offered as a selectable member: display name, a
        /// path built from the TimeProfile type and the profile id, and an Id property only.
        /// </summary>
        private static ConfigurationItem ConvertToTimeProfileConfigurationItem(ConfigurationItemPath parentPath, TimeProfile profile)
        {
            var item = new ConfigurationItem
            {
                ItemType = ItemTypes.TimeProfile,
                ItemCategory = ItemCategories.Item,
                DisplayName = profile.Name,
                ParentPath = parentPath.Text,
            };
            item.Path = ConfigurationItemPath.CreateItemPath(item.ItemType, profile.Id).Text;

            var properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(profile.Id));
            item.Properties = properties.ToArray();
            return item;
        }
    }
}
