using System;
using System.Security.Cryptography;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Properties;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The FileUploadCommandHandler component persists uploaded files and reports upload errors.
    /// </summary>
    internal sealed class FileUploadCommandHandler : ICommandHandler
    {
        private IRecorderEnvironment recorderEnvironment;
        private ILogger RecorderLog => recorderEnvironment.EngineLogger;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileUploadCommandHandler"/> class.
        /// </summary>
        public FileUploadCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            this.recorderEnvironment = recorderEnvironment ?? throw new ArgumentNullException(nameof(recorderEnvironment));
        }

        /// <summary>
        /// Creates a copy of this <see cref="ICommandHandler"/>.
        /// </summary>
        public ICommandHandler Clone()
        {
            // The handler keeps no per-command state, so the same instance is handed out as its
            // own copy.
            return this;
        }

        /// <summary>
        /// Used to execute a command sent to the <b>Recording Server</b>.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // Check that the command is properly set.
            var fileUploadCommand = command as FileUploadCommand;
            if (fileUploadCommand == null)
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));

            if (responseSink is null)
                throw new ArgumentNullException(nameof(responseSink));

            try
            {
                // A command that carries an error message is reported with its upload error code,
                // and nothing is persisted.
                if (!string.IsNullOrEmpty(fileUploadCommand.ErrorMessage))
                {
                    responseSink.AddResponse(new ErrorResponse((int)fileUploadCommand.UploadError, fileUploadCommand.ErrorMessage));
                    return;
                }

                // Storage is persisted under the permanent id, and the response then carries the
                // storage id.
                var playbackId = fileUploadCommand.GetPermanentId();

                fileUploadCommand.Storage.Persist(playbackId);

                responseSink.AddResponse(new FileUploadResponse(fileUploadCommand.Storage.Id));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                RecorderLog.LogError("(FileUploadCommand) File upload encountered an unknown exception: {0}", ex.ToString());
                responseSink.AddResponse(new ErrorResponse(0, "Exception generated: " + ex.ToString()));
            }
        }
    }
}
