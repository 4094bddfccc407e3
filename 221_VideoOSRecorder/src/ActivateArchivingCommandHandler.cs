/*
 * Handles a request to start archiving on one archive storage. It first checks that the command,
 * state and response sink have the expected types, then looks up which recording server owns the
 * archive. If the archive is not on this server, the request is passed to the Management Server
 * and success is reported at once. Otherwise the archive's path and folder are handed to the media
 * database. Any failure other than OutOfMemoryException is logged and returned as an
 * ExceptionResponse instead of being thrown.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    internal sealed class ActivateArchivingCommandHandler : ICommandHandler
    {
        public ICommandHandler Clone()
        {
            // The handler keeps no fields, so the same instance is returned instead of a copy.
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            if (!(command is Common.Integration.Command.ActivateArchivingCommand cmd))
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }
            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink));
            }
            if (!(state is Common.Integration.ICallContextInfo callContextStateInfo))
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));
            }

            StorageConfigurationBanks databaseStorageConfigurationBanks =
                Recorder.Instance.ConfigurationDatasetHolder.QueryDatabaseStorageConfigurationBanksByArchive(cmd.ArchiveStorageId);
            // A null lookup result or a different RecordingServerId both mean the archive belongs
            // to another recording server.
            if (databaseStorageConfigurationBanks == null || Recorder.Instance.RecorderId != databaseStorageConfigurationBanks.RecordingStorage.RecordingServerId)
            {
                // Archive not present on this recording server, sending request to Management Server
                Recorder.Instance.Logger.LogInformation("Activate archiving on archive not located on this recording server. Sending request to Management Server.", Array.Empty<object>());
                Recorder.Instance.CommunicationManager.ActivateArchivingAsync(cmd.ArchiveStorageId, callContextStateInfo);
                // Success is added as soon as the forwarding call returns, with no result from the
                // Management Server.
                responseSink.AddResponse(new Common.Integration.Command.SuccessResponse());
                return;
            }

            try
            {
                // First throws InvalidOperationException when no archive has this id; the catch
                // below turns that into an ExceptionResponse.
                ArchiveStorageConfigurationInfo archiveStorage = databaseStorageConfigurationBanks.ArchiveStorages.First(a => a.Id == cmd.ArchiveStorageId);
                Recorder.Instance.Logger.LogInformation("Activate archiving on archive '{1}'. Archive id: {0}", archiveStorage.Id, archiveStorage.Name);

                Recorder.Instance.MediaDbManager.MediaDb.ActivateArchiving(archiveStorage.Path, archiveStorage.Folder);

                responseSink.AddResponse(new Common.Integration.Command.SuccessResponse());
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown rather than turned into a response like other
                // failures.
                throw;
            }
            catch (Exception ex)
            {
                Recorder.Instance.Logger.LogInformation("Failed to activate archiving. Archive id: {0}, Exception: {1}", cmd.ArchiveStorageId, ex);
                responseSink.AddResponse(new Common.Integration.Command.ExceptionResponse(ex));
            }
        }
    }
}
