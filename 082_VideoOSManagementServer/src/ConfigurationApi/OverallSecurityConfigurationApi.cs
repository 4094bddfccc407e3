/*
 * Implements the ChangeOverallSecurityPermissions configuration method for a role as a three-step
 * exchange. A call with an item that is not an InvokeInfo returns an InvokeInfo that lets the
 * caller pick a security namespace. A second call carrying only that namespace property returns an
 * InvokeInfo listing each action of the namespace as Allow, Deny or None for the role. A third
 * call carrying action properties applies them through the secured security manager and returns a
 * read-only InvokeResult. The namespace id travels between steps in the SecurityNamespace
 * property, and permissions are always read and written at the namespace root "/" with the role id
 * as Sid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.Common.RestApi.Client;
using VideoOS.Common.Integration.Security;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    public static class OverallSecurityConfigurationApi
    {        
        /// <summary>
        /// Namespace GUIDs that GetNamespaces drops from the selectable list, matched against each
        /// namespace's NamespaceGuid; as a public static collection it is shared by every request.
        /// </summary>
        public static ICollection<Guid> PluginToExclude = new List<Guid>
        {
            new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E"),
            new Guid("E125597A-ECAF-40A1-99E6-24BB9D45A09E"),
            new Guid("6f714690-e09f-4d6a-a0ca-9f913ca125e8"),
            new Guid("31272566-417E-45B7-B17D-8F591B1E9461"),
            new Guid("bb78769d-79c7-4a12-bd6e-491f61327f3b"),
            new Guid("32c415c6-6ddb-4931-ae35-e971590dd8b6"),
            new Guid("9947f340-397c-483b-9e03-f27253f7f403"),
            new Guid("32DC3EC5-FD0F-4C12-899B-EC62E077D101"),
            new Guid("24a01849-a322-4ad3-8284-0ebceb1a8036"),
            new Guid("61768c74-942c-4125-af52-577d23ac7a74"),
            new Guid("DBB3A246-122E-498D-A804-6363A154A127"),
            new Guid("bb529de8-608e-4ebb-b796-889504e54670")
        };

        /// <summary>
        /// Incoming property values are compared with these names by ordinal string equality, so a
        /// value such as "allow" in lower case is rejected as invalid.
        /// </summary>
        public enum OverallSecurityValue
        {
            None, 
            Allow, 
            Deny
        }

        /// <summary>
        /// Key of the property that carries the chosen namespace id through all three steps; it is
        /// the one property in an action request that is not an action name.
        /// </summary>
        public const string SecurityNamespaceKey = "SecurityNamespace";

        internal static ConfigurationItem InvokeSecurityMethod(IGeminiRequestContext requestContext, ConfigurationItem item, 
            ConfigurationItemPath path, string methodId)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            if (item == null)
                throw new ArgumentNullException("item");

            if (path == null)
                throw new ArgumentNullException("path");

            if (methodId == null)
                throw new ArgumentNullException("methodId");

            // Whether the caller sent back an InvokeInfo decides between the namespace-selection
            // step and the later steps.
            bool invokeInfo = string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal);

            // A folder path falls through to the same unknown-method exception as any other method
            // id.
            if (methodId.Equals("ChangeOverallSecurityPermissions", StringComparison.Ordinal) && !path.IsFolder)
            {
                // The path id is used as the role id here and later as the Sid of every access
                // control entry.
                var role = Role.QueryRoleById(requestContext, path.Id);

                if (role == null)
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);

                // The administrator role id is compared as a string, ignoring case, so differently
                // cased ids are still refused.
                if (role.Id.Equals(SecurityManager.AdministratorRoleId.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    throw new NotSupportedException("Not possible to set security on administrator role.");
                }
                // Step one: no namespace has been chosen yet, so only the selection list is
                // returned.
                if (!invokeInfo)
                {
                    return CreateInvokeInfoChangeOverallSecurityPermissionsNamespaceSelection(requestContext, item, methodId);
                }
                string namespaceId;
                if (!item.Properties.TryGetPropertyValue(SecurityNamespaceKey, out namespaceId))
                    throw new PropertyInvalidException("Namespace property missing.", SecurityNamespaceKey);

                if (string.IsNullOrEmpty(namespaceId))
                    throw new PropertyInvalidException("Namespace not found", SecurityNamespaceKey);

                // Step two when the namespace is the only property, returning the current
                // permissions; any extra properties mean step three, which applies them.
                if (item.Properties.Length == 1)
                    return CreateInvokeInfoItemChangeOverallSecurityPermissions(requestContext, item, path, methodId, namespaceId);

                return ChangeOverallSecurityPermissions(requestContext, item, path, namespaceId);
            }

            // Reached for any methodId other than ChangeOverallSecurityPermissions and for folder
            // paths.
            throw new ArgumentException("Unknown methodId:" + methodId, "methodId");
        }

        private static ConfigurationItem ChangeOverallSecurityPermissions(IGeminiRequestContext requestContext,
            ConfigurationItem item, ConfigurationItemPath path, string namespaceId)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (item == null)
                throw new ArgumentNullException("item");
            if (path == null)
                throw new ArgumentNullException("path");
            if (namespaceId == null)
                throw new ArgumentNullException("namespaceId");


            Guid namespaceGuid;
            // The namespace id must be a GUID before the security manager is asked for it.
            if (!Guid.TryParse(namespaceId, out namespaceGuid))
                throw new PropertyInvalidException("Security namespace is invalid", namespaceId);

            var securityManager = requestContext.GetService<SecurityManagerService>();
            var securityNamespace = securityManager.GetSecurityNamespace(requestContext, namespaceGuid);

            if (securityNamespace == null)
                throw new PropertyInvalidException("Security namespace not found", namespaceId);

            SecurityNamespaceInfo namespaceInfo = securityNamespace.NamespaceInfo;
            var newAccessControlEntries = new List<AccessControlEntry>();
            var removeAccessControlEntries = new List<AccessControlEntry>();

            // Every property other than SecurityNamespace must name an action of the namespace
            // exactly, using case-sensitive comparison, or the whole request fails before anything
            // is changed.
            foreach (var property in item.Properties)
            {
                if (!property.Key.Equals(SecurityNamespaceKey, StringComparison.Ordinal))
                {
                    if (!namespaceInfo.Actions.Any(f => f.Name.Equals(property.Key)))
                        throw new PropertyInvalidException("Security property not supported on configuration item.", property.Key);

                    try
                    {
                        bool removed;
                        var accessControlEntry = CreateAccessControlEntryFromProperty(property, path.Id, out removed);
                        if (removed)
                        {
                            removeAccessControlEntries.Add(accessControlEntry);
                        }
                        else
                        {
                            newAccessControlEntries.Add(accessControlEntry);
                        }
                    }
                    catch (FormatException)
                    {
                        throw new PropertyInvalidException("Invalid property", property.Key);
                    }
                }
            }
            // For each Allow or Deny entry the entry with the opposite flag is queued for removal,
            // so setting Deny on an action also drops any Allow on it.
            List<AccessControlEntry> removeAccessControlEntriesOpposite = new List<AccessControlEntry>();
            foreach (AccessControlEntry entry in newAccessControlEntries)
            {
                AccessControlEntry oppositeDeny = new AccessControlEntry
                {
                    AccessDeny = !entry.AccessDeny,
                    ActionId = entry.ActionId,
                    Sid = entry.Sid
                };
                removeAccessControlEntriesOpposite.Add(oppositeDeny);
            }
            // Entries from None values carry AccessDeny false, so their opposite is the deny
            // entry; together they clear both kinds of permission for that action.
            foreach (AccessControlEntry entry in removeAccessControlEntries)
            {
                AccessControlEntry oppositeAllow = new AccessControlEntry
                {
                    AccessDeny = !entry.AccessDeny,
                    ActionId = entry.ActionId,
                    Sid = entry.Sid
                };
                removeAccessControlEntriesOpposite.Add(oppositeAllow);
            }
            // Example: Read=Deny and Write=None gives an add list of {Read, deny} and a remove
            // list of {Write, allow}, {Read, allow}, {Write, deny} and {Read, deny}.
            removeAccessControlEntries.AddRange(removeAccessControlEntriesOpposite);
            removeAccessControlEntries.AddRange(newAccessControlEntries);

            // The add and remove lists go to one call, at the namespace root "/" with an empty
            // second path argument.
            requestContext.GetService<SecuredSecurityManager>()
                .AddRemovePermissions(requestContext, securityNamespace, "/", "", newAccessControlEntries.ToArray(), removeAccessControlEntries.ToArray());

            var result = new ConfigurationItem();
            result.ItemType = "InvokeResult";
            result.UIHint = "DirectionHorizontal";
            result.ItemCategory = ItemCategories.Item;
            result.DisplayName = ConfigurationApiResources.MethodChangeOverallSecurityPermissions;
            result.ParentPath = item.ParentPath;
            result.Path = item.Path;

            var properties = new List<Property>();
            // Single throws unless exactly one incoming property has the namespace key, ignoring
            // case; its options are narrowed to the chosen namespace so it displays alone.
            var valueTypeInfos =
                item.Properties.Single(p => p.Key.Equals(SecurityNamespaceKey, StringComparison.OrdinalIgnoreCase)).ValueTypeInfos
                    .Where(v => v.Value.Equals(namespaceId, StringComparison.OrdinalIgnoreCase));

            properties.Add(RolesPropertyDefinition.NamespaceProperty(namespaceId, false, valueTypeInfos.ToArray()));
            // The permissions are queried again after the change, so the result shows the stored
            // state rather than the request.
            properties.AddRange(CreateOverallSecurityPermissionProperties(requestContext, path, namespaceId, false));

            result.Properties = properties.ToArray();
            // An empty method list ends the exchange; no further invoke is offered.
            result.MethodIds = new string[0];
            return result;
        }

        private static AccessControlEntry CreateAccessControlEntryFromProperty(Property property, string roleId, out bool removed)
        {
            var result = new AccessControlEntry();
            // For a None value the AccessDeny flag is false, so the opposite entry built later is
            // a deny. A None request therefore clears both the allow and the deny entry for that
            // action. A value other than None, Deny or Allow raises a FormatException.
            if (property.Value != OverallSecurityValue.None.ToString() &&
                property.Value != OverallSecurityValue.Deny.ToString() &&
                property.Value != OverallSecurityValue.Allow.ToString())
                throw new FormatException("Invalid overall security value.");
            // None marks the entry for removal only; its AccessDeny stays false because only Deny
            // sets it.
            removed = property.Value == OverallSecurityValue.None.ToString();
            result.AccessDeny = property.Value == OverallSecurityValue.Deny.ToString();
            // The property key is the action name and becomes the entry's ActionId unchanged.
            result.ActionId = property.Key;
            result.Sid = roleId;

            return result;
        }

        private static ConfigurationItem CreateInvokeInfoItemChangeOverallSecurityPermissions(IGeminiRequestContext requestContext, 
            ConfigurationItem item, ConfigurationItemPath path, string methodId, string namespacePropertyValue)
        {
            var result = new ConfigurationItem();
            result.ItemType = "InvokeInfo";
            result.UIHint = "DirectionHorizontal";
            result.ItemCategory = ItemCategories.Item;
            result.DisplayName = ConfigurationApiResources.MethodChangeOverallSecurityPermissions;
            result.ParentPath = item.ParentPath;
            result.Path = item.Path;

            var properties = new List<Property>();
            var valueTypeInfos =
                item.Properties.Single(p => p.Key.Equals(SecurityNamespaceKey, StringComparison.OrdinalIgnoreCase)).ValueTypeInfos
                    .Where(v => v.Value.Equals(namespacePropertyValue, StringComparison.OrdinalIgnoreCase));
            // In step two the namespace can no longer be changed, while the action properties are
            // built as settable.
            properties.Add(RolesPropertyDefinition.NamespaceProperty(namespacePropertyValue, false, valueTypeInfos.ToArray()));
            properties.AddRange(CreateOverallSecurityPermissionProperties(requestContext, path, namespacePropertyValue, true));

            result.Properties = properties.ToArray();
            result.MethodIds = new[] { methodId };
            return result;
        }

        private static Property[] CreateOverallSecurityPermissionProperties(IGeminiRequestContext requestContext, 
            ConfigurationItemPath rolePath, string namespaceId, bool isSettable)
        {
            Guid namespaceGuid;
            // Only the GUID format is checked here; the string form of namespaceId is what the
            // query below uses.
            if (!Guid.TryParse(namespaceId, out namespaceGuid))
                throw new PropertyInvalidException(
                    string.Format(CultureInfo.InvariantCulture, 
                    "Security namespace is invalid: {0}", namespaceId), SecurityNamespaceKey);

            var securedSecurityManager = requestContext.GetService<SecuredSecurityManager>();
            var namespaceInfos = securedSecurityManager.QuerySecurityNamespaces(requestContext, namespaceId);
            // The query must return exactly one namespace for the given id, otherwise the
            // namespace is reported as invalid.
            if (namespaceInfos == null || namespaceInfos.Count != 1)
                throw new PropertyInvalidException(
                    string.Format(CultureInfo.InvariantCulture, 
                    "Security namespace is invalid: {0}", namespaceId), SecurityNamespaceKey);

            var namespaceInfo = namespaceInfos[0];
            // Entries stored for this role at the namespace root become Allow or Deny properties.
            var accessControlEntries = securedSecurityManager.QueryPermissions(requestContext, namespaceId, "/", rolePath.Id);

            var properties = new List<Property>();
            foreach (var accessControlEntry in accessControlEntries)
            {
                properties.Add(CreateAccessControlEntryProperty(accessControlEntry, namespaceInfo.Name, isSettable));
            }

            // Actions without a stored entry are added as None, compared with property keys
            // ignoring case. Example: actions Read and Write with only a deny entry for Read give
            // Read=Deny and Write=None.
            foreach (var actionDefinition in namespaceInfo.Actions)
            {
                if (!properties.Any(f => f.Key.Equals(actionDefinition.Name, StringComparison.OrdinalIgnoreCase)))
                    properties.Add(RolesPropertyDefinition.OverallSecurityActionProperty(
                        OverallSecurityValue.None, namespaceInfo.Name, actionDefinition.Name, isSettable));
            }
            return properties.ToArray();
        }

        private static Property CreateAccessControlEntryProperty(AccessControlEntry accessControlEntry, string namespaceName, bool isSettable)
        {
            // An entry maps to Allow unless its AccessDeny flag is set; None never comes from a
            // stored entry.
            var overallSecurityValue = OverallSecurityValue.Allow;
            if (accessControlEntry.AccessDeny)
                overallSecurityValue = OverallSecurityValue.Deny;

            return RolesPropertyDefinition.OverallSecurityActionProperty(overallSecurityValue, namespaceName, accessControlEntry.ActionId, isSettable);
        }

        private static ConfigurationItem CreateInvokeInfoChangeOverallSecurityPermissionsNamespaceSelection(
            IGeminiRequestContext requestContext, ConfigurationItem item, 
            string methodId)
        {
            var result = new ConfigurationItem();
            result.ItemType = "InvokeInfo";
            result.UIHint = "DirectionHorizontal";
            result.ItemCategory = ItemCategories.Item;
            result.DisplayName = ConfigurationApiResources.MethodChangeOverallSecurityPermissions;
            result.ParentPath = item.ParentPath;
            result.Path = item.Path;

            var valueTypeInfos = GetNamespaces(requestContext);
            // The first namespace in query order becomes the default selection; First throws if
            // every namespace was excluded or none exist.
            string firstValue = valueTypeInfos.First().Value;
            result.Properties = new[] { RolesPropertyDefinition.NamespaceProperty(firstValue, true, valueTypeInfos) };
            result.MethodIds = new[] { methodId };
            return result;
        }

        internal static ValueTypeInfo[] GetNamespaces(IGeminiRequestContext requestContext)
        {
            // A null filter asks for all namespaces, unlike the single-id query used for the
            // permission list.
            var namespaceInfos = requestContext.GetService<SecuredSecurityManager>().QuerySecurityNamespaces(requestContext, null);
            var valueTypeInfos = new List<ValueTypeInfo>();

            foreach (SecurityNamespaceInfo namespaceInfo in namespaceInfos)
            {
                // Excluded namespaces are skipped before any translation lookup.
                if (PluginToExclude.Contains(namespaceInfo.NamespaceGuid))
                    continue;

                // The translation id is the prefix plus the namespace name; it is kept only if the
                // resource manager returns a non-empty string for it, otherwise it is sent empty.
                string translationId = string.Format(CultureInfo.InvariantCulture, "PropertySecurityNamespace{0}", namespaceInfo.Name);
                if (string.IsNullOrEmpty(ConfigurationApiResources.ResourceManager.GetString(translationId)))
                    translationId = "";

                // The option value is the namespace id string that later calls send back in the
                // SecurityNamespace property.
                valueTypeInfos.Add(new ValueTypeInfo { Name = namespaceInfo.DisplayName, TranslationId = translationId, Value = namespaceInfo.NamespaceId });
            }

            return valueTypeInfos.ToArray();
        }
    }
}
