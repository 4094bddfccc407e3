/*
 * Shows and edits edge-storage retrieval settings for one hardware unit: a bitrate cap, a daily
 * time window and a parallel-device limit. AcceptControls must pick the hardware first, because
 * Activate and RefreshData read its EdgeSettings and ValidateAndSave writes back to them. Activate
 * loads the values under the _loading flag, so the shared ControlValueChanged handler updates
 * enabled states without marking the page dirty until the user edits something.
 */
using System;
using System.Globalization;
using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.AddIn
{
	public partial class UserControlRemoteRetrieval : TabPluginUserControlRecorder
	{
		protected IPHardware Hardware { get; set; }

		/// <summary>
		/// Set only while Activate loads stored values, so change events raised by filling the
		/// controls are not taken as user edits.
		/// </summary>
		private bool _loading;

		private const string id = "HardwareRemoteRetrieval";

		public override string ID => id;

		public UserControlRemoteRetrieval()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Accepts only a selection of exactly one hardware item with no devices, recorders or
        /// device groups, and only when that hardware supports edge storage and the EdgeStorage
        /// feature is licensed; the accepted item becomes Hardware.
        /// </summary>
        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            if (devices != null || recorders != null || deviceGroups != null || hardware == null || hardware.Length != 1)
                return false;

            if (IsHardwareEdgeStorageSupported(hardware[0]) && StaticApp.App.FeatureManager.IsFeatureLicensed("EdgeStorage"))
            {
                Hardware = hardware[0];
                return true;
            }

            return false;
        }

		private static bool IsHardwareEdgeStorageSupported(IPHardware hardware)
		{
			return hardware.IsInterconnectedProduct || (hardware.IsDrarivelDriver && hardware.IsEdgeSupported);
		}

		public override void Activate()
		{
			_loading = true;
			// The pickers use a custom format with up-down spinning, so they show only the current
			// culture's short time, not a date.
			dtpStart.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
			dtpEnd.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
			RefreshData();
			_loading = false;
		}

		public override void Deactivate()
		{
		    // nothing to do...
		}

	    public override bool ValidateAndSave()
		{
			// Only the time of day is compared; the date part of the pickers plays no role.
			if (dtpStart.Value.TimeOfDay == dtpEnd.Value.TimeOfDay)
			{
				Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName,
				    AddInResources.MsgBoxStartAndEndTimeEqual, this);
				return false;
			}

            Hardware.EdgeSettings.Set("MaxTransferBitrateEnabled", Convert.ToString(chkMaxTransferBitrateEnabled.Checked, CultureInfo.InvariantCulture));
			Hardware.EdgeSettings.Set("RetrievalTimeSpanEnabled", Convert.ToString(chkRetrievalTimeSpanEnabled.Checked, CultureInfo.InvariantCulture));
			Hardware.EdgeSettings.Set("MaxTransferBitrate", Convert.ToString(numMaxTransferBitrate.Value, CultureInfo.InvariantCulture));
			// Invariant "t" gives a 24-hour hours-and-minutes string, so 2:30 PM is stored as
			// 14:30 in any user culture.
			Hardware.EdgeSettings.Set("RetrievalTimeSpanStart", dtpStart.Value.ToString("t", CultureInfo.InvariantCulture));
			Hardware.EdgeSettings.Set("RetrievalTimeSpanEnd", dtpEnd.Value.ToString("t", CultureInfo.InvariantCulture));
            Hardware.EdgeSettings.Set("MaxParallelDevices", Convert.ToString(numParallelLimit.Value, CultureInfo.InvariantCulture));
			return true;
		}

		public override void RefreshData()
		{
			chkMaxTransferBitrateEnabled.Checked = Convert.ToBoolean(Hardware.EdgeSettings.Get("MaxTransferBitrateEnabled"), CultureInfo.InvariantCulture);
			chkRetrievalTimeSpanEnabled.Checked = Convert.ToBoolean(Hardware.EdgeSettings.Get("RetrievalTimeSpanEnabled"), CultureInfo.InvariantCulture);
			numMaxTransferBitrate.Value = Convert.ToDecimal(Hardware.EdgeSettings.Get("MaxTransferBitrate"), CultureInfo.InvariantCulture);
			dtpStart.Value = Convert.ToDateTime(Hardware.EdgeSettings.Get("RetrievalTimeSpanStart"), CultureInfo.InvariantCulture);
			dtpEnd.Value = Convert.ToDateTime(Hardware.EdgeSettings.Get("RetrievalTimeSpanEnd"), CultureInfo.InvariantCulture);
			// MaxParallelDevices may be absent; a null value keeps the default of 1, which is the
			// picker's minimum.
			decimal maxParallelDevices = 1;
			string maxParallelDevicesStr = Hardware.EdgeSettings.Get("MaxParallelDevices");
			if (maxParallelDevicesStr != null)
			{
				maxParallelDevices = Convert.ToDecimal(maxParallelDevicesStr, CultureInfo.InvariantCulture);
			}
			numParallelLimit.Value = maxParallelDevices;
			// Runs last so enabled states match the loaded checkbox values.
			UpdateControls();
		}

		private void UpdateControls()
		{
			numMaxTransferBitrate.Enabled = chkMaxTransferBitrateEnabled.Checked;
			lblMaxTransferBitrateUnit.Enabled = chkMaxTransferBitrateEnabled.Checked;

			dtpStart.Enabled = chkRetrievalTimeSpanEnabled.Checked;
			dtpEnd.Enabled = chkRetrievalTimeSpanEnabled.Checked;
			lblFromTo.Enabled = chkRetrievalTimeSpanEnabled.Checked;
		}

        private void ControlValueChanged(object sender, EventArgs e)
        {
			// Shared by every editable control; UpdateControls runs even while loading, so a
			// checkbox change at once enables or disables its related inputs.
			if (!_loading)
			{
				SetDirty();
			}
			UpdateControls();
		}

		public override string HelpTopic => "Device_EdgeStorage";
	}
}
