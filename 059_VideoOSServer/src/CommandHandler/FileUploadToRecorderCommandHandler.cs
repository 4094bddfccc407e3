/*
 * Uploads a file from the server's file storage to a recorder at a client's request and streams
 * progress back through the response sink. Execute validates the command and checks that the
 * recorder is connected. It then asks the recorder whether it already holds the file, and only if
 * it does not, builds a FileUploadCommand with an UploadProgress reporter and sends it through the
 * message manager. An audit entry is written before sending. The recorder's first reply is
 * forwarded to the caller and decides whether a success or a failure log entry follows.
 * Recorder-not-found and legacy-recorder errors become specific responses, while other exceptions
 * yield an ErrorResponse and are rethrown.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Properties;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.RecorderCommunication;
using ICallContextInfo = VideoOS.Common.Integration.ICallContextInfo;
using IServerFileStorageEntry = VideoOS.Common.Integration.IServerFileStorageEntry;
using LogEntryAudit = VideoOS.Common.Integration.LogEntryAudit;
using LogEntryAuditFactory = VideoOS.Common.Integration.LogEntryAuditFactory;
using LogEntryId = VideoOS.Common.Integration.LogEntryId;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class FileUploadToRecorderCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Adds a ProgressResponse only when the value differs from the last one reported, so
        /// repeated identical values produce a single response. _lastProgress starts at 0, so an
        /// initial report of 0 sends nothing.
        /// </summary>
        class UploadProgress : IProgress<int>
        {
            private IResponseSink _responseSink;
            private int _lastProgress;
            internal UploadProgress(IResponseSink sink)
            {
                _responseSink = sink;
            }
            public void Report(int value)
            {
                if (value != _lastProgress)
                {
                    _responseSink.AddResponse(new ProgressResponse(value));
                    _lastProgress = value;
                }
            }
        }

        private readonly IServerEnvironment _serverEnvironment;

        public FileUploadToRecorderCommandHandler(IServerEnvironment serverEnvironment)
        {
            // A null environment is rejected at construction, so later calls can dereference
            // _serverEnvironment without checks.
            if (serverEnvironment == null)
                throw new ArgumentNullException(nameof(serverEnvironment));

            _serverEnvironment = serverEnvironment;
        }

        #region ICommandHandler members

        /// <summary>
        /// Only the environment is held in fields, so one instance serves every call.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            FileUploadToRecorderCommand cmd = command as FileUploadToRecorderCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            ICallContextInfo context = state as ICallContextInfo;
            if (context == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");
            }

            // A null or empty file id is answered with FailResponse without contacting the
            // recorder.
            if (string.IsNullOrEmpty(cmd.FileId))
            {
                _serverEnvironment.Server.Logger.LogWarning("Invalid file ID");
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // The guid validity test is first performed here; this is the first time the incoming
            // string is interpreted as a guid. After the command has successfully been used once,
            // the error case should not occur unless there really is an error.
            if (cmd.RecorderId == Guid.Empty)
            {
                _serverEnvironment.Server.Logger.LogWarning("Invalid recorder ID");
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // First verify that recorder is online
            if (!_serverEnvironment.RecorderCommManager.IsRecorderAttachedAndConnected(cmd.RecorderId))
            {
                // An offline recorder gets RecorderUnavailableResponse before any file lookup or
                // message is sent.
                responseSink.AddResponse(new RecorderUnavailableResponse(cmd.RecorderId));
                return;
            }

            // If the recorder already has the file, a FileUploadResponse carrying the requested
            // file id is returned, with no transfer and no audit entry.
            if (FileIsAlreadyPresentOnRecorder(cmd.RecorderId, cmd.FileId, context))
            {
                responseSink.AddResponse(new FileUploadResponse(cmd.FileId));
                return;
            }


            // A new reporter is created for each call, so its last-value state is never shared
            // between uploads.
            UploadProgress progress = new UploadProgress(responseSink);

            // Then locate the file
            IServerFileStorageEntry fileEntry = _serverEnvironment.ServerFileStorage.GetStorage(cmd.FileId);

            // Then send file upload command to the Recorder
            FileUploadCommand recCmd = new FileUploadCommand(fileEntry, progress);
            try
            {

                // The audit entry is written before the send, so it exists even when the transfer
                // then fails.
                CreateFileUploadToRecorderAuditLog(cmd.FileId, cmd.RecorderId, context.UserDomainAccountName, context.LocationIPAddress);

                IMessageManagerResponseCollector recorderResponseCollector = _serverEnvironment.MessageManager.SendCommand(cmd.RecorderId, recCmd, context);
                // Only the first recorder response is read, waiting up to 60 seconds, and it is
                // forwarded whatever its type; progress is delivered separately through
                // UploadProgress.
                ResponseBase recorderResponse = recorderResponseCollector.GetNextResponse(TimeSpan.FromSeconds(60));

                responseSink.AddResponse(recorderResponse);

                FileUploadResponse fileUploadResponse = recorderResponse as FileUploadResponse;
                if (fileUploadResponse != null)
                {
                    // The success log uses the StorageId returned by the recorder, not the
                    // requested FileId.
                    LogFileUploaded(fileUploadResponse.StorageId.ToString(), cmd.RecorderId);
                }
                else
                {
                    LogFileUploadFailed(cmd.FileId, cmd.RecorderId);
                }
            }
            catch (RecorderNotFoundException)
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(cmd.RecorderId));
                LogFileUploadFailed(cmd.FileId, cmd.RecorderId);
            }
            catch (NotSupportedByLegacyRecorderException)
            {
                responseSink.AddResponse(new RecorderNotSupportedResponse(cmd.RecorderId));
                LogFileUploadFailed(cmd.FileId, cmd.RecorderId);
            }
            catch (Exception)
            {
                // Any other failure produces an error response with code 5 and a failure log
                // entry, then the exception is rethrown to the caller.
                responseSink.AddResponse(new ErrorResponse(5, "Error transferring file."));
                LogFileUploadFailed(cmd.FileId, cmd.RecorderId);
                throw;
            }
        }

        #endregion ICommandHandler members

        /// <summary>
        /// Waits up to 10 seconds for the reply. Anything other than a BoolResponse with Value true
        /// counts as not present and leads to a full upload.
        /// </summary>
        private bool FileIsAlreadyPresentOnRecorder(Guid targetRecorderId, string fileId, ICallContextInfo context)
        {
            CheckFilePresentOnRecorderCommand checkFilePresentCommand = new CheckFilePresentOnRecorderCommand(fileId);
            IMessageManagerResponseCollector checkFileCollector = _serverEnvironment.MessageManager.SendCommand(targetRecorderId, checkFilePresentCommand, context);
            ResponseBase checkReply = checkFileCollector.GetNextResponse(TimeSpan.FromSeconds(10));
            BoolResponse fileExists = checkReply as BoolResponse;
            return fileExists != null && fileExists.Value;
        }

        /// <summary>
        /// Used for the recorder name in the audit entry and in both the success and failure logs.
        /// </summary>
        private string GetRecorderName(Guid recorderId)
        {
            return _serverEnvironment.ServerConfigurationLookup.FindRecorderDisplayName(recorderId);
        }
        
        private void CreateFileUploadToRecorderAuditLog(string fileId, Guid recorderId, string userCredentials, string locationIpAddress)
        {
            LogEntryAudit audit = LogEntryAuditFactory.AuditFileTransferToRecorderStarted(fileId, GetRecorderName(recorderId),  userCredentials, locationIpAddress);
            
            ServerLogManager.Instance.AddAuditLogEntry(audit);
        }

        /// <summary>
        /// Success is written to the server log and to the system log at debug level.
        /// </summary>
        private void LogFileUploaded(string filenameName, Guid recorderId)
        {
            string name = GetRecorderName(recorderId);
            _serverEnvironment.ServerLogManager.AddLogEntry(Common.Integration.LogEntryId.FileTransferredToRecorder, filenameName, name);
            _serverEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Debug, Common.Integration.LogEntryId.FileTransferredToRecorder, Guid.Empty, Environment.MachineName, Common.Integration.SourceType.Recorder, () => Common.Integration.Properties.LogDefinitions.FileTransferredToRecorder, filenameName, name);
        }

        /// <summary>
        /// Failure is written only to the server log, not to the system log.
        /// </summary>
        private void LogFileUploadFailed(string filenameName, Guid recorderId)
        {
            _serverEnvironment.ServerLogManager.AddLogEntry(Common.Integration.LogEntryId.FileTransferToRecorderFailed, filenameName, GetRecorderName(recorderId));
        }
    }
}
