/*
 * Runs a manual hardware scan as a long-running task and reports its outcome through the response
 * sink. Execute checks its inputs and hands off to ProcessCommand. ProcessCommand starts a scan
 * session through the local command processor and then polls that session's responses in a loop,
 * collecting discovered hardware and forwarding rising progress values. The loop ends when the
 * scan completes, when a response is not a progress response or times out, or when the command is
 * flagged as stopping; in that last case CancelScan sends a cancel command for the same session.
 * GetTaskSuccessResponse and GetTaskFailedResponse turn the collected hardware or the last
 * response into the final task response.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Management.Common.Tasks;
using VideoOS.Server.Properties;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// This class is the implementation that will handle a <see cref="HardwareScanTaskCommand"/>
    /// </summary>
    internal class HardwareScanTaskCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Source of both the logger and the local command processor used to start and cancel scan
        /// sessions; it is set once in the constructor and cannot be null afterwards.
        /// </summary>
        IServerEnvironment serverEnvironment;

        /// <summary>
        /// Read through serverEnvironment on every access rather than cached.
        /// </summary>
        private ILogger Logger => serverEnvironment.Server.Logger;

        /// <summary>
        /// Constructor of the <see cref="HardwareScanTaskCommandHandler"/> class
        /// </summary>
        /// <param name="serverEnvironment">The server environment</param>
        public HardwareScanTaskCommandHandler(IServerEnvironment serverEnvironment)
        {
            this.serverEnvironment = serverEnvironment ?? throw new ArgumentNullException(nameof(serverEnvironment));
        }

        /// <summary>
        /// Clone command handler
        /// </summary>
        /// <returns></returns>
        public ICommandHandler Clone()
        {
            // Returns the same instance; all per-scan data lives in locals of ProcessCommand, and
            // the only field is set once in the constructor.
            return this;
        }

        /// <summary>
        /// Executes the hardware scan task and writes the result
        /// to the supplied response sink.
        /// </summary>
        /// <param name="command">The command</param>
        /// <param name="state">The current state</param>
        /// <param name="responseSink">The response sink</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            HardwareScanTaskCommand hardwareScanTaskCommand = command as HardwareScanTaskCommand;
            if (hardwareScanTaskCommand == null)
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));

            // The state must carry the caller's context, because it is passed on to every command
            // sent to the local command processor.
            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
                throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));

            // Checked before any work, because ProcessCommand writes its first progress response
            // immediately.
            if (responseSink == null)
                throw new ArgumentNullException(nameof(responseSink), "A response sink was not passed to the Execute() method.");

            ProcessCommand(hardwareScanTaskCommand, responseSink, callContextInfo);
        }

        private void ProcessCommand(HardwareScanTaskCommand cmd, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            // One timestamp is taken here and reused for every progress response, so all of them
            // carry the task start time.
            DateTime stamp = DateTime.UtcNow;
            int progress = 0;
            // Highest progress value already reported; a value is sent again only if it is
            // strictly larger, so reported progress never goes backwards.
            int lastDiscoveredProgress = 0;

            // Start progress
            responseSink.AddResponse(new TaskProgressResponse(stamp, progress));

            HardwareScanCommand startHardwareScanCmd = new HardwareScanCommand();
            Credentials credentials = new Credentials();
            // A credential entry is added only when the user name has non-blank text; otherwise an
            // empty collection is passed.
            if (!string.IsNullOrEmpty(cmd.UserName.Trim()))
                credentials.Items.Add(cmd.UserName, cmd.Password);

            AddressDriverPairs addressAndDriver;
            // Explicit address/driver pairs are used when present; a single pair is built from the
            // command's URI only when there are none.
            if (cmd.AddressDriverPairs.Items.Any())
            {
                addressAndDriver = cmd.AddressDriverPairs;
            }
            else
            {
                // The fallback pair takes the host and port from the URI and sets DriverNumber to
                // -1. For a URI with scheme https and port 443 this gives Port 443, UseSecurePort
                // true and SecurePort 443; with scheme http and port 80 it gives Port 80,
                // UseSecurePort false and SecurePort 0.
                addressAndDriver = new AddressDriverPairs();
                AddressDriverPair addrAndDriver = new AddressDriverPair
                {
                    Address = cmd.Address.Host,
                    DriverNumber = -1,
                    Port = (ushort)cmd.Address.Port,
                    UseSecurePort = cmd.Address.Scheme == Uri.UriSchemeHttps,
                    SecurePort = cmd.Address.Scheme == Uri.UriSchemeHttps ? (ushort)cmd.Address.Port : (ushort)0
                };

                addressAndDriver.Items.Add(addrAndDriver);
            }

            // The same command object is later handed to CancelScan, which reads its RecorderId
            // and SessionId to target this session.
            startHardwareScanCmd.StartManualScanSession(
                                    cmd.RecordingServerId,
                                    credentials,
                                    cmd.UseDefaultCredentials,
                                    cmd.PrioritizedDrivers,
                                    cmd.SelectedDrivers,
                                    addressAndDriver
                                    );

            // Gathers every discovered item across all progress responses; its count decides
            // between success and failure when the scan completes or is stopped.
            DiscoveryCollection detectedHardware = new DiscoveryCollection();
            // The command is processed asynchronously, so the loop pulls responses from the
            // collector one at a time.
            IResponseCollector startScanResponseCollector =
                serverEnvironment.LocalCommandProcessor.ProcessCommandAsync(startHardwareScanCmd, callContextInfo);
            while (true)
            {
                ResponseBase nextResponse;
                // The stop flag is checked only at the top of each iteration, so a stop request
                // can wait up to the 105-second read below before it takes effect.
                if (cmd.Stopping)
                {
                    ResponseBase stopResponse = CancelScan(startHardwareScanCmd, callContextInfo);
                    // There are three outcomes. A failed cancel with nothing found is forwarded as
                    // it is. If anything was found, that hardware is reported as success whatever
                    // the cancel returned. Otherwise, when the cancel reported success but nothing
                    // was found, a task failure with code 60638 is sent.
                    if (stopResponse is TaskFailedResponse && detectedHardware.Count == 0)
                    {
                        responseSink.AddResponse(stopResponse);
                    }
                    else if (detectedHardware.Count > 0)
                    {
                        responseSink.AddResponse(GetTaskSuccessResponse(detectedHardware));
                    }
                    else
                    {
                        var taskError = new TaskError();
                        taskError.ErrorCode = 60638;
                        taskError.ErrorText = VmoResources.VMO60638;
                        responseSink.AddResponse(new TaskFailedResponse(true, taskError.ErrorText, taskError));
                    }

                    // Returns without reading any further scan responses once the cancel has been
                    // handled.
                    return;
                }

                try
                {
                    nextResponse = startScanResponseCollector.GetNextResponse(TimeSpan.FromSeconds(105.0)); // Just above upper limit waiting time on discovery server responds
                }
                catch (TimeoutException)
                {
                    // A timeout becomes a null response. Null falls through to the failure path
                    // below, maps to error 60634 and ends the task.
                    nextResponse = null;
                }

                Logger.LogInformation("Scan hardware task - response received. Response: {Response}", nextResponse == null ? "<NULL>" : nextResponse.GetType().Name);

                if (nextResponse is HardwareScanProgressResponse)
                {
                    // Each progress response carries the scan result as XML, and the items it
                    // discovered are appended to the running collection.
                    ScanResult scanResults = ScanResult.FromXml(((HardwareScanProgressResponse)nextResponse).ScanResultXml);
                    // Discovered FinalHardware Chk
                    if (scanResults.DiscoveredHardware != null && scanResults.DiscoveredHardware.Count > 0)
                    {
                        // Scan discovery has added new FinalHardware
                        foreach (var dh in scanResults.DiscoveredHardware)
                        {
                            detectedHardware.Add(dh);
                        }
                    }

                    // Completion ends the task. The collected count chooses between success and
                    // the 60638 failure, the same rule that applies when a stop's cancel succeeds.
                    if (scanResults.Completed)
                    {
                        if (detectedHardware.Count > 0)
                        {
                            responseSink.AddResponse(GetTaskSuccessResponse(detectedHardware));
                        }
                        else
                        {
                            var taskError = new TaskError();
                            taskError.ErrorCode = 60638;
                            taskError.ErrorText = VmoResources.VMO60638;
                            responseSink.AddResponse(new TaskFailedResponse(true, taskError.ErrorText, taskError));
                        }

                        return;
                    }

                    // Progress is capped at 99, so no progress response ever reports 100. For
                    // example, reported values 30, 25 and 120 send 30, then nothing, then 99.
                    progress = Math.Min(99, scanResults.Progress);
                    if (progress > lastDiscoveredProgress)
                    {
                        lastDiscoveredProgress = progress;
                        responseSink.AddResponse(new TaskProgressResponse(stamp, progress));
                    }

                    // Only progress responses keep the loop going.
                    continue;
                }

                // Any other response, including null after a timeout, is mapped to a task failure
                // and ends the task. Hardware collected so far is not reported on this path.
                responseSink.AddResponse(GetTaskFailedResponse(nextResponse));
                break; 
            }
        }

        /// <summary>
        /// Cancel an ongoing scan
        /// </summary>
        /// <param name="hardwareScanCommand">Object with information on the ongoing scan</param>
        /// <param name="callContextInfo">Context info</param>
        /// <returns>A success response if the scan has been canceled; otherwise a task failed response</returns>
        private ResponseBase CancelScan(HardwareScanCommand hardwareScanCommand, ICallContextInfo callContextInfo)
        {
            // Builds a separate cancel command for the recorder and session of the running scan
            // and sends it with the same call context.
            HardwareScanCommand stopCmd = new HardwareScanCommand();
            stopCmd.CancelScanSession(hardwareScanCommand.RecorderId, hardwareScanCommand.SessionId);
            IResponseCollector responseCollector = serverEnvironment.LocalCommandProcessor.ProcessCommandAsync(stopCmd, callContextInfo);
            ResponseBase response;
            try
            {
                response = responseCollector.GetNextResponse(TimeSpan.FromSeconds(105.0)); // Just above upper limit waiting time on discovery server responds
            }
            catch (TimeoutException)
            {
                // A timeout yields null, which the mapping below turns into the 60634 failure.
                response = null;
            }

            if (response is SuccessResponse || response is ErrorResponse) // Error - Scan Result != success - indicates just new task not yet started in discovery server
            {
                return new SuccessResponse(); // Just force success in this particular case to list last known scan results
            }

            // Anything else, including null, goes through the same failure mapping as the scan
            // itself.
            return GetTaskFailedResponse(response);
        }

        private static TaskSuccessResponse GetTaskSuccessResponse(DiscoveryCollection detectedHardware)
        {
            HardwareScanTaskResult result = new HardwareScanTaskResult();
            // Only the first discovered item is reported. Both callers check that the collection
            // is not empty, so index 0 exists.
            result.HardwareDriverId = detectedHardware[0].DriverNumber;
            result.UserName = detectedHardware[0].UserName;
            result.Password = detectedHardware[0].Password;
            result.PasswordEncrypted = false;
            result.Address = detectedHardware[0].Address;
            result.Port = detectedHardware[0].Port;
            result.MacAddress = detectedHardware[0].MacAddress;
            result.MacExistsGlobal = detectedHardware[0].MacExistsGlobal;
            result.MacExistsLocal = detectedHardware[0].MacExistsLocal;
            result.Validated = detectedHardware[0].Validated;
            // The text is empty when either the output parameters or their error is missing.
            result.DiscoveryError = detectedHardware[0].OutputParameters?.Error?.ToString() ?? string.Empty;

            // The result is sent as XML inside the success response.
            return new TaskSuccessResponse(result.ToXml());
        }

        private TaskFailedResponse GetTaskFailedResponse(ResponseBase response)
        {
            // Types are checked in order, so the first match decides the code. Several types share
            // a code: three map to 60630, two map to 60631, and null is treated like
            // TimeoutResponse with 60634.
            if (response == null)
            {
                TaskError taskError = new TaskError()
                {
                    ErrorCode = 60634,
                    ErrorText = VmoResources.VMO60634
                };
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }
            else if (response is InitializeDiscoveryComponentFailedResponse)
            {
                TaskError taskError = new TaskError()
                {
                    ErrorCode = 60630,
                    ErrorText = VmoResources.VMO60630
                };
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }
            else if (response is StartSessionFailedResponse)
            {
                TaskError taskError = new TaskError()
                {
                    ErrorCode = 60630,
                    ErrorText = VmoResources.VMO60630
                };
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }
            else if (response is DiscoveryComponentSecureScanUnsupportedResponse)
            {
                TaskError taskError = new TaskError()
                {
                    ErrorCode = 60630,
                    ErrorText = VmoResources.VMO60630
                };
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }
            else if (response is RegisterSessionFailedResponse)
            {
                TaskError taskError = new TaskError()
                {
                    ErrorCode = 60631,
                    ErrorText = VmoResources.VMO60631
                };
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }
            else if (response is DiscoveryComponentFailedResponse)
            {
                TaskError taskError = new TaskError()
                {
                    ErrorCode = 60631,
                    ErrorText = VmoResources.VMO60631
                };
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }
            else if (response is RecorderUnavailableResponse)
            {
                TaskError taskError = new TaskError()
                {
                    ErrorCode = 60635,
                    ErrorText = VmoResources.VMO60635
                };
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }
            else if (response is RecorderNotSupportedResponse)
            {
                TaskError taskError = new TaskError()
                {
                    ErrorCode = 60636,
                    ErrorText = VmoResources.VMO60636
                };
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }
            else if (response is TimeoutResponse)
            {
                TaskError taskError = new TaskError()
                {
                    ErrorCode = 60634,
                    ErrorText = VmoResources.VMO60634
                };
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }
            else if (response is FailResponse)
            {
                TaskError taskError = new TaskError()
                {
                    ErrorCode = 60254,
                    ErrorText = VmoResources.VMO60254
                };
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }
            else if (response is ExceptionResponse)
            {
                ExceptionResponse exceptionResponse = (ExceptionResponse)response;
                // For a TargetInvocationException with an inner exception, the inner one is logged
                // because it holds the underlying error.
                if (exceptionResponse.Exception is TargetInvocationException && exceptionResponse.Exception.InnerException != null)
                    Logger.LogWarning("Failed to scan for hardware during 'Hardware scan'. [Error: {Exception}]", exceptionResponse.Exception.InnerException);
                else
                    Logger.LogWarning("Failed to scan for hardware during 'Hardware scan'. [Error: {Exception}]", exceptionResponse.Exception);
                TaskError taskError = new TaskError();
                taskError.ErrorCode = 60637;
                taskError.ErrorText = VmoResources.VMO60637;
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }
            else
            {
                // Unrecognised responses are logged and then reported with the same code as an
                // exception response, 60637.
                Logger.LogWarning("Failed to scan for hardware during 'Hardware scan'. Response: {Response}", response == null ? "<NULL>" : response.ToString());
                TaskError taskError = new TaskError();
                taskError.ErrorCode = 60637;
                taskError.ErrorText = VmoResources.VMO60637;
                return new TaskFailedResponse(true, taskError.ErrorText, taskError);
            }
        }
    }
}
