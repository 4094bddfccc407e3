/*
 * Drives two wizard pages: a naming grid and a scan-range grid. On the naming grid, each row's Tag
 * is a NamingRowInfo for a hardware unit, one of its devices, or a separator above a hardware
 * unit. Column 1 edits the enabled flag and column 2 the name; changes go into the tagged settings
 * and into the hardware and per-device-type header checkboxes. The flags namingBlockEvents,
 * reflectInHeader, reflectInSeparators and callHeaderCheckboxCallbacks are shared state that keep
 * these updates from re-entering one another. The scan-range page checks addresses, ports and the
 * total address count, then rebuilds AddressIntervalSelections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Linq;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.HardwareSetup;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Utilities.Network;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Hardware Detection Wizard 
    /// </summary>
    public partial class DialogHardwareDetectionWizard : HelpForm
    {
        #region Page 3: Naming

        /// <summary>
        /// Adds one device row to the naming grid, labelled with its type and a one-based number,
        /// and tagged so later edits reach deviceSetupSettings.
        /// </summary>
        private void NamingAddDevice(HardwareSetupSettings hardwareSetupSettings, DeviceSetupSettings deviceSetupSettings)
        {
            // Hwid indexes are zero-based, so the device with Index 0 is shown as number 1.
            int deviceIndex = deviceSetupSettings.DeviceHwid.Index + 1;
            string systemName = string.Format(CultureInfo.CurrentCulture, HardwareDetectionResources.NamingDeviceSystemName, NamingScheme.FindDeviceTypeString(deviceSetupSettings.DeviceHwid.Type), deviceIndex);

            NamingAddHardwareOrDevice(NamingFindDeviceIcon(deviceSetupSettings), systemName, deviceSetupSettings.Enabled, deviceSetupSettings.Name, new NamingRowInfo(hardwareSetupSettings, deviceSetupSettings));
        }

        /// <summary>
        /// Maps the device type to its grid icon; any type not listed here gets the Unknown icon.
        /// </summary>
        private static ImageListIndex NamingFindDeviceIcon(DeviceSetupSettings deviceSetupSettings)
        {
            switch (deviceSetupSettings.DeviceHwid.Type)
            {
                case DeviceTypeEnum.Camera:
                    return ImageListIndex.Camera;
                case DeviceTypeEnum.Microphone:
                    return ImageListIndex.Microphone;
                case DeviceTypeEnum.Speaker:
                    return ImageListIndex.Speaker;
                case DeviceTypeEnum.Input:
                    return ImageListIndex.Input;
                case DeviceTypeEnum.Output:
                    return ImageListIndex.Output;
                case DeviceTypeEnum.Metadata:
                    return ImageListIndex.Metadata;
                default:
                    return ImageListIndex.Unknown;
            }
        }

        /// <summary>
        /// Rows.Add fills the columns in order: system name (column 0), enabled (column 1) and
        /// editable name (column 2).
        /// </summary>
        private void NamingAddHardwareOrDevice(ImageListIndex icon, string systemName, bool enabled, string name, NamingRowInfo rowInfo)
        {
            int rowIndex = dataGridNaming.Rows.Add(systemName, enabled, name);
            ((DataGridViewTextAndImageCell)dataGridNaming.Rows[rowIndex].Cells[0]).Image = imageList.Images[(int)icon];
            dataGridNaming.Rows[rowIndex].Cells[0].ReadOnly = true;
            // Every later handler reads the row's role and settings back from this Tag, so the row
            // and its settings stay linked through it.
            dataGridNaming.Rows[rowIndex].Tag = rowInfo;
        }

        /// <summary>
        /// Rejects the page on the first hardware or device name longer than 256 characters. It
        /// shows an error, selects that row's name cell so the user can correct it, and returns
        /// false; rows without a Tag are skipped.
        /// </summary>
        private bool ValidateAndSaveNamingTabPage()
        {
            int MaxAllowedChars = 256;
            // for all entries, verify that name not too long
            foreach (DataGridViewRow dataRow in dataGridNaming.Rows.Cast<DataGridViewRow>())
            {
                if (dataRow.Tag != null)
                {
                    NamingRowInfo rowInfo = (NamingRowInfo)dataRow.Tag;

                    if (rowInfo.IsHardware)
                    {
                        if (rowInfo.HardwareInfo.Name.Length > MaxAllowedChars)
                        {
                            string item = string.Format(CultureInfo.InvariantCulture, HardwareDetectionResources.MsgBoxHardwareNameTooLong, MaxAllowedChars);
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, item, this);
                            dataRow.Selected = true;
                            dataRow.Cells[2].Selected = true;
                            return false;
                        }
                    }
                    else if (rowInfo.IsDevice)
                    {
                        if (rowInfo.DeviceInfo.Name.Length > MaxAllowedChars)
                        {
                            string item = string.Format(CultureInfo.InvariantCulture, HardwareDetectionResources.MsgBoxDeviceNameTooLong, MaxAllowedChars);
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, item, this);
                            dataRow.Selected = true;
                            dataRow.Cells[2].Selected = true;
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Applies the newly chosen hardware template to all hardware rows, then refreshes each
        /// renamed unit's device rows.
        /// </summary>
        private void cBoxNamingHardwareTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Setting cell values below raises CellValueChanged, which must not run its own name
            // handling while this bulk update is in progress.
            if (namingBlockEvents)
                return;
            namingBlockEvents = true;

            // change all HardwareInfo.Name values that have TemplateName == HardwareInfo.Name, update template
            foreach (DataGridViewRow dataRow in dataGridNaming.Rows.Cast<DataGridViewRow>())
            {
                NamingRowInfo rowInfo = (NamingRowInfo)dataRow.Tag;
                if (rowInfo != null && rowInfo.IsHardware)
                {
                    // The combo box index is cast straight to HardwareNameTemplate, so the item
                    // order of the combo box must match the enum order.
                    string newHardwareName = NamingScheme.FindHardwareName((HardwareNameTemplate)cBoxNamingHardwareTemplate.SelectedIndex, rowInfo.HardwareInfo);

                    // A name that still equals the last generated name is treated as
                    // template-driven and replaced. A name the user typed differently is kept. For
                    // example, if TemplateName and Name are both "Unit A", both change; if the
                    // user renamed it "Lobby", it stays "Lobby".
                    bool updateManual = rowInfo.TemplateName == rowInfo.HardwareInfo.Name;
                    if (updateManual)
                    {
                        rowInfo.HardwareInfo.Name = newHardwareName;
                        dataRow.Cells[2].Value = newHardwareName;

                        // Device rows sit directly after their hardware row, one per entry in
                        // Devices. Their names may embed the hardware name, so they are
                        // regenerated.
                        for (int i = dataRow.Index + 1; i <= dataRow.Index + rowInfo.HardwareInfo.Devices.Count; i++)
                        {
                            DataGridViewRow deviceRow = dataGridNaming.Rows[i];
                            NamingUpdateDeviceName(deviceRow);
                        }
                    }
                    // TemplateName is updated even for manually named hardware, so a later switch
                    // back compares against the current template output.
                    rowInfo.TemplateName = newHardwareName;
                }
            }
            namingBlockEvents = false;
        }

        /// <summary>
        /// Regenerates the names of every device row with the newly chosen device template;
        /// manually edited names survive inside NamingUpdateDeviceName.
        /// </summary>
        private void cBoxNamingDeviceTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (namingBlockEvents)
                return;
            namingBlockEvents = true;

            // recompute the names of all devices
            foreach (DataGridViewRow dataRow in dataGridNaming.Rows.Cast<DataGridViewRow>())
            {
                if (dataRow.Tag != null && ((NamingRowInfo)dataRow.Tag).IsDevice)
                {
                    NamingUpdateDeviceName(dataRow);
                }
            }
            namingBlockEvents = false;
        }

        /// <summary>
        /// Sets the enabled flag on every editable row. Rows whose checkbox cell is read-only are
        /// left alone, and both the cell and the tagged settings are written.
        /// </summary>
        private void setAllHardwareAndDevices(bool enabledValue)
        {
            foreach (DataGridViewRow dataRow in dataGridNaming.Rows)
            {
                DataGridViewCell cell = dataRow.Cells[1];
                if (cell.ReadOnly)
                    continue;

                cell.Value = enabledValue;
                NamingRowInfo rowInfo = (NamingRowInfo)dataRow.Tag;
                if (rowInfo.IsHardware)
                {
                    rowInfo.HardwareInfo.Enabled = enabledValue;
                }
                else if (rowInfo.IsDevice)
                {
                    rowInfo.DeviceInfo.Enabled = enabledValue;
                }
            }
        }

        /// <summary>
        /// Sets the enabled flag on a hardware row and the numDevices rows that follow it. The
        /// header checkboxes are refreshed for each row.
        /// </summary>
        private void setAllDevicesInHardware(bool enabledValue, int hardwareIndex, int numDevices)
        {
            // Separator reflection is switched off for the duration, so each cell change does not
            // walk back to the separator row.
            reflectInSeparators = false;
            DataGridViewRow hardwareRow = dataGridNaming.Rows[hardwareIndex];
            hardwareRow.Cells[1].Value = enabledValue;
            NamingRowInfo rowInfo = (NamingRowInfo)hardwareRow.Tag;
            if (rowInfo.IsHardware)
            {
                rowInfo.HardwareInfo.Enabled = enabledValue;
                reflectEnabledChangesInHeader(hardwareIndex, enabledValue);
            }
            else if (rowInfo.IsDevice)
                return;

            for (int i = hardwareIndex + 1; i <= hardwareIndex + numDevices; i++)
            {
                DataGridViewRow deviceRow = dataGridNaming.Rows[i];
                deviceRow.Cells[1].Value = enabledValue;
                rowInfo = (NamingRowInfo)deviceRow.Tag;
                if (!rowInfo.IsHardware)
                {
                    if (rowInfo.IsDevice)
                        rowInfo.DeviceInfo.Enabled = enabledValue;
                }
                reflectEnabledChangesInHeader(i, enabledValue);
            }
            reflectInSeparators = true;
        }

        /// <summary>
        /// Returns true when every editable device row of the given type has the given enabled
        /// value. With no such rows it also returns true.
        /// </summary>
        private bool doAllDeviceRowsOfTypeHaveEnabledValue(DeviceTypeEnum deviceType, bool enabledValue)
        {
            foreach (DataGridViewRow dataRow in dataGridNaming.Rows)
            {
                if (dataRow.Cells[1].ReadOnly)
                    continue;
                NamingRowInfo rowInfo = (NamingRowInfo)dataRow.Tag;
                if (rowInfo.IsDevice && rowInfo.DeviceInfo.DeviceHwid.Type == deviceType)
                {
                    if (rowInfo.DeviceInfo.Enabled != enabledValue)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same check as for device types, but across all editable hardware rows; with no hardware
        /// rows it returns true.
        /// </summary>
        private bool doAllHardwareRowsHaveEnabledValue(bool enabledValue)
        {
            foreach (DataGridViewRow dataRow in dataGridNaming.Rows)
            {
                if (dataRow.Cells[1].ReadOnly)
                    continue;
                NamingRowInfo rowInfo = (NamingRowInfo)dataRow.Tag;
                if (rowInfo.IsHardware)
                {
                    if (rowInfo.HardwareInfo.Enabled != enabledValue)
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns true only if the row at hardwareIndex is hardware and, together with the
        /// numDevices rows after it, all are device rows holding enabledValue. Any row in that span
        /// with another role makes it false.
        /// </summary>
        private bool doAllDevicesUnderHardwareIndexHaveEnabledValue(bool enabledValue, int hardwareIndex, int numDevices)
        {
            NamingRowInfo rowInfo = (NamingRowInfo)dataGridNaming.Rows[hardwareIndex].Tag;
            if (rowInfo == null || rowInfo.IsHardware == false)
                return false;
            if (rowInfo.HardwareInfo.Enabled != enabledValue)
                return false;

            for (int i = hardwareIndex + 1; i <= hardwareIndex + numDevices; i++)
            {
                rowInfo = (NamingRowInfo)dataGridNaming.Rows[i].Tag;
                if (rowInfo == null || rowInfo.IsDevice == false)
                    return false;
                if (rowInfo.DeviceInfo.Enabled != enabledValue)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Backs a device-type header checkbox by setting every editable device row of that type to
        /// the header's value.
        /// </summary>
        private void setAllDevicesOfTypeToEnabledValue(bool enabledValue, DeviceTypeEnum deviceType)
        {
            // Writing cell values can raise CellValueChanged, which calls reflectEnabledChanges.
            // Clearing reflectInHeader keeps those calls from rewriting the header checkbox while
            // the loop runs.
            reflectInHeader = false;
            foreach (DataGridViewRow dataRow in dataGridNaming.Rows)
            {
                DataGridViewCell cell = dataRow.Cells[1];
                if (cell.ReadOnly)
                    continue;
                NamingRowInfo rowInfo = (NamingRowInfo)dataRow.Tag;
                if (rowInfo != null && rowInfo.IsDevice && rowInfo.DeviceInfo.DeviceHwid.Type == deviceType)
                {
                    cell.Value = enabledValue;
                    rowInfo.DeviceInfo.Enabled = enabledValue;
                }
            }
            reflectInHeader = true;
        }

        /// <summary>
        /// Backs the hardware header checkbox by setting every editable hardware row, with header
        /// reflection off for the same reason as the device-type version.
        /// </summary>
        private void setAllHardwareToEnabledValue(bool enabledValue)
        {
            reflectInHeader = false;
            foreach (DataGridViewRow dataRow in dataGridNaming.Rows)
            {
                DataGridViewCell cell = dataRow.Cells[1];
                if (cell.ReadOnly)
                    continue;
                NamingRowInfo rowInfo = (NamingRowInfo)dataRow.Tag;
                if (rowInfo != null && rowInfo.IsHardware)
                {
                    cell.Value = enabledValue;
                    rowInfo.HardwareInfo.Enabled = enabledValue;
                }
            }
            reflectInHeader = true;
        }

        /// <summary>
        /// Propagates one row's enabled change outward: first to its separator row, then to the
        /// matching header checkbox. Each step is skipped while its flag is cleared by a bulk
        /// update.
        /// </summary>
        private void reflectEnabledChanges(int rowIndex, bool enabledValue)
        {
            if (reflectInSeparators)
                reflectEnabledChangesInSeparator(rowIndex, enabledValue);

            if (reflectInHeader)
                reflectEnabledChangesInHeader(rowIndex, enabledValue);
        }

        /// <summary>
        /// A header checkbox ends up checked only when the changed row is now enabled and every row
        /// of its kind is enabled. Unchecking any single row therefore unchecks the header.
        /// </summary>
        private void reflectEnabledChangesInHeader(int rowIndex, bool enabledValue)
        {
            // Clearing callHeaderCheckboxCallbacks stops the CheckedChanged handlers from pushing
            // the header value back onto every row when Checked is set here.
            callHeaderCheckboxCallbacks = false;
            NamingRowInfo rowInfo = (NamingRowInfo)dataGridNaming.Rows[rowIndex].Tag;
            if (rowInfo.IsHardware)
                cBoxNamingHardware.Checked = enabledValue && doAllHardwareRowsHaveEnabledValue(enabledValue);
            else if (rowInfo.IsDevice)
            {
                DeviceTypeEnum deviceType = rowInfo.DeviceInfo.DeviceHwid.Type;
                bool checkBoxEnabled = enabledValue && doAllDeviceRowsOfTypeHaveEnabledValue(deviceType, enabledValue);
                // Device types without a case here have no header checkbox, so nothing is updated
                // for them.
                switch (deviceType)
                {
                    case DeviceTypeEnum.Camera:
                        cBoxNamingCameras.Checked = checkBoxEnabled;
                        break;
                    case DeviceTypeEnum.Microphone:
                        cBoxNamingMicrophone.Checked = checkBoxEnabled;
                        break;
                    case DeviceTypeEnum.Output:
                        cBoxNamingOutputs.Checked = checkBoxEnabled;
                        break;
                    case DeviceTypeEnum.Speaker:
                        cBoxNamingSpeaker.Checked = checkBoxEnabled;
                        break;
                    case DeviceTypeEnum.Metadata:
                        cBoxNamingMetadata.Checked = checkBoxEnabled;
                        break;
                    case DeviceTypeEnum.Input:
                        cBoxNamingInputs.Checked = checkBoxEnabled;
                        break;
                }
            }
            callHeaderCheckboxCallbacks = true;
        }

        /// <summary>
        /// Walks up from the changed row to the nearest separator row. It checks the separator only
        /// if the row is enabled and the whole hardware group below it matches.
        /// </summary>
        private void reflectEnabledChangesInSeparator(int rowIndex, bool enabledValue)
        {
            NamingRowInfo rowInfo = null;
            int i = rowIndex;
            while (i > 0)
            {
                rowInfo = (NamingRowInfo)dataGridNaming.Rows[--i].Tag;
                if (rowInfo.IsHardwareSeparator)
                    break;
            }
            if (i < 0 || rowInfo == null)
                return;
            // The hardware row sits right below the separator, so the group starts at i + 1 and
            // spans the hardware's device count.
            dataGridNaming.Rows[i].Cells[1].Value = (enabledValue && doAllDevicesUnderHardwareIndexHaveEnabledValue(enabledValue, i + 1, rowInfo.HardwareInfo.Devices.Count));
        }

        /// <summary>
        /// Central handler for edits in the naming grid. Column 1 changes the enabled flag; column
        /// 2 changes the name. namingBlockEvents makes the handler ignore the value changes it
        /// causes itself. Header rows (RowIndex -1) are ignored.
        /// </summary>
        private void dataGridNaming_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (namingBlockEvents || e.RowIndex < 0)
                return;
            namingBlockEvents = true;

            DataGridViewRow dataRow = dataGridNaming.Rows[e.RowIndex];
            NamingRowInfo rowInfo = (NamingRowInfo)dataRow.Tag;

            if (e.ColumnIndex == 1)
            {
                // handle Enable checkbox is changed
                bool enabled = (bool)dataRow.Cells[1].Value; //clicked on cell 2 of the row, now modified value
                // HasFlag with the combined value requires both Ctrl and Shift to be held. In that
                // case every editable row takes the new value before the clicked row is handled as
                // usual.
                if (ModifierKeys.HasFlag(Keys.Control | Keys.Shift))
                {
                    setAllHardwareAndDevices(enabled);
                }

                if (rowInfo.IsHardware)
                {
                    rowInfo.HardwareInfo.Enabled = enabled;
                    reflectEnabledChanges(e.RowIndex, enabled);
                }
                else if (rowInfo.IsDevice)
                {
                    rowInfo.DeviceInfo.Enabled = enabled;
                    reflectEnabledChanges(e.RowIndex, enabled);
                }
                else if (rowInfo.IsHardwareSeparator)
                {
                    // Checking a separator applies the value to the hardware row below it and to
                    // all of that hardware's device rows.
                    setAllDevicesInHardware(enabled, dataRow.Index + 1, rowInfo.HardwareInfo.Devices.Count);
                }
            }
            else if (e.ColumnIndex == 2)
            {
                string name = (string)dataRow.Cells[2].Value;
                // handle Name change
                // restore name template on empty
                if (String.IsNullOrWhiteSpace(name))
                {
                    name = rowInfo.TemplateName;
                    dataRow.Cells[2].Value = name;
                }
                if (rowInfo.IsHardware)
                {
                    // Device names can derive from the hardware name, so each of the hardware's
                    // device rows is regenerated right after the rename.
                    rowInfo.HardwareInfo.Name = name;
                    // Make sure all devices are updates - to avoid template confusion when switching mode
                    for (int i = dataRow.Index + 1; i <= dataRow.Index + rowInfo.HardwareInfo.Devices.Count; i++)
                    {
                        DataGridViewRow deviceRow = dataGridNaming.Rows[i];
                        NamingUpdateDeviceName(deviceRow);
                    }
                }
                else if (rowInfo.IsDevice)
                {
                    rowInfo.DeviceInfo.Name = name;
                }
            }
            namingBlockEvents = false;
        }

        /// <summary>
        /// The grid reuses its editing TextBox, so the handler is removed before it is added. This
        /// keeps exactly one subscription however many times editing starts.
        /// </summary>
        private void dataGridNaming_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            TextBox txtBox = e.Control as TextBox;
            if (txtBox != null)
            {
                txtBox.TextChanged -= Control_TextChanged;
                txtBox.TextChanged += Control_TextChanged;
            }
        }

        /// <summary>
        /// Runs on each keystroke in the editing box. When a single hardware name cell is being
        /// edited, the typed text is stored and the device names under it are updated live.
        /// </summary>
        private void Control_TextChanged(object sender, EventArgs e)
        {
            if (namingBlockEvents)
                return;
            namingBlockEvents = true;

            if (dataGridNaming.SelectedCells.Count == 1)
            {
                DataGridViewCell cell = dataGridNaming.SelectedCells[0];
                NamingRowInfo rowInfo = (NamingRowInfo)dataGridNaming.Rows[cell.RowIndex].Tag;
                if (rowInfo.IsHardware && cell.ColumnIndex == 2)
                {
                    // update transient name so that we can push device templates even when we are still editing
                    rowInfo.HardwareInfo.Name = ((TextBox)sender).Text;
                    // Make sure all devices are updates - to avoid template confusion when switching mode
                    for (int i = cell.RowIndex + 1; i <= cell.RowIndex + rowInfo.HardwareInfo.Devices.Count; i++)
                    {
                        DataGridViewRow deviceRow = dataGridNaming.Rows[i];
                        NamingUpdateDeviceName(deviceRow);
                    }
                }
            }
            namingBlockEvents = false;
        }
        
        /// <summary>
        /// After a hardware name edit ends, runs the value-changed handling if the stored name and
        /// the cell's value differ.
        /// </summary>
        private void dataGridNaming_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow dataRow = dataGridNaming.Rows[e.RowIndex];
            NamingRowInfo rowInfo = (NamingRowInfo)dataRow.Tag;
            if (rowInfo.IsHardware && e.ColumnIndex == 2) // Name 
            {
                DataGridViewCell cell = dataRow.Cells[e.ColumnIndex];
                if (!Equals(rowInfo.HardwareInfo.Name, cell.Value))
                {
                    dataGridNaming_CellValueChanged(sender, e);
                }
            }
        }
        
        /// <summary>
        /// Checkbox edits only reach CellValueChanged once committed. Committing on the dirty state
        /// makes an enable toggle take effect at the click, not when the cell loses focus.
        /// </summary>
        private void dataGridNaming_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dataGridNaming.CurrentCell.ColumnIndex == 1) // Enable column
            {
                dataGridNaming.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Generates the device name from the selected device template and the hardware's current
        /// name. The row's name is replaced only if it still equals the previous generated name;
        /// TemplateName is always updated.
        /// </summary>
        private void NamingUpdateDeviceName(DataGridViewRow deviceRow)
        {
            NamingRowInfo rowInfo = (NamingRowInfo)deviceRow.Tag;
            // As with the hardware template, the combo box index is cast directly to
            // DeviceNameTemplate.
            string newDeviceName = NamingScheme.FindDeviceName((DeviceNameTemplate)cBoxNamingDeviceTemplate.SelectedIndex, rowInfo.HardwareInfo, rowInfo.DeviceInfo);
            
            bool manualChange = rowInfo.TemplateName == rowInfo.DeviceInfo.Name;
            if (manualChange)
            {
                rowInfo.DeviceInfo.Name = newDeviceName;
                deviceRow.Cells[2].Value = newDeviceName;
            }
            rowInfo.TemplateName = newDeviceName;
        }

        /// <summary>
        /// Each header checkbox handler below applies its value to all matching rows, but only when
        /// the change came from the user and not from reflectEnabledChangesInHeader.
        /// </summary>
        private void cBoxNamingCameras_CheckedChanged(object sender, EventArgs e)
        {
            if (callHeaderCheckboxCallbacks)
                setAllDevicesOfTypeToEnabledValue(cBoxNamingCameras.Checked, DeviceTypeEnum.Camera);
        }

        private void cBoxNamingMicrophone_CheckedChanged(object sender, EventArgs e)
        {
            if (callHeaderCheckboxCallbacks)
                setAllDevicesOfTypeToEnabledValue(cBoxNamingMicrophone.Checked, DeviceTypeEnum.Microphone);
        }

        private void cBoxNamingMetadata_CheckedChanged(object sender, EventArgs e)
        {
            if (callHeaderCheckboxCallbacks)
                setAllDevicesOfTypeToEnabledValue(cBoxNamingMetadata.Checked, DeviceTypeEnum.Metadata);
        }

        private void cBoxNamingInputs_CheckedChanged(object sender, EventArgs e)
        {
            if (callHeaderCheckboxCallbacks)
                setAllDevicesOfTypeToEnabledValue(cBoxNamingInputs.Checked, DeviceTypeEnum.Input);
        }

        private void cBoxNamingOutputs_CheckedChanged(object sender, EventArgs e)
        {
            if (callHeaderCheckboxCallbacks)
                setAllDevicesOfTypeToEnabledValue(cBoxNamingOutputs.Checked, DeviceTypeEnum.Output);
        }

        private void cBoxNamingSpeaker_CheckedChanged(object sender, EventArgs e)
        {
            if (callHeaderCheckboxCallbacks)
                setAllDevicesOfTypeToEnabledValue(cBoxNamingSpeaker.Checked, DeviceTypeEnum.Speaker);
        }

        private void cBoxNamingHardware_CheckedChanged(object sender, EventArgs e)
        {
            if (callHeaderCheckboxCallbacks)
                setAllHardwareToEnabledValue(cBoxNamingHardware.Checked);
        }

        #endregion

        #region Page 1b: Scan Ranges

        /// <summary>
        /// Fills the scan-range grid from AddressIntervalSelections only when the grid is empty, so
        /// edits made earlier in the wizard survive going back and forward.
        /// </summary>
        private void PrepareScanRangesTabPage()
        {
            if (dataGridScanRanges.Rows.Count == 0)
            {
                dataGridScanRanges.Rows.Clear();

                foreach (AddressIntervalSelection addressIntervalSelection in AddressIntervalSelections.Items)
                {
                    // Selections missing a first or last address are not shown. They are also
                    // dropped when the page is saved, since saving rebuilds the list from the
                    // grid.
                    if (!string.IsNullOrEmpty(addressIntervalSelection.AddressInterval.FirstIPAddress) &&
                        !string.IsNullOrEmpty(addressIntervalSelection.AddressInterval.LastIPAddress))
                    {
                        // Only the first port interval is shown. A single port appears as "80" and
                        // a range as "80-90"; with no intervals, DefaultPort is used.
                        string port = DefaultPort;
                        if (addressIntervalSelection.AddressInterval.PortIntervals.Count > 0)
                        {
                            PortInterval portInterval = addressIntervalSelection.AddressInterval.PortIntervals[0];
                            if (portInterval.FirstPort == portInterval.LastPort)
                                port = Convert.ToString(portInterval.FirstPort, CultureInfo.CurrentCulture);
                            else
                                port = Convert.ToString(portInterval.FirstPort, CultureInfo.CurrentCulture) + "-" + Convert.ToString(portInterval.LastPort, CultureInfo.CurrentCulture);
                        }
                        dataGridScanRanges.Rows.Add(addressIntervalSelection.Selected,
                                                    addressIntervalSelection.AddressInterval.FirstIPAddress,
                                                    addressIntervalSelection.AddressInterval.LastIPAddress,
                                                    addressIntervalSelection.AddressInterval.UseSecurePort,
                                                    port);
                    }
                }
                // Called with null arguments just to refresh controls that depend on the grid
                // selection after filling it.
                dataGridScanRanges_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// Validates the scan ranges in three passes, then saves them. First each row is checked,
        /// then the total address count of the included rows is capped, and finally
        /// AddressIntervalSelections is rebuilt from every row. Any failure shows a warning and
        /// returns false without saving.
        /// </summary>
        private bool ValidateAndSaveScanRangesTabPage()
        {
            long totalAddresses = 0;
            for (int i = 0; i < dataGridScanRanges.Rows.Count; i++)
            {
                if ((bool)dataGridScanRanges.Rows[i].Cells[0].Value)
                {
                    /*
                     * 
                     * The size of the ranges must not exceed 2 power 15
                     * There is a limitation in the way ONVIF discovery works with ranges - has to do with the UINT16 that is used
                     * for message incrementing. So that will not work with large ranges. 
                     * A protection/validation for 32.768 addresses for each group have been included.
                     * It is approximately a class B network address, and will also include different ports.
                    */
                    DataGridViewRow dataRow = dataGridScanRanges.Rows[i];
                    if (!ScanRangeValidateIPAddress(dataRow.Cells[1], dataRow.Cells[2]))
                        return false;

                    if (!ScanRangeValidatePort(dataRow.Cells[4]))
                        return false;
                }
                else if (!string.IsNullOrWhiteSpace((string)dataGridScanRanges.Rows[i].Cells[1].Value) &&
                         !string.IsNullOrWhiteSpace((string)dataGridScanRanges.Rows[i].Cells[2].Value) &&
                         !ScanRangeValidatePort(dataGridScanRanges.Rows[i].Cells[4]))
                {
                    return false;
                }
            }
            
            // The limit is not aware of network masking, and there can be multiple masks inside a range...
            totalAddresses = 0;
            // IPAddress.Parse is safe to call here because every included row passed
            // ScanRangeValidateIPAddress in the first loop. For example, two included ranges of
            // 20,000 addresses each total 40,000 and are rejected.
            foreach (DataGridViewRow dataRow in dataGridScanRanges.Rows.Cast<DataGridViewRow>().Where(r => (bool)r.Cells[0].Value == true))
            {
                IPAddress ip1 = IPAddress.Parse(((string)dataRow.Cells[1].Value).Trim());
                IPAddress ip2 = IPAddress.Parse(((string)dataRow.Cells[2].Value).Trim());
                totalAddresses += ScanRangeCountAddresses(ip1, ip2);
                if (totalAddresses > 32767)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, HardwareDetectionResources.MsgBoxInvalidNumberOfIPAddresses, this);
                    return false;
                }
            }

            // The list is cleared and rebuilt from the grid, so row order and removed rows are
            // reflected exactly.
            AddressIntervalSelections.Items.Clear();
            for (int row = 0; row < dataGridScanRanges.Rows.Count; row++)
            {
                DataGridViewRow dataRow = dataGridScanRanges.Rows[row];
                bool include = (bool)dataRow.Cells[0].Value;
                // trim, and remove brackets that could be there for IPv6 addresses
                string fromIP = ((string)dataRow.Cells[1].Value).Trim().TrimStart('[').TrimEnd(']');
                string toIP = ((string)dataRow.Cells[2].Value).Trim().TrimStart('[').TrimEnd(']');
                if (!string.IsNullOrEmpty(fromIP) && !string.IsNullOrEmpty(toIP))
                {
                    bool useSecurePort = (bool)dataRow.Cells[3].Value;
                    // Port text was already checked by ScanRangeValidatePort for every row that
                    // has both addresses filled in.
                    string[] ports = ((string)dataRow.Cells[4].Value).Trim().Split('-');
                    if (ports.Length == 1)
                    {
                        AddressIntervalSelections.Items.Add(include, fromIP, toIP, Convert.ToUInt16(ports[0], CultureInfo.CurrentCulture), useSecurePort);
                    }
                    else
                    {
                        AddressIntervalSelections.Items.Add(include, fromIP, toIP, Convert.ToUInt16(ports[0], CultureInfo.CurrentCulture), Convert.ToUInt16(ports[1], CultureInfo.CurrentCulture), useSecurePort);
                    }
                }
            }

            return true;
        }

        private static long ScanRangeCountAddresses(IPAddress fromAddress, IPAddress toAddress)
        {
            long count = 0;
            byte[] toAddressBytes = toAddress.GetAddressBytes();
            byte[] fromAddressBytes = fromAddress.GetAddressBytes();
            long tail = 0;
            long allowedIPv4AddressSegment = 32767;

            for (int i = 0; i < toAddressBytes.Length; i++)
            {
                    // The check is made before each multiply, so the result is capped as soon as
                    // the partial value passes the limit. This keeps long IPv6 addresses from
                    // growing tail without bound.
                    if ((tail * 256) + (toAddressBytes[i] - fromAddressBytes[i]) > allowedIPv4AddressSegment)
                        return allowedIPv4AddressSegment + 1;
                    tail = (tail * 256) + (toAddressBytes[i] - fromAddressBytes[i]);
            }
            if (count + tail + 1 > allowedIPv4AddressSegment)
                return (allowedIPv4AddressSegment + 1);

            count += tail + 1;
            return (count);
        }

        /// <summary>
        /// Validation of address interval 
        /// Comparison is based on AddressFamily - change comparison syntax so that we only look at the actual value
        /// </summary>
        /// <param name="cellFirst"></param>
        /// <param name="cellLast"></param>
        /// <returns>false if any invalid</returns>
        private bool ScanRangeValidateIPAddress(DataGridViewCell cellFirst, DataGridViewCell cellLast)
        {
            IPAddress firstIpAddress = null;
            IPAddress lastIpAddress = null;
            // Each failure below moves focus into the offending cell and starts editing, so the
            // user lands where the correction is needed.
            if (!ScanRangeGetIPAddress(cellFirst, out firstIpAddress))
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, HardwareDetectionResources.MsgBoxScanRangeInvalidIP, this);
                dataGridScanRanges.CurrentCell = cellFirst;
                dataGridScanRanges.BeginEdit(true);
                return false;
            }
            if (!ScanRangeGetIPAddress(cellLast, out lastIpAddress))
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, HardwareDetectionResources.MsgBoxScanRangeInvalidIP, this);
                dataGridScanRanges.CurrentCell = cellLast;
                dataGridScanRanges.BeginEdit(true);
                return false;
            }
            // Both ends must be the same family; an IPv4 start with an IPv6 end is rejected.
            if (firstIpAddress.AddressFamily != lastIpAddress.AddressFamily)
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, HardwareDetectionResources.MsgBoxRangeNotOfSameType, this);
                dataGridScanRanges.CurrentCell = cellFirst;
                dataGridScanRanges.BeginEdit(true);
                return false;
            }
            if (IPHelper.IPAddressCompare(firstIpAddress, lastIpAddress) == 1)
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, HardwareDetectionResources.MsgBoxInvalidIPRange, this);
                dataGridScanRanges.CurrentCell = cellLast;
                dataGridScanRanges.BeginEdit(true);
                return false;
            }
            return true;
        }

        /// Special IPAddress.TryParse since the IPv6 one makes '192.168.1.1' to be IPv6 address, and we don't want that.
        /// Only supports a subset of what Framework class supports.
        private static bool ScanRangeGetIPAddress(DataGridViewCell cell, out IPAddress ipAddress)
        {
            // Accepts only IPv4 and IPv6 addresses from a cell's trimmed text, returning false and
            // a null address otherwise.
            ipAddress = null;
            IPAddress validIpAddress;
            string formattedIpAddress = (string)cell.Value;
            if (formattedIpAddress == null || !IPAddress.TryParse(formattedIpAddress.Trim(), out validIpAddress))
                return false;

            if (validIpAddress.AddressFamily != AddressFamily.InterNetwork && validIpAddress.AddressFamily != AddressFamily.InterNetworkV6)
                return false;

            if (validIpAddress.AddressFamily == AddressFamily.InterNetwork)
            {
                // only support full IPv4 address format- not all segments  or fancy format
                if (!validIpAddress.ToString().Equals((((string)cell.Value).Trim()), StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            ipAddress = validIpAddress;
            return true;
        }

        /// <param name="cellPort"></param>
        /// <returns>False if any invalid</returns>
        private bool ScanRangeValidatePort(DataGridViewCell cellPort)
        {
            bool valid = true;
            string port = (string)cellPort.Value;
            valid = !string.IsNullOrWhiteSpace(port);
            if (valid)
            {
                string[] ports = port.Trim().Split('-');
                valid = ports.Length == 1 || ports.Length == 2; // must be 1 or 2 pieces

                if (valid)
                {
                    ushort[] val = new ushort[2];
                    int index = 0;
                    foreach (string s in ports)
                    {
                        // UInt16.TryParse keeps each value within 0 to 65535, and the > 0 test
                        // then excludes port 0. Once valid is false, the short-circuit stops the
                        // remaining parses.
                        valid = valid && UInt16.TryParse(s, out val[index]) && val[index++] > 0; // all port numbers on correct format
                    }
                    if (valid && ports.Length == 2)
                    {
                        valid = val[0] < val[1];
                    }
                }
            }
            if (valid == false)
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, HardwareDetectionResources.MsgBoxScanRangeInvalidPort, this);
                dataGridScanRanges.CurrentCell = cellPort;
                dataGridScanRanges.BeginEdit(true);
            }
            return valid;
        }

        /// <summary>
        /// New rows start included, with empty addresses, no secure port and DefaultPort. Editing
        /// opens on the first address so the user can type it straight away.
        /// </summary>
        private void btnAddScanRange_Click(object sender, EventArgs e)
        {
            int newRow = dataGridScanRanges.Rows.Add(true, "", "", false, DefaultPort);
            dataGridScanRanges.CurrentCell = dataGridScanRanges.Rows[newRow].Cells[1];
            dataGridScanRanges.BeginEdit(true);

            FindScanRangesBtnNextState();
        }

        /// <summary>
        /// Removes the row holding the current cell, if there is one, then refreshes the Next
        /// button state and returns focus to the grid.
        /// </summary>
        private void btnRemoveScanRange_Click(object sender, EventArgs e)
        {
            DataGridViewRow dataRow = dataGridScanRanges.CurrentRow;
            if (dataRow != null)
                dataGridScanRanges.Rows.Remove(dataRow);

            FindScanRangesBtnNextState();
            dataGridScanRanges.Focus();
        }

        #endregion
    }
}
