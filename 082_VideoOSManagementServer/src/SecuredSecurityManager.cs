using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// [Internal - for use by gemini framework only]
    /// 
    /// Implements the IGeminiServerService interface to register management 
    /// server application as a Gemini layer service with a valid service type and instance name
    /// </summary>
    internal class SecuredSecurityManager : IGeminiServerService
    {
        /// <summary>
        /// The underlying security manager service instance
        /// </summary>
        private SecurityManagerService _securityManagerService;

        /// <summary>
        /// Gets a list of SecurityNamespaceInfo objects with the specified namespace id.
        /// If no namespace Id is specified all available namespaces are returned
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="namespaceId">The id of the namespace - empty to retrieve all namespaces</param>
        public List<SecurityNamespaceInfo> QuerySecurityNamespaces(IGeminiRequestContext requestContext, string namespaceId)
        {
            // Only application read permission is required here. Namespace and action visibility
            // is then narrowed further by licensing below.
            _securityManagerService.CheckApplicationReadPermission(requestContext);
             
            List<SecurityNamespaceInfo> namespaceInfo = new List<SecurityNamespaceInfo>();

            if (string.IsNullOrEmpty(namespaceId))
            {
                // A null or empty id returns every namespace the service exposes. Licensing
                // filters then apply to each of them.
                namespaceInfo = _securityManagerService.GetSecurityNamespaces(requestContext).Select(e => e.NamespaceInfo).ToList();
            }
            else
            {
                // A non-empty id that is not a valid Guid makes new Guid throw FormatException
                // before any lookup happens. An unknown but well-formed id returns an empty list,
                // not an error.
                IGeminiSecurityNamespace securityNamespace = _securityManagerService.GetSecurityNamespace(requestContext, new Guid(namespaceId));
                if (securityNamespace != null)
                {
                    namespaceInfo.Add(securityNamespace.NamespaceInfo);
                }
            }

            // A separate result list is built because each entry that survives the filters is
            // replaced by a copy from FilterActions. The copy has only the licensed actions.
            List<SecurityNamespaceInfo> results = new List<SecurityNamespaceInfo>();

            foreach (SecurityNamespaceInfo securityNamespaceInfo in namespaceInfo)
            {
                // Each check compares the namespace Guid first, so the license lookup runs only
                // for the matching namespace. A namespace whose feature is unlicensed is dropped
                // entirely rather than returned with no actions.
                if ((securityNamespaceInfo.NamespaceGuid == SecurityNamespaceIdentifier.SmartWall) && !GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartWall"))
                {
                    continue; // smart wall namespace shouldnt be available any longer
                }

                if ((securityNamespaceInfo.NamespaceGuid == SecurityNamespaceIdentifier.Site) && !GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "FederatedSites"))
                {
                    continue; // site namespace shouldnt be available any longer
                }

                if ((securityNamespaceInfo.NamespaceGuid == SecurityNamespaceIdentifier.SystemMonitor) && !GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "SystemMonitor"))
                {
                    continue; // system monitor namespace shouldnt be available any longer
                }

                if ((securityNamespaceInfo.NamespaceGuid == SecurityNamespaceIdentifier.SaveSearch) && !GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "SaveSearches"))
                {
                    continue; // save search namespace shouldnt be available any longer
                }

                results.Add(FilterActions(requestContext, securityNamespaceInfo));
            }

            return results;
        }
        /// <summary>
        /// This returns a new SecurityNamespaceInfo and never changes the passed instance, so the
        /// service's namespace definition keeps its full action list. Any property added to
        /// SecurityNamespaceInfo must also be copied here, or it will be lost from query results.
        /// </summary>
        private static SecurityNamespaceInfo FilterActions(IGeminiRequestContext requestContext, SecurityNamespaceInfo namespaceInfo)
        {
            SecurityNamespaceInfo result = new SecurityNamespaceInfo();

            result.DisplayName = namespaceInfo.DisplayName;
            result.Name = namespaceInfo.Name;
            result.NamespaceId = namespaceInfo.NamespaceId;
            result.Separator = namespaceInfo.Separator;
            result.Structure = namespaceInfo.Structure;
            result.UserDefined = namespaceInfo.UserDefined;

            List<ActionDefinition> filteredActions = new List<ActionDefinition>();
            foreach (var action in namespaceInfo.Actions)
            {
                // An invisible action is dropped only when DifferentiatedAdministratorSecurity is
                // unlicensed; with that license, hidden actions are listed too. Independently of
                // that, an action whose own feature is unlicensed is always dropped.
                if ((!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "DifferentiatedAdministratorSecurity") && !action.Visible) || !IsActionSupported(requestContext, action.NamespaceGuid, action.Name))
                {
                    continue;
                }

                filteredActions.Add(action);
            }

            result.Actions = filteredActions;

            return result;
        }

        /// <summary>
        /// Action names are matched case-insensitively. Any name not listed here is treated as
        /// supported, so a new feature-gated action must be added explicitly or it will always be
        /// shown.
        /// </summary>
        private static bool IsActionSupportedForCameraMicrophoneSpeakerMetadata(IGeminiRequestContext requestContext, string actionName)
        {
            if (actionName.Equals("LIFT_PRIVACY_MASKING", StringComparison.OrdinalIgnoreCase))
            {
                return GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "ExtendedPrivacyMasking");
            }

            if (actionName.Equals("CREATE_BOOKMARKS", StringComparison.OrdinalIgnoreCase) ||
                actionName.Equals("DELETE_BOOKMARKS", StringComparison.OrdinalIgnoreCase) ||
                actionName.Equals("EDIT_BOOKMARKS", StringComparison.OrdinalIgnoreCase) ||
                actionName.Equals("READ_BOOKMARKS", StringComparison.OrdinalIgnoreCase))
            {
                return GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "Bookmarking");
            }

            if (actionName.Equals("CREATE_EVIDENCE_LOCK", StringComparison.OrdinalIgnoreCase) ||
                actionName.Equals("DELETE_EVIDENCE_LOCK", StringComparison.OrdinalIgnoreCase) ||
                actionName.Equals("READ_EVIDENCE_LOCK", StringComparison.OrdinalIgnoreCase))
            {
                return GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "EvidenceLock");
            }

            if (actionName.Equals("READ_REMOTE_RECORDINGS", StringComparison.OrdinalIgnoreCase))
            {
                return GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "EdgeStorage");
            }

            if (actionName.Equals("RESERVE_PTZ_SESSION", StringComparison.OrdinalIgnoreCase) ||
                actionName.Equals("RELEASE_PTZ_SESSION", StringComparison.OrdinalIgnoreCase) ||
                actionName.Equals("MANAGE_LOCK_PTZ_PRESET", StringComparison.OrdinalIgnoreCase))
            {
                return GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "ExtendedPtz");
            }

            if (actionName.Equals("CREATE_RESTRICTIONS", StringComparison.OrdinalIgnoreCase) ||
                actionName.Equals("READ_RESTRICTIONS", StringComparison.OrdinalIgnoreCase) ||
                actionName.Equals("DELETE_RESTRICTIONS", StringComparison.OrdinalIgnoreCase) ||
                actionName.Equals("VIEW_RESTRICTED_LIVE", StringComparison.OrdinalIgnoreCase) ||
                actionName.Equals("LISTEN_RESTRICTED_LIVE", StringComparison.OrdinalIgnoreCase) ||
                actionName.Equals("PLAYBACK_RESTRICTED_RECORDINGS", StringComparison.OrdinalIgnoreCase))
            {
                return GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "RestrictedMedia");
            }

            return true;
        }

        /// <summary>
        /// Only these two management server actions are license-gated. Every other action name
        /// returns true.
        /// </summary>
        private static bool IsActionSupportedForManagementServer(IGeminiRequestContext requestContext, string actionName)
        {
            if (actionName.Equals("ADMIN_FEDERATED_HIERARCHY", StringComparison.OrdinalIgnoreCase))
            {
                return GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "FederatedSites");
            }
            
            if (actionName.Equals("AUTHORIZE_USER", StringComparison.OrdinalIgnoreCase))
            {
                return GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "DualAuthorization");
            }
            return true;
        }

        /// <summary>
        /// Check if the namespace action is supported. It needs to be filtered out if the feature is not supported.
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="namespaceId">The namespace Id</param>
        /// <param name="actionName">The action name that needs to be checked</param>
        private static bool IsActionSupported(IGeminiRequestContext requestContext, Guid namespaceId, string actionName)
        {
            if (namespaceId == SecurityNamespaceIdentifier.Camera || namespaceId == SecurityNamespaceIdentifier.Microphone || namespaceId == SecurityNamespaceIdentifier.Speaker || namespaceId == SecurityNamespaceIdentifier.Metadata)
            {
                return IsActionSupportedForCameraMicrophoneSpeakerMetadata(requestContext, actionName); 
            }

            if (namespaceId == SecurityNamespaceIdentifier.ManagementServer)
            {
                return IsActionSupportedForManagementServer(requestContext, actionName);
            }

            return true;
        }

        /// <summary>
        /// Creates a new namespace by using the specified namespace definition.
        /// When orderAfterNamespace is specified, the created namespace will be placed
        /// in Global Security structure, otherwise it will be placed in the structure
        /// of the parent namespace specified as the description.Namespace
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="description">The namespace description</param>
        /// <param name="orderAfterNamespaceId">The id of the namespace after which to place the namespace. This parameter is currently ignored.</param>
        public void CreateSecurityNamespace(IGeminiRequestContext requestContext, SecurityNamespaceInfo description, string orderAfterNamespaceId)
        {
            // Creating a namespace requires ADMIN_SECURITY on the management server itself,
            // because the target namespace does not exist yet to check against.
            _securityManagerService.CheckPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, "ADMIN_SECURITY");

            _securityManagerService.CreateSecurityNamespace(requestContext, description, orderAfterNamespaceId);
        }

        /// <summary>
        /// Updates the specified namespace
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="description">The namespace description</param>
        public void UpdateSecurityNamespace(IGeminiRequestContext requestContext, SecurityNamespaceInfo description)
        {
            // Update and delete check ADMIN_SECURITY on the target namespace itself. Delete parses
            // the id twice, so an invalid id throws before the check runs.
            _securityManagerService.CheckPermission(requestContext, description.NamespaceGuid, "ADMIN_SECURITY");

            _securityManagerService.UpdateSecurityNamespace(requestContext, description);
        }

        /// <summary>
        /// Deletes the namespace with the specified namespaceId
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="namespaceId">The id of the namespace</param>
        public void DeleteSecurityNamespace(IGeminiRequestContext requestContext, string namespaceId)
        {
            _securityManagerService.CheckPermission(requestContext, new Guid(namespaceId), "ADMIN_SECURITY");

            _securityManagerService.DeleteSecurityNamespace(requestContext, new Guid(namespaceId));
        }

        /// <summary>
        /// Registers an object in the specified namespace
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="namespaceId">The target namespaceId</param>
        /// <param name="objectId">The id of the object to register</param>
        /// <param name="parentObjectId">The id of the parent object to register the object in. Empty if a root security object</param>
        public void RegisterObject(IGeminiRequestContext requestContext, string namespaceId, string objectId, string parentObjectId)
        {
            // Write permission is checked on the object being registered, not on its parent.
            _securityManagerService.CheckPermission(requestContext, new Guid(namespaceId), "GENERIC_WRITE", objectId);

            _securityManagerService.RegisterSecurityObject(requestContext, new Guid(namespaceId), objectId, parentObjectId);
        }

        /// <summary>
        /// Unregisters a security object in the specified namespace. 
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="namespaceId">The target namespaceId</param>
        /// <param name="objectId">The objectId to ungeister</param>
        public void UnregisterObject(IGeminiRequestContext requestContext, string namespaceId, string objectId)
        {
            _securityManagerService.CheckPermission(requestContext, new Guid(namespaceId), "GENERIC_WRITE", objectId);

            _securityManagerService.UnregisterSecurityObject(requestContext, new Guid(namespaceId), objectId);
        }

        /// <summary>
        /// Gets the security permissions for the specified security securityToken 
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="namespaceId">The target namespaceId</param>
        /// <param name="securityToken">The securityToken to query permissions for</param>
        /// <returns>An array of matching AccessControlEntry structures</returns>
        public AccessControlEntry[] QueryPermissions(IGeminiRequestContext requestContext, string namespaceId, string securityToken)
        {
            // The caller needs GENERIC_READ and ADMIN_SECURITY on the token before any entries are
            // returned. The overload filtered by identity applies the same rule.
            _securityManagerService.CheckPermission(requestContext, new Guid(namespaceId), new string[] { "GENERIC_READ", "ADMIN_SECURITY" }, securityToken);

            return _securityManagerService.QueryPermissions(requestContext, new Guid(namespaceId), securityToken);
        }

        /// <summary>
        /// Gets the security permissions for the specified security securityToken, filtered by identity
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="namespaceId">The target namespaceId</param>
        /// <param name="securityToken">The securityToken to query permissions for</param>
        /// <param name="identity">The sid of the role or user</param>
        /// <returns>An array of matching AccessControlEntry structures</returns>
        public AccessControlEntry[] QueryPermissions(IGeminiRequestContext requestContext, string namespaceId, string securityToken, string identity)
        {
            _securityManagerService.CheckPermission(requestContext, new Guid(namespaceId), new string[] { "GENERIC_READ", "ADMIN_SECURITY" }, securityToken);

            return _securityManagerService.QueryPermissions(requestContext, new Guid(namespaceId), securityToken, identity);
        }

        /// <summary>
        /// Adds specified permissions to the specified securityToken within the specified namespace.
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="securityNamespace">The target security namespace</param>
        /// <param name="securityToken">The security token to set permissions on</param>
        /// <param name="objectName">The security object (device etc) name</param>
        /// <param name="entries">The entries to set</param>
        public void AddPermissions(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace, string securityToken, string objectName, AccessControlEntry[] entries)
        {
            // Administrators skip the per-namespace check and the refusal audit entirely.
            SecurityManagerService service = requestContext.GetService<SecurityManagerService>();
            if (!service.IsAdministrator(requestContext))
            {
                // First() throws InvalidOperationException on an empty non-null array, and that
                // happens before any permission check. Only a null array gives a null roleId; the
                // role used for auditing is taken from the first entry only.
                string roleId =  entries == null ? null : entries.First()?.Sid;
                CheckPermissionAndDoAuditLog(requestContext, securityNamespace, securityToken, roleId, objectName);
            }

            _securityManagerService.AddPermissions(requestContext, securityNamespace.NamespaceInfo.NamespaceGuid, securityToken, objectName, entries);
        }

        /// <summary>
        /// Removes specified permissions to the specified securityToken within the specified namespace.
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="securityNamespace">The target security namespace</param>
        /// <param name="securityToken">The security token to remove permissions from</param>
        /// <param name="objectName">The security object (device etc) name </param>
        /// <param name="entries">The entries to remove</param>
        public void RemovePermissions(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace, string securityToken, string objectName, AccessControlEntry[] entries)
        {
            SecurityManagerService service = requestContext.GetService<SecurityManagerService>();
            if (!service.IsAdministrator(requestContext))
            {
                string roleId =  entries == null ? null : entries.First()?.Sid;
                CheckPermissionAndDoAuditLog(requestContext, securityNamespace, securityToken, roleId, objectName);
            }

            _securityManagerService.RemovePermissions(requestContext, securityNamespace.NamespaceInfo.NamespaceGuid, securityToken, objectName, entries);
        }

        /// <summary>
        /// Removes specified permissions to the specified securityToken within the specified namespace.
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="securityNamespace">The target security namespace</param>
        /// <param name="securityToken">The security token to remove permissions from</param>
        /// <param name="objectName">The security object (device etc) name </param>
        /// <param name="addEntries">The entries to add</param>
        /// <param name="removeEntries">The entries to remove</param>
        public void AddRemovePermissions(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace, string securityToken, string objectName, AccessControlEntry[] addEntries, AccessControlEntry[] removeEntries)
        {
            SecurityManagerService service = requestContext.GetService<SecurityManagerService>();
            if (!service.IsAdministrator(requestContext))
            {
                // FirstOrDefault tolerates empty arrays here. The role used for the audit comes
                // from the first add entry, or from the first remove entry when there are no add
                // entries.
                string roleId =  addEntries == null ? null : addEntries.FirstOrDefault()?.Sid;
                if (roleId == null)
                {
                    roleId = removeEntries == null ? null : removeEntries.FirstOrDefault()?.Sid;
                }
                CheckPermissionAndDoAuditLog(requestContext, securityNamespace, securityToken, roleId, objectName);
            }

            _securityManagerService.AddRemovePermissions(requestContext, securityNamespace.NamespaceInfo.NamespaceGuid, securityToken, objectName, addEntries, removeEntries);
        }

        /// <summary>
        /// Replace specified permissions to the specified securityToken within the specified namespace.
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="securityNamespace">The target security namespace</param>
        /// <param name="securityToken">The security token to set permissions on</param>
        /// <param name="objectName">The security object (device etc) </param>
        /// <param name="entries">The entries to set. The null or empty entries indicates removing all permissions</param>
        public void ReplacePermissions(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace, string securityToken, string objectName, AccessControlEntry[] entries)
        {
            SecurityManagerService service = requestContext.GetService<SecurityManagerService>();
            if (!service.IsAdministrator(requestContext))
            {
                // Null or empty entries mean all permissions are removed. The permission check
                // still runs, and with no role the refusal is thrown without an audit entry.
                string roleId =  entries == null ? null : entries.FirstOrDefault()?.Sid;
                CheckPermissionAndDoAuditLog(requestContext, securityNamespace, securityToken, roleId, objectName);
            }
            _securityManagerService.ReplacePermissions(requestContext, securityNamespace.NamespaceInfo.NamespaceGuid, securityToken, objectName, entries);
        }
        
        /// <summary>
        /// The audit records a short application name for the SmartWall and Matrix namespaces and
        /// the namespace display name for all others. Nothing is logged when roleName is null.
        /// </summary>
        internal static void FailedPermissionAuditLog(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace, string securityToken, Guid roleId, string roleName, string objectName)
        {
            string applicationName;
            if (securityNamespace.NamespaceInfo.NamespaceGuid == SecurityNamespaceIdentifier.SmartWall)
            {
                applicationName = OemResources.Instance.VideoWall.ApplicationNameShort;
            }
            else if (securityNamespace.NamespaceInfo.NamespaceGuid == SecurityNamespaceIdentifier.Matrix)
            {
                applicationName = OemResources.Instance.Manager.MatrixApplicationName;
            }
            else
            {
                applicationName = securityNamespace.NamespaceInfo.DisplayName;
            }

            if (roleName != null)
            {
                using (VmoLogManager logManager = new VmoLogManager(requestContext))
                {
                    // The token "/" stands for the namespace root, so the refusal is logged as an
                    // overall security change. Any other token is logged as a change to a specific
                    // object, with objectName included.
                    if (securityToken.Equals("/", StringComparison.Ordinal))
                    {
                        logManager.LogEntryAuditLogger.AuditRoleOverallSecurityChangeAccessDenied(roleId, roleName, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress, applicationName);
                        return;
                    }

                    logManager.LogEntryAuditLogger.AuditRoleObjectSecurityChangeAccessDenied(roleId, roleName, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress, applicationName, objectName);
                }
            }
        }

        /// <summary>
        /// Check the current user to see if the user has got the permission for the objectId first. If Yes, go to check if has got connect permission for the management server level.
        /// If not then throw exception.
        /// </summary>
        private void CheckPermissionAndDoAuditLog(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace, string securityToken, string roleId, string objectName)
        {
            bool permissionPassed = true;
            // Namespaces without an ADMIN_SECURITY action skip the first rule and only need
            // CONNECT.
            if (securityNamespace.HasAction("ADMIN_SECURITY") && !_securityManagerService.HasPermission(requestContext, securityNamespace.NamespaceInfo.NamespaceGuid, "ADMIN_SECURITY", securityToken))
            {
                permissionPassed = false;
            }
            // management server access permission is required as well
            else if (!_securityManagerService.HasPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, "CONNECT", "/"))
            {
                permissionPassed = false;
            }

            if (!permissionPassed)
            {
                Guid tempRoleId;

                // The refusal is audited only when the role id parses as a Guid. The exception is
                // thrown either way, so the caller's change is never applied after a failed check.
                if (roleId != null && Guid.TryParse(roleId, out tempRoleId))
                {
                    string roleName = requestContext.GetService<NameLookupService>().GetRoleName(requestContext, tempRoleId);
                    FailedPermissionAuditLog(requestContext, securityNamespace, securityToken, tempRoleId, roleName, objectName);
                }

                throw new UnauthorizedAccessException(VmoResources.VMO61008);
            }
        }

        /// <summary>
        /// Update the access control time profile entry.
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="securityNamespace">The target security namespace</param>
        /// <param name="objectId">The security token to set permissions on</param>
        /// <param name="objectName">The security object (device etc) </param>
        /// <param name="identity">The identity</param>
        /// <param name="actionId">The actionId</param>
        /// <param name="timeProfileId">The timeProfileId</param>
        /// <param name="isDefaultTimeProfile">The is defautl time profile</param>
        /// <returns>Returns true if the entry is added with non default profile</returns>
        public AccessControlTimeProfileEntry AddUpdateAccessControlTimeProfileEntry(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace, string objectId, string objectName, string identity, string actionId, string timeProfileId, bool isDefaultTimeProfile)
        {
            if (!requestContext.GetService<SecurityManagerService>().IsAdministrator(requestContext))
            {
                // Here the identity is used as the role for auditing, and objectId is used as the
                // token checked for ADMIN_SECURITY.
                CheckPermissionAndDoAuditLog(requestContext, securityNamespace, objectId, identity, objectName);
            }

            return _securityManagerService.AddUpdateAccessControlTimeProfileEntry(requestContext, securityNamespace.NamespaceInfo.NamespaceGuid, objectId, objectName, identity, actionId, timeProfileId, isDefaultTimeProfile);
        }

        /// <summary>
        /// To delete time profile entry.
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="securityNamespace">The namespace Id</param>
        /// <param name="objectId">The security object or securityObject id</param>
        /// <param name="objectName">The security object name</param>
        /// <param name="identity">The security to query permissions for at a specific namespaceId</param>
        /// <param name="actionId">The actionId</param>
        public void DeleteAccessControlTimeProfileEntry(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace, string objectId, string objectName, string identity, string actionId)
        {
            if (!requestContext.GetService<SecurityManagerService>().IsAdministrator(requestContext))
            {
                CheckPermissionAndDoAuditLog(requestContext, securityNamespace, objectId, identity, objectName);
            }

            _securityManagerService.DeleteAccessControlTimeProfileEntry(requestContext, securityNamespace.NamespaceInfo.NamespaceGuid, objectId, objectName, identity, actionId);
        }

        /// <summary>
        /// Update the device time profile permissions.
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="securityNamespace">The security namespace</param>
        /// <param name="entries">The device time profiles to set. The null or empty entries indicates removing all permissions</param>
        public void UpdateDeviceTimeProfilePermissions(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace, List<AccessControlDeviceTimeProfileEntry> entries)
        {
            // Each entry is paired with its device's display name for the service call. A null
            // entries list throws NullReferenceException on both branches.
            List<(AccessControlDeviceTimeProfileEntry, string)> deviceTimeProfileEntryTuples = new List<(AccessControlDeviceTimeProfileEntry, string)>();
            Guid? deviceId = null;
            string objectName = null;
            Guid? roleId = null;
            string roleName = null;

            if (!requestContext.GetService<SecurityManagerService>().IsAdministrator(requestContext))
            {
                // CONNECT and the presence of ADMIN_SECURITY do not depend on the entry, so they
                // are evaluated once before the loop.
                bool hasConnectPermission = _securityManagerService.HasPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, "CONNECT", "/");
                bool hasAdminSecurityAction = securityNamespace.HasAction("ADMIN_SECURITY");
                foreach (AccessControlDeviceTimeProfileEntry entry in entries)
                {
                    // Name lookups are cached only against the previous entry. Sorting entries by
                    // device and role reduces lookups; unsorted input still gives correct names,
                    // just with more lookups.
                    if (!deviceId.HasValue || deviceId.Value != entry.DeviceId)
                    {
                        deviceId = entry.DeviceId;
                        objectName = requestContext.GetNameLookupService().GetObjectName(requestContext, securityNamespace.NamespaceInfo.NamespaceId, entry.DeviceId.ToString());
                    }

                    if (!roleId.HasValue || roleId.Value != entry.RoleId)
                    {
                        roleId = entry.RoleId;
                        roleName = requestContext.GetNameLookupService().GetRoleName(requestContext, entry.RoleId);
                    }

                    bool permissionPassed = true;

                    // Unlike CheckPermissionAndDoAuditLog, CONNECT is tested first here. Both
                    // rules must still pass.
                    if (!hasConnectPermission)
                    {
                        permissionPassed = false;
                    }
                    else if (hasAdminSecurityAction)
                    {
                        if (!_securityManagerService.HasPermission(requestContext, securityNamespace.NamespaceInfo.NamespaceGuid, "ADMIN_SECURITY", entry.DeviceId.ToString()))
                        {
                            permissionPassed = false;
                        }
                    }

                    if (!permissionPassed)
                    {
                        // The first refused entry throws, so no entry in the batch is applied; the
                        // update is all or nothing for non-administrators.
                        FailedPermissionAuditLog(requestContext, securityNamespace, entry.DeviceId.ToString(), entry.RoleId, roleName, objectName);
                        throw new UnauthorizedAccessException(VmoResources.VMO61008);
                    }
                    deviceTimeProfileEntryTuples.Add((entry, objectName));

                }

            }
            else
            {
                foreach (AccessControlDeviceTimeProfileEntry entry in entries)
                {
                    objectName = requestContext.GetNameLookupService().GetObjectName(requestContext, securityNamespace.NamespaceInfo.NamespaceId, entry.DeviceId.ToString());
                    deviceTimeProfileEntryTuples.Add((entry, objectName));
                }
            }

            _securityManagerService.UpdateDeviceTimeProfilePermissions(requestContext, securityNamespace.NamespaceInfo.NamespaceGuid, deviceTimeProfileEntryTuples);
        }

        /// <summary>
        /// Enables / disables inheritance on a security object
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="namespaceId">The target namespace Id</param>
        /// <param name="securityToken">The object to set inheritance for</param>
        /// <param name="parentObjectId">The id of parent security object to inherit from.</param>
        public void SetInheritance(IGeminiRequestContext requestContext, string namespaceId, string securityToken, string parentObjectId)
        {
            // Changing inheritance needs ADMIN_SECURITY on the object itself.
            _securityManagerService.CheckPermission(requestContext, new Guid(namespaceId), "ADMIN_SECURITY", securityToken);

            _securityManagerService.SetInheritance(requestContext, new Guid(namespaceId), securityToken, parentObjectId);
        }

        /// <summary>
        /// Check if the specified identity has permission to the specified object
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="namespaceId">The namespace Id</param>
        /// <param name="identity">The security to query permissions for at a specific namespaceId</param>
        /// <param name="actionId">The actionId</param>
        /// <param name="objectId">The security object or securityObject id</param>
        /// <returns>true if the identity has the permission, otherwise false.</returns>
        public bool HasPermission(IGeminiRequestContext requestContext, string namespaceId, string identity, string actionId, string objectId)
        {
            // Asking about another identity requires GENERIC_READ on the object. The overload
            // below asks about the caller and performs no such check.
            _securityManagerService.CheckPermission(requestContext, new Guid(namespaceId), "GENERIC_READ", objectId);

            return _securityManagerService.HasPermission(requestContext, new Guid(namespaceId), identity, actionId, objectId);
        }

        /// <summary>
        /// Check the current user have the permission to the specified object.
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="namespaceId">The namespace Id</param>
        /// <param name="actionId">The actionId</param>
        /// <param name="objectId">The security object or securityObject id</param>
        /// <returns>true if the user has the permission, otherwise false.</returns>
        public bool HasPermission(IGeminiRequestContext requestContext, string namespaceId, string actionId, string objectId)
        {
            return _securityManagerService.HasPermission(requestContext, new Guid(namespaceId), requestContext.AuthenticatedUserSid, actionId, objectId);
        }

        /// <summary>
        /// Removes all permissions given to a role - this is called when a role is deleted
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="memberSid">The SID of the role to remove</param>
        public void RemoveIdentity(IGeminiRequestContext requestContext, string memberSid)
        {
            _securityManagerService.CheckPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, "ADMIN_SECURITY");

            _securityManagerService.RemoveIdentity(requestContext, memberSid);
        }

        #region User defined object classes for PSIA

        /// <summary>
        /// Gets an array of available object classes
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        public string[] QueryObjectClasses(IGeminiRequestContext requestContext)
        {
            _securityManagerService.CheckApplicationReadPermission(requestContext);

            return _securityManagerService.QueryObjectClasses(requestContext);
        }

        /// <summary>
        /// Gets an array of available object class actions.
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="objectClassId">The object class id</param>
        public SecurityAction[] QueryObjectClassActions(IGeminiRequestContext requestContext, string objectClassId)
        {
            _securityManagerService.CheckApplicationReadPermission(requestContext);

            return _securityManagerService.QueryObjectClassActions(requestContext, objectClassId);
        }

        /// <summary>
        /// Create an object class with specified actions
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="objectClassId">The object class id</param>
        /// <param name="classActions">The classActions</param>
        /// <exception cref="UnauthorizedAccessException">
        /// If the user has no permission to create a new object class
        /// </exception>
        public void CreateObjectClass(IGeminiRequestContext requestContext, string objectClassId, string[] classActions)
        {
            requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, "GENERIC_WRITE");

            _securityManagerService.CreateObjectClass(requestContext, objectClassId, classActions);
        }

        /// <summary>
        /// Delete an object class
        /// </summary>
        /// <param name="requestContext">The requestContext that identifies the caller</param>
        /// <param name="objectClassId">The object class id</param>
        public void DeleteObjectClass(IGeminiRequestContext requestContext, string objectClassId)
        {
            requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, "GENERIC_WRITE");

            _securityManagerService.DeleteObjectClass(requestContext, objectClassId);
        }

        #endregion

        #region Service Implementation

        /// <summary>
        /// Called once to give the instance a chance to initialize itself once registered.
        /// </summary>
        /// <param name="systemRequestContext">
        /// Request context with system user - can be used to access other services
        /// </param>
        public void StartService(IGeminiRequestContext systemRequestContext)
        {
            // Every public method uses _securityManagerService, so they must not be called before
            // StartService has run.
            GeminiValidation.CheckForNull(systemRequestContext, "systemRequestContext");

            _securityManagerService = systemRequestContext.GetService<SecurityManagerService>();
        }

        /// <summary>
        /// Called once to let the instance know that the service is stopped
        /// </summary>
        /// <param name="systemRequestContext">
        /// Request context with system user - can be used to access other services
        /// </param>
        public void StopService(IGeminiRequestContext systemRequestContext)
        {
            // no action required
        }

        #endregion
    }
}
