/*
 * Runs an evidence-lock create, update or delete operation against one or more recording servers
 * while a processing dialog is shown, and builds a per-device outcome list for display. When the
 * dialog is activated, ProcessAsync picks the operation from the runtime type of ProcessParams,
 * groups devices or marked-data records by server, and awaits one server command per server in
 * turn. Each server reply passes through ProcessMarkedDataResult, which appends entries to one
 * DeviceResult list shared by the whole operation. The per-server outcomes are folded into a
 * single ProcessResult, and assigning it enables the close and copy commands; until then the
 * dialog refuses to close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.RemoteClient.Application.Components.EvidenceLock.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    // The status that MarkedDataResult.Status gives (the server API's WCF interface enum).
    using ResultStatus = VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus;

    /// <summary>
    /// Dialog view model that performs the operation once on activation and then holds its result;
    /// it keeps no other state between calls, so each instance serves one operation.
    /// </summary>
    public class ProcessDialogModel : ViewModelBase, IDialogViewModel
    {
        /// <summary>
        /// Per-device fault codes reported by the server. Code 1 means the device succeeded and is
        /// filtered out; the other named codes get dedicated messages in BuildErrorMessage, and any
        /// other code gets a generic message with the number inserted.
        /// </summary>
        private const int FaultErrorCodeSuccess = 1;
        private const int FaultErrorCodeRecorderNotFound = 3;
        private const int FaultErrorCodeUnauthorized = 6;
        private const int FaultErrorCodeEdgeStoragePlaybackError = 7;
        private const int FaultErrorCodeDeviceNotFound = 8;
        private const int FaultErrorCodeFailoverMode = 9;

        private readonly IServerConfiguration _serverConfiguration;
        private readonly IServerCommandController _serverCommandController;
        private readonly IDialogController _dialogController;
        /// <summary>
        /// When true, a fully successful operation raises ClosingRequested by itself; warnings,
        /// errors and timeouts keep the dialog open so the user can read the device list.
        /// </summary>
        private readonly bool _autoCloseOnSuccess;

        private ProcessParams _processParams;
        /// <summary>
        /// Stays null while processing runs; OnClosing, GetTranslatedResult, CopyToClipboard and
        /// the command states all treat null as "still working".
        /// </summary>
        private ProcessResult _processResult;

        /// <summary>
        /// Starts with an empty handler so the event can be raised without a null check even when
        /// nobody has subscribed.
        /// </summary>
        public event ClosingDialogEventHandler ClosingRequested = (sender, args) => { };

        /// <summary>
        /// Disabled until a result exists; it closes the dialog with the result translated by
        /// GetTranslatedResult.
        /// </summary>
        public DelegateCommand CloseCommand { get; private set; }

        public DelegateCommand CopyToClipboardCommand { get; private set; }

        /// <summary>
        /// Its runtime type (create, delete or update parameters) decides which operation
        /// ProcessAsync runs.
        /// </summary>
        public ProcessParams ProcessParams
        {
            get => _processParams;
            set => SetProperty(ref _processParams, value);
        }

        public ProcessResult ProcessResult
        {
            get => _processResult;
            set
            {
                // The command states change only when SetProperty reports a new value, so both
                // become enabled once the operation has produced a result.
                if (SetProperty(ref _processResult, value))
                {
                    CloseCommand.Enabled = ProcessResult != null;
                    CopyToClipboardCommand.Enabled = ProcessResult != null;
                }
            }
        }

        internal ProcessDialogModel(
            IServerConfiguration serverConfiguration,
            IServerCommandController serverCommandController,
            IDialogController dialogController,
            ProcessParams processParams,
            bool autoCloseOnSuccess)
        {
            _serverConfiguration = serverConfiguration;
            _serverCommandController = serverCommandController;
            _dialogController = dialogController;
            _autoCloseOnSuccess = autoCloseOnSuccess;

            // The parameters are fixed here; the operation itself does not start until
            // OnActivated.
            ProcessParams = processParams;
            ProcessResult = null;

            // Both commands start disabled so the user cannot close the dialog or copy an empty
            // report while the server calls are still running.
            CloseCommand = new DelegateCommand(_ => Close());
            CloseCommand.Enabled = false;
            CopyToClipboardCommand = new DelegateCommand(_ => CopyToClipboard());
            CopyToClipboardCommand.Enabled = false;
        }

        /// <summary>
        /// Async void, so the window's activation call returns at the first await while processing
        /// continues in the background. Auto-close happens only for Success; Warning, Error and
        /// Timeout leave the dialog open for the user to close with CloseCommand.
        /// </summary>
        public async void OnActivated(IWindowContext windowContext)
        {
            var processResult = await ProcessAsync();

            if (_autoCloseOnSuccess && processResult.Result == ResultType.Success)
            {
                // Passing true here gives the same dialog result that GetTranslatedResult would
                // give for Success.
                ClosingRequested(this, new ClosingDialogEventArgs(true));
            }
        }

        public bool? OnClosing(bool? dialogResult, CancelEventArgs e)
        {
            // While no result exists the close request is cancelled, which keeps the window open
            // during processing even if the user tries to close it.
            if (ProcessResult == null)
            {
                e.Cancel = true;
                return false;
            }

            // Once processing has finished, the dialog result is derived from the overall outcome.
            return GetTranslatedResult();
        }

        private void Close()
        {
            ClosingRequested(this, new ClosingDialogEventArgs(GetTranslatedResult()));
        }

        private void CopyToClipboard()
        {
            // Builds one line per device result in the form "name - message", in the order the
            // entries were appended during processing; with no result the clipboard receives an
            // empty string.
            var message = string.Empty;

            if (ProcessResult != null)
            {
                foreach (var deviceResult in ProcessResult.DeviceResults)
                {
                    message +=
                        deviceResult.DeviceName +
                        " - " +
                        deviceResult.Message +
                        Environment.NewLine;
                }
            }

            Clipboard.SetText(message);
        }

        /// <summary>
        /// Maps the overall outcome to a dialog result: Success, Warning and Timeout give true,
        /// Error gives false, and a missing result or any other value gives null.
        /// </summary>
        private bool? GetTranslatedResult()
        {
            if (ProcessResult != null)
            {
                switch (ProcessResult.Result)
                {
                    case ResultType.Success:
                        return true;
                    case ResultType.Warning:
                        return true;
                    case ResultType.Error:
                        return false;
                    case ResultType.Timeout:
                        return true;
                }
            }

            return null;
        }

        /// <summary>
        /// Task.Yield forces the rest of this method to run as a later continuation instead of
        /// synchronously inside OnActivated. Returns null when ProcessParams is none of the three
        /// known parameter types.
        /// </summary>
        private async Task<ProcessResult> ProcessAsync()
        {
            // Making sure we remain in "Processing dialog" for a short time in case all operations returned immediately.
            await Task.Yield();

            if (ProcessParams is CreateProcessParams)
            {
                return await ProcessCreate();
            }

            if (ProcessParams is DeleteProcessParams)
            {
                return await ProcessDelete();
            }

            if (ProcessParams is UpdateProcessParams)
            {
                return await ProcessUpdate();
            }

            return null;
        }

        /// <summary>
        /// Deletes marked-data records, possibly from several servers. Records are grouped by their
        /// ServerId so each server receives one delete call carrying all of its record ids.
        /// </summary>
        private async Task<ProcessResult> ProcessDelete()
        {
            var deleteProcessParams = (DeleteProcessParams)ProcessParams;
            var deviceResults = new List<DeviceResult>();
            bool hasError = false, hasSuccess = false, hasTimeout = false;

            Dictionary<Guid, List<MarkedData>> serverDictionary = new Dictionary<Guid, List<MarkedData>>();
            foreach (var markedData in deleteProcessParams.MarkedDataRecords)
            {
                if (!serverDictionary.ContainsKey(markedData.ServerId))
                    serverDictionary.Add(markedData.ServerId, new List<MarkedData>());
                serverDictionary[markedData.ServerId].Add(markedData);
            }

            // Servers are processed one after another; each await finishes before the next server
            // is contacted, and every call appends to the same deviceResults list.
            foreach (var serverPair in serverDictionary)
            {
                var resultType = await MarkedDataDelete(
                    serverPair.Key,
                    serverPair.Value,
                    deviceResults);
                if (resultType == ResultType.Error)
                {
                    hasError = true;
                }
                else if (resultType == ResultType.Success)
                {
                    hasSuccess = true;
                }
                else if (resultType == ResultType.Timeout)
                {
                    hasTimeout = true;
                }
            }

            // The overall outcome uses the same folding rule as create and update. Timeout on any
            // server wins. Otherwise an Error on one server and a Success on another (both flags
            // true) give Warning, as does the case where neither flag was set, for example when
            // every server reported only Warning. Errors alone give Error and successes alone give
            // Success.
            ProcessResult processResult = new ProcessResult(OperationType.Delete, deviceResults);
            if (hasTimeout)
            {
                processResult.Result = ResultType.Timeout;
            }
            else
            {
                processResult.Result = hasError == hasSuccess ? ResultType.Warning : hasError ? ResultType.Error : ResultType.Success;
            }

            // Assigning the property (not only returning the value) is what enables the dialog's
            // commands.
            return ProcessResult = processResult;
        }

        /// <summary>
        /// Edits an existing marked-data record whose new device set may span servers other than
        /// the record's original server. Devices are grouped by server as in ProcessCreate, and
        /// unknown devices are reported as failures without being sent anywhere.
        /// </summary>
        private async Task<ProcessResult> ProcessUpdate()
        {
            var updateProcessParams = (UpdateProcessParams)ProcessParams;
            var deviceResults = new List<DeviceResult>();
            bool hasError = false, hasSuccess = false, hasTimeout = false;
            var serverDictionary = new Dictionary<Guid, List<Guid>>();

            foreach (var deviceId in updateProcessParams.DeviceIds)
            {
                var device = _serverConfiguration.GetDevice(deviceId);

                if (device != null)
                {
                    if (!serverDictionary.ContainsKey(device.ServerId))
                    {
                        serverDictionary.Add(device.ServerId, new List<Guid>());
                    }
                    serverDictionary[device.ServerId].Add(deviceId);
                }
                else
                {
                    // An unknown device still gets an entry, so the user sees why it was left out;
                    // such an entry does not set any of the three outcome flags.
                    deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, string.Format(Strings.ErrorMessageUnknownDevice, deviceId), false));
                }
            }

            // Example: the record was on server A and the chosen devices are now only on server B.
            // Server A is missing from the grouping, so the record is first deleted on A and then
            // created on B below.
            if (serverDictionary.ContainsKey(updateProcessParams.OriginalMarkedData.ServerId) == false) // Marked data moved to different cameras
            {
                // Delete from current server
                var resultType = await MarkedDataDelete(
                    updateProcessParams.OriginalMarkedData.ServerId,
                    new List<MarkedData>() { updateProcessParams.OriginalMarkedData },
                    deviceResults);

                if (resultType == ResultType.Error)
                {
                    hasError = true;
                }
                else if (resultType == ResultType.Success)
                {
                    hasSuccess = true;
                }
                else if (resultType == ResultType.Timeout)
                {
                    hasTimeout = true;
                }
            }

            // On the original server the existing record is updated; on every other server a new
            // record is created with the same Id and Reference as the original, so all copies
            // share that identity.
            foreach (var serverPair in serverDictionary)
            {
                // Update marked data
                var resultType = serverPair.Key == updateProcessParams.OriginalMarkedData.ServerId
                    ? await MarkedDataUpdate(
                        serverPair.Key,
                        serverPair.Value,
                        updateProcessParams.OriginalMarkedData.Id,
                        updateProcessParams.Headline,
                        updateProcessParams.Description,
                        updateProcessParams.TimeStart,
                        updateProcessParams.TimeEnd,
                        updateProcessParams.RetentionExpire,
                        updateProcessParams.RetentionOption,
                        updateProcessParams.OriginalMarkedData.Reference,
                        deviceResults)
                    : await MarkedDataCreate(
                        serverPair.Key,
                        serverPair.Value,
                        updateProcessParams.OriginalMarkedData.Id,
                        updateProcessParams.Headline,
                        updateProcessParams.Description,
                        updateProcessParams.TimeStart,
                        updateProcessParams.TimeEnd,
                        updateProcessParams.RetentionExpire,
                        updateProcessParams.RetentionOption,
                        updateProcessParams.OriginalMarkedData.Reference,
                        deviceResults);

                if (resultType == ResultType.Error)
                {
                    hasError = true;
                }
                else if (resultType == ResultType.Success)
                {
                    hasSuccess = true;
                }
                else if (resultType == ResultType.Timeout)
                {
                    hasTimeout = true;
                }
            }

            // Same outcome folding as ProcessDelete: a timeout from the delete step or from any
            // server makes the whole result Timeout.
            ProcessResult processResult = new ProcessResult(OperationType.Create, deviceResults);
            if (hasTimeout)
            {
                processResult.Result = ResultType.Timeout;
            }
            else
            {
                processResult.Result = hasError == hasSuccess ? ResultType.Warning : hasError ? ResultType.Error : ResultType.Success;
            }

            return ProcessResult = processResult;
        }

        /// <summary>
        /// Creates one new marked-data record across all servers that host the chosen devices.
        /// Every server receives the same newly generated id, so the per-server copies belong to
        /// one record.
        /// </summary>
        private async Task<ProcessResult> ProcessCreate()
        {
            var createProcessParams = (CreateProcessParams)ProcessParams;
            var markedDataId = Guid.NewGuid();
            var deviceResults = new List<DeviceResult>();
            bool hasError = false, hasSuccess = false, hasTimeout = false;

            var serverDictionary = new Dictionary<Guid, List<Guid>>();

            // Devices that the configuration does not know get an error entry straight away; the
            // rest are grouped by the ServerId of their device.
            foreach (var deviceId in createProcessParams.DeviceIds)
            {
                var device = _serverConfiguration.GetDevice(deviceId);

                if (device != null)
                {
                    if (!serverDictionary.ContainsKey(device.ServerId))
                    {
                        serverDictionary.Add(device.ServerId, new List<Guid>());
                    }
                    serverDictionary[device.ServerId].Add(deviceId);
                }
                else
                {
                    deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, string.Format(Strings.ErrorMessageUnknownDevice, deviceId), false));
                }
            }

            // A second fresh Guid, as text, becomes the reference shared by all servers' copies;
            // it is generated once per operation, never per server.
            var createFromEvidenceLock = Guid.NewGuid();
            var referenceToSuite = createFromEvidenceLock.ToString();

            foreach (var serverPair in serverDictionary)
            {
                // One create call per server, awaited in turn; each call receives only the device
                // ids of that server.
                var resultType = await MarkedDataCreate(
                    serverPair.Key,
                    serverPair.Value,
                    markedDataId,
                    createProcessParams.Headline,
                    createProcessParams.Description,
                    createProcessParams.TimeStart,
                    createProcessParams.TimeEnd,
                    createProcessParams.RetentionExpire,
                    createProcessParams.RetentionOption,
                    referenceToSuite,
                    deviceResults);
                if (resultType == ResultType.Error)
                {
                    hasError = true;
                }
                else if (resultType == ResultType.Success)
                {
                    hasSuccess = true;
                }
                else if (resultType == ResultType.Timeout)
                {
                    hasTimeout = true;
                }
            }

            // Same folding rule as the other operations. Example: server A succeeds and server B
            // returns Error, so both flags are true and the overall result is Warning.
            ProcessResult processResult = new ProcessResult(OperationType.Create, deviceResults);
            if (hasTimeout)
            {
                processResult.Result = ResultType.Timeout;
            }
            else
            {
                processResult.Result = hasError == hasSuccess ? ResultType.Warning : hasError ? ResultType.Error : ResultType.Success;
            }

            return ProcessResult = processResult;
        }

        /// <summary>
        /// Sends one create command to one server and turns its reply or failure into a ResultType,
        /// appending device entries to the shared list as a side effect.
        /// </summary>
        private async Task<ResultType> MarkedDataCreate(
            Guid serverId,
            IEnumerable<Guid> deviceIds,
            Guid markedDataId,
            string headline,
            string description,
            DateTime timeStart,
            DateTime timeEnd,
            DateTime retentionExpire,
            RetentionOption retentionOption,
            string reference,
            List<DeviceResult> deviceResults)
        {
            ResultType resultType;

            try
            {
                // Every DateTime is converted with ToUniversalTime before sending; values of Kind
                // Utc pass through unchanged, while local or unspecified values are treated as
                // local time.
                var result =
                    await _serverCommandController.MarkedDataCreateAsync(
                        serverId,
                        markedDataId,
                        deviceIds,
                        //Marked data will be sent to drarivel enabled video servers in UTC time
                        timeStart.ToUniversalTime(),
                        //If the current time of the initiallizing client/device volume is set to UTC time
                        timeStart.ToUniversalTime(),
                        timeEnd.ToUniversalTime(),
                        reference,
                        headline,
                        description,
                        MarkedDataTypes.MarkedData,
                        true,
                        retentionExpire.ToUniversalTime(),
                        retentionOption);

                resultType = ProcessMarkedDataResult(result, deviceIds, deviceResults, nameof(MarkedDataCreate));
            }
            catch (Exception ex)
            {
                // Only a TimeoutException wrapped as the inner exception counts as a timeout. It
                // also shows a modal error message on the active window before the device entries
                // are added.
                if (ex.InnerException is TimeoutException)
                {
                    _dialogController.ShowMessageAsError(
                    Strings.EvidenceLockErrorValidationTitle,
                    Strings.ErrorMessageCreateTimeout,
                    _dialogController.GetWindowContextFromActiveWindow());
                    
                    foreach (var deviceId in deviceIds)
                    {
                        // Timed-out devices get the timeout message with the same true flag that
                        // success entries carry, and the call returns Timeout, which the callers
                        // give priority over every other outcome.
                        deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, Strings.ErrorMessageTimeout, true));
                    }

                    resultType = ResultType.Timeout;
                }
                else
                {
                    // Any other exception marks every device of this server as failed, with the
                    // exception text in the message, and the call returns Error.
                    foreach (var deviceId in deviceIds)
                    {
                        deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, string.Format(CultureInfo.InvariantCulture, Strings.ErrorMessageUnexpectedException, ex.Message), false));
                    }

                    resultType = ResultType.Error;
                }
            }

            return resultType;
        }

        /// <summary>
        /// Same flow as MarkedDataCreate but calls the server's update command; it is used only for
        /// the server that already holds the record.
        /// </summary>
        private async Task<ResultType> MarkedDataUpdate(
            Guid serverId,
            IEnumerable<Guid> deviceIds,
            Guid markedDataId,
            string headline,
            string description,
            DateTime timeStart,
            DateTime timeEnd,
            DateTime retentionExpire,
            RetentionOption retentionOption,
            string reference,
            List<DeviceResult> deviceResults)
        {
            ResultType resultType;

            try
            {
                var result =
                    await _serverCommandController.MarkedDataUpdateAsync(
                        serverId,
                        markedDataId,
                        deviceIds,
                        //Marked data will be sent to drarivel enabled video servers in UTC time
                        timeStart.ToUniversalTime(),
                        //If the current time of the initiallizing client/device volume is set to UTC time
                        timeStart.ToUniversalTime(),
                        timeEnd.ToUniversalTime(),
                        reference,
                        headline,
                        description,
                        MarkedDataTypes.MarkedData,
                        true,
                        retentionExpire.ToUniversalTime(),
                        retentionOption);

                resultType = ProcessMarkedDataResult(result, deviceIds, deviceResults, nameof(MarkedDataUpdate));
            }
            catch (Exception ex)
            {
                // The timeout handling matches the create path except that the dialog shows the
                // update-specific timeout text.
                if (ex.InnerException is TimeoutException)
                {
                    _dialogController.ShowMessageAsError(
                    Strings.EvidenceLockErrorValidationTitle,
                    Strings.ErrorMessageUpdateTimeout,
                    _dialogController.GetWindowContextFromActiveWindow());
                    
                    foreach (var deviceId in deviceIds)
                    {
                        deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, Strings.ErrorMessageTimeout, true));
                    }

                    resultType = ResultType.Timeout;
                }
                else
                {
                    foreach (var deviceId in deviceIds)
                    {
                        deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, string.Format(CultureInfo.InvariantCulture, Strings.ErrorMessageUnexpectedException, ex.Message), false));
                    }

                    resultType = ResultType.Error;
                }
            }

            return resultType;
        }

        /// <summary>
        /// Deletes several records on one server with a single call, then evaluates the reply
        /// record by record. Device entries come from each record's own DeviceIds, since the call
        /// has no device list of its own.
        /// </summary>
        private async Task<ResultType> MarkedDataDelete(
            Guid serverId,
            IEnumerable<MarkedData> markedDataRecords,
            List<DeviceResult> deviceResults)
        {
            ResultType resultType;
            try
            {
                var success = false;
                var failure = false;
                var result = await _serverCommandController.MarkedDataDeleteAsync(
                    serverId,
                    markedDataRecords.Select(md => md.Id));

                foreach (var markedData in markedDataRecords)
                {
                    // The reply is matched to each record by Id. If no entry matches, null is
                    // passed and the record's devices get the "unexpected error" message with the
                    // result Error. If two entries share an Id, SingleOrDefault throws and the
                    // whole server falls into the catch block below.
                    var resultValue = ProcessMarkedDataResult(
                        result.SingleOrDefault(mdr => mdr.MarkedData.Id == markedData.Id),
                        markedData.DeviceIds,
                        deviceResults,
                        nameof(MarkedDataDelete));

                    if (resultValue == ResultType.Error)
                    {
                        failure = true;
                    }
                    else if (resultValue == ResultType.Success)
                    {
                        success = true;
                    }
                }

                // Per-record Warning sets neither flag, so records that are all Warning, or a mix
                // of failed and succeeded records, give Warning; only failures give Error and only
                // successes give Success.
                resultType = success == failure ? ResultType.Warning : failure ? ResultType.Error : ResultType.Success;
            }
            catch (Exception ex)
            {
                if (ex.InnerException is TimeoutException)
                {
                    _dialogController.ShowMessageAsError(
                    Strings.EvidenceLockErrorValidationTitle,
                    Strings.ErrorMessageDeleteTimeout,
                    _dialogController.GetWindowContextFromActiveWindow());

                    // A timeout or other exception covers every record sent to this server, so
                    // every device of every record gets an entry.
                    foreach (var markedData in markedDataRecords)
                    {
                        foreach (var deviceId in markedData.DeviceIds)
                        {
                            deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, Strings.ErrorMessageTimeout, true));
                        }
                    }

                    // No per-record breakdown is possible here; the whole server counts as timed
                    // out.
                    resultType = ResultType.Timeout;
                }
                else
                {
                    foreach (var markedData in markedDataRecords)
                    {
                        foreach (var deviceId in markedData.DeviceIds)
                        {
                            // Unlike the create and update paths, this message is formatted with
                            // the current culture.
                            deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, string.Format(Strings.ErrorMessageUnexpectedException, ex.Message), false));
                        }
                    }
                    
                    resultType = ResultType.Error;
                }
            }

            return resultType;
        }

        /// <summary>
        /// Converts one server reply into a ResultType and device entries. The result starts as
        /// Error and is raised only by a Success or PartlySuccess status. Each later "has an
        /// entry?" check searches the whole shared list, so a device already listed by an earlier
        /// call in the same operation gets no second entry.
        /// </summary>
        private ResultType ProcessMarkedDataResult(
            MarkedDataResult markedDataResult,
            IEnumerable<Guid> deviceIds,
            List<DeviceResult> deviceResults,
            string apiCallName)
        {
            var resultType = ResultType.Error;

            if (markedDataResult != null)
            {
                // Fault entries with code 1 are successes and are skipped; every other fault gets
                // a failure entry with a message chosen from its code.
                var deviceErrorResults = markedDataResult.FaultDevices.Where(fd => fd.ErrorCode != FaultErrorCodeSuccess);
                foreach (var result in deviceErrorResults)
                {
                    deviceResults.Add(new DeviceResult(_serverConfiguration, result.DeviceId, BuildErrorMessage(result), false));
                }

                // Example: status PartlySuccess for devices X and Y, with a fault for X carrying
                // code 6. X gets the unauthorized message, Y gets the success entry below, and the
                // result is Warning.
                if (markedDataResult.Status == ResultStatus.Success)
                {
                    resultType = ResultType.Success;
                }
                else if (markedDataResult.Status == ResultStatus.PartlySuccess)
                {
                    resultType = ResultType.Warning;
                }
                else
                {
                    // For any failing status, each requested device that has no entry yet gets a
                    // message describing the server status, so every device ends up listed.
                    foreach (var deviceId in deviceIds)
                    {
                        if (deviceResults.Any(fd => fd.DeviceId == deviceId) == false)
                        {
                            deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, BuildErrorMessage(markedDataResult.Status), false));
                        }
                    }
                }
            }
            else
            {
                // A null reply, such as an unmatched record in a delete, is reported against every
                // device with the name of the API call that produced it.
                foreach (var deviceId in deviceIds)
                {
                    deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, string.Format(CultureInfo.InvariantCulture, Strings.ErrorMessageUnexpectedErrorMethodCall, apiCallName), false));
                }
            }

            // After a Success or PartlySuccess status, every requested device that still has no
            // entry is reported as succeeded, which is why the fault entries must be added first.
            if (markedDataResult != null &&
                (markedDataResult.Status == ResultStatus.Success ||
                markedDataResult.Status == ResultStatus.PartlySuccess))
            {
                foreach (var deviceId in deviceIds)
                {
                    if (deviceResults.Any(fd => fd.DeviceId == deviceId) == false)
                    {
                        deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, Strings.ErrorMessageSuccess, true));
                    }
                }
            }

            return resultType;
        }

        /// <summary>
        /// Maps a per-device fault code to its message; the default branch covers every code
        /// without a named constant, inserting the number into a generic text with invariant
        /// formatting.
        /// </summary>
        private static string BuildErrorMessage(FaultDevice faultDevice)
        {
            switch (faultDevice.ErrorCode)
            {
                case FaultErrorCodeRecorderNotFound:
                    return Strings.ErrorMessageFaultErrorCodeRecorderNotFound;
                case FaultErrorCodeUnauthorized:
                    return Strings.ErrorMessageFaultErrorCodeUnauthorized;
                case FaultErrorCodeEdgeStoragePlaybackError:
                    return Strings.ErrorMessageFaultErrorCodeEdgeStoragePlaybackError;
                case FaultErrorCodeDeviceNotFound:
                    return Strings.ErrorMessageFaultErrorDeviceNotFound;
                case FaultErrorCodeFailoverMode:
                    return Strings.ErrorMessageFaultErrorFailoverMode;
                default:
                    return string.Format(CultureInfo.InvariantCulture, Strings.ErrorMessageFaultErrorCodeUnknownDevice, faultDevice.ErrorCode);
            }
        }

        /// <summary>
        /// Maps a server-level status to a message. It is only reached from the non-success branch
        /// of ProcessMarkedDataResult, so the empty strings for Success and PartlySuccess are not
        /// produced by the code here. Any status without its own case is inserted into generic
        /// server text.
        /// </summary>
        private static string BuildErrorMessage(ResultStatus resultStatus)
        {
            switch (resultStatus)
            {
                case ResultStatus.Success:
                case ResultStatus.PartlySuccess:
                    return string.Empty;
                case ResultStatus.MarkedDataNotFound:
                    return Strings.ErrorMessageFaultErrorCodeMarkedDataNotFound;
                case ResultStatus.FeatureNotLicensed:
                    return Strings.ErrorMessageFaultErrorCodeNotLicensed;
                case ResultStatus.RecorderNotFound:
                    return Strings.ErrorMessageFaultErrorCodeRecorderNotFound;
                case ResultStatus.Unauthorized:
                    return Strings.ErrorMessageFaultErrorCodeUnauthorized;
                default:
                    return string.Format(CultureInfo.InvariantCulture, Strings.ErrorMessageFaultErrorCodeUnknownServer, resultStatus);
            }
        }
    }
}
