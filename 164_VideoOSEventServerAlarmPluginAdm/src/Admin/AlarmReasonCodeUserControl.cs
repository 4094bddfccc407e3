/*
 * Edits the reasons offered when closing an alarm, using a grid with four columns: code, comment,
 * a button that opens a comment dialog, and data. A checkbox turns the feature and the grid on or
 * off. FillContent loads an AlarmCloseReasons into the grid, ValidateContent checks the rows and
 * throws on the first bad cell, and GetReasonCodesEnabledAndCodes builds a new AlarmCloseReasons
 * from the grid. All cell reads go through GetContentFromCell, so text still being typed is
 * included. Grid and checkbox edits are reported to the linked AlarmDataSettingsUserControl unless
 * its Initializing flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VideoOS.EventServer.Alarms.RestApi.Client;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    public partial class AlarmReasonCodeUserControl : UserControl
    {
        public AlarmDataSettingsUserControl AlarmDataSettingsUserControl { get; set; }

        public AlarmReasonCodeUserControl()
        {
            InitializeComponent();
        }

        public void FillContent(AlarmCloseReasons reasonsForClosing)
        {
            // Rows are cleared first so that loading twice does not duplicate reasons. Column 2 is
            // the button column and gets no value.
            Clear();

            _enableReasonCodesCheckBox.Checked = reasonsForClosing.Enabled;
            _reasonDataGridView.Enabled = reasonsForClosing.Enabled;

            foreach (var reasonItem in reasonsForClosing.ReasonsDetailed)
            {
                int newRowIndex = _reasonDataGridView.Rows.Add();
                _reasonDataGridView.Rows[newRowIndex].Cells[0].Value = reasonItem.Code;
                _reasonDataGridView.Rows[newRowIndex].Cells[1].Value = reasonItem.Comment;
                _reasonDataGridView.Rows[newRowIndex].Cells[3].Value = reasonItem.Data;
            }
        }

        public bool ValidateContent()
        {
            // The set ignores case and is fed trimmed text, so "Late" and " late " count as the
            // same code.
            var reasonCodes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataGridViewRow row in _reasonDataGridView.Rows)
            {

                // The grid's trailing blank row for new input is skipped.
                if (!row.IsNewRow)
                {
                    var reasonCodeContent = GetContentFromCell(row.Cells[0]);
                    if (string.IsNullOrWhiteSpace(reasonCodeContent))
                    {
                        // Each failure moves the current cell to the offending cell and opens it
                        // for editing before throwing, so the user lands on the problem. Checks
                        // run per row in this order: empty code, control characters in the code,
                        // duplicate code, then control characters in the data. The first failure
                        // stops the scan.
                        _reasonDataGridView.CurrentCell = row.Cells[0];
                        _reasonDataGridView.BeginEdit(true);
                        throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsReasonCodeCannotBeEmptyError);
                    }
                    if (reasonCodeContent.Any(c => char.IsControl(c)))
                    {
                        _reasonDataGridView.CurrentCell = row.Cells[0];
                        _reasonDataGridView.BeginEdit(true);
                        throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsReasonCodeNoControlError);
                    }
                    if (!reasonCodes.Add(reasonCodeContent))
                    {
                        _reasonDataGridView.CurrentCell = row.Cells[0];
                        _reasonDataGridView.BeginEdit(true);
                        throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsReasonCodeDuplicateError);
                    }

                    // Data may be empty, since an empty string has no characters to fail the
                    // check. The comment column is not validated at all.
                    var reasonDataContent = GetContentFromCell(row.Cells[3]);
                    if (reasonDataContent.Any(c => char.IsControl(c)))
                    {
                        _reasonDataGridView.CurrentCell = row.Cells[3];
                        _reasonDataGridView.BeginEdit(true);
                        throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsReasonDataNoControlError);
                    }
                }
            }
            // Reached only when no row threw, so the result is always true; failures surface as
            // exceptions instead.
            return true;
        }

        public AlarmCloseReasons GetReasonCodesEnabledAndCodes()
        {
            var alarmCloseReasonItems = new List<AlarmCloseReasonItem>();
            foreach (DataGridViewRow row in _reasonDataGridView.Rows)
            {
                if (!row.IsNewRow)
                {
                    var content = GetContentFromCell(row.Cells[0]);
                    var comment = GetContentFromCell(row.Cells[1]);
                    var data = GetContentFromCell(row.Cells[3]);
                    // Rows whose code is blank after trimming are dropped silently here, whereas
                    // ValidateContent throws on them.
                    if (!string.IsNullOrWhiteSpace(content))
                    {
                        var alarmCloseReasonItem = new AlarmCloseReasonItem() { Code = content, Data = data, Comment = comment };
                        alarmCloseReasonItems.Add(alarmCloseReasonItem);
                    }
                }
            }
            var alarmCloseReasons = new AlarmCloseReasons()
            {
                Enabled = _enableReasonCodesCheckBox.Checked,
                ReasonsDetailed = alarmCloseReasonItems
            };

            return alarmCloseReasons;
        }

        /// <summary>
        /// Returns trimmed text, or an empty string for a null value or for a cell that is not a
        /// text cell, such as one in the button column.
        /// </summary>
        private static string GetContentFromCell(DataGridViewCell cell)
        {
            // Get content of a cell that is not necessarily committed to the grid
            if (!(cell is DataGridViewTextBoxCell cellToGet))
                return string.Empty;
            // A cell's Value is only committed when editing ends, so the text of the active
            // editing control is used instead.
            if (cellToGet.IsInEditMode)
            {
                if (cellToGet.DataGridView.EditingControl is DataGridViewTextBoxEditingControl editingControl)
                    return editingControl.Text.Trim();
            }

            return cellToGet.Value == null ? string.Empty : cellToGet.Value.ToString().Trim();
        }

        internal void Clear()
        {
            _reasonDataGridView.Rows.Clear();
        }

        private void _reasonDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Filling the grid from code also raises these events; the Initializing check keeps
            // such loads from counting as user changes.
            if (AlarmDataSettingsUserControl != null && !AlarmDataSettingsUserControl.Initializing)
            {
                AlarmDataSettingsUserControl.OnConfigurationChangedByUser(this, e);
            }
        }

        private void _reasonDataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (AlarmDataSettingsUserControl != null && !AlarmDataSettingsUserControl.Initializing)
            {
                AlarmDataSettingsUserControl.OnConfigurationChangedByUser(this, e);
            }
        }

        private void _reasonDataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (AlarmDataSettingsUserControl != null && !AlarmDataSettingsUserControl.Initializing)
            {
                AlarmDataSettingsUserControl.OnConfigurationChangedByUser(this, e);
            }
        }

        private void _enableReasonCodesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The grid follows the checkbox, so reasons cannot be edited while the feature is off.
            _reasonDataGridView.Enabled = _enableReasonCodesCheckBox.Checked;
            if (AlarmDataSettingsUserControl != null && !AlarmDataSettingsUserControl.Initializing)
            {
                AlarmDataSettingsUserControl.OnConfigurationChangedByUser(this, e);
            }
        }

        private void _reasonDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var selectedColumn = ((DataGridView)sender).Columns[e.ColumnIndex];
            // Only the button column reacts. A RowIndex of -1 is the header row, and the blank new
            // row has no reason to comment on.
            if (selectedColumn is DataGridViewButtonColumn && e.RowIndex >= 0)
            {
                if (!_reasonDataGridView.Rows[e.RowIndex].IsNewRow)
                {
                    using (var commentForm = new AlarmReasonCommentForm())
                    {
                        // The comment cell sits just left of the button: button column 2 minus 1
                        // gives column 1. Reading through GetContentFromCell picks up comment text
                        // that is still being typed.
                        commentForm.Comment = GetContentFromCell(_reasonDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex - 1]);
                        commentForm.ShowDialog();
                        // Only OK writes back; the assignment raises CellValueChanged, which
                        // reports the change.
                        if (commentForm.DialogResult == DialogResult.OK)
                        {
                            _reasonDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex - 1].Value = commentForm.Comment;
                        }
                    }
                }
            }
        }

        private void _reasonDataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Dropping the border between the comment column (1) and the button column (2) makes
            // the two look like one field.
            if (e.ColumnIndex == 1)
            {
                e.AdvancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.None;
            }

            if (e.ColumnIndex == 2)
            {
                e.AdvancedBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;
            }
        }
    }
}
