/*
 * Receives one chunk of a file upload per call and appends it to a server-side stream found by the
 * command's transfer ID, answering through the response sink. The first chunk, at offset zero,
 * writes the audit entries. If storage for the permanent ID already exists, the handler answers
 * with that storage's ID and writes nothing. Middle chunks get a plain success. The chunk that
 * brings offset plus length up to the total size triggers a SHA-256 comparison with the client
 * checksum, and the storage is then persisted under the permanent ID or handed back. Failures go
 * through HandleException, which releases the stream and storage and maps known exceptions to
 * numbered error responses.
 */
using System;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Extensions;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Server.CommandHandler
{
	internal sealed class UploadFileChunkCommandHandler : ICommandHandler
	{
		/// <summary>
		/// Read through the environment on each use instead of being captured in the constructor.
		/// </summary>
		private IServer Server => ServerEnvironment.Server;

		private IServerEnvironment ServerEnvironment { get; }

		private ILogAuditLogger AuditLogger { get; }

		private IServerLogManager ServerLogManager { get; }

		public UploadFileChunkCommandHandler(IServerEnvironment serverEnvironment, ILogAuditLogger auditLogger)
		{
			if (serverEnvironment == null) throw new ArgumentNullException("serverEnvironment");
			if (auditLogger == null) throw new ArgumentNullException("auditLogger");

			ServerEnvironment = serverEnvironment;
			AuditLogger = auditLogger;
			ServerLogManager = serverEnvironment.ServerLogManager;
		}

		public ICommandHandler Clone()
		{
			return this;
		}

		public void Execute(CommandBase command, object state, IResponseSink responseSink)
		{
			var uploadFileChunkCommand = command as UploadFileChunkCommand;
			if (uploadFileChunkCommand == null) throw new ArgumentException("Command/Command handler type mismatch", "command");

			var callContextInfo = state as ICallContextInfo;
			if (callContextInfo == null) throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");

			if (responseSink == null) throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");

			if (uploadFileChunkCommand.TransferId == Guid.Empty)
			{
				throw new ArgumentException("A transfer ID was not passed to the command.");
			}

			if (uploadFileChunkCommand.TotalSizeInBytes <= 0)
			{
				throw new ArgumentException("Total size must be a positive value.");
			}

			if (uploadFileChunkCommand.OffsetInBytes < 0)
			{
				throw new ArgumentException("Offset must be 0 or larger.");
			}

			// The chunk is copied to an array once, so the bounds check, the write and the byte
			// count all use the same length.
			var chunkBuffer = uploadFileChunkCommand.ChunkBuffer.ToArray();
			// For example, with a total of 10000, offset 8192 with 1808 bytes passes (sum 10000),
			// but offset 9000 with 1808 bytes is rejected (sum 10808).
			if (uploadFileChunkCommand.OffsetInBytes + chunkBuffer.Length > uploadFileChunkCommand.TotalSizeInBytes)
			{
				throw new ArgumentException("Chunk size was larger than expected.");
			}

			StreamWithStorage streamWithId = null;

			try
			{
				// Only the first chunk audits the start and checks for an earlier upload, so a
				// re-sent file is audited again before it is detected.
				if (uploadFileChunkCommand.OffsetInBytes == 0)
				{
					UploadFileChunkAuditLog(uploadFileChunkCommand.PermanentId, uploadFileChunkCommand.TotalSizeInBytes, callContextInfo.UserDomainAccountName, callContextInfo.LocationIPAddress);

					// Check if the file has already been uploaded to this server
					var alreadyExist = ServerEnvironment.ServerFileStorage.GetStorage(uploadFileChunkCommand.PermanentId);
					if (alreadyExist != null)
					{
						responseSink.AddResponse(new FileUploadResponse(alreadyExist.Id));
						return;
					}
				}

				// The write does not seek to the offset; the offset only feeds the bounds check
				// and the completion test, so chunks are expected in order.
				streamWithId = Server.ServerStorageManager.GetStreamWithId(uploadFileChunkCommand.TransferId);
				streamWithId.FileStream.Write(chunkBuffer, 0, chunkBuffer.Length);

				// With a total of 10000 and 4096-byte chunks, offsets 0 and 4096 give 4096 and
				// 8192 and get a success; offset 8192 with 1808 bytes reaches 10000 and goes on to
				// verification.
				var bytesWritten = uploadFileChunkCommand.OffsetInBytes + chunkBuffer.Length;

				//If the file is not done uploading continue
				if (uploadFileChunkCommand.TotalSizeInBytes != bytesWritten)
				{
					responseSink.AddResponse(new SuccessResponse());
					return;
				}

				//Calculate checksum
				var storageHash = streamWithId.FileStream.GetSHA256Hash();

				// The stream is handed back before the checksum result is acted on, so both the
				// mismatch and the persist paths run after it is released.
				Server.ServerStorageManager.ReturnStream(uploadFileChunkCommand.TransferId);
				if (!uploadFileChunkCommand.FileChecksum.SequenceEqual(storageHash))
				{
					var tempStorage = streamWithId.Storage;
					// On a mismatch the temporary storage is handed back rather than persisted,
					// and error code 0 is reported.
					ServerEnvironment.ServerFileStorage.ReturnStorage(tempStorage);

					Server.Logger.LogError("(UploadFileChunkCommand) Checksum did not match");
					responseSink.AddResponse(new ErrorResponse(0, "File checksum mismatch."));
					LogFileUploadFailed(uploadFileChunkCommand.PermanentId, uploadFileChunkCommand.TotalSizeInBytes);

					return;
				}

				LogFileUploaded(uploadFileChunkCommand.PermanentId, uploadFileChunkCommand.TotalSizeInBytes);
				// Persisting under the permanent ID lets a later first chunk with the same ID find
				// this storage and return its ID.
				streamWithId.Storage.Persist(uploadFileChunkCommand.PermanentId);
				responseSink.AddResponse(new FileUploadResponse(streamWithId.Storage.Id));
			}
			catch (Exception ex)
			{
				// Known storage failures are answered with an error response and swallowed. For
				// anything else an error response is still added and the original exception is
				// rethrown.
				if (!HandleException(ex, uploadFileChunkCommand, responseSink, streamWithId))
					throw;
			}
		}

		/// <summary>
		/// Cleanup happens before the exception is inspected, so the stream is returned for every
		/// failure and the storage is returned whenever a stream had been obtained. Codes 1 to 4
		/// mark the recognised storage exceptions.
		/// </summary>
		private bool HandleException(Exception ex, UploadFileChunkCommand command, IResponseSink responseSink, StreamWithStorage streamWithId)
		{
			LogFileUploadFailed(command.TransferId.ToString(), command.TotalSizeInBytes);
			Server.ServerStorageManager.ReturnStream(command.TransferId);

			if (streamWithId != null)
			{
				ServerEnvironment.ServerFileStorage.ReturnStorage(streamWithId.Storage);
			}
			switch (ex)
			{
				case ObjectDisposedException _:
					Server.Logger.LogError("(UploadFileChunkCommand) Failed to create storage on the server Object disposed. Exception: {ExceptionMessage}", ex.Message);
					responseSink.AddResponse(new ErrorResponse(1, "File storage was disposed."));
					break;
				case StorageManagerCannotCreateStorageException _:
					Server.Logger.LogError("(UploadFileChunkCommand) Failed to create storage on the server. Exception: {ExceptionMessage}", ex.Message);
					responseSink.AddResponse(new ErrorResponse(2, "Cannot create file storage."));
					break;
				case StorageManagerCannotOpenStorageException _:
					Server.Logger.LogError("(UploadFileChunkCommand) Failed to open storage on the server. Exception: {ExceptionMessage}", ex.Message);
					responseSink.AddResponse(new ErrorResponse(3, "Cannot open file storage."));
					break;
				case StorageQuotaExceededException _:
					Server.Logger.LogError("(UploadFileChunkCommand) Storage quota exceeded on the server. Exception: {ExceptionMessage}", ex.Message);
					responseSink.AddResponse(new ErrorResponse(4, "Storage quota was exceeded."));
					break;
				default:
					Server.Logger.LogError("(UploadFileChunkCommand) Unknown error. Exception: {ExceptionMessage}", ex.Message);
					responseSink.AddResponse(new ErrorResponse(5, "Unknown error."));
					// Returning false makes Execute rethrow, after error code 5 has already been
					// added to the sink.
					return false;
			}
			return true;
		}

		/// <summary>
		/// Writes the upload-started event twice: once as an audit entry built by the factory, and
		/// once through the combined audit and system logger with the size as a number.
		/// </summary>
		private void UploadFileChunkAuditLog(string targetFileName, long size, string userCredentials, string locationIpAddress)
		{
			LogEntryAudit logEntryUploadingFile = LogEntryAuditFactory.AuditFileUploadStarted(targetFileName, size.ToString(CultureInfo.InvariantCulture), OemResources.Instance.Manager.ApplicationNameShort, userCredentials, locationIpAddress);
			AuditLogger.AddAuditLogEntry(logEntryUploadingFile);

			ServerEnvironment.AuditAndSystemLogger.Log(
				(LogEntryId)LogEntryId.AuditFileUploadStarted,
				OemResources.Instance.Manager.ApplicationNameShort,
				OemResources.Instance.Manager.ApplicationNameShort,
				OemResources.Instance.Manager.ApplicationNameShort,
				ResourceType.ManagementServer,
				SourceType.Server,
				locationIpAddress,
				userCredentials,
				AuditType.ContinuesOperation,
				AccessGranted.Granted,
				() => LogDefinitions.AuditFileUploadStarted,
				targetFileName,
				size
				);
		}

		/// <summary>
		/// Records the same success event in the server log and, at information level, in the
		/// system log, with the size formatted invariantly.
		/// </summary>
		private void LogFileUploaded(string filenameName, long fileSize)
		{
			ServerLogManager.AddLogEntry((LogEntryId)LogEntryId.FileUploadedToServer, filenameName, fileSize.ToString(CultureInfo.InvariantCulture));

			ServerEnvironment.AuditAndSystemLogger.SystemLog(
				LogLevel.Information,
				(LogEntryId)LogEntryId.FileUploadedToServer,
				Guid.Empty,
				Environment.MachineName,
				SourceType.Server,
				() => LogDefinitions.FileUploadedToServer,
				filenameName,
				fileSize.ToString(CultureInfo.InvariantCulture)
				);
		}

		/// <summary>
		/// The failure counterpart of LogFileUploaded, written at error level. HandleException
		/// passes the transfer ID as the name, while the checksum path passes the permanent ID.
		/// </summary>
		private void LogFileUploadFailed(string filenameName, long fileSize)
		{
			ServerLogManager.AddLogEntry((LogEntryId)LogEntryId.FileUploadToServerFailed, filenameName, fileSize.ToString(CultureInfo.InvariantCulture));

			ServerEnvironment.AuditAndSystemLogger.SystemLog(
				LogLevel.Error,
				(LogEntryId)LogEntryId.FileUploadToServerFailed,
				Guid.Empty,
				Environment.MachineName,
				SourceType.Server,
				() => LogDefinitions.FileUploadToServerFailed,
				filenameName,
				fileSize.ToString(CultureInfo.InvariantCulture)
				);
		}
	}
}
