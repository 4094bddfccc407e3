/*
 * Hosts UserControlTextBoxButton as the DataGridView editing control for
 * DataGridViewTextBoxButtonCell. On enter, the control records the current text. On leave, it runs
 * the optional validation module first. A rejected value is reverted to the recorded text and an
 * error is shown. An accepted, changed value is written into the grid's current cell, and the cell
 * is marked dirty. The remaining members meet the editing-control contract: they hold the grid,
 * row index and changed flag that the grid assigns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.SharedComponent.ClientProfile;

namespace VideoOS.Administration.AddIn
{
    internal class TextBoxButtonControl : UserControlTextBoxButton, IDataGridViewEditingControl
    {
        private DataGridView dataGridView;
        /// <summary>
        /// Set only in OnLeave when the text differs from the value on entry; the grid may also
        /// assign it.
        /// </summary>
        private bool valueChanged = false;
        private int rowIndex;
        /// <summary>
        /// The text at focus entry, used both to detect a change and to restore the text after
        /// failed validation.
        /// </summary>
        private string _enterValue = string.Empty;
        private IClientProfileValidatePlugin _validationModule;

        public TextBoxButtonControl()
        {
        }

        public void SetValidationModule(IClientProfileValidatePlugin validationModule)
        {
            _validationModule = validationModule;
        }


        #region IDataGridViewEditingControl Members

        public object EditingControlFormattedValue
        {
            get
            {
                return Value;
            }
            set
            {
                // Non-string values, including null, are ignored and leave the text unchanged.
                string stringValue = value as String;
                if (stringValue != null)
                {
                    Value = stringValue;
                }
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            if (dataGridViewCellStyle == null)
            {
                throw new ArgumentNullException("dataGridViewCellStyle");
            }

            this.Font = dataGridViewCellStyle.Font;
        }

        public int EditingControlRowIndex
        {
            get
            {
                return rowIndex;
            }
            set
            {
                rowIndex = value;
            }
        }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            // Look for navigation keys and tell the grid that we want to know these keys were pressed.
            switch (key & Keys.KeyCode)
            {
                case Keys.Prior:
                case Keys.Next:
                case Keys.End:
                case Keys.Home:
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// selectAll is ignored; the text selection is left as is when editing starts.
        /// </summary>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        public bool RepositionEditingControlOnValueChange
        {
            get
            {
                return false;
            }
        }

        public DataGridView EditingControlDataGridView
        {
            get
            {
                return dataGridView;
            }
            set
            {
                dataGridView = value;
            }
        }

        public bool EditingControlValueChanged
        {
            get
            {
                return valueChanged;
            }
            set
            {
                valueChanged = value;
            }
        }

        public Cursor EditingPanelCursor
        {
            get { return Cursor; }
        }

        #endregion

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            _enterValue = Value;
        }

        protected override void OnLeave(EventArgs e)
        {
            int message;
            // Validation runs before the change check. On failure the cell is not updated and the
            // changed flag is not set.
            if (_validationModule != null && !_validationModule.TryValidation(this.Text, out message))
            {
                this.Text = _enterValue;
                Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, _validationModule.GetErrorText(message), EditingControlDataGridView.Parent);
                base.OnLeave(e);
                return;
            }

            // The comparison is ordinal, so a case-only edit such as "abc" to "ABC" counts as a
            // change.
            if (string.Compare(_enterValue, this.Text, StringComparison.Ordinal) != 0)
            {
                valueChanged = true;
                // The new text is written straight into the current cell and the cell is flagged
                // dirty, so the grid commits the edit even though focus is leaving.
                EditingControlDataGridView.CurrentCell.Value = this.Text;
                EditingControlDataGridView.NotifyCurrentCellDirty(true);
            }
            base.OnLeave(e);
        }

        public string Value
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }
    }
}
