/*
 * Wraps the role store reached through IRoleComponent with the permission checks, license checks,
 * notifications and audit logging the Management Server needs, and also serves as the role data
 * object those calls return. Reads require GENERIC_READ and changes require ADMIN_SECURITY,
 * checked before the store is touched; create and update first force the flags of unlicensed
 * features to fixed values. Each call opens its own role component and disposes it, except that
 * FindRoleById and FindRoleByName reuse a component the caller passes in. Most writes generate one
 * transaction Guid, pass it to the component and later to LogSession, so the logged session
 * matches the stored change. Every write then raises a configuration-changed event, and some also
 * notify running servers, clear the identity cache and reload all security namespaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Server.Log;
using Character = VideoOS.Utilities.Character;
using IdentityType = VideoOS.Management.Common.IdentityType;
using QueryMembership = VideoOS.Management.Common.QueryMembership;
using SecurityNamespaceIdentifier = VideoOS.Management.Common.SecurityNamespaceIdentifier;
using VmoIdentity = VideoOS.Management.Common.Identity;
using VmsRoleType = VideoOS.Management.Common.RoleType;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This object is used internally on the Management Server. It implements operation wrappers around methods provided by the role component,
    /// adding permission checks, license checks, change notifications and audit logging.
    /// </summary>
    internal sealed class Role
    {
        /// <summary>
        /// Role ID.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Role name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Desceription.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Role type.
        /// </summary>
        public VmsRoleType Type { get; set; }

        /// <summary>
        /// Dual authorization.
        /// </summary>
        public bool DualAuthorizationRequired { get; set; }

        /// <summary>
        /// Show PTZ reserver name as anonymous.
        /// </summary>
        public bool ShowPtzReservedNameAsAnonymous { get; set; }

        /// <summary>
        /// Allow mobile client logon.
        /// </summary>
        public bool AllowMobileClientLogOn { get; set; }

        /// <summary>
        /// Allow smart client logon.
        /// </summary>
        public bool AllowSmartClientLogOn { get; set; }

        /// <summary>
        /// Allow web client logon.
        /// </summary>
        public bool AllowWebClientLogOn { get; set; }

        /// <summary>
        /// Get last modified.
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Query roles.
        /// </summary>
        public static Role[] QueryRoles(IGeminiRequestContext requestContext)
        {
            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            // The component is created for this call alone and disposed by the using block after
            // the array is returned; nothing is cached here.
            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                return component.QueryRoles();
            }
        }

        /// <summary>
        /// Querying the role.
        /// </summary>
        public static Role QueryRoleById(IGeminiRequestContext requestContext, string roleId)
        {
            // Unlike QueryRoles, the check here goes through the ManagementServer security
            // namespace rather than the application permission, and it throws before any lookup
            // when the permission is missing.
            requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, "GENERIC_READ");

            // Only the permission check separates the two methods, so callers of
            // QueryRoleByIdNoSecurity must already have authorized the request.
            return QueryRoleByIdNoSecurity(requestContext, roleId);
        }

        /// <summary>
        /// Querying the role.
        /// </summary>
        internal static Role QueryRoleByIdNoSecurity(IGeminiRequestContext requestContext, string roleId)
        {
            // CheckObjectId takes roleId by ref, so the lookup receives whatever form the
            // validator leaves it in. Passing a null component makes FindRoleById open and dispose
            // its own.
            Validation.CheckObjectId(ref roleId, "roleId");

            // Read role
            return FindRoleById(requestContext, null, roleId);
        }

        /// <summary>
        /// Querying the roles, using the name.
        /// </summary>
        public static Role QueryRoleByName(IGeminiRequestContext requestContext, string name)
        {
            // The name is validated before the permission check, so a malformed name fails with a
            // validation error even for a caller without read permission.
            Validation.CheckName(name, "name");

            requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, "GENERIC_READ");

            // Read Role
            return FindRoleByName(requestContext, null, name);
        }

        /// <summary>
        /// Querying roles.
        /// </summary>
        public static Role[] QueryRolesByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            // The ids array goes to the component unvalidated; what happens on null, empty or
            // duplicate ids is decided by the component.
            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                return component.QueryRolesByIds(ids);
            }
        }

        /// <summary>
        ///  Query role IDs.
        /// </summary>
        public static string[] QueryRoleIds(IGeminiRequestContext requestContext)
        {
            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                return component.QueryRoleIds();
            }
        }

        /// <summary>
        /// Query role IDs, using client profile ID.
        /// </summary>
        public static string[] QueryRoleIdsByClientProfileId(IGeminiRequestContext requestContext, string parentId)
        {
            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                // parentId is passed on as the client profile id without any validation here.
                return component.QueryRoleIdsByClientProfileId(parentId);
            }
        }

        /// <summary>
        /// Role creation.
        /// </summary>
        public static Role CreateRole(IGeminiRequestContext requestContext, string name, string description, bool dualAuthorizationRequired, bool showPtzReservedNameAsAnonymous, bool allowMobileClientLogOn, bool allowSmartClientLogOn, bool allowWebClientLogOn)
        {
            // Steps run in a fixed order: name validation, the ADMIN_SECURITY check, then license
            // checks that may overwrite the requested flags before the role object is built.
            Validation.CheckName(name, "name");

            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            // Check licensed features
            ValidateLicenses(
                requestContext,
                ref dualAuthorizationRequired,
                ref showPtzReservedNameAsAnonymous,
                ref allowMobileClientLogOn,
                ref allowSmartClientLogOn,
                ref allowWebClientLogOn);

            // The flags assigned below are the license-adjusted values; for example, without the
            // "DualAuthorization" feature, a request with dualAuthorizationRequired true stores
            // false.
            Role role = new Role();
            // This locally generated id is sent with the role, but the id that
            // component.CreateRole returns is the one used for the re-read and everything after
            // it.
            role.Id = GeminiResourceComponent.GetGuid();
            // Invalid XML characters are stripped only after CheckName has passed, so the stored
            // name can differ from the validated input.
            role.Name = Character.RemoveInvalidXmlChars(name);
            role.Description = Character.RemoveInvalidXmlChars(description);
            role.ShowPtzReservedNameAsAnonymous = showPtzReservedNameAsAnonymous;
            role.DualAuthorizationRequired = dualAuthorizationRequired;
            role.AllowMobileClientLogOn = allowMobileClientLogOn;
            role.AllowSmartClientLogOn = allowSmartClientLogOn;
            role.AllowWebClientLogOn = allowWebClientLogOn;

            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                string roleId = component.CreateRole(role);
                // The stored role is re-read through the same component before it is disposed, so
                // the caller gets what the store holds, including fields such as Type and
                // LastModified that are not set above.
                role = FindRoleById(requestContext, component, roleId);

                // Servers are notified inside the using block, right after the store write and the
                // re-read.
                Integration.TryNotifyServerAsync();
            }

            // The change event uses the re-read role's id and name, and it is raised after the
            // component has been disposed.
            Integration.FireConfigurationChanged(requestContext, "Role", role.Id, EventAction.Added, role.Name);

            using (VmoLogManager session = new VmoLogManager(requestContext))
            {
                // The audit call parses role.Id with new Guid, so the stored id must be in GUID
                // form. Creation is audited directly, not through LogSession, because no
                // transaction id exists here.
                session.LogEntryAuditLogger.AuditRoleCreated(new Guid(role.Id), role.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return role;
        }

        /// <summary>
        /// Non-nullable overload used by CreateRole. Each flag keeps the requested value when its
        /// feature is licensed and is otherwise forced to a fixed fallback: true for smart client
        /// logon, false for the others. So with "SmartClientLogin" unlicensed, a request with
        /// allowSmartClientLogOn false still stores true.
        /// </summary>
        private static void ValidateLicenses(
            IGeminiRequestContext requestContext,
            ref bool dualAuthorizationRequired,
            ref bool showPtzReservedNameAsAnonymous,
            ref bool allowMobileClientLogOn,
            ref bool allowSmartClientLogOn,
            ref bool allowWebClientLogOn)
        {
            ValidateLicense(requestContext, "DualAuthorization", ref dualAuthorizationRequired, false);
            ValidateLicense(requestContext, "ExtendedPtz", ref showPtzReservedNameAsAnonymous, false);
            ValidateLicense(requestContext, "MobileLogin", ref allowMobileClientLogOn, false);
            ValidateLicense(requestContext, "SmartClientLogin", ref allowSmartClientLogOn, true);
            ValidateLicense(requestContext, "MobileLogin", ref allowWebClientLogOn, false);
        }

        /// <summary>
        /// Writes defaultValue into the caller's variable only when the feature is unlicensed.
        /// Example: property true, feature unlicensed, default false gives false; the same call
        /// with the feature licensed leaves it true.
        /// </summary>
        private static void ValidateLicense(IGeminiRequestContext requestContext, string featureName, ref bool property, bool defaultValue)
        {
            // Each call queries FeatureCacheManager on its own, so one ValidateLicenses run makes
            // five license lookups.
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, featureName))
            {
                property = defaultValue;
            }
        }

        /// <summary>
        /// Check if the role exists.
        /// </summary>
        public static bool RoleExists(IGeminiRequestContext requestContext, string roleId)
        {
            // An invalid id still throws here, before the permission test that answers with false.
            Validation.CheckObjectId(ref roleId, "roleId");

            // A missing read permission returns false instead of throwing, so a caller cannot tell
            // a role that does not exist from one it may not read.
            if (!requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, "GENERIC_READ"))
            {
                return false;
            }

            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                // A role exists exactly when QueryRoleById returns a non-null object.
                return component.QueryRoleById(roleId) != null;
            }
        }

        /// <summary>
        /// Update role.
        /// </summary>
        public static Role UpdateRole(
            IGeminiRequestContext requestContext,
            string roleId,
            string name,
            string description,
            bool? dualAuthorizationRequired = null,
            bool? showPtzReservedNameAsAnonymous = null,
            bool? allowMobileClientLogOn = null,
            bool? allowSmartClientLogOn = null,
            bool? allowWebClientLogOn = null)
        {
            // A validation failure on roleId is reported under the parameter name "role", not
            // "roleId".
            Validation.CheckObjectId(ref roleId, "role");
            Validation.CheckName(name, "name");

            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            // Check licensed features
            ValidateLicenses(
                requestContext,
                ref dualAuthorizationRequired,
                ref showPtzReservedNameAsAnonymous,
                ref allowMobileClientLogOn,
                ref allowSmartClientLogOn,
                ref allowWebClientLogOn);

            Role role;
            // One Guid ties the component update to the LogSession call at the end of the method,
            // so both must receive the same value.
            Guid transactionStartedUniqueId = Guid.NewGuid();

            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                // Name and description are cleaned of invalid XML characters here, after
                // validation. Each nullable flag is passed as given after the license check, which
                // turns the flag of any unlicensed feature into null whatever the caller asked
                // for.
                component.UpdateRole(
                    roleId,
                    Character.RemoveInvalidXmlChars(name),
                    Character.RemoveInvalidXmlChars(description),
                    dualAuthorizationRequired,
                    showPtzReservedNameAsAnonymous,
                    allowMobileClientLogOn,
                    allowSmartClientLogOn,
                    allowWebClientLogOn,
                    transactionStartedUniqueId);

                // Read role
                role = FindRoleById(requestContext, component, roleId);

                // Signal changes to any running servers
                Integration.TryNotifyServerAsync();
            }

            // The event carries the name from the re-read role, which is the cleaned name.
            Integration.FireConfigurationChanged(requestContext, "Role", role.Id, EventAction.Updated, role.Name);

            using (VmoLogManager session = new VmoLogManager(requestContext))
            {
                // The update is logged through the transaction session instead of a dedicated
                // audit call as in CreateRole.
                session.LogSession(transactionStartedUniqueId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return role;
        }

        /// <summary>
        /// Nullable overload used by UpdateRole. Every fallback here is null, smart client logon
        /// included, so an unlicensed feature sends null for its flag rather than the true or false
        /// that CreateRole would store.
        /// </summary>
        private static void ValidateLicenses(
            IGeminiRequestContext requestContext,
            ref bool? dualAuthorizationRequired,
            ref bool? showPtzReservedNameAsAnonymous,
            ref bool? allowMobileClientLogOn,
            ref bool? allowSmartClientLogOn,
            ref bool? allowWebClientLogOn)
        {
            ValidateLicense(requestContext, "DualAuthorization", ref dualAuthorizationRequired, null);
            ValidateLicense(requestContext, "ExtendedPtz", ref showPtzReservedNameAsAnonymous, null);
            ValidateLicense(requestContext, "MobileLogin", ref allowMobileClientLogOn, null);
            ValidateLicense(requestContext, "SmartClientLogin", ref allowSmartClientLogOn, null);
            ValidateLicense(requestContext, "MobileLogin", ref allowWebClientLogOn, null);
        }

        /// <summary>
        /// Same rule as the non-nullable version: null is written only for an unlicensed feature. A
        /// null request for a licensed feature stays null.
        /// </summary>
        private static void ValidateLicense(IGeminiRequestContext requestContext, string featureName, ref bool? property, bool? defaultValue)
        {
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, featureName))
            {
                property = defaultValue;
            }
        }

        /// <summary>
        /// Check if client logon is allowed for this role.
        /// </summary>
        public static bool AllowClientLogOn(IGeminiRequestContext requestContext, string userSid, VideoOS.Management.Common.ClientType clientType)
        {
            // A null sid gives false with no permission check and no store access.
            if (userSid == null)
            {
                return false;
            }

            // The sid is compared case-insensitively with the authenticated user's sid. Callers
            // asking about themselves skip the read check; anyone else needs GENERIC_READ and gets
            // an exception without it.
            if (!userSid.Equals(requestContext.AuthenticatedUserSid, StringComparison.OrdinalIgnoreCase))
            {
                // If asking about someone else than yourself: check read permission
                requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            }

            Role[] roles;

            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                // The user's roles are read once, and the component is disposed before the switch
                // evaluates them.
                roles = component.QueryRolesByUserSid(userSid);
            }

            // Logon is allowed if any one of the user's roles allows that client. For example,
            // role A with mobile false and role B with mobile true gives true for MobileClient. A
            // user with no roles, or any client type not listed, gives false.
            switch (clientType)
            {
                case VideoOS.Management.Common.ClientType.MobileClient:
                    return roles.Any(f => f.AllowMobileClientLogOn);
                case VideoOS.Management.Common.ClientType.WebClient:
                    return roles.Any(f => f.AllowWebClientLogOn);
                case VideoOS.Management.Common.ClientType.SmartClient:
                    return roles.Any(f => f.AllowSmartClientLogOn);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Copy role.
        /// Adding new role and copy role details.
        /// </summary>
        public static Role CopyRole(IGeminiRequestContext requestContext, string sourceRoleId, string name, string description)
        {
            // CopyRole takes no flags and runs no license check; apart from name and description,
            // the copy's settings come from what the component copies from sourceRoleId.
            Validation.CheckObjectId(ref sourceRoleId, "role");
            Validation.CheckName(name, "name");

            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            Role role = new Role();
            role.Id = GeminiResourceComponent.GetGuid();
            role.Name = Character.RemoveInvalidXmlChars(name);
            role.Description = Character.RemoveInvalidXmlChars(description);

            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                // The id returned by the component replaces the locally generated one, and that id
                // drives the re-read, the change event and the audit entry.
                role.Id = component.CopyRole(role, sourceRoleId);
                role = FindRoleById(requestContext, component, role.Id);

                Integration.TryNotifyServerAsync();

                Integration.FireConfigurationChanged(requestContext, "Role", role.Id, EventAction.Added, role.Name);

                // Unlike CreateRole, a copy clears the identity memory cache and forces a reload
                // of all security namespaces. Both steps, along with the notification and the
                // change event, run while the component is still open.
                IdentityCache.ClearMemoryCache();
                requestContext.GetSecurityManagerService().ForceReloadOfAllNamespaces(requestContext);
            }

            using (VmoLogManager session = new VmoLogManager(requestContext))
            {
                // Copying is audited as a role creation, the same way CreateRole does it, because
                // no transaction id is used here.
                session.LogEntryAuditLogger.AuditRoleCreated(new Guid(role.Id), role.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return role;
        }

        /// <summary>
        /// Role deletion.
        /// </summary>
        public static void DeleteRole(IGeminiRequestContext requestContext, string roleId)
        {
            Validation.CheckObjectId(ref roleId, "roleId");

            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            Guid transactionStartedUniqueId = Guid.NewGuid();

            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                // The transaction id passed with the delete is the same one later given to
                // LogSession.
                component.DeleteRole(roleId, transactionStartedUniqueId);

                Integration.TryNotifyServerAsync();

                // The event name is an empty string, since the role is gone and no name is read
                // back.
                Integration.FireConfigurationChanged(requestContext, "Role", roleId, EventAction.Deleted, string.Empty);

                // After a delete, cached identities and all security namespaces are refreshed
                // before the component is disposed.
                IdentityCache.ClearMemoryCache();
                requestContext.GetSecurityManagerService().ForceReloadOfAllNamespaces(requestContext);
            }

            using (VmoLogManager session = new VmoLogManager(requestContext))
            {
                session.LogSession(transactionStartedUniqueId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }

        /// <summary>
        /// Querying the members of a role.
        /// </summary>
        public static VmoIdentity[] QueryRoleMembersExtended(IGeminiRequestContext requestContext, string roleId, QueryMembership queryMembership, bool includeMappedExternalUsers)
        {
            Validation.CheckObjectId(ref roleId, "roleId");

            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            // Results go into a list because the number of resolved members is only known after
            // the loop.
            List<VmoIdentity> membersIdentities = new List<VmoIdentity>();

            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                // find all members of the role
                foreach (string memberSid in component.QueryRoleMembers(roleId, includeMappedExternalUsers))
                {
                    // convert sid to name
                    VmoIdentity membersIdentity = IdentityCache.ReadIdentityFromCache(requestContext, memberSid, queryMembership);

                    // Member sids that the identity cache cannot resolve are dropped silently. For
                    // example, three member sids with one unresolved give a result of two
                    // identities.
                    if (membersIdentity != null)
                    {
                        membersIdentities.Add(membersIdentity);
                    }
                }
            }

            return membersIdentities.ToArray();
        }

        /// <summary>
        /// Add member to role.
        /// </summary>
        public static VmoIdentity AddMemberToRole(IGeminiRequestContext requestContext, string roleId, string memberSid)
        {
            // Both the role id and the sid are normalized by ref before the checks below use them.
            Validation.CheckObjectId(ref roleId, "roleId");
            SecurityValidation.CheckSid(ref memberSid, "memberSid");

            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            // This check runs after the permission check, so an unauthorized caller sees the
            // permission error first. An id equal to the all-zero Guid string is rejected with the
            // missing-role exception.
            if (roleId == Guid.Empty.ToString())
            {
                throw new AddMemberRoleMissingException();
            }

            // The emptiness check applies to the sid as CheckSid left it.
            if (string.IsNullOrEmpty(memberSid))
            {
                throw new AddMemberIdentityMissingException();
            }

            // The identity cache is tried first with QueryMembership.None. Only on a cache miss is
            // the identity read from its source, and if both give null the same missing-identity
            // exception as for an empty sid is thrown.
            VmoIdentity memberIdentity = IdentityCache.ReadIdentityFromCache(requestContext, memberSid, QueryMembership.None);

            if (memberIdentity == null)
            {
                memberIdentity = IdentityAccessor.ReadIdentityFromSource(requestContext, memberSid);
            }

            if (memberIdentity == null)
            {
                throw new AddMemberIdentityMissingException();
            }

            Guid transactionStartedUniqueId = Guid.NewGuid();

            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                // The resolved identity object is stored, not just the sid, under the transaction
                // id that is later logged.
                component.AddIdentityToRole(roleId, memberIdentity, false, transactionStartedUniqueId);

                // Windows groups are synchronized through the identity service after they are
                // added, while the component is still open.
                if (memberIdentity.Type == IdentityType.WindowsGroup)
                {
                    requestContext.GetGeminiIdentityService().SynchronizeWindowsGroup(memberIdentity);
                }
            }

            // The cache is cleared and namespaces reloaded only after the membership is written
            // and the component disposed.
            IdentityCache.ClearMemoryCache();
            requestContext.GetSecurityManagerService().ForceReloadOfAllNamespaces(requestContext);

            // Only a membership change to the administrator role, matched case-insensitively,
            // notifies running servers; any other role gets just the change event below.
            if (roleId.Equals(VideoOS.Common.Integration.Security.SecurityManager.AdministratorRoleId.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                // This change ripples across the entire site.
                Integration.TryNotifyServerAsync();
            }

            using (VmoLogManager session = new VmoLogManager(requestContext))
            {
                session.LogSession(transactionStartedUniqueId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // Here the event is raised after the session log, the reverse of CreateRole, where the
            // event comes before the audit entry.
            Integration.FireConfigurationChanged(requestContext, "Role", roleId, EventAction.Updated, string.Empty);

            // The resolved identity is returned, which may have come from the cache or from its
            // source.
            return memberIdentity;
        }

        /// <summary>
        /// Add a claim to a role.
        /// </summary>
        public static void AddClaimToRole(IGeminiRequestContext requestContext, string roleId, string claimProvider, string claimName, string claimValue)
        {
            // This CheckObjectId overload is not given roleId by ref, so the id is used exactly as
            // supplied.
            Validation.CheckObjectId(roleId, "roleId");
            // claimProvider must be a GUID value because it is parsed with new Guid when the
            // mapper is told about the claim.
            Validation.CheckGuidValue(claimProvider, "claimProvider");
            Validation.CheckStringNotNullOrWhiteSpace(claimName, "claimName");
            Validation.CheckStringNotNullOrWhiteSpace(claimValue, "claimValue");

            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            Guid transactionStartedUniqueId = Guid.NewGuid();
            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                component.AddClaimToRole(roleId, claimProvider, claimName, claimValue, transactionStartedUniqueId);
                // The mapper is told the provider and claim name while the component is still
                // open, after the store write.
                ClaimToRoleMapper.ClaimAddedToRole(requestContext, new Guid(claimProvider), claimName);
            }

            using (VmoLogManager session = new VmoLogManager(requestContext))
            {
                session.LogSession(transactionStartedUniqueId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "Role", roleId, EventAction.Updated, string.Empty);
        }

        /// <summary>
        /// Remove a claim from a role.
        /// </summary>
        public static void RemoveClaimFromRole(IGeminiRequestContext requestContext, string roleId, string claimProvider, string claimName, string claimValue)
        {
            // Unlike AddClaimToRole, claimProvider only has to be non-blank here, since it is
            // passed on as a string and never parsed as a Guid.
            Validation.CheckObjectId(roleId, "roleId");
            Validation.CheckStringNotNullOrWhiteSpace(claimProvider, "claimProvider");
            Validation.CheckStringNotNullOrWhiteSpace(claimName, "claimName");
            Validation.CheckStringNotNullOrWhiteSpace(claimValue, "claimValue");

            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            Guid transactionStartedUniqueId = Guid.NewGuid();
            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                component.RemoveClaimFromRole(roleId, claimProvider, claimName, claimValue, transactionStartedUniqueId);
                // On removal, the mapper is given only the role id, not the provider or claim
                // name.
                ClaimToRoleMapper.ClaimRemovedFromRole(requestContext, roleId);
            }

            using (VmoLogManager session = new VmoLogManager(requestContext))
            {
                session.LogSession(transactionStartedUniqueId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "Role", roleId, EventAction.Updated, string.Empty);
        }

        /// <summary>
        /// Query for claims added to a role.
        /// </summary>
        public static Claim[] QueryClaimsForRole(IGeminiRequestContext requestContext, string roleId)
        {
            Validation.CheckObjectId(roleId, "roleId");

            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                // The claims are returned exactly as the component supplies them; no filtering is
                // done here.
                return component.QueryClaimsForRole(roleId);
            }
        }

        /// <summary>
        /// Remove member from role.
        /// </summary>
        public static void RemoveMemberFromRole(IGeminiRequestContext requestContext, string roleId, string memberSid)
        {
            Validation.CheckObjectId(ref roleId, "roleId");
            SecurityValidation.CheckSid(ref memberSid, "memberSid");

            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            // Validate input
            if (roleId == Guid.Empty.ToString())
            {
                throw new RemoveMemberRoleMissingException();
            }

            if (String.IsNullOrEmpty(memberSid))
            {
                throw new RemoveMemberIdentityMissingException();
            }

            Guid transactionStartedUniqueId = Guid.NewGuid();

            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                // The transaction id links this removal to the session log below.
                component.RemoveIdentityFromRole(roleId, memberSid, false, transactionStartedUniqueId);
            }

            // flush cache
            IdentityCache.ClearMemoryCache();
            // The refresh runs after the component is disposed, in the same order as in
            // AddMemberToRole.
            requestContext.GetSecurityManagerService().ForceReloadOfAllNamespaces(requestContext);

            // As with adding, only changes to the administrator role notify running servers.
            if (roleId.Equals(VideoOS.Common.Integration.Security.SecurityManager.AdministratorRoleId.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                // This change ripples across the entire site.
                Integration.TryNotifyServerAsync();
            }

            using (VmoLogManager session = new VmoLogManager(requestContext))
            {
                session.LogSession(transactionStartedUniqueId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "Role", roleId, EventAction.Updated, string.Empty);
        }

        /// <summary>
        /// Find Role by id.
        /// </summary>
        public static Role FindRoleById(IGeminiRequestContext requestContext, IRoleComponent roleComponent, string roleId)
        {
            // Tracks whether this call opened the component, so that only a component created here
            // is disposed. A component the caller passes in stays open, which CreateRole,
            // UpdateRole and CopyRole need in order to keep using theirs.
            bool createdRoleComponent = false;
            try
            {
                if (roleComponent == null)
                {
                    roleComponent = requestContext.CreateRoleComponent();
                    createdRoleComponent = true;
                }

                // Returns whatever QueryRoleById returns, null included, with no permission check
                // and no validation of roleId.
                return roleComponent.QueryRoleById(roleId);
            }
            finally
            {
                if (createdRoleComponent)
                {
                    // The finally block disposes a component created here even when the query
                    // throws.
                    roleComponent.Dispose();
                }
            }
        }

        /// <summary>
        /// Find roles by member.
        /// </summary>
        public static Role[] FindRolesByMember(IGeminiRequestContext requestContext, string memberSid)
        {
            // There is no validation and no permission check here, unlike QueryRolesByIds;
            // memberSid goes straight to the component.
            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                return component.QueryRolesByUserSid(memberSid);
            }
        }

        /// <summary>
        /// Find role by name.
        /// </summary>
        static Role FindRoleByName(IGeminiRequestContext requestContext, IRoleComponent roleComponent, string name)
        {
            // Uses the same borrow-or-create pattern as FindRoleById; QueryRoleByName always
            // passes null, so a component is created and disposed on every call.
            bool createdRoleComponent = false;
            try
            {
                if (roleComponent == null)
                {
                    roleComponent = requestContext.CreateRoleComponent();
                    createdRoleComponent = true;
                }

                return roleComponent.QueryRoleByName(name);
            }
            finally
            {
                if (createdRoleComponent)
                {
                    roleComponent.Dispose();
                }
            }
        }

        /// <summary>
        /// Input parameters are validated with a few exceptions for computed fields.
        /// </summary>
        public void Validate(string parameterName)
        {
            // Validate: Computed fields
            string name = Name;
            // Name and description are copied to locals because properties cannot be passed by
            // ref. The validators may rewrite them and the results are written back, so Validate
            // can change the object it validates. Both checks report errors under the same
            // parameterName.
            SecurityValidation.CheckRoleName(ref name, parameterName);
            this.Name = name;
            string description = Description;
            Validation.CheckDescription(ref description, parameterName);
            this.Description = description;
        }

        /// <summary>
        /// Permission to query, using login access client.
        /// </summary>
        public static void UpdateClientLoginLegacyPermission(IGeminiRequestContext requestContext, string roleId, string timeProfileId, bool isDefaultTimeProfile)
        {
            // Here the request context itself is validated before use, which the earlier methods
            // do not do.
            Validation.CheckRequestContext(requestContext);
            Validation.CheckObjectId(roleId, "roleId");
            Validation.CheckObjectId(timeProfileId, "timeProfileId", true);

            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            // The Guid is created before the feature check. If "TimeControlledAccessRights" is
            // unlicensed, FeatureNotLicensedException is thrown after the permission check, and
            // nothing is written or logged.
            Guid transactionStartedUniqueId = Guid.NewGuid();

            //Check Feature
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "TimeControlledAccessRights"))
            {
                throw new FeatureNotLicensedException();
            }

            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                // The time profile update is stored under the transaction id that is logged below.
                component.UpdateClientLoginLegacyPermission(roleId, timeProfileId, isDefaultTimeProfile, transactionStartedUniqueId);
            }

            // Servers are notified after the component is disposed, unlike CreateRole, where the
            // notification is inside the using block.
            Integration.TryNotifyServerAsync();

            using (VmoLogManager session = new VmoLogManager(requestContext))
            {
                session.LogSession(transactionStartedUniqueId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "Role", roleId, EventAction.Updated, string.Empty);
        }

        /// <summary>
        /// Querying, using login access client.
        /// </summary>
        public static string QueryClientLoginLegacyPermission(IGeminiRequestContext requestContext, string roleId)
        {
            Validation.CheckRequestContext(requestContext);
            Validation.CheckObjectId(roleId, "roleId");

            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            // Even this read creates a transaction id and writes a session log under it; the id is
            // never passed to the component.
            Guid transactionStartedUniqueId = Guid.NewGuid();

            //Check Feature
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "TimeControlledAccessRights"))
            {
                throw new FeatureNotLicensedException();
            }

            string timeProfileId;
            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                // The time profile id is returned as the component gives it; null or empty values
                // are not interpreted here.
                timeProfileId = component.QueryClientLoginLegacyPermission(roleId);
            }

            using (VmoLogManager session = new VmoLogManager(requestContext))
            {
                session.LogSession(transactionStartedUniqueId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            return timeProfileId;
        }

        /// <summary>
        /// Querying default time profile ID.
        /// </summary>
        public static string QueryDefaultTimeProfileId(IGeminiRequestContext requestContext, string roleId)
        {
            Validation.CheckRequestContext(requestContext);
            Validation.CheckObjectId(roleId, "roleId");

            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            // The read permission is checked before the license check, so an unauthorized caller
            // on an unlicensed system sees the permission error.
            Guid transactionStartedUniqueId = Guid.NewGuid();

            //Check Feature
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "TimeControlledAccessRights"))
            {
                throw new FeatureNotLicensedException();
            }

            string timeProfileId;
            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                // A read through the component with no transaction id; the session log below uses
                // the Guid created above.
                timeProfileId = component.QueryDefaultTimeProfileId(roleId);
            }

            using (VmoLogManager session = new VmoLogManager(requestContext))
            {
                session.LogSession(transactionStartedUniqueId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            return timeProfileId;
        }

        /// <summary>
        /// Permission to query login access client ID.
        /// </summary>
        public static Tuple<string, bool> QueryClientLoginLegacyPermissionId(IGeminiRequestContext requestContext, string roleId)
        {
            Validation.CheckRequestContext(requestContext);
            Validation.CheckObjectId(roleId, "roleId");

            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            Guid transactionStartedUniqueId = Guid.NewGuid();

            //Check Feature
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "TimeControlledAccessRights"))
            {
                throw new FeatureNotLicensedException();
            }

            Tuple<string, bool> timeProfileId;
            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                // The tuple comes from the component unchanged; its two parts are not interpreted
                // here.
                timeProfileId = component.QueryClientLoginLegacyPermissionId(roleId);
            }

            using (VmoLogManager session = new VmoLogManager(requestContext))
            {
                session.LogSession(transactionStartedUniqueId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            return timeProfileId;
        }

        /// <summary>
        /// Updating the default time profile ID.
        /// </summary>
        public static void UpdateDefaultTimeProfileId(IGeminiRequestContext requestContext, string roleId, string timeProfileId)
        {
            // timeProfileId is not validated here, unlike UpdateClientLoginLegacyPermission, so it
            // reaches the component as supplied.
            Validation.CheckRequestContext(requestContext);
            Validation.CheckObjectId(roleId, "roleId");

            // Check permissions
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            Guid transactionStartedUniqueId = Guid.NewGuid();

            //Check Feature
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "TimeControlledAccessRights"))
            {
                throw new FeatureNotLicensedException();
            }

            using (IRoleComponent component = requestContext.CreateRoleComponent())
            {
                // The default time profile is stored under the transaction id that is logged
                // below.
                component.UpdateDefaultTimeProfileId(roleId, timeProfileId, transactionStartedUniqueId);
            }

            // Servers are notified after the write and before the session log and the change
            // event.
            Integration.TryNotifyServerAsync();

            using (VmoLogManager session = new VmoLogManager(requestContext))
            {
                session.LogSession(transactionStartedUniqueId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "Role", roleId, EventAction.Updated, string.Empty);
        }

        /// <summary>
        /// Management server update role input validation.
        /// </summary>
        public static void UpdateRoleValidation(
            IGeminiRequestContext requestContext,
            string id,
            string name,
            string description,
            bool? dualAuthorizationRequired,
            bool? showPtzReservedNameAsAnonymous,
            bool? allowMobileClientLogOn,
            bool? allowSmartClientLogOn,
            bool? allowWebClientLogOn)
        {
            // Validate user has administrator permissions.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            // Validate parameters
            Validation.CheckObjectId(ref id, "id");
            // Permission is checked before any parameter validation, the reverse of UpdateRole.
            // This method only validates: nothing is written, and the normalized id and
            // description stay in locals and are not returned.
            Validation.CheckName(name, "name", false);
            Validation.CheckDescription(ref description, "description");
            // Each nullable flag is checked by CheckBooleanValue under its own parameter name, so
            // a failure points at the specific flag.
            Validation.CheckBooleanValue(dualAuthorizationRequired, "dualAuthorizationRequired", false);
            Validation.CheckBooleanValue(showPtzReservedNameAsAnonymous, "showPtzReservedNameAsAnonymous", false);
            Validation.CheckBooleanValue(allowMobileClientLogOn, "allowMobileClientLogOn", false);
            Validation.CheckBooleanValue(allowSmartClientLogOn, "allowSmartClientLogOn", false);
            Validation.CheckBooleanValue(allowWebClientLogOn, "allowWebClientLogOn", false);
        }
    }
}
