using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The archive storage class.
    /// </summary>
    internal static class ArchiveStorage
    {
        /// <summary>
        /// Queries all archive storages associated with a recording storage.
        /// </summary>
        /// <param name="requestContext">The gemini request context.</param>
        /// <param name="recordingStorageId">The recording storage id.</param>
        /// <returns>The archive storages.</returns>
        public static ArchiveStorageDataContract[] QueryArchiveStorages(IGeminiRequestContext requestContext, string recordingStorageId)
        {
            // Validation
            Validation.CheckObjectId(ref recordingStorageId, "recordingStorageId", false);

            // Starts empty so a component that yields nothing still leaves a non-null array for
            // the permission filter, which throws on null.
            ArchiveStorageDataContract[] result = Array.Empty<ArchiveStorageDataContract>();
            using (var component = requestContext.CreateArchiveStorageComponent())
            {
                result = component.QueryArchiveStorages(recordingStorageId);
            }
            // Storages on recording servers the caller cannot read with GENERIC_READ are dropped
            // silently rather than reported as an error.
            return FilterArchiveStoragesBasedOnPermissions(requestContext, result);
        }

        /// <summary>
        /// Query archive storage.
        /// </summary>
        /// <param name="requestContext">The gemini request context.</param>
        /// <param name="archiveStorageId">Id of the archive storage to be queried.</param>
        /// <returns>The archive storage.</returns>
        public static ArchiveStorageDataContract QueryArchiveStorage(IGeminiRequestContext requestContext, string archiveStorageId)
        {
            // Stays null when the storage does not exist, and the caller then gets null back.
            ArchiveStorageDataContract resultArchiveStorage = null;

            using (var component = requestContext.CreateArchiveStorageComponent())
            {
                resultArchiveStorage = component.QueryArchiveStorage(archiveStorageId);

            }

            // Validate that user has permission to read archive storage 
            if (resultArchiveStorage != null && requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", resultArchiveStorage.RecordingServerId))
            {
                // A missing storage and one the caller may not read both end as null, so callers
                // cannot tell the two apart.
                return resultArchiveStorage;
            }

            // Should just return an empty result
            return null;
        }

        /// <summary>
        /// Create archive storage.
        /// </summary>
        /// <param name="requestContext">The gemini request context.</param>
        /// <param name="archiveStorage">Archive storage to be created.</param>
        /// <returns>The archive storage.</returns>
        public static ArchiveStorageDataContract CreateArchiveStorage(IGeminiRequestContext requestContext, ArchiveStorageDataContract archiveStorage)
        {
            // The license check runs before any validation, so an unlicensed request fails on the
            // license even when other fields are also invalid.
            if (archiveStorage.FramerateReductionEnabled)
            {
                GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "ArchiveReducedFrameRate");
            }
            // Validations
            string recordingStorageId = archiveStorage.RecordingStorageId;
            Validation.CheckObjectId(ref recordingStorageId, "recordingStorageId", false);
            Validation.CheckName(archiveStorage.Name, "Name");
            
            // Description goes through a ref check whose result is written back, so the stored
            // text is the checked value and not the raw input.
            string checkedDescription = archiveStorage.Description;
            Validation.CheckDescription(ref checkedDescription, "Description");
            archiveStorage.Description = checkedDescription;

            Validation.CheckPath(archiveStorage.Path, "Path");
            Validation.CheckRetainMinutes(archiveStorage.RetainMinutes, "RetainMinutes");
            Validation.CheckMaxSize(archiveStorage.MaxSize, "MaxSize");
            Validation.CheckTargetFramerate(archiveStorage.TargetFramerate, "TargetFramerate");
            Validation.CheckSchedule(archiveStorage.ArchiveSchedule, "ArchiveSchedule");

            // Id is not set due to object id have been sent to the recording server for verification, see Integration.RecordingServer.VerifyStorageAndArchiveOnline
            archiveStorage.Id = GeminiResourceComponent.GetGuid();

            // One session id ties the database change to the log entry written after the
            // components are disposed.
            Guid sessionId = Guid.NewGuid();
            string recordingServerId;

            using (var rec = requestContext.CreateRecordingStorageComponent())
            {
            using (var arc = requestContext.CreateArchiveStorageComponent())
            {
                // Resolving the server before the permission check means an unknown recording
                // storage fails with an update error, not a permission error.
                recordingServerId = rec.GetRecordingServerId(archiveStorage.RecordingStorageId);
                if (recordingServerId == null)
                {
                    throw new RecordingStorageUpdateException();
                }
                // Permission is checked per recording server, so ADMIN_STORAGE on the owning
                // server is what allows adding archives to any of its storages.
                requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", recordingServerId);

                // The id set just above is sent with the path, so the id must be assigned before
                // this call.
                if (!Integration.RecordingServer.VerifyArchiveStoragePath(recordingServerId, archiveStorage.Id, archiveStorage.Path,  true))
                {
                    throw new CreateArchiveStoragePathInvalidException();                    
                }
                    // The limit comes back as text from the feature cache.
                    string flSsStorageLimit = GeminiApplicationCore.FeatureCacheManager.GetFeatureParameterValue(requestContext, "MultiStageVideoStorage", "MultiStageVideoStorageLimit");
                    int intssStorageLimit = 0;
                    // If the value is missing or not a number, the limit becomes int.MaxValue,
                    // which in effect means no limit.
                    if (!int.TryParse(flSsStorageLimit, NumberStyles.Any, CultureInfo.InvariantCulture, out intssStorageLimit))
                    {
                        intssStorageLimit = int.MaxValue;
                    }
                    arc.CreateArchiveStorage(archiveStorage.RecordingStorageId, archiveStorage, sessionId, intssStorageLimit);                   

                // Reads the row back through the same component so the return value carries what
                // the database stored, including its RecordingServerId.
                archiveStorage = FindArchiveStorage(requestContext, arc, archiveStorage.Id);

                // Notifying the server happens while the components are still open, before the
                // change is logged.
                Integration.TryNotifyRecordingServerAsync(recordingServerId);
            }
            }
            // Logging runs after the using blocks, so a failure above leaves no session log.
            using (VmoLogManager manager = new VmoLogManager(requestContext))
            {
                manager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // The configuration-changed event fires before the wait below, so listeners may see
            // the storage before the recorder reports it online.
            Integration.FireConfigurationChanged(requestContext, "ArchiveStorage", archiveStorage.Id, EventAction.Added, archiveStorage.Name);
            try
            {
                // Allow the recording server to index the archive storage asynchronously (for a short while)
                // This will also assure that the back end has an updated status for the archive storage
                var maxWait = TimeSpan.FromSeconds(5);
                var sw = new System.Diagnostics.Stopwatch();
                sw.Start();
                // Polls every 500 ms for at most about 5 s, so around 10 checks plus one final
                // check once the time is up.
                while (!Integration.RecordingServer.VerifyStorageAndArchiveOnline(recordingServerId, null, null, archiveStorage.Id) && sw.Elapsed < maxWait)
                {
                    // Blocks the request thread while waiting. Creation has already succeeded, so
                    // a timeout only means the returned status may be stale.
                    System.Threading.Thread.Sleep(500);
                }
            }
            catch (VmoServerException)
            {
                // just ignore exceptions
            }

            return archiveStorage;
        }

        /// <summary>
        /// Update archive storage.
        /// </summary>
        /// <param name="requestContext">The gemini request context.</param>
        /// <param name="archiveStorage">Archive storage to be updated.</param>
        /// <returns>The archive storage.</returns>
        public static ArchiveStorageDataContract UpdateArchiveStorage(IGeminiRequestContext requestContext, ArchiveStorageDataContract archiveStorage)
        {
            // Validations
            UpdateArchiveStorageValidation(requestContext, archiveStorage.Id, archiveStorage.Name, archiveStorage.Description, archiveStorage.RetainMinutes, archiveStorage.MaxSize, archiveStorage.FramerateReductionEnabled, archiveStorage.TargetFramerate, archiveStorage.ArchiveSchedule);

            // Shared between the database update and the log session written after the component
            // is released.
            Guid sessionId = Guid.NewGuid();
            using (var arc = requestContext.CreateArchiveStorageComponent())
            {
                // A null server id means the archive storage does not exist, and that is reported
                // as an update error.
                string recordServerId = arc.GetRecordingServerId(archiveStorage.Id);
                if (recordServerId == null)
                {
                    throw new ArchiveStorageUpdateException();
                }
                requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", recordServerId);

                arc.UpdateArchiveStorage(archiveStorage, sessionId);
                // Replaces the caller's object with the stored row, so the notify and event below
                // use the database values.
                archiveStorage = FindArchiveStorage(requestContext, arc ,archiveStorage.Id);

                Integration.TryNotifyRecordingServerAsync(archiveStorage.RecordingServerId);
            }

            using (VmoLogManager manager = new VmoLogManager(requestContext))
            {
                manager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "ArchiveStorage", archiveStorage.Id, EventAction.Updated, archiveStorage.Name);

            return archiveStorage;
        }

        /// <summary>
        /// Validates the update conditions.
        /// </summary>
        /// <param name="requestContext">The gemini request context.</param>
        /// <param name="archiveStorageId">The archive storage Id.</param>
        /// <param name="name">Name of the archive storage to be updated.</param>
        /// <param name="description">Description of the archive storage to be updated.</param>
        /// <param name="retainMinutes">Amount of minutes to retain.</param>
        /// <param name="maxSize">Max size of the archive storage to be updated.</param>
        /// <param name="framerateReductionEnabled">Whether framerate reduction is enabled</param>
        /// <param name="targetFramerate">The target framerate for reduction</param>
        /// <param name = "archiveSchedule" > The schedule for when to move data to the archive</param >
        public static void UpdateArchiveStorageValidation(IGeminiRequestContext requestContext, string archiveStorageId, string name, string description, int retainMinutes, long maxSize, bool framerateReductionEnabled, double targetFramerate, string archiveSchedule)
        {
            // Licensing is only required when enabling reduction. Turning it off or leaving it off
            // is always allowed.
            if (framerateReductionEnabled)
            {
                GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "ArchiveReducedFrameRate");
            }
            Validation.CheckRetainMinutes(retainMinutes, "RetainMinutes");
            Validation.CheckMaxSize(maxSize, "MaxSize");
            Validation.CheckTargetFramerate(targetFramerate, "TargetFramerate");
            Validation.CheckSchedule(archiveSchedule, "ArchiveSchedule");

            // The id and name are checked after the numeric limits, so a bad limit is reported
            // before a bad id.
            Validation.CheckObjectId(ref archiveStorageId, "archiveStorageId", false);
            Validation.CheckName(name, "name");
            // Unlike in create, the checked description is not written back to the caller's
            // object.
            Validation.CheckDescription(ref description, "Description");
        }

        /// <summary>
        /// Query archive storages by Ids.
        /// </summary>
        /// <param name="requestContext">The gemini request context.</param>
        /// <param name="ids">List of archive storage Ids.</param>
        /// <returns>The archive storage.</returns>
        public static ArchiveStorageDataContract[] QueryArchiveStoragesByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            ArchiveStorageDataContract[] result = Array.Empty<ArchiveStorageDataContract>();
            using (var component = requestContext.CreateArchiveStorageComponent())
            {
                result = component.QueryArchiveStorages(ids);
            }

            return FilterArchiveStoragesBasedOnPermissions(requestContext, result);
        }

        /// <summary>
        /// Queries all archive storage IDs by recording server Id.
        /// </summary>
        /// <param name="requestContext">The gemini request context.</param>
        /// <param name="recordingServerId">The recording server Id.</param>
        /// <returns>Array of archive storage Ids.</returns>
        public static string[] QueryArchiveStorageIdsByRecordingServerId(IGeminiRequestContext requestContext, string recordingServerId)
        {
            // Stays empty when the caller lacks GENERIC_READ, so denial looks the same as a server
            // with no archives.
            string[] archiveStorageIds = new string[0];

            if (requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", recordingServerId))
            {
                using (var component = requestContext.CreateArchiveStorageComponent())
                {
                    archiveStorageIds = component.QueryArchiveStorageIdsByRecordingServerId(recordingServerId);
                }
            }
            return archiveStorageIds;
        }

        /// <summary>
        /// Queries all archive storage IDs by recording storage Id.
        /// </summary>
        /// <param name="requestContext">The gemini request context.</param>
        /// <param name="recordingStorageId">The recording storage Id.</param>
        /// <returns>Array of archive storage Ids.</returns>
        public static string[] QueryArchiveStorageIdsByRecordingStorageId(IGeminiRequestContext requestContext, string recordingStorageId)
        {
            string[] archiveStorageIds = new string[0];
            string recordingServerId;

            using (var rec = requestContext.CreateRecordingStorageComponent())
            {
                recordingServerId = rec.GetRecordingServerId(recordingStorageId);
            }

            // An unknown recording storage gives a null server id and an empty result, not an
            // error.
            if (recordingServerId != null && requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", recordingServerId))
            {
                using (var component = requestContext.CreateArchiveStorageComponent())
                {
                    archiveStorageIds = component.QueryArchiveStorageIdsByRecordingStorageId(recordingStorageId);
                }
            }
            return archiveStorageIds;
        }

        /// <summary>
        /// Queries all archive storage IDs by device Id.
        /// </summary>
        /// <param name="requestContext">The gemini request context.</param>
        /// <param name="deviceId">The device Id.</param>
        /// <returns>Array of archive storage Ids.</returns>
        public static string[] QueryArchiveStorageIdsByDeviceId(IGeminiRequestContext requestContext, string deviceId)
        {
            string[] archiveStorageIds = new string[0];
            string recordingServerId;
            using (var rec = requestContext.CreateRecordingServerComponent())
            {
                recordingServerId = rec.GetIdFromDeviceId(deviceId);
            }

            // A device that is not on any recording server gives an empty result.
            if (recordingServerId != null && requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", recordingServerId))
            {
                using (var component = requestContext.CreateArchiveStorageComponent())
                {
                    archiveStorageIds = component.QueryArchiveStorageIdsByDeviceId(deviceId);
                }
            }
            return archiveStorageIds;
        }

        /// <summary>
        /// Sets the FramerateReductionEnabled flag on an archive storage
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="archiveStorageId">The Id of the archive storage to update</param>
        /// <param name="enable">Whether to enable framerate reduction or not</param>
        public static void EnableFramerateReduction(IGeminiRequestContext requestContext, string archiveStorageId, bool enable)
        {
            if (enable)
            {
                GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "ArchiveReducedFrameRate");
            }
            // The license is checked before the id is validated.
            Validation.CheckObjectId(ref archiveStorageId, "archiveStorageId", false);
            Guid sessionId = Guid.NewGuid();
            using (var arc = requestContext.CreateArchiveStorageComponent())
            {
                string recordServerId = arc.GetRecordingServerId(archiveStorageId);
                if (recordServerId == null)
                {
                    throw new ArchiveStorageUpdateException();
                }
                requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", recordServerId);

                arc.EnableFramerateReduction(archiveStorageId, enable, sessionId);

                Integration.TryNotifyRecordingServerAsync(recordServerId);
            }

            using (VmoLogManager manager = new VmoLogManager(requestContext))
            {
                manager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            
            // No name is passed, because this path never loads the storage record.
            Integration.FireConfigurationChanged(requestContext, "ArchiveStorage", archiveStorageId, EventAction.Updated, string.Empty);
        }

        /// <summary>
        /// Uses the caller's component when one is given. Otherwise it opens its own and disposes
        /// only the one it created.
        /// </summary>
        private static ArchiveStorageDataContract FindArchiveStorage(IGeminiRequestContext requestContext, IArchiveStorageComponent archiveStorageComponent, string archiveStorageId)
        {
            bool createdDB = false;
            try
            {
                // Create a component if needed
                if (archiveStorageComponent == null)
                {
                    archiveStorageComponent = requestContext.CreateArchiveStorageComponent();
                    createdDB = true;
                }
                return archiveStorageComponent.QueryArchiveStorage(archiveStorageId);
            }
            finally
            {
                if (createdDB)
                {
                    archiveStorageComponent.Dispose();
                }
            }
        }

        /// <summary>
        /// Throws on null input. Callers pass an empty array instead of null.
        /// </summary>
        private static ArchiveStorageDataContract[] FilterArchiveStoragesBasedOnPermissions(IGeminiRequestContext requestContext, ArchiveStorageDataContract[] archiveStorageArray)
        {
            if (archiveStorageArray == null)
            {
                throw new ArgumentNullException(nameof(archiveStorageArray));
            }

            // Filter that the proper permission on the Recording Server is set
            var storageArray = SecurityFilterUtilities.FilterItems(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", archiveStorageArray.Select(a => (a, a.Id, a.RecordingServerId))).ToArray();
            return storageArray;
        }
    }
}
