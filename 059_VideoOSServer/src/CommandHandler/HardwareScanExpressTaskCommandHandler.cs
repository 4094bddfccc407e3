/*
 * Runs a hardware scan as a long-running task: it issues a hardware scan command through the local
 * command processor and turns the recorder's streamed progress responses into task progress,
 * success or failure responses. ProcessCommand polls the response collector in a loop, gathering
 * discovered hardware. On each pass it checks the task's Stopping flag, in which case it cancels
 * the session with a separate command. A completed scan with any hardware becomes a success result
 * listing each device. A completed scan with no hardware, a stop with nothing found, or any
 * unexpected response becomes a failure whose error code GetTaskFailedResponse picks from the
 * response type.
 */
namespace VideoOS.Server.CommandHandler
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Command;
    using VideoOS.Common.Integration.DeviceDiscovery;
    using VideoOS.Management.Common.Tasks;
    using Microsoft.Extensions.Logging;
    using VideoOS.Server.Properties;
    using VideoOS.Server.RecorderCommunication;

    internal class HardwareScanExpressTaskCommandHandler : ICommandHandler
    {
        private readonly IServerEnvironment serverEnvironment;

        /// <summary>
        /// Resolved on each use from the server environment rather than cached.
        /// </summary>
        private ILogger Logger
        {
            get
            {
                return this.serverEnvironment.Server.Logger;
            }
        }

        public HardwareScanExpressTaskCommandHandler(IServerEnvironment serverEnvironment)
        {
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException("serverEnvironment");
            }

            this.serverEnvironment = serverEnvironment;
        }

        /// <summary>
        /// Returns the same instance; the handler keeps no per-command state in fields, so sharing
        /// it is harmless.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// Checks the command type, call context and sink, then runs the whole task on the calling
        /// thread.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            HardwareScanExpressTaskCommand cmd = command as HardwareScanExpressTaskCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");
            }

            this.ProcessCommand(cmd, responseSink, callContextInfo);
        }

        /// <summary>
        /// Returns only after sending exactly one final success or failure response to the sink;
        /// progress responses are sent before that.
        /// </summary>
        private void ProcessCommand(HardwareScanExpressTaskCommand cmd, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            // Prepare task result values.
            DateTime startTime = DateTime.UtcNow;
            int progress = 0;
            // Remembers the highest progress already reported, so the sink gets only increasing
            // values.
            int lastProgressReport = 0;

            // Task started
            responseSink.AddResponse(new TaskProgressResponse(startTime, progress));

            HardwareScanCommand hardwareScanCommand = new HardwareScanCommand();
            Credentials credentials = cmd.Credentials;
            // Builds an express scan start command; its RecorderId and SessionId are used later by
            // CancelScan to target the same session.
            hardwareScanCommand.StartExpressScanSession(cmd.RecordingServerId, credentials, useDefaultCredentials: cmd.UseDefaultCredentials, useSecurePort: cmd.UseSecurePort, prioritizedDrivers: cmd.PrioritizedDrivers);

            // Collects discoveries from every progress response, because each response carries
            // only its own batch.
            DiscoveryCollection detectedHardware = new DiscoveryCollection();
            IResponseCollector responseCollector = this.serverEnvironment.LocalCommandProcessor.ProcessCommandAsync(hardwareScanCommand, callContextInfo);
            ResponseBase response = null;

            while (true)
            {
                // Stopping is checked only between responses, so a stop can wait up to the
                // 105-second response timeout before it takes effect.
                if (cmd.Stopping)
                {
                    ResponseBase cancelResponse = this.CancelScan(hardwareScanCommand, callContextInfo);
                    // A cancel failure is reported only when nothing was found; found hardware
                    // takes precedence over cancel errors.
                    if (cancelResponse is TaskFailedResponse && detectedHardware.Count == 0)
                    {
                        // Cancel scan reported error - report scan failed for the express task.
                        responseSink.AddResponse(cancelResponse);
                        return;
                    }

                    if (detectedHardware.Count > 0)
                    {
                        // Hardware was found before the scan was stopped - report it.
                        responseSink.AddResponse(
                            GetTaskSuccessResponse(detectedHardware));
                        return;
                    }

                    // A stop with no hardware uses the same error as a completed scan that found
                    // nothing.
                    TaskError taskError = new TaskError
                    {
                        ErrorCode = 60638,
                        ErrorText = VmoResources.VMO60638
                    };
                    responseSink.AddResponse(new TaskFailedResponse(true, taskError.ErrorText, taskError));
                    return;
                }

                // Some recorders may take some extra seconds to discover.
                try
                {
                    // A timeout is turned into a null response, which GetTaskFailedResponse maps
                    // to the same code as a TimeoutResponse.
                    response = responseCollector.GetNextResponse(TimeSpan.FromSeconds(105));
                }
                catch (TimeoutException)
                {
                    response = null;
                }

                Logger.LogInformation("Scan hardware task - response received. Response: {Response}", response == null ? "<NULL>" : response.GetType().Name);

                // Anything other than a progress response, including null after a timeout, ends
                // the task as a failure.
                if (response is HardwareScanProgressResponse progressResponse)
                {
                    // Report found hardware to LCP using client settable task result.
                    ScanResult scanResult = ScanResult.FromXml(progressResponse.ScanResultXml);

                    if (scanResult.DiscoveredHardware != null && scanResult.DiscoveredHardware.Count > 0)
                    {
                        foreach (Discovery discovery in scanResult.DiscoveredHardware)
                        {
                            detectedHardware.Add(discovery);
                        }
                    }

                    // A completed result ends the task even if earlier batches found nothing; the
                    // discoveries from this final batch are already counted.
                    if(scanResult.Completed)
                    {
                        if (detectedHardware.Count > 0)
                        {
                            responseSink.AddResponse(
                                GetTaskSuccessResponse(detectedHardware));

                            return;
                        }

                        TaskError taskError = new TaskError
                        {
                            ErrorCode = 60638,
                            ErrorText = VmoResources.VMO60638
                        };
                        responseSink.AddResponse(new TaskFailedResponse(true, taskError.ErrorText, taskError));
                        return;
                    }

                    // For example, a not-yet-completed result that reports 100 is reported as 99;
                    // 100 is reserved for the success response.
                    progress = System.Math.Min(99, scanResult.Progress); // Cap at 99 as we are returning completed when we are done.

                    // If progress drops, for example from 40 to 35, nothing is sent, and
                    // lastProgressReport stays at 40.
                    if (progress > lastProgressReport)
                    {
                        // Only report task progress if they has changed since last reportet value.
                        lastProgressReport = progress;
                        responseSink.AddResponse(new TaskProgressResponse(startTime, progress));
                    }
                }
                else
                {
                    responseSink.AddResponse(this.GetTaskFailedResponse(response));
                    return;
                }
            }
        }

        /// <summary>
        /// Sends a cancel for the running session and waits five seconds. Success and error
        /// responses are both treated as a successful cancel; a timeout or any other response
        /// becomes a failure.
        /// </summary>
        private ResponseBase CancelScan(HardwareScanCommand hardwareScanCommand, ICallContextInfo callContextInfo)
        {
            HardwareScanCommand cancelCommand = new HardwareScanCommand();
            cancelCommand.CancelScanSession(hardwareScanCommand.RecorderId, hardwareScanCommand.SessionId);

            IResponseCollector responseCollector = this.serverEnvironment.LocalCommandProcessor.ProcessCommandAsync(cancelCommand, callContextInfo);

            ResponseBase response;
            try
            {
                TimeSpan timeout = TimeSpan.FromSeconds(5);
                response = responseCollector.GetNextResponse(timeout);
            }
            catch (System.TimeoutException)
            {
                response = null;
            }

            if ((response is SuccessResponse) || (response is ErrorResponse))
            {
                return new SuccessResponse();
            }
            else
            {
                return this.GetTaskFailedResponse(response);
            }
        }

        /// <summary>
        /// Flattens each discovery into a task result entry and serializes the whole array as the
        /// success payload.
        /// </summary>
        private static TaskSuccessResponse GetTaskSuccessResponse(DiscoveryCollection detectedHardware)
        {
            HardwareScanExpressTaskResult taskResult = new HardwareScanExpressTaskResult();

            var hardwareScanResults = new System.Collections.Generic.List<HardwareScanResult>();
            foreach (Discovery discovery in detectedHardware)
            {
                HardwareScanResult hardwareScanResult = new HardwareScanResult()
                {
                    HardwareDriverId = discovery.DriverNumber,
                    UserName = discovery.UserName,
                    Password = discovery.Password,
                    PasswordEncrypted = false, // Do not request secure password in case password is unset.
                    Address = discovery.SecurePort != 0 ? $"https://{discovery.Address}" : discovery.Address,
                    Port = discovery.SecurePort != 0 ? discovery.SecurePort : discovery.Port,
                    MacAddress = discovery.MacAddress,
                    MacExistsGlobal = discovery.MacExistsGlobal,
                    MacExistsLocal = discovery.MacExistsLocal,
                    Validated = discovery.Validated,
                    DiscoveryError = discovery.OutputParameters?.Error.ToString() ?? string.Empty
                };

                hardwareScanResults.Add(hardwareScanResult);
            }

            taskResult.HardwareScanResults = hardwareScanResults.ToArray();
            return new TaskSuccessResponse(taskResult.ToXml());
        }

        /// <summary>
        /// Maps a response type to a task error code and text. Several types share a code, and any
        /// unmatched type falls through to the same code used for exception responses.
        /// </summary>
        private TaskFailedResponse GetTaskFailedResponse(ResponseBase response)
        {
            TaskError taskError = new TaskError();

            if(response == null)
            {
                taskError.ErrorCode = 60634;
                taskError.ErrorText = VmoResources.VMO60634;
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }

            if(response is InitializeDiscoveryComponentFailedResponse)
            {
                taskError.ErrorCode = 60630;
                taskError.ErrorText = VmoResources.VMO60630;
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }

            if (response is StartSessionFailedResponse)
            {
                taskError.ErrorCode = 60630;
                taskError.ErrorText = VmoResources.VMO60630;
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }

            if (response is DiscoveryComponentSecureScanUnsupportedResponse)
            {
                taskError.ErrorCode = 60630;
                taskError.ErrorText = VmoResources.VMO60630;
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }

            if (response is RegisterSessionFailedResponse)
            {
                taskError.ErrorCode = 60631;
                taskError.ErrorText = VmoResources.VMO60631;
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }

            if (response is DiscoveryComponentFailedResponse)
            {
                taskError.ErrorCode = 60631;
                taskError.ErrorText = VmoResources.VMO60631;
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }

            if (response is RecorderUnavailableResponse)
            {
                taskError.ErrorCode = 60635;
                taskError.ErrorText = VmoResources.VMO60635;
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }

            if (response is RecorderNotSupportedResponse)
            {
                taskError.ErrorCode = 60636;
                taskError.ErrorText = VmoResources.VMO60636;
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }

            if (response is TimeoutResponse)
            {
                taskError.ErrorCode = 60634;
                taskError.ErrorText = VmoResources.VMO60634;
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }

            if(response is FailResponse)
            {
                taskError.ErrorCode = 60254;
                taskError.ErrorText = VmoResources.VMO60254;
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }

            if(response is ExceptionResponse exceptionResponse)
            {
                // A TargetInvocationException is unwrapped for logging so that the underlying
                // exception is recorded.
                if (exceptionResponse.Exception is System.Reflection.TargetInvocationException && exceptionResponse.Exception.InnerException != null)
                {
                    Logger.LogWarning("Failed to scan for hardware during 'Hardware scan express'. [Error: {Exception}]", exceptionResponse.Exception.InnerException);
                }
                else
                {
                    Logger.LogWarning("Failed to scan for hardware during 'Hardware scan express'. [Error: {Exception}]", exceptionResponse.Exception);
                }

                taskError.ErrorCode = 60637;
                taskError.ErrorText = VmoResources.VMO60637;
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }

            // Logs the unexpected response type so it can be identified, since it gets only the
            // generic error.
            Logger.LogWarning("Failed to scan for hardware during 'Hardware scan express'. Response: {Response}", response == null ? "<NULL>" : response.ToString());

            taskError.ErrorCode = 60637;
            taskError.ErrorText = VmoResources.VMO60637;
            return new TaskFailedResponse(true, taskError.ErrorText, taskError);
        }
    }
}
