/*
 * Runs a device preset task in one of two passes, chosen by the command's SessionDataId. With an
 * id of zero it asks the recording server, through the local command processor, to synchronize the
 * device's presets, and turns a non-empty preset XML reply into a task result carrying a session
 * data id. With any other id it reloads the preset XML stored under that id, merges it into the
 * device's configured presets and patrolling profiles, and persists the configuration changes.
 * Execute validates its arguments, ProcessCommand reports 0% progress and then adds a final
 * success or failure response, and ProcessErrors maps the remaining reply types to task errors.
 */
using Microsoft.Extensions.Logging;

using System;
using System.Collections.Generic;
using System.Configuration;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Server.ConfigurationTasks;
using VideoOS.Server.Tasks;
using System.Globalization;
using System.Linq;
using VideoOS.Utilities.Validation;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Command handler for the GetDevicePresetsTaskCommand events.
    /// </summary>
    internal class GetDevicePresetsTaskCommandHandler : ICommandHandler
    {
        /// <summary>
        /// The only state the handler keeps; the logger, data loader and local command processor
        /// below are read from it on each use.
        /// </summary>
        private readonly IServerEnvironment serverEnvironment;

        private ILogger Logger => serverEnvironment.Server.Logger;

        private IConfigurationDataLoader DataLoader => serverEnvironment.ConfigurationDataLoader;

        private ILocalCommandProcessor LocalCommandProcessor => serverEnvironment.LocalCommandProcessor;

        /// <summary>
        /// Initializes a new instance of the GetDevicePresetsTaskCommandHandler class.
        /// </summary>
        /// <param name="serverEnvironment">The server environment.</param>
        public GetDevicePresetsTaskCommandHandler(IServerEnvironment serverEnvironment)
        {
            // Rejecting a null environment here lets the properties above dereference it without
            // further checks.
            serverEnvironment.NullCheck(nameof(serverEnvironment));
            this.serverEnvironment = serverEnvironment;
        }

        /// <summary>
        /// This is not relevant to local command processes - returns itself.
        /// </summary>
        /// <returns>Returns the current instance.</returns>
        public ICommandHandler Clone()
        {
            // The same instance is handed back because the handler holds nothing but the
            // environment reference.
            return this;
        }

        /// <summary>
        /// Executes the GetDevicePresetsTask command.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <param name="state">An object resembling a ICallContextInfo instance.</param>
        /// <param name="responseSink">The sink used for returning results.</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // The three checks throw instead of reporting through the sink: the sink itself may be
            // missing, and the command and call context are needed by every later step.
            GetDevicePresetsTaskCommand cmd = command as GetDevicePresetsTaskCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }

            ICallContextInfo callCtxInfo = state as ICallContextInfo;
            if (callCtxInfo == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink), "A response sink was not passed to the Execute() method.");
            }

            ProcessCommand(cmd, responseSink, callCtxInfo);
        }

        #region Private methods

        private static class ErrorCodes
        {
            public const int NullResponse = 1;
        }

        private void ProcessCommand(GetDevicePresetsTaskCommand cmd, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            // The start time travels with the progress response; this handler reports only the 0%
            // step before its final response.
            var dtStartTime = DateTime.UtcNow;
            int percentageComplete = 0;

            // Progress: 0%
            responseSink.AddResponse(new TaskProgressResponse(dtStartTime, percentageComplete));

            ResponseBase response;

            // A zero SessionDataId marks the first pass, which fetches presets from the recording
            // server; a non-zero id marks the second pass, which applies presets stored during the
            // first.
            if (cmd.SessionDataId == 0)
            {
                response = CallRecordingServer(cmd, callContextInfo);
            }
            else
            {
                response = UpdateDevicePresets(cmd, callContextInfo);
            }

            // Only a first-pass synchronize reply with non-empty preset XML becomes a result here,
            // and AffectedProfileIds is empty because no profile has been touched yet. A
            // synchronize reply with null or empty XML is not a TaskSuccessResponse, so it falls
            // to ProcessErrors and is reported as an unknown response type.
            SynchronizeDevicePresetsResponse syncResponse = response as SynchronizeDevicePresetsResponse;
            if (syncResponse != null && !string.IsNullOrEmpty(syncResponse.PresetsXml))
            {
                GetDevicePresetsTaskResult devicePresetsResults = new GetDevicePresetsTaskResult
                {
                    DeviceId = cmd.DeviceId.ToString(),
                    PresetXml = syncResponse.PresetsXml,
                    AffectedProfileIds = ""
                };

                // The id from StoreInformation is the value the second pass looks up with
                // GetDevicePresetsSessionData.Query when a later command carries it as
                // SessionDataId.
                devicePresetsResults.SessionDataId = StoreInformation(cmd.DeviceId.ToString(), syncResponse.PresetsXml);
                responseSink.AddResponse(new TaskSuccessResponse(devicePresetsResults.ToXml()));
            }
            else if (response is TaskSuccessResponse)
            {
                // Second-pass results are already built as TaskSuccessResponse by
                // UpdateDevicePresets and are forwarded unchanged.
                responseSink.AddResponse(response);
            }
            else
            {
                // Everything else, including the TaskFailedResponse values from
                // UpdateDevicePresets, goes through ProcessErrors.
                responseSink.AddResponse(ProcessErrors(response));
            }
        }

        /// <summary>
        /// Maps a non-success reply to a failure by testing its type in order: unavailable
        /// recorder, unsupported recorder, timeout, existing task failure, exception, and finally
        /// anything else. Each mapped case builds a TaskError whose code matches the VmoResources
        /// text it uses and wraps it in a TaskFailedResponse with the flag set to true.
        /// </summary>
        private ResponseBase ProcessErrors(ResponseBase response)
        {
            RecorderUnavailableResponse recorderUnavailableResponse = response as RecorderUnavailableResponse;
            if (recorderUnavailableResponse != null)
            {
                TaskError error = new TaskError();
                error.ErrorCode = 60143;
                error.ErrorText = VmoResources.VMO60143;
                return new TaskFailedResponse(true, error.ErrorText, error);
            }

            RecorderNotSupportedResponse recorderNotSupportedResponse = response as RecorderNotSupportedResponse;
            if (recorderNotSupportedResponse != null)
            {
                TaskError deviceCapabilityNotSupported = new TaskError();
                deviceCapabilityNotSupported.ErrorCode = 60311;
                // The VMO60311 text is a format string whose placeholder is filled with the task
                // name GetDevicePresets.
                deviceCapabilityNotSupported.ErrorText = string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60311, "GetDevicePresets");
                return new TaskFailedResponse(true, deviceCapabilityNotSupported.ErrorText, deviceCapabilityNotSupported);
            }

            TimeoutResponse timeoutResponse = response as TimeoutResponse;
            if (timeoutResponse != null)
            {
                TaskError error = new TaskError();
                error.ErrorCode = 60144;
                error.ErrorText = VmoResources.VMO60144;
                return new TaskFailedResponse(true, error.ErrorText, error);
            }

            TaskFailedResponse taskFailedResponse = response as TaskFailedResponse;
            if (taskFailedResponse != null)
            {
                // Task failures already carry their own error, so they pass through without
                // change.
                return response;
            }

            ExceptionResponse exceptionResponse = response as ExceptionResponse;
            if (exceptionResponse != null)
            {
                // Reflection-based invocation wraps the real failure in a
                // TargetInvocationException, so the inner exception is logged when present; the
                // reported task error is the same either way.
                if (exceptionResponse.Exception is System.Reflection.TargetInvocationException &&
                    exceptionResponse.Exception.InnerException != null)
                {
                    Logger.LogWarning("Failed to GetDevicePresets. [Error: {Exception}]", exceptionResponse.Exception.InnerException);
                }
                else
                {
                    Logger.LogWarning("Failed to GetDevicePresets. [Error: {Exception}]", exceptionResponse.Exception);
                }

                TaskError error = new TaskError();
                error.ErrorCode = 67014;
                error.ErrorText = VmoResources.VMO67014;
                return new TaskFailedResponse(true, error.ErrorText, error);
            }

            TaskError unknownError = new TaskError();
            unknownError.ErrorCode = 60000;
            // A null response (from a timeout in CallRecordingServer) also produces this task
            // error, with an empty type name.
            unknownError.ErrorText = string.Format(CultureInfo.InvariantCulture, "GetDevicePresetsCommandHandler: Unknown Response type: {0}", response?.GetType());
            return new TaskFailedResponse(true, unknownError.ErrorText, unknownError);
        }

        /// <summary>
        /// Sends a SynchronizeDevicePresetsCommand for the command's recording server and device
        /// and waits up to five minutes for a reply. Only the first reply is read, and a timeout
        /// yields null.
        /// </summary>
        private ResponseBase CallRecordingServer(GetDevicePresetsTaskCommand cmd, ICallContextInfo callContextInfo)
        {
            SynchronizeDevicePresetsCommand syncPresetsCmd = new SynchronizeDevicePresetsCommand(cmd.RecordingServerId, cmd.DeviceId);
            var commandResponseCollector = LocalCommandProcessor.ProcessCommandAsync(syncPresetsCmd, callContextInfo);
            try
            {
                var response = commandResponseCollector.GetNextResponse(TimeSpan.FromMinutes(5.0));
                return response;
            }
            catch (TimeoutException)
            {
                return null;
            }
        }

        private ResponseBase UpdateDevicePresets(GetDevicePresetsTaskCommand cmd, ICallContextInfo callContextInfo)
        {
            // A missing session entry ends the second pass at once with a failure that
            // ProcessErrors passes through.
            GetDevicePresetsSessionData sessionData = GetDevicePresetsSessionData.Query(cmd.SessionDataId);
            if (sessionData == null)
            {
                return new TaskFailedResponse(true, "Unable to lookup SessionData");
            }

            // The stored XML is the preset list reported during the first pass and is the
            // reference set ProcessChanges compares the device against.
            PtzPresetCollection synchronizedPresets = new PtzPresetCollection();
            synchronizedPresets.LoadXml(sessionData.PresetXml);

            try
            {
                // Configuration is loaded into a ConfigurationManager whose dataset is later asked
                // for its changes, so edits made by ProcessChanges can be collected and sent on.
                using (var cm = new VideoOS.Common.Integration.Configuration.ConfigurationManager(new ConfigurationDataSetLoader(DataLoader)))
                {
                    // get the device
                    VideoOS.Common.Integration.Configuration.Device device = cm.FindDeviceByDeviceId(cmd.DeviceId);

                    // get the profiles
                    VideoOS.Common.Integration.Configuration.PatrollingProfiles profiles = cm.PatrollingProfiles;

                    // check for synchronized changes
                    string affectedProfileIds;
                    // ProcessChanges edits the device's presets and the patrolling profiles in
                    // place within the manager and returns the device's resulting preset XML.
                    string updatedDevicePresets = ProcessChanges(device, profiles, synchronizedPresets, out affectedProfileIds);

                    // When GetChanges returns null no persist command is sent, and the task still
                    // succeeds with the current preset XML.
                    var changes = cm.Dataset.GetChanges();
                    // check for changes in configuration
                    if (changes != null)
                    {
                        // perform the change
                        VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject dto = new VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject(changes);
                        // The changes are sent as an UpdateConfigurationManagerCommand with
                        // PersistChanges set, and the reply is awaited for up to five minutes as
                        // in the first pass.
                        UpdateConfigurationManagerCommand updateCmd = new UpdateConfigurationManagerCommand(dto);
                        updateCmd.PersistChanges = true;
                        var commandResponseCollector = LocalCommandProcessor.ProcessCommandAsync(updateCmd, callContextInfo);
                        ResponseBase response = null;
                        try
                        {
                            response = commandResponseCollector.GetNextResponse(TimeSpan.FromMinutes(5.0));
                        }
                        catch (TimeoutException)
                        {
                            response = null;
                        }

                        // Only a SuccessResponse counts; a timeout, a null reply or any other type
                        // is logged and reported as error 60197.
                        bool success = false;
                        if (response != null && response is SuccessResponse)
                        {
                            success = true;
                        }

                        if (!success)
                        {
                            Logger.LogWarning("Failed to update PTZ Presets from the camera. Response: {Response}", response);
                            TaskError error = new TaskError();
                            error.ErrorCode = 60197;
                            error.ErrorText = VmoResources.VMO60197;
                            return new TaskFailedResponse(true, error.ErrorText, error);
                        }
                    }
                    
                    // synchronize complete
                    GetDevicePresetsTaskResult devicePresetsResults = new GetDevicePresetsTaskResult
                    {
                        DeviceId = cmd.DeviceId.ToString(),
                        PresetXml = updatedDevicePresets,
                        AffectedProfileIds = affectedProfileIds
                    };

                    // The result carries the merged preset XML and the comma-separated ids of the
                    // profiles ProcessChanges edited.
                    return new TaskSuccessResponse(devicePresetsResults.ToXml());
                }
            }
            catch (Exception ex)
            {
                // Any exception while loading, merging or persisting configuration becomes a
                // failed task carrying the exception and its message.
                return new TaskFailedResponse(true, ex.Message, ex);
            }
        }

        /// <summary>
        /// Process the presets and patrolling profiles
        /// </summary>
        /// <param name="device"></param>
        /// <param name="profiles"></param>
        /// <param name="synchronizedPresets"></param>
        /// <param name="affectedProfileIds"></param>
        /// <returns>synchronized ptz presets for the device</returns>
        private static string ProcessChanges(VideoOS.Common.Integration.Configuration.Device device,
                                             VideoOS.Common.Integration.Configuration.PatrollingProfiles profiles,
                                             VideoOS.Common.Integration.PtzPresetCollection synchronizedPresets,
                                             out string affectedProfileIds)
        {
            // keep track of affected profiles
            List<Guid> affectedProfiles = new List<Guid>();
            // Walks the device's presets from the last index down, so removing the current preset
            // does not shift the positions still to be visited.
            int presetsCount = device.Presets.Count;
            for (int i = presetsCount - 1; i >= 0; i--)
            {
                PtzPreset preset = device.Presets.ElementAt(i);
                Guid presetId = preset.Id;
                string presetIdKey = presetId.ToString();
                // A configured preset counts as still present only if the synchronized set has a
                // key equal to its Guid string.
                if (!synchronizedPresets.ContainsKey(presetIdKey))
                {
                    // preset found on the server, but missing on device - remove from patrolling profiles
                    foreach (VideoOS.Common.Integration.Configuration.PatrollingProfile profile in profiles)
                    {
                        // Only this device's profiles are examined; each one's definition XML is
                        // parsed, the preset is dropped, and the XML is written back to the
                        // profile.
                        if (profile.IDDevice == device.ID)
                        {
                            VideoOS.Common.Integration.PatrollingSchema scheme = new VideoOS.Common.Integration.PatrollingSchema(profile.ID);
                            scheme.LoadXml(profile.DefinitionAsXml);
                            if (scheme.ContainsPreset(presetIdKey))
                            {
                                // The list check keeps a profile id from being recorded twice when
                                // several removed presets belong to the same profile.
                                if (!affectedProfiles.Contains(profile.ID))
                                {
                                    affectedProfiles.Add(profile.ID);
                                }
                                scheme.RemovePreset(presetIdKey);
                                profile.DefinitionAsXml = scheme.ToXml();
                            }
                        }
                    }

                    // done with profiles -- remove the preset from the collection
                    device.Presets.Remove(preset.Key);
                }
            }

            // build the affectedProfileIds
            affectedProfileIds = string.Empty;
            // For two affected profiles A and B the loop yields A,B, and the trim below leaves
            // A,B; with none, the result stays an empty string.
            foreach (Guid id in affectedProfiles)
            {
                affectedProfileIds += id.ToString() + ",";
            }

            // trim the trailing ','
            affectedProfileIds = affectedProfileIds.TrimEnd(',');

            // add the presets
            foreach (PtzPreset preset in synchronizedPresets)
            {
                // Presets already on the device are left as they are; only new ids are added.
                if (!device.Presets.ContainsKey(preset.Id.ToString()))
                {
                    // adjust preset name - updated version
                    int count = 0;
                    string newName = preset.Name;
                    // A new preset's name must differ, ignoring case, from every existing preset
                    // name and key, and the suffix counter grows until it does. Adding Door when
                    // the device has Door and door (1) tries Door (1), finds it taken, and settles
                    // on Door (2).
                    while (device.Presets.Any(p => string.Equals(newName, p.Name, StringComparison.OrdinalIgnoreCase))
                        || device.Presets.Any(p => string.Equals(newName, p.Key, StringComparison.OrdinalIgnoreCase)))
                    {
                        newName = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", preset.Name, ++count);
                    }

                    // change the name of this preset
                    if (!string.Equals(newName, preset.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        // The name is rewritten only when the loop added a suffix, since otherwise
                        // the chosen name equals the original.
                        preset.Name = newName;
                    }

                    device.Presets.Add(preset);
                }
            }

            // The returned XML reflects both removals and additions and becomes the PresetXml of
            // the second-pass result.
            return device.PresetsAsXml;
        }

        /// <summary>
        /// Builds session data from the device id and preset XML and returns its SessionDataId,
        /// which ProcessCommand places in the first-pass result.
        /// </summary>
        private static long StoreInformation(string deviceId, string presetXml)
        {
            GetDevicePresetsSessionData sessionData = new GetDevicePresetsSessionData();
            sessionData.DeviceId = deviceId;
            sessionData.PresetXml = presetXml;

            return sessionData.SessionDataId;
        }

        #endregion private methods
    }
}
