using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.AddIn.RecorderAddIn
{
    /// <summary>
    /// The failover mode of each camera, microphone and speaker of a recorder (full support, live
    /// only, disabled: the device's FailoverLiveOnly / DisableOnFailover, as the configuration
    /// report reads them), listed as the report lists them. ApplySettings writes the choices to the
    /// devices; the caller saves them with the recorder. The dialog has no designer: plain controls
    /// with the report's texts.
    /// </summary>
    public class DialogAdvancedFailoverSettings : HelpForm
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        private readonly DataGridViewComboBoxColumn modeColumn = new DataGridViewComboBoxColumn { HeaderText = "Failover mode" };
        private readonly List<Device> devices = new List<Device>();

        public DialogAdvancedFailoverSettings(ImageList imageList, Recorder recorder)
        {
            Text = ConfigReportResources.RecorderAdvancedFailoverSettings;
            modeColumn.Items.AddRange(ConfigReportResources.FailoverDeviceFullSupport, ConfigReportResources.FailoverDeviceLiveOnly, ConfigReportResources.FailoverDeviceDisabled);
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = ConfigReportResources.FailoverDevice, ReadOnly = true });
            grid.Columns.Add(modeColumn);
            foreach (IPHardware hardware in recorder.Hardware)
            {
                foreach (string deviceType in new[] { "Camera", "AudioInput", "AudioOutput" })
                {
                    foreach (Device device in hardware.Devices)
                    {
                        if (device.DeviceType != deviceType)
                            continue;
                        devices.Add(device);
                        grid.Rows.Add(device.Name, modeColumn.Items[device.DisableOnFailover ? 2 : device.FailoverLiveOnly ? 1 : 0]);
                    }
                }
            }
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            Controls.Add(grid);
            Controls.Add(buttons);
            ClientSize = new Size(500, 400);
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Writes each device's chosen failover mode to the device.
        /// </summary>
        public void ApplySettings()
        {
            for (int i = 0; i < devices.Count; i++)
            {
                int mode = modeColumn.Items.IndexOf(grid.Rows[i].Cells[1].Value);
                devices[i].FailoverLiveOnly = mode == 1;
                devices[i].DisableOnFailover = mode == 2;
            }
        }
    }
}
