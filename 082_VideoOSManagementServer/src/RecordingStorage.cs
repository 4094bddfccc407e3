using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Business logic entity for RecordingStorage 
    /// </summary>
    public sealed class RecordingStorage
    {
        // Primary key
        internal string Id { get; set; }

        // Parent Id
        internal string RecordingServerId { get; set; }

        // Mutable properties
        internal string Name { get; set; }
        internal string Description { get; set; }
        internal string Path { get; set; }
        internal bool IsDefault { get; set; }
        internal DateTime CreatedDate { get; set; }
        internal DateTime LastModified { get; set; }
        internal int RetainMinutes { get; set; }
        internal long MaxSize { get; set; }
        internal int SpaceUsed { get; set; }
        internal int SpaceAvailable { get; set; }
        internal bool Signing { get; set; }
        internal EncryptionMethod Encryption { get; set; }

        // Extension properties
        internal CustomProperty[] CustomProperties { get; set; }

        /// <summary>
        /// A query method, which will find the names of all relevant storage locations using the recording server id as the search criteria.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="recordingServerId">The recording server id.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if requestContext parameter is null.</exception>
        /// <exception cref="ObjectIdException">Thrown if recordingServerId parameter is a null or not a valid Guid.</exception>
        /// <exception cref="BasicSecurityException">If the user does not have the permissions to view an item.</exception>
        /// <returns>Array of RecordingStorage objects.</returns>
        internal static RecordingStorage[] QueryRecordingStorages(IGeminiRequestContext requestContext, string recordingServerId)
        {
            // The id is passed by ref, so the validator may rewrite it into the form used for the
            // query.
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId");

            RecordingStorage[] recordingStorages = Array.Empty<RecordingStorage>();

            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            {
                // Items on recording servers the caller cannot read are silently removed instead
                // of causing an exception.
                recordingStorages = FilterRecordingStoragesBasedOnPermissions(requestContext, recordingStorageComponent.QueryRecordingStorages(recordingServerId));
            }

            return recordingStorages;
        }

        /// <summary>
        /// A query method, which finds a RecordingStorage by its primary key.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="recordingStorageId">The recording storage id.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if requestContext parameter is null.</exception>
        /// <exception cref="ObjectIdException">Thrown if recordingStorageId parameter is no valid Guid.</exception>
        /// <returns>RecordingStorage object.</returns>
        internal static RecordingStorage QueryRecordingStorage(IGeminiRequestContext requestContext, string recordingStorageId)
        {
            Validation.CheckObjectId(ref recordingStorageId, "recordingStorageId");

            RecordingStorage recordingStorage = null;
            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            {
                recordingStorage = recordingStorageComponent.QueryRecordingStorage(recordingStorageId);
            }

            // A storage the caller cannot read is reported as null, the same as a missing one, so
            // existence is not revealed.
            if (recordingStorage != null &&
                requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, 
                    "GENERIC_READ", recordingStorage.RecordingServerId))
            {
                return recordingStorage;
            }

            return null;
        }

        /// <summary>
        /// A creation method, which will create a new RecordingStorage.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="recordingStorage">The recording storage.</param>
        /// <exception cref="BasicSecurityException">If the user does not have the permissions to view an item.</exception>
        /// <returns>RecordingStorage object.</returns>
        internal static RecordingStorage CreateRecordingStorage(IGeminiRequestContext requestContext, RecordingStorage recordingStorage)
        {
            // The licence checks run before the null check on recordingStorage, so a null argument
            // throws a NullReferenceException here rather than the validation error.
            if (recordingStorage.Signing)
            {
                GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RecordingStorageSigning");
            }

            if (recordingStorage.Encryption != EncryptionMethod.None)
            {
                GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RecordingStorageEncryption");
            }

            Validation.CheckObjectReference(recordingStorage, "recordingStorage");
            var recordingServerId = recordingStorage.RecordingServerId;
            // The normalised id goes into a local copy only; the permission check and the calls
            // below still use the original RecordingServerId.
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId");

            Validation.CheckName(recordingStorage.Name, "name");
            var description = recordingStorage.Description;
            // Description goes through a ref check and is written back, so the stored value is the
            // normalised one.
            Validation.CheckDescription(ref description, "description");
            recordingStorage.Description = description;
            Validation.CheckPath(recordingStorage.Path, "path");
            Validation.CheckRetainMinutes(recordingStorage.RetainMinutes, "retainMinutes");
            Validation.CheckMaxSize(recordingStorage.MaxSize, "maxSize");

            // check permissions before allowing to add the storage
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer,
                "ADMIN_STORAGE", recordingStorage.RecordingServerId);

            // One session id ties the database change to the log entry written after it.
            var sessionId = Guid.NewGuid();

            // ensure that the recording storage is having a valid GUID
            recordingStorage.Id = VideoOS.Management.Server.GeminiResourceComponent.GetGuid();

            // The path is checked on the recording server before anything is written, so an
            // invalid path leaves no database row behind.
            if (!VideoOS.Management.Server.Integration.RecordingServer.VerifyRecordingStoragePath(recordingStorage.RecordingServerId, recordingStorage.Id, recordingStorage.Path, true))
            {
                throw new CreateRecordingStoragePathInvalidException();
            }

            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            {
                recordingStorageComponent.CreateRecordingStorage(recordingStorage, sessionId);
                // The storage is reread so that the caller receives the values the database
                // stored, including server-set fields.
                recordingStorage = FindRecordingStorage(requestContext, recordingStorageComponent, recordingStorage.Id);
                Integration.TryNotifyRecordingServerAsync(recordingStorage.RecordingServerId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                // Logging happens after the component is disposed and after the change is
                // committed.
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            VideoOS.Management.Server.Integration.FireConfigurationChanged(requestContext, "Storage",
                                                                           recordingStorage.Id, EventAction.Added, recordingStorage.Name);

            // Issue #7968
            // Wait until the newly created storage and corresponding archives are loaded into memory
            // This is done to ensure that subsequent gets on the storage / archive will find it, 
            // and not return null while the creating underlying items are being created in the memory tables
            try
            {
                // Polls every 500 ms for at most about 5 s, which is roughly 10 checks; on timeout
                // the storage is returned anyway, without any error.
                TimeSpan waitTimeout = TimeSpan.FromSeconds(5);
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // The null arguments leave the archive and the other identifiers unspecified, so
                // only the recording storage itself is checked.
                while (!Integration.RecordingServer.VerifyStorageAndArchiveOnline(recordingStorage.RecordingServerId, null, recordingStorage.Id, null))
                {
                    if (sw.Elapsed >= waitTimeout)
                    {
                        break;
                    }
                    Thread.Sleep(500);
                }
            }
            catch (VmoServerException)
            {
                // Failed to check, so just return the new storage without guarantee that archives are loaded
            }
            return recordingStorage;
        }

        /// <summary>
        /// An update method, which will overwrite a RecordingStorage object in the database.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="recordingStorage">The recording storage.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if requestContext parameter is null.</exception>
        /// <exception cref="BasicSecurityException">If the user does not have the permissions to view an item.</exception>
        /// <returns>RecordingStorage object.</returns>
        internal static RecordingStorage UpdateRecordingStorage(IGeminiRequestContext requestContext, RecordingStorage recordingStorage)
        {
            // Validation reads recordingStorage.Id before the null check below, so a null argument
            // fails here first.
            UpdateRecordingStorageValidation(requestContext, recordingStorage.Id, recordingStorage.Name,
                                             recordingStorage.RetainMinutes, recordingStorage.MaxSize,
                                             recordingStorage.Signing, recordingStorage.Encryption);

            Validation.CheckObjectReference(recordingStorage, "recordingStorage");

            var sessionId = Guid.NewGuid();

            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            {
                // The owning server comes from the database rather than from the incoming object,
                // so a client cannot redirect the permission check by changing RecordingServerId.
                string recordingServerId = recordingStorageComponent.GetRecordingServerId(recordingStorage.Id);

                // check permissions before allowing to update the storage
                requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer,
                    "ADMIN_STORAGE", recordingServerId);

                recordingStorageComponent.UpdateRecordingStorage(recordingStorage, sessionId);

                recordingStorage = FindRecordingStorage(requestContext, recordingStorageComponent, recordingStorage.Id);
                Integration.TryNotifyRecordingServerAsync(recordingServerId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            VideoOS.Management.Server.Integration.FireConfigurationChanged(requestContext, "Storage",
                                                                           recordingStorage.Id, EventAction.Updated, recordingStorage.Name);
            return recordingStorage;
        }

        /// <summary>
        /// Unlike creation, the path and description are not validated on update.
        /// </summary>
        internal static void UpdateRecordingStorageValidation(IGeminiRequestContext requestContext, string recordingStorageId,
            string name, int retainMinutes, long maxSize, bool signing, EncryptionMethod encryptionMethod)
        {
            if (signing)
            {
                GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RecordingStorageSigning");
            }

            if (encryptionMethod != EncryptionMethod.None)
            {
                GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RecordingStorageEncryption");
            }

            Validation.CheckObjectId(ref recordingStorageId, "recordingStorageId");

            Validation.CheckName(name, "name");
            Validation.CheckRetainMinutes(retainMinutes, "retainMinutes");
            Validation.CheckMaxSize(maxSize, "maxSize");
        }

        /// <summary>
        /// A query method, which finds a set of RecordingStorages by their primary key.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="ids">The ids.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if requestContext parameter is null.</exception>
        /// <exception cref="ObjectIdsException">Thrown if ids parameter is an empty array.</exception>
        /// <exception cref="BasicSecurityException">If the user does not have the permissions to view the item(s).</exception>
        /// <returns>Array of RecordingStorage objects.</returns>
        internal static RecordingStorage[] QueryRecordingStoragesByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            // An empty ids array is rejected by this check instead of returning an empty result.
            Validation.CheckObjectIdArray(ids, "ids");

            RecordingStorage[] recordingStorages = Array.Empty<RecordingStorage>();

            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            {
                recordingStorages = FilterRecordingStoragesBasedOnPermissions(
                    requestContext, recordingStorageComponent.QueryRecordingStorages(ids));
            }

            return recordingStorages;
        }

        /// <summary>
        /// A query method, which will find the primary key of all RecordingStorages.
        /// Users without the appropriate permission to the recording server will get back an empty array. 
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="recordingServerId">The recording server id.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if requestContext parameter is null.</exception>
        /// <exception cref="ObjectIdException">Thrown if recordingServerId parameter is not a valid Guid.</exception>
        /// <returns>Array of strings.</returns>
        internal static string[] QueryRecordingStorageIds(IGeminiRequestContext requestContext, string recordingServerId)
        {
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId");

            // Without read permission the caller gets an empty array, not an exception.
            string[] objectIds = new string[0];

            if (requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, 
                    SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", recordingServerId))
            {
                using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
                {
                    objectIds = recordingStorageComponent.QueryRecordingStorageIds(recordingServerId);
                }
            }

            return objectIds;
        }

        internal static string[] QueryRecordingStorageIdsByDeviceId(IGeminiRequestContext requestContext, string deviceId)
        {
            Validation.CheckObjectId(ref deviceId, "deviceId");

            var recordingStorageIds = new string[0];

            string recordingServerId;
            using (IRecordingServerComponent recordingServerComponent =
                                    requestContext.CreateRecordingServerComponent())
            {
                recordingServerId = recordingServerComponent.GetIdFromDeviceId(deviceId);
            }
            // An unknown device, which gives a null server id, yields an empty array.
            if (recordingServerId != null &&
                requestContext.GetSecurityManagerService().HasObjectPermission(requestContext,
                    SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", recordingServerId))
            {
                using (IRecordingStorageComponent activeComponent = requestContext.CreateRecordingStorageComponent())
                {
                    recordingStorageIds = activeComponent.QueryRecordingStorageIdsByDeviceId(deviceId);
                }
            }

            return recordingStorageIds;
        }

        internal static void SetRecordingStorageAsDefault(IGeminiRequestContext requestContext, string recordingStorageId)
        {
            Validation.CheckObjectId(ref recordingStorageId, "recordingStorageId");

            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            {
                string recordingServerId = recordingStorageComponent.GetRecordingServerId(recordingStorageId);

                // A storage with no owning server is treated as nonexistent.
                if (string.IsNullOrEmpty(recordingServerId))
                {
                    throw new SetNonExistingRecordingStorageAsDefaultException();
                }

                // check permissions
                requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer,
                    "ADMIN_STORAGE", recordingServerId);

                //set the recording storage as default
                recordingStorageComponent.SetRecordingStorageAsDefault(recordingStorageId);
            }
        }

        internal static string GetIdFromArchive(IGeminiRequestContext requestContext, string archiveStorageId)
        {
            Validation.CheckObjectId(ref archiveStorageId, "archiveStorageId");
            string recordingStorageId;
            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            {
                recordingStorageId = recordingStorageComponent.GetIdFromArchive(archiveStorageId);
            }

            return recordingStorageId;
        }

        internal static bool ValidateEncryptionPassword(IGeminiRequestContext requestContext, string recordingStorageId,
                                                        string password)
        {
            Validation.CheckObjectId(ref recordingStorageId, "recordingStorageId");
            // The password goes through the description validator, so it is held to the same
            // length and format rules.
            Validation.CheckDescription(ref password, "password");

            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            {
                string recordingServerId = recordingStorageComponent.GetRecordingServerId(recordingStorageId);

                if (recordingServerId == null)
                {
                    // A missing storage is reported as an update failure, not as a not-found
                    // error.
                    throw new RecordingStorageUpdateException();
                }

                // check permissions
                requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer,
                                                                                 "ADMIN_STORAGE", recordingServerId);

                // Ordinal, case-sensitive comparison; a null stored password throws a
                // NullReferenceException.
                return recordingStorageComponent.QueryEncryptionPassword(recordingStorageId).Equals(password);
            }
        }

        private static RecordingStorage FindRecordingStorage(IGeminiRequestContext requestContext,
                                                             IRecordingStorageComponent recordingStorageComponent,
                                                             string recordingStorageId)
        {
            // Only a component created here is disposed; one passed in stays owned by the caller.
            var createdInternally = false;
            try
            {
                if (recordingStorageComponent == null)
                {
                    recordingStorageComponent = requestContext.CreateRecordingStorageComponent();
                    createdInternally = true;
                }
                return recordingStorageComponent.QueryRecordingStorage(recordingStorageId);
            }
            finally
            {
                if (createdInternally)
                {
                    recordingStorageComponent.Dispose();
                }
            }
        }

        private static RecordingStorage[] FilterRecordingStoragesBasedOnPermissions(IGeminiRequestContext requestContext, RecordingStorage[] recordingStorageArray)
        {
            if (recordingStorageArray == null)
            {
                throw new ArgumentNullException("recordingStorageArray");
            }

            var filteredList = SecurityFilterUtilities.FilterItems(requestContext, SecurityNamespaceIdentifier.RecordingServer,
                "GENERIC_READ", from r in recordingStorageArray select (r, r.Id, r.RecordingServerId));

            return filteredList.ToArray();
        }
    }
}
