/*
 * Backs the firmware update wizard with data and actions. It answers questions about recorders and
 * their hardware from the ConfigurationManager and builds HardwareObjectDetails with manufacturer,
 * model, MAC and support flag. UpgradeHardwareFirmware connects a ServerManager and uploads the
 * firmware once through FileUpload. It then stamps the resulting file id on every operation and
 * polls one upgrade task per hardware until each finishes, reporting progress and results through
 * the caller's handlers. The hardware and driver lists gathered at construction serve only the MAC
 * lookup; the other queries read current configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Administration.Client;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Integration.Command;
using VideoOS.Administration.AddIn.Util;

namespace VideoOS.Administration.AddIn.RecorderAddIn.FirmwareUpdate
{
    /// <summary>
    /// The wizard receives an instance of this class through RunWizard and calls back into it for
    /// lookups and for the upgrade itself.
    /// </summary>
    public class FirmwareUpdateHandler: IFirmwareUpdateHandler
    {
        private readonly VmoClient _vmoClient;
        private readonly LiveStream _liveStream;
        private readonly Guid _selectedHardwareId;
        private readonly ConfigurationManager _configManager;
        private readonly IWin32Window _owner;
        /// <summary>
        /// Hardware from every recorder, keyed by hardware id, captured once when the handler is
        /// built.
        /// </summary>
        private readonly Dictionary<Guid, IPHardware> _hardwareInfos;
        /// <summary>
        /// Active drivers of every recorder, captured once, and used only for manufacturer names in
        /// MAC lookups.
        /// </summary>
        private readonly HardwareDriver[] _driverInfos;

        /// <summary>
        /// Both collections are built eagerly. ToDictionary throws ArgumentException if two
        /// recorders list hardware with the same id.
        /// </summary>
        public FirmwareUpdateHandler(VmoClient vmoClient, IWin32Window owner, ConfigurationManager configManager, Guid selectedHardwareId, Guid selectedRecorderId, LiveStream liveStream)
        {
            _vmoClient = vmoClient;
            PreselectedRecorder = selectedRecorderId;
            _selectedHardwareId = selectedHardwareId;
            _configManager = configManager;
            _liveStream = liveStream;
            _owner = owner;
            _hardwareInfos = InitializeHardwareCollectionFromConfigurationManager(configManager).ToDictionary(iphw => iphw.ID);
            _driverInfos = InitializeDriverCollectionFromConfigurationManager(configManager);
        }

        public bool RunWizard(IWin32Window owner, IEnumerable<IPHardware> fixedSelection)
        {
            return FirmwareUpdateHelper.RunWizard(owner, this, fixedSelection);
        }

        public IEnumerable<Guid> PreselectedHardware
        {
            get
            {
                // An empty Guid means no hardware was selected, which yields an empty sequence
                // rather than a one-item one.
                if (_selectedHardwareId != Guid.Empty)
                {
                    return new[] { _selectedHardwareId };
                }
                return Enumerable.Empty<Guid>();
            }
        }

        public Guid PreselectedRecorder { get; }

        private static List<IPHardware> InitializeHardwareCollectionFromConfigurationManager(ConfigurationManager configManager)
        {
            var hardwares = new List<IPHardware>();

            foreach (var recorder in configManager.Recorders.Values.OfType<Recorder>())
            {
                hardwares.AddRange(recorder.Hardware);
            }

            return hardwares;
        }

        private static HardwareDriver[] InitializeDriverCollectionFromConfigurationManager(ConfigurationManager configManager)
        {
            var drivers = new List<HardwareDriver>();

            foreach (var recorder in configManager.Recorders.Values.OfType<Recorder>())
            {
                var hardwareDrivers = GetActiveDrivers(recorder.ID);
                drivers.AddRange(hardwareDrivers);
            }

            return drivers.ToArray();
        }

        public bool CheckPreselectedRecorderAvailable()
        {
            try
            {
                // The indexer's result is null-checked, and a VmoException is rewrapped as
                // FirmwareUpdateException, the same pattern the following checks use.
                var recorder = _configManager.Recorders[PreselectedRecorder];

                return recorder != null;
            }
            catch (VmoException e)
            {
                throw new FirmwareUpdateException(e.Message, e);
            }
        }

        public bool CheckPreselectedHardwareAvailable()
        {
            try
            {
                var recorder = _configManager.Recorders[PreselectedRecorder];

                // True only when the recorder exists and one of its hardware entries has the
                // preselected id.
                return recorder != null && recorder.Hardware.Any(hw => hw.ID == _selectedHardwareId);
            }
            catch (VmoException e)
            {
                throw new FirmwareUpdateException(e.Message, e);
            }
        }

        public bool CheckPreselectedRecorderHasHardware()
        {
            try
            {
                var recorder = _configManager.Recorders[PreselectedRecorder];

                return recorder != null && recorder.Hardware.Any();
            }
            catch (VmoException e)
            {
                throw new FirmwareUpdateException(e.Message, e);
            }
        }

        public IEnumerable<HardwareObjectDetails> FindHardware(Guid recorderId)
        {
            try
            {
                var recorder = _configManager.Recorders[recorderId];

                if (recorder != null)
                {
                    var activeDrivers = GetActiveDrivers(recorderId);
                    // Drivers are fetched once per recorder and shared across all its hardware.
                    // The Select is lazy, so GetDetails runs when the caller enumerates the
                    // result, after this method has returned.
                    return recorder.Hardware.Select((x) =>
                    {
                        return GetDetails(x, activeDrivers);
                    });
                }

                return Array.Empty<HardwareObjectDetails>();
            }
            catch (VmoException e)
            {
                throw new FirmwareUpdateException(e.Message, e);
            }
        }

        public IEnumerable<RecorderObjectDetails> FindRecorders()
        {
            try
            {
                // Also lazy: the details are built as the caller enumerates.
                var recorders = _configManager.Recorders.Values.OfType<Recorder>().Select(GetRecorderDetails);

                return recorders;
            }
            catch (VmoException e)
            {
                throw new FirmwareUpdateException(e.Message, e);
            }
        }

        public bool RecorderIsOnline(Guid id)
        {
            // Online means the live stream reports the recorder as both attached and connected.
            return _liveStream.RecorderIsAttachedAndConnected(id);
        }

        public HardwareObjectDetails HardwareToHardwareDetails(IPHardware hardware)
        {
            // A null hardware yields null rather than an exception.
            if (hardware != null)
            {
                var activeDrivers = GetActiveDrivers(hardware.IDRecorder);
                return GetDetails(hardware, activeDrivers);
            }

            return null;
        }

        private static HardwareDriver[] GetActiveDrivers(Guid recorderId)
        {
            // Uses the application-wide client, not the instance's _vmoClient. The result is null
            // when the indexer yields no recording server.
            var recorder = StaticApp.App.VmoClient.ManagementServer.RecordingServers[recorderId];
            return recorder?.GetActiveHardwareDrivers();
        }

        /// <summary>
        /// Checks its arguments, then opens a server connection that lives for the whole upgrade.
        /// It uploads the file once for all operations and only then starts the per-hardware
        /// upgrades, which all use the same file id.
        /// </summary>
        public void UpgradeHardwareFirmware(IEnumerable<FirmwareUpdateOperation> operations, IProgress<FirmwareUpdateOperationProgressInfo> progressHandler, IResult<FirmwareUpdateOperationResult> resultHandler)
        {
            if (operations == null)
            {
                throw new ArgumentNullException(nameof(operations));
            }
            if (progressHandler == null)
            {
                throw new ArgumentNullException(nameof(progressHandler));
            }
            if (resultHandler == null)
            {
                throw new ArgumentNullException(nameof(resultHandler));
            }

            // The connection is keyed on the management server's id and must be connected and
            // started before FileUpload can send commands.
            var serverManager = new ServerManager(_vmoClient.ManagementServer.Id);
            try
            {
                var homeSiteConnectionInfo = StaticApp.App.HomeSiteConnectionInfo;
                serverManager.Connect(homeSiteConnectionInfo);
                serverManager.Start(_owner);

                var uploadedFileId = FileUpload.UploadFileToServer(serverManager, operations, progressHandler, resultHandler);

                // An empty id means the upload did not finish. Any error has already gone to
                // resultHandler, so the upgrade step is skipped.
                if (string.IsNullOrEmpty(uploadedFileId))
                {
                    return;
                }

                // Must happen before UpdateSelectedHardware, because each WorkItem copies
                // FirmwareFileId when it is created.
                foreach (var operation in operations)
                {
                    operation.FirmwareFileId = uploadedFileId;
                }

                UpdateSelectedHardware(operations, progressHandler, resultHandler);
            }
            finally
            {
                // Disconnect and dispose run on every path, including failed uploads and
                // exceptions.
                serverManager.Disconnect();
                serverManager.Dispose();
            }
        }

        /// <summary>
        /// Drives all upgrades in rounds on the calling thread. The first round starts a task for
        /// each real operation, and later rounds refresh each task and act on its status. An item
        /// leaves the set once it has a final result or an error; rounds repeat every 250 ms until
        /// the set is empty.
        /// </summary>
        private void UpdateSelectedHardware(IEnumerable<FirmwareUpdateOperation> operations, IProgress<FirmwareUpdateOperationProgressInfo> progressHandler, IResult<FirmwareUpdateOperationResult> resultHandler)
        {
            var allUpgrades = new Dictionary<Guid, WorkItem>();

            foreach (var op in operations)

            {
                // Keyed by hardware id, so Dictionary.Add throws if two operations target the same
                // hardware.
                allUpgrades.Add(op.HardwareId, new WorkItem(op));
            }

            while (allUpgrades.Count > 0)
            {
                // Iterates over a copy so finished items can be removed from the dictionary inside
                // the loop without breaking the enumeration.
                foreach (var item in new List<WorkItem>(allUpgrades.Values))
                {
                    try
                    {
                        // Looking the hardware up each round means hardware deleted mid-upgrade is
                        // caught by the InvalidOperationException handler below and reported as an
                        // error.
                        var hw = _vmoClient.Repositories.GetObjectById<Hardware>(item.HardwareId, false);
                        if (hw == null)
                        {
                            throw new InvalidOperationException(FirmwareUpdateResources.HardwareNotFoundError);
                        }

                        // The first round only starts the task. Its status is first examined in
                        // the next round, after the sleep.
                        if (item.FirmwareUpgradeTask == null && !item.Operation.IsVirtual)
                        {
                            item.FirmwareUpgradeTask = hw.HardwareFirmwareUpgrade(item.FileId);
                        }
                        else
                        {
                            if (item.Operation.IsVirtual == false)
                            {
                                var firmwareUpgradeTask = item.FirmwareUpgradeTask;
                                firmwareUpgradeTask?.Refresh();

                                // Failed and unexpected statuses end the item with an error.
                                // Succeeded ends it with a success or warning result, Inactive
                                // keeps waiting silently, and InProgress forwards the task's own
                                // percentage.
                                switch (firmwareUpgradeTask.Status)
                                {
                                    case AsyncTaskStatus.Failed:
                                        resultHandler.Report(FirmwareUpdateOperationResult.ErrorResult(item.Operation, MapTaskErrorCodeToMessage(firmwareUpgradeTask.ErrorResult.ErrorCode)));
                                        item.Finish = true;
                                        break;
                                    case AsyncTaskStatus.Succeeded:
                                        // A non-zero warning code is reported as a warning that
                                        // nothing changed and marks the operation as not
                                        // succeeded. The new version is still recorded below.
                                        if (firmwareUpgradeTask.SuccessResult.WarningCode != 0) // warning code value from VmoAsyncTaskResultWarningCodes CommonServer
                                        {
                                            var result = FirmwareUpdateOperationResult.WarningResult(item.Operation, FirmwareUpdateResources.Message_WarningNotChanged);
                                            resultHandler.Report(result);
                                            item.Operation.OperationSucceeded = false;
                                        }
                                        else
                                        {
                                            var result = FirmwareUpdateOperationResult.SuccessResult(item.Operation);
                                            resultHandler.Report(result);
                                            item.Operation.OperationSucceeded = true;
                                        }

                                        item.Operation.NewFirmwareVersion = firmwareUpgradeTask.SuccessResult.NewFirmwareVersion;
                                        item.Finish = true;
                                        break;
                                    case AsyncTaskStatus.Inactive:
                                        break;
                                    case AsyncTaskStatus.InProgress:
                                        progressHandler.Report(
                                            new FirmwareUpdateOperationProgressInfo(
                                                item.Operation,
                                                FirmwareUpdateOperations.None,
                                                FirmwareUpdateOperations.FirmwareUpgrade,
                                                firmwareUpgradeTask.PercentCompleted));
                                        break;
                                    default:
                                        resultHandler.Report(FirmwareUpdateOperationResult.ErrorResult(item.Operation, FirmwareUpdateResources.UnexpectedTaskError));
                                        item.Finish = true;
                                        break;
                                }
                            }
                            
                            // A virtual operation never gets a task and is finished in its first
                            // round without any result being reported.
                            if (item.Operation.IsVirtual == true)
                            {
                                item.Finish = true;
                            }
                        }
                    }
                    catch (VmoException e)
                    {
                        // Each of these three exception types ends only the current item,
                        // reporting its message, so the other upgrades keep running.
                        resultHandler.Report(FirmwareUpdateOperationResult.ErrorResult(item.Operation, e.Message));
                        item.Finish = true;
                    }
                    catch (NotSupportedException e)
                    {
                        resultHandler.Report(FirmwareUpdateOperationResult.ErrorResult(item.Operation, e.Message));
                        item.Finish = true;
                    }
                    catch (InvalidOperationException e)
                    {
                        resultHandler.Report(FirmwareUpdateOperationResult.ErrorResult(item.Operation, e.Message));
                        item.Finish = true;
                    }

                    // Removal only affects the dictionary; the copy being iterated is unchanged.
                    if (item.Finish)
                    {
                        allUpgrades.Remove(item.HardwareId);

                        if (item.FirmwareUpgradeTask != null)
                        {
                            try
                            {
                                // The server task is cleaned up once the item is done, whatever
                                // its outcome.
                                item.FirmwareUpgradeTask.Cleanup();
                            }
                            catch (VmoException)
                            {
                                // Ignore error on cleanup. If the operation was a success then we need to continue.
                            }
                        }
                    }
                }

                // Sleeps only when work remains, so the method returns as soon as the last item
                // finishes.
                if (allUpgrades.Count > 0)
                {
                    System.Threading.Thread.Sleep(250);
                }
            }
        }

        /// <summary>
        /// Combines hardware fields with the manufacturer from the driver list, the model, the MAC
        /// and the support flag. One constructor field is always passed as an empty string.
        /// </summary>
        private static HardwareObjectDetails GetDetails(IPHardware hardware, HardwareDriver[] activeDrivers)
        {
            var manufacturer = GetManufacturerName(hardware, activeDrivers);
            var model = GetModelName(hardware);
            var supported = FirmwareUpdateHelper.DetermineFirmwareUpdateSupport(hardware);

            return new HardwareObjectDetails(
                            hardware.ID,
                            hardware.IDRecorder,
                            hardware.Name,
                            hardware.Recorder.Name,
                            hardware.Uri.ToString(),
                            manufacturer,
                            model,
                            FirmwareUpdateHelper.GetMacAddress(hardware),
                            hardware.LoginID,
                            string.Empty,
                            supported);
        }

        /// <summary>
        /// Returns the group name of the first active driver whose number matches the hardware's
        /// driver number. When drivers are null or empty, no driver matches, or the name is empty
        /// or "ONVIF" in any letter case, it returns the generic OtherManufacturers text instead.
        /// </summary>
        private static string GetManufacturerName(IPHardware hardware, HardwareDriver[] activeDrivers)
        {
            var manufacturer = string.Empty;
            if (activeDrivers != null && activeDrivers.Length > 0)
            {
                manufacturer = activeDrivers.Where(x => x.DriverNumber == hardware.DriverNumber).Select(x => x.GroupName).FirstOrDefault();
            }

            if (string.IsNullOrEmpty(manufacturer) || manufacturer.Equals("ONVIF",System.StringComparison.OrdinalIgnoreCase))
            {
                manufacturer = FirmwareUpdateResources.OtherManufacturers;
            }

            return manufacturer;
        }

        private static string GetModelName(IPHardware hardware)
        {
            if (hardware == null)
            {
                return string.Empty;
            }

            // A null model becomes an empty string, so the details never carry null here.
            return FirmwareUpdateHelper.GetModel(hardware) ?? string.Empty;
        }

        private static RecorderObjectDetails GetRecorderDetails(Recorder recorder)
        {
            return new RecorderObjectDetails(recorder.ID, recorder.Name);
        }

        /// <summary>
        /// Maps a task's numeric error code to a display message. Any code not listed falls back to
        /// the unknown-error message.
        /// </summary>
        private static string MapTaskErrorCodeToMessage(int errorCode)
        {
            switch (errorCode)
            {
                case 66101:
                    return FirmwareUpdateResources.Message_ErrorCannotOpenFile;
                case 66102:
                    return FirmwareUpdateResources.Message_ErrorNetwork;
                case 66103:
                    return FirmwareUpdateResources.Message_ErrorReconnecting;
                case 66104:
                    return FirmwareUpdateResources.Message_ErrorFirmwareRejected;
                case 66105:
                    return FirmwareUpdateResources.Message_ErrorAlreadyRunning;
                case 66106:
                    return FirmwareUpdateResources.Message_ErrorUnsupported;
                case 60144:
                    return FirmwareUpdateResources.Message_Timeout;
                default:
                    return FirmwareUpdateResources.Message_ErrorUnknown;
            }
        }

        /// <summary>
        /// Searches the hardware snapshot taken at construction, not the current configuration,
        /// comparing MAC strings case-insensitively. Manufacturer names come from the cached driver
        /// list, and the result is lazy.
        /// </summary>
        public IEnumerable<HardwareObjectDetails> FindHardwareByMac(string hardwareMac)
        {
            return
                _hardwareInfos.Values
                    .Where(iphw => string.Equals(FirmwareUpdateHelper.GetMacAddress(iphw), hardwareMac, StringComparison.OrdinalIgnoreCase))
                    .Select(iphw => GetDetails(iphw, _driverInfos));
        }

        /// <summary>
        /// Tracks one hardware upgrade across polling rounds: the operation, its server task once
        /// started, and whether it is finished.
        /// </summary>
        private class WorkItem
        {
            public Guid HardwareId => Operation.HardwareId;
            public FirmwareUpdateOperation Operation { get; private set; }
            public FirmwareUpgradeTask FirmwareUpgradeTask { get; set; }
            public string FileId { get; }
            public bool Finish { get; set; }

            public WorkItem(FirmwareUpdateOperation firmwareUpdateOperation)
            {
                Operation = firmwareUpdateOperation;
                // The file id is copied at construction, so it must already be set on the
                // operation when the WorkItem is built.
                FileId = firmwareUpdateOperation.FirmwareFileId;
                Finish = false;
            }
        }
    }
}
