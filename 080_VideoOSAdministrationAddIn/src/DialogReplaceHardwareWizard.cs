/*
 * A two-page wizard that swaps one hardware for another. Next on the first page builds setup
 * settings from the typed address, login and chosen driver, then has ReplaceHardwareTools read the
 * new hardware. Only when that succeeds is the device grid filled and the second page shown, with
 * the button renamed Finish. Finish refuses an old device picked twice, then fills _locals with
 * the inherited devices, the removed device ids and the removed event type ids, and hands them to
 * ReplaceHardwareTools. Parameters must be set before the form loads, and _locals carries the
 * state from the first step to the second.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.HardwareSetup;
using VideoOS.Management.VmoClient;
using Device = VideoOS.Common.Integration.Configuration.Device;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Replaces a hardware by another one (DialogUpdateHardwareWizard, its sibling, re-reads the same
    /// unit): the new hardware's address, login and driver are asked for and its setup information
    /// is read through ReplaceHardwareTools; then each of its devices either inherits one old device
    /// of its type (its name, settings history and recordings) or is added as new. Old devices that
    /// no new one inherits are removed, as are the old hardware's events that the new one lacks.
    /// The dialog has no designer: plain controls with literal captions.
    /// </summary>
    public class DialogReplaceHardwareWizard : HelpForm
    {
        /// <summary>
        /// One choice in a row's combo box: an old device to inherit, or a null Device meaning the
        /// row's device is added as new, shown by the DeviceNone text.
        /// </summary>
        private sealed class InheritItem
        {
            public InheritItem(Device device)
            {
                Device = device;
            }

            public Device Device { get; }

            public override string ToString()
            {
                return Device != null ? Device.Name : ReplaceHardwareResources.DeviceNone;
            }
        }

        /// <summary>
        /// Shared by both steps: the first step stores the new hardware's settings and names here,
        /// and the final step adds the inherited and removed lists.
        /// </summary>
        private readonly ReplaceHardwareLocals _locals = new ReplaceHardwareLocals();
        private readonly TextBox txtAddress = new TextBox { Width = 400 };
        private readonly TextBox txtUserName = new TextBox { Width = 400 };
        private readonly TextBox txtPassword = new TextBox { Width = 400, UseSystemPasswordChar = true };
        private readonly ComboBox cmbDriver = new ComboBox { Width = 400, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly DataGridView gridDevices = new DataGridView { Width = 520, Height = 330, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        private readonly FlowLayoutPanel pageHardware = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
        /// <summary>
        /// Starts hidden. Whether pageHardware is visible is what tells the button handler and the
        /// help topic which page is shown.
        /// </summary>
        private readonly FlowLayoutPanel pageDevices = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8), Visible = false };
        private readonly Button btnNext = new Button { Text = "Next" };

        public ReplaceHardwareParameters Parameters { get; set; }

        public DialogReplaceHardwareWizard()
        {
            Text = "Replace Hardware";
            ClientSize = new Size(560, 460);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            gridDevices.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = ReplaceHardwareResources.DetectedTypeHeaderCaption, ReadOnly = true });
            gridDevices.Columns.Add(new DataGridViewComboBoxColumn { HeaderText = ReplaceHardwareResources.SelectDevice });
            pageHardware.Controls.AddRange(new Control[] { new Label { Text = ReplaceHardwareResources.IPAddressHeaderCaption, AutoSize = true }, txtAddress,
                new Label { Text = ReplaceHardwareResources.UsernameHeaderCaption, AutoSize = true }, txtUserName,
                new Label { Text = ReplaceHardwareResources.PasswordHeaderCaption, AutoSize = true }, txtPassword,
                new Label { Text = "Driver:", AutoSize = true }, cmbDriver });
            pageDevices.Controls.Add(gridDevices);
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnNext.Click += btnNext_Click;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnNext });
            // The button bar is added last, so it is docked first at the bottom and the filling
            // page gets only the space above it.
            Controls.Add(pageDevices);
            Controls.Add(pageHardware);
            Controls.Add(buttons);
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Needs Parameters set. If no driver matches OldSelectedDriverId, nothing is selected, and
        /// GetNewHardware refuses until the user picks one.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The new hardware is looked for where the old one is, with its login and driver.
            txtAddress.Text = Parameters.OldIPHardware.Uri.ToString();
            txtUserName.Text = Parameters.OldIPHardware.LoginID;
            txtPassword.Text = Parameters.OldIPHardware.Password;
            cmbDriver.DisplayMember = "Name";
            cmbDriver.Items.AddRange(Parameters.HardwareDrivers.OrderBy(d => d.Name, StringComparer.CurrentCulture).Cast<object>().ToArray());
            cmbDriver.SelectedItem = Parameters.HardwareDrivers.FirstOrDefault(d => d.Id == Parameters.OldSelectedDriverId);
            base.OnLoad(e);
        }

        /// <summary>
        /// The help topic follows the visible page.
        /// </summary>
        protected override string GetHelpTopic()
        {
            return "ReplaceHardwareWizard_Page_" + (pageHardware.Visible ? "Hardware" : "Devices");
        }

        /// <summary>
        /// The same button moves to the second page and then finishes; each step leaves the page
        /// unchanged when it reports failure.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (pageHardware.Visible)
            {
                if (GetNewHardware())
                {
                    PrepareDevicesPage();
                    pageHardware.Visible = false;
                    pageDevices.Visible = true;
                    btnNext.Text = "Finish";
                }
            }
            else if (ReplaceHardware())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Returns false without leaving the page when the address is not an absolute URI (for
        /// example "camera01", which has no scheme) or no driver is chosen.
        /// </summary>
        private bool GetNewHardware()
        {
            Uri address;
            if (!Uri.TryCreate(txtAddress.Text.Trim(), UriKind.Absolute, out address))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ReplaceHardwareResources.MsgBoxInvalidOrMissingUri, this);
                return false;
            }
            HardwareDriver driver = cmbDriver.SelectedItem as HardwareDriver;
            if (driver == null)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ReplaceHardwareResources.MsgBoxNoDriverSelected, this);
                return false;
            }
            // As the update wizard names the new hardware: after its driver, audited with its host.
            _locals.NewHardwareInfo = new HardwareSetupSettings(driver.Id, driver.DriverNumber, "", address, txtUserName.Text, txtPassword.Text, "", "", "", null);
            _locals.NewHardwareName = driver.Name;
            _locals.NewAuditHardwareName = string.Format(CultureInfo.InvariantCulture, ReplaceHardwareResources.AuditHardwareNameFormat, driver.Name, address.DnsSafeHost);
            // The cursor is restored in finally even when the read throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                // Its result decides whether the wizard moves on. PrepareDevicesPage then reads
                // the devices from _locals.NewHardwareInfo.
                return ReplaceHardwareTools.ExecuteGetNewReplaceHardware(this, Parameters, _locals);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds one row per device of the new hardware, so the grid shows only the hardware just
        /// read.
        /// </summary>
        private void PrepareDevicesPage()
        {
            gridDevices.Rows.Clear();
            foreach (DeviceSetupSettings device in _locals.NewHardwareInfo.Devices)
            {
                // The old devices of the device's type are offered; the one at the same place
                // (hardware id) is inherited unless the user chooses otherwise.
                List<InheritItem> items = new List<InheritItem> { new InheritItem(null) };
                items.AddRange(Parameters.OldIPHardware.Devices.Where(d => d.Hwid.Type == device.DeviceHwid.Type).Select(d => new InheritItem(d)));
                // The caption uses the 1-based index: a device of index 0 shows as its type string
                // followed by 1.
                int rowIndex = gridDevices.Rows.Add(NamingScheme.FindDeviceTypeString(device.DeviceHwid.Type) + " " + (device.DeviceHwid.Index + 1));
                DataGridViewRow row = gridDevices.Rows[rowIndex];
                // The row keeps its DeviceSetupSettings, which ReplaceHardware reads back.
                row.Tag = device;
                DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)row.Cells[1];
                cell.Items.AddRange(items.ToArray());
                // Preselects the old device with the equal hardware id, or None when there is
                // none.
                cell.Value = items.FirstOrDefault(i => i.Device != null && i.Device.Hwid == device.DeviceHwid) ?? items[0];
            }
        }

        /// <summary>
        /// Collects the user's choices into _locals and runs the replacement; on false the wizard
        /// stays on the devices page.
        /// </summary>
        private bool ReplaceHardware()
        {
            // Commits a combo choice that is still being edited; otherwise the cell would hold the
            // previous choice.
            gridDevices.EndEdit();
            List<Device> inherited = gridDevices.Rows.Cast<DataGridViewRow>().Select(r => ((InheritItem)r.Cells[1].Value).Device).Where(d => d != null).ToList();
            // Rows choosing None are filtered out first. Rows choosing A, A and None give [A, A],
            // whose count 2 differs from its 1 distinct entry, so the user is told and nothing
            // runs.
            if (inherited.Count != inherited.Distinct().Count())
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ReplaceHardwareResources.CanBeSelectedOnlyOnce, this);
                return false;
            }

            _locals.InheritedDevices = new List<RHInheritedDevice>();
            foreach (DataGridViewRow row in gridDevices.Rows)
            {
                DeviceSetupSettings device = (DeviceSetupSettings)row.Tag;
                Device oldDevice = ((InheritItem)row.Cells[1].Value).Device;
                // An inherited device keeps its name; a new one is named as the setup defaults name it.
                string name = oldDevice != null ? oldDevice.Name : NamingScheme.FindDeviceName(DeviceNameTemplate.Default, _locals.NewHardwareInfo, device);
                // The old device's ID, or Guid.Empty when the row adds a new device.
                _locals.InheritedDevices.Add(new RHInheritedDevice(device.DeviceHwid.ToString(), name, name, device.SettingsXml, device.PresetsXml, oldDevice != null ? oldDevice.ID : Guid.Empty, false));
            }
            // Every old device that no row inherits; with old A, B and C and only A chosen, B and
            // C are removed.
            _locals.RemovedDevices = Parameters.OldIPHardware.Devices.Where(d => !inherited.Contains(d)).Select(d => d.ID).ToList();

            // As the update wizard: the old hardware's events that the new one does not have.
            IEnumerable<Guid> removedEventIds = Parameters.OldIPHardware.Definition.Events.ToList().ConvertAll(x => x.ReferenceId)
                .Except(_locals.NewHardwareInfo.Definition.HardwareDefinition.Events.ToList().ConvertAll(x => x.ReferenceId));
            // The removed event reference ids are mapped to configured event types by GeneratorId,
            // ignoring case, since Guid.ToString gives lower case. An id with no matching event
            // type is dropped.
            var eventTypeValues = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.EventTypes.Values.Cast<VideoOS.Common.Integration.Configuration.EventType>().ToList();
            _locals.RemovedEvents = removedEventIds.Select(id => eventTypeValues.FirstOrDefault(x => x.GeneratorId.Equals(id.ToString(), StringComparison.OrdinalIgnoreCase)))
                .Where(x => x != null).Select(x => x.ID).ToList();

            Cursor = Cursors.WaitCursor;
            // Disabled while the replacement runs so it cannot be started twice; finally enables
            // it again for a retry after a failure.
            btnNext.Enabled = false;
            try
            {
                return ReplaceHardwareTools.ExecuteReplaceHardware(this, Parameters, _locals);
            }
            finally
            {
                Cursor = Cursors.Default;
                btnNext.Enabled = true;
            }
        }
    }
}
