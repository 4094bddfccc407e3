/*
 * Handles a delete-recorder task by turning it into a configuration-item delete on the recorders
 * table. It runs that delete through the server's local command processor and reports progress and
 * the outcome to the response sink. Execute validates the command type, its call context and the
 * sink, then hands off to ProcessCommand. ProcessCommand waits on the processor's responses, turns
 * each heartbeat into a progress step, and stops at the first other response or at a 60-second
 * wait timeout. A success returns the recorder id and name as XML, a processor timeout returns the
 * database-timeout error, and anything else returns the unknown-error code.
 */
using Microsoft.Extensions.Logging;

using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Command.Management;
using VideoOS.Common.Integration.Configuration;

using VideoOS.Management.Common.Tasks;

using VideoOS.Server.Properties;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Delete recorder task command handler
    /// </summary>
    internal class DeleteRecorderTaskCommandHandler : VideoOS.Common.Integration.Command.ICommandHandler
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards; it supplies both the logger and
        /// the local command processor.
        /// </summary>
        private IServerEnvironment serverEnvironment;

        /// <summary>
        /// Resolved on every access through the environment's server rather than cached.
        /// </summary>
        private Microsoft.Extensions.Logging.ILogger Logger
        {
            get
            {
                return serverEnvironment.Server.Logger;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverEnvironment">Server enviroment</param>
        /// <exception cref="System.ArgumentNullException"/>
        public DeleteRecorderTaskCommandHandler(IServerEnvironment serverEnvironment)
        {
            // Rejecting null here lets Logger and ProcessCommand dereference the environment
            // without further checks.
            if (serverEnvironment == null)
                throw new System.ArgumentNullException("serverEnvironment");

            this.serverEnvironment = serverEnvironment;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>ICommandHandler</returns>
        public ICommandHandler Clone()
        {
            // Sharing one instance holds because the only field is assigned in the constructor and
            // never changed.
            return this; // This command handler is stateless, so it is shared among multiple sessions
        }

        /// <summary>
        /// Execute delete recorder task command
        /// </summary>
        /// <param name="command">Controller command</param>
        /// <param name="state">State</param>
        /// <param name="responseSink">Response sink</param>
        /// <exception cref="System.ArgumentException"/>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // Subclasses of DeleteRecorderTaskCommand pass this cast; any other command type
            // throws ArgumentException.
            DeleteRecorderTaskCommand cmd = command as DeleteRecorderTaskCommand;
            if (cmd == null)
                throw new System.ArgumentException("Command/Command handler type mismatch", "command");

            // The call context comes from the command itself, so the state argument is not used by
            // this handler.
            ICallContextInfo callContextInfo = cmd.CallContextInfo;
            if (callContextInfo == null)
                throw new System.ArgumentException("Object that implements ICallContextInfo expected.", "command.CallContextInfo");

            // The sink is checked after the command, so a bad command reports ArgumentException
            // even when the sink is also null.
            if (responseSink == null)
                throw new System.ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");

            this.ProcessCommand(cmd, responseSink, callContextInfo);
        }


        private void ProcessCommand(
            DeleteRecorderTaskCommand cmd,
            IResponseSink responseSink,
            ICallContextInfo callContextInfo)
        {
            // The time is used in responses to the client
            var timestamp = DateTime.UtcNow;
            // The first progress response reports 0, and the post-increment leaves percent at 1.
            int percent = 0;
            responseSink.AddResponse( new TaskProgressResponse(timestamp, percent++));

            // The DeleteConfigurationItemCommand is used so that the evidence lock acceptance is passed on
            var deleteConfigurationItemCommand = new VideoOS.Common.Integration.Command.DeleteConfigurationItemCommand(
                primaryIds: new string[] { cmd.RecordingServerId.ToString() },
                secondaryIds: new string[] { },
                tableTypeName: VideoOS.Common.Integration.Configuration.ConfigurationManager.RecordersDataTable.ToString()
            ) { UserAcceptedToDeleteEvidenceLockedData = cmd.UserAcceptedToDeleteMarkedData };

            // Processing starts asynchronously, and its responses are pulled one at a time below.
            var processCommand = this.serverEnvironment.LocalCommandProcessor.ProcessCommandAsync<VideoOS.Common.Integration.Command.DeleteConfigurationItemCommand>(deleteConfigurationItemCommand, callContextInfo);

            ResponseBase response = null;
            while (true)
            {
                try
                {
                    // A TimeoutException after 60 seconds becomes a null response, which ends the
                    // loop and leads to the unknown-error path.
                    response = processCommand.GetNextResponse(TimeSpan.FromSeconds(60));
                }
                catch (TimeoutException)
                {
                    response = null;
                }

                // Each heartbeat raises percent by one, so the first heartbeat reports 2 and the
                // 98th reports 99. Later heartbeats still keep the loop waiting but send no
                // further progress.
                percent++;
                if (response is HeartBeatResponse)
                {
                    if (percent < 100)
                        responseSink.AddResponse(new TaskProgressResponse(timestamp, percent));
                    continue;
                }

                // Any non-heartbeat response, including null, ends the wait.
                break;
            }

            // Only the response type name is logged here, or <NULL> when the wait timed out.
            Logger.LogInformation("Delete recorder task - response received. Response: {Response}", response == null ? "<NULL>" : response.GetType().Name);

            var successResponse = response as SuccessResponse;
            if (successResponse != null)
            {
                // The id and name are copied from the incoming command, not read from the
                // processor's response.
                var taskResult = new DeleteRecorderTaskResult();
                taskResult.RecorderId = cmd.RecordingServerId;
                taskResult.RecorderName = cmd.RecordingServerName;

                responseSink.AddResponse( new TaskSuccessResponse( taskResult.ToXml()));
                return;
            }

            // Only a TimeoutResponse from the processor maps to the database-timeout code; a local
            // wait timeout is handled separately as an unknown error.
            var timeoutResponse = response as TimeoutResponse;
            if (timeoutResponse != null)
            {
                TaskError taskError = new TaskError();
                taskError.ErrorCode = DeleteConfigurationTaskError.ConfigurationDatabaseTimedout;
                taskError.ErrorText = VmoResources.VMO60530;
                responseSink.AddResponse(new TaskFailedResponse(true, taskError.ErrorText, taskError));
                return;
            }

            var exceptionResponse = response as ExceptionResponse;
            if (exceptionResponse != null)
            {
                // When the exception is a TargetInvocationException, its inner exception is logged
                // instead, because that one holds the underlying cause.
                if(exceptionResponse.Exception is System.Reflection.TargetInvocationException && exceptionResponse.Exception.InnerException != null)
                    Logger.LogWarning("Failed to delete recorder. [Error: {Exception}]", exceptionResponse.Exception.InnerException);
                else
                    Logger.LogWarning("Failed to delete recorder. [Error: {Exception}]", exceptionResponse.Exception);
            }
            else
                Logger.LogWarning("Failed to delete recorder. Response: {Response}", response == null ? "<NULL>" : response.ToString());

            // Reached for null, exception and any other unexpected response, all reported with the
            // same unknown-error code.
            TaskError error = new TaskError();
            error.ErrorCode = DeleteConfigurationTaskError.DeleteRecorderUnknownError;
            error.ErrorText = VmoResources.VMO60531;
            responseSink.AddResponse(new TaskFailedResponse(true, error.ErrorText, error));             
        }

        /// <summary>
        /// Numeric error codes placed in TaskError.ErrorCode, one for each failure kind reported
        /// above.
        /// </summary>
        private static class DeleteConfigurationTaskError
        {
            public const int ConfigurationDatabaseTimedout = 60530;
            public const int DeleteRecorderUnknownError = 60531;
        }
    }
}
