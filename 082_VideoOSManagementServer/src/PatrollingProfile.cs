/*
 * Holds one patrolling profile record and the server-side operations on it. Every database call
 * opens a component from the request context inside a using block. Reads drop profiles whose
 * camera the caller lacks GENERIC_READ on. Create and update first pass ValidatePatrollingCore,
 * which checks that the device exists, is a camera, grants the caller MANAGE_PTZ_PRESET and has
 * presets enabled. Each write then follows the same order: write with a fresh session id, fire the
 * change event, call Integration.TryNotifyServerAsync, and, after the component is disposed, log
 * that session id with the caller's account and address. Create and update read the profile back;
 * delete uses the copy read before deleting.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using PatrollingSchema = VideoOS.Management.Common.PatrollingSchema;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A profile containing details about how a camera should patrol through the defined PTZ presets. It is not the patrolling profile itself, but just the details about how the patrolling should be done.
    /// </summary>
    public class PatrollingProfile
    {
        /// <summary>
        /// The unique object id of a PatrollingProfile object by which communication with the VMO is done.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The name the PatrollingProfile.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// A description of the PatrollingProfile.
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// The identification of the camera, the patrolling profile belongs to.
        /// </summary>
        public string CameraDeviceId { get; set; }
        
        /// <summary>
        /// The definition of the patrolling details stored in XML.
        /// </summary>
        public string DefinitionXml { get; set; }

		/// <summary>
		/// Latest modified time
		/// </summary>
		public DateTime LastModified { get; set; }

        public CustomProperty[] CustomProperties { get; set; }

        /// <summary>
        /// Looks up the given ids and then filters by permission, so the result can be shorter than
        /// the id list and gives no sign of which ids were missing or hidden.
        /// </summary>
        internal static PatrollingProfile[] QueryPatrollingProfiles(IGeminiRequestContext requestContext, string[] patrollingProfileIds)
        {
            PatrollingProfile[] patrollingProfiles;
            using (var patrollingProfileComponent = requestContext.CreatePatrollingProfileComponent())
            {
                patrollingProfiles = patrollingProfileComponent.QueryPatrollingProfiles(patrollingProfileIds);
            }
            return FilterPatrollingProfilesBasedOnPermissions(requestContext, patrollingProfiles);
        }

        /// <summary>
        /// Returns all profiles stored for one camera, filtered the same way.
        /// </summary>
        internal static PatrollingProfile[] QueryPatrollingProfiles(IGeminiRequestContext requestContext, string cameraDeviceId)
        {
            PatrollingProfile[] patrollingProfiles;
            using (var patrollingProfileComponent = requestContext.CreatePatrollingProfileComponent())
            {
                patrollingProfiles = patrollingProfileComponent.QueryPatrollingProfiles(cameraDeviceId);
            }
            return FilterPatrollingProfilesBasedOnPermissions(requestContext, patrollingProfiles);
        }

        /// <summary>
        /// Permission is checked on the owning camera, not on the profile, and the security manager
        /// is fetched anew for each profile. An empty input gives an empty array.
        /// </summary>
        private static PatrollingProfile[] FilterPatrollingProfilesBasedOnPermissions(IGeminiRequestContext requestContext, PatrollingProfile[] patrollingProfiles)
        {
            var filteredList = new List<PatrollingProfile>();
            foreach (PatrollingProfile patrollingProfile in patrollingProfiles)
            {
                if (requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "GENERIC_READ", patrollingProfile.CameraDeviceId))
                {
                    filteredList.Add(patrollingProfile);
                }
            }

            return filteredList.ToArray();
        }

        internal static PatrollingProfile CreatePatrollingProfile(IGeminiRequestContext requestContext, PatrollingProfile newPatrollingProfile)
        {
            // The Id is replaced by GetGuid's result before the PatrollingSchema line parses it
            // with new Guid(string), which throws FormatException on any text not in a GUID
            // format.
            newPatrollingProfile.Id = GeminiResourceComponent.GetGuid(newPatrollingProfile.Id);
            Validation.CheckName(newPatrollingProfile.Name, "name", false);
            Validation.CheckPatrollingProfileDefinition("definitionXml", newPatrollingProfile.DefinitionXml);
            var patrollingSchema = new PatrollingSchema(new System.Guid(newPatrollingProfile.Id));
            // The definition is loaded into a PatrollingSchema and written back with ToXml, so the
            // stored XML is the schema's own serialization rather than the client's text.
            patrollingSchema.LoadXml(newPatrollingProfile.DefinitionXml);
            newPatrollingProfile.DefinitionXml = patrollingSchema.ToXml();
            var sessionId = Guid.NewGuid();

            // Runs after the XML checks and before any write, so a failed camera check leaves the
            // database untouched.
            ValidatePatrollingCore(requestContext, newPatrollingProfile.CameraDeviceId);

            using (IPatrollingProfileComponent patrollingProfileComponent = requestContext.CreatePatrollingProfileComponent())
            {
                patrollingProfileComponent.CreatePatrollingProfile(newPatrollingProfile.CameraDeviceId, newPatrollingProfile, sessionId);
                // Reading back by id replaces the input object, so the caller receives the values
                // the component returns instead of what it sent.
                newPatrollingProfile = patrollingProfileComponent.QueryPatrollingProfileById(newPatrollingProfile.Id);
                
                //Firing the onChanged event for a PatrollingProfile.
                Integration.FirePatrollingChanged(requestContext, newPatrollingProfile.Id, newPatrollingProfile.CameraDeviceId, EventAction.Added);
                Integration.TryNotifyServerAsync();
            }

            using (var logManager = new Log.VmoLogManager(requestContext))
            {
                // The log entry uses the same sessionId that was passed to CreatePatrollingProfile
                // above.
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            return newPatrollingProfile;
        }
	
        internal static PatrollingProfile UpdatePatrollingProfile(IGeminiRequestContext requestContext, PatrollingProfile patrollingProfile)
        {
            Guid sessionId = Guid.NewGuid();
            // Unlike create, the definition is validated but not rewritten through
            // PatrollingSchema, and the id is used as given.
            Validation.CheckName(patrollingProfile.Name, "name", false);
            Validation.CheckPatrollingProfileDefinition("definitionXml", patrollingProfile.DefinitionXml);

            PatrollingProfile existingPatrollingProfile;
            using (IPatrollingProfileComponent patrollingProfileComponent = requestContext.CreatePatrollingProfileComponent())
            {
                // The stored profile is read first because its CameraDeviceId, not the one in the
                // request, decides which camera is validated; the update call below passes no
                // camera id at all.
                existingPatrollingProfile = patrollingProfileComponent.QueryPatrollingProfileById(patrollingProfile.Id);
            }
            if (existingPatrollingProfile == null)
            {
                throw new PatrollingProfileNotFoundException();
            }

            ValidatePatrollingCore(requestContext, existingPatrollingProfile.CameraDeviceId);

            using (IPatrollingProfileComponent patrollingProfileComponent = requestContext.CreatePatrollingProfileComponent())
            {
                patrollingProfileComponent.UpdatePatrollingProfile(
                    patrollingProfile.Id,
                    patrollingProfile.Name,
                    patrollingProfile.Description,
                    patrollingProfile.DefinitionXml,
                    sessionId);

                // Read back so that the reply and the change event use the values the component
                // returns.
                patrollingProfile = patrollingProfileComponent.QueryPatrollingProfileById(patrollingProfile.Id);

                //Firing the onChanged event for a PatrollingProfile.
                Integration.FirePatrollingChanged(requestContext, patrollingProfile.Id, patrollingProfile.CameraDeviceId, EventAction.Updated);
                Integration.TryNotifyServerAsync();
            }

            using (var logManager = new Log.VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            return patrollingProfile;
        }
	
        internal static void DeletePatrollingProfile(IGeminiRequestContext requestContext, string patrollingProfileId)
        {
            Guid sessionId = Guid.NewGuid();

            PatrollingProfile patrollingProfile;
	        using (IPatrollingProfileComponent patrollingProfileComponent = requestContext.CreatePatrollingProfileComponent())
	        {
	            patrollingProfile = patrollingProfileComponent.QueryPatrollingProfileById(patrollingProfileId);
	        }
            if (patrollingProfile == null)
            {
                // A missing profile is reported with its own exception type, not the
                // PatrollingProfileNotFoundException that update uses.
                throw new RemoveNonExistingPatrollingProfileException();
            }

            try
            {
                // Delete checks only MANAGE_PTZ_PRESET on the camera, not the full
                // ValidatePatrollingCore, so a profile can still be removed after the device stops
                // being a camera or its presets are turned off. A camera unknown to the security
                // manager is reported as DeviceNotFoundException.
                requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "MANAGE_PTZ_PRESET", patrollingProfile.CameraDeviceId);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new DeviceNotFoundException();
            }

            using (IPatrollingProfileComponent patrollingProfileComponent = requestContext.CreatePatrollingProfileComponent())
            {
                // The name is passed along with the id, both taken from the profile read above.
                patrollingProfileComponent.DeletePatrollingProfile(patrollingProfile.Id, patrollingProfile.Name, sessionId);

                //Firing the onChanged event for a PatrollingProfile.
                Integration.FirePatrollingChanged(requestContext, patrollingProfile.Id, patrollingProfile.CameraDeviceId, EventAction.Deleted);
                Integration.TryNotifyServerAsync();
            }

            using (var logManager = new Log.VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }

        /// <summary>
        /// Runs its checks in a fixed order, and each failure throws. A device type of None gives
        /// DeviceNotFoundException, and a non-camera device gives
        /// PatrollingProfilePtzNotSupportedException. Next comes the MANAGE_PTZ_PRESET permission
        /// check. After that, a missing preset record gives DeviceNotFoundException, and presets
        /// that are disabled or have no configuration give
        /// PatrollingProfilePtzNotSupportedException.
        /// </summary>
        private static void ValidatePatrollingCore(IGeminiRequestContext requestContext, string deviceId)
        {
            var type = requestContext.DeviceTypeLookup.QueryDeviceTypeFromDeviceId(requestContext, deviceId);
            if (type == DeviceType.None)
            {
                throw new DeviceNotFoundException();
            }

            if (type != DeviceType.Camera)
            {
                throw new PatrollingProfilePtzNotSupportedException();
            }

            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "MANAGE_PTZ_PRESET", deviceId);

            using (var deviceComponent = requestContext.CreateDeviceComponent())
            {
                var presets = deviceComponent.QueryPtzPresets(deviceId);
                if (presets == null)
                {
                    throw new DeviceNotFoundException();
                }

                var utilities = new DeviceSettingUtilities(presets.SettingsXml);
                if (!utilities.IsPresetEnabled || utilities.PresetConfiguration == null)
                {
                    throw new PatrollingProfilePtzNotSupportedException();
                }
            }
        }
    }
}
