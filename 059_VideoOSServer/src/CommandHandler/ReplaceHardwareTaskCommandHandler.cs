/*
 * Runs a replace-hardware task for one IP hardware item on a recording server. It first checks the
 * recorder and finds the existing hardware. It then asks the recorder for setup information about
 * the device at the new address, maps the old devices onto the new ones, and sends the replace
 * command. Finally it turns the reply into a task result listing added, deleted and mapped
 * devices. Both recorder exchanges wait on an asynchronous response collector, where heartbeats
 * raise a progress value pushed to the response sink. Progress goes 5, then 10–48, 49, 50–98 and
 * 99, and the final task response is added to the sink last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using static VideoOS.Common.Integration.Data;
using VideoOS.Common.Integration.Extensions;
using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.Properties;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Vms.Utilities;

using BasicCallContextInfo = VideoOS.Common.Integration.BasicCallContextInfo;
using EventHardwareId = VideoOS.Common.Integration.Definition.EventHwid;
using ReplaceHardwareTaskEvent = VideoOS.Management.Common.Tasks.ReplaceHardwareTaskEvent;
using ReplaceHardwareTaskEventCollection = VideoOS.Management.Common.Tasks.ReplaceHardwareTaskEventCollection;
using ReplaceHardwareTaskResult = VideoOS.Management.Common.Tasks.ReplaceHardwareTaskResult;
using ReplaceHardwareTaskDevice = VideoOS.Management.Common.Tasks.ReplaceHardwareTaskDevice;
using ReplaceHardwareTaskPtzPreset = VideoOS.Management.Common.Tasks.ReplaceHardwareTaskPtzPreset;
using ReplaceHardwareTaskStream = VideoOS.Management.Common.Tasks.ReplaceHardwareTaskStream;
using ReplaceHardwareTaskPatrollingProfile = VideoOS.Management.Common.Tasks.ReplaceHardwareTaskPatrollingProfile;
using ReplaceHardwareTaskPatrollingProfileCollection = VideoOS.Management.Common.Tasks.ReplaceHardwareTaskPatrollingProfileCollection;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Handler for the <see cref="ReplaceHardwareTaskCommand"/> command.
    /// </summary>
    internal class ReplaceHardwareTaskCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Only dependency the handler holds; logger, recorder manager, configuration lookup and
        /// command processor are all read through it on each access.
        /// </summary>
        private readonly IServerEnvironment _serverEnvironment;
        private ILogger Logger => _serverEnvironment.Server.Logger;

        /// <summary>
        /// Turns percentage values into TaskProgressResponse objects on the sink; every response
        /// from one instance carries the same start time.
        /// </summary>
        private class Progress : IProgress<int>
        {
            /// <summary>
            /// The constants split 0–100 between stages: 5 when the task starts, 10 up to 49 while
            /// querying setup information, 50 up to 99 while replacing. Heartbeat steps stop one
            /// below each stage's Max, so the Max value is reported only once that stage has ended.
            /// </summary>
            public const int TaskStart = 5;
            public const int HardwareSetupInformationCommandStart = 10;
            public const int HardwareSetupInformationCommandMax = 49;
            public const int ReplaceHardwareCommandStart = 50;
            public const int ReplaceHardwareCommandMax = 99;

            private readonly DateTime _startTime;
            private readonly IResponseSink _responseSink;

            public Progress(IResponseSink responseSink)
            {
                // Captured once at construction so all progress responses of one task share a
                // common start time.
                _startTime = DateTime.UtcNow;
                _responseSink = responseSink ?? throw new ArgumentNullException("responseSink");
            }

            /// <summary>
            /// No filtering or deduplication: each call adds one response, so repeated values such
            /// as a capped 48 are sent again.
            /// </summary>
            public void Report(int value)
            {
                _responseSink.AddResponse(
                    new TaskProgressResponse(_startTime, value));
            }
        }


        private VideoOS.Server.RecorderCommunication.IRecorderCommManager RecorderCommManager => _serverEnvironment.RecorderCommManager;
        private IServerConfigurationLookup ServerConfigurationLookup => _serverEnvironment.ServerConfigurationLookup;
        private VideoOS.Common.Integration.Command.ILocalCommandProcessor LocalCommandProcessor => _serverEnvironment.LocalCommandProcessor;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReplaceHardwareTaskCommandHandler"/> class
        /// with the specified <paramref name="serverEnvironment"/>.
        /// </summary>
        /// <param name="serverEnvironment">The <see cref="IServerEnvironment"/> instance.</param>
        public ReplaceHardwareTaskCommandHandler(IServerEnvironment serverEnvironment)
        {
            _serverEnvironment = serverEnvironment ?? throw new ArgumentNullException(nameof(serverEnvironment));
        }

        #region ICommandHandler

        /// <inheritdoc />
        public ICommandHandler Clone()
        {
            // Returns the same instance, since the handler keeps no per-call state; each Execute
            // builds its own Progress and call contexts.
            return this;
        }

        /// <inheritdoc />
        public void Execute(
            CommandBase command,
            object state,
            IResponseSink responseSink)
        {
            // Arguments are checked in order command, state, sink, so a wrong command type is
            // reported before a missing sink.
            if (command is not ReplaceHardwareTaskCommand taskCommand)
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }

            if (state is not ICallContextInfo callContextInfo)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");
            }

            // The acting-user fields of the command form the context used for the replace command,
            // while the caller's state is the context used for the setup-information query.
            ICallContextInfo userCallContextInfo = new BasicCallContextInfo(
                taskCommand.ActingUserSid,
                taskCommand.ActingUserDomainAccountName,
                taskCommand.ActingUserLocationIPAddress);
            Progress progress = new Progress(responseSink);

            TaskResponseBase response =
                ProcessCommand(taskCommand, progress, callContextInfo, userCallContextInfo);

            // Added after ProcessCommand returns, so it follows every progress response on the
            // sink.
            responseSink.AddResponse(response);
        }

        #endregion ICommandHandler

        /// <summary>
        /// Runs the stages in order and returns at the first failure: recorder checks, hardware
        /// lookup, setup query, device mapping, then the replacement. Failures before the
        /// replacement stage skip the 99% report.
        /// </summary>
        private TaskResponseBase ProcessCommand(
            ReplaceHardwareTaskCommand cmd,
            IProgress<int> progress,
            ICallContextInfo serverCallContextInfo,
            ICallContextInfo userCallContextInfo)
        {
            // Report progress 5%
            progress.Report(Progress.TaskStart);

            // Checked before any hardware is contacted; failure returns 60513 with the hardware
            // name as its only argument.
            if (!RecorderCommManager.IsRecorderNotDisconnected(cmd.RecordingServerId))
            {
                Logger.LogError("Replace hardware task - Recorder not available. Recorder Id: {ServerId}", cmd.RecordingServerId);
                return CreateTaskFailedResponse(
                    60513,
                    VmoResources.VMO60513,
                    cmd.HardwareName);
            }

            // Second recorder check, returning 60514 with the hardware name.
            if (RecorderCommManager.IsRecorderIncompatible(cmd.RecordingServerId))
            {
                Logger.LogError("Replace hardware task - Recorder is running unsupported version. Recorder Id: {ServerId}", cmd.RecordingServerId);
                return CreateTaskFailedResponse(
                    60514,
                    VmoResources.VMO60514,
                    cmd.HardwareName);
            }

            // The existing hardware is needed for its MAC address, devices and settings; if it is
            // not found, the task fails with 60517.
            IPHardware oldHardware = ServerConfigurationLookup.FindIPHardware(cmd.HardwareId);
            if (oldHardware == null)
            {
                Logger.LogError("Replace hardware task - Hardware not found: {HardwareId}", cmd.HardwareId);
                return CreateTaskFailedResponse(
                    60517,
                    VmoResources.VMO60517,
                    cmd.HardwareName);
            }

            // Step 1: Query new hardware driver
            (bool Success, TaskResponseBase CreateTaskFailedResponse) queryDriverResult =
                GetNewHardwareSetupInformation(
                    cmd,
                    oldHardware.SettingUtilities.MacAddress,
                    progress,
                    serverCallContextInfo,
                    out Uri address,
                    out HardwareSetupInformation hardwareSetupInformation);

            // On success the tuple's second item is an empty TaskSuccessResponse that is thrown
            // away; only failures use it.
            if (queryDriverResult.Success == false)
            {
                return queryDriverResult.CreateTaskFailedResponse;
            }

            // Step 2: Check assignments - delete/disable devices as appropriate
            ReplaceHardwareLocals locals =
                new ReplaceHardwareLocals(
                    cmd,
                    address,
                    hardwareSetupInformation,
                    oldHardware);

            // Existing devices come from the configuration, and new devices come from the setup
            // information returned by the recorder, built with Guid.Empty as their second
            // argument.
            var existingDevices = oldHardware.Devices.Select((d) => new ReplaceHardwareDevice(d)).ToList();

            var newDevices = hardwareSetupInformation.Devices.Select((d) => new ReplaceHardwareDevice(d, Guid.Empty)).ToList();

            // ExecuteReplaceHardware is reached only after ReplaceHardware returns, and it builds
            // the command from the InheritedDevices and RemovedDevices of the same locals object
            // passed here.
            DeviceMapper mapper = new DeviceMapper(locals, existingDevices, newDevices);

            var replacedHardwareDeviceResult = mapper.ReplaceHardware(cmd.AllowDeletingDisabledDevices);

            // Only the two too-many-devices results stop the task, as 60518 when deletion would be
            // needed and 60519 when disabling would be needed.
            switch (replacedHardwareDeviceResult)
            {
                case ReplaceHardwareResult.Error_TooManyDevices_Delete:
                    Logger.LogError("Existing hardware has more devices than the new hardware. Cannot succeed without deleting devices.");
                    return CreateTaskFailedResponse(
                        60518,
                        VmoResources.VMO60518,
                        cmd.HardwareName);

                case ReplaceHardwareResult.Error_TooManyDevices_Disable:
                    Logger.LogError("Existing hardware has more devices than the new hardware. Cannot succeed without disabling some devices.");
                    return CreateTaskFailedResponse(
                        60519,
                        VmoResources.VMO60519,
                        cmd.HardwareName);

                // Every other result value, not only an explicit success, goes on to the
                // replacement.
                default:
                    return ExecuteReplaceHardware(
                        oldHardware,
                        locals,
                        progress,
                        userCallContextInfo);
            }
        }

        /// <summary>
        /// Sends a HardwareSetupInformationCommand to the new address and converts the reply into
        /// either setup information or a failure response. The out address is assigned before the
        /// try block, and the finally block reports 49% whether the query succeeds, fails or
        /// throws.
        /// </summary>
        private (bool Success, TaskResponseBase CreateTaskFailedResponse) GetNewHardwareSetupInformation(
            ReplaceHardwareTaskCommand replaceHardwareTaskCommand,
            string macAddress,
            IProgress<int> progress,
            ICallContextInfo callContextInfo,
            out Uri address,
            out HardwareSetupInformation hardwareSetupInformation)
        {
            UriBuilder newAddress = new UriBuilder(
                Uri.UriSchemeHttp,
                replaceHardwareTaskCommand.HardwareAddress,
                replaceHardwareTaskCommand.Port);

            address = newAddress.Uri;
            try
            {
                ResponseBase response = SendHardwareSetupInformationCommand(address);
                return HandleHardwareSetupResponse(response, out hardwareSetupInformation);
            }
            finally
            {
                // Report progress 49%
                progress.Report(Progress.HardwareSetupInformationCommandMax);
            }

            // Local function that captures the task command and the MAC address of the old
            // hardware.
            ResponseBase SendHardwareSetupInformationCommand(Uri uri)
            {
                // The HTTPS port is sent only when UseHttps is set; otherwise the command gets
                // null.
                var command = new HardwareSetupInformationCommand(
                    replaceHardwareTaskCommand.RecordingServerId,
                    uri,
                    replaceHardwareTaskCommand.UserName,
                    replaceHardwareTaskCommand.Password,
                    replaceHardwareTaskCommand.CustomDriverData,
                    replaceHardwareTaskCommand.DriverNumber,
                    macAddress,
                    false,   // UseOnvif
                    replaceHardwareTaskCommand.UseHttps ? replaceHardwareTaskCommand.HttpsPort : (int?)null);

                var responseCollector = LocalCommandProcessor.ProcessCommandAsync<HardwareSetupInformationCommand>(command, callContextInfo);

                // Reports 10% before the first wait, so the setup stage opens at 10 even if no
                // heartbeat arrives.
                int currentProgress = Progress.HardwareSetupInformationCommandStart;
                progress.Report(currentProgress);
                ResponseBase response;
                // Each wait lasts up to two minutes. A heartbeat restarts the wait, so the query
                // can run as long as heartbeats keep coming; any other response, including null,
                // ends the loop.
                while (true)
                {
                    try
                    {
                        response = responseCollector.GetNextResponse(TimeSpan.FromMinutes(2));
                    }
                    catch (TimeoutException)
                    {
                        // A timeout becomes null, which HandleHardwareSetupResponse reports as
                        // 60512.
                        response = null;
                    }

                    if (response is not HeartBeatResponse)
                    {
                        break;
                    }

                    // Math.Min makes sure we won't report 49% before we are done.
                    currentProgress = Math.Min(Progress.HardwareSetupInformationCommandMax - 1, currentProgress + 5);
                    // From 10 the values go 15, 20 … 45 and then stay at 48, because 50 is capped
                    // to Max − 1.
                    progress.Report(currentProgress);
                }

                return response;
            }
        }

        /// <summary>
        /// Wraps the replacement so any exception becomes failure 60510, which carries the new
        /// host, the old hardware name and the exception message. The finally block always reports
        /// 99%.
        /// </summary>
        private TaskResponseBase ExecuteReplaceHardware(
            IPHardware oldHardware,
            ReplaceHardwareLocals locals,
            IProgress<int> progress,
            ICallContextInfo callContextInfo)
        {
            try
            {
                return ProcessReplaceHardwareAndReturnResult(oldHardware, locals, callContextInfo, progress);
            }
            catch (Exception ex)
            {
                // The message is formatted with the invariant culture, and the same three values
                // are also stored as positional error arguments.
                return CreateTaskFailedResponse(
                    60510,
                    string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60510, locals.NewHardwareInfo.Address.DnsSafeHost, oldHardware.Name, ex.Message),
                    locals.NewHardwareInfo.Address.DnsSafeHost,
                    oldHardware.Name,
                    ex.Message);
            }
            finally
            {
                // Report progress 99%
                progress.Report(Progress.ReplaceHardwareCommandMax);
            }
        }

        /// <summary>
        /// Builds the replace command with the old hardware's recorder, ID and name, the new
        /// address, credentials, driver, definition and settings, and the inherited and removed
        /// device lists from locals. It then waits for the result with the same heartbeat loop as
        /// the setup query.
        /// </summary>
        private TaskResponseBase ProcessReplaceHardwareAndReturnResult(
            IPHardware oldHardware,
            ReplaceHardwareLocals locals,
            ICallContextInfo callContextInfo,
            IProgress<int> progress)
        {
            // The last argument is always an empty Guid array.
            var command = new ReplaceHardwareCommand(oldHardware.IDRecorder, oldHardware.Recorder.Name, locals.NewHardwareInfo.Address, locals.NewHardwareInfo.UserName, locals.NewHardwareInfo.Password, locals.NewHardwareInfo.DriverNumber,
                                                             locals.NewHardwareSetupInformation.ProductId, locals.NewAuditHardwareName, locals.NewHardwareSetupInformation.DefinitionXml, locals.NewHardwareSetupInformation.SettingsXml,
                                                             locals.NewHardwareSetupInformation.DriverId, oldHardware.ID, locals.InheritedDevices.ToArray(), locals.RemovedDevices.ToArray(), Array.Empty<Guid>());

            var responseCollector = LocalCommandProcessor.ProcessCommandAsync<ReplaceHardwareCommand>(command, callContextInfo);

            // Same pattern as the setup query: 50 first, then 55 … 95, then capped at 98 while
            // heartbeats continue.
            int currentProgress = Progress.ReplaceHardwareCommandStart;
            progress.Report(currentProgress);
            ResponseBase response;
            while (true)
            {
                try
                {
                    response = responseCollector.GetNextResponse(TimeSpan.FromMinutes(2));
                }
                catch (TimeoutException)
                {
                    response = null;
                }

                if (response is not HeartBeatResponse)
                {
                    break;
                }

                // Report progress between Progress.ReplaceHardwareCommandStart and Progress.ReplaceHardwareCommandMax - the Math.Min makes sure we won't report 99% before we are done.
                currentProgress = Math.Min(Progress.ReplaceHardwareCommandMax - 1, currentProgress + 5);
                progress.Report(currentProgress);
            }

            return HandleReponseForReplaceHardware(oldHardware, locals, response);
        }

        /// <summary>
        /// Maps the final replace response to a task response by type. A ReplaceHardwareResponse
        /// yields a success carrying a device diff; exception, evidence-lock and fail responses
        /// yield 60510 or 60511; anything else yields 60521.
        /// </summary>
        private TaskResponseBase HandleReponseForReplaceHardware(
            IPHardware oldHardware,
            ReplaceHardwareLocals locals,
            ResponseBase response)
        {
            // A null response means the last two-minute wait timed out, and it gets the same 60512
            // code as a timeout during the setup query.
            if (response is null)
            {
                return CreateTaskFailedResponse(60512, VmoResources.VMO60512);
            }

            if (response is ReplaceHardwareResponse replaceHardwareResponse)
            {
                // The replaced hardware is read back from the configuration under the old
                // hardware's ID.
                IPHardware newHardware = ServerConfigurationLookup.FindIPHardware(oldHardware.ID);

                // The hardware entry uses the old ID, the literal type "Hardware" and the old
                // name.
                ReplaceHardwareTaskResult taskResult = new ReplaceHardwareTaskResult
                {
                    Hardware = new ReplaceHardwareTaskDevice(oldHardware.ID, "Hardware", oldHardware.Name),
                };
                taskResult.Hardware.SettingsChanged = !UpdateHardwareTaskCommandHandler.IsDeviceSettingsEqual(oldHardware.Settings, newHardware.Settings);

                // Devices are compared by ID only. With old {A,B,C} and new {A,B,D}, D is added, C
                // is deleted and A and B are mapped. Added and mapped entries take the new
                // device's type and name; deleted entries take the old device's.
                taskResult.AddedDevices.AddRange(newHardware.Devices
                    .Where((n) => !oldHardware.Devices.Any((o) => o.ID == n.ID))
                    .Select((d) => new ReplaceHardwareTaskDevice(d.ID, DeviceTypesExtensions.FromBuiltInDeviceType(d.DeviceType).ToString(), d.Name)));

                taskResult.DeletedDevices.AddRange(oldHardware.Devices
                    .Where((o) => !newHardware.Devices.Any((n) => n.ID == o.ID))
                    .Select((d) => new ReplaceHardwareTaskDevice(d.ID, DeviceTypesExtensions.FromBuiltInDeviceType(d.DeviceType).ToString(), d.Name)));

                taskResult.MappedDevices.AddRange(newHardware.Devices
                    .Where((n) => oldHardware.Devices.Any((o) => o.ID == n.ID))
                    .Select((d) => new ReplaceHardwareTaskDevice(d.ID, DeviceTypesExtensions.FromBuiltInDeviceType(d.DeviceType).ToString(), d.Name)));

                StringComparer stringComparer = StringComparer.Ordinal;

                // Propagate information about changes of mapped devices: settings, deleted events, streams, PTZ presets and patrolling profiles.
                foreach (ReplaceHardwareTaskDevice mappedDevice in taskResult.MappedDevices)
                {
                    // Both the old and the new device must exist to compare them; if either is
                    // missing, the device keeps only its base entry.
                    Device newDevice = newHardware.Devices.FirstOrDefault((d) => d.ID == mappedDevice.Id);
                    if (newDevice is null)
                    {
                        continue;
                    }

                    Device oldDevice = oldHardware.Devices.FirstOrDefault((d) => d.ID == mappedDevice.Id);
                    if (oldDevice is null)
                    {
                        continue;
                    }

                    mappedDevice.SettingsChanged = !UpdateHardwareTaskCommandHandler.IsDeviceSettingsEqual(oldDevice.Settings, newDevice.Settings);

                    // Find additional details put into the response from the driver
                    var responseDetails = replaceHardwareResponse.SettingsDevices.FirstOrDefault(d => d.DeviceId == oldDevice.ID);
                    // When the recorder sent no details for this device, the events, streams,
                    // presets and patrolling profiles are left unset for it.
                    if (responseDetails == null)
                    {
                        continue;
                    }

                    // Recorder-reported deleted events are converted to the old definition's
                    // reference IDs and resolved display names.
                    mappedDevice.DeletedEvents = new ReplaceHardwareTaskEventCollection();
                    foreach (var deletedEvent in responseDetails.DeletedEvents)
                    {
                        // Matching is done against the old hardware's main definition events by
                        // hardware ID; events with no match are dropped without a log entry.
                        EventHardwareId hwId = new EventHardwareId(deletedEvent.EventHWId);

                        var oldEventDefinition = oldHardware.Definition.MainDefinition.Events
                            .FirstOrDefault((e) => e.Hwid == hwId);
                        if (oldEventDefinition == null)
                        {
                            continue;
                        }

                        mappedDevice.DeletedEvents.Add(new ReplaceHardwareTaskEvent(oldEventDefinition.ReferenceId, oldEventDefinition.DisplayNameResolved));
                    }

                    // Map deleted streams
                    if (!string.IsNullOrEmpty(oldDevice.Streams) && !string.IsNullOrEmpty(newDevice.Streams))
                    {
                        // Runs only when both devices have non-empty stream XML; otherwise
                        // DeletedStreams is left unset. Streams count as deleted when their
                        // reference ID is missing from the new configuration.
                        var oldDeviceStreams = new StreamsConfiguration();
                        oldDeviceStreams.LoadXml(oldDevice.Streams);

                        var newDeviceStreams = new StreamsConfiguration();
                        newDeviceStreams.LoadXml(newDevice.Streams);

                        var oldStreams = oldDeviceStreams
                            .Where((o) => !newDeviceStreams.Any((n) => n.StreamReferenceId == o.StreamReferenceId));
                        mappedDevice.DeletedStreams = new ReplaceHardwareTaskStreamCollection();
                        mappedDevice.DeletedStreams.AddRange(oldStreams
                            .Select((s) => new ReplaceHardwareTaskStream(s.StreamReferenceId, s.Name)));
                    }

                    // Map deleted PTZ presets
                    if (oldDevice.Presets.Any() || newDevice.Presets.Any())
                    {
                        // Runs when either side has presets. Old presets {1,2} with new presets
                        // {2} give deleted preset 1, and an old side with no presets gives an
                        // empty collection.
                        var oldPtzPresets = oldDevice.Presets.Where((o) => !newDevice.Presets.Any((n) => n.Id == o.Id));
                        mappedDevice.DeletedPtzPresets = new ReplaceHardwareTaskPtzPresetCollection();
                        mappedDevice.DeletedPtzPresets.AddRange(oldPtzPresets
                            .Select((p) => new ReplaceHardwareTaskPtzPreset(p.Id, p.Name)));
                    }

                    // Map deleted patrolling profiles
                    if (RegisteredDeviceType.IsCamera(oldDevice.DeviceType))
                    {
                        // Filled only for cameras, taking the profile names exactly as the
                        // recorder reported them.
                        mappedDevice.DeletedPatrollingProfiles = new ReplaceHardwareTaskPatrollingProfileCollection();
                        foreach (string deletedPatrollingProfile in responseDetails.DeletedPatrollingProfiles)
                        {
                            mappedDevice.DeletedPatrollingProfiles.Add(new ReplaceHardwareTaskPatrollingProfile(deletedPatrollingProfile));
                        }
                    }
                }

                // The whole diff is serialized to XML as the success payload.
                return new TaskSuccessResponse(taskResult.ToXml());
            }
            else if (response is ExceptionResponse exceptionResponse)
            {
                return CreateTaskFailedResponse(
                    60510,
                    string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60510, locals.NewHardwareInfo.Address.DnsSafeHost, oldHardware.Name, exceptionResponse.Exception.Message),
                    locals.NewHardwareInfo.Address.DnsSafeHost,
                    oldHardware.Name,
                    exceptionResponse.Exception.Message);
            }
            else if (response is EvidenceLockFailedRemoveResponse evidenceLockFailedRemoveResponse)
            {
                // Each locked device adds one line, so two devices give "Locked Device: X" and
                // "Locked Device: Y" on separate lines. The result becomes the third argument of
                // the 60510 message.
                string lockedDevices = string.Empty;
                foreach (LockedDevices device in evidenceLockFailedRemoveResponse.FaultDevices)
                {
                    lockedDevices = string.Format(CultureInfo.CurrentCulture, "{0}Locked Device: {1}{2}", lockedDevices, device.DeviceName, Environment.NewLine);
                }

                return CreateTaskFailedResponse(
                    60510,
                    string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60510, locals.NewHardwareInfo.Address.DnsSafeHost, oldHardware.Name, lockedDevices),
                    locals.NewHardwareInfo.Address.DnsSafeHost,
                    oldHardware.Name,
                    lockedDevices);
            }
            else if (response is FailResponse)
            {
                // A plain FailResponse gives 60511 with the host and old hardware name, but no
                // detail text.
                return CreateTaskFailedResponse(
                    60511,
                    string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60511, locals.NewHardwareInfo.Address.DnsSafeHost, oldHardware.Name),
                    locals.NewHardwareInfo.Address.DnsSafeHost,
                    oldHardware.Name);
            }
            else
            {
                // Responses of any type not handled above are logged and reported as 60521.
                Logger.LogWarning("Replace hardware returned an unexpected response. Response: {Response}", response == null ? "<NULL>" : response.ToString());
                return CreateTaskFailedResponse(60521, VmoResources.VMO60521);
            }
        }

        /// <summary>
        /// Wraps an error code, text and positional arguments into a TaskFailedResponse. The
        /// arguments are keyed 0, 1, 2 … by position, so their order must match the resource text's
        /// placeholders; with no arguments, the dictionary stays empty.
        /// </summary>
        private static TaskFailedResponse CreateTaskFailedResponse(
            int errorCode,
            string errorText,
            params string[] arguments)
        {
            TaskError taskError = new TaskError
            {
                ErrorCode = errorCode,
                ErrorText = errorText,
            };
            for (int i = 0; i < arguments.Length; i++)
            {
                taskError.Arguments.Add(i, arguments[i]);
            }

            // The error text is passed both as the response message and inside the TaskError.
            return new TaskFailedResponse(
                true,
                taskError.ErrorText,
                taskError);
        }

        /// <summary>
        /// Converts the setup-query reply into a success flag plus response. The out value is set
        /// to null first, so every failure leaves it null and only the
        /// HardwareSetupInformationResponse branch fills it.
        /// </summary>
        private (bool Success, TaskResponseBase CreateTaskFailedResponse) HandleHardwareSetupResponse(
            ResponseBase response,
            out HardwareSetupInformation hardwareSetupInfo)
        {
            hardwareSetupInfo = null;
            if (response is null)
            {
                // We have a timeout when we did not success to receive hardware setup info.
                return (false, CreateTaskFailedResponse(60512, VmoResources.VMO60512));
            }

            if (response is HardwareSetupInformationResponse hardwareSetupInformationResponse)
            {
                hardwareSetupInfo = hardwareSetupInformationResponse.HardwareSetupInformation;
                return (true, new TaskSuccessResponse());
            }

            if (response is HardwareSetupErrorResponse hardwareSetupErrorResponse)
            {
                // The recorder's internal error message becomes both the formatted 60520 text and
                // its only argument.
                Logger.LogInformation("Replace hardware task - HardwareSetupErrorResponse error code: {ErrorCode}", hardwareSetupErrorResponse.ErrorCode);
                return (false, CreateTaskFailedResponse(
                    60520,
                    string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60520, hardwareSetupErrorResponse.ErrorMessageInternal),
                    hardwareSetupErrorResponse.ErrorMessageInternal));
            }

            // Same codes as the checks before the query (60513 and 60514), but without the
            // hardware name argument.
            if (response is RecorderUnavailableResponse)
            {
                return (false, CreateTaskFailedResponse(60513, VmoResources.VMO60513));
            }

            if (response is RecorderNotSupportedResponse)
            {
                return (false, CreateTaskFailedResponse(60514, VmoResources.VMO60514));
            }

            // A TimeoutResponse and an ExceptionResponse both map to 60515; only the exception
            // case writes a log entry.
            if (response is TimeoutResponse)
            {
                return (false, CreateTaskFailedResponse(60515, VmoResources.VMO60515));
            }

            if (response is ExceptionResponse exceptionResponse)
            {
                // Unwraps a TargetInvocationException for logging only, so the log shows the inner
                // cause; the task error stays the same either way.
                if (exceptionResponse.Exception is TargetInvocationException && exceptionResponse.Exception.InnerException != null)
                {
                    Logger.LogWarning("Failed to setup device during 'Replace hardware'. [Error: {Exception}]", exceptionResponse.Exception.InnerException);
                }
                else
                {
                    Logger.LogWarning("Failed to setup device during 'Replace hardware'. [Error: {Exception}]", exceptionResponse.Exception);
                }

                return (false, CreateTaskFailedResponse(60515, VmoResources.VMO60515));
            }

            // Any other response type falls through to 60516.
            Logger.LogWarning("Failed to setup device during 'Replace hardware'. Unexpected response received. Response: {Response}", response == null ? "<NULL>" : response.ToString());
            return (false, CreateTaskFailedResponse(60516, VmoResources.VMO60516));
        }
    }
}
