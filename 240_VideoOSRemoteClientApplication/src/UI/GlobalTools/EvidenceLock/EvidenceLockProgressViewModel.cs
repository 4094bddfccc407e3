/*
 * Drives a progress dialog that creates, updates or deletes evidence locks (marked data) on one or
 * more servers and reports an outcome for each device. The view calls OnLoaded, which shows an
 * in-progress status, awaits ProcessAsync, and then shows the final status. ProcessAsync picks a
 * Create, Update or Delete path from the runtime type of ProcessParams. Each path groups its work
 * by server id and calls one MarkedData helper per server. The helpers add entries to a single
 * shared DeviceResult list through ProcessMarkedDataResult. The per-server ResultType values are
 * folded into one overall result stored in ProcessResult, which controls closing and is mapped to
 * the dialog result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.UI.GlobalTools.resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.WCF.Interface;
using VideoOS.UI.Common.Controllers;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    /// <summary>
    /// ProcessResult also serves as the busy flag: it stays null until a Process method assigns it.
    /// OnClosing, UpdateStatusMessage and GetTranslatedResult all branch on that null.
    /// </summary>
    public class EvidenceLockProgressViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolves a device id to its Device so devices can be grouped by ServerId, and is passed
        /// into every DeviceResult built here.
        /// </summary>
        private readonly IServerConfiguration _serverConfiguration;
        /// <summary>
        /// Issues the create, update and delete marked data requests; each request targets a single
        /// server id.
        /// </summary>
        private readonly IServerCommandController _serverCommandController;
        /// <summary>
        /// When true, OnLoaded raises ClosingRequested itself, but only for an overall Success;
        /// Warning, Error and Timeout keep the dialog open.
        /// </summary>
        private readonly bool _autoCloseOnSuccess;

        private ProcessParams _processParams;
        private ProcessResult _processResult;
        private bool _showTable;
        /// <summary>
        /// Backing value for Vis; it holds the opposite of whatever was last assigned (see the
        /// setter).
        /// </summary>
        private Visibility _vis;
        private string _statusMessage;

        // CLOSING
        public event ClosingDialogEventHandler ClosingRequested = delegate { };

        public DelegateCommand CloseCommand { get; private set; }
        public DelegateCommand CopyToClipboardCommand { get; private set; }

        #region Constructor
        /// <summary>
        /// Internal Constructor
        /// </summary>
        /// <param name="serverConfiguration"></param>
        /// <param name="serverCommandController"></param>
        /// <param name="processParams"></param>
        /// <param name="autoCloseOnSuccess"></param>
        internal EvidenceLockProgressViewModel(IServerConfiguration serverConfiguration, IServerCommandController serverCommandController, ProcessParams processParams, bool autoCloseOnSuccess = false)
        {
            // The constructor only stores state; no server request is made until OnLoaded runs.
            _serverConfiguration = serverConfiguration;
            _serverCommandController = serverCommandController;
            _autoCloseOnSuccess = autoCloseOnSuccess;

            ProcessParams = processParams;
            // Set through the field, so no change notification is raised; a null ProcessResult
            // means the operation has not finished.
            _processResult = null;

            // COMMANDS
            CloseCommand = new DelegateCommand(delegate
                {
                    Close();
                });

            // Starts disabled; no code in this class sets Enabled back to true.
            CloseCommand.Enabled = false;

            CopyToClipboardCommand = new DelegateCommand(delegate
                {
                    CopyToClipboard();
                });

            // Also starts disabled; no code in this class sets Enabled back to true.
            CopyToClipboardCommand.Enabled = false;

            // Default no table
            ShowTable = false;
            // Because the Vis setter inverts its argument, the stored value after this line is
            // Collapsed.
            Vis = Visibility.Visible;
        }
        #endregion

        #region Properties and attributes bindings
        /// <summary>
        /// Boolean value used to handle the display of the displays summary
        /// </summary>
        public bool ShowTable
        {
            get { return _showTable; }
            set
            {
                SetProperty(ref _showTable, value);
            }
        }
        /// <summary>
        /// Used to hide the status messages
        /// </summary>
        public Visibility Vis
        {
            get { return _vis; }
            set
            {
                // The setter stores the inverse: assigning Visible stores Collapsed, and assigning
                // Hidden or Collapsed stores Visible. Reading Vis right after setting Visible
                // therefore returns Collapsed.
                if (value == Visibility.Visible)
                {
                    SetProperty(ref _vis, Visibility.Collapsed);
                }
                else
                {
                    SetProperty(ref _vis, Visibility.Visible);
                }
            }
        }
        /// <summary>
        /// Status message to show underneath progress bar
        /// </summary>
        public string StatusMessage
        {
            get { return _statusMessage; }
            set
            {
                SetProperty(ref _statusMessage, value);
            }
        }
        /// <summary>
        /// Underlying operation parameters providing device GUIDs
        /// </summary>
        public ProcessParams ProcessParams
        {
            get { return _processParams; }
            set
            {
                SetProperty(ref _processParams, value);
            }
        }
        /// <summary>
        /// This will be null whilst a request is still being processed by the server.
        /// Once processing has finished the ProcessResult will contain the results.
        /// </summary>
        public ProcessResult ProcessResult
        {
            get { return _processResult; }
            set
            {
                // Assigned once, by whichever Process method ran, in its return statement.
                SetProperty(ref _processResult, value);
            }
        }

        /// <summary>
        /// Get the title for the message dialog (Create or Update or Delete), based on the underlying processParams parameter.
        /// </summary>
        public string DialogTitle
        {
            get
            {
                // Starts empty, so an OperationType outside the three cases yields an empty title.
                // ProcessParams must be non-null when this is read.
                string dialogTitle = string.Empty;
                switch (ProcessParams.OperationType)
                {
                    case OperationType.Create:
                        dialogTitle = Strings.CreatingTitle;
                        break;

                    case OperationType.Update:
                        dialogTitle = Strings.UpdatingTitle;
                        break;

                    case OperationType.Delete:
                        dialogTitle = Strings.DeletingTitle;
                        break;
                }
                return dialogTitle;
            }
        }

        #endregion

        #region EventHandler
        /// <summary>
        /// EventHandler loaded
        /// </summary>
        public async void OnLoaded()
        {
            // Because the setter inverts, Vis is Collapsed while the operation runs.
            Vis = Visibility.Visible;
            // ProcessResult is still null here, so this picks the in-progress message for the
            // operation type.
            UpdateStatusMessage();
            // This method is async void, so its caller cannot await completion; progress is
            // visible only through StatusMessage and ProcessResult. ConfigureAwait(true) resumes
            // on the captured synchronization context, so the later status update and
            // ClosingRequested run there.
            var result = await ProcessAsync().ConfigureAwait(true);
            // ProcessResult is assigned by now, so this shows the final success, warning, error or
            // timeout text.
            UpdateStatusMessage();

            // Only an overall Success closes automatically. The event argument is true, the same
            // value GetTranslatedResult gives for Success.
            if (_autoCloseOnSuccess && result.Result == ResultType.Success)
            {
                ClosingRequested.Invoke(this, new ClosingDialogEventArgs(true));
            }
        }

        /// <summary>
        /// Actions to be performed on dialog closing. If returns false them don't close, otherwise dialog is closed.
        /// </summary>
        /// <param name="dialogResult"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool? OnClosing(bool? dialogResult, CancelEventArgs e)
        {
            // While ProcessResult is null the operation is still running, so the close is
            // cancelled and false is returned. The dialog cannot be dismissed mid-operation.
            if (ProcessResult == null)
            {
                e.Cancel = true;
                return false;
            }
            // Value returned here is the value of the DialogResult property
            // Here we have to mape the ResultType into true, false or null
            return GetTranslatedResult();
        }
        #endregion

        #region Internal methods
        /// <summary>
        /// Close method triggered by Dialog close event
        /// </summary>
        private void Close()
        {
            // Raises ClosingRequested with the translated result, which is null before
            // ProcessResult exists. The event starts with an empty delegate, so Invoke works even
            // with no subscriber.
            ClosingRequested.Invoke(this, new ClosingDialogEventArgs(GetTranslatedResult()));
        }

        /// <summary>
        ///  This will copy the result to the clipboard.
        /// </summary>
        public void CopyToClipboard()
        {
            // Builds one line per DeviceResult, in list order, as "DeviceName - Message" followed
            // by a newline; two results give two lines. With no result yet the string stays empty.
            string successTitle = string.Empty;

            if (ProcessResult != null)
            {
                foreach (DeviceResult deviceResult in ProcessResult.DeviceResults)
                {
                    successTitle = successTitle + deviceResult.DeviceName + " - " + deviceResult.Message + Environment.NewLine;
                }
            }
            Clipboard.SetText(successTitle);
        }

        /// <summary>
        /// Translate our ResultType into a value that can be read by the return from the ShowDialog window
        /// </summary>
        /// <returns></returns>
        private bool? GetTranslatedResult()
        {
            // Reads the field, not the property. Success, Warning and Timeout all map to true and
            // only Error maps to false, so a timed-out operation still yields true. Null is
            // returned while no result exists or for any other ResultType.
            if (_processResult != null)
            {
                switch (_processResult.Result)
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

        #region Process async
        /// <summary>
        /// This function handles the marked data operation. Depending on the Operation tpye it will run the expected methods
        /// </summary>
        /// <returns></returns>
        private async System.Threading.Tasks.Task<ProcessResult> ProcessAsync()
        {
            // Task.Yield hands control back to OnLoaded's caller before any work starts, so the
            // first status message can be shown. The rest continues on the captured context.
            await System.Threading.Tasks.Task.Yield();

            // The runtime type of ProcessParams selects the path, checked as Create, then Delete,
            // then Update; OperationType is not consulted. Any other type returns null.
            if (ProcessParams is CreateProcessParams)
            {
                return await ProcessCreate().ConfigureAwait(true);
            }
            if (ProcessParams is DeleteProcessParams)
            {
                return await ProcessDelete().ConfigureAwait(true);
            }
            if (ProcessParams is UpdateProcessParams)
            {
                return await ProcessUpdate().ConfigureAwait(true);
            }
            return null;
        }

        /// <summary>
        /// Call to delete the evidence lock
        /// </summary>
        private async System.Threading.Tasks.Task<ProcessResult> ProcessDelete()
        {
            // The cast succeeds because ProcessAsync calls this only after its DeleteProcessParams
            // type check.
            DeleteProcessParams deleteProcessParams = (DeleteProcessParams)ProcessParams;
            List<DeviceResult> deviceResults = new List<DeviceResult>();

            bool errorResults = false;
            bool successResults = false;
            bool timeoutResults = false;

            // Records are bucketed by ServerId, so each server receives one delete request
            // carrying all of its records.
            Dictionary<Guid, List<MarkedData>> serverIdMarkedDataDictionary = new Dictionary<Guid, List<MarkedData>>();

            foreach (MarkedData markedData in deleteProcessParams.MarkedDataRecords)
            {
                if (!serverIdMarkedDataDictionary.ContainsKey(markedData.ServerId))
                {
                    serverIdMarkedDataDictionary.Add(markedData.ServerId, new List<MarkedData>());
                }
                serverIdMarkedDataDictionary[markedData.ServerId].Add(markedData);
            }

            // Servers are processed one after another, each awaited before the next, and every
            // request appends to the shared deviceResults list.
            foreach (KeyValuePair<Guid, List<MarkedData>> keyValuePair in serverIdMarkedDataDictionary)
            {
                ResultType markedDataDeleteResult = await MarkedDataDelete(keyValuePair.Key, keyValuePair.Value, deviceResults).ConfigureAwait(true);
                // A Warning from a server sets none of the flags, so it affects the outcome only
                // when no server returned Success or Error.
                switch (markedDataDeleteResult)
                {
                    case ResultType.Error:
                        errorResults = true;
                        break;

                    case ResultType.Success:
                        successResults = true;
                        break;

                    case ResultType.Timeout:
                        timeoutResults = true;
                        break;
                }
            }

            ProcessResult processResult = new ProcessResult(OperationType.Delete, deviceResults);
            // Any timeout wins. Otherwise, equal flags give Warning: Success on one server and
            // Error on another gives Warning, and so do zero servers or only Warning servers.
            // Error flags alone give Error and Success flags alone give Success; for example, one
            // Success server plus one Warning server gives Success.
            if (timeoutResults)
            {
                processResult.Result = ResultType.Timeout;
            }
            else
            {
                processResult.Result = errorResults == successResults ? ResultType.Warning : errorResults ? ResultType.Error : ResultType.Success;
            }

            // Assigning through the property both publishes the result and returns it to
            // ProcessAsync.
            return ProcessResult = processResult;
        }

        /// <summary>
        /// Call to update an evidence lock
        /// </summary>
        private async System.Threading.Tasks.Task<ProcessResult> ProcessUpdate()
        {
            // The cast is guaranteed by the UpdateProcessParams type check in ProcessAsync.
            UpdateProcessParams updateProcessParams = (UpdateProcessParams)ProcessParams;
            List<DeviceResult> deviceResults = new List<DeviceResult>();

            bool errorResults = false;
            bool successResults = false;
            bool timeoutResults = false;

            Dictionary<Guid, List<Guid>> serverIdDeviceIdsDictionary = new Dictionary<Guid, List<Guid>>();

            foreach (Guid deviceId in updateProcessParams.DeviceIds)
            {
                Device device = _serverConfiguration.GetDevice(deviceId);

                // Unknown ids get an Error entry but do not set errorResults, so they never change
                // the overall ResultType. For example, one unknown id plus one successful server
                // still gives Success.
                if (device != null)
                {
                    if (!serverIdDeviceIdsDictionary.ContainsKey(device.ServerId))
                    {
                        serverIdDeviceIdsDictionary.Add(device.ServerId, new List<Guid>());
                    }
                    serverIdDeviceIdsDictionary[device.ServerId].Add(deviceId);
                }
                else
                {
                    // Add failed device result for unknown device Guids.
                    deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageUnknownDevice, deviceId), DeviceResultType.Error));
                }
            }

            // When none of the requested devices are on the original record's server, the original
            // record is deleted there. The record then exists only on the servers that receive the
            // create requests below.
            if (!serverIdDeviceIdsDictionary.ContainsKey(updateProcessParams.OriginalMarkedData.ServerId))
            {
                ResultType markedDataDeleteResult = await MarkedDataDelete(updateProcessParams.OriginalMarkedData.ServerId, new List<MarkedData>() { updateProcessParams.OriginalMarkedData }, deviceResults).ConfigureAwait(true);
                switch (markedDataDeleteResult)
                {
                    case ResultType.Error:
                        errorResults = true;
                        break;

                    case ResultType.Success:
                        successResults = true;
                        break;

                    case ResultType.Timeout:
                        timeoutResults = true;
                        break;
                }
            }

            // Servers are processed one after another, each appending to the shared deviceResults
            // list.
            foreach (KeyValuePair<Guid, List<Guid>> keyValuePair in serverIdDeviceIdsDictionary)
            {
                ResultType markedDataResult;
                // On the original server the existing record is updated in place under its Id. On
                // every other server a new record is created with that same Id and the original
                // Reference, so all copies share identifiers.
                if (keyValuePair.Key == updateProcessParams.OriginalMarkedData.ServerId)
                {
                    markedDataResult = await MarkedDataUpdate(keyValuePair.Key, keyValuePair.Value, updateProcessParams.OriginalMarkedData.Id, updateProcessParams.Headline, updateProcessParams.Description, updateProcessParams.TimeStart, updateProcessParams.TimeEnd, updateProcessParams.RetentionExpire, updateProcessParams.RetentionOption, updateProcessParams.OriginalMarkedData.Reference, deviceResults).ConfigureAwait(true);
                }
                else
                {
                    markedDataResult = await MarkedDataCreate(keyValuePair.Key, keyValuePair.Value, updateProcessParams.OriginalMarkedData.Id, updateProcessParams.Headline, updateProcessParams.Description, updateProcessParams.TimeStart, updateProcessParams.TimeEnd, updateProcessParams.RetentionExpire, updateProcessParams.RetentionOption, updateProcessParams.OriginalMarkedData.Reference, deviceResults).ConfigureAwait(true);
                }
                switch (markedDataResult)
                {
                    case ResultType.Error:
                        errorResults = true;
                        break;

                    case ResultType.Success:
                        successResults = true;
                        break;

                    case ResultType.Timeout:
                        timeoutResults = true;
                        break;
                }
            }

            ProcessResult processResult = new ProcessResult(OperationType.Create, deviceResults);
            // Same folding rule as ProcessDelete; the optional delete of the original record
            // counts as one more server outcome.
            if (timeoutResults)
            {
                processResult.Result = ResultType.Timeout;
            }
            else
            {
                processResult.Result = errorResults == successResults ? ResultType.Warning : errorResults ? ResultType.Error : ResultType.Success;
            }
            return ProcessResult = processResult;
        }

        /// <summary>
        /// Call to create an evidence lock
        /// </summary>
        private async System.Threading.Tasks.Task<ProcessResult> ProcessCreate()
        {
            CreateProcessParams createProcessParams = (CreateProcessParams)ProcessParams;
            // One new record id, and one reference string generated below, are shared by every
            // server's create request, so the records on different servers carry the same
            // identifiers.
            Guid markedDataId = Guid.NewGuid();
            List<DeviceResult> deviceResults = new List<DeviceResult>();

            bool errorResults = false;
            bool successResults = false;
            bool timeoutResults = false;

            Dictionary<Guid, List<Guid>> serverIdDeviceIdsDictionary = new Dictionary<Guid, List<Guid>>();

            foreach (Guid deviceId in createProcessParams.DeviceIds)
            {
                // Same server grouping as ProcessUpdate; unknown devices get an Error entry that
                // does not affect the overall ResultType.
                Device device = _serverConfiguration.GetDevice(deviceId);

                if (device != null)
                {
                    if (!serverIdDeviceIdsDictionary.ContainsKey(device.ServerId))
                    {
                        serverIdDeviceIdsDictionary.Add(device.ServerId, new List<Guid>());
                    }
                    serverIdDeviceIdsDictionary[device.ServerId].Add(deviceId);
                }
                else
                {
                    // Add failed device result for unknown device Guids.
                    deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageUnknownDevice, deviceId), DeviceResultType.Error));
                }
            }
            string reference = Guid.NewGuid().ToString();
            foreach (KeyValuePair<Guid, List<Guid>> keyValuePair in serverIdDeviceIdsDictionary)
            {
                // Servers are created one after another; each request appends its device entries
                // to the shared list.
                ResultType markedDataResult = await MarkedDataCreate(keyValuePair.Key, keyValuePair.Value, markedDataId, createProcessParams.Headline, createProcessParams.Description, createProcessParams.TimeStart, createProcessParams.TimeEnd, createProcessParams.RetentionExpire, createProcessParams.RetentionOption, reference, deviceResults).ConfigureAwait(true);
                switch (markedDataResult)
                {
                    case ResultType.Error:
                        errorResults = true;
                        break;

                    case ResultType.Success:
                        successResults = true;
                        break;

                    case ResultType.Timeout:
                        timeoutResults = true;
                        break;
                }
            }

            ProcessResult processResult = new ProcessResult(OperationType.Create, deviceResults);
            // Folded with the same rule as the other paths: any timeout wins, then equal flags
            // give Warning.
            if (timeoutResults)
            {
                processResult.Result = ResultType.Timeout;
            }
            else
            {
                processResult.Result = errorResults == successResults ? ResultType.Warning : errorResults ? ResultType.Error : ResultType.Success;
            }
            return ProcessResult = processResult;
        }

        /// <summary>
        ///  This call creates an evidence lock on the defined device
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="deviceIds"></param>
        /// <param name="markedDataId"></param>
        /// <param name="headline"></param>
        /// <param name="description"></param>
        /// <param name="timeStart"></param>
        /// <param name="timeEnd"></param>
        /// <param name="retentionExpire"></param>
        /// <param name="retentionOption"></param>
        /// <param name="reference"></param>
        private async System.Threading.Tasks.Task<ResultType> MarkedDataCreate(Guid serverId, IEnumerable<Guid> deviceIds, Guid markedDataId, string headline, string description, DateTime timeStart, DateTime timeEnd, DateTime retentionExpire, RetentionOption retentionOption, string reference, List<DeviceResult> deviceResults)
        {
            try
            {
                // Every DateTime is converted with ToUniversalTime, which treats Local and
                // Unspecified kinds as local time and leaves Utc values as they are.
                MarkedDataResult markedDataResult = await _serverCommandController.MarkedDataCreateAsync(serverId, markedDataId, deviceIds, timeStart.ToUniversalTime(), timeStart.ToUniversalTime(), timeEnd.ToUniversalTime(), reference, headline, description, MarkedDataTypes.MarkedData, true, retentionExpire.ToUniversalTime(), retentionOption).ConfigureAwait(true);
                // The call name appears only in the message used when no result object comes back.
                return ProcessMarkedDataResult(markedDataResult, deviceIds, deviceResults, "MarkedDataCreate");
            }
            catch (Exception ex)
            {
                // A TimeoutException wrapped as the inner exception returns Timeout without adding
                // any device entries. Any other failure, including a timeout thrown directly
                // rather than wrapped, marks every device in this server's group as Error with the
                // exception message.
                if (ex.InnerException is TimeoutException)
                {
                    return ResultType.Timeout;
                }
                foreach (Guid deviceId in deviceIds)
                {
                    deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageUnexpectedException, ex.Message), DeviceResultType.Error));
                }
                return ResultType.Error;
            }
        }

        /// <summary>
        /// This call updates an existing evidence lock from one that was already defined with the same MarkedDataId and deviceIds.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="deviceIds"></param>
        /// <param name="markedDataId"></param>
        /// <param name="headline"></param>
        /// <param name="description"></param>
        /// <param name="timeStart"></param>
        /// <param name="timeEnd"></param>
        /// <param name="retentionExpire"></param>
        /// <param name="retentionOption"></param>
        /// <param name="reference"></param>
        /// <param name="deviceResults"></param>
        /// <returns></returns>
        private async System.Threading.Tasks.Task<ResultType> MarkedDataUpdate(Guid serverId, IEnumerable<Guid> deviceIds, Guid markedDataId, string headline, string description, DateTime timeStart, DateTime timeEnd, DateTime retentionExpire, RetentionOption retentionOption, string reference, List<DeviceResult> deviceResults)
        {
            try
            {
                // Same request shape as MarkedDataCreate, but it updates the record with
                // markedDataId on this server instead of creating one.
                MarkedDataResult markedDataResult = await _serverCommandController.MarkedDataUpdateAsync(serverId, markedDataId, deviceIds, timeStart.ToUniversalTime(), timeStart.ToUniversalTime(), timeEnd.ToUniversalTime(), reference, headline, description, MarkedDataTypes.MarkedData, true, retentionExpire.ToUniversalTime(), retentionOption).ConfigureAwait(true);
                return ProcessMarkedDataResult(markedDataResult, deviceIds, deviceResults, "MarkedDataUpdate");
            }
            catch (Exception ex)
            {
                // Same handling as in MarkedDataCreate: a wrapped timeout adds no entries, and
                // anything else marks every device in the group as Error.
                if (ex.InnerException is TimeoutException)
                {
                    return ResultType.Timeout;
                }
                foreach (Guid deviceId in deviceIds)
                {
                    deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageUnexpectedException, ex.Message), DeviceResultType.Error));
                }
                return ResultType.Error;
            }
        }

        /// <summary>
        /// This method will delete any marked data for the devices defined
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="markedDataRecords"></param>
        /// <param name="deviceResults"></param>
        /// <returns></returns>
        private async System.Threading.Tasks.Task<ResultType> MarkedDataDelete(Guid serverId, IEnumerable<MarkedData> markedDataRecords, List<DeviceResult> deviceResults)
        {
            bool errorResults = false;
            bool successResults = false;
            try
            {
                // A single request per server deletes all of that server's records; the results
                // are then matched back to each record by Id.
                MarkedDataResult[] markedDataResults = await _serverCommandController.MarkedDataDeleteAsync(serverId, markedDataRecords.Select(md => md.Id)).ConfigureAwait(true);
                foreach (MarkedData markedData in markedDataRecords)
                {
                    // SingleOrDefault gives null when the server returned nothing for a record,
                    // which ProcessMarkedDataResult reports as an Error per device naming
                    // MarkedDataDelete. More than one match throws and is handled by the catch
                    // below.
                    MarkedDataResult markedDataResult = markedDataResults.SingleOrDefault(mdr => mdr.MarkedData.Id == markedData.Id);
                    ResultType markedDataResultType = ProcessMarkedDataResult(markedDataResult, markedData.DeviceIds, deviceResults, "MarkedDataDelete");
                    // Warning sets no flag here either. The same folding rule then applies, so one
                    // record that succeeded plus one that failed gives Warning for this server.
                    switch (markedDataResultType)
                    {
                        case ResultType.Error:
                            errorResults = true;
                            break;
                        case ResultType.Success:
                            successResults = true;
                            break;
                    }
                }

                return errorResults == successResults ? ResultType.Warning : errorResults ? ResultType.Error : ResultType.Success;
            }
            catch (Exception ex)
            {
                // A wrapped timeout returns before any device entry is added. Otherwise every
                // device of every record gets an Error entry, including devices already given an
                // entry by records processed before the exception.
                if (ex.InnerException is TimeoutException)
                {
                    return ResultType.Timeout;
                }

                foreach (MarkedData markedData in markedDataRecords)
                {
                    foreach (Guid deviceId in markedData.DeviceIds)
                    {
                        deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageUnexpectedException, ex.Message), DeviceResultType.Error));
                    }
                }
                return ResultType.Error;
            }
        }

        /// <summary>
        /// This method will take a MarkedDataResult obj and process it into the POCO object
        /// </summary>
        /// <param name="markedDataResult"></param>
        /// <param name="deviceIds"></param>
        /// <param name="deviceResults"></param>
        /// <param name="apiCallName"></param>
        private ResultType ProcessMarkedDataResult(MarkedDataResult markedDataResult, IEnumerable<Guid> deviceIds, List<DeviceResult> deviceResults, string apiCallName)
        {
            // Error is the default; it is returned for a null result and for any status other than
            // Success100 and Success200. This method returns only Error, Warning or Success, never
            // Timeout.
            ResultType returnValue = ResultType.Error;

            if (markedDataResult != null)
            {
                // Faults with ErrorCode 1 are skipped and add no entry; every other fault adds an
                // Error entry.
                foreach (FaultDevice faultDevice in markedDataResult.FaultDevices.Where(fd => fd.ErrorCode != 1))
                {
                    deviceResults.Add(new DeviceResult(_serverConfiguration, faultDevice.DeviceId, BuildErrorMessage(faultDevice), DeviceResultType.Error));
                }
                if (markedDataResult.WarningDevices != null)
                {
                    foreach (WarningDevice warningDevice in markedDataResult.WarningDevices)
                    {
                        deviceResults.Add(new DeviceResult(_serverConfiguration, warningDevice.DeviceId, BuildErrorMessage(warningDevice), DeviceResultType.Warning));
                    }
                }
                // Success100 with no warnings counts as Success even if fault entries were added
                // above. Success100 with warnings, or Success200 with or without them, counts as
                // Warning.
                if (markedDataResult.Status == ResultStatus.Success100 && (markedDataResult.WarningDevices == null || !markedDataResult.WarningDevices.Any()))
                {
                    // all good.
                    returnValue = ResultType.Success;
                }
                else if (markedDataResult.Status == ResultStatus.Success200 || markedDataResult.Status == ResultStatus.Success100)
                {
                    returnValue = ResultType.Warning;
                }
                else
                {
                    // Fill missing device result messages with a generic error status
                    foreach (Guid deviceId in deviceIds)
                    {
                        // The check scans the whole shared list, including entries from earlier
                        // servers or records, so a device that already has any entry does not get
                        // a second one.
                        if (!deviceResults.Any(fd => fd.DeviceId == deviceId))
                        {
                            deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, BuildErrorMessage(markedDataResult.Status), DeviceResultType.Error));
                        }
                    }
                }
            }
            else
            {
                // No result object: every device in the group gets an Error entry naming the API
                // call.
                foreach (Guid deviceId in deviceIds)
                {
                    deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageUnexpectedErrorMethodCall, apiCallName), DeviceResultType.Error));
                }
            }

            // Add missing success result messages
            if (markedDataResult != null && (markedDataResult.Status == ResultStatus.Success100 || markedDataResult.Status == ResultStatus.Success200))
            {
                // For success statuses, devices that still have no entry get a Success entry. For
                // example, devices A, B and C with a fault on B give A Success, B Error and C
                // Success.
                foreach (Guid deviceId in deviceIds)
                {
                    if (!deviceResults.Any(fd => fd.DeviceId == deviceId))
                    {
                        deviceResults.Add(new DeviceResult(_serverConfiguration, deviceId, Strings.ErrorMessageSuccess, DeviceResultType.Success));
                    }
                }
            }

            return returnValue;
        }

        #endregion Process async


        private void UpdateStatusMessage()
        {
            // Chooses the text by ProcessParams.OperationType and, once ProcessResult exists, by
            // its overall ResultType. An OperationType outside the three cases leaves
            // StatusMessage unchanged.
            switch (ProcessParams.OperationType)
            {
                case OperationType.Create:
                    // waiting for a response
                    if (ProcessResult == null)
                    {
                        StatusMessage = Strings.EvidenceLockCreatingMessage;
                    }
                    else
                    {
                        switch (ProcessResult.Result)
                        {
                            case ResultType.Success:
                                StatusMessage = Strings.EvidenceLockCreateSuccess;
                                break;

                            case ResultType.Error:
                                StatusMessage = Strings.EvidenceLockCreateError;
                                break;

                            case ResultType.Warning:
                                StatusMessage = Strings.EvidenceLockCreateWarning;
                                break;

                            case ResultType.Timeout:
                                StatusMessage = Strings.EvidenceLockCreateTimeout;
                                break;
                        }
                    }
                    break;

                case OperationType.Update:
                    // waiting for a response
                    if (ProcessResult == null)
                    {
                        StatusMessage = Strings.EvidenceLockUpdatingMessage;
                    }
                    else
                    {
                        switch (ProcessResult.Result)
                        {
                            case ResultType.Success:
                                StatusMessage = Strings.EvidenceLockUpdateSuccess;
                                break;

                            case ResultType.Error:
                                StatusMessage = Strings.EvidenceLockUpdateError;
                                break;

                            case ResultType.Warning:
                                StatusMessage = Strings.EvidenceLockUpdateWarning;
                                break;

                            case ResultType.Timeout:
                                StatusMessage = Strings.EvidenceLockUpdateTimeout;
                                break;
                        }
                    }
                    break;

                case OperationType.Delete:
                    // waiting for a response
                    if (ProcessResult == null)
                    {
                        StatusMessage = Strings.EvidenceLockDeletingMessage;
                    }
                    else
                    {
                        switch (ProcessResult.Result)
                        {
                            case ResultType.Success:
                                StatusMessage = Strings.EvidenceLockDeleteSuccess;
                                break;

                            case ResultType.Error:
                                StatusMessage = Strings.EvidenceLockDeleteError;
                                break;

                            case ResultType.Warning:
                                StatusMessage = Strings.EvidenceLockDeleteWarning;
                                break;

                            case ResultType.Timeout:
                                StatusMessage = Strings.EvidenceLockDeleteTimeout;
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps fault codes 3 to 10 to fixed localized strings; any other code is formatted into a
        /// generic message that includes the number. Code 1 does not reach here from
        /// ProcessMarkedDataResult, which filters it out.
        /// </summary>
        private static string BuildErrorMessage(FaultDevice faultDevice)
        {
            switch (faultDevice.ErrorCode)
            {
                case 3:
                    return Strings.ErrorMessageFaultErrorCodeRecorderNotFound;
                case 6:
                    return Strings.ErrorMessageFaultErrorCodeUnauthorized;
                case 7:
                    return Strings.ErrorMessageFaultErrorCodeEdgeStoragePlaybackError;
                case 8:
                    return Strings.ErrorMessageFaultErrorDeviceNotFound;
                case 9:
                    return Strings.ErrorMessageFaultErrorFailoverMode;
                case 5:
                    return Strings.ErrorMessageFaultErrorMediaDbFailed;
                case 10:
                    return Strings.ErrorMessageFaultErrorCodeMarkedDataNotSupported;
                case 4:
                    return Strings.ErrorMessageFaultErrorCodeLegacyNotSupported;
                default:
                    return string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageFaultErrorCodeUnknownDevice, faultDevice.ErrorCode);
            }
        }

        /// <summary>
        /// Only warning code 1 has its own string; every other code is formatted into a generic
        /// message that includes the number.
        /// </summary>
        private static string BuildErrorMessage(WarningDevice warningDevice)
        {
            switch (warningDevice.ErrorCode)
            {
                case 1:
                    return Strings.ErrorMessageWarningErrorCodeRecorderOffline;
                default:
                    return string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageWarningUnknownErrorCode, warningDevice.ErrorCode);
            }
        }

        /// <summary>
        /// Success statuses give an empty string, but ProcessMarkedDataResult calls this only in
        /// its non-success branch. Unrecognised statuses are formatted with the enum value.
        /// </summary>
        private static string BuildErrorMessage(ResultStatus resultStatus)
        {
            switch (resultStatus)
            {
                case ResultStatus.Success100:
                case ResultStatus.Success200:
                    return string.Empty;
                case ResultStatus.MarkedDataNotFound:
                    return Strings.ErrorMessageFaultErrorCodeMarkedDataNotFound;
                case ResultStatus.NotLicenced:
                    return Strings.ErrorMessageFaultErrorCodeNotLicensed;
                case ResultStatus.NoFaultRecorderNotFound:
                    return Strings.ErrorMessageFaultErrorCodeRecorderNotFound;
                case ResultStatus.NoFaultAccessDenied:
                    return Strings.ErrorMessageFaultErrorCodeUnauthorized;
                default:
                    return string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageFaultErrorCodeUnknownServer, resultStatus);
            }
        }

        #endregion
    }
}
