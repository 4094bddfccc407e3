/*
 * Runs a recording-server authorization task. Execute checks its inputs, and ProcessCommand sends
 * a RecorderActivateCommand to the local command processor again and again, streaming
 * TaskProgressResponse updates into the sink as it goes. It stops at the first response that
 * arrives. A success becomes TaskSuccessResponse, and every other response type maps to a
 * TaskFailedResponse with its own error code. If no response arrives before the simulated progress
 * reaches 100, the task fails with its own code. The final task response is added to the same sink
 * after all the progress responses.
 */
using System;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration;
using VideoOS.Diagnostics.Logging;
using VideoOS.Management.Common.Tasks;
using VideoOS.Server.Properties;

namespace VideoOS.Server.CommandHandler
{
    internal class AuthorizeRecordingServerTaskCommandHandler : ICommandHandler
    {
        private IServerEnvironment serverEnvironment;
        private ILog logger;

        private ILocalCommandProcessor LocalCommandProcessor => serverEnvironment.LocalCommandProcessor;

        /// <summary>
        /// Both dependencies are required, and they are assigned only here, so instances hold no
        /// state that changes per call.
        /// </summary>
        public AuthorizeRecordingServerTaskCommandHandler(IServerEnvironment serverEnvironment, ILog logger)
        {
            if (serverEnvironment == null)
                throw new ArgumentNullException(nameof(serverEnvironment));
            if (logger == null)
                throw new ArgumentNullException(nameof(logger));
            this.serverEnvironment = serverEnvironment;
            this.logger = logger;
        }

        /// <summary>
        /// Returns the same instance instead of a copy, because the handler keeps no per-command
        /// state.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// The order of checks decides which exception a caller sees: a wrong command type comes
        /// first, then a wrong state object, then a null sink.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            AuthorizeRecordingServerTaskCommand cmd = command as AuthorizeRecordingServerTaskCommand;
            if (cmd == null)
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));

            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
                throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));

            if (responseSink == null)
                throw new ArgumentNullException(nameof(responseSink), "A response sink was not passed to the Execute() method.");

            var response = ProcessCommand(cmd, responseSink, callContextInfo);
            responseSink.AddResponse(response);
        }

        private ResponseBase ProcessCommand(AuthorizeRecordingServerTaskCommand cmd, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            DateTime startTime = DateTime.UtcNow;
            int progress = 0;
            // Sends an initial 0% update before the first attempt, so the task shows progress at
            // once.
            responseSink.AddResponse(new TaskProgressResponse(startTime, progress));

            // The same command object is reused, but each loop pass starts a new asynchronous call
            // for it.
            var recorderAuthCommand = new RecorderActivateCommand(cmd.RecordingServerId);
            do
            {
                var handle = LocalCommandProcessor.ProcessCommandAsync(recorderAuthCommand, callContextInfo);
                ResponseBase resp;
                try
                {
                    // Waits at most 1.5 seconds per attempt. A timeout is turned into a null
                    // response, which means "try again".
                    resp = handle.GetNextResponse(TimeSpan.FromMilliseconds(1500));
                }
                catch (TimeoutException)
                {
                    resp = null;
                }

                // Progress grows by 4% of what remains, but by at least 1, using integer division.
                // From 0 it goes 4, 7, 10, and so on; the step falls to 2 at 30 and to 1 at 53. It
                // reaches 100 after 69 passes, which is about 103 seconds if every attempt times
                // out.
                int increment = Math.Max(1, (100 - progress) * 4 / 100);
                progress += increment;
                responseSink.AddResponse(new TaskProgressResponse(startTime, progress));

                if (resp is null)
                {
                    // In a do-while, continue jumps to the progress < 100 check, so an empty
                    // attempt still counts toward the limit.
                    continue;
                }

                // Progress has already been reported before the response is examined. The three
                // recorder-specific types are tested before the general ErrorResponse branch.
                if (resp is SuccessResponse)
                {
                    return new TaskSuccessResponse();
                }
                else if (resp is RecorderUnavailableResponse)
                {
                    var td = new TaskError()
                    {
                        ErrorCode = 60255,
                        ErrorText = VmoResources.VMO60255
                    };

                    return new TaskFailedResponse(true, td.ErrorText, td);
                }
                else if (resp is RecorderNotSupportedResponse)
                {
                    var td = new TaskError()
                    {
                        ErrorCode = 60256,
                        ErrorText = VmoResources.VMO60256
                    };

                    return new TaskFailedResponse(true, td.ErrorText, td);
                }
                else if (resp is RecorderNotLicensedResponse)
                {
                    var td = new TaskError()
                    {
                        ErrorCode = 60259,
                        ErrorText = VmoResources.VMO60259
                    };

                    return new TaskFailedResponse(true, td.ErrorText, td);
                }
                else if (resp is ErrorResponse)
                {
                    var td = new TaskError()
                    {
                        ErrorCode = 60258,
                        ErrorText = VmoResources.VMO60258
                    };

                    return new TaskFailedResponse(true, td.ErrorText, td);
                }
                else
                {
                    // Any unrecognized response type is logged with its value before the generic
                    // failure is returned.
                    logger.LogWarning("Failed to activate recording server. Response: {0}", resp);
                    var td = new TaskError()
                    {
                        ErrorCode = 60260,
                        ErrorText = VmoResources.VMO60260
                    };

                    return new TaskFailedResponse(true, td.ErrorText, td);
                }

            } while (progress < 100);

            // Reached only when every attempt produced no response before progress hit 100.
            TaskError te = new TaskError()
            {
                ErrorCode = 60257,
                ErrorText = VmoResources.VMO60257
            };

            return new TaskFailedResponse(true, te.ErrorText, te);
        }
    }
}
