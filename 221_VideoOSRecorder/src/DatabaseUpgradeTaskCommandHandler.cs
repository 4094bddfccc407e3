/*
 * Moves one device's media table from a source storage into the device's configured recording
 * storage, as a task, and reports the outcome to a response sink. Execute checks its arguments and
 * logs a start entry. It then calls UpgradeTo40MoveDevice, hands the returned response to the sink
 * and logs an end entry chosen by the kind of response. UpgradeTo40MoveDevice checks the storage
 * configuration, opens a media database channel and succeeds early when no source table is listed.
 * Otherwise it deletes any existing destination table and imports the source under the name
 * "<deviceId>_Upgraded". Each failing step becomes a TaskFailedResponse rather than an exception,
 * and the channel is closed in a finally block once opened.
 */
using System;
using Microsoft.Extensions.Logging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Handler that handles instructions that can be executed as tasks while a server is running.
    /// </summary>
    internal class DatabaseUpgradeTaskCommandHandler : CommandHandlerBase
    {
        /// <summary>
        /// Gets the MediaDatabase object that implements the media database interface
        /// </summary>
        private static IMediaDb MediaDatabase => Recorder.Instance.MediaDbManager.MediaDb;


        /// <summary>
        /// Initializes a new <see cref="DatabaseUpgradeTaskCommandHandler"/> object.
        /// </summary>
        public DatabaseUpgradeTaskCommandHandler()
        {
        }


        /// <summary>
        /// Executes the requested command.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <param name="state">The state. Is expected to be an <see cref="ICallContextInfo"/>.</param>
        /// <param name="responseSink">The sink that collects the response.</param>
        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // Each argument check throws before any log entry is written, so a call with a wrong
            // command, state or sink leaves nothing in the recorder log.
            DatabaseUpgradeTo40MoveDeviceCommand moveDeviceCommand = command as DatabaseUpgradeTo40MoveDeviceCommand;
            if (moveDeviceCommand == null)
            {
                throw new ArgumentException(@"Command/Command handler type mismatch", "command");
            }

            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException(@"Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            RecorderLogManager.Instance.AddLogEntry(new LogEntrySystem(LogEntryId.MovingMediaDatabaseDataTableStarted, 
                moveDeviceCommand.DeviceId, SourceType.Device, moveDeviceCommand.DeviceName));

            try
            {
                // UpgradeTo40MoveDevice turns failures in its guarded steps into responses.
                // Exceptions that still reach the catches below come from unguarded calls such as
                // the configuration lookup or channel creation.
                ResponseBase response = UpgradeTo40MoveDevice(moveDeviceCommand);

                responseSink.AddResponse(response);

                // Only SuccessResponse and TaskFailedResponse get an end log entry; any other
                // response kind is passed to the sink without one.
                if (response is SuccessResponse)
                {
                    RecorderLogManager.Instance.AddLogEntry(new LogEntrySystem(LogEntryId.MovingMediaDatabaseDataTableEnded, 
                        moveDeviceCommand.DeviceId, SourceType.Device, moveDeviceCommand.DeviceName));
                }
                else if (response is TaskFailedResponse)
                {
                    TaskFailedResponse failed = (TaskFailedResponse)response;
                    // The log entry follows the failure kind: fatal logs "will not retry";
                    // non-fatal with StopRetry set logs "stop retry"; any other non-fatal logs
                    // "will retry". For example, a missing storage configuration (IsFatal false)
                    // with StopRetry false logs the "will retry" entry.
                    if (failed.IsFatal)
                    {
                        RecorderLogManager.Instance.AddLogEntry(new LogEntrySystem(LogEntryId.MovingMediaDatabaseDataTableFailedWillNotRetry,
                            moveDeviceCommand.DeviceId, SourceType.Device, moveDeviceCommand.DeviceName));
                        
                    }
                    else if (moveDeviceCommand.StopRetry)
                    {
                        RecorderLogManager.Instance.AddLogEntry(new LogEntrySystem(LogEntryId.MovingMediaDatabaseDataTableFailedStopRetry,
                            moveDeviceCommand.DeviceId, SourceType.Device, moveDeviceCommand.DeviceName));
                    }
                    else
                    {
                        RecorderLogManager.Instance.AddLogEntry(new LogEntrySystem(LogEntryId.MovingMediaDatabaseDataTableFailedWillRetry,
                            moveDeviceCommand.DeviceId, SourceType.Device, moveDeviceCommand.DeviceName));
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException propagates without a response or log entry; every other
                // exception is reported as a fatal failure instead.
                throw;
            }
            catch (Exception ex)
            {
                RecorderLogManager.Instance.AddLogEntry(new LogEntrySystem(LogEntryId.MovingMediaDatabaseDataTableUnhandledException,
                    moveDeviceCommand.DeviceId, SourceType.Device, moveDeviceCommand.DeviceName));
                responseSink.AddResponse(new TaskFailedResponse(isFatal: true, message: "Unhandled exception thrown during database upgrade to version 4.0 format.", ex: ex));
            }
        }


        /// <summary>
        /// Returns a response for every handled outcome: SuccessResponse when the table is imported
        /// or there is nothing to move, and TaskFailedResponse otherwise. Only the storage-id
        /// mismatch is marked fatal.
        /// </summary>
        private ResponseBase UpgradeTo40MoveDevice(DatabaseUpgradeTo40MoveDeviceCommand cmd)
        {
            Recorder.Instance.Logger.LogInformation("Upgrade device table starting - Device id {0}, Device name {1}, Storage id {2}, Retries: {3}", cmd.DeviceId, cmd.DeviceName, cmd.StorageId, cmd.RetryCount);

            StorageConfigurationDevice configuration = Recorder.Instance.ConfigurationDatasetHolder.QueryDatabaseConfigurationByDeviceId(cmd.DeviceId);
            // A missing configuration is reported as non-fatal, while a task aimed at a storage
            // other than the device's recording storage is fatal.
            if (configuration == null)
            {
                Recorder.Instance.Logger.LogError("Upgrade device table - Could not find storage configuration for device. Device id; {0}; Task storage id: {1}",
                    cmd.DeviceId, cmd.StorageId);
                return new TaskFailedResponse(isFatal: false, message: "Could not find storage configuration for device.");
            }
            else if (cmd.StorageId != configuration.RecordingStorage.Id)
            {
                Recorder.Instance.Logger.LogError("Upgrade device table - Device is not configured to use new storage. Device id; {0}; Task storage id: {1}; Configured storage id: {2}",
                    cmd.DeviceId, cmd.StorageId, configuration.RecordingStorage.Id);
                return new TaskFailedResponse(isFatal: true, message: "Device is not configured to use new storage.");
            }

            // The channel is created only after the configuration checks, so those early returns
            // need no cleanup. The finally block closes it on every later return and exception.
            RawDbChannel channel = MediaDatabase.CreateChannel();
            try
            {

                // With SourcePath "D:\Media", recorder id R and device id D, the source directory
                // listed is "D:\Media\R" and the table sought is "D". The import reads
                // "D:\Media\R\D" and writes table "D_Upgraded" in subdirectory "D" under "<storage
                // path>\<storage id>".
                string srcAncestralName = Path.Combine(cmd.SourcePath, cmd.RecorderId.ToString());
                string srcTableName = cmd.DeviceId.ToString();

                string sourceTablePath = Path.Combine(cmd.SourcePath, cmd.RecorderId.ToString(), cmd.DeviceId.ToString());
                string destinationAncestralName = Path.Combine(configuration.RecordingStorage.Path, configuration.RecordingStorage.Id.ToString());
                string destinationTableName =String.Format(CultureInfo.InvariantCulture, "{0}_Upgraded", cmd.DeviceId);

                string destinationSubDir = cmd.DeviceId.ToString();


                try
                {
                    // Directory names are compared case-insensitively. When no source table is
                    // listed, the move counts as done and returns success without touching the
                    // destination.
                    string[] foundNames = MediaDatabase.ListDirectories(srcAncestralName);
                    if (!foundNames.Any(t => string.Equals(t, srcTableName, StringComparison.OrdinalIgnoreCase)))
                    {

                        Recorder.Instance.Logger.LogInformation("Upgrade device table - Succeeded, no source table exists. Device Id: {0}; Device name: {1}", cmd.DeviceId, cmd.DeviceName);
                        return new SuccessResponse();
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Recorder.Instance.Logger.LogWarning("Upgrade device table - Failed to check if source table exists. Device Id: {0}; Device name: {1}; Exception: {2}", cmd.DeviceId, cmd.DeviceName, ex);
                    return new TaskFailedResponse(isFatal: false, message: "Failed to check if source talbe exists.", ex: ex);
                }

                bool destinationTableExists;
                try
                {
                    // Any existing destination table is deleted first, so the import always starts
                    // from an empty destination.
                    destinationTableExists = MediaDatabase.TableExists(destinationTableName, channel);
                    if (destinationTableExists)
                    {
                        MediaDatabase.DeleteTable(destinationTableName, MediaDbTableClass.Table, channel);
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Recorder.Instance.Logger.LogWarning("Upgrade device table - Failed to delete destination table. Device Id: {0}; Device name: {1}; Exception: {2}", cmd.DeviceId, cmd.DeviceName, ex);
                    return new TaskFailedResponse(isFatal: false, message: "Failed to delete destination table.", ex: ex);
                }

                try
                {
                    // Import failures are non-fatal, so the Execute logging marks them as
                    // retryable unless StopRetry is set.
                    MediaDatabase.ImportTable(sourceTablePath, destinationAncestralName, destinationTableName, destinationSubDir, channel);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Recorder.Instance.Logger.LogWarning("Upgrade device table - Failed import table data. Exception: {0}", ex);
                    return new TaskFailedResponse(isFatal: false, message: "Failed import table data.", ex: ex);
                }

                Recorder.Instance.Logger.LogInformation("Upgrade device table - importing table data succeeded. Device Id: {0}; Device name: {1}", cmd.DeviceId, cmd.DeviceName);
                return new SuccessResponse();
            }
            finally
            {
                channel.Close();
            }
        }
    }
}
