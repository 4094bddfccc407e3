using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Event.PlatformPlugin.Resources.Strings;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    /// <summary>
    /// UserControl for configuring reason codes - AlarmManager
    /// </summary>
    public partial class AlarmReasonCodeUserControl : UserControl
    {
        /// <summary>
        /// Gets or sets the alarm data settings user control.
        /// </summary>
        /// <value>The alarm data settings user control.</value>
        public AlarmDataSettingsUserControl AlarmDataSettingsUserControl { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmReasonCodeUserControl"/> class.
        /// </summary>
        public AlarmReasonCodeUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the content.
        /// </summary>
        /// <param name="item">The item.</param>
        public void FillContent(AlarmDataSettingsItem item)
        {
            // Rows are cleared first so that refilling does not append to codes left over from the
            // previous item.
            Clear();
            _enableReasonCodesCheckBox.Checked = item.ReasonCodeEnabled;
            // The grid stays editable only while reason codes are enabled, matching the checkbox
            // handler.
            _reasonDataGridView.Enabled = item.ReasonCodeEnabled;

            foreach (string reasonCode in item.ReasonCodes)
            {
                DataGridViewRow row = new DataGridViewRow();
                DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                cell.Value = reasonCode;
                row.Cells.Add(cell);
                // Each added row raises RowsAdded, which reports a user change when
                // AlarmDataSettingsUserControl is set.
                _reasonDataGridView.Rows.Add(row);
            }
        }

        /// <summary>
        /// Validates the content.
        /// </summary>
        /// <returns></returns>
        public bool ValidateContent()
        {
            return true;
        }

        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <param name="item">The item.</param>
        public void GetContent(AlarmDataSettingsItem item)
        {
            // Rebuilds the list from the grid, dropping empty or null cells. Duplicate codes are
            // kept.
            List<string> reasonCodes = new List<string>();

            foreach (DataGridViewRow row in _reasonDataGridView.Rows)
            {
                DataGridViewTextBoxCell cell = row.Cells[0] as DataGridViewTextBoxCell;
                if (cell != null)
                {
                    string value = cell.Value as string;
                    if (value != null && value != "" && !cell.IsInEditMode)
                        reasonCodes.Add(value);
                }
            }

            // A cell still in edit mode has not committed its text to Value yet. Its editor text
            // is read here so the value is not lost.
            if (_reasonDataGridView.EditingControl != null)
            {
                DataGridViewTextBoxEditingControl textBoxControl = _reasonDataGridView.EditingControl 
                    as DataGridViewTextBoxEditingControl;
                if (textBoxControl != null)
                {
                    if (textBoxControl.Text != "")
                        reasonCodes.Add(textBoxControl.Text);
                }
            }
            // Replaces the item's list with a new instance rather than changing the old one.
            item.ReasonCodes = reasonCodes;
            item.ReasonCodeEnabled = _enableReasonCodesCheckBox.Checked;
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        internal void Clear()
        {
            _reasonDataGridView.Rows.Clear();
        }
        #region Event handlers

        /// <summary>
        /// Handles the CellValueChanged event of the reason data grid view control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void _reasonDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (AlarmDataSettingsUserControl != null)
                AlarmDataSettingsUserControl.OnConfigurationChangedByUser(this, e);
        }

        /// <summary>
        /// Handles the RowsAdded event of the reason data grid view control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewRowsAddedEventArgs"/> instance containing the event data.</param>
        private void _reasonDataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (AlarmDataSettingsUserControl != null)
                AlarmDataSettingsUserControl.OnConfigurationChangedByUser(this, e);
        }

        /// <summary>
        /// Handles the RowsRemoved event of the reason data grid view control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewRowsRemovedEventArgs"/> instance containing the event data.</param>
        private void _reasonDataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (AlarmDataSettingsUserControl != null)
                AlarmDataSettingsUserControl.OnConfigurationChangedByUser(this, e);
        }

        /// <summary>
        /// Handles the CheckedChanged event of the enable reason codes check box control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _enableReasonCodesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The grid is enabled only while the checkbox is checked.
            _reasonDataGridView.Enabled = _enableReasonCodesCheckBox.Checked;
            if (AlarmDataSettingsUserControl != null)
                AlarmDataSettingsUserControl.OnConfigurationChangedByUser(this, e);
        }
        #endregion
    }
}
