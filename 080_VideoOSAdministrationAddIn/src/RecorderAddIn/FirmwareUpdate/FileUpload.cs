/*
 * Uploads a firmware file to the management server in chunks over a ServerManager connection and
 * returns the storage id the server assigns. UploadFileToServer reads the file once and hashes it.
 * It sends each chunk through UploadFileChunk, which blocks until the reply for that command
 * arrives or 20 seconds pass. HandleResponse turns each reply into continue or stop, reporting
 * errors to every operation. The caller must have connected and started the ServerManager first,
 * and an empty return value means nothing usable was uploaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.Util;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Extensions;

namespace VideoOS.Administration.AddIn.RecorderAddIn.FirmwareUpdate
{
    internal class FileUpload
    {
        /// <summary>
        /// Sends the file named by the first operation and reports upload progress to every
        /// operation. It returns the server storage id, or an empty string when there are no
        /// operations, the file can't be read, or the server rejects or never answers a chunk.
        /// </summary>
        internal static string UploadFileToServer(
            ServerManager serverManager,
            IEnumerable<FirmwareUpdateOperation> operations,
            IProgress<FirmwareUpdateOperationProgressInfo> progressHandler,
            IResult<FirmwareUpdateOperationResult> resultHandler)
        {
            // With no operations there is no file path to read, so nothing is reported and the
            // result is empty.
            if (!operations.Any())
            {
                return string.Empty;
            }

            // Stays empty until the server answers with a FileUploadResponse. A non-empty value
            // both ends the loop and becomes the return value.
            string uploadedFileId = string.Empty;
            const int ChunkSize = 1024000; // 1MB chunks
            // One id is shared by every chunk so the server can join them into a single file.
            Guid transferId = Guid.NewGuid(); // The Id of the transfer, used to associate multiple chunks
            long chunksCompleted = 0;

            // A read failure applies to the whole batch, so the same error goes to every
            // operation.
            Action readFileError = () =>
                {
                    foreach (var operation in operations)
                    {
                        resultHandler.Report(FirmwareUpdateOperationResult.ErrorResult(operation, FirmwareUpdateResources.Message_ErrorCannotOpenFile));
                    }
                };

            FileStream firmwareFileStream = null;

            try
            {
                // Every operation is taken to use the same file as the first one, so only the
                // first operation's path is opened.
                var firmwareFilename = operations.First().FirmwareFilePath;
                firmwareFileStream = File.OpenRead(firmwareFilename);

                // An empty file is treated the same as a file that can't be opened.
                if (firmwareFileStream.Length == 0)
                {
                    readFileError();
                    return string.Empty;
                }

                byte[] buffer = new byte[ChunkSize];

                // Set the total amount of chunks to be the total size of the file in bytes / chunk size.
                // If the file size isn't evenly divisible by the chunk size then we need to send one extra smaller chunk.
                var totalChunks = (firmwareFileStream.Length / ChunkSize) + ((firmwareFileStream.Length % ChunkSize > 0) ? 1 : 0);

                // The checksum of the whole file is computed once and sent with every chunk.
                byte[] fileChecksum = firmwareFileStream.GetSHA256Hash();

                // The loop stops at end of file or as soon as a storage id arrives, whichever
                // comes first.
                for (int offset = 0; offset < firmwareFileStream.Length && string.IsNullOrEmpty(uploadedFileId); offset += ChunkSize)
                {
                    var bytesRead = firmwareFileStream.Read(buffer, 0, ChunkSize);

                    // Only the last read can be short. The buffer is trimmed so the final chunk
                    // carries just the bytes read; a 2,500,000-byte file ends with a 452,000-byte
                    // chunk.
                    if (bytesRead < ChunkSize)
                    {
                        buffer = new ArraySegment<byte>(buffer, 0, bytesRead).ToArray();
                    }

                    ResponseBase response = null;
                    response = UploadFileChunk(serverManager, transferId, firmwareFileStream.Length, buffer, fileChecksum, offset);

                    // On false the error has already been reported (except for a null reply), and
                    // uploadedFileId stays empty, so the method returns empty.
                    if (!HandleResponse(operations, resultHandler, response, ref uploadedFileId))
                    {
                        break;
                    }

                    // A storage id means the server holds the whole file, so progress jumps to
                    // full regardless of the count so far.
                    if (!string.IsNullOrEmpty(uploadedFileId))
                    {
                        chunksCompleted = totalChunks;
                    }

                    // read in data is 20% of task
                    var uploadProgressPercentage = (int)(0.2f* ((float)chunksCompleted / (float)totalChunks * 100));
                    // Upload counts for the first 20% of the upgrade, and the value is computed
                    // before chunksCompleted is incremented. For 3 chunks the reports are 0, then
                    // 0.2 × 33.3 truncated to 6, then 20 once the id arrives.
                    foreach (var operation in operations)
                    {
                        progressHandler.Report(new FirmwareUpdateOperationProgressInfo(
                                                   operation,
                                                   FirmwareUpdateOperations.None,
                                                   FirmwareUpdateOperations.FirmwareUpgrade,
                                                   uploadProgressPercentage));
                    }
                    
                    chunksCompleted++;
                }
            }
            catch (NotSupportedException) //FileStream
            {
                // Open and read failures of these three kinds report "cannot open file" to every
                // operation and fall through to return the empty id.
                readFileError();
            }
            catch (IOException) // FileStream
            {
                readFileError();
            }
            catch (UnauthorizedAccessException) // File
            {
                readFileError();
            }
            finally
            {
                // Runs on every exit path, including the early returns.
                firmwareFileStream?.Dispose();
            }

            return uploadedFileId;
        }

        /// <summary>
        /// Sends one chunk as a command and blocks the calling thread until the matching response
        /// arrives. If the wait times out, it returns a TimeoutResponse instead.
        /// </summary>
        private static ResponseBase UploadFileChunk(ServerManager serverManager, Guid transferId, long fileSize, byte[] buffer, byte[] fileChecksum, int offset)
        {
            var command = new UploadFileChunkCommand(transferId, buffer, offset, fileSize, fileChecksum);

            ResponseBase response = null;

            // Both events carry responses to every command on this ServerManager, so only a
            // response whose token matches this command is kept.
            EventHandler<ResponseReceivedEventArgs> handler = (_, args) =>
            {
                if (args.Response?.Token == command.Token)
                {
                    response = args.Response;
                }
            };

            try
            {
                serverManager.ResponseReceived += handler;
                // A failure is routed to the same handler so a failed command ends the wait
                // instead of running into the timeout.
                serverManager.CommandFailed += handler;
                serverManager.SendCommand(command);

                try
                {
                    // Polls every 25 ms for up to 20 seconds.
                    TaskHelper.WaitUntil(() => response != null, TimeSpan.FromMilliseconds(25), TimeSpan.FromSeconds(20)).GetAwaiter().GetResult();
                }
                catch (TimeoutException)
                {
                    response = new TimeoutResponse();
                }
            }
            finally
            {
                // Removing both subscriptions in finally keeps later chunks from being answered by
                // an earlier chunk's handler.
                serverManager.ResponseReceived -= handler;
                serverManager.CommandFailed -= handler;
            }

            return response;
        }

        /// <summary>
        /// Turns a chunk reply into true (keep sending) or false (stop). On every false except a
        /// null reply, an error goes to each operation, and only a FileUploadResponse sets the id.
        /// </summary>
        private static bool HandleResponse(IEnumerable<FirmwareUpdateOperation> operations,
            IResult<FirmwareUpdateOperationResult> resultHandler,
            ResponseBase response,
            ref string uploadedFileId)
        {
            // Stops without reporting anything.
            if (response == null)
            {
                return false;
            }

            switch (response)
            {
                // An intermediate chunk was accepted, so the next one is sent.
                case SuccessResponse _:
                    return true;

                // The server has assembled the file, and its storage id ends the upload loop.
                case FileUploadResponse fileUploadResponse:
                    uploadedFileId = fileUploadResponse.StorageId;
                    return true;

                case ErrorResponse _:
                    foreach (var operation in operations)
                    {
                        resultHandler.Report(FirmwareUpdateOperationResult.ErrorResult(operation, FirmwareUpdateResources.Message_FileUploadError_CannotCreateFile));
                    }

                    return false;

                case TimeoutResponse _:
                    foreach (var operation in operations)
                    {
                        resultHandler.Report(FirmwareUpdateOperationResult.ErrorResult(operation, FirmwareUpdateResources.Message_Timeout));
                    }

                    return false;

                default:
                    foreach (var operation in operations)
                    {
                        resultHandler.Report(FirmwareUpdateOperationResult.ErrorResult(operation, FirmwareUpdateResources.Message_ErrorUnknown));
                    }

                    return false;
            }
        }
    }
}
