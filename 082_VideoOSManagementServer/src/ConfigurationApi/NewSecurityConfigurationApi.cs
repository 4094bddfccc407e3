/*
 * Reads and writes one user's permissions on a non-device object as configuration item properties.
 * ChangeSecurityPermissions resolves the object's security namespace from its id. It sorts each
 * property into a permission to grant, a permission to revoke, or a per-action time profile choice
 * (keys ending in TimeProfile), and applies them in that order. It then reloads the namespace and
 * builds the result. CreateSecurityPermissionProperties works the other way: it lists the stored
 * entries with their time profiles, then fills in None for namespace actions that have no entry.
 * Both directions use the same choice strings: "Always", "Default", or a TimeProfile item path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal abstract class NewSecurityConfigurationApi : SecurityConfigurationApiBase
    {
        /// <summary>
        /// Per item type, the actions that also get a "&lt;action&gt;TimeProfile" property when
        /// read. It is indexed directly by item type, so the object's item type must be a key here.
        /// </summary>
        private static Dictionary<string, List<string>> _itemTypeActionsWithTimeProfile = new Dictionary<string, List<string>>()
        {
            {"VideoWall", new List<string>{"OPERATE", "PLAYBACK" } },
            {"UserDefinedEvent", new List<string>{"TRIGGER" } },
        };

        /// <summary>
        /// Updates security permissions for non-device resource types.
        /// </summary>
        /// <param name="requestContext">The request context to use for queries</param>
        /// <param name="item">The item with updated values</param>
        /// <param name="path">The path to the resource</param>
        /// <param name="userPath">The path to the user</param>
        /// <returns>The item</returns>
        protected override ConfigurationItem ChangeSecurityPermissions(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath userPath)
        {
            // The object's id is used as the namespace token. If no namespace matches, the path is
            // reported as not found before any property is read.
            IGeminiSecurityNamespace activeSecurityNamespace =
                requestContext.GetService<SecurityManagerService>().GetSecurityNamespaceFromToken(requestContext, path.Id);

            if (activeSecurityNamespace == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            List<AccessControlEntry> accessControlEntriesToAdd = new List<AccessControlEntry>();
            List<AccessControlEntry> accessControlEntriesToRemove = new List<AccessControlEntry>();
            // Keyed by action id, without the TimeProfile suffix. Add throws if the same action
            // arrives twice.
            Dictionary<string, AccessControlTimeProfile> accessControlTimeProfilesToChange = new Dictionary<string, AccessControlTimeProfile>();

            foreach (var property in item.Properties)
            {
                // The entry carrying the user path identifies whose permissions change; it is not
                // itself a permission.
                if(property.Key.Equals(UserPath,StringComparison.Ordinal))
                {
                    continue;
                }
                else if (property.Key.EndsWith("TimeProfile", StringComparison.Ordinal))
                {
                    // The value is validated before it is parsed below, so an invalid choice is
                    // rejected before anything is written.
                    ValidateDeviceTimeProfileProperty(requestContext, property);

                    // Strips the 11-character "TimeProfile" suffix, e.g. "OPERATETimeProfile"
                    // becomes "OPERATE".
                    string actionId = property.Key.Substring(0, property.Key.Length - 11);
                    bool isDefault;
                    string tpId = null;
                    // "Default" marks the default profile, and "Always" means no profile id and
                    // not default. Any other value is read as an item path, and its Id becomes the
                    // profile id.
                    if (property.Value == "Default")
                        isDefault = true;
                    else if (property.Value == "Always")
                        isDefault = false;
                    else
                    {
                        isDefault = false;
                        tpId = ConfigurationItemPath.CreatePath(property.Value).Id;
                    }

                    accessControlTimeProfilesToChange.Add(actionId, new AccessControlTimeProfile
                    {
                        IsDefaultTimeProfile = isDefault,
                        TimeProfileId = tpId,
                    });
                }
                else
                {
                    // Reject properties that are not actions configured on the security namespace
                    if (!activeSecurityNamespace.NamespaceInfo.Actions.Any(f => f.Name.Equals(property.Key)))
                    {
                        throw new PropertyInvalidException("Security property not supported on configuration item.", property.Key);
                    }

                    try
                    {
                        bool isRemoval;
                        // A FormatException from parsing the property value is turned into
                        // PropertyInvalidException for this key.
                        AccessControlEntry entry = CreateAccessControlEntryFromProperty(property, userPath.Id, out isRemoval);

                        if (isRemoval)
                        {
                            accessControlEntriesToRemove.Add(entry);
                        }
                        else
                        {
                            accessControlEntriesToAdd.Add(entry);
                        }
                    }
                    catch (FormatException)
                    {
                        throw new PropertyInvalidException("Invalid property", property.Key);
                    }
                }
            }

            // The display name is looked up once and passed to every write below.
            var objectName = requestContext.GetNameLookupService().GetObjectName(requestContext, activeSecurityNamespace.NamespaceInfo.NamespaceId, path.Id);
            
            if (accessControlEntriesToAdd.Count > 0)
            {
                requestContext.GetService<SecuredSecurityManager>().AddPermissions(requestContext, activeSecurityNamespace, path.Id, objectName, accessControlEntriesToAdd.ToArray());
            }

            if (accessControlEntriesToRemove.Count > 0)
            {
                // A revoked action drops its pending time profile change, so no time profile is
                // written for a permission that is being removed in the same request.
                foreach(var ace in accessControlEntriesToRemove)
                {
                    accessControlTimeProfilesToChange.Remove(ace.ActionId);
                }

                requestContext.GetService<SecuredSecurityManager>().RemovePermissions(requestContext, activeSecurityNamespace, path.Id, objectName, accessControlEntriesToRemove.ToArray());
            }

            // Runs after the permission writes, so a granted action already has its entry when its
            // time profile is set.
            if (accessControlTimeProfilesToChange.Any())
            {
                UpdateTimeProfiles(requestContext, accessControlTimeProfilesToChange, path, userPath, objectName);
            }

            // Reloaded after all writes and before the result is built from this namespace.
            activeSecurityNamespace.ForceNamespaceReload(requestContext);
            return ConstructPermissionChangeResult(requestContext, item, path, userPath, activeSecurityNamespace);
        }

        /// <summary>
        /// Writes one time profile entry per action id for the given user and object. The namespace
        /// is looked up again from the object id rather than passed in.
        /// </summary>
        private static void UpdateTimeProfiles(IGeminiRequestContext requestContext, Dictionary<string, AccessControlTimeProfile> timeProfileChanges, ConfigurationItemPath path, ConfigurationItemPath userPath, string objectName)
        {
            var securityManager = requestContext.GetService<SecuredSecurityManager>();
            var securityManagerService = requestContext.GetService<SecurityManagerService>(); 
            var securityNamespace = securityManagerService.GetSecurityNamespaceFromToken(requestContext, path.Id);

            foreach (var key in timeProfileChanges.Keys)
            {
                var tpEntry = timeProfileChanges[key];
                securityManager.AddUpdateAccessControlTimeProfileEntry(requestContext, securityNamespace, path.Id, objectName, userPath.Id, key,
                    tpEntry.TimeProfileId, tpEntry.IsDefaultTimeProfile);
            }
        }

        protected override Property[] CreateSecurityPermissionProperties(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace, ConfigurationItemPath objectPath, string userId, bool isSettable)
        {
            string targetObjectId = objectPath.Id;
            // Each result pairs an entry with its time profile; the profile part is null when none
            // is stored.
            List<Tuple<AccessControlEntry, AccessControlTimeProfile>> results = requestContext.GetService<SecurityManagerService>().QueryAccessEntryAndTimeProfile(requestContext, securityNamespace.NamespaceInfo.NamespaceGuid, targetObjectId, userId);
            ValueTypeInfo[] profiles = BuildTimeProfileEnum(requestContext);
            List<Property> properties = new List<Property>();

            foreach ((AccessControlEntry ace, AccessControlTimeProfile actp) in results)
            {
                // ItemTypeActionsToExclude is indexed by item type, so the type must be a key
                // there too.
                if (!ItemTypeActionsToExclude[objectPath.ItemType].Contains(ace.ActionId))
                {
                    properties.Add(CreateAccessControlEntryProperty(ace, securityNamespace.NamespaceInfo.Name, isSettable));

                    if (_itemTypeActionsWithTimeProfile[objectPath.ItemType].Contains(ace.ActionId))
                    {
                        string propertyKey = ace.ActionId + "TimeProfile";
                        // With no stored profile, the action is reported as "Default".
                        if(actp == null)
                        {
                            properties.Add(SecurityActionTimeProfileProperty("Default", securityNamespace.NamespaceInfo.Name, propertyKey, true, profiles));
                        }
                        else
                        {
                            // Default flag wins; otherwise a null profile id means "Always". Any
                            // other id becomes a TimeProfile item path, the same form that
                            // ChangeSecurityPermissions parses back.
                            string profileString = actp.IsDefaultTimeProfile ? "Default" : actp.TimeProfileId == null ? "Always" : ConfigurationItemPath.CreateItemPath("TimeProfile", actp.TimeProfileId).Text;
                            properties.Add(SecurityActionTimeProfileProperty(profileString, securityNamespace.NamespaceInfo.Name, propertyKey, true, profiles));

                        }
                    }
                }
            }

            // Second pass so that every non-excluded namespace action appears once. Actions
            // without a stored entry are reported as None; the key match ignores case.
            foreach (ActionDefinition actionDefinition in securityNamespace.NamespaceInfo.Actions)
            {
                if (!ItemTypeActionsToExclude[objectPath.ItemType].Contains(actionDefinition.Name))
                {
                    if (!properties.Any(f => f.Key.Equals(actionDefinition.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        string configuredActionDisplayName = securityNamespace.NamespaceInfo.Actions.FirstOrDefault(a => a.Name == actionDefinition.Name)?.DisplayName;
                        properties.Add(SecurityActionProperty(SecurityValue.None, securityNamespace.NamespaceInfo.Name, actionDefinition.Name, isSettable, configuredActionDisplayName));
                    }
                }
            }

            return properties.ToArray();
        }

        /// <summary>
        /// Choice list for time profile properties: "Always" and "Default" first, then one entry
        /// per time profile. Each carries its name as display text and its TimeProfile path, with
        /// the id lowercased, as value.
        /// </summary>
        private static ValueTypeInfo[] BuildTimeProfileEnum(IGeminiRequestContext requestContext)
        {
            List<ValueTypeInfo> profileNamesPath = new List<ValueTypeInfo>();
            profileNamesPath.Add(new ValueTypeInfo
            {
                Name = "Always",
                Value = "Always"
            });
            profileNamesPath.Add(new ValueTypeInfo
            {
                Name = "Default",
                Value = "Default"
            });

            foreach (var timeProfile in requestContext.CreateTimeProfileComponent().QueryTimeProfiles())
            {
                var profilePath = ConfigurationItemPath.CreateItemPath("TimeProfile", timeProfile.Id.ToLower(CultureInfo.InvariantCulture));
                profileNamesPath.Add(new ValueTypeInfo
                {
                    Name = timeProfile.Name,
                    Value = profilePath.Text
                });
            }

            return profileNamesPath.ToArray();
        }

        private static Property CreateAccessControlEntryProperty(AccessControlEntry accessControlEntry, string securityNamespaceName, bool isSettable)
        {
            // A denying entry is shown as None rather than a separate deny value; everything else
            // is Allow. The display name is left empty.
            SecurityValue securityValue = SecurityValue.Allow;
            if (accessControlEntry.AccessDeny)
            {
                securityValue = SecurityValue.None;
            }

            return SecurityActionProperty(securityValue, securityNamespaceName, accessControlEntry.ActionId, isSettable, "");
        }
    }
}
