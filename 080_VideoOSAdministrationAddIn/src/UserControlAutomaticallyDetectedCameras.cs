/*
 * Shows the automatically detected cameras in a WPF view hosted inside a WinForms tab, and lets
 * the user add selected devices through a wizard, add all selected devices through background
 * setup-info tasks, remove devices, and edit the auto-detect credentials and enabled flag.
 * Activate builds the view model and a background watcher on first use and only refreshes on later
 * activations. Setup responses are marshalled to the UI thread by
 * HardwareSetupInfoSetupResponseReceived, which adds the hardware and reports each device's new
 * state through RefreshAfterAddFunction. ValidateAndSave writes credential and enabled-flag edits
 * back to the management server's auto-detect configuration.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms.Integration;
using Microsoft.Extensions.Logging;
using Infragistics.Win.UltraWinDock;
using VideoOS.Administration.Client;
using VideoOS.Administration.WpfControls;
using VideoOS.Administration.WpfControls.Devices.AutomaticallyDetectedDevices;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Common.Integration.HardwareSetup;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Administration.AddIn.Properties;
using Device = VideoOS.Common.Integration.Configuration.Device;
using DeviceGroup = VideoOS.Common.Integration.Configuration.DeviceGroup;

namespace VideoOS.Administration.AddIn
{
    public class UserControlAutomaticallyDetectedCameras : TabPluginUserControlRecorder
    {
        public UserControlAutomaticallyDetectedCameras()
        {
            InitializeComponent();
            // panel1 exists only after InitializeComponent, so the host is docked and added here,
            // filling the whole panel.
            _elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Controls.Add(_elementHost);
        }

        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            // The tab is offered only when the feature is licensed and nothing is selected,
            // meaning all four selection arrays are null; any selected device, hardware, recorder
            // or group hides it.
            return base.App.FeatureManager.IsFeatureLicensed("AutomaticCameraDiscovery") && devices == null &&
                   hardware == null && recorders == null && deviceGroups == null;
        }

        public override void Activate()
        {
            // The wait cursor is put back in the finally block, so it is restored even if building
            // or refreshing the view throws.
            Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                // A null _viewModel marks the first activation, when the helper, server objects,
                // view model and WPF view are all created once.
                if (_viewModel == null)
                {
                    _helper = new AutomaticallyDetectedCamerasHelper(this, App);
                    VmoClient movClient = new VmoClient(base.App.VmoClient.ServerConnection);
                    _managementServer = movClient.ManagementServer;
                    // The concurrent-objects store gets its own VmoClient on the same server
                    // connection; it is disposed with this control.
                    _detectedDeviceInformationConcurrentObjects = new DetectedDeviceInformationConcurrentObjects(new VmoClient(base.App.VmoClient.ServerConnection));

                    _detectedDevices = _detectedDeviceInformationConcurrentObjects.GetDetectedDeviceInfoAndRefresh(ShowErrorMessage, false);
                    // The toolbox receives the four callbacks it invokes for wizard add, add all,
                    // remove and refresh, and starts enabled only if at least one device was
                    // detected.
                    var toolbox = new DetectedDevicesViewToolboxViewModel(ShowAddHardwareWizard, DoAddAllHardware, RemoveSelectedHardware, RefreshAfterAddFunction, _detectedDevices.Count > 0);
                    // Settings edits call ConfigurationChanged, which marks the tab dirty so
                    // ValidateAndSave runs later.
                    var settings = new DetectedDevicesSettingsViewModel(_detectedDeviceInformationConcurrentObjects.GetDetectedDeviceSettings(true), ConfigurationChanged);

                    _viewModel = new AutomaticallyDiscoveredDevicesViewModel(_detectedDevices, toolbox, settings);
                    var view = new VideoOS.Administration.WpfControls.Devices.AutomaticallyDetectedDevices.AutomaticallyDetectedDevicesView(_viewModel);
                    _elementHost.Child = view;

                    // Fire-and-forget start of the watcher, so Activate returns without waiting
                    // for running setup tasks.
                    WatchRunningTasksAsync();
                }
                else
                {
                    // Later activations reload the device list, and the toolbox's Enabled flag
                    // follows whether any row is checked.
                    RefreshData();
                    _viewModel.DetectedDevicesViewToolboxViewModel.Enabled = _viewModel.AnyAreChecked();
                }
            }
            finally
            {
                Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        private async void WatchRunningTasksAsync()
        {
            // WatchRunningTasks can loop for as long as the shared setup manager runs, so it is
            // started on a thread-pool task.
            await System.Threading.Tasks.Task.Factory.StartNew(WatchRunningTasks);
        }

        private void UpdateStateOnUiThread(AddDetectedDeviceResult result)
        {
            // Invoke is synchronous, so the watcher thread waits until the UI thread has applied
            // the state.
            if (InvokeRequired)
            {
                Invoke(new Action<AddDetectedDeviceResult>(UpdateStateOnUiThread), result);
                return;
            }
            _viewModel.UpdateState(result);
        }

        /// <summary>
        /// Shows tasks already held by the shared setup manager: running ones as Adding, failed
        /// ones as Failed. Then, while the manager runs, it keeps the add/remove buttons off and
        /// registers each finished result, turning the buttons back on once the manager stops.
        /// </summary>
        private void WatchRunningTasks()
        {
            if (Administration.Client.StaticApp.App.HardwareSetupInfoManager.IsRunning)
            {
                foreach (var runningTask in Administration.Client.StaticApp.App.HardwareSetupInfoManager.RunningTasks)
                {
                    UpdateStateOnUiThread(new AddDetectedDeviceResult(runningTask.Value.Address, runningTask.Value.Port,
                        runningTask.Value.RecorderId, DiscoveredDevicesState.Adding));
                }
            }

            foreach (var failedTask in Administration.Client.StaticApp.App.HardwareSetupInfoManager.FailedTasks)
            {
                UpdateStateOnUiThread(new AddDetectedDeviceResult(failedTask.Address, failedTask.Port,
                    failedTask.RecorderId, DiscoveredDevicesState.Failed));
            }

            // Each pass re-disables the buttons, then drains whatever finished results are queued
            // at that moment.
            while (Administration.Client.StaticApp.App.HardwareSetupInfoManager.IsRunning)
            {
                SetEnabled(false);

                var taskResults = Administration.Client.StaticApp.App.HardwareSetupInfoManager.FinishedTasksToRegister;
                HardwareSetupInfoResponseEventArgs taskResult;
                // TryTake removes each result as it is read, so a result is registered once even
                // over many loop passes.
                while (taskResults.TryTake(out taskResult))
                {
                    // Register setup info results
                    HardwareSetupInfoSetupResponseReceived(null, taskResult);
                }
            }
            // Runs only after IsRunning has turned false, which also covers the case where nothing
            // was running.
            SetEnabled(true);
        }

        public override void Deactivate()
        {
            base.Deactivate();
        }

        /// <summary>
        /// Three passes over the server configuration: update or delete server credentials by
        /// matching Id case-insensitively against the view model's string ids, add view model
        /// credentials the server lacks, then sync the enabled flag. Returns true in every path
        /// that completes.
        /// </summary>
        public override bool ValidateAndSave()
        {
            // Save Credentials
            var autoDetectCofig = _managementServer.AutoDetectConfiguration;
            // Deletions are collected first and done after the loop, so the Credentials collection
            // is not changed while it is being enumerated.
            List<Guid> removeIds = new List<Guid>();
            foreach (var cr in autoDetectCofig.Credentials)
            {
                var credential = _viewModel.DetectedDevicesSettingsViewModel.Credentials.FirstOrDefault(i =>
                    i.Id.Equals(cr.Id.ToString(), StringComparison.OrdinalIgnoreCase));
                if (credential != null)
                {
                    //Update existing credential
                    if (!cr.Password.Equals(credential.Password) || !cr.UserName.Equals(credential.UserName))
                    {
                        autoDetectCofig.UpdateCredentials(new Guid(credential.Id), credential.UserName, credential.Password);
                    }
                }
                else
                {
                    // Remove credentials
                    removeIds.Add(cr.Id);
                }
            }
            foreach (var id in removeIds)
            {
                autoDetectCofig.DeleteCredentials(id);
            }
            // Add credentials
            foreach (var cr in _viewModel.DetectedDevicesSettingsViewModel.Credentials)
            {
                // New entries with an empty user name or password are not added, while existing
                // ones are updated whatever their values.
                if (!string.IsNullOrEmpty(cr.Password) && !string.IsNullOrEmpty(cr.UserName))
                {
                    // An entry counts as new when no server credential has its id; it is stored
                    // under a freshly generated Guid rather than its view model id.
                    if (autoDetectCofig.Credentials.FirstOrDefault(c => c.Id.ToString().Equals(cr.Id, StringComparison.OrdinalIgnoreCase)) == null)
                    {
                        autoDetectCofig.AddCredentials(Guid.NewGuid(), cr.UserName, cr.Password);
                    }
                }
            }

            // Update is called only when the enabled flag changed.
            if (autoDetectCofig.Enabled != _viewModel.DetectedDevicesSettingsViewModel.FeatureEnabled)
            {
                autoDetectCofig.Enabled = _viewModel.DetectedDevicesSettingsViewModel.FeatureEnabled;
                autoDetectCofig.Update();
            }

            return true;
        }

        private void ConfigurationChanged()
        {
            // Dirty is set only when the view model itself reports changes, so a setting edited
            // back to its old value does not mark the tab.
            if (_viewModel != null && _viewModel.IsDirty())
            {
                SetDirty();
            }
        }

        public override string HelpTopic => "Recorders_DetectedHardware";

        public override void RefreshData()
        {
            // Reloads the store and hands the new collection to the view model, which rebuilds its
            // rows from it.
            _detectedDevices = _detectedDeviceInformationConcurrentObjects.GetDetectedDeviceInfoAndRefresh(ShowErrorMessage, true);
            _viewModel.Refresh(_detectedDevices);
        }

        /// <summary>
        /// Returns the helper's validation results when the recorder or driver check fails, the add
        /// results when the wizard ends with OK and has hardware to add, and null otherwise. On
        /// Cancel, tasks that failed in the wizard are marked Failed and the data is reloaded.
        /// </summary>
        private ReadOnlyCollection<AddDetectedDeviceResult> ShowAddHardwareWizard(IList<IDetectedDeviceInfo> detectedDeviceInfos)
        {
            if (!_helper.ValidatedSelectedDevices(detectedDeviceInfos, false))
            {
                return null;
            }

            using (var dialog = new DialogHardwareDetectionWizard())
            {
                // The recording server of the first selected device is used for the whole wizard
                // and for adding.
                var recorderId = detectedDeviceInfos[0].RecordingServerId;
                var validation = _helper.ValidateRecorderAndDriver(recorderId, detectedDeviceInfos, true, out var recorder, out var driverSelections);
                if (validation != null)
                {
                    return validation;
                }

                // The wizard's credential list is the helper's per-device selection plus the
                // custom credentials from the settings pane.
                var credentialSelections = GetAllCredentials(detectedDeviceInfos);
                dialog.Initialize(recorderId, Administration.Client.StaticApp.App.ServerCommandResponse, Administration.Client.StaticApp.App.ServerConfigurationManager,
                    App.Logger, HardwareDetectionWizardMode.DetectedAutomatically, credentialSelections, driverSelections, null,
                    detectedDeviceInfos, AdminConfig.GetAutoDetectMaxAddHardwareItems, AdminConfig.HardwareDetectionWizard.SetupInfoCollectMaxThreads,
                    new HostingConfigurationProvider(), Administration.Client.StaticApp.App.ImageList);

                var result = dialog.ShowDialog(this);

                // Add all responsive hardware on Next
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // OK with nothing to add falls through to the final return null.
                    if (dialog.HardwareSetupInfoManager.HardwareToAdd.Count > 0)
                    {
                        return AddHardware(recorder, dialog.HardwareSetupInfoManager.HardwareToAdd);
                    }
                }
                else if (result == System.Windows.Forms.DialogResult.Cancel)
                {
                    if (dialog.HardwareSetupInfoManager != null)
                    {
                        var failedHardware = dialog.HardwareSetupInfoManager.FailedTasks.Select(f => new AddDetectedDeviceResult(f.Address, f.Port, f.RecorderId, DiscoveredDevicesState.Failed));
                        // Update state for hardware that is unresponsive
                        RefreshAfterAddFunction(failedHardware.ToList(), true);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Custom credentials are appended unless a credential with the same user name and password
        /// is already present, compared ordinally and so case-sensitively. With admin/pass present,
        /// a custom admin/Pass is still added, while admin/pass is skipped.
        /// </summary>
        private CredentialSelections GetAllCredentials(IList<IDetectedDeviceInfo> detectedDeviceInfos)
        {
            var credentialSelections = _helper.GetCredentialSelection(detectedDeviceInfos);

            var customCredentialSelections = _helper.GetCustomCredentials(_viewModel.DetectedDevicesSettingsViewModel.Credentials.ToArray());

            foreach (var cr in customCredentialSelections.Items)
            {
                if (!credentialSelections.Items.Any(c => c.Credential.Password.Equals(cr.Credential.Password, StringComparison.Ordinal) &&
                                                         c.Credential.UserName.Equals(cr.Credential.UserName, StringComparison.Ordinal)))
                {
                    credentialSelections.Items.Add(cr);
                }
            }

            return credentialSelections;
        }

        private void ShowErrorMessage(string errorMessage)
        {
            Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, errorMessage, this);
        }

        /// <summary>
        /// If the recorder has no default storage, every item is reported LoadFailed with the
        /// helper's message and nothing is added. Otherwise each item becomes an Added or Failed
        /// result, and the changes are saved once after the loop. A VmoException or
        /// InvalidOperationException is logged and yields null, which callers treat as having no
        /// results.
        /// </summary>
        private ReadOnlyCollection<AddDetectedDeviceResult> AddHardware(VideoOS.Management.VmoClient.RecordingServer recordingServer,
            ReadOnlyCollection<HardwareSetupSettings> hardwareToAdd)
        {
            if (!_helper.TryGetDefaultStorage(recordingServer, true, out var defaultStorageId, out var message))
            {
                return new ReadOnlyCollection<AddDetectedDeviceResult>(hardwareToAdd.Select(d => new AddDetectedDeviceResult(d.Address.Host, d.Address.Port, recordingServer.Id, DiscoveredDevicesState.LoadFailed, message)).ToList());
            }

            List<AddDetectedDeviceResult> addedDeviceResult = new List<AddDetectedDeviceResult>();
            // Add hardware
            try
            {
                Administration.Client.StaticApp.App.HardwareSetupInfoManager.CreateDefaultCameraDeviceGroup();
                var recorder = App.ServerManager.OfflineConfigurationManager.Recorders[recordingServer.Id];
                // A Recorder is built over the recorder's data row in the offline configuration,
                // and new hardware is added through it.
                var tempRecorder = new Recorder(App.ServerManager.OfflineConfigurationManager, (ConfigurationDataSet.RecordersRow)recorder.DataRow);
                _helper.ConfigureHardware(hardwareToAdd);
                foreach (var hardware in hardwareToAdd)
                {
                    // A null from AddNewHardware is the failure signal; the loop goes on with the
                    // remaining items.
                    if (tempRecorder.AddNewHardware(hardware, defaultStorageId) == null)
                    {
                        App.Logger.LogError("Add detected hardware: Adding hardware failed\n{0}", hardware.Address);
                        addedDeviceResult.Add(new AddDetectedDeviceResult(hardware.Address.Host, hardware.Address.Port, recordingServer.Id, DiscoveredDevicesState.Failed, Properties.Forms.MsgBoxHardwareFailedToAdd));
                    }
                    else
                    {
                        addedDeviceResult.Add(new AddDetectedDeviceResult(hardware.Address.Host, hardware.Address.Port, recordingServer.Id, DiscoveredDevicesState.Added));
                    }
                }
                // Saving once after all additions commits them together; it runs on the UI thread
                // through ApplyChanges.
                ApplyChanges();
                return new ReadOnlyCollection<AddDetectedDeviceResult>(addedDeviceResult);
            }
            catch (VmoException ex)
            {
                App.Logger.LogError("Add detected hardware: Adding hardware failed\n{0}", ex);
            }
            catch (InvalidOperationException ex)
            {
                App.Logger.LogError("Add detected hardware: operation failed ", ex);
            }

            return null;
        }

        private void ApplyChanges()
        {
            // SaveChanges has to run on the UI thread, and Invoke blocks the calling thread until
            // it has finished.
            if (InvokeRequired)
            {
                Invoke(new ApplyChangesDelegate(ApplyChanges));
                return;
            }
            SaveChanges();
        }

        /// <summary>
        /// The checks run in order and any failure returns silently. Devices failing the recorder
        /// or driver check are removed from the caller's list and shown as Failed. Every remaining
        /// device becomes a setup-info task carrying every custom credential, is shown as Adding,
        /// and is handed to the shared setup manager.
        /// </summary>
        private void DoAddAllHardware(IList<IDetectedDeviceInfo> detectedDeviceInfos)
        {
            if (!_helper.ValidatedSelectedDevices(detectedDeviceInfos))
                return;
            if (detectedDeviceInfos.Count == 0)
                return;
            if (!_helper.IsSelectedDevicesDistinct(detectedDeviceInfos))
                return;
            if (!_helper.IsAddAllHardwareConfirmed())
                return;

            SetEnabled(false);
            // The recorder ids are a lazy query over the list that the loop below shrinks, so
            // ToList takes a snapshot first to avoid enumerating a changing list.
            var recorderIds = detectedDeviceInfos.Select(i => i.RecordingServerId).Distinct();
            foreach (var recorderId in recorderIds.ToList())
            {
                // The ReadOnlyCollection wraps the live list rather than copying it, so each
                // recorder's validation sees the removals made for earlier recorders.
                var validate = _helper.ValidateRecorderAndDriver(recorderId, new ReadOnlyCollection<IDetectedDeviceInfo>(detectedDeviceInfos), true, out var recorder, out var driverSelections);
                if (validate != null)
                {
                    foreach (var device in validate)
                    {
                        // A failed device is matched by IP address case-insensitively and by
                        // recording server id; if no match exists, it is still reported as Failed.
                        var toRemoveDevice = detectedDeviceInfos.FirstOrDefault(d =>
                            d.IPAddress.Equals(device.IPAddress, StringComparison.OrdinalIgnoreCase) &&
                            d.RecordingServerId.Equals(device.RecordingServerId));
                        if (toRemoveDevice != null)
                        {
                            detectedDeviceInfos.Remove(toRemoveDevice);
                        }
                        RefreshAfterAddFunction(
                            new List<AddDetectedDeviceResult>
                            {
                                new AddDetectedDeviceResult(device.IPAddress, device.Port, device.RecordingServerId,
                                    DiscoveredDevicesState.Failed, device.Message)
                            }, false);
                    }
                }
            }

            // Each remaining device becomes one task carrying its address, port, user name,
            // password, driver number and MAC address.
            var hardwareSetupInfoTasks = detectedDeviceInfos.Select(device => new HardwareSetupInfoTask(
                device.RecordingServerId,
                device.IPAddress,
                device.Port,
                false,
                0,
                device.UserName,
                device.Password,
                string.Empty,
                device.DriverNumber,
                device.MacAddress,
                null)).ToList();

            foreach (var task in hardwareSetupInfoTasks)
            {
                // The custom credentials are fetched again for each task, and all of them are
                // appended to it.
                foreach (var credential in _helper.GetCustomCredentials(_viewModel.DetectedDevicesSettingsViewModel.Credentials.ToArray()).Items)
                {
                    task.Credentials.Add(credential.Credential);
                }
            }

            foreach (var task in hardwareSetupInfoTasks)
            {
                // Devices are shown as Adding before the tasks start, so the UI shows progress at
                // once.
                _viewModel.UpdateState(new AddDetectedDeviceResult(task.Address, task.Port, task.RecorderId, DiscoveredDevicesState.Adding));
            }

            // If validation removed every device, no tasks start and the buttons are turned back
            // on here; otherwise the manager receives SetEnabled to call itself.
            if (hardwareSetupInfoTasks.Count > 0)
            {
                Administration.Client.StaticApp.App.HardwareSetupInfoManager.StartTasksAsync(HardwareSetupInfoSetupResponseReceived,
                    hardwareSetupInfoTasks, SetEnabled);
            }
            else
            {
                SetEnabled(true);
            }
        }

        /// <summary>
        /// The toolbox's Enabled flag follows whether any row is checked, whatever the argument is;
        /// only the three add/remove buttons take the argument. It does nothing before the view
        /// model exists.
        /// </summary>
        private void SetEnabled(bool enabled)
        {
            if (_viewModel != null && _viewModel.DetectedDevicesViewToolboxViewModel != null)
            {
                _viewModel.DetectedDevicesViewToolboxViewModel.Enabled = _viewModel.AnyAreChecked();
                _viewModel.DetectedDevicesViewToolboxViewModel.AddSelectedHardwareEnabled = enabled;
                _viewModel.DetectedDevicesViewToolboxViewModel.AddAllHardwareEnabled = enabled;
                _viewModel.DetectedDevicesViewToolboxViewModel.RemoveHardwareEnabled = enabled;
            }
        }

        private delegate bool HardwareSetupInfoSetupResponseReceivedDelegate(object sender, HardwareSetupInfoResponseEventArgs e);
        /// <summary>
        /// Returns false without doing anything once DeInit has marked the control closing. From
        /// another thread it runs again through Invoke and returns that result. Failed tasks and
        /// statuses other than Succeeded are reported Failed with the task's error message; a
        /// Succeeded task is turned into settings and added as one item.
        /// </summary>
        private bool HardwareSetupInfoSetupResponseReceived(object sender, HardwareSetupInfoResponseEventArgs e)
        {
            if (_isClosing)
                return false;
            if (InvokeRequired)
                return (bool)Invoke(new HardwareSetupInfoSetupResponseReceivedDelegate(HardwareSetupInfoSetupResponseReceived), sender, e);

            var response = e.Response;
            var address = e.Uri;
            // The manager's static method records the response on the task and returns the task's
            // resulting state.
            var status = HardwareSetupInfoManager.HardwareSetupInfoSetupResponseReceived(e.Task, response, address);

            if (status == HardwareSetupInfoTaskState.Failed)
            {
                RefreshAfterAddFunction(
                    new List<AddDetectedDeviceResult>
                    {
                        new AddDetectedDeviceResult(e.Task.Address, e.Task.Port, e.Task.RecorderId,
                            DiscoveredDevicesState.Failed, e.Task.ErrorMessage)
                    }, false);
                return true;
            }

            // Hardware is added one task at a time under _addDeviceLock.
            lock (_addDeviceLock)
            {
                if (status == HardwareSetupInfoTaskState.Succeeded)
                {
                    // Add hardware
                    var result = AddHardware(_managementServer.RecordingServers[e.Task.RecorderId],
                        new ReadOnlyCollection<HardwareSetupSettings>(new List<HardwareSetupSettings>
                        {
                            Administration.Client.StaticApp.App.HardwareSetupInfoManager.ProcessTaskResult(e.Task, true)
                        }))?.FirstOrDefault();

                    // Update new state
                    if (result != null && result.State == DiscoveredDevicesState.Added)
                    {
                        RefreshAfterAddFunction(new List<AddDetectedDeviceResult> { new AddDetectedDeviceResult(e.Task.Address, e.Task.Port, e.Task.RecorderId, DiscoveredDevicesState.Added) }, false);
                    }
                    else
                    {
                        RefreshAfterAddFunction(
                            new List<AddDetectedDeviceResult>
                            {
                                new AddDetectedDeviceResult(e.Task.Address, e.Task.Port, e.Task.RecorderId,
                                    DiscoveredDevicesState.Failed, result?.Message)
                            }, false);
                    }
                }
                else
                {
                    RefreshAfterAddFunction(
                        new List<AddDetectedDeviceResult>
                        {
                            new AddDetectedDeviceResult(e.Task.Address, e.Task.Port, e.Task.RecorderId,
                                DiscoveredDevicesState.Failed, e.Task.ErrorMessage)
                        }, false);
                }
            }
            return true;
        }

        private delegate void RefreshDelegate(IList<AddDetectedDeviceResult> addDevicesResults, bool refreshDataModel);
        /// <summary>
        /// Marshals to the UI thread first. A null list does nothing, even when a reload was asked
        /// for. A result is applied only if its device, looked up by IP address and recording
        /// server id, is still in the store. When refreshDataModel is true, the data is reloaded
        /// and the toolbox's Enabled flag recomputed.
        /// </summary>
        private void RefreshAfterAddFunction(IList<AddDetectedDeviceResult> addDevicesResults, bool refreshDataModel)
        {
            if (InvokeRequired)
            {
                Invoke(new RefreshDelegate(RefreshAfterAddFunction), addDevicesResults, refreshDataModel);
                return;
            }

            if (addDevicesResults == null)
            {
                return;
            }

            foreach (var addDevicesResult in addDevicesResults)
            {
                var device = _detectedDeviceInformationConcurrentObjects.GetDetectedDeviceInfo(addDevicesResult.IPAddress, addDevicesResult.RecordingServerId);
                if (device != null)
                {
                    _viewModel.UpdateState(addDevicesResult);
                }
            }

            if (refreshDataModel)
            {
                RefreshData();
                _viewModel.DetectedDevicesViewToolboxViewModel.Enabled = _viewModel.AnyAreChecked();
            }
        }

        /// <summary>
        /// After the user confirms, each selected device still found in the store is marked Removed
        /// and saved through Update. The list is reloaded only if anything was selected.
        /// </summary>
        private void RemoveSelectedHardware(IList<IDetectedDeviceInfo> selectedDevices)
        {
            if (!_helper.ShowRemoveHardwareWarning())
            {
                return;
            }

            foreach (var selectedDevice in selectedDevices)
            {
                var info = _detectedDeviceInformationConcurrentObjects.GetDetectedDeviceInfo(selectedDevice.IPAddress, selectedDevice.RecordingServerId);
                if (info != null)
                {
                    info.State = AutomaticDiscoveryState.Removed;
                    info.Update();
                }
            }
            if (selectedDevices.Count > 0)
            {
                RefreshData();
            }

            _viewModel.DetectedDevicesViewToolboxViewModel.Enabled = _viewModel.AnyAreChecked();
        }

        private void DockManager_InitializePane(object sender, InitializePaneEventArgs e)
        {
            // Clears each pane's caption as the dock manager initializes it, so the caption set in
            // InitializeComponent is not shown.
            e.Pane.Text = string.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // The control owns the concurrent-objects store created in Activate, so it
                // disposes it here; it is null if the tab was never activated.
                if (_detectedDeviceInformationConcurrentObjects != null)
                {
                    _detectedDeviceInformationConcurrentObjects.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        public override void DeInit()
        {
            base.DeInit();
            // Once this flag is set, HardwareSetupInfoSetupResponseReceived drops any later setup
            // responses.
            _isClosing = true;
        }

        /// <summary>
        /// Layout: panel1 fills the control and is the single pane of a left dock area, which the
        /// dock manager stretches to fill the container.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DockAreaPane dockAreaPane = new DockAreaPane(DockedLocation.DockedLeft, new System.Guid("41bd6927-a404-4756-9c24-e8f0ed5ac4df"));
            DockableControlPane dockableControlPane = new DockableControlPane(new System.Guid("6ea9e1a0-dd42-47b3-94db-fa63e2c1400d"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("41bd6927-a404-4756-9c24-e8f0ed5ac4df"), -1);
            Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
            panel1 = new System.Windows.Forms.Panel();
            DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(components);
            DockManager.InitializePane += DockManager_InitializePane;
            ((System.ComponentModel.ISupportInitialize)DockManager).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(845, 460);
            panel1.TabIndex = 0;
            // 
            // dockableControlPane
            // 
            dockableControlPane.Control = panel1;
            dockableControlPane.OriginalControlBounds = new System.Drawing.Rectangle(91, 3, 326, 262);
            dockableControlPane.Size = new System.Drawing.Size(100, 100);
            dockableControlPane.Text = "System monitor dashboard";
            dockAreaPane.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane});
            dockAreaPane.Size = new System.Drawing.Size(480, 383);
            dockAreaPane.UnfilledSize = new System.Drawing.Size(100, 100);
            DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane});
            DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
            DockManager.HostControl = this;
            DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.ControlAppearance;
            DockManager.LayoutStyle = DockAreaLayoutStyle.FillContainer;
            DockManager.ShowCloseButton = false;
            DockManager.ShowDisabledButtons = false;
            appearance.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance.BackGradientStyle = Infragistics.Win.GradientStyle.DiagonalForward;
            DockManager.SplitterBarAppearance = appearance;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(panel1);
            Name = "UserControlAutomaticallyDetectedCameras";
            Size = new System.Drawing.Size(845, 460);
            ResumeLayout(false);
        }

        /// <summary>
        /// Set by DeInit and read by the response handler, which may be entered from worker
        /// threads.
        /// </summary>
        private bool _isClosing;
        private delegate void ApplyChangesDelegate();
        private VideoOS.Management.VmoClient.ManagementServer _managementServer;
        private AutomaticallyDiscoveredDevicesViewModel _viewModel;
        private AutomaticallyDetectedCamerasHelper _helper;
        /// <summary>
        /// The collection passed to the view model; RefreshData replaces it with the store's
        /// refreshed collection.
        /// </summary>
        private ObservableCollection<IDetectedDeviceInfo> _detectedDevices;
        /// <summary>
        /// Guards the add-hardware block in HardwareSetupInfoSetupResponseReceived.
        /// </summary>
        private readonly object _addDeviceLock = new object();
        /// <summary>
        /// Created with the control, so the constructor can dock it before Activate gives it the
        /// WPF view.
        /// </summary>
        private readonly ElementHost _elementHost = new ElementHost();
        private DetectedDeviceInformationConcurrentObjects _detectedDeviceInformationConcurrentObjects;
        private System.ComponentModel.IContainer components;
        private UltraDockManager DockManager;
        private System.Windows.Forms.Panel panel1;
    }
}
