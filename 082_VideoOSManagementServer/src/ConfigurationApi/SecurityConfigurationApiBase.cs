/*
 * Base class for configuration API handlers that offer one security method,
 * ChangeSecurityPermissions, through a two-step invoke. InvokeSecurityMethod first returns an
 * InvokeInfo form that asks for a user path. When the form comes back holding only that path, it
 * checks the role or user, resolves the security namespace and returns a second form that lists
 * the editable permissions. When it comes back with more properties, it passes the item to the
 * subclass's ChangeSecurityPermissions. The static helpers build user-path, tick and time-profile
 * properties, resolve display names from resources, and turn a tick property into an access
 * control entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using Property = VideoOS.ConfigurationAPI.Property;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal abstract class SecurityConfigurationApiBase : ConfigurationApiBase
    {

        /// <summary>
        /// Key of the property that carries the selected role or user path in every InvokeInfo and
        /// result item built here.
        /// </summary>
        public const string UserPath = "UserPath";

        /// <summary>
        /// There are only two states: a ticked action maps to Allow and an unticked one to None,
        /// with no deny value.
        /// </summary>
        public enum SecurityValue
        {
            None,
            Allow
        }

        /// <summary>
        /// When true, the selected path must name an existing role other than the administrator
        /// role; when false, it is checked against the identity cache.
        /// </summary>
        public abstract bool SetSecurityOnRoleOnly();

        protected abstract Property[] CreateSecurityPermissionProperties(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace, ConfigurationItemPath objectPath, string userId, bool isSettable);
        protected abstract ConfigurationItem ChangeSecurityPermissions(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath userPath);

        protected abstract Dictionary<string, List<string>> ItemTypeActionsToExclude { get; }

        public ConfigurationItem InvokeSecurityMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            if (requestContext == null) throw new ArgumentNullException("requestContext");
            if (item == null) throw new ArgumentNullException("item");
            if (path == null) throw new ArgumentNullException("path");
            if (methodId == null) throw new ArgumentNullException("methodId");

            // The comparison is ordinal, so the item type must be exactly "InvokeInfo", including
            // case.
            var isInvokeInfo = String.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal);
            
            // Only this method id on a non-folder path is handled here; anything else, folders
            // included, falls through to the ArgumentException at the end.
            if (methodId.Equals("ChangeSecurityPermissions", StringComparison.Ordinal) && !path.IsFolder)
            {
                // Invoke must be executed in two steps
                // 1: Item type must requested being an invoke info with the possibility to select role (or user)
                // 2: When the user (role) has been selected, the newer item will be an invoke info with users/groups defined
                //    and setting could be applied

                if (!isInvokeInfo)
                {
                    // First step: any item that is not yet an InvokeInfo gets back a form whose
                    // only property is an empty, settable user path.
                    return CreateInvokeInfoItemChangeSecurityPermissionsUserSelection(item, methodId);
                }
                string userPathValue;
                // A missing property and an empty value give different errors; only the empty
                // value names the UserPath key.
                if (!item.Properties.TryGetPropertyValue(UserPath, out userPathValue))
                {
                    throw new PropertyInvalidException("User path property missing.");
                }
                if (String.IsNullOrEmpty(userPathValue))
                {
                    throw new PropertyInvalidException("User not found", UserPath);
                }

                var userPath = ConfigurationItemPath.CreatePath(userPathValue);

                if (SetSecurityOnRoleOnly())
                {
                    Guid guid;
                    // The path id must parse as a Guid; the role is then queried with the Guid's
                    // default lowercase hyphenated string form.
                    if (!Guid.TryParse(userPath.Id, out guid))
                    {
                        throw new PropertyInvalidException("Role not found", UserPath);
                    }

                    Role role = Role.QueryRoleById(requestContext, guid.ToString());
                    if (role == null)
                    {
                        throw new PropertyInvalidException("Role not found", UserPath);
                    }

                    // The comparison ignores case because the role id and the administrator id are
                    // compared as strings.
                    if (role.Id.Equals(VideoOS.Common.Integration.Security.SecurityManager.AdministratorRoleId.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        throw new NotSupportedException("Not possible to set security on administrator role.");
                    }
                }
                else
                {
                    // No membership is queried; only the existence of the identity is checked.
                    var userIdentity = IdentityCache.ReadIdentityFromCache(requestContext, userPath.Id, VideoOS.Management.Common.QueryMembership.None);
                    if (userIdentity == null)
                        throw new PropertyInvalidException("User not found", UserPath);
                }

                // A single property means only the user path was sent, so this is the second step
                // and the permissions form is returned. More properties mean the caller has filled
                // in the permissions and the change is applied.
                if (item.Properties.Length == 1)
                {
                    var parentPath = ConfigurationItemPath.CreatePath(item.ParentPath);
                    IGeminiSecurityNamespace securityNamespace;

                    try
                    {
                        // Items under a DRARIVELKind folder take their namespace from the folder's id,
                        // which must be a GUID or the Guid constructor throws.
                        if (parentPath.IsFolder && parentPath.ParentItemType == "DRARIVELKind")
                        {
                            // Special case: connect to securityNamespace of main folder
                            securityNamespace = requestContext.GetService<SecurityManagerService>().GetSecurityNamespace(requestContext, new Guid(parentPath.Id));
                        }
                        else
                        {
                            // Otherwise the namespace is resolved from the item's own id, used as
                            // a token.
                            securityNamespace = requestContext.GetService<SecurityManagerService>().GetSecurityNamespaceFromToken(requestContext, path.Id);
                        }
                    }
                    catch (SecurityObjectDoesNotExistException)
                    {
                        // A missing security object is reported as "path not found" for the
                        // requested item path, even in the folder case.
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }


                    // A null namespace is treated like a missing one.
                    if (securityNamespace == null)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }

                    return CreateInvokeInfoItemChangeSecurityPermissions(requestContext, item, path, methodId, userPath, securityNamespace);
                }

                // Method execution
                return ChangeSecurityPermissions(requestContext, item, path, userPath);
            }
            // Reached for any other method id, and for ChangeSecurityPermissions on a folder path.
            throw new ArgumentException("Unknown methodId:" + methodId, "methodId");
        }

        /// <summary>
        /// Just add method ChangeSecurityPermissions, no other security methods exists
        /// </summary>
        /// <param name="existingMethodIds">Existing method ids</param>
        /// <returns>Configured method ids array with ChangeSecurityPermissions added</returns>
        public static string[] AddSecurityMethods(string[] existingMethodIds)
        {
            // Null or empty input gives an array that holds only ChangeSecurityPermissions;
            // otherwise the name is appended after the existing ids in their order.
            var result = new List<string>();
            if ((existingMethodIds != null) && (existingMethodIds.Length > 0))
            {
                result.AddRange(existingMethodIds);
            }
            result.Add("ChangeSecurityPermissions");
            return result.ToArray();
        }

        /// <summary>
        /// Builds the second-step form: the chosen user path is shown read-only, and the permission
        /// properties from the subclass are settable.
        /// </summary>
        private ConfigurationItem CreateInvokeInfoItemChangeSecurityPermissions(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId, ConfigurationItemPath userPath, IGeminiSecurityNamespace securityNamespace)
        {
            var invokeInfoItem = new ConfigurationItem();
            invokeInfoItem.ItemType = "InvokeInfo";
            invokeInfoItem.UIHint = "DirectionHorizontal";
            invokeInfoItem.ItemCategory = VideoOS.ConfigurationAPI.ItemCategories.Item;
            invokeInfoItem.DisplayName = Server.Properties.ConfigurationApiResources.MethodChangeSecurityPermissions;
            invokeInfoItem.ParentPath = item.ParentPath;
            invokeInfoItem.Path = item.Path;

            var properties = new List<Property>();
            properties.Add(UserPathProperty(userPath.Text, false));
            try
            {
                // Passing true asks the subclass for editable permission properties; a security
                // object that vanishes meanwhile becomes "path not found".
                properties.AddRange(CreateSecurityPermissionProperties(requestContext, securityNamespace, path, userPath.Id, true));

                invokeInfoItem.Properties = properties.ToArray();
                invokeInfoItem.MethodIds = new[] {methodId};
                return invokeInfoItem;
            }
            catch(SecurityObjectDoesNotExistException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        private static ConfigurationItem CreateInvokeInfoItemChangeSecurityPermissionsUserSelection(ConfigurationItem item, string methodId)
        {
            var invokeInfoItem = new ConfigurationItem();
            invokeInfoItem.ItemType = "InvokeInfo";
            invokeInfoItem.UIHint = "DirectionHorizontal";
            invokeInfoItem.ItemCategory = VideoOS.ConfigurationAPI.ItemCategories.Item;
            invokeInfoItem.DisplayName = Server.Properties.ConfigurationApiResources.MethodChangeSecurityPermissions;
            invokeInfoItem.ParentPath = item.ParentPath;
            invokeInfoItem.Path = item.Path;

            // The single property here is what lets InvokeSecurityMethod recognise the returned
            // form as the second step once the path is filled in.
            invokeInfoItem.Properties = new[] {UserPathProperty(String.Empty, true)};
            invokeInfoItem.MethodIds = new[] {methodId};
            return invokeInfoItem;
        }

        /// <summary>
        /// Used by subclasses after applying a change: it re-reads the current permissions for the
        /// user and returns them as a read-only InvokeResult that offers no further methods.
        /// </summary>
        protected ConfigurationItem ConstructPermissionChangeResult(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath userPath, IGeminiSecurityNamespace securityNamespace)
        {
            var resultItem = new ConfigurationItem();
            resultItem.ItemType = "InvokeResult";
            resultItem.UIHint = "DirectionHorizontal";
            resultItem.ItemCategory = VideoOS.ConfigurationAPI.ItemCategories.Item;
            resultItem.DisplayName = Server.Properties.ConfigurationApiResources.MethodChangeSecurityPermissions;
            resultItem.ParentPath = item.ParentPath;
            resultItem.Path = item.Path;

            var properties = new List<Property>();
            properties.Add(UserPathProperty(userPath.Text, false));
            properties.AddRange(CreateSecurityPermissionProperties(requestContext, securityNamespace, path, userPath.Id, false));
            // Every property is forced read-only here, whatever the subclass set.
            foreach (var property in properties)
            {
                property.IsSettable = false;
            }

            resultItem.Properties = properties.ToArray();
            resultItem.MethodIds = new string[0];

            return resultItem;
        }

        protected static AccessControlEntry CreateAccessControlEntryFromProperty(Property property, string userId, out bool removed)
        {
            AccessControlEntry access = new AccessControlEntry();
            // Boolean.Parse accepts "True" or "False" in any case and throws a FormatException for
            // other text; for example "false" maps to None, so removed becomes true.
            var securityValue = (Boolean.Parse(property.Value) ? SecurityValue.Allow : SecurityValue.None);

            // The entry is never a deny; an unticked action is signalled to the caller only
            // through the removed flag.
            access.AccessDeny = false;
            access.ActionId = property.Key;
            access.Sid = userId;

            removed = securityValue == SecurityValue.None;

            return access;
        }

        /// <summary>
        /// The value type info limits selection to items of type Role, whatever the parameter is
        /// used for.
        /// </summary>
        public static Property UserPathProperty(string rolePath, bool isSettable)
        {
            var result = new Property(UserPath, rolePath);
            result.ValueType = "Path";
            result.IsSettable = isSettable;
            result.DisplayName = Server.Properties.ConfigurationApiResources.PropertySecurityUserPath;
            result.ItemReference = true;
            result.ServerValidation = false;
            result.TranslationId = "PropertySecurityUserPath";
            result.ToolTipTranslationId = "PropertySecurityUserPathTooltip";
            result.UIImportance = UIImportance.Default;
            result.SortKey = 100;
            result.ValueTypeInfos = new[] {new ValueTypeInfo {Name = "PathItemType", Value = "Role"}};

            return result;
        }

        public static Property SecurityActionProperty(SecurityValue value, string securityNamespaceName, string actionId, bool isSettable, string configuredDisplayName)
        {
            // The translation ids and display name come from the resource lookup below, with a
            // fallback to generic keys.
            FormatResourceIds(securityNamespaceName, actionId, out var resourceKeyAction, out var resourceKeyTooltip, out var displayName);

            var boolValue = value == SecurityValue.Allow;

            var result = new Property(actionId, PropertyTypesHelper.GetValue(boolValue));
            result.ValueType = "Tick";
            result.IsSettable = isSettable;
            // The resource display name wins; configuredDisplayName is used only when the lookup
            // produced null.
            result.DisplayName = RestApi.RestApiCache.ConfigurationApiManager.InsertOemNames(displayName ?? configuredDisplayName);
            result.ItemReference = false;
            result.ServerValidation = false;
            result.TranslationId = resourceKeyAction;
            result.ToolTipTranslationId = resourceKeyTooltip;
            result.UIImportance = UIImportance.Default;
            result.SortKey = 100;
            result.ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos();

            return result;
        }

        public static Property SecurityActionTimeProfileProperty(string timeProfileId, string securityNamespaceName, string propertyKey, bool isSettable, ValueTypeInfo[] timeProfileEnum)
        {
            FormatResourceIds(securityNamespaceName, propertyKey, out var resourceKeyAction, out var resourceKeyTooltip, out var displayName);

            var result = new Property(propertyKey, timeProfileId);
            result.ValueType = "Enum";
            result.IsSettable = isSettable;
            result.DisplayName = RestApi.RestApiCache.ConfigurationApiManager.InsertOemNames(displayName);
            result.ItemReference = false;
            result.ServerValidation = false;
            result.TranslationId = resourceKeyAction;
            result.ToolTipTranslationId = resourceKeyTooltip;
            result.UIImportance = UIImportance.Default;
            result.SortKey = 100;
            result.ValueTypeInfos = timeProfileEnum;

            return result;
        }

        /// <summary>
        /// Validate the time profile property and throw an PropertyInvalidException 
        /// if the property specifies a TimeProfile that does not exist.
        /// "Always" and "Default" are supported and means always.
        /// </summary>
        protected static void ValidateDeviceTimeProfileProperty(IGeminiRequestContext requestContext, Property property)
        {
            // Only the exact, case-sensitive values "Always" and "Default" are accepted without a
            // lookup.
            if (property.Value == "Always" || property.Value == "Default")
            {
                return;
            }
            // Any other value must be a path whose item type is TimeProfile, and that time profile
            // must exist.
            var timeProfilePath = ConfigurationItemPath.CreatePath(property.Value);

            if (timeProfilePath.ItemType != "TimeProfile")
            {
                throw new PropertyInvalidException("Property must be: 'Default', 'Always' or a time profile path.", property.Key);
            }

            // The component is disposed once the single lookup finishes, whether the lookup
            // succeeds or throws.
            using (var timeProfileComponent = requestContext.CreateTimeProfileComponent())
            {
                var result = timeProfileComponent.QueryTimeProfile(timeProfilePath.Id);
                if (result == null)
                {
                    throw new PropertyInvalidException("TimeProfile does not exist.", property.Key);
                }
            }
        }

        /// <summary>
        /// Resolves resource keys in two steps. For example, with namespace "Ns" and action "View"
        /// it first tries "PropertySecurityNsView". If that gives nothing, it looks up "View"
        /// directly for the display name and switches the keys to "PropertySecurityGenericView" and
        /// "PropertySecurityGenericViewTooltip".
        /// </summary>
        protected static void FormatResourceIds(string securityNamespaceName, string actionId, out string resourceKeyAction, out string resourceKeyTooltip, out string displayName)
        {
            var resourceManager = Server.Properties.ConfigurationApiResources.ResourceManager;

            // Step 1: Try with specified namespace and specified actionId
            resourceKeyAction = string.Format(CultureInfo.InvariantCulture, "PropertySecurity{0}{1}", securityNamespaceName, actionId);
            resourceKeyTooltip = string.Format(CultureInfo.InvariantCulture, "PropertySecurity{0}{1}Tooltip", securityNamespaceName, actionId);
            // actionId stays as the display name only if a lookup throws before assigning; a
            // successful GetString call replaces it, even with null.
            displayName = actionId;

            try
            {
                displayName = resourceManager.GetString(resourceKeyAction);

                if (string.IsNullOrEmpty(displayName))
                {   // Step 2: Try with specified actionId, related to any namespace
                    // In step two the display name is looked up by the raw action id, while the
                    // translation keys use the Generic prefix.
                    displayName = resourceManager.GetString(actionId);
                    resourceKeyAction = string.Format(CultureInfo.InvariantCulture, "PropertySecurityGeneric{0}", actionId);
                    resourceKeyTooltip = string.Format(CultureInfo.InvariantCulture, "PropertySecurityGeneric{0}Tooltip", actionId);
                }
            }
            catch (System.Resources.MissingManifestResourceException)
            {
                // When the resources are missing, the display name stays actionId and the generic
                // keys are used, as in step two.
                resourceKeyAction = string.Format(CultureInfo.InvariantCulture, "PropertySecurityGeneric{0}", actionId);
                resourceKeyTooltip = string.Format(CultureInfo.InvariantCulture, "PropertySecurityGeneric{0}Tooltip", actionId);
            }
            catch (System.Resources.MissingSatelliteAssemblyException)
            {
                resourceKeyAction = string.Format(CultureInfo.InvariantCulture, "PropertySecurityGeneric{0}", actionId);
                resourceKeyTooltip = string.Format(CultureInfo.InvariantCulture, "PropertySecurityGeneric{0}Tooltip", actionId);
            }
        }

    }

}
