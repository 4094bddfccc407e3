/*
 * Shows and edits the recording settings of one or more devices of the same type. AcceptControls
 * decides whether the page applies. Activate calls RefreshData, which loads the RecordingDevice
 * objects by ID and fills the controls while _loading is set. Every control reports changes to
 * Control_ValueChanged, which keeps enabled states in step and marks the page dirty.
 * ValidateAndSave checks the values and then writes them to each loaded device, calling Update on
 * each one.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;
using CameraDevice = VideoOS.Management.VmoClient.CameraDevice;
using RecordingDevice = VideoOS.Management.VmoClient.RecordingDevice;
using VmoException = VideoOS.Management.VmoClient.VmoException;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The Record tab of the selected devices: the recording settings that the configuration report
    /// lists (recording, frame rate, key frames only and related devices for cameras, pre-buffer,
    /// manual recording timeout, edge storage), shown from the first device and saved to every
    /// selected device. RefreshData reads them again from the server, which is why the screens leave
    /// this page out of the refresh that comes before a save.
    /// </summary>
    public class UserControlRecord : TabPluginUserControlRecorder
    {
        /// <summary>
        /// Null after a failed load or a count mismatch; ValidateAndSave then writes nothing and
        /// returns true.
        /// </summary>
        private RecordingDevice[] _recordingDevices;
        /// <summary>
        /// True only while RefreshData copies server values into the controls, so the change events
        /// they raise do not mark the page dirty.
        /// </summary>
        private bool _loading;
        private FlowLayoutPanel panel;
        private CheckBox chkRecordingEnabled;
        private NumericUpDown numRecordingFramerate;
        private CheckBox chkRecordKeyframesOnly;
        private CheckBox chkRecordOnRelatedDevices;
        private CheckBox chkPrebufferEnabled;
        private NumericUpDown numPrebufferSeconds;
        private CheckBox chkManualRecordingTimeoutEnabled;
        private NumericUpDown numManualRecordingTimeoutMinutes;
        private CheckBox chkEdgeStorageEnabled;

        public UserControlRecord()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The client profile's element of the Record tab of the first device's type.
        /// </summary>
        public override string ID
        {
            get
            {
                // Empty for no devices or for a type outside the four checked here; AcceptControls
                // then rejects the selection through its ID.Length test.
                if (Devices == null || Devices.Length == 0)
                    return "";
                if (RegisteredDeviceType.IsCamera(Devices[0].DeviceType))
                    return UIElementIds.CamerasRecord;
                if (RegisteredDeviceType.IsAudioInput(Devices[0].DeviceType))
                    return UIElementIds.AudioInputRecord;
                if (RegisteredDeviceType.IsAudioOutput(Devices[0].DeviceType))
                    return UIElementIds.AudioOutputRecord;
                if (RegisteredDeviceType.IsMetadata(Devices[0].DeviceType))
                    return UIElementIds.MetadataRecord;
                return "";
            }
        }

        public override string TabText => ConfigReportResources.Record;

        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            base.AcceptControls(devices, hardware, recorders, deviceGroups);
            // Devices alone, all of one type, whose type records and whose tab the profile shows.
            return devices != null && devices.Length > 0 && hardware == null && recorders == null
                && devices.All(d => d.DeviceType == devices[0].DeviceType) && ID.Length > 0
                && StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible(ID);
        }

        public override void Activate()
        {
            RefreshData();
        }

        public override void RefreshData()
        {
            try
            {
                _recordingDevices = StaticApp.App.VmoClient.Repositories.GetObjectsByIds<RecordingDevice>(Devices.Select(d => d.ID).ToArray(), true);
            }
            catch (VmoException vmoEx)
            {
                // The page stays disabled and keeps no devices, so a later save is a no-op; the
                // exception is rethrown only when ShowExceptionCheck4Rethrow asks for it.
                _recordingDevices = null;
                Enabled = false;
                if (StaticApp.App.ShowExceptionCheck4Rethrow(vmoEx))
                    throw;
                return;
            }
            // If, say, three IDs yield two objects, the user is told to refresh and the page is
            // disabled, so a save never writes to only some of the selection.
            if (_recordingDevices.Length != Devices.Length)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxMustRefresh, this);
                _recordingDevices = null;
                Enabled = false;
                return;
            }

            Enabled = true;
            _loading = true;
            try
            {
                // Matched by ID rather than by array position, so the order of the returned
                // objects does not matter; First throws if no ID matches.
                RecordingDevice first = _recordingDevices.First(d => d.Id == Devices[0].ID);
                CameraDevice camera = first as CameraDevice;
                chkRecordingEnabled.Checked = first.RecordingEnabled;
                // Parent is the row that AddNumeric built, so the label and value are hidden
                // together for devices that are not cameras.
                numRecordingFramerate.Parent.Visible = chkRecordKeyframesOnly.Visible = chkRecordOnRelatedDevices.Visible = camera != null;
                if (camera != null)
                {
                    // Math.Min keeps the value at or below Maximum, which NumericUpDown.Value
                    // requires.
                    numRecordingFramerate.Value = Math.Min(numRecordingFramerate.Maximum, (decimal)camera.RecordingFramerate);
                    chkRecordKeyframesOnly.Checked = camera.RecordKeyframesOnly;
                    chkRecordOnRelatedDevices.Checked = camera.RecordOnRelatedDevices;
                }
                chkPrebufferEnabled.Checked = first.PrebufferEnabled;
                // Negative server values are shown as 0 (-5 becomes 0), the default Minimum of the
                // control.
                numPrebufferSeconds.Value = Math.Max(0, first.PrebufferSeconds);
                chkManualRecordingTimeoutEnabled.Checked = first.ManualRecordingTimeoutEnabled;
                numManualRecordingTimeoutMinutes.Value = Math.Max(0, first.ManualRecordingTimeoutMinutes);
                // The checkbox's Checked value is still loaded when it is hidden; ValidateAndSave
                // writes it back only under the same licence test.
                chkEdgeStorageEnabled.Visible = StaticApp.App.FeatureManager.IsFeatureLicensed("EdgeStorage");
                chkEdgeStorageEnabled.Checked = first.EdgeStorageEnabled;
                // Called explicitly because a setter that leaves a value unchanged raises no
                // event.
                UpdateEnabledControls();
            }
            finally
            {
                _loading = false;
            }
            // What was just loaded counts as unchanged.
            ClearDirty();
        }

        public override bool ValidateAndSave()
        {
            // Returns true so the caller carries on when there is nothing to write.
            if (!IsDirty || _recordingDevices == null)
                return true;
            // Checking index 0 is enough because AcceptControls admits only one device type.
            if (chkRecordingEnabled.Checked && _recordingDevices[0] is CameraDevice && numRecordingFramerate.Value <= 0)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxRecordFpsError, this);
                return false;
            }
            if (chkRecordingEnabled.Checked && chkPrebufferEnabled.Checked && numPrebufferSeconds.Value <= 0)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxRecordPrebufferSizeError, this);
                return false;
            }

            try
            {
                // Each device is updated in turn, so a failure partway leaves earlier devices
                // saved; the method then returns false with the page still dirty.
                foreach (RecordingDevice recordingDevice in _recordingDevices)
                {
                    recordingDevice.RecordingEnabled = chkRecordingEnabled.Checked;
                    if (recordingDevice is CameraDevice camera)
                    {
                        // The decimal value is converted to double, the type of
                        // RecordingFramerate; the numeric allows two decimal places.
                        camera.RecordingFramerate = (double)numRecordingFramerate.Value;
                        camera.RecordKeyframesOnly = chkRecordKeyframesOnly.Checked;
                        camera.RecordOnRelatedDevices = chkRecordOnRelatedDevices.Checked;
                    }
                    recordingDevice.PrebufferEnabled = chkPrebufferEnabled.Checked;
                    recordingDevice.PrebufferSeconds = (int)numPrebufferSeconds.Value;
                    recordingDevice.ManualRecordingTimeoutEnabled = chkManualRecordingTimeoutEnabled.Checked;
                    recordingDevice.ManualRecordingTimeoutMinutes = (int)numManualRecordingTimeoutMinutes.Value;
                    if (StaticApp.App.FeatureManager.IsFeatureLicensed("EdgeStorage"))
                        recordingDevice.EdgeStorageEnabled = chkEdgeStorageEnabled.Checked;
                    recordingDevice.Update();
                }
            }
            catch (VmoException vmoEx)
            {
                if (StaticApp.App.ShowExceptionCheck4Rethrow(vmoEx))
                    throw;
                return false;
            }
            ClearDirty();
            return true;
        }

        /// <summary>
        /// Every row except the master checkbox follows it, and then each numeric also follows its
        /// own checkbox. With recording on and pre-buffer off, the pre-buffer row is enabled but
        /// its numeric is not. With recording off, the disabled rows disable their numerics
        /// whatever those are set to.
        /// </summary>
        private void UpdateEnabledControls()
        {
            foreach (Control control in panel.Controls)
            {
                if (control != chkRecordingEnabled)
                    control.Enabled = chkRecordingEnabled.Checked;
            }
            numPrebufferSeconds.Enabled = chkPrebufferEnabled.Checked;
            numManualRecordingTimeoutMinutes.Enabled = chkManualRecordingTimeoutEnabled.Checked;
        }

        /// <summary>
        /// Shared by every checkbox and numeric, so enabled states update even during loading, when
        /// only the dirty mark is suppressed.
        /// </summary>
        private void Control_ValueChanged(object sender, EventArgs e)
        {
            UpdateEnabledControls();
            if (!_loading)
                SetDirty(sender, e);
        }

        private CheckBox AddCheckBox(string text)
        {
            // Controls are added in call order, which the top-down panel shows as vertical order.
            CheckBox checkBox = new CheckBox { Text = text, AutoSize = true };
            checkBox.CheckedChanged += Control_ValueChanged;
            panel.Controls.Add(checkBox);
            return checkBox;
        }

        private NumericUpDown AddNumeric(string text, int decimalPlaces)
        {
            // The label and its value on one row, which shows or hides them together.
            FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            row.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
            // Maximum int.MaxValue lets any stored int be shown, and the (int) casts in
            // ValidateAndSave cannot overflow.
            NumericUpDown numeric = new NumericUpDown { DecimalPlaces = decimalPlaces, Maximum = int.MaxValue };
            numeric.ValueChanged += Control_ValueChanged;
            row.Controls.Add(numeric);
            panel.Controls.Add(row);
            return numeric;
        }

        /// <summary>
        /// Handlers are attached as each control is created, so they fire during RefreshData; that
        /// is why _loading exists.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            this.Controls.Add(this.panel);
            this.chkRecordingEnabled = AddCheckBox(ConfigReportResources.RecordingEnabled);
            this.numRecordingFramerate = AddNumeric(ConfigReportResources.RecordingFrameRate, 2);
            this.chkRecordKeyframesOnly = AddCheckBox(ConfigReportResources.RecordKeyframesOnly);
            this.chkRecordOnRelatedDevices = AddCheckBox(ConfigReportResources.RecordOnRelatedDevices);
            this.chkPrebufferEnabled = AddCheckBox(ConfigReportResources.PreBuffer);
            this.numPrebufferSeconds = AddNumeric(ConfigReportResources.PreBufferSize, 0);
            this.chkManualRecordingTimeoutEnabled = AddCheckBox(ConfigReportResources.ManualRecordingEnabled);
            this.numManualRecordingTimeoutMinutes = AddNumeric(ConfigReportResources.ManualRecordingTimeout, 0);
            this.chkEdgeStorageEnabled = AddCheckBox(ConfigReportResources.EdgeRecording);
            this.Name = "UserControlRecord";
        }
    }
}
