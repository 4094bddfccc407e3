/*
 * Carries out media database operations: it validates the command, dispatches on its Operation,
 * and adds exactly one response per call to the sink. Each operation reads storage configuration
 * from the configuration lookup provider and the live storage objects from the media database
 * manager, then updates names or configuration or creates a database. On a failover server, the
 * three update operations reply with success without doing anything, while the two create
 * operations reply with an error. After a create, a storage usage collection is queued
 * asynchronously. Lookup failures become error responses, and create errors become error responses
 * too, except OutOfMemoryException.
 */
using System;
using System.Globalization;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Holds only the environment reference; every service is read through it on each use.
    /// </summary>
    internal sealed class MediaDatabaseOperationCommandHandler : ICommandHandler
    {
        private IRecorderEnvironment environment;

        private IRecorderConfig RecorderConfig => environment.RecorderConfig;
        private ICallContextInfo RecorderCallContext => environment.RecorderCallContextInfo;
        private IConfigurationLookupProvider ConfigurationLookupProvider => environment.ConfigurationLookupProvider;
        private IMediaDb MediaDb => environment.MediaDb;
        private IMediaDbManager MediaDbManager => environment.MediaDbManager;

        public MediaDatabaseOperationCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            if (recorderEnvironment == null)
                throw new ArgumentNullException(nameof(recorderEnvironment));
            environment = recorderEnvironment;
        }

        /// <summary>
        /// Returns the same instance. Because the handler keeps no per-call state, sharing it
        /// between callers shares only the environment.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// Each check throws before any response is added: the wrong command type or a state object
        /// without ICallContextInfo gives an ArgumentException, and a null sink gives an
        /// ArgumentNullException.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            MediaDatabaseOperationCommand operation = command as MediaDatabaseOperationCommand;
            if (operation == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            if (responseSink == null)
                throw new ArgumentNullException("responseSink");

            switch (operation.Operation)
            {
                // On a failover server, update operations reply with success and leave the
                // storages untouched.
                case MediaDatabaseOperation.ApplyRecordingStorageConfiguration:
                    if (!RecorderConfig.FailoverServer.InstalledAsFailoverServer)
                        ApplyRecordingStorageConfiguration(operation.RecordingStorageId, responseSink);
                    else
                        responseSink.AddResponse(new SuccessResponse());
                    break;
                case MediaDatabaseOperation.UpdateRecordingStorageName:
                    if (!RecorderConfig.FailoverServer.InstalledAsFailoverServer)
                        UpdateRecordingStorageName(operation.RecordingStorageId, responseSink);
                    else
                        responseSink.AddResponse(new SuccessResponse());
                    break;
                case MediaDatabaseOperation.UpdateArchiveStorageName:
                    if (!RecorderConfig.FailoverServer.InstalledAsFailoverServer)
                        UpdateArchiveStorageName(operation.ArchiveStorageId, responseSink);
                    else
                        responseSink.AddResponse(new SuccessResponse());
                    break;
                case MediaDatabaseOperation.CreateStorage:
                    if (!RecorderConfig.FailoverServer.InstalledAsFailoverServer)
                    {
                        ResponseBase response = CreateStorage(operation.RecordingStorageId, operation.Path);
                        responseSink.AddResponse(response);

                        // Queues a storage usage refresh with the recorder's own call context. Its
                        // responses go to a sink that discards them, so its outcome does not
                        // affect this command.
                        CommandProcessor.ProcessAsync(new CollectRecorderInfoCommand(RecorderInfoTypes.StorageUsageInfo, false), RecorderCallContext, new NullResponseSink());

                    }
                    else
                        responseSink.AddResponse(new ErrorResponse(MediaDatabaseOperationFaults.FailoverNotSupported, "Failover recording server does not support this command"));
                    break;
                case MediaDatabaseOperation.CreateArchive:
                    if (!RecorderConfig.FailoverServer.InstalledAsFailoverServer)
                    {
                        ResponseBase response = CreateArchive(operation.ArchiveStorageId, operation.ArchiveDefinition, operation.RecordingStorageId);
                        responseSink.AddResponse(response);

                        CommandProcessor.ProcessAsync(new CollectRecorderInfoCommand(RecorderInfoTypes.StorageUsageInfo, false), RecorderCallContext, new NullResponseSink());
                    }
                    else
                        responseSink.AddResponse(new ErrorResponse(MediaDatabaseOperationFaults.FailoverNotSupported, "Failover recording server does not support this command"));
                    break;
                default:
                    // An Operation value outside the five cases throws instead of adding a
                    // response.
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Invalid OperationType ({0})", operation.Operation));
            }
        }

        /// <summary>
        /// The live storage is looked up before its configuration. A miss at either step gives
        /// RecordingStorageIdNotFound with a message that says which lookup failed.
        /// </summary>
        private void ApplyRecordingStorageConfiguration(Guid recordingStorageId, IResponseSink responseSink)
        {
            RecordingStorage storage;
            if (!MediaDbManager.TryGetRecordingStorage(recordingStorageId, out storage))
            {
                responseSink.AddResponse(new ErrorResponse(RecordingStorageOperationFaults.RecordingStorageIdNotFound, string.Format(CultureInfo.InvariantCulture, "Recording storage with the id '{0}' was not found in the media db manager", recordingStorageId)));
                return;
            }

            // Get configuration from the configuration database
            StorageConfigurationFull configuration = ConfigurationLookupProvider.QueryDatabaseStorageConfigurationFull(recordingStorageId);
            if (configuration == null)
            {
                responseSink.AddResponse(new ErrorResponse(RecordingStorageOperationFaults.RecordingStorageIdNotFound, string.Format(CultureInfo.InvariantCulture, "The configuration for the recording storage with id '{0}' was not found in the configuration", recordingStorageId)));
                return;
            }

            // Apply the configuration
            storage.ApplyConfiguration(configuration);

            // We are done
            responseSink.AddResponse(new SuccessResponse());
        }

        /// <summary>
        /// Looks up the configuration first and then the live storage, and only renames the storage
        /// when both are found.
        /// </summary>
        private void UpdateRecordingStorageName(Guid recordingStorageId, IResponseSink responseSink)
        {
            // Get configuration from the configuration database
            StorageConfigurationBanks configuration = ConfigurationLookupProvider.QueryDatabaseStorageConfigurationBanks(recordingStorageId);
            if (configuration == null)
            {
                responseSink.AddResponse(new ErrorResponse(RecordingStorageOperationFaults.RecordingStorageIdNotFound, string.Format(CultureInfo.InvariantCulture, "Configuration for the storage with id '{0}' was not found in the configuration", recordingStorageId)));
                return;
            }

            RecordingStorage storage;
            if (!MediaDbManager.TryGetRecordingStorage(recordingStorageId, out storage))
            {
                responseSink.AddResponse(new ErrorResponse(RecordingStorageOperationFaults.RecordingStorageIdNotFound, string.Format(CultureInfo.InvariantCulture, "Recording storage with the id '{0}' was not found in the media db manager", recordingStorageId)));
                return;
            }

            // Apply the name and description
            storage.Name = configuration.RecordingStorage.Name;
            storage.ApplyDescription(configuration.RecordingStorage.Name);

            // We are done
            responseSink.AddResponse(new SuccessResponse());
        }

        /// <summary>
        /// Uses only the archive id. A miss in either the configuration or the media db manager
        /// gives ArchiveStorageNotFound.
        /// </summary>
        private void UpdateArchiveStorageName(Guid archiveStorageId, IResponseSink responseSink)
        {
            ArchiveStorageConfigurationInfo configuration = ConfigurationLookupProvider.QueryArchiveStorageConfigurationInfo(archiveStorageId);
            if (configuration == null)
            {
                responseSink.AddResponse(new ErrorResponse(ArchiveStorageOperationFaults.ArchiveStorageNotFound, string.Format(CultureInfo.InvariantCulture, "Configuration for the archive storage with id '{0}' was not found in the configuration", archiveStorageId)));
                return;
            }

            ArchiveStorage storage;
            if (!MediaDbManager.TryGetArchiveStorage(archiveStorageId, out storage))
            {
                responseSink.AddResponse(new ErrorResponse(ArchiveStorageOperationFaults.ArchiveStorageNotFound, string.Format(CultureInfo.InvariantCulture, "Archive storage with the id '{0}' was not found in the media db manager", archiveStorageId)));
                return;
            }

            storage.Name = configuration.Name;
            storage.ApplyDescription(configuration.Name);

            responseSink.AddResponse(new SuccessResponse());
        }

        /// <summary>
        /// Steps in order: configuration lookup, path check, get or add the live storage, apply
        /// configuration, then open a new database only if none exists yet. Early failures return
        /// an error response instead of throwing.
        /// </summary>
        private ResponseBase CreateStorage(Guid storageId, string storagePath)
        {
            try
            {
                StorageConfigurationFull configuration = ConfigurationLookupProvider.QueryDatabaseStorageConfigurationFull(storageId);
                if (configuration == null)
                    return new ErrorResponse(RecordingStorageCreationFaults.RecordingStorageNotFound, "Could not find a configuration for the specified storage.");

                // The configuration is looked up before the path check, so a missing configuration
                // is reported even when the path is also empty; an empty path such as "" gives
                // CannotAccessPath.
                if (storagePath == null || storagePath.Length <= 0)
                    return new ErrorResponse(RecordingStorageCreationFaults.CannotAccessPath, "No path specified.");

                RecordingStorage storage;
                if (!MediaDbManager.TryGetRecordingStorage(storageId, out storage))
                {
                    // A storage unknown to the manager is added using the configured name and bank
                    // id and the path given in the command.
                    storage = MediaDbManager.AddRecordingStorage(storageId, configuration.RecordingStorage.Name, storagePath, configuration.RecordingStorage.BankId);
                }

                // Configuration is applied to new and existing storages alike, so running the
                // command again on an existing storage still refreshes it.
                storage.ApplyConfiguration(configuration);

                // The database is identified by the path and the storage id as a string. An
                // existing database ends the command with success and no state change.
                if (MediaDb.DatabaseExists(storagePath, storageId.ToString()) == true)
                {
                    // Database was already there, consider the job done
                    return new SuccessResponse();
                }
                // The storage state is changed (Initial, then Adding) before the database is
                // opened.
                storage.SetStorageState(StorageState.Initial, StorageState.Adding);
                storage.OpenDatabase(false);

                return new SuccessResponse();
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown instead of being turned into an error response
                // like every other exception.
                throw;
            }
            catch (Exception ex)
            {
                return new ErrorResponse(RecordingStorageCreationFaults.CreateStorageDatabase, ex.Message);
            }
        }

        /// <summary>
        /// Checks the definition, the parsed path, the recording storage configuration and the
        /// archive entry in that order. It then gets or adds the live archive and opens a new
        /// database only when none exists.
        /// </summary>
        private ResponseBase CreateArchive(Guid archiveId, string archiveDefinition, Guid recordingStorageId)
        {
            try
            {
                if (archiveDefinition == null)
                    return new ErrorResponse(ArchiveStorageCreationFaults.CannotAccessPath, "No path specified.");

                // The parsed path and folder are used only for the existence check below; a newly
                // added archive takes its path and folder from the configuration.
                ArchiveData archiveData = ArchiveData.FromDefinition(archiveDefinition);
                if (string.IsNullOrEmpty(archiveData.Path))
                    return new ErrorResponse(ArchiveStorageCreationFaults.CannotAccessPath, "No path specified.");

                StorageConfigurationBanks recorderStorage = environment.ConfigurationLookupProvider.QueryDatabaseStorageConfigurationBanks(recordingStorageId);
                if (recorderStorage == null)
                    return new ErrorResponse(ArchiveStorageCreationFaults.ArchiveStorageNotFound, "Unable to find storage configuration.");

                // The archive must be listed under the given recording storage. An id that belongs
                // to another recording storage gives ArchiveStorageNotFound.
                ArchiveStorageConfigurationInfo archiveStorage = recorderStorage.ArchiveStorages.FirstOrDefault(a => a.Id == archiveId);
                if (archiveStorage == null)
                    return new ErrorResponse(ArchiveStorageCreationFaults.ArchiveStorageNotFound, "Archive not found in storage configuration.");

                ArchiveStorage storage;
                if (!MediaDbManager.TryGetArchiveStorage(archiveId, out storage))
                {
                    // Create new archive for new database
                    storage = MediaDbManager.AddArchiveStorage(archiveId, archiveStorage.Name, archiveStorage.Path, archiveStorage.Folder, recordingStorageId, archiveStorage.BankId, true);
                }

                // Bank configurations are applied to the archive's parent recording storage, both
                // when the archive was just added and when it already existed.
                storage.RecordingStorage.ApplyBankConfigurations(recorderStorage);

                // As with recording storages, an existing database ends the command with success
                // and leaves the archive state alone.
                if (MediaDb.DatabaseExists(archiveData.Path, archiveData.Folder) == true)
                {
                    // Database was already there, consider the job done
                    return new SuccessResponse();
                }
                storage.SetStorageState(StorageState.Initial, StorageState.Adding);
                storage.OpenDatabase(false);

                return new SuccessResponse();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any failure other than OutOfMemoryException is returned as a
                // CreateStorageDatabase error with the exception message.
                return new ErrorResponse(RecordingStorageCreationFaults.CreateStorageDatabase, ex.Message);
            }
        }
    }
}
