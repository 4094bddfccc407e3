/*
 * Shows one grid row per entry of a dictionary keyed by device Guid, with the source name
 * read-only in the first column and an editable, masked password in the second, and writes each
 * edit back into that same dictionary. Setting Passwords stores the dictionary and builds the
 * rows, tagging each row with its Guid so CellValueChanged can find the matching
 * PasswordSourceInfo. CellFormatting masks the shown text and EditingControlShowing masks typed
 * text. CellEnter and CellStateChanged together keep focus and highlight on the password column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// A control for editing the source password for a project
    /// </summary>
    public partial class OpenProjectSrcPwdControl : UserControl, IOpenProjectControl
    {
        /// <summary>
        /// Must match the cell order in PopulateGrid, which adds the name cell first and the
        /// password cell second.
        /// </summary>
        private const int _dataGridPasswordColumnIndex = 1;
        private const char _dataGridPasswordChar = '*';

        /// <summary>
        /// Null until Passwords is set, and CellValueChanged indexes into it by the row Tag.
        /// </summary>
        private Dictionary<Guid, PasswordSourceInfo> _devicePasswords;

        /// <summary>
        /// Create the source password control
        /// </summary>
        public OpenProjectSrcPwdControl()
        {
            InitializeComponent();
        }

        #region Event handlers

        /// <summary>
        /// Runs when a cell switches into edit mode, so the typed password shows as '*' while the
        /// mask from CellFormatting is not in effect.
        /// </summary>
        private void _passwordDataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (_passwordDataGridView != null && (_passwordDataGridView.CurrentCell is DataGridViewTextBoxCell) && _passwordDataGridView.CurrentCell.ColumnIndex == _dataGridPasswordColumnIndex)
            {
                TextBox tb = e.Control as TextBox;
                if (tb != null)
                {
                    tb.PasswordChar = _dataGridPasswordChar;
                }
            }
        }

        /// <summary>
        /// Changes only the displayed text to the same number of '*', e.g. "abc" shows as "***";
        /// the cell's stored value keeps the real text that CellValueChanged reads.
        /// </summary>
        private void _passwordDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (_passwordDataGridView != null && e.ColumnIndex == _dataGridPasswordColumnIndex && !String.IsNullOrEmpty((string)e.Value))
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(_dataGridPasswordChar, ((string)e.Value).Length);
                e.Value = sb.ToString();
            }
        }

        private void _passwordDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Notifications for header cells carry -1 indexes, which would fail when indexing
            // Rows.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            DataGridViewCell cell = _passwordDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (cell != null)
            {
                // A null value is stored as String.Empty, so SourcePassword is never set to null
                // here.
                if (String.IsNullOrEmpty((string)cell.Value))
                {
                    _devicePasswords[(Guid)_passwordDataGridView.Rows[e.RowIndex].Tag].SourcePassword = String.Empty;
                }
                else
                {
                    _devicePasswords[(Guid)_passwordDataGridView.Rows[e.RowIndex].Tag].SourcePassword = cell.Value.ToString();
                }
            }
        }

        /// <summary>
        /// Drops the selection of any cell outside the password column, so only password cells show
        /// as highlighted.
        /// </summary>
        private void _passwordDataGridView_CellStateChanged(object sender, DataGridViewCellStateChangedEventArgs e)
        {
            if (e.Cell.ColumnIndex != _dataGridPasswordColumnIndex)
            {
                e.Cell.Selected = false;
            }
        }

        private void _passwordDataGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            int col = _passwordDataGridView.CurrentCell.ColumnIndex;
            int row = _passwordDataGridView.CurrentCell.RowIndex;
            // A read-only cell (the name column) that gets focus sends a Tab keystroke, which
            // moves the focus on to the password cell.
            if (col != -1 && row != -1 && _passwordDataGridView.Rows[row].Cells[col].ReadOnly)
            {
                SendKeys.Send("{Tab}");
            }
        }
        #endregion

        #region Helper functions

        /// <summary>
        /// Populates the grid from the _devicePasswords dictionary
        /// </summary>
        protected void PopulateGrid()
        {
            if (_devicePasswords == null)
            {
                return;
            }

            foreach(KeyValuePair<Guid, PasswordSourceInfo> pair in _devicePasswords)
            {
                DataGridViewRow newRow = new DataGridViewRow();
                // The device Guid in Tag is the only link from a grid row back to its dictionary
                // entry.
                newRow.Tag = pair.Key;

                DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                cell.Value = pair.Value.SourceName;
                newRow.Cells.Add(cell);
                cell.ReadOnly = true;
                
                DataGridViewTextBoxCell pwCell = new DataGridViewTextBoxCell();
                pwCell.Value = pair.Value.SourcePassword;
                newRow.Cells.Add(pwCell);
                pwCell.ReadOnly = false;
                _passwordDataGridView.Rows.Add(newRow);
            }

            // Makes the first password cell current so typing starts there; skipped when the grid
            // is empty because Rows[0] would not exist.
            if (_passwordDataGridView.RowCount > 0)
            {
                _passwordDataGridView.CurrentCell = _passwordDataGridView.Rows[0].Cells[1];
                _passwordDataGridView.CurrentCell.Selected = true;  // This is required to make the cell appear selected
            }
        }
        #endregion

        #region IOpenProjectControl Members

        /// <summary>
        /// Sets the project name
        /// </summary>
        public string ProjectName
        {
            set
            {
                _projectNameLabel.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets passwords for the the devices with passwords in the project,
        /// as a dictionary of DeviceId versus PasswordSourceInfo
        /// </summary>
        public Dictionary<Guid, PasswordSourceInfo> Passwords
        {
            get
            {
                return _devicePasswords;
            }
            set
            {
                // Keeps the caller's dictionary instance, so the getter returns that same instance
                // with the grid's edits applied.
                _devicePasswords = value;
                PopulateGrid();
            }
        }

        /// <summary>
        /// Enables the controls on the control
        /// </summary>
        public void EnableControls()
        {
            _passwordDataGridView.Enabled = true;
        }

        /// <summary>
        /// Disables the controls on the control
        /// </summary>
        public void DisableControls()
        {
            _passwordDataGridView.Enabled = false;
        }
        #endregion
    }
}
