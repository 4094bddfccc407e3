using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using VideoOS.Management.Common;
using VideoOS.Management.Server.DB;
using VideoOS.Management.Configuration.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The service runs with one instance per call and allows concurrent calls, so the class keeps
    /// no state between calls; each call uses its own RequestContext.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Multiple,
                     InstanceContextMode = InstanceContextMode.PerCall,
                     UseSynchronizationContext = false)]
    internal class MediaStorageService : GeminiWebServiceBase, IMediaStorageService
    {
        /// <summary>
        /// Get recording storages on a recording server
        /// </summary>
        /// <param name="recordingServerId">
        /// Id of recording server
        /// </param>
        /// <returns>
        /// Recording storage object
        /// </returns>
        public RecordingStorageOld[] QueryRecordingStorages(string recordingServerId)
        {
            // The result is kept in a local and returned after the finally block, so
            // LeaveWebMethod has already run when the value reaches the caller.
            RecordingStorageOld[] recordingStorages = null;
            try
            {
                MethodInformation callInfo = new MethodInformation("QueryRecordingStorages");
                callInfo.AddParameter("recordingServerId", recordingServerId);
                EnterWebMethod(callInfo);

                recordingStorages = RecordingStorageOld.QueryRecordingStorages(RequestContext, recordingServerId);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
            return recordingStorages;
        }

        /// <summary>
        /// Get recording storage
        /// </summary>
        /// <param name="recordingServerId">
        /// Id of recording server
        /// </param>
        /// <param name="recordingStorageId">
        /// Id of recording storage
        /// </param>
        /// <returns>
        /// Recording storage object
        /// </returns>
        public RecordingStorageOld QueryRecordingStorageById(string recordingServerId, string recordingStorageId)
        {
            RecordingStorageOld recordingStorageOld;
            try
            {
                MethodInformation callInfo = new MethodInformation("QueryRecordingStorageById");
                callInfo.AddParameter("recordingServerId", recordingServerId);
                callInfo.AddParameter("recordingStorageId", recordingStorageId);
                EnterWebMethod(callInfo);

                // Only the storage id is used for the lookup; the recording server id is logged
                // but not passed on.
                recordingStorageOld = RecordingStorageOld.QueryRecordingStorage(RequestContext, recordingStorageId);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
            return recordingStorageOld;
        }

        /// <summary>
        /// Get recording storage by name
        /// If the storage is not found, the return value is null.
        /// </summary>
        /// <param name="recordingServerId">
        /// Id of recording server
        /// </param>
        /// <param name="recordingStorageName">
        /// Name of recording storage
        /// </param>
        /// <returns>
        /// Recording storage object
        /// </returns>
        public RecordingStorageOld QueryRecordingStorageByName(string recordingServerId, string recordingStorageName)
        {
            RecordingStorageOld recordingStorageOld;
            try
            {
                MethodInformation callInfo = new MethodInformation("QueryRecordingStorageByName");
                callInfo.AddParameter("recordingServerId", recordingServerId);
                // The storage name is logged under the parameter key used for the id.
                callInfo.AddParameter("recordingStorageId", recordingStorageName);
                EnterWebMethod(callInfo);

                // The name is first resolved to an id within the given recording server, and then
                // the storage is read by that id.
                string recordingStorageId = RecordingStorageOld.GetIdFromName(RequestContext, recordingServerId, recordingStorageName);
                // A null or empty id means the name was not found, so null is returned without a
                // second query; the finally block still runs LeaveWebMethod.
                if (string.IsNullOrEmpty(recordingStorageId))
                {
                    return null;
                }
                recordingStorageOld = RecordingStorageOld.QueryRecordingStorage(RequestContext, recordingStorageId);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
            return recordingStorageOld;
        }

        /// <summary>
        /// Create a recording storage.
        /// As a part of this operation, the system takes a database lock on the RecordingStorage.
        /// </summary>
        /// <param name="recordingServerId">
        /// Id of recording server
        /// </param>
        /// <param name="name">
        /// Name of recording storage
        /// </param>
        /// <param name="description">
        /// Description of recording storage
        /// </param>
        /// <param name="path">
        /// Path of recording storage
        /// </param>
        /// <param name="recordingStorageOptions">
        /// Options of recording storage
        /// </param>
        /// <returns>
        /// Created recording storage object
        /// </returns>
        public RecordingStorageOld CreateRecordingStorage(string recordingServerId, string name, string description, 
            string path, RecordingStorageOptions recordingStorageOptions)
        {
            RecordingStorageOld recordingStorage;
            try
            {
                MethodInformation callInfo = new MethodInformation("CreateRecordingStorage");
                callInfo.AddParameter("recordingServerId", recordingServerId);
                callInfo.AddParameter("name", name);
                callInfo.AddParameter("description", description);
                callInfo.AddParameter("path", path);
                callInfo.AddParameter("recordingStorageOptions", recordingStorageOptions);
                EnterWebMethod(callInfo);

                // No Id is set on the new object; the data layer creates the storage under the
                // given recording server.
                RecordingStorageOld newRecordingStorage = new RecordingStorageOld()
                                                              {
                                                                  Name = name,
                                                                  Description = description,
                                                                  Path = path,
                                                                  RecordingStorageOptions = recordingStorageOptions
                                                              };

                // The object returned by the data layer, not the local one built above, is what
                // the caller receives.
                recordingStorage = RecordingStorageOld.CreateRecordingStorage(RequestContext, recordingServerId, newRecordingStorage);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
            return recordingStorage;
        }

        /// <summary>
        /// Update recording storage
        /// As a part of this operation, the system takes a database lock on the RecordingStorage.
        /// </summary>
        /// <param name="recordingStorageId">
        /// Id of recording storage
        /// </param> 
        /// <param name="name">
        /// Name of recording storage
        /// </param>
        /// <param name="description">
        /// Description of recording storage
        /// </param>
        /// <param name="recordingStorageOptions">
        /// Options of recording storage
        /// </param>
        /// <returns>
        /// Recording storage object
        /// </returns>
        public RecordingStorageOld UpdateRecordingStorage(string recordingStorageId, string name, string description,
            RecordingStorageOptions recordingStorageOptions)
        {
            RecordingStorageOld recordingStorage;
            try
            {
                MethodInformation callInfo = new MethodInformation("UpdateRecordingStorage");
                callInfo.AddParameter("recordingStorageId", recordingStorageId);
                callInfo.AddParameter("name", name);
                callInfo.AddParameter("description", description);
                callInfo.AddParameter("recordingStorageOptions", recordingStorageOptions);
                EnterWebMethod(callInfo);

                // Only the id, name, description and options are set, so the path cannot be
                // changed through this method.
                RecordingStorageOld newRecordingStorage = new RecordingStorageOld()
                                                              {
                                                                  Id = recordingStorageId,
                                                                  Name = name,
                                                                  Description = description,
                                                                  RecordingStorageOptions = recordingStorageOptions
                                                              };

                recordingStorage = RecordingStorageOld.UpdateRecordingStorage(RequestContext, newRecordingStorage);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
            return recordingStorage;
        }

        /// <summary>
        /// Set recording storage as default storage
        /// As a part of this operation, the system takes a database lock on the RecordingStorage.
        /// </summary>
        /// <param name="recordingStorageId">
        /// Id of recording storage
        /// </param>
        public void SetRecordingStorageAsDefault(string recordingStorageId)
        {
            try
            {
                MethodInformation callInfo = new MethodInformation("SetRecordingStorageAsDefault");
                callInfo.AddParameter("recordingStorageId", recordingStorageId);
                EnterWebMethod(callInfo);

                // The data layer takes the database lock described above while it makes this
                // storage the default.
                RecordingStorageOld.SetRecordingStorageAsDefault(RequestContext, recordingStorageId);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Get archive storages on a recording storage
        /// </summary>
        /// <param name="recordingStorageId">
        /// Id of recording storage
        /// </param>
        /// <returns>
        /// Archive storage object
        /// Array is empty if there are no archive storages
        /// </returns>
        public ArchiveStorageOld[] QueryArchiveStorages(string recordingStorageId)
        {
            // The array comes straight from the data layer; according to the summary it is empty
            // rather than null when there are no archive storages.
            ArchiveStorageOld[] archiveStorages = null;
            try
            {
                MethodInformation callInfo = new MethodInformation("QueryArchiveStorages");
                callInfo.AddParameter("recordingStorageId", recordingStorageId);
                EnterWebMethod(callInfo);

                archiveStorages = ArchiveStorageOld.QueryArchiveStorages(RequestContext, recordingStorageId);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
            return archiveStorages;
        }

        /// <summary>
        /// Get archive storage
        /// </summary>
        /// <param name="recordingStorageId">
        /// Id of recording storage
        /// </param>
        /// <param name="archiveStorageId">
        /// Id of archive storage
        /// </param>
        /// <returns>
        /// Archive storage object
        /// </returns>
        public ArchiveStorageOld QueryArchiveStorageById(string recordingStorageId, string archiveStorageId)
        {
            ArchiveStorageOld archiveStorageOld;
            try
            {
                MethodInformation callInfo = new MethodInformation("QueryArchiveStorageById");
                callInfo.AddParameter("recordingStorageId", recordingStorageId);
                callInfo.AddParameter("archiveStorageId", archiveStorageId);
                EnterWebMethod(callInfo);

                // Unlike the recording storage lookup, this passes both the recording storage id
                // and the archive storage id to the data layer.
                archiveStorageOld = ArchiveStorageOld.QueryArchiveStorage(RequestContext, recordingStorageId, archiveStorageId);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
            return archiveStorageOld;
        }

        /// <summary>
        /// Get archive storage by name
        /// </summary>
        /// <param name="recordingStorageId">
        /// Id of recording storage
        /// </param>
        /// <param name="archiveStorageName">
        /// Name of archive storage
        /// </param>
        /// <returns>
        /// Archive storage object
        /// </returns>
        public ArchiveStorageOld QueryArchiveStorageByName(string recordingStorageId, string archiveStorageName)
        {
            ArchiveStorageOld archiveStorageOld;
            try
            {
                MethodInformation callInfo = new MethodInformation("QueryArchiveStorageByName");
                callInfo.AddParameter("recordingStorageId", recordingStorageId);
                // The archive name is logged under the parameter key used for the id.
                callInfo.AddParameter("archiveStorageId", archiveStorageName);
                EnterWebMethod(callInfo);

                // The id resolved from the name is passed on without a check for empty, so what
                // happens when the name is not found is decided by QueryArchiveStorage.
                string archiveStorageId = ArchiveStorageOld.GetIdFromName(RequestContext, recordingStorageId, archiveStorageName);
                archiveStorageOld = ArchiveStorageOld.QueryArchiveStorage(RequestContext, recordingStorageId, archiveStorageId);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
            return archiveStorageOld;
        }

        /// <summary>
        /// Create archive storage on recording storage
        /// As a part of this operation, the system takes a database lock on the RecordingStorage.
        /// </summary>
        /// <param name="recordingStorageId">
        /// Id of recording storage
        /// </param>
        /// <param name="name">
        /// Name of archive storage
        /// </param>
        /// <param name="description">
        /// Description of archive storage
        /// </param>
        /// <param name="path">
        /// Path of archive storage
        /// </param>
        /// <param name="archiveStorageOptions">
        /// Options of archive storage
        /// </param>
        /// <returns>
        /// Created archive storage object
        /// </returns>
        public ArchiveStorageOld CreateArchiveStorage(string recordingStorageId, string name, string description, string path, 
            ArchiveStorageOptions archiveStorageOptions)
        {
            ArchiveStorageOld archiveStorage = null;
            try
            {
                MethodInformation callInfo = new MethodInformation("CreateArchiveStorage");
                callInfo.AddParameter("recordingStorageId", recordingStorageId);
                callInfo.AddParameter("name", name);
                callInfo.AddParameter("description", description);
                callInfo.AddParameter("path", path);
                callInfo.AddParameter("archiveStorageOptions", archiveStorageOptions);
                EnterWebMethod(callInfo);

                // The archive storage is built without an Id; the recording storage it belongs to
                // is given separately in the create call.
                ArchiveStorageOld newArchiveStorage = new ArchiveStorageOld()
                                                          {
                                                              Name = name,
                                                              Description = description,
                                                              Path = path,
                                                              ArchiveStorageOptions = archiveStorageOptions
                                                          };

                // The archive storage is created under the recording storage whose id is passed
                // in, and the lock described above is on that RecordingStorage.
                archiveStorage = ArchiveStorageOld.CreateArchiveStorage(RequestContext, recordingStorageId, newArchiveStorage);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
            return archiveStorage;
        }

        /// <summary>
        /// Update archive storage on recording storage
        /// As a part of this operation, the system takes a database lock on the RecordingStorage.
        /// </summary>
        /// <param name="archiveStorageId">
        /// Id of archive storage
        /// </param>
        /// <param name="name">
        /// New name of archive storage
        /// </param>
        /// <param name="description">
        /// New description of archive storage
        /// </param>
        /// <param name="archiveStorageOptions">
        /// New options of archive storage
        /// </param>
        /// <returns>
        /// Updated archive storage object
        /// </returns>
        public ArchiveStorageOld UpdateArchiveStorage(string archiveStorageId, string name, string description, 
            ArchiveStorageOptions archiveStorageOptions)
        {
            ArchiveStorageOld archiveStorage = null;
            try
            {
                MethodInformation callInfo = new MethodInformation("UpdateArchiveStorage");
                callInfo.AddParameter("archiveStorageId", archiveStorageId);
                callInfo.AddParameter("name", name);
                callInfo.AddParameter("description", description);
                callInfo.AddParameter("archiveStorageOptions", archiveStorageOptions);
                EnterWebMethod(callInfo);

                // As with recording storages, the path is not part of an update; only name,
                // description and options can change.
                ArchiveStorageOld newArchiveStorage = new ArchiveStorageOld()
                                                          {
                                                              Id = archiveStorageId,
                                                              Name = name,
                                                              Description = description,
                                                              ArchiveStorageOptions = archiveStorageOptions
                                                          };

                archiveStorage = ArchiveStorageOld.UpdateArchiveStorage(RequestContext, newArchiveStorage);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
            return archiveStorage;
        }

        /// <summary>
        /// Get recording storage information
        /// </summary>
        /// <param name="recordingStorageId">
        /// Id of recording storage
        /// </param>
        /// <returns>
        /// Storage information object
        /// </returns>
        public StorageInformationInfo GetRecordingStorageInformation(string recordingStorageId)
        {
            try
            {
                MethodInformation callInfo = new MethodInformation("GetRecordingStorageInformation");
                callInfo.AddParameter("recordingStorageId", recordingStorageId);
                EnterWebMethod(callInfo);

                // The recording storage information comes back as the StorageInformationInfo type,
                // which is shared with the archive storage call below.
                return StorageInformationOld.GetRecordingStorageInformation(RequestContext, recordingStorageId);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Get archive storage information
        /// </summary>
        /// <param name="archiveStorageId">Id of archive storage</param>
        /// <returns>Storage information object</returns>
        public StorageInformationInfo GetArchiveStorageInformation(string archiveStorageId)
        {
            try
            {
                MethodInformation callInfo = new MethodInformation("GetArchiveStorageInformation");
                callInfo.AddParameter("archiveStorageId", archiveStorageId);
                EnterWebMethod(callInfo);

                return StorageInformationOld.GetArchiveStorageInformation(RequestContext, archiveStorageId);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Validate recording storage encryption password
        /// </summary>
        /// <param name="recordingStorageId">Id of recording storage</param>
        /// <param name="password">Password to validate</param>
        /// <returns>True if password is correct</returns>
        public bool ValidateEncryptionPassword(string recordingStorageId, string password)
        {
            try
            {
                MethodInformation callInfo = new MethodInformation("ValidateEncryptionPassword");
                callInfo.AddParameter("recordingStorageId", recordingStorageId);
                // The password is logged only as a fixed mask; the real value is passed only to
                // the validation call.
                callInfo.AddParameter("password", "********");
                EnterWebMethod(callInfo);

                // The result is true only when the password matches; a wrong password gives false.
                return RecordingStorageOld.ValidateEncryptionPassword(RequestContext, recordingStorageId, password);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Enable or disable framerate reduction for an archive storage
        /// </summary>
        /// <param name="archiveStorageId">Id to a archive storage</param>
        /// <param name="enable">Enable or disable framerate reduction</param>
        public void EnableFramerateReduction(string archiveStorageId, bool enable)
        {
            try
            {
                MethodInformation callInfo = new MethodInformation("EnableFramerateReduction");
                callInfo.AddParameter("archiveStorageId", archiveStorageId);
                callInfo.AddParameter("enable", enable);
                EnterWebMethod(callInfo);

                // The same method both enables and disables the reduction, depending on the flag.
                ArchiveStorageOld.EnableFramerateReduction(RequestContext, archiveStorageId, enable);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
    }

    /// <summary>
    /// This class adds no members; it is a separate type for the same service behavior.
    /// </summary>
    internal class MediaStorageServiceOAuth : MediaStorageService
    {
    }
}
