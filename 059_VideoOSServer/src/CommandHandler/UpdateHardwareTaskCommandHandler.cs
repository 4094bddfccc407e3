/*
 * Runs a two-step hardware update task for one IP hardware item on a recording server and reports
 * progress, success or failure through an IResponseSink. The first call, with a zero
 * SessionDataId, asks the recorder for fresh setup information. It compares the stored devices,
 * settings and event definitions against that information and returns a preview that carries a
 * session id. The second call, with that id, reloads the stored setup information, rebuilds the
 * same comparison, sends a ReplaceHardwareCommand and then fills in the ids of added devices.
 * Recorder calls go through the local command processor and are polled for heartbeats, which raise
 * progress from 10 towards 90. Per-call state lives in an UpdateHardwareLocals instance that
 * LoadHardwareInformation must fill before BuildHardwareUpdateTaskResult and
 * ExecuteReplaceHardware read it.
 */
using Microsoft.Extensions.Logging;

using System;
using System.Data;
using System.Globalization;
using System.Text;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.Schema;
using VideoOS.Common.Integration.HardwareSetup;
using VideoOS.Common.Integration.Log;
using VideoOS.Common.Interfaces;
using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Platform;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Server.Properties;
using TypeDefinition = VideoOS.Common.Integration.Definition.TypeDefinition;
using EventDefinition = VideoOS.Common.Integration.Definition.EventDefinition;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Executes the 'update hardware task'.
    /// </summary>
    internal class UpdateHardwareTaskCommandHandler : ICommandHandler
    {
        /// <summary>
        /// The only instance field. The constructor sets it once, and Logger and
        /// RecorderCommManager read through it on each use.
        /// </summary>
        IServerEnvironment _serverEnvironment;
        private ILogger Logger => _serverEnvironment.Server.Logger;
        private IRecorderCommManager RecorderCommManager => _serverEnvironment.RecorderCommManager;
        /// <summary>
        /// Error codes a HardwareSetupErrorResponse may carry. GetNewHardwareSetupInformation maps
        /// 100, 101 and 102 to task errors 67007, 67008 and 67009 and reports any other code as
        /// 67010, with the raw code in SubErrorCode.
        /// </summary>
        private static class ICPErrorCodes
        {
            public const int LogOnErrorNoAdminAccess = 100;
            public const int LogOnErrorNoAccess = 101;
            public const int NoRecordersError = 102;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateHardwareTaskCommandHandler"/> class.
        /// </summary>
        /// <param name="serverEnvironment">Server environment object</param>
        public UpdateHardwareTaskCommandHandler(IServerEnvironment serverEnvironment)
        {
            // A null environment is rejected here, so the Logger and RecorderCommManager
            // properties and every later read of _serverEnvironment can dereference it without a
            // check.
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException("serverEnvironment");
            }

            _serverEnvironment = serverEnvironment;
        }

        /// <summary>
        /// Clones the command handler.
        /// Command handlers can be stateless, in which case they can return 'this'.
        /// Or they can be stateful, in which case they should return a new instance
        /// that is in the correct starting state.
        /// </summary>
        /// <returns>Instance of command handler</returns>
        public ICommandHandler Clone()
        {
            // Returning the same instance works because the handler keeps only the environment
            // reference; the state of a run is held in an UpdateHardwareLocals object created
            // inside each ProcessCommand call.
            return this;
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">id command object</param>
        /// <param name="state"><see cref="ICallContextInfo"/> object with call information</param>
        /// <param name="responseSink">Where to post responses.</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // Input problems throw instead of producing a TaskFailedResponse, and they are checked
            // in the order command type, call context, sink. Only after all three checks pass does
            // any response reach the sink.
            UpdateHardwareTaskCommand updateHardwareCommand = command as UpdateHardwareTaskCommand;
            if (updateHardwareCommand == null)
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
            ProcessCommand(updateHardwareCommand, responseSink, callContextInfo);
        }

        /// <summary>
        /// Both steps first check that the recorder is reachable and compatible and that the
        /// hardware exists. Each failed check adds one TaskFailedResponse with the hardware name as
        /// argument 0 and returns. After that, SessionDataId selects the step: zero runs discovery
        /// and returns a preview, and any other value runs the replacement using the setup
        /// information stored by the preview.
        /// </summary>
        private void ProcessCommand(UpdateHardwareTaskCommand updateHardwareCommand, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            // One timestamp is taken and reused for the first-step progress response.
            DateTime ts = DateTime.UtcNow;

            // Starting progress percentage. The first step reports it once, and the polling loops
            // in the helpers start their own counters from the same value.
            int heartbeat = 10;
            // Checked before any command is queued to the recorder, so a disconnected recorder
            // ends the task with 67011 without any recorder command being sent.
            if (!RecorderCommManager.IsRecorderNotDisconnected(updateHardwareCommand.RecordingServerId))
            {
                Logger.LogError("Update hardware task - Recorder not available. Recorder Id: {RecordingServerId}", updateHardwareCommand.RecordingServerId);
                responseSink.AddResponse(CreateTaskFailedResponse(67011, VmoResources.VMO67011, updateHardwareCommand.HardwareName));
                return;
            }

            // An incompatible recorder version gives 67012. GetNewHardwareSetupInformation uses
            // the same code when the recorder answers with RecorderNotSupportedResponse.
            if (RecorderCommManager.IsRecorderIncompatible(updateHardwareCommand.RecordingServerId))
            {
                Logger.LogError("Update hardware task - Recorder is running unsupported version. Recorder Id: {RecordingServerId}", updateHardwareCommand.RecordingServerId);
                responseSink.AddResponse(CreateTaskFailedResponse(67012, VmoResources.VMO67012, updateHardwareCommand.HardwareName));
                return;
            }

            // The hardware is looked up again on both steps, so the second step compares against
            // the configuration as it is at that moment, not as it was at the preview.
            IPHardware ipHardware = GetIPHardware(updateHardwareCommand.HardwareId);
            if (ipHardware == null)
            {
                Logger.LogError("Update hardware task - Hardware not found: {HardwareId}", updateHardwareCommand.HardwareId);
                responseSink.AddResponse(CreateTaskFailedResponse(67016, VmoResources.VMO67016, updateHardwareCommand.HardwareName));
                return;
            }

            // A zero SessionDataId marks the preview call. The session id returned in the preview
            // result is the value the caller sends back to run the update.
            if (updateHardwareCommand.SessionDataId == 0)
            {
                // First step
                responseSink.AddResponse(new TaskProgressResponse(ts, heartbeat));

                // Only hardware flagged as one of these two driver kinds can be updated. Anything
                // else fails with 67001, after the initial progress response has already been
                // sent.
                if (!ipHardware.IsDrarivelDriver && !ipHardware.IsInterconnectedProduct)
                {
                    Logger.LogError("Update hardware task - Is only supported for DRARIVEL and Interconnect drivers");
                    responseSink.AddResponse(CreateTaskFailedResponse(67001, VmoResources.VMO67001, updateHardwareCommand.HardwareName));
                    return;
                }

                // Get new hardware setup information
                HardwareSetupInformation hardwareSetupInformation;
                // On failure the helper has already added its own TaskFailedResponse, so this
                // branch only returns.
                if (!GetNewHardwareSetupInformation(updateHardwareCommand, ipHardware, responseSink, callContextInfo, out hardwareSetupInformation))
                {
                    return;
                }

                // The locals start with only the new setup information; LoadHardwareInformation
                // and BuildHardwareUpdateTaskResult fill the rest.
                UpdateHardwareLocals locals = new UpdateHardwareLocals
                {
                    NewHardwareSetupInformation = hardwareSetupInformation
                };

                // Must run before BuildHardwareUpdateTaskResult, which reads NewHardwareInfo and
                // NewHardwareName through NamingScheme.FindDeviceName and GetNewAuditDeviceName.
                LoadHardwareInformation(ipHardware, locals);

                // A null result means the MAC address in the new setup information differs from
                // the stored one, and this is reported as 67017. The resource text also serves as
                // the log message template, with the hardware id as its argument.
                UpdateHardwareTaskResult totalResults = BuildHardwareUpdateTaskResult(ipHardware, locals);
                if (totalResults == null)
                {
                    Logger.LogError(VmoResources.VMO67017, updateHardwareCommand.HardwareId);
                    responseSink.AddResponse(CreateTaskFailedResponse(67017, VmoResources.VMO67017, updateHardwareCommand.HardwareName));
                    return;
                }

                // The setup information is stored only after the comparison succeeds. Its id is
                // embedded in the result so the second call can find it again.
                totalResults.SessionDataId = StoreHardwareInformation(updateHardwareCommand.HardwareId, hardwareSetupInformation);

                // The preview is sent as XML, with an UNCHANGED, UPDATED, DELETED or ADDED entry
                // for each device and the event-change flag.
                responseSink.AddResponse(new TaskSuccessResponse(totalResults.ToXml()));
            }
            else
            {
                // Second step
                UpdateHardwareSessionData sessionData = UpdateHardwareSessionData.Query(updateHardwareCommand.SessionDataId);
                // A null lookup is logged as a session timeout and reported as 67002.
                if (sessionData == null)
                {
                    Logger.LogError("Update hardware task - Session timed out: {SessionDataId}", updateHardwareCommand.SessionDataId);
                    responseSink.AddResponse(CreateTaskFailedResponse(67002, VmoResources.VMO67002, updateHardwareCommand.HardwareName));
                    return;
                }
                // Rejects a session created for another hardware item, whose stored setup
                // information would describe different hardware; reported as 67003.
                if (sessionData.HardwareId != updateHardwareCommand.HardwareId)
                {
                    Logger.LogError("Update hardware task - Invalid SessionDataId: {SessionDataId}", updateHardwareCommand.SessionDataId);
                    responseSink.AddResponse(CreateTaskFailedResponse(67003, VmoResources.VMO67003, updateHardwareCommand.HardwareName));
                    return;
                }

                // The stored setup information is reused, so no second discovery round trip to the
                // recorder happens.
                UpdateHardwareLocals locals = new UpdateHardwareLocals
                {
                    NewHardwareSetupInformation = sessionData.HardwareSetupInformation
                };

                // Same ordering rule as in the first step: the locals must be loaded before the
                // comparison is rebuilt.
                LoadHardwareInformation(ipHardware, locals);

                // Re-create the task results for this hardware update
                UpdateHardwareTaskResult totalResults = BuildHardwareUpdateTaskResult(ipHardware, locals);

                // The comparison rebuilt above also sets InheritedDevices, RemovedDevices and
                // RemovedEvents on the locals. ExecuteReplaceHardware turns these into arrays for
                // the ReplaceHardwareCommand, so that call cannot be skipped.
                if (!ExecuteReplaceHardware(ipHardware.IDRecorder, ipHardware.Recorder.Name, ipHardware.ID, ipHardware.Name, locals, responseSink, callContextInfo))
                {
                    // The session data is disposed whether the replacement fails or succeeds. On
                    // failure, ExecuteReplaceHardware has already added its own failure response.
                    sessionData.Dispose();
                    return;
                }

                // Update the task results with the resolved device ids
                UpdateHardwareTaskResult result = BuildHardwareUpdateTaskResult2(locals, totalResults);

                // Disposed after the resolved device ids are written; the final result is built
                // from the locals and the recorder's response, not from the session.
                sessionData.Dispose();

                responseSink.AddResponse(new TaskSuccessResponse(result.ToXml()));
            }
        }

        // Create a TaskFailedResponse
        private static TaskFailedResponse CreateTaskFailedResponse(int errorCode, string errorText, params string[] arguments)
        {
            // Builds a TaskError whose Arguments are keyed by position, so a single hardware name
            // becomes argument 0. ErrorText is the resource text unformatted, and every failure in
            // this handler passes true as the first constructor argument.
            TaskError taskError = new TaskError();
            taskError.ErrorCode = errorCode;
            taskError.ErrorText = errorText;
            for (int i = 0; i < arguments.Length; i++)
            {
                taskError.Arguments.Add(i, arguments[i]);
            }
            return new TaskFailedResponse(true, taskError.ErrorText, taskError);
        }

        // Correspond to the recorder control 'ReplaceHardwareClient.ReplaceHardware' method
        private bool ExecuteReplaceHardware(Guid recorderId, string recorderName, Guid hardwareId, string hardwareName, UpdateHardwareLocals locals, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            // The locals must already be filled. NewHardwareInfo, NewHardwareSetupInformation,
            // NewAuditHardwareName and the three collections are all dereferenced when the command
            // is built.
            if (locals == null)
            {
                throw new ArgumentNullException("locals");
            }

            try
            {
                // The new driver id, product, definition and settings come from the setup
                // information. The address, user name, password and driver number come from
                // NewHardwareInfo, which LoadHardwareInformation built from the existing
                // hardware's address and credentials. The existing hardware id names the item to
                // replace.
                ReplaceHardwareCommand command = new ReplaceHardwareCommand(
                    recorderId,
                    recorderName,
                    locals.NewHardwareInfo.Address,
                    locals.NewHardwareInfo.UserName,
                    locals.NewHardwareInfo.Password,
                    locals.NewHardwareInfo.DriverNumber,
                    locals.NewHardwareSetupInformation.ProductId,
                    locals.NewAuditHardwareName,
                    locals.NewHardwareSetupInformation.DefinitionXml,
                    locals.NewHardwareSetupInformation.SettingsXml,
                    locals.NewHardwareSetupInformation.DriverId,
                    hardwareId,
                    locals.InheritedDevices.ToArray(),
                    locals.RemovedDevices.ToArray(),
                    locals.RemovedEvents.ToArray());

                // The command runs asynchronously. Responses are pulled one at a time from the
                // collector until one that ends the method arrives.
                IResponseCollector responseCollector = _serverEnvironment.LocalCommandProcessor.ProcessCommandAsync(command, callContextInfo);

                // Progress starts at 10 and rises by 5 per heartbeat up to progressMax, which is
                // 90. After 16 heartbeats it reaches 90, and further heartbeats add nothing
                // because heartbeat then equals heartbeatLast.
                int heartbeat = 10;
                int heartbeatLast = 10;
                const int progressMax = 90;

                // Each pass waits at most two minutes. A heartbeat loops again; a timeout,
                // ReplaceHardwareResponse, ExceptionResponse, EvidenceLockFailedRemoveResponse or
                // FailResponse ends the method with true or false.
                while (true)
                {
                    ResponseBase response;
                    try
                    {
                        // Wait maximum two minutes to get a response. Two minutes is the timeout set on the recorder while doing hardware update.
                        response = responseCollector.GetNextResponse(new TimeSpan(0, 2, 0));
                    }
                    catch (TimeoutException)
                    {
                        // Legal, getting a heartbeat response would signal a still ongoing hardware update
                        response = null;
                    }

                    // Timestamp of the progress response, taken after the wait so it marks when
                    // the heartbeat arrived.
                    DateTime ts = DateTime.UtcNow;

                    HeartBeatResponse heartbeatResponse = response as HeartBeatResponse;
                    if (heartbeatResponse != null)
                    {
                        // Example: the third heartbeat gives min(90, 20 + 5) = 25 and adds a
                        // progress response of 25. Once heartbeat is 90, min(90, 95) stays 90 and
                        // no response is added.
                        heartbeat = Math.Min(progressMax, heartbeat + 5);
                        if (heartbeat != heartbeatLast)
                        {
                            responseSink.AddResponse(new TaskProgressResponse(ts, heartbeat));
                            heartbeatLast = heartbeat;
                        }
                        continue;
                    }

                    // A null response here comes only from the two-minute timeout, and it ends the
                    // task with 67006.
                    if (response == null)
                    {
                        TaskError errorData = new TaskError();
                        errorData.ErrorCode = 67006;
                        errorData.ErrorText = VmoResources.VMO67006;
                        responseSink.AddResponse(new TaskFailedResponse(true, errorData.ErrorText, errorData));
                        return false;
                    }

                    // The replacement response is kept on the locals because
                    // BuildHardwareUpdateTaskResult2 reads AddedDevices and AddedDeviceIds from
                    // it.
                    ReplaceHardwareResponse replaceHardwareResponse = response as ReplaceHardwareResponse;
                    if (replaceHardwareResponse != null)
                    {
                        // Success
                        locals.Response = replaceHardwareResponse;
                        return true;
                    }

                    // Recorder-side exceptions use 67004, with the new address's host name, the
                    // hardware name and the exception message as format arguments.
                    ExceptionResponse exceptionResponse = response as ExceptionResponse;
                    if (exceptionResponse != null)
                    {
                        TaskError errorData = new TaskError();
                        errorData.ErrorCode = 67004;
                        errorData.ErrorText = string.Format(CultureInfo.InvariantCulture, VmoResources.VMO67004, locals.NewHardwareInfo.Address.DnsSafeHost, hardwareName, exceptionResponse.Exception.Message);
                        responseSink.AddResponse(new TaskFailedResponse(true, errorData.ErrorText, errorData));
                        return false;
                    }

                    // Device removal was refused for devices under evidence lock. Text built from
                    // their names becomes the third argument of the same 67004 message.
                    EvidenceLockFailedRemoveResponse evidenceLockFailedRemoveResponse = response as EvidenceLockFailedRemoveResponse;
                    if (evidenceLockFailedRemoveResponse != null)
                    {
                        // Conflict!
                        string evidenceLockFailedDevices = string.Empty;
                        foreach (LockedDevices devices in evidenceLockFailedRemoveResponse.FaultDevices)
                        {
                            evidenceLockFailedDevices = string.Format(CultureInfo.CurrentCulture, "Locked Device: {0}{1}{2}",
                                     evidenceLockFailedDevices,
                                     devices.DeviceName,
                                     Environment.NewLine);
                        }

                        TaskError errorData = new TaskError();
                        errorData.ErrorCode = 67004;
                        errorData.ErrorText = string.Format(CultureInfo.InvariantCulture, VmoResources.VMO67004, locals.NewHardwareInfo.Address.DnsSafeHost, hardwareName, evidenceLockFailedDevices);
                        responseSink.AddResponse(new TaskFailedResponse(true, errorData.ErrorText, errorData));
                        return false;
                    }
                    // Reported as 67005, with host and hardware name but no detail text.
                    FailResponse failResponse = response as FailResponse;
                    if (failResponse != null)
                    {
                        // Fail is unexpected, but should occur in odd cases, hence this code
                        TaskError errorData = new TaskError();
                        errorData.ErrorCode = 67005;
                        errorData.ErrorText = string.Format(CultureInfo.InvariantCulture, VmoResources.VMO67005, locals.NewHardwareInfo.Address.DnsSafeHost, hardwareName);
                        responseSink.AddResponse(new TaskFailedResponse(true, errorData.ErrorText, errorData));
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while building the command, queuing it or reading
                // responses, other than the timeout handled inside the loop, ends as 67004 with
                // the exception's message.
                TaskError errorData = new TaskError();
                errorData.ErrorCode = 67004;
                errorData.ErrorText = string.Format(CultureInfo.InvariantCulture, VmoResources.VMO67004, locals.NewHardwareInfo.Address.DnsSafeHost, hardwareName, ex.Message);
                responseSink.AddResponse(new TaskFailedResponse(true, errorData.ErrorText, errorData));
                return false;
            }
        }

        private IPHardware GetIPHardware(Guid id)
        {
            // ProcessCommand treats a null result as hardware not found and reports 67016.
            IPHardware result = _serverEnvironment.ServerConfigurationLookup.FindIPHardware(id);
            return result;
        }

        // Correspond to the recorder control 'HardwareSetupClient.GetHardwareSetupInformation' method
        private bool GetNewHardwareSetupInformation(UpdateHardwareTaskCommand updateHardwareCommand, IPHardware ipHardware, IResponseSink responseSink, ICallContextInfo callContextInfo, out HardwareSetupInformation hardwareSetupInformation)
        {
            // The out value is set to null first, so every failure path returns false with a null
            // result. Only a HardwareSetupInformationResponse sets it.
            hardwareSetupInformation = null;

            string userData = null;
            try
            {
                // For DRARIVEL drivers the CameraData column holds the driver's user data, which is
                // passed back to the driver; other drivers get null.
                userData = ipHardware.IsDrarivelDriver ? ipHardware.CameraData : null; // If IsDrarivelDriver is true CameraData is for keepping userdata
            }
            catch (StrongTypingException)
            {
                // NullReferenceException: Object reference not set to an instance of an object (System.Data.RecordManager.RecordManager.GetSimpleTypeValue) -
                // throws when accessing IPHardware.CameraData from a type added with dataset designer.
                // Workaround is to set userData to null (since this will also occur if Value is DBNull, which is what we want anyway)
                // and continue. Maybe even better would be to try another way of getting the userData.
                userData = null;
            }

            // Discovery reuses the existing hardware's address, login, password and driver number,
            // plus its MAC address from SettingUtilities, so the recorder is asked about the same
            // address with the same driver number.
            HardwareSetupInformationCommand command = new HardwareSetupInformationCommand(updateHardwareCommand.RecordingServerId, ipHardware.Uri, ipHardware.LoginID, ipHardware.Password, userData, ipHardware.DriverNumber, ipHardware.SettingUtilities.MacAddress);

            IResponseCollector responseCollector = _serverEnvironment.LocalCommandProcessor.ProcessCommandAsync(command, callContextInfo);

            // Same progress scheme as ExecuteReplaceHardware: 10 plus 5 per heartbeat, capped at
            // 90, and sent only when the value changes.
            int heartbeat = 10;
            int heartbeatLast = 10;
            const int progressMax = 90;

            ResponseBase response;
            // Unlike ExecuteReplaceHardware, this loop stops at the first non-heartbeat response
            // or timeout and classifies it after the loop.
            while (true)
            {
                try
                {
                    // Wait maximum two minutes to get a response. Two minutes is the timeout set on the recorder while doing hardware update.
                    response = responseCollector.GetNextResponse(new TimeSpan(0, 2, 0));
                }
                catch (TimeoutException)
                {
                    // Legal, getting a heartbeat response would signal a still ongoing hardware update
                    response = null;
                }

                DateTime ts = DateTime.UtcNow;

                HeartBeatResponse heartbeatResponse = response as HeartBeatResponse;
                if (heartbeatResponse != null)
                {
                    heartbeat = Math.Min(progressMax, heartbeat + 5);
                    if (heartbeat != heartbeatLast)
                    {
                        responseSink.AddResponse(new TaskProgressResponse(ts, heartbeat));
                        heartbeatLast = heartbeat;
                    }
                }
                else
                {
                    // Exit loop on non heartbeat responses.
                    // Actually, only HardwareSetupInformationResponse are expected to follow, but all responses are handled for robustness.
                    break;
                }
            }

            // Null only after a TimeoutException, that is, two minutes without any response;
            // reported as 67006.
            if (response == null)
            {
                TaskError errorData = new TaskError();
                errorData.ErrorCode = 67006;
                errorData.ErrorText = VmoResources.VMO67006;
                responseSink.AddResponse(new TaskFailedResponse(true, errorData.ErrorText, errorData));
                return false;
            }

            // The received setup information goes back to ProcessCommand, which compares it
            // against the stored hardware and then stores it for the second step.
            HardwareSetupInformationResponse hardwareSetupInformationResponse = response as HardwareSetupInformationResponse;
            if (hardwareSetupInformationResponse != null)
            {
                // Success!
                hardwareSetupInformation = hardwareSetupInformationResponse.HardwareSetupInformation;
                return true;
            }

            // Handle errors

            HardwareSetupErrorResponse hardwareSetupErrorResponse = response as HardwareSetupErrorResponse;
            if (hardwareSetupErrorResponse != null)
            {
                TaskError errorData = new TaskError();

                Logger.LogInformation("Update hardware task - HardwareSetupErrorResponse error code: {ErrorCode}", hardwareSetupErrorResponse.ErrorCode);

                // Example: ErrorCode 101 yields 67008. ErrorCode 250 yields 67010 with
                // SubErrorCode 250, and the internal message is both formatted into the text and
                // stored as argument 0.
                switch (hardwareSetupErrorResponse.ErrorCode)
                {
                    case ICPErrorCodes.LogOnErrorNoAdminAccess:
                        errorData.ErrorCode = 67007;
                        errorData.ErrorText = VmoResources.VMO67007;
                        break;
                    case ICPErrorCodes.LogOnErrorNoAccess:
                        errorData.ErrorCode = 67008;
                        errorData.ErrorText = VmoResources.VMO67008;
                        break;
                    case ICPErrorCodes.NoRecordersError:
                        errorData.ErrorCode = 67009;
                        errorData.ErrorText = VmoResources.VMO67009;
                        break;
                    default:
                        errorData.ErrorCode = 67010;
                        errorData.SubErrorCode = hardwareSetupErrorResponse.ErrorCode;
                        errorData.ErrorText = string.Format(CultureInfo.InvariantCulture, VmoResources.VMO67010, hardwareSetupErrorResponse.ErrorMessageInternal);
                        errorData.Arguments.Add(0, hardwareSetupErrorResponse.ErrorMessageInternal);
                        break;
                }

                responseSink.AddResponse(new TaskFailedResponse(true, errorData.ErrorText, errorData));
                return false;
            }

            // These three recorder-level failures map to the fixed codes 67011, 67012 and 67013,
            // with no arguments.
            RecorderUnavailableResponse recorderUnavailableResponse = response as RecorderUnavailableResponse;
            if (recorderUnavailableResponse != null)
            {
                TaskError errorData = new TaskError();
                errorData.ErrorCode = 67011;
                errorData.ErrorText = VmoResources.VMO67011;
                responseSink.AddResponse(new TaskFailedResponse(true, errorData.ErrorText, errorData));
                return false;
            }

            RecorderNotSupportedResponse recorderNotSupportedResponse = response as RecorderNotSupportedResponse;
            if (recorderNotSupportedResponse != null)
            {
                TaskError errorData = new TaskError();
                errorData.ErrorCode = 67012;
                errorData.ErrorText = VmoResources.VMO67012;
                responseSink.AddResponse(new TaskFailedResponse(true, errorData.ErrorText, errorData));
                return false;
            }

            TimeoutResponse timeoutResponse = response as TimeoutResponse;
            if (timeoutResponse != null)
            {
                TaskError errorData = new TaskError();
                errorData.ErrorCode = 67013;
                errorData.ErrorText = VmoResources.VMO67013;
                responseSink.AddResponse(new TaskFailedResponse(true, errorData.ErrorText, errorData));
                return false;
            }

            ExceptionResponse exceptionResponse = response as ExceptionResponse;
            if (exceptionResponse != null)
            {
                // If an unexpected exception occured, exception will be wrapped inside a TargetInvocationException
                if (exceptionResponse.Exception is System.Reflection.TargetInvocationException && exceptionResponse.Exception.InnerException != null)
                {
                    // For a TargetInvocationException with an inner exception, only the inner one
                    // is logged. Either way the task gets the generic 67014.
                    Logger.LogWarning("Failed to setup device during 'Update hardware'. [Error: {Exception}]", exceptionResponse.Exception.InnerException);
                }
                else
                {
                    Logger.LogWarning("Failed to setup device during 'Update hardware'. [Error: {Exception}]", exceptionResponse.Exception);
                }

                TaskError errorData = new TaskError();
                errorData.ErrorCode = 67014;
                errorData.ErrorText = VmoResources.VMO67014;
                responseSink.AddResponse(new TaskFailedResponse(true, errorData.ErrorText, errorData));
                return false;
            }

            // Unexpected response received
            Logger.LogWarning("Failed to setup device during 'Update hardware'. Unexpected response received. Response: {Response}", response == null ? "<NULL>" : response.ToString());
            // Any other response type is logged by its ToString text and ends the task as 67015.
            TaskError dataError = new TaskError();
            dataError.ErrorCode = 67015;
            dataError.ErrorText = VmoResources.VMO67015;
            responseSink.AddResponse(new TaskFailedResponse(true, dataError.ErrorText, dataError));
            return false;
        }

        // Correspond to the recorder control 'UpdateHardwarePanel.GetHardwareUpdateData' method
        private static UpdateHardwareTaskResult BuildHardwareUpdateTaskResult(IPHardware oldIPHardware, UpdateHardwareLocals locals)
        {
            // Validate address
            string oldMacAddress = DefinitionUtility.GetCapabilityDisplayValue(oldIPHardware.Definition, oldIPHardware.Settings, TypeReferenceIds.MacAddress);
            // The MAC address is read from the old definition and settings, and from a definition
            // built from the new definition XML. That XML is loaded together with the hardware
            // settings XML followed by each device's settings XML.
            DriverSettings newHardwareSettings = new DriverSettings(locals.NewHardwareSetupInformation.SettingsXml);
            List<string> settingsList = new List<string>();
            settingsList.Add(locals.NewHardwareSetupInformation.SettingsXml);
            settingsList.AddRange(locals.NewHardwareSetupInformation.Devices.Select(d => d.SettingsXml));
            HardwareDefinition newHardwareDefinition = new HardwareDefinition(MainDefinition.LoadXml(locals.NewHardwareSetupInformation.DefinitionXml, settingsList));
            string newMacAddress = DefinitionUtility.GetCapabilityDisplayValue(newHardwareDefinition, newHardwareSettings, TypeReferenceIds.MacAddress);
            // Case-insensitive comparison. If the MAC address differs, null is returned before any
            // locals are set, and ProcessCommand reports 67017.
            if (!oldMacAddress.Equals(newMacAddress.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            // The result identifies the existing hardware by its old id, old name and recorder id.
            UpdateHardwareTaskResult result = new UpdateHardwareTaskResult();
            result.HardwareId = oldIPHardware.ID;
            result.HardwareName = oldIPHardware.Name;
            result.RecordingServerId = oldIPHardware.Recorder.ID;

            List<UpdateHardwareTaskDetailResult> taskDetails = new List<UpdateHardwareTaskDetailResult>();
            // New stuff - stuff not managed for this server
            Dictionary<string, DeviceSetupInformation> newDeviceSetupInfo = new Dictionary<string, DeviceSetupInformation>();
            // Maps each old device id to its matching new setup information, split by whether
            // IsDeviceSettingsEqual found the settings identical. Both groups later become
            // inherited devices.
            Dictionary<Guid, DeviceSetupInformation> updatedOldDeviceHwIds = new Dictionary<Guid, DeviceSetupInformation>();
            Dictionary<Guid, DeviceSetupInformation> unchangedOldDeviceHwIds = new Dictionary<Guid, DeviceSetupInformation>();
            // Deleted stuff - Old devices that could no longer be located
            HashSet<Guid> deletedDevices = new HashSet<Guid>();
            // Inherited device list for the ReplaceHardwareCommand, in the order updated,
            // unchanged, then added.
            List<RHInheritedDevice> list = new List<RHInheritedDevice>();
            // Old devices by id, so the later loops can fetch the names and settings of matched
            // devices.
            Dictionary<Guid, VideoOS.Common.Integration.Configuration.Device> oldDevices = new Dictionary<Guid, VideoOS.Common.Integration.Configuration.Device>();

            // New devices are keyed by the DeviceId setting text read from each device's own
            // settings. Two new devices with the same id make Add throw.
            foreach (DeviceSetupInformation newDeviceSetupInformation in locals.NewHardwareSetupInformation.Devices)
            {
                DriverSettings driverSettings = new DriverSettings(newDeviceSetupInformation.SettingsXml);
                string deviceId = driverSettings.GetValueByTypeId(newDeviceSetupInformation.DeviceHwid, TypeReferenceIds.DeviceId.ToString());
                newDeviceSetupInfo.Add(deviceId, newDeviceSetupInformation);
            }

            // Check status of old devices
            foreach (VideoOS.Common.Integration.Configuration.Device oldDevice in oldIPHardware.Devices)
            {
                // The old device's DeviceId setting is both parsed as a Guid and used as the
                // lookup key. Matching is by exact string, so the id must be written the same way
                // on both sides.
                DriverSettings driverSettings = new DriverSettings(oldDevice.SettingsAsXml);
                string oldDeviceIdText = driverSettings.GetValueByTypeId(oldDevice.Hwid.ToString(), TypeReferenceIds.DeviceId.ToString());
                Guid oldDeviceId = new Guid(oldDeviceIdText);
                DeviceSetupInformation newDeviceSetupInformation;
                if (newDeviceSetupInfo.TryGetValue(oldDeviceIdText, out newDeviceSetupInformation))
                {
                    // Removing the match leaves only unmatched new devices in newDeviceSetupInfo,
                    // and the later loops treat those as ADDED.
                    newDeviceSetupInfo.Remove(oldDeviceIdText);
                    DriverSettings newDriverSettings = new DriverSettings(newDeviceSetupInformation.SettingsXml);
                    // Example: old devices A, B, C and new devices A, B, D, where only B's
                    // settings differ. This gives A UNCHANGED, B UPDATED, C DELETED and D ADDED,
                    // with RemovedDevices {C} and inherited order B, A, D.
                    bool deviceSettingsEqual = IsDeviceSettingsEqual(driverSettings, newDriverSettings); // compare settings
                    if (deviceSettingsEqual)
                    {
                        taskDetails.Add(new UpdateHardwareTaskDetailResult(oldDevice.ID, oldDevice.Name, "UNCHANGED", oldDevice.DeviceType));
                        unchangedOldDeviceHwIds.Add(oldDevice.ID, newDeviceSetupInformation);
                    }
                    else
                    {
                        taskDetails.Add(new UpdateHardwareTaskDetailResult(oldDevice.ID, oldDevice.Name, "UPDATED", oldDevice.DeviceType));
                        updatedOldDeviceHwIds.Add(oldDevice.ID, newDeviceSetupInformation);
                    }
                }
                else
                {
                    taskDetails.Add(new UpdateHardwareTaskDetailResult(oldDevice.ID, oldDevice.Name, "DELETED", oldDevice.DeviceType));
                    deletedDevices.Add(oldDevice.ID);
                }
                oldDevices.Add(oldDevice.ID, oldDevice);
            }

            // Check status of new found devices
            foreach (DeviceSetupInformation newDeviceSetupInformation in newDeviceSetupInfo.Values)
            {
                // Added devices have no id yet, so Guid.Empty is used until
                // BuildHardwareUpdateTaskResult2 matches this DeviceName against the recorder's
                // added device names.
                DriverSettings newDriverSettings = new DriverSettings(newDeviceSetupInformation.SettingsXml);
                string deviceName = newDriverSettings.GetValueByTypeId(newDeviceSetupInformation.DeviceHwid, TypeReferenceIds.DeviceName.ToString());
                taskDetails.Add(new UpdateHardwareTaskDetailResult(Guid.Empty, deviceName, "ADDED", newDeviceSetupInformation.DeviceType));
            }

            // Old inherited devices
            foreach (KeyValuePair<Guid, DeviceSetupInformation> data in updatedOldDeviceHwIds)
            {
                // Updated and unchanged devices are passed the same way: old name, old id and flag
                // true. The two loops differ only in their position in the list.
                VideoOS.Common.Integration.Configuration.Device oldDevice = oldDevices[data.Key];
                DriverSettings oldDriverSettings = new DriverSettings(oldDevice.SettingsAsXml);
                string newAuditDeviceName = GetNewAuditDeviceName(oldDevice.Hwid, oldDriverSettings, locals);
                list.Add(new RHInheritedDevice(data.Value.DeviceHwid, oldDevice.Name, newAuditDeviceName, data.Value.SettingsXml, data.Value.PresetsXml, data.Key, true));
            }

            foreach (KeyValuePair<Guid, DeviceSetupInformation> data in unchangedOldDeviceHwIds)
            {
                VideoOS.Common.Integration.Configuration.Device oldDevice = oldDevices[data.Key];
                DriverSettings oldDriverSettings = new DriverSettings(oldDevice.SettingsAsXml);
                string newAuditDeviceName = GetNewAuditDeviceName(oldDevice.Hwid, oldDriverSettings, locals);
                list.Add(new RHInheritedDevice(data.Value.DeviceHwid, oldDevice.Name, newAuditDeviceName, data.Value.SettingsXml, data.Value.PresetsXml, data.Key, true));
            }

            // New devices
            foreach (DeviceSetupInformation data in newDeviceSetupInfo.Values)
            {
                // Added devices get a name generated by NamingScheme from the matching entry in
                // NewHardwareInfo.Devices, with old id Guid.Empty and flag false.
                DeviceHwid deviceHwid = new DeviceHwid(data.DeviceHwid);
                DriverSettings driverSettings = new DriverSettings(data.SettingsXml);
                string newName = NamingScheme.FindDeviceName(DeviceNameTemplate.DeviceNameIndex, locals.NewHardwareInfo, locals.GetNewDeviceSetupInfo(deviceHwid));
                string newAuditDeviceName = GetNewAuditDeviceName(deviceHwid, driverSettings, locals);
                list.Add(new RHInheritedDevice(data.DeviceHwid, newName, newAuditDeviceName, data.SettingsXml, data.PresetsXml, Guid.Empty, false));
            }

            // For use by the second part
            locals.RemovedDevices = deletedDevices;
            // ExecuteReplaceHardware sends these fields. RemovedEvents is always an empty set
            // here.
            locals.InheritedDevices = list;
            locals.RemovedEvents = new HashSet<Guid>();

            // The event flag is computed on every call, independently of the device comparison.
            result.HardwareEventsChanged = !IsHardwareEventEqual(oldIPHardware.Definition.Events, newHardwareDefinition.Events);
            result.TaskDetails = taskDetails.ToArray();
            return result;
        }

        // Correspond to the recorder control UpdateHardwarePanel.buttonUpdate_ClickCompleteBtn code
        // Add ResolvedId to taskDetail's for the devices added to the this recorder
        private static UpdateHardwareTaskResult BuildHardwareUpdateTaskResult2(UpdateHardwareLocals locals, UpdateHardwareTaskResult result)
        {
            // Fills DeviceId only for ADDED entries; the other entries already carry their old
            // ids.
            foreach (UpdateHardwareTaskDetailResult taskDetail in result.TaskDetails)
            {
                if (taskDetail.Change == "ADDED")
                {
                    for (int i = 0; i < locals.Response.AddedDevices.Length; i++)
                    {
                        // Matches by suffix, using the same index i into AddedDevices and
                        // AddedDeviceIds, so the two arrays must line up. If several added names
                        // end with the same device name, the last match wins. Example: 'Camera 2'
                        // matches 'Front Camera 2' but not 'Camera 21'.
                        if (locals.Response.AddedDevices[i].EndsWith(taskDetail.DeviceName, StringComparison.Ordinal))
                        {
                            taskDetail.DeviceId = new Guid(locals.Response.AddedDeviceIds[i]);
                        }
                    }
                }
            }
            return result;
        }

        private static long StoreHardwareInformation(Guid hardwareId, HardwareSetupInformation hardwareSetupInformation)
        {
            // The returned SessionDataId is the value the second call passes to
            // UpdateHardwareSessionData.Query.
            UpdateHardwareSessionData updateHardwareSessionData = new UpdateHardwareSessionData();
            updateHardwareSessionData.HardwareSetupInformation = hardwareSetupInformation;
            updateHardwareSessionData.HardwareId = hardwareId;
            return updateHardwareSessionData.SessionDataId;
        }

        private static void LoadHardwareInformation(IPHardware ipHardware, UpdateHardwareLocals newLocals)
        {
            HardwareSetupInformation newHardwareSetupInformation = newLocals.NewHardwareSetupInformation;

            // NewHardwareInfo combines the new driver id, driver number, product, definition and
            // settings with the existing hardware's address and credentials.
            newLocals.NewHardwareInfo = new HardwareSetupSettings(newHardwareSetupInformation.DriverId, newHardwareSetupInformation.DriverNumber, newHardwareSetupInformation.ProductId, ipHardware.Uri, ipHardware.LoginID, ipHardware.Password, newHardwareSetupInformation.DefinitionXml, newHardwareSetupInformation.SettingsXml, null, null);
            // NewHardwareName keeps the old name. It is captured before the rename at the end of
            // this method and is used in audit device names.
            newLocals.NewHardwareName = ipHardware.Name;
            // Note: Logic below is taken from recorder server control code in UpdateHardwarePanel.cs file, ExecuteReplaceHardwareUpdate method
            newLocals.NewAuditHardwareName = string.Format(CultureInfo.InvariantCulture, "New hardware {0} with address {1}", ipHardware.Name, ipHardware.Uri.DnsSafeHost);
            List<string> settingsList = new List<string>();
            settingsList.Add(newHardwareSetupInformation.SettingsXml);
            settingsList.AddRange(newHardwareSetupInformation.Devices.Select(d => d.SettingsXml));
            // The definition is built from the definition XML plus the hardware settings followed
            // by every device's settings. BuildHardwareUpdateTaskResult builds the same settings
            // list.
            newLocals.NewHardwareInfo.Definition = MainDefinition.LoadXml(newHardwareSetupInformation.DefinitionXml, settingsList);

            var newDevices = from device in newHardwareSetupInformation.Devices
                             select new DeviceSetupSettings(newLocals.NewHardwareInfo, new DeviceHwid(device.DeviceHwid), device.DeviceType, device.SettingsXml, device.PresetsXml, device.Streams);

            // Devices are added in DeviceHwidComparer order, so NewHardwareInfo.Devices does not
            // depend on the order in which the recorder returned them.
            var sortedNewDevices = newDevices.OrderBy(device => device.DeviceHwid, new DeviceHwidComparer());

            // The device list and definition are filled before NamingScheme.FindHardwareName is
            // given NewHardwareInfo below.
            foreach (DeviceSetupSettings sortedNewDevice in sortedNewDevices)
            {
                newLocals.NewHardwareInfo.Devices.Add(sortedNewDevice);
            }

            // Rename hardware
            newLocals.NewHardwareInfo.Name = NamingScheme.FindHardwareName(HardwareNameTemplate.DirectionalityModelName, newLocals.NewHardwareInfo);
        }

        // Compares two collection of device settings.
        public static bool IsDeviceSettingsEqual(DriverSettings oldDriverSettings, DriverSettings newDriverSettings)
        {
            // Returns false on any difference in masked section names, setting names or ordinal
            // setting values, and also when an ArgumentException is thrown.
            Dictionary<string, string> oldSectionNamesDictionary;
            Dictionary<string, string> newSectionNamesDictionary;

            try
            {
                // Handling cases where section names are not unique. 
                // As of nov 2019 this can occur where devices share streams,
                // where streams are stored in the .DevicesSetting sections.
                oldSectionNamesDictionary = new Dictionary<string, string>(oldDriverSettings.GetSectionNames().ToDictionary(MaskDeviceIndex, x => x));
                // Keys are masked names and values are the real names, so sections are paired by
                // masked key but read by their own real names. If two section names mask to the
                // same key, ToDictionary throws ArgumentException and the result is false.
                newSectionNamesDictionary = new Dictionary<string, string>(newDriverSettings.GetSectionNames().ToDictionary(MaskDeviceIndex, x => x));

                // Make sure amount of keys are identical
                if (oldSectionNamesDictionary.Count != newSectionNamesDictionary.Count)
                {
                    return false;
                }

                // Make sure sections are identical, linq works well for collections enumeration, but it is not efficient to use .Except
                HashSet<string> keysDiff = new HashSet<string>(oldSectionNamesDictionary.Keys);
                // The counts are already equal, so an empty symmetric difference means both sides
                // hold the same masked keys.
                keysDiff.SymmetricExceptWith(newSectionNamesDictionary.Keys);
                if (keysDiff.Count > 0)
                {
                    return false;
                }

                // Make sure settings are identical in each section
                foreach (string sectionName in oldSectionNamesDictionary.Keys)
                {
                    // Copy section settings from old and new driver settings
                    Dictionary<string, string> oldSectionDictionary = (from x in new List<string>(oldDriverSettings.GetSectionSettingNames(oldSectionNamesDictionary[sectionName]))
                                                                       select x).ToDictionary(x => x, x => oldDriverSettings.Get(oldSectionNamesDictionary[sectionName], x));

                    // Both sides are read into name-to-value pairs, each through its own real
                    // section name for the same masked key.
                    Dictionary<string, string> newSectionDictionary = (from x in new List<string>(newDriverSettings.GetSectionSettingNames(newSectionNamesDictionary[sectionName]))
                                                                       select x).ToDictionary(x => x, x => newDriverSettings.Get(newSectionNamesDictionary[sectionName], x));

                    // Compare setting counts in sections
                    if (oldSectionDictionary.Count != newSectionDictionary.Count)
                    {
                        return false;
                    }

                    // Compare setting names
                    HashSet<string> settingdKeysDiff = new HashSet<string>(oldSectionDictionary.Keys);
                    settingdKeysDiff.SymmetricExceptWith(newSectionDictionary.Keys);
                    if (settingdKeysDiff.Count > 0)
                    {
                        return false;
                    }

                    // Compare setting values
                    foreach (KeyValuePair<string, string> oldData in oldSectionDictionary)
                    {
                        // This lookup cannot throw KeyNotFoundException, because the setting name
                        // sets were just shown to be equal.
                        string newValue = newSectionDictionary[oldData.Key];
                        if (!newValue.Equals(oldData.Value, StringComparison.Ordinal))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (ArgumentException)
            {
                // ArgumentException covers duplicate masked section names, duplicate setting names
                // and an out-of-range index in MaskDeviceIndex, so all of these count as different
                // settings.
                return false;
            }
        }

        // Replace the character following the first '.' in the section name with "x"
        // This allows the known DRARIVEL seperator to exist between the [hardware id] and [device/stream id] in the section name without impacting the comparison
        // Example, "HW\\123.40" becomes "HW\\123.x0"
        // (Replacing digit with letter assumes hardware number and device/stream number does not collide keys)
        private static string MaskDeviceIndex(string x)
        {
            // If the name has no '.', IndexOf returns -1 and the first character becomes 'x'. If
            // '.' is the last character, the index is past the end and StringBuilder throws
            // ArgumentOutOfRangeException, which IsDeviceSettingsEqual catches.
            StringBuilder sb = new StringBuilder(x);
            int slashPos = x.IndexOf('.');
            sb[slashPos + 1] = 'x';
            return sb.ToString();
        }

        // Compares two HardwareEventDefinitionCollection
        private static bool IsHardwareEventEqual(EventDefinitionCollection oldEvents, EventDefinitionCollection newEvents)
        {
            // Make sure amount of keys are identical
            if (oldEvents.Count != newEvents.Count)
            {
                return false;
            }

            // Make sure event definitions are identical
            HashSet<Guid> keysDiff = new HashSet<Guid>(oldEvents.ToList().ConvertAll(x => x.ReferenceId));
            // Events are identified by ReferenceId. With equal counts, an empty symmetric
            // difference means both sides hold the same ids.
            keysDiff.SymmetricExceptWith(newEvents.ToList().ConvertAll(x => x.ReferenceId));
            if (keysDiff.Count > 0)
            {
                return false;
            }

            // Compare event definitions
            foreach (EventDefinition oldEventDefinition in oldEvents)
            {
                // Events are paired by ReferenceId and compared field by field; the first
                // difference returns false.
                EventDefinition newEventDefinition = newEvents[oldEventDefinition.ReferenceId];
                if (!IsEventDefinitionEqual(oldEventDefinition, newEventDefinition))
                {
                    return false;
                }
            }
            return true;
        }

        // Compares two EventDefinition
        private static bool IsEventDefinitionEqual(EventDefinition oldEventDefinition, EventDefinition newEventDefinition)
        {
            // Compare name
            if (!oldEventDefinition.Base.name.Equals(newEventDefinition.Base.name, StringComparison.Ordinal))
            {
                return false;
            }

            // Compare displayname
            string oldEventDisplayName = string.Empty;
            // A missing display name counts as empty, so a null and an empty display name compare
            // equal.
            if (oldEventDefinition.Base.displayname != null)
            {
                oldEventDisplayName = oldEventDefinition.Base.displayname.Value;
            }

            string newEventDisplayName = string.Empty;
            if (newEventDefinition.Base.displayname != null)
            {
                newEventDisplayName = newEventDefinition.Base.displayname.Value;
            }

            if (!oldEventDisplayName.Equals(newEventDisplayName, StringComparison.Ordinal))
            {
                return false;
            }

            // Compare hwid and capabilities
            // This comparison follows the same logic for CapabilityDefinitionCollection and CompleteCapabilitiesCollection Equals method
            string oldEventHwId = string.Empty;
            Dictionary<string, CapabilityDefinition> oldCapabilityDictionary = new Dictionary<string, CapabilityDefinition>();
            // An event without capabilities gets an empty hwid and an empty dictionary, so two
            // events that both lack capabilities pass the next three checks.
            if (oldEventDefinition.Capabilities != null)
            {
                oldEventHwId = oldEventDefinition.Capabilities.Hwid.ToString();
                oldCapabilityDictionary = oldEventDefinition.Capabilities.ToDictionary(x => x.Name, x => x);
            }

            string newEventHwId = string.Empty;
            Dictionary<string, CapabilityDefinition> newCapabilityDictionary = new Dictionary<string, CapabilityDefinition>();
            if (newEventDefinition.Capabilities != null)
            {
                newEventHwId = newEventDefinition.Capabilities.Hwid.ToString();
                newCapabilityDictionary = newEventDefinition.Capabilities.ToDictionary(x => x.Name, x => x);
            }

            if (!oldEventHwId.Equals(newEventHwId, StringComparison.Ordinal))
            {
                return false;
            }

            // Compare amount of capabilities
            if (oldCapabilityDictionary.Count != newCapabilityDictionary.Count)
            {
                return false;
            }

            // Compare capability names
            HashSet<string> keysDiff = new HashSet<string>(oldCapabilityDictionary.Keys);
            keysDiff.SymmetricExceptWith(newCapabilityDictionary.Keys);
            if (keysDiff.Count > 0)
            {
                return false;
            }

            // Compare capabilities
            foreach (CapabilityDefinition oldCapabilityDefinition in oldCapabilityDictionary.Values)
            {
                // Capabilities are paired by name. The hwid text and ResetFeedRequired must match
                // before the type definitions are compared.
                CapabilityDefinition newCapabilityDefinition = newCapabilityDictionary[oldCapabilityDefinition.Name];

                // Compare capability hwid, resetfeedrequired and result fields
                if (!oldCapabilityDefinition.Hwid.Text.Equals(newCapabilityDefinition.Hwid.Text, StringComparison.Ordinal) ||
                    oldCapabilityDefinition.ResetFeedRequired != newCapabilityDefinition.ResetFeedRequired)
                {
                    return false;
                }

                // Compare capabilities type definitions
                if (!IsTypeDefinitionEqual(oldCapabilityDefinition.TypeDefinition, newCapabilityDefinition.TypeDefinition))
                {
                    return false;
                }
            }

            return true;
        }

        // Compares two TypeDefinition
        private static bool IsTypeDefinitionEqual(TypeDefinition oldTypeDefinition, TypeDefinition newTypeDefinition)
        {
            // Access, visibility, name, reference id and resolved display name must all match
            // before the active data type and active type name are checked.
            if (oldTypeDefinition.Access != newTypeDefinition.Access ||
                oldTypeDefinition.Visible != newTypeDefinition.Visible ||
                !oldTypeDefinition.Name.Equals(newTypeDefinition.Name, StringComparison.Ordinal) ||
                oldTypeDefinition.ReferenceId != newTypeDefinition.ReferenceId ||
                !oldTypeDefinition.DisplayNameResolved.Equals(newTypeDefinition.DisplayNameResolved, StringComparison.Ordinal))
            {
                return false;
            }

            // ActiveDataType throws when no active type definition exists, and that case becomes
            // null. Two missing values compare equal, while one missing and one present differ.
            datatype? oldActiveDataType = null;
            try
            {
                oldActiveDataType = oldTypeDefinition.ActiveDataType;
            }
            catch (ActiveTypeDefinitionMissingException)
            {
            }

            datatype? newActiveDataType = null;
            try
            {
                newActiveDataType = newTypeDefinition.ActiveDataType;
            }
            catch (ActiveTypeDefinitionMissingException)
            {
            }

            if (oldActiveDataType.HasValue != newActiveDataType.HasValue)
            {
                return false;
            }

            if (oldActiveDataType.HasValue && newActiveDataType.HasValue && oldActiveDataType.Value != newActiveDataType.Value)
            {
                return false;
            }

            // ActiveTypeName gets the same handling: a missing definition becomes null before the
            // two sides are compared.
            typename? oldActiveTypeName = null;
            try
            {
                oldActiveTypeName = oldTypeDefinition.ActiveTypeName;
            }
            catch (ActiveTypeDefinitionMissingException)
            {
            }

            typename? newActiveTypeName = null;
            try
            {
                newActiveTypeName = newTypeDefinition.ActiveTypeName;
            }
            catch (ActiveTypeDefinitionMissingException)
            {
            }

            if (oldActiveTypeName.HasValue != newActiveTypeName.HasValue)
            {
                return false;
            }

            if (oldActiveTypeName.HasValue && newActiveTypeName.HasValue && oldActiveTypeName.Value != newActiveTypeName.Value)
            {
                return false;
            }

            return true;
        }

        // Very simple rename scheme
        private static string GetNewAuditDeviceName(VideoOS.Common.Integration.Definition.DeviceHwid deviceHwid, DriverSettings driverSettings, UpdateHardwareLocals locals)
        {
            // Example: a device named Door on hardware Lobby yields 'Door on new hardware Lobby
            // with address ' followed by the new address's DnsSafeHost.
            var oldDeviceName = driverSettings.GetValueByTypeId(deviceHwid.ToString(), TypeReferenceIds.DeviceName.ToString());
            return string.Format(CultureInfo.CurrentCulture, "{0} on new hardware {1} with address {2}",
                                oldDeviceName,
                                locals.NewHardwareName,
                                locals.NewHardwareInfo.Address.DnsSafeHost);
        }


        /// <summary>
        /// Holds one run's state: setup information and NewHardwareInfo from
        /// LoadHardwareInformation, the device and event collections from
        /// BuildHardwareUpdateTaskResult, and Response from ExecuteReplaceHardware, filled in that
        /// order.
        /// </summary>
        private class UpdateHardwareLocals
        {
            public HardwareSetupSettings NewHardwareInfo { get; set; }
            public string NewHardwareName { get; set; }
            public string NewAuditHardwareName { get; set; }
            public HardwareSetupInformation NewHardwareSetupInformation { get; set; }
            public List<RHInheritedDevice> InheritedDevices { get; set; }
            public HashSet<Guid> RemovedDevices { get; set; }
            public HashSet<Guid> RemovedEvents { get; set; }
            /// <summary>
            /// Null until ExecuteReplaceHardware succeeds; BuildHardwareUpdateTaskResult2 reads it.
            /// </summary>
            public ReplaceHardwareResponse Response { get; set; }
            public DeviceSetupSettings GetNewDeviceSetupInfo(DeviceHwid hwid)
            {
                // Returns the first device whose DeviceHwid equals hwid by ==, or null if none
                // does. NewHardwareInfo must be set first.
                foreach (DeviceSetupSettings device in NewHardwareInfo.Devices.Where(device => device.DeviceHwid == hwid))
                {
                    return device;
                }
                return null;
            }
        }
    }
}
