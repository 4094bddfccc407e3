using System;
using System.Web;
using VideoOS.Management.Server;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Represents a SmartClient profile
    /// </summary>
    public sealed class ClientProfile
    {
        /// <summary>
        /// Gets or sets Id
        /// </summary>
        internal string Id { get; set; }

        /// <summary>
        /// Gets or sets Name
        /// </summary>
        internal string Name { get; set; }

        /// <summary>
        /// Gets or sets Description
        /// </summary>
        internal string Description { get; set; }

        /// <summary>
        /// Gets LastModified
        /// </summary>
        internal DateTime LastModified { get; set; }

        /// <summary>
        /// Gets a value indicating whether IsDefaultProfile
        /// </summary>
        internal bool IsDefaultProfile { get; set; }

        /// <summary>
        /// Gets or sets SettingsXml
        /// </summary>
        internal string SettingsXml { get; set; }

        /// <summary>
        /// Gets or sets ProfileType
        /// </summary>
        internal ClientProfileType Profiletype { get; set; }

        #region Static business methods

        /// <summary>
        /// The queries all SmartClientProfile ids.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="profiletype">The SmartClient profile type</param>
        /// <returns>The SmartClientProfile ids.</returns>
        internal static string[] QueryClientProfileIds(IGeminiRequestContext requestContext, ClientProfileType profiletype)
        {
            // Reading profile ids needs GENERIC_READ; the check throws before the database is
            // touched.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            string[] ids;
            using (var VmoSecurity = requestContext.CreateClientProfileComponent())
            {
                ids = VmoSecurity.QueryClientProfileIds(profiletype);
            }

            return ids;
        }

        /// <summary>
        /// Query Client Profile Id by RoleId
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="profiletype">The client profile type</param>
        /// <param name="roleId">The RoleId</param>
        /// <returns>A client profile Id</returns>
        internal static string QueryClientProfileIdByRoleId(IGeminiRequestContext requestContext, ClientProfileType profiletype, string roleId)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            string id;
            using (var VmoSecurity = requestContext.CreateClientProfileComponent())
            {
                id = VmoSecurity.QueryProfileIdByRoleId(roleId, profiletype);
            }

            return id;
        }


        /// <summary>
        /// Gets the SmartClient profile by Id.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The SmartClient profile Id.</param>
        /// <returns>SmartClient profile of the given Id.</returns>
        internal static ClientProfile QueryClientProfileById(IGeminiRequestContext requestContext, string id)
        {
            // If id is active switching profile, logon user does not have management permission, but he still need to get the profile settings
            // We assume the client who request the active profile is permited. This is checked through Switch Profile
            if (QueryActiveProfileId(requestContext, ClientProfileType.SmartClientProfile) != id)
            {
                // The permission check is skipped only when the id equals the caller's own active
                // SmartClient profile, so users without read rights can still load their own
                // settings.
                requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            }
            ClientProfile clientprofile;
            using (var VmoSecurity = requestContext.CreateClientProfileComponent())
            {
                // A missing id is returned as whatever the component gives back; no not-found
                // exception is raised here.
                clientprofile = VmoSecurity.QueryClientProfileById(id);
            }

            return clientprofile;
        }

        /// <summary>
        /// Get Active SmartClientProfile.
        /// </summary>
        /// <param name="requestContext"> The request context.</param>
        /// <returns>The Active SmartClientProfile.</returns>
        internal static ClientProfile QueryActiveSmartClientProfile(IGeminiRequestContext requestContext)
        {
            // No permission check is made because the profile is looked up by the caller's own
            // authenticated SID.
            using (var clientProfileComponent = requestContext.CreateClientProfileComponent())
            {
                var id = clientProfileComponent.QueryActiveProfileId(requestContext.AuthenticatedUserSid, ClientProfileType.SmartClientProfile);
                return clientProfileComponent.QueryClientProfileById(id);
            }
        }

        /// <summary>
        /// Query multiple SmartClientProfiles by ids
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="ids">The SmartClientProfile ids</param>
        /// <returns>An array of SmartClientProfiles</returns>
        internal static ClientProfile[] QueryClientProfilesByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            ClientProfile[] clientProfiles;
            using (var VmoSecurity = requestContext.CreateClientProfileComponent())
            {
                clientProfiles = VmoSecurity.QueryClientProfilesByIds(ids);
            }

            return clientProfiles;
        }

        /// <summary>
        /// Create a new SmartClient profile.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The new SmartClient profile Id.</param>
        /// <param name="name">The SmartClient profile name.</param>
        /// <param name="description">The SmartClient profile description.</param>
        /// <param name="settings">The SmartClient profile settings.</param>
        /// <param name="profileType">The profile type.</param>
        /// <returns>The newly created profile.</returns>
        internal static ClientProfile CreateClientProfile(
            IGeminiRequestContext requestContext,
            string id,
            string name,
            string description,
            string settings,
            ClientProfileType profileType)
        {
            // Order matters: permission first, then licence and profile count, then input
            // validation, so unauthorised callers learn nothing about licensing.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            // This also enforces the licensed profile limit, counting only SmartClient profiles
            // even when another type is being created.
            CheckSmartClientProfilesLicense(requestContext);

            // The id is normalised to a GUID string, which the audit entry below relies on when it
            // constructs a Guid from it.
            id = GeminiResourceComponent.GetGuid(id);

            Validation.CheckName(name, "name");
            Validation.CheckDescription(ref description, "description");

            ClientProfile clientprofile;
            using (var VmoSecurity = requestContext.CreateClientProfileComponent())
            {
                VmoSecurity.CreateClientProfile(id, name, description, settings, profileType);
                // The profile is re-read after creation so the returned and audited values are
                // those stored by the database.
                clientprofile = VmoSecurity.QueryClientProfileById(id);
            }

            // Only SmartClient profiles are audited, but every type raises the configuration
            // change event.
            if (profileType == ClientProfileType.SmartClientProfile)
            {
                using (var vmoLogManager = new VmoLogManager(requestContext))
                {
                    vmoLogManager.LogEntryAuditLogger.AuditClientProfileCreated(new Guid(clientprofile.Id), clientprofile.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                }
            }

            Integration.FireConfigurationChanged(requestContext, "ClientProfile", clientprofile.Id, EventAction.Added, clientprofile.Name);

            return clientprofile;
        }

        /// <summary>
        /// Update a SmartClient profile.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The SmartClient profile Id.</param>
        /// <param name="name">The new SmartClient profile name.</param>
        /// <param name="description">The new SmartClient profile description.</param>
        /// <param name="settings">The new SmartClient profile settings.</param>
        /// <param name="profileType">The profile type.</param>
        /// <returns>The updated SmartClient profile.</returns>
        internal static ClientProfile UpdateClientProfile(
            IGeminiRequestContext requestContext,
            string id,
            string name,
            string description,
            string settings,
            ClientProfileType profileType)
        {
            // Validation may normalise the id and description through the ref parameters, so the
            // updated values are what reach the database.
            UpdateClientProfileValidation(requestContext, ref id, name, ref description);

            ClientProfile clientprofile;
            ClientProfile originalClientprofile;
            using (var VmoSecurity = requestContext.CreateClientProfileComponent())
            {
                // The profile before the update is kept to decide which audit entries to write.
                originalClientprofile = VmoSecurity.QueryClientProfileById(id);
                VmoSecurity.UpdateClientProfile(id, name, description, settings);
                clientprofile = VmoSecurity.QueryClientProfileById(id);
            }

            if (profileType == ClientProfileType.SmartClientProfile)
            {
                // Names are compared ordinally, so a change of case alone counts as a rename and
                // is audited.
                if (!string.Equals(originalClientprofile.Name, clientprofile.Name, StringComparison.Ordinal))
                {
                    using (var vmoLogManager = new VmoLogManager(requestContext))
                    {
                        vmoLogManager.LogEntryAuditLogger.AuditClientProfileRenamed(originalClientprofile.Name, clientprofile.Name, new Guid(clientprofile.Id), requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                    }
                }

                // Any textual change to the settings XML counts as an edit, including whitespace
                // or attribute order.
                if (!string.Equals(originalClientprofile.SettingsXml, clientprofile.SettingsXml, StringComparison.Ordinal))
                {
                    using (var vmoLogManager = new VmoLogManager(requestContext))
                    {
                        vmoLogManager.LogEntryAuditLogger.AuditClientProfileEdited(new Guid(clientprofile.Id), clientprofile.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                    }
                }
            }

            Integration.FireConfigurationChanged(requestContext, "ClientProfile", clientprofile.Id, EventAction.Updated, clientprofile.Name);

            return clientprofile;
        }

        /// <summary>
        /// Validate input for Update SmartClientProfile 
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="id">The id of the SmartClientProfile</param>
        /// <param name="name">The name of the SmartClientProfile</param>
        /// <param name="description">The description of the SmartClientProfile</param>
        internal static void UpdateClientProfileValidation(IGeminiRequestContext requestContext, ref string id, string name, ref string description)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
            // Licence check comes after the permission check but before any input validation.
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartClientProfiles"))
                throw new UnlicensedSmartClientProfilesFeatureException();
            Validation.CheckObjectId(ref id, "id", false);
            Validation.CheckName(name, "name");
            Validation.CheckDescription(ref description, "description");
        }
        /// <summary>
        /// Remove a SmartClient profile.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The SmartClient profile Id.</param>
        internal static void DeleteClientProfile(IGeminiRequestContext requestContext, string id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartClientProfiles"))
                throw new UnlicensedSmartClientProfilesFeatureException();

            ClientProfile clientprofile;
            using (var VmoSecurity = requestContext.CreateClientProfileComponent())
            {
                // The existence check and the delete use the same component instance.
                clientprofile = VmoSecurity.QueryClientProfileById(id);

                // Validate that Profile exist.
                if (clientprofile == null)
                {
                    // A missing profile is reported as a delete failure rather than a not-found
                    // error.
                    throw new ClientProfileDeleteException();
                }
                VmoSecurity.DeleteClientProfile(id);
            }

            // Audit and event run only after the component is disposed, so they follow a completed
            // delete.
            using (var vmoLogManager = new VmoLogManager(requestContext))
            {
                vmoLogManager.LogEntryAuditLogger.AuditClientProfileDelete(new Guid(clientprofile.Id), clientprofile.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "ClientProfile", clientprofile.Id, EventAction.Deleted, clientprofile.Name);
        }

        /// <summary>
        /// Move priority up of SmartClientProfile
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="id">The id of the SmartClientProfile</param>
        internal static void UpdateClientProfileMoveUp(IGeminiRequestContext requestContext, string id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            using (var VmoSecurity = requestContext.CreateClientProfileComponent())
            {
                VmoSecurity.MovePriorityUp(id);
            }

            // No name is available without a lookup, so the event carries an empty name.
            Integration.FireConfigurationChanged(requestContext, "ClientProfile", id, EventAction.Updated, string.Empty);
        }

        /// <summary>
        /// Move priority down of SmartClientProfile
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="id">The id of the SmartClientProfile</param>
        internal static void UpdateClientProfileMoveDown(IGeminiRequestContext requestContext, string id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            using (var VmoSecurity = requestContext.CreateClientProfileComponent())
            {
                VmoSecurity.MovePriorityDown(id);
            }

            Integration.FireConfigurationChanged(requestContext, "ClientProfile", id, EventAction.Updated, string.Empty);
        }

        /// <summary>
        /// Query the current user's active client profile for a specific profile type
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="profileType">The type of profile</param>
        /// <returns>The Id of the active profile, or null if not found.</returns>
        internal static string QueryActiveProfileId(IGeminiRequestContext requestContext, ClientProfileType profileType)
        {
            string id;
            using (var VmoSecurity = requestContext.CreateClientProfileComponent())
            {
                // Resolved for the authenticated caller; null when the caller has no active
                // profile of that type.
                id = VmoSecurity.QueryActiveProfileId(requestContext.AuthenticatedUserSid, profileType);
            }

            return id;
        }

        /// <summary>
        /// Query active client profile for a specific profile type
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="profileType">The type of profile</param>
        /// <param name="sid">The sid</param>
        internal static string QueryActiveProfileId(IGeminiRequestContext requestContext, ClientProfileType profileType, string sid)
        {
            using (var component = requestContext.CreateClientProfileComponent())
            {
                return component.QueryActiveProfileId(sid, profileType);
            }
        }

        /// <summary>
        /// Attach a client profile to an existing role
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="id">The id of the client profile</param>
        /// <param name="roleId">The id of the role</param>
        internal static void AttachClientProfileToRole(IGeminiRequestContext requestContext, string id, string roleId)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            // A new session id is generated per attach so the role change and the session log
            // entry can be correlated.
            var sessionId = Guid.NewGuid();
            using (var clientProfileComponent = requestContext.CreateClientProfileComponent())
            {
                clientProfileComponent.AttachClientProfileToRole(id, roleId, sessionId);
            }

            //Log that a new session has been created
            using (var vmoLogManager = new VmoLogManager(requestContext))
            {
                vmoLogManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // The event is raised for the role, not the profile, because the association belongs
            // to the role.
            Integration.FireConfigurationChanged(requestContext, "Role", roleId, EventAction.Updated, string.Empty);
        }

        /// <summary>
        /// Check License of Smart Client Profiles
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        private static void CheckSmartClientProfilesLicense(IGeminiRequestContext requestContext)
        {
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "SmartClientProfiles"))
                throw new UnlicensedSmartClientProfilesFeatureException();
            // A missing or non-numeric limit means no count limit is enforced beyond the licence
            // itself.
            if (!int.TryParse(GeminiApplicationCore.FeatureCacheManager.GetFeatureParameterValue(requestContext, "SmartClientProfiles", "SmartClientProfilesLimit"), out int maxProfileCount))
                return;
            string[] ids;
            using (var clientProfileComponent = requestContext.CreateClientProfileComponent())
            {
                ids = clientProfileComponent.QueryClientProfileIds(ClientProfileType.SmartClientProfile);
            }
            // Counts the profile about to be created; with a limit of 5 and 5 existing profiles, 5
            // + 1 > 5 rejects the sixth.
            if (ids.Length + 1 > maxProfileCount)
                throw new UnlicensedSmartClientProfilesFeatureException();
        }
        #endregion
    }
}
