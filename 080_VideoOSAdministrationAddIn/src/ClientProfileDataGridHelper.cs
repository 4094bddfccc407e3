/*
 * Fills a three-column WinForms grid (title, value, locked) from a keyed dictionary of UI
 * settings, and copies values between those same setting cells and a client profile's settings
 * XML. PopulateDataGrid puts each setting's own cell objects into the rows, so the cells the user
 * edits are the objects that PopulateUISettings writes to and PopulateClientProfileSettings reads
 * from. The title cell's Tag carries the dictionary key, which GetUISettingForCurrentRow uses to
 * map the current row back to its setting. The grid needs at least three columns, in the order
 * given by the index fields, before rows are built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public static class ClientProfileDataGridHelper
    {
        /// <summary>
        /// Indicates the index of title column
        /// </summary>
        public static readonly int TitleColumnIndex = 0;

        /// <summary>
        /// Indicates the index of setting column
        /// </summary>
        public static readonly int SettingColumnIndex = 1;

        /// <summary>
        /// Indicates the index of LockedColumn column index
        /// </summary>
        public static readonly int LockedColumnIndex = 2;

        /// <summary>
        /// Populate data grid
        /// </summary>
        /// <param name="dataGridView">Data grid view</param>
        /// <param name="uiSettingSpecifications">Settings specifications</param>
        public static void PopulateDataGrid(DataGridView dataGridView, Dictionary<string, ClientProfileUISetting> uiSettingSpecifications)
        {
            if (dataGridView == null)
                throw new ArgumentNullException("dataGridView");

            if (uiSettingSpecifications == null)
                throw new ArgumentNullException("uiSettingSpecifications");

            // Separator rows have no key of their own, so this running count gives their title
            // tags distinct values: the first separator gets "Seperator1", the second
            // "Seperator2".
            int seperatorCount = 0;
            // Rows are added in the order the dictionary enumerates its values, one row per entry,
            // separators included.
            foreach (ClientProfileUISetting setting in uiSettingSpecifications.Values)
            {
                DataGridViewRow DataGridViewRow = new DataGridViewRow();

                // CreateCells makes one cell per grid column from each column's cell template, so
                // the fixed indexes below only exist when the grid has at least three columns.
                DataGridViewRow.CreateCells(dataGridView);

                if (setting.IsSeparator)
                {
                    seperatorCount++;
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.TitleColumnIndex].Value = setting.Title;
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.TitleColumnIndex].Tag = string.Format(CultureInfo.InvariantCulture, "Seperator{0}",
                                                                                                             seperatorCount.ToString(CultureInfo.InvariantCulture)); // We need unique Keys
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.TitleColumnIndex].Style.BackColor = OemResources.Instance.Manager.GridSeparatorBackgroundColor;
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.TitleColumnIndex].Style.ForeColor = OemResources.Instance.Manager.GridSeparatorForegroundColor;
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.TitleColumnIndex].ReadOnly = true;
                    // The value and locked cells are replaced with plain text box cells, so the
                    // separator shows as a uniform read-only band whatever cell type those columns
                    // use by default.
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.SettingColumnIndex] = new DataGridViewTextBoxCell();
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.SettingColumnIndex].Style.BackColor = OemResources.Instance.Manager.GridSeparatorBackgroundColor;
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.SettingColumnIndex].Style.ForeColor = OemResources.Instance.Manager.GridSeparatorForegroundColor;
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.SettingColumnIndex].ReadOnly= true;
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.LockedColumnIndex] = new DataGridViewTextBoxCell();
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.LockedColumnIndex].Style.BackColor = OemResources.Instance.Manager.GridSeparatorBackgroundColor;
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.LockedColumnIndex].Style.ForeColor = OemResources.Instance.Manager.GridSeparatorForegroundColor;
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.LockedColumnIndex].ReadOnly = true;
                    // SetValues fills cells in column order, so the title cell gets the title and
                    // the setting cell an empty string; the locked cell is given no value here.
                    DataGridViewRow.SetValues(new object[] { setting.Title, "" });
                }
                else
                {
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.TitleColumnIndex].Value = setting.Title;
                    // This key is what GetUISettingForCurrentRow reads back to find the setting
                    // for a selected row.
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.TitleColumnIndex].Tag = setting.Key;
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.TitleColumnIndex].ReadOnly = true;

                    // The setting's own cell instance goes into the row, so whatever the user
                    // types into it is what PopulateClientProfileSettings later reads through
                    // ISettingCell.
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.SettingColumnIndex] = setting.SettingControl;
                    DataGridViewRow.Cells[ClientProfileDataGridHelper.SettingColumnIndex].ReadOnly = false;

                    // When a locked checkbox exists, it is placed in the row centred and editable;
                    // white selection colour keeps it from being highlighted when the row is
                    // selected.
                    if (setting.LockedControl != null)
                    {
                        DataGridViewRow.Cells[ClientProfileDataGridHelper.LockedColumnIndex] = setting.LockedControl;
                        DataGridViewRow.Cells[ClientProfileDataGridHelper.LockedColumnIndex].ReadOnly = false;
                        DataGridViewRow.Cells[ClientProfileDataGridHelper.LockedColumnIndex].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        DataGridViewRow.Cells[ClientProfileDataGridHelper.LockedColumnIndex].Style.BackColor = Color.White;
                        DataGridViewRow.Cells[ClientProfileDataGridHelper.LockedColumnIndex].Style.SelectionBackColor = Color.White;
                    }
                    else
                    {
                        // Need to disable because CheckBoxes are enabled by default
                        DataGridViewRow.Cells[ClientProfileDataGridHelper.LockedColumnIndex].ReadOnly = true;
                    }
                }

                dataGridView.Rows.Add(DataGridViewRow);
            }
        }

        /// <summary>
        /// Populates UI settings values from client profile
        /// </summary>
        /// <param name="clientProfile">Client profile</param>
        /// <param name="clientProfileUISetting">Collection of UI settings</param>
        public static void PopulateUISettings(SmartClientProfile clientProfile, Dictionary<string, ClientProfileUISetting> clientProfileUISetting)
        {
            if (clientProfile == null)
                throw new ArgumentNullException("clientProfile");

            if (clientProfileUISetting == null)
                throw new ArgumentNullException("clientProfileUISetting");

            // The profile's XML is parsed once, and each setting's value and lock state are then
            // looked up in it by key.
            ClientProfileSettings settingsFromXml = ClientProfileSettings.GetFromXml(clientProfile.SettingsXml);

            foreach (ClientProfileUISetting uiSetting in clientProfileUISetting.Values)
            {
                // The try covers each setting on its own, so a missing key or a cell that is not
                // an ISettingCell just leaves that setting's cell unchanged while the loop goes on
                // to the rest.
                try
                {
                    // Separator entries are built with only a title, so their Key is null and they
                    // get no value.
                    if (uiSetting.Key != null)
                    {
                        ((ISettingCell)uiSetting.SettingControl).SettingValue = settingsFromXml[uiSetting.Key].Value;

                        if (uiSetting.LockedControl != null)
                        {
                            // The lock state from the XML becomes the checkbox's checked value.
                            uiSetting.LockedControl.Value = settingsFromXml[uiSetting.Key].Locked;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Populates UI settings values to client profile
        /// </summary>
        /// <param name="clientProfile">Client profile</param>
        /// <param name="clientProfileUISetting">Collection of UI settings</param>
        public static void PopulateClientProfileSettings(SmartClientProfile clientProfile, Dictionary<string, ClientProfileUISetting> clientProfileUISetting)
        {
            if (clientProfile == null)
                throw new ArgumentNullException("clientProfile");

            if (clientProfileUISetting == null)
                throw new ArgumentNullException("clientProfileUISetting");

            ClientProfileSettings settingsFromXml = ClientProfileSettings.GetFromXml(clientProfile.SettingsXml);

            // Update client profile
            foreach (ClientProfileUISetting uiSetting in clientProfileUISetting.Values)
            {
                // Unlike PopulateUISettings there is no try here: a missing key or a failed cast
                // throws out of the loop, and the profile keeps its old XML because the assignment
                // below is never reached.
                if (!uiSetting.IsSeparator)
                {
                    settingsFromXml[uiSetting.Key].Value = ((ISettingCell)uiSetting.SettingControl).SettingValue;

                    if (uiSetting.LockedControl != null)
                    {
                        // The checkbox value is unboxed straight to bool, so it must hold a
                        // boolean when this runs.
                        settingsFromXml[uiSetting.Key].Locked = (bool)uiSetting.LockedControl.Value;
                    }
                }
            }

            // The whole settings XML is rebuilt and assigned at once, so settings not shown in the
            // grid keep the values read above.
            clientProfile.SettingsXml = ClientProfileSettings.GetAsXml(settingsFromXml);
        }

        /// <summary>
        /// Gets the UI setting for the selected row in data grid view
        /// </summary>
        /// <param name="dataGridView">Data grid view</param>
        /// <param name="uiSettingSpecifications">UI settings</param>
        /// <returns>UI setting specification for the selected row ; otherwise null</returns>
        public static ClientProfileUISetting GetUISettingForCurrentRow(DataGridView dataGridView, Dictionary<string, ClientProfileUISetting> uiSettingSpecifications)
        {
            if (dataGridView == null)
                throw new ArgumentNullException("dataGridView");

            if (uiSettingSpecifications == null)
                throw new ArgumentNullException("uiSettingSpecifications");

            // CurrentRow must be set when this is called; the title column's cell is used because
            // that is where PopulateDataGrid stored the key.
            DataGridViewCell cell = dataGridView.Rows[dataGridView.CurrentRow.Index].Cells[TitleColumnIndex];
            ClientProfileUISetting uiSetting = null;
            if (cell.Tag != null)
            {
                // TryGetValue leaves uiSetting null when the tag is not a key, which is what
                // normally happens for separator rows tagged "SeperatorN".
                uiSettingSpecifications.TryGetValue(cell.Tag.ToString(), out uiSetting);
            }
            return uiSetting;
        }
    }
}
