using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Common.Integration.HardwareSetup;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Validation;
using VideoOS.Administration.WpfControls;
using VideoOS.Administration.WpfControls.Devices.AutomaticallyDetectedDevices;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Provides methods and properties for hardware detection
    /// </summary>
    public class AutomaticallyDetectedCamerasHelper
    {
        private readonly App _app;
        private readonly IUtilsWrapper _utilitiesWrapper;
        private readonly IWin32Window _window;

        /// <summary>
        /// Ctor
        /// </summary>
        public AutomaticallyDetectedCamerasHelper(IWin32Window window, App app)
            : this(window, app, new UtilsWrapper())
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public AutomaticallyDetectedCamerasHelper(IWin32Window window, App app, IUtilsWrapper utilitiesWrapper)
        {
            _window = window;
            _app = app;
            _utilitiesWrapper = utilitiesWrapper;
        }

        /// <summary>
        /// Configures the hardware to add.
        /// </summary>
        /// <param name="hardwareToBeConfigured">The hardware that should be configured.</param>
        public void ConfigureHardware(IEnumerable<HardwareSetupSettings> hardwareToBeConfigured)
        {
            hardwareToBeConfigured.NullCheck();

            foreach (var hardware in hardwareToBeConfigured)
            {
                foreach (var device in hardware.Devices)
                {
                    // Every device flag is overwritten: cameras are enabled and all other device
                    // types disabled, whatever their previous setting.
                    device.Enabled = RegisteredDeviceType.IsCamera(device.DeviceType);
                }
            }
        }

        /// <summary>
        /// Validates that hardware can be detected and the selected drivers are available on the Recording Server.
        /// </summary>
        /// <param name="recorderId">The id of the recording server.</param>
        /// <param name="detectedDevices">The selected discovered hardware.</param>
        /// <param name="showUi">True to display UI when not valid.</param>
        /// <param name="recordingServer">The recording server</param>
        /// <param name="drivers">The drivers available for the detection.</param>
        /// <returns>A list of all camera validation error messages.</returns>
        public ReadOnlyCollection<AddDetectedDeviceResult> ValidateRecorderAndDriver(Guid recorderId, IList<IDetectedDeviceInfo> detectedDevices, bool showUi, out RecordingServer recordingServer, out DriverSelections drivers)
        {
            // Assigned up front because the recorder check can return before drivers is loaded.
            drivers = null;

            // The recorder must be online and known before its drivers can be queried, so this
            // check runs first.
            recordingServer = ValidateRecorder(recorderId, showUi, out var errorMessage, out var state);
            if (recordingServer == null)
            {
                // One result per selected device, all sharing the recorder's state and message. An
                // empty selection yields an empty collection, and drivers stays null.
                return new ReadOnlyCollection<AddDetectedDeviceResult>(detectedDevices
                    .Select(d => new AddDetectedDeviceResult(d.IPAddress, d.Port, recorderId, state, errorMessage))
                    .ToList());
            }

            drivers = LoadDrivers(recordingServer, detectedDevices, showUi, out state, out errorMessage);
            if (drivers == null)
            {
                return new ReadOnlyCollection<AddDetectedDeviceResult>(detectedDevices
                    .Select(d => new AddDetectedDeviceResult(d.IPAddress, d.Port, recorderId, state, errorMessage))
                    .ToList());
            }

            // Null means both checks passed and drivers has been set. Callers must not read null
            // as a failure.
            return null;
        }

        /// <summary>
        /// Loads the drivers on Recorder
        /// </summary>
        /// <param name="recordingServer">Recording Server object</param>
        /// <param name="driversToLoad">List of drivers that should be validated in recorder</param>
        /// <param name="showUi">If true then UI is shown, otherwise don't show UI</param>
        /// <param name="state">Status of test connection</param>
        /// <param name="message">Error message if available</param>
        /// <returns>DriversSelection is drivers are validated on recorder, otherwise null</returns>
        public DriverSelections LoadDrivers(RecordingServer recordingServer, IList<IDetectedDeviceInfo> driversToLoad, bool showUi, out DiscoveredDevicesState state, out string message)
        {
            // Success and an empty message are what the caller sees when every requested driver is
            // found.
            state = DiscoveredDevicesState.Success;
            message = string.Empty;

            if (recordingServer == null)
            {
                throw new ArgumentNullException(nameof(recordingServer));
            }

            if (driversToLoad == null)
            {
                throw new ArgumentNullException(nameof(driversToLoad));
            }

            var driverSelections = new DriverSelections();

            var driversOnRecorder = recordingServer.GetActiveHardwareDrivers();
            // A null and an empty driver list are handled alike, since no device can be added
            // either way.
            if (driversOnRecorder == null || driversOnRecorder.Length == 0)
            {
                state = DiscoveredDevicesState.NoDriversFound;
                message = Properties.HardwareDetectionResources.MsgBoxNoDriversOnRecordingServer;
                if (showUi)
                {
                    _utilitiesWrapper.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, _window);
                }

                return null;
            }

            foreach (var newDriver in driversToLoad)
            {
                // Devices match only on DriverNumber. The first device whose driver is not active
                // on the recorder rejects the whole selection, so a partial selection is never
                // returned.
                var driver = driversOnRecorder.FirstOrDefault(d => d.DriverNumber == newDriver.DriverNumber);

                if (driver != null)
                {
                    driverSelections.Items.Add(driver.DriverNumber, driver.Name, driver.GroupName, 1, true, true, true);
                    continue;
                }

                state = DiscoveredDevicesState.DriverNotFound;
                message = Properties.HardwareDetectionResources.MsgBoxDriverNotFound;
                if (showUi)
                {
                    _utilitiesWrapper.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, _window);
                }

                return null;
            }

            return driverSelections;
        }

        /// <summary>
        /// Validates the recorder.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <param name="showUi">if set to <c>true</c> [show UI].</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        private RecordingServer ValidateRecorder(Guid recorderId, bool showUi, out string errorMessage, out DiscoveredDevicesState state)
        {
            errorMessage = string.Empty;
            state = DiscoveredDevicesState.Success;

            var recorderStatus = _app.LiveStream.GetRecorderStatus(recorderId);
            // A missing status is treated the same as a recorder that is not online.
            if (recorderStatus == null || recorderStatus.ConnectionStatus != RecorderConnectionStatus.Online)
            {
                errorMessage = Properties.Forms.MsgBoxRecordingServerUnavailable;
                state = DiscoveredDevicesState.RecordingServerUnavailable;
                if (showUi)
                {
                    _utilitiesWrapper.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, _window);
                }
                return null;
            }

            var recordingServer = _app.VmoClient.ManagementServer.RecordingServers[recorderId];
            // The recorder is online but absent from the loaded configuration, so the user is
            // asked to refresh rather than told it is down.
            if (recordingServer == null)
            {
                errorMessage = Properties.AddInResources.MsgBoxMustRefresh;
                state = DiscoveredDevicesState.Refresh;
                if (showUi)
                {
                    _utilitiesWrapper.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, _window);
                }
                return null;
            }

            return recordingServer;
        }

        /// <summary>
        /// Gets the default database for a Recording Server.
        /// </summary>
        /// <param name="recordingServer">The Recording Server.</param>
        /// <param name="showUi">True to display UI when no default database is found, false to supress UI.</param>
        /// <param name="defaultRecordingStorageId">The ID of the default storage for the Recording Server.</param>
        /// <param name="errorMessage">The error message if the default database is not valid</param>
        /// <returns>True if a default database is found, false otherwise.</returns>
        public bool TryGetDefaultStorage(RecordingServer recordingServer, bool showUi, out Guid defaultRecordingStorageId, out string errorMessage)
        {
            errorMessage = string.Empty;
            defaultRecordingStorageId = Guid.Empty;

            if (recordingServer == null)
            {
                throw new ArgumentNullException(nameof(recordingServer));
            }

            // If several storages are flagged as default, the first one in the collection is used.
            var defaultRecordingStorage = recordingServer.RecordingStorages.Cast<RecordingStorage>().FirstOrDefault(rs => rs.IsDefault);
            if (defaultRecordingStorage == null)
            {
                // Unlike the recorder and driver checks, no state is reported here. Only the
                // message and the false result tell the caller what went wrong.
                errorMessage = Properties.AddInResources.MsgBoxHardwareDetectionNoDefaultDatabase + "\n" +
                    Properties.AddInResources.MsgBoxMustRefresh;
                if (showUi)
                {
                    _utilitiesWrapper.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorMessage, _window);
                }
                return false;
            }

            defaultRecordingStorageId = defaultRecordingStorage.Id;
            return true;
        }

        /// <summary>
        /// Validates the selected devices can be added to a Recording Server.
        /// </summary>
        /// <param name="detectedDevices">The selected devices.</param>
        /// <returns>True if the devices can be added, false otherwise.</returns>
        public bool ValidatedSelectedDevices(IList<IDetectedDeviceInfo> detectedDevices)
        {
            return ValidatedSelectedDevices(detectedDevices, true);
        }

        /// <summary>
        /// Validates the selected devices can be added to a Recording Server.
        /// </summary>
        /// <param name="detectedDevices">The selected devices.</param>
        /// <param name="allowMultipleRecordingServers">If false then device must be connected to same recorder.</param>
        /// <returns>True if the devices can be added, false otherwise.</returns>
        public bool ValidatedSelectedDevices(IList<IDetectedDeviceInfo> detectedDevices, bool allowMultipleRecordingServers)
        {
            if (detectedDevices == null)
            {
                throw new ArgumentNullException(nameof(detectedDevices));
            }

            // An empty selection is always reported to the user, because these selection checks
            // have no flag to suppress UI.
            if (detectedDevices.Count == 0)
            {
                _utilitiesWrapper.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxNoDiscoveredDevicesSelected, _window);
                return false;
            }

            // The first device's recorder is the reference for every other device. With multiple
            // recorders allowed, only emptiness is checked.
            var recordingServerId = detectedDevices.First().RecordingServerId;

            if (!allowMultipleRecordingServers && detectedDevices.Any(d => d.RecordingServerId != recordingServerId))
            {
                _utilitiesWrapper.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxDiscoveredDevicesSelected_MultiRecorder, _window);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether the camers all have unique MAC addresses.
        /// </summary>
        /// <param name="detectedDevices">The list of devices</param>
        /// <returns>True if unique, false otherwise</returns>
        public bool IsSelectedDevicesDistinct(IList<IDetectedDeviceInfo> detectedDevices)
        {
            if (detectedDevices == null)
            {
                throw new ArgumentNullException(nameof(detectedDevices));
            }

            var deviceMacs = new List<string>();
            foreach (var camera in detectedDevices)
            {
                // MAC addresses use ordinal, case-sensitive string equality. The same address in
                // different letter case counts as distinct, and two null addresses count as a
                // duplicate.
                if (deviceMacs.Contains(camera.MacAddress))
                {
                    // The message names the IP address of the later device carrying the repeated
                    // MAC. Checking stops at the first repeat.
                    _utilitiesWrapper.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxDeviceSelectedOnMultipleRecorders, camera.IPAddress), _window);
                    return false;
                }
                deviceMacs.Add(camera.MacAddress);
            }

            return true;
        }

        /// <summary>
        /// Gets the custom credentials.
        /// </summary>
        /// <param name="customCredentials">The custom credentials.</param>
        /// <returns>CredentialSelections</returns>
        public CredentialSelections GetCustomCredentials(IEnumerable<DetectedDevicesCredential> customCredentials)
        {
            customCredentials.NullCheck();

            var driverCredentials = new CredentialSelections();

            foreach (var credential in customCredentials)
            {
                // No duplicate check here. Every supplied credential becomes an enabled selection,
                // in input order.
                driverCredentials.Items.Add(new CredentialSelection(true, new Credential(credential.UserName, credential.Password)));
            }

            return driverCredentials;
        }

        /// <summary>
        /// Gets the device credential associated with the list of discovered devices.
        /// </summary>
        /// <param name="detectedDevices">The detected devices.</param>
        /// <returns>CredentialSelections</returns>
        public CredentialSelections GetCredentialSelection(IList<IDetectedDeviceInfo> detectedDevices)
        {
            if (detectedDevices == null)
            {
                throw new ArgumentNullException(nameof(detectedDevices));
            }

            var deviceCredentialSelections = new CredentialSelections();

            foreach (var deviceInfo in detectedDevices)
            {
                var credential = new Credential(deviceInfo.UserName, deviceInfo.Password);

                // Identical user name and password pairs, compared ordinally and case-sensitively,
                // are added once. The first occurrence keeps its place in the order.
                if (!deviceCredentialSelections.Items.Any(c => c.Credential.Password.Equals(credential.Password, StringComparison.Ordinal) && c.Credential.UserName.Equals(credential.UserName, StringComparison.Ordinal)))
                {
                    deviceCredentialSelections.Items.Add(new CredentialSelection(true, credential));
                }
            }

            return deviceCredentialSelections;
        }

        /// <summary>
        /// Shows the warning.
        /// </summary>
        public bool ShowRemoveHardwareWarning()
        {
            // Only an explicit Yes returns true. Any other answer counts as declining.
            if (_utilitiesWrapper.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, Properties.HardwareDetectionResources.MsgBoxDetectedHardwareRemoveWarning, _window) == DialogResult.Yes)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows the warning that asks user if all discovered hardware should be selected to be added.
        /// </summary>
        public bool IsAddAllHardwareConfirmed()
        {
            // Only an explicit Yes confirms adding all hardware.
            if (_utilitiesWrapper.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, Properties.HardwareDetectionResources.MsgBocAddAllHardwareConfirmation, _window) == DialogResult.Yes)
            {
                return true;
            }

            return false;
        }
    }
}
