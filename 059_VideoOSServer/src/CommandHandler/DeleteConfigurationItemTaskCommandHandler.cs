/*
 * Handles a delete-recorder task command by forwarding it to the local command processor as a
 * configuration item deletion, then turning the outcome into task responses. Execute checks the
 * command type, the call context and the sink before ProcessCommand does any work. ProcessCommand
 * posts an initial progress response and starts the deletion asynchronously. It then polls the
 * collector and reports each heartbeat as progress. The final non-heartbeat response, or null
 * after a 60-second wait, becomes either a task success holding the recorder id and name or a
 * failed response with one of two error codes.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Diagnostics.Logging;
using VideoOS.Management.Common.Tasks;
using VideoOS.Server.Properties;

namespace VideoOS.Server.CommandHandler
{
    internal class DeleteConfigurationItemTaskCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Set once in the constructor and read by Logger and ProcessCommand.
        /// </summary>
        private IServerEnvironment serverEnvironment;

        private ILog Logger
        {
            // Each access builds a new adapter around the server's logger.
            get { return new VideoOS.Utilities.Telemetry.LegacyILogAdapter(serverEnvironment.Server.Logger); }
        }

        /// <summary>
        /// Initializes a new instance of the DeleteConfigurationItemTaskCommandHandler class.
        /// This class is used to handle commands of type DeleteRecorderTaskCommand.
        /// </summary>
        /// <param name="serverEnvironment">Server environment object.</param>
        /// <exception cref="ArgumentNullException">Thrown when one or more parameters are null.</exception>
        public DeleteConfigurationItemTaskCommandHandler(IServerEnvironment serverEnvironment)
        {
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException("serverEnvironment");
            }

            this.serverEnvironment = serverEnvironment;
        }

        /// <summary>
        /// Provides a copy of this instance.
        /// All implementing types should either implement this method to make a shallow copy or otherwise return the same instance.       
        /// </summary>
        /// <returns>The cloned ICommandHandler.</returns>
        public ICommandHandler Clone()
        {
            // The handler keeps no per-command state, since progress and timestamps live in
            // locals, and every caller gets this same instance.
            return this;
        }

        /// <summary>
        /// Execute the <see cref="DeleteRecorderTaskCommand"/> command.
        /// This command will delete a recording server instance through the local command processor.
        /// </summary>
        /// <param name="command">The command to be executed.</param>
        /// <param name="state"><see cref="VideoOS.Common.Integration.ICallContextInfo"/> instance.</param>
        /// <param name="responseSink">An <see cref="IResponseSink"/> to which your command handler can post its response(s).</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // Only DeleteRecorderTaskCommand is accepted; any other command type throws here.
            var pc = command as DeleteRecorderTaskCommand;
            if (pc == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            var callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");
            }

            // All three checks run before anything is posted, so a rejected call leaves the sink
            // untouched.
            this.ProcessCommand(pc, responseSink, callContextInfo);
        }

        private void ProcessCommand(DeleteRecorderTaskCommand cmd, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            DateTime timestamp = DateTime.UtcNow;
            int progress = 0;

            // Post-increment sends 0 and leaves progress at 1.
            responseSink.AddResponse(new TaskProgressResponse(timestamp, progress++));

            // Deletes a single row, the recorder id as a string, from the recorders table; the
            // second array is empty.
            var deleteConfigurationItemCommand = new DeleteConfigurationItemCommand(
            new[] {cmd.RecordingServerId.ToString()},
            new string[0],
            ConfigurationManager.RecordersDataTable.ToString())
                                                 {
                                                     // Passes on the user's consent to remove
                                                     // evidence-locked data.
                                                     UserAcceptedToDeleteEvidenceLockedData = cmd.UserAcceptedToDeleteMarkedData
                                                 };

            IResponseCollector resCollector = serverEnvironment.LocalCommandProcessor.ProcessCommandAsync(
                deleteConfigurationItemCommand,
                callContextInfo);

            ResponseBase response;
            do
            {
                try
                {
                    // Each wait lasts up to 60 seconds; on a TimeoutException the response is
                    // null, and since null is not a HeartBeatResponse the loop ends.
                    response = resCollector.GetNextResponse(TimeSpan.FromSeconds(60));
                }
                catch (TimeoutException)
                {
                    response = null;
                }

                // Progress rises on every pass, including the last one. The first heartbeat
                // therefore reports 2, and value 1 is never sent. Heartbeats report 2 through 99,
                // so at most 98 are shown; later heartbeats keep the loop going silently.
                progress++;
                if (response is HeartBeatResponse && progress < 100)
                {
                    responseSink.AddResponse(new TaskProgressResponse(timestamp, progress));
                }
            } while (response is HeartBeatResponse);

            // A null response, meaning no reply within 60 seconds, is logged as "<NULL>".
            Logger.LogInfo("Delete recorder task - response received. Response: {0}", response == null ? "<NULL>" : response.GetType().Name);

            if (response is SuccessResponse)
            {
                var result = new DeleteRecorderTaskResult
                {
                    RecorderId = cmd.RecordingServerId,
                    RecorderName = cmd.RecordingServerName
                };
                // The result names the recorder from the incoming command and is sent as XML.
                responseSink.AddResponse(new TaskSuccessResponse(result.ToXml()));
            }
            else if (response is TimeoutResponse)
            {
                var error = new TaskError();
                // Only a TimeoutResponse from the processor gets this code; a local wait timeout
                // falls through to the final branch instead.
                error.ErrorCode = DeleteConfigurationTaskError.ConfigurationDatabaseTimedout;
                error.ErrorText = VmoResources.VMO60530;
                responseSink.AddResponse(new TaskFailedResponse(true, error.ErrorText, error));
            }
            else if (response is ExceptionResponse)
            {
                // A TargetInvocationException is unwrapped only for the log; the reported error
                // code is the same either way.
                if (((ExceptionResponse)response).Exception is System.Reflection.TargetInvocationException && ((ExceptionResponse)response).Exception.InnerException != null)
                {
                    Logger.LogWarning("Failed to delete recorder. [Error: {0}]", ((ExceptionResponse)response).Exception.InnerException);
                }
                else
                {
                    Logger.LogWarning("Failed to delete recorder. [Error: {0}]", ((ExceptionResponse)response).Exception);
                }

                var error = new TaskError();
                error.ErrorCode = DeleteConfigurationTaskError.DeleteRecorderUnknownError;
                error.ErrorText = VmoResources.VMO60531;

                responseSink.AddResponse(new TaskFailedResponse(true, error.ErrorText, error));
            }
            else
            {
                // Reached for a null response or for any response type not handled above.
                Logger.LogWarning("Failed to delete recorder. Response: {0}", response == null ? "<NULL>" : response.ToString());

                var error = new TaskError();
                error.ErrorCode = DeleteConfigurationTaskError.DeleteRecorderUnknownError;
                error.ErrorText = VmoResources.VMO60531;

                responseSink.AddResponse(new TaskFailedResponse(true, error.ErrorText, error));
            }
        }

        /// <summary>
        /// This class defines the task error codes which SDK clients can receive when executing the delete server task.
        /// </summary>
        private static class DeleteConfigurationTaskError
        {
            /// <summary>
            /// Sent to clients in TaskError.ErrorCode; the exception branch and the fallback branch
            /// both use 60531.
            /// </summary>
            public const int ConfigurationDatabaseTimedout = 60530;
            public const int DeleteRecorderUnknownError = 60531;
        }
    }
}
