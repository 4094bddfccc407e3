/*
 * Runs a hardware delete as a task with progress reports. It wraps one hardware id and its
 * recording server id in a DeleteConfigurationItemCommand for the hardware table and sends it
 * through the local command processor. Each heartbeat from that command becomes a progress
 * response. The final response becomes a task success that carries a DeleteHardwareTaskResult, or
 * a task failure with an error code. The call context comes from the command itself, not from the
 * state argument.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common.Tasks;
using VideoOS.Server.Properties;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Handles Command messages from the Command Processor
    /// </summary>
    internal class DeleteHardwareTaskCommandHandler : ICommandHandler
    {
        #region Private variables

        private IServerEnvironment serverEnvironment;
        /// <summary>
        /// Read from the environment each time it is used.
        /// </summary>
        private ILogger Logger => serverEnvironment.Server.Logger;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DeleteHardwareTaskCommandHandler(IServerEnvironment serverEnvironment)
        {
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException("serverEnvironment");
            }

            this.serverEnvironment = serverEnvironment;
        }

        #endregion

        #region ICommandHandler implementation

        /// <summary>
        /// Clone the CommandHandler
        /// </summary>
        /// <returns>CommandHander</returns>
        public ICommandHandler Clone()
        {
            // Returns the same instance; its only field is the environment, set once in the
            // constructor.
            return this;
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="command">The command to execute. Must be a <code><see cref="DeleteHardwareTaskCommand"/></code>.</param>
        /// <param name="state">State object; the call context is taken from the command.</param>
        /// <param name="responseSink">The <code><see cref="IResponseSink"/></code> that will receive the response</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            DeleteHardwareTaskCommand cmd = command as DeleteHardwareTaskCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            // The state argument is ignored; a command without a call context is rejected with
            // ArgumentException.
            ICallContextInfo callContextInfo = cmd.CallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "command.CallContextInfo");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");
            }

            ProcessCommand(cmd, responseSink, callContextInfo);
        }

        #endregion

        #region Private methods

        private void ProcessCommand(DeleteHardwareTaskCommand cmd, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            DateTime startTime = DateTime.UtcNow;
            int percentCompleted = 0;

            // A 0 percent progress response is sent before any work, so the caller sees the task
            // start even if the delete fails at once.
            responseSink.AddResponse(new TaskProgressResponse(startTime, percentCompleted));

            // The hardware id becomes the primary id and the recording server id the secondary id,
            // which is the layout the hardware delete reads from PrimaryIds and SecondaryIds[0].
            var primaryIds = new[] { cmd.HardwareId.ToString() };
            var secondaryIds = new[] { cmd.RecordingServerId.ToString() };

            // Collect a response from the command processor
            var localCmd = new DeleteConfigurationItemCommand(primaryIds, secondaryIds, ConfigurationManager.HardwareDataTable.ToString());
            var collector = serverEnvironment.LocalCommandProcessor.ProcessCommandAsync(localCmd, callContextInfo);

            ResponseBase response;
            // Collect all responses
            do
            {
                try
                {
                    // A timeout while waiting 60 seconds for the next response becomes null, which
                    // ends the loop and is later reported as the generic failure.
                    response = collector.GetNextResponse(TimeSpan.FromSeconds(60));
                }
                catch (TimeoutException)
                {
                    response = null;
                }
                
                // The counter grows by one per response received, not by measured progress: the
                // fifth response reports 5 percent. From the 100th response on, no more progress
                // is sent, though the loop keeps waiting.
                percentCompleted++;
                if(response is HeartBeatResponse)
                {
                    if(percentCompleted < 100)
                    {
                        responseSink.AddResponse(new TaskProgressResponse(startTime, percentCompleted));
                    }
                }
            } while (response is HeartBeatResponse);

            // Logs the type name of the final response, or <NULL> when none arrived.
            Logger.LogInformation("Delete hardware task - response received. Response: {Response}", response == null ? "<NULL>" : response.GetType().Name);

            SuccessResponse successResponse = response as SuccessResponse;
            if (successResponse != null)
            {
                DeleteHardwareTaskResult result = new DeleteHardwareTaskResult();
                result.HardwareId = cmd.HardwareId;
                result.RecordingServerId = cmd.RecordingServerId;
                result.HardwareName = cmd.HardwareName;
                responseSink.AddResponse(new TaskSuccessResponse(result.ToXml()));
                return;
            }
            // A TimeoutResponse gets its own error code and text, separate from the generic
            // failure below.
            if(response is TimeoutResponse)
            {
                TaskError error = new TaskError();
                error.ErrorCode = 60634;
                error.ErrorText = VmoResources.VMO60650;

                responseSink.AddResponse(new TaskFailedResponse(true, error.ErrorText, error));
                return;
            }
            if (response is ExceptionResponse exceptionResponse)
            {
                // A TargetInvocationException wraps the exception thrown by the invoked method, so
                // its inner exception is logged when there is one.
                if (exceptionResponse.Exception is System.Reflection.TargetInvocationException && exceptionResponse.Exception.InnerException != null)
                {
                    Logger.LogWarning("Failed to delete hardware. [Error: {Exception}]", exceptionResponse.Exception.InnerException);
                }
                else
                {
                    Logger.LogWarning("Failed to delete hardware. [Error: {Exception}]", exceptionResponse.Exception);
                }
            }
            else
            {
                Logger.LogWarning("Failed to delete hardware. Response: {Response}", response == null ? "<NULL>" : response.ToString());
            }
            // Every response other than a success or a TimeoutResponse, including null and an
            // ExceptionResponse, ends with the same generic task failure.
            TaskError exceptionError = new TaskError();
            exceptionError.ErrorCode = 60630;
            exceptionError.ErrorText = VmoResources.VMO60651;
            responseSink.AddResponse(new TaskFailedResponse(true, exceptionError.ErrorText, exceptionError));
        }
        #endregion
    }
}
