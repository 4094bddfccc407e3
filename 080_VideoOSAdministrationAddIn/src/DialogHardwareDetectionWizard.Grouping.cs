/*
 * Fills and reads the naming and grouping grids from HardwareSetupInfoManager.HardwareToAdd,
 * writing names, enabled flags and group IDs straight onto those shared HardwareSetupSettings and
 * DeviceSetupSettings objects. PrepareNamingTabPage resets those objects on every forward visit.
 * The grouping page comes after naming, so it builds its rows from the enabled flags the naming
 * page left. ValidateAndSaveGroupingTabPage then copies each row's chosen group back onto its
 * device. The namingBlockEvents and groupingInitializing flags stay set only while rows are
 * rebuilt. The six folder buttons all go through GroupingSelectDefault, each passing its own
 * device type string.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Common.Integration.HardwareSetup;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The wizard's naming rows and grouping page (their code was lost with the other pages'). Naming:
    /// per hardware a separator row, the hardware row and a row per device, named after the chosen
    /// templates (hardware enabled, cameras enabled as the setup defaults do). Grouping: each enabled
    /// device of an enabled hardware goes into a device group of its type; a type's default group
    /// (DeviceGroupSelections, kept by the caller) is chosen with the folder buttons and set on all
    /// rows of that type, a row can take another group of its type.
    /// </summary>
    public partial class DialogHardwareDetectionWizard
    {
        /// <summary>
        /// One combo and menu entry for a device group. ToString returns Name because the grid's
        /// combo cell shows each item's string form. Id is what ends up on the device, with
        /// Guid.Empty meaning no group.
        /// </summary>
        private sealed class GroupingItem
        {
            public GroupingItem(Guid id, string name)
            {
                Id = id;
                Name = name;
            }

            public Guid Id { get; }

            public string Name { get; }

            public override string ToString()
            {
                return Name;
            }
        }

        private void PrepareNamingTabPage(bool isNavigatingBack)
        {
            // Back from the grouping page keeps the names and choices.
            if (isNavigatingBack)
                return;

            namingBlockEvents = true;
            // A template box with no selection gets its first entry, because SelectedIndex is cast
            // straight to HardwareNameTemplate or DeviceNameTemplate below, so the combo entries
            // must follow the enums' order.
            if (cBoxNamingHardwareTemplate.SelectedIndex < 0)
                cBoxNamingHardwareTemplate.SelectedIndex = 0;
            if (cBoxNamingDeviceTemplate.SelectedIndex < 0)
                cBoxNamingDeviceTemplate.SelectedIndex = 0;
            dataGridNaming.Rows.Clear();
            foreach (HardwareSetupSettings hardware in HardwareSetupInfoManager.HardwareToAdd)
            {
                // Every forward visit re-enables all hardware, resets each device to enabled only
                // if it is a camera, and recomputes all names from the current templates,
                // discarding earlier edits.
                hardware.Enabled = true;
                hardware.Name = NamingScheme.FindHardwareName((HardwareNameTemplate)cBoxNamingHardwareTemplate.SelectedIndex, hardware);
                foreach (DeviceSetupSettings device in hardware.Devices)
                {
                    device.Enabled = device.DeviceHwid.Type == VideoOS.Common.Integration.Definition.DeviceTypeEnum.Camera;
                    device.Name = NamingScheme.FindDeviceName((DeviceNameTemplate)cBoxNamingDeviceTemplate.SelectedIndex, hardware, device);
                }

                // The separator row's three values are the hardware label, checked and an empty
                // name. Its first and last cells are made read-only, so only the middle check box
                // can be toggled.
                int separatorIndex = dataGridNaming.Rows.Add(string.Format(CultureInfo.CurrentCulture, HardwareDetectionResources.NamingHardwareSeparator, hardware.Address.Host), true, string.Empty);
                DataGridViewRow separator = dataGridNaming.Rows[separatorIndex];
                separator.Tag = new NamingRowInfo(hardware, null) { IsHardwareSeparator = true };
                separator.DefaultCellStyle.BackColor = cellSeparatorBackgroundColor;
                separator.DefaultCellStyle.ForeColor = cellSeparatorForegroundColor;
                separator.Cells[0].ReadOnly = true;
                separator.Cells[2].ReadOnly = true;

                string systemName = string.Format(CultureInfo.CurrentCulture, HardwareDetectionResources.NamingHardwareSystemName, hardware.ProductId, hardware.Address.Host);
                NamingAddHardwareOrDevice(hardware.HostedHardware != null ? ImageListIndex.InterconnectedHardware : ImageListIndex.Hardware, systemName, hardware.Enabled, hardware.Name, new NamingRowInfo(hardware, null));
                foreach (DeviceSetupSettings device in hardware.Devices)
                    NamingAddDevice(hardware, device);
                // The separator's check box shows whether every device of the hardware is enabled.
                // For example, a camera plus a microphone gives false, since only cameras start
                // enabled, and hardware with no devices gives true.
                separator.Cells[1].Value = hardware.Devices.All(d => d.Enabled);
            }
            namingBlockEvents = false;
        }

        private void PrepareGroupingTabPage()
        {
            // The default text boxes are filled first. Then each enabled device of enabled
            // hardware gets one row; disabled ones get no row, so the save never touches their
            // DeviceGroup.
            groupingInitializing = true;
            GroupingShowDefault(txtGroupingCamera, "Camera");
            GroupingShowDefault(txtGroupingMicrophone, "AudioInput");
            GroupingShowDefault(txtGroupingSpeaker, "AudioOutput");
            GroupingShowDefault(txtGroupingInput, "Input");
            GroupingShowDefault(txtGroupingOutput, "Output");
            GroupingShowDefault(txtGroupingMetadata, "Metadata");

            dataGridGrouping.Rows.Clear();
            foreach (HardwareSetupSettings hardware in HardwareSetupInfoManager.HardwareToAdd.Where(h => h.Enabled))
            {
                foreach (DeviceSetupSettings device in hardware.Devices.Where(d => d.Enabled))
                {
                    int rowIndex = dataGridGrouping.Rows.Add(device.Name);
                    DataGridViewRow row = dataGridGrouping.Rows[rowIndex];
                    row.Tag = device;
                    ((DataGridViewTextAndImageCell)row.Cells[0]).Image = GetImage(NamingFindDeviceIcon(device));
                    // Each row's combo lists only the groups of its own device type, so a camera
                    // can never be put into a microphone group.
                    DataGridViewComboBoxCell groupCell = (DataGridViewComboBoxCell)row.Cells[1];
                    groupCell.Items.AddRange(GroupingItems(device.DeviceType));
                    // A group chosen before is kept; else the type's default group.
                    Guid groupId = device.DeviceGroup != Guid.Empty ? device.DeviceGroup : GroupingDefaultGroupId(device.DeviceType);
                    // If the wanted group is not in the list, for example because it was removed
                    // from the configuration, the row falls back to item 0, the no-group entry.
                    groupCell.Value = groupCell.Items.Cast<GroupingItem>().FirstOrDefault(i => i.Id == groupId) ?? groupCell.Items[0];
                }
            }
            groupingInitializing = false;
        }

        private object[] GroupingItems(string deviceType)
        {
            // Item 0 is always the no-group entry with Guid.Empty. The rest are the configured
            // groups whose DeviceType matches ignoring case, sorted by name in the current
            // culture.
            return new object[] { new GroupingItem(Guid.Empty, HardwareDetectionResources.GroupingNoGroupSelected) }
                .Concat(_serverConfigurationManager.ConfigurationManager.DeviceGroups
                    .Where(g => string.Equals(g.DeviceType, deviceType, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(g => g.Name, StringComparer.CurrentCulture)
                    .Select(g => new GroupingItem(g.ID, g.Name))).ToArray();
        }

        private Guid GroupingDefaultGroupId(string deviceType)
        {
            // No stored selection for the type gives Guid.Empty, the same as choosing no group.
            DeviceGroupSelection selection = DeviceGroupSelections.Items.FirstOrDefault(s => s.DeviceType == deviceType);
            // A default group that was deleted since is no default any more.
            return selection != null && _serverConfigurationManager.ConfigurationManager.DeviceGroups.Any(g => g.ID == selection.IDDeviceGroup)
                ? selection.IDDeviceGroup : Guid.Empty;
        }

        private void GroupingShowDefault(UltraTextEditor textBox, string deviceType)
        {
            Guid groupId = GroupingDefaultGroupId(deviceType);
            // The indexer lookup is reached only for an ID that GroupingDefaultGroupId has just
            // confirmed exists in DeviceGroups.
            textBox.Text = groupId == Guid.Empty ? HardwareDetectionResources.GroupingNoGroupSelected : _serverConfigurationManager.ConfigurationManager.DeviceGroups[groupId].Name;
        }

        private void GroupingSelectDefault(Button button, UltraTextEditor textBox, string deviceType)
        {
            // A fresh menu lists the same items as the combo cells of this type and opens just
            // below the button.
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (GroupingItem item in GroupingItems(deviceType))
            {
                GroupingItem chosen = item;
                menu.Items.Add(item.Name, null, (s, e) =>
                {
                    // The selection for the type is updated if it exists and added otherwise, so
                    // DeviceGroupSelections itself changes. Choosing the no-group entry stores
                    // Guid.Empty as the default, which then shows as no group.
                    if (DeviceGroupSelections.Items.Contains(deviceType))
                        DeviceGroupSelections.Items.Update(deviceType, chosen.Id);
                    else
                        DeviceGroupSelections.Items.Add(deviceType, chosen.Name, chosen.Id);
                    GroupingShowDefault(textBox, deviceType);
                    // The rows of that type follow the new default.
                    foreach (DataGridViewRow row in dataGridGrouping.Rows.Cast<DataGridViewRow>().Where(r => ((DeviceSetupSettings)r.Tag).DeviceType == deviceType))
                        row.Cells[1].Value = ((DataGridViewComboBoxCell)row.Cells[1]).Items.Cast<GroupingItem>().First(i => i.Id == chosen.Id);
                });
            }
            menu.Show(button, 0, button.Height);
        }

        private bool ValidateAndSaveGroupingTabPage()
        {
            // EndEdit commits a combo value still being edited, so the value read below is the one
            // on screen.
            dataGridGrouping.EndEdit();
            foreach (DataGridViewRow row in dataGridGrouping.Rows)
                ((DeviceSetupSettings)row.Tag).DeviceGroup = ((GroupingItem)row.Cells[1].Value).Id;
            // Always true: every row was given a GroupingItem when built, the no-group entry
            // included.
            return true;
        }

        /// <summary>
        /// The six click handlers differ only in their controls and the device type string, which
        /// must match the DeviceType strings used by DeviceGroupSelections and the configured
        /// groups.
        /// </summary>
        private void btnGroupingCamera_Click(object sender, EventArgs e)
        {
            GroupingSelectDefault(btnGroupingCamera, txtGroupingCamera, "Camera");
        }

        private void btnGroupingMicrophone_Click(object sender, EventArgs e)
        {
            GroupingSelectDefault(btnGroupingMicrophone, txtGroupingMicrophone, "AudioInput");
        }

        private void btnGroupingSpeaker_Click(object sender, EventArgs e)
        {
            GroupingSelectDefault(btnGroupingSpeaker, txtGroupingSpeaker, "AudioOutput");
        }

        private void btnGroupingInput_Click(object sender, EventArgs e)
        {
            GroupingSelectDefault(btnGroupingInput, txtGroupingInput, "Input");
        }

        private void btnGroupingOutput_Click(object sender, EventArgs e)
        {
            GroupingSelectDefault(btnGroupingOutput, txtGroupingOutput, "Output");
        }

        private void btnGroupingMetadata_Click(object sender, EventArgs e)
        {
            GroupingSelectDefault(btnGroupingMetadata, txtGroupingMetadata, "Metadata");
        }
    }
}
