/*
 * A grid text cell for client profile settings and the text box that edits it. EditType makes the
 * grid host a TextEditingControl, and InitializeEditingControl copies the cell value and the
 * cell's validation plugin into it. The editor remembers its text when focused; on leaving, it
 * validates through the plugin, restoring the remembered text and showing an error on failure, and
 * otherwise writes changed text back to the grid's current cell and marks it dirty. Setting value
 * and display text are both the raw string value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.SharedComponent.ClientProfile;

namespace VideoOS.Administration.AddIn
{
    public class DataGridViewTextBoxSettingCell : DataGridViewTextBoxCell, ISettingCell
    {
        /// <summary>
        /// Returned as DefaultNewRowValue, the value a new grid row starts with.
        /// </summary>
        private readonly string _defaultValue;
        /// <summary>
        /// May be null, in which case the editor skips validation when focus leaves.
        /// </summary>
        private readonly IClientProfileValidatePlugin _validationModule;

        public DataGridViewTextBoxSettingCell(string defaultValue, IClientProfileValidatePlugin validationModule)
        {
            _defaultValue = defaultValue;

            _validationModule = validationModule;
        }

        public override void InitializeEditingControl(int rowIndex, Object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            // The cast relies on EditType below, which makes the grid create a TextEditingControl
            // for this cell.
            TextEditingControl textEditingControl = DataGridView.EditingControl as TextEditingControl;

            // Replaces the text the base call set, so the editor starts from the cell's raw string
            // value.
            textEditingControl.Text = (string)Value;
            textEditingControl.SetValidationModule(_validationModule);
        }

        public override Type EditType
        {
            get
            {
                return typeof(TextEditingControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(string);
            }
        }

        public override object DefaultNewRowValue
        {
            get
            {
                return _defaultValue;
            }
        }

        public string SettingValue
        {
            get
            {
                return (string)Value;
            }
            set
            {
                Value = value;
            }
        }

        public string SettingDisplayText
        {
            get
            {
                return (string)Value;
            }
        }

        public DisplayTextType SettingDisplayTextType
        {
            get
            {
                return DisplayTextType.Text;
            }
        }
    }

    class TextEditingControl : TextBox, IDataGridViewEditingControl
    {
        /// <summary>
        /// Set by the grid through EditingControlDataGridView; OnLeave uses it to reach the current
        /// cell and the parent used for error messages.
        /// </summary>
        DataGridView dataGridView;
        bool valueChanged;
        int rowIndex;
        /// <summary>
        /// Text at the moment focus entered; it is both the restore value after failed validation
        /// and the baseline for detecting a change.
        /// </summary>
        private string _enterValue = string.Empty;
        private IClientProfileValidatePlugin _validationModule;

        public TextEditingControl()
        {
        }

        public void SetValidationModule(IClientProfileValidatePlugin validationModule)
        {
            _validationModule = validationModule;
        }

        public object EditingControlFormattedValue
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value as string;
            }
        }

        public Object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            if (dataGridViewCellStyle == null)
                throw new ArgumentNullException(nameof(dataGridViewCellStyle));

            Font = dataGridViewCellStyle.Font;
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
            // Let the DataGridView know whether it should process cursor keys itself.
            var keyCode = key & Keys.KeyCode;
            // Masking with KeyCode drops modifier bits, so Shift+Left is treated as Left and
            // returns true.
            switch (keyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Right:
                case Keys.Left:
                case Keys.Home:
                case Keys.End:
                case Keys.PageDown:
                case Keys.PageUp:
                    // Returning true keeps navigation keys in the text box for caret movement
                    // instead of letting the grid move between cells; every other key returns
                    // false and is left to the grid.
                    return true;
                default:
                    return false;
            }
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // No preparation is needed in this case.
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
            get
            {
                return base.Cursor;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            _enterValue = Text;
        }
        protected override void OnLeave(EventArgs e)
        {
            // Validate text. If there is an error; message and set to old value
            if (_validationModule != null)
            {
                if (!_validationModule.TryValidation(Text, out int errorCode))
                {
                    // Failed validation restores the entered text and returns before the change
                    // check, so the cell keeps its old value and is not marked dirty.
                    Text = _enterValue;
                    // The plugin turns its error code into the message text.
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, _validationModule.GetErrorText(errorCode), EditingControlDataGridView.Parent);
                    base.OnLeave(e);
                    return;
                }
            }

            // The comparison is ordinal, so a change in letter case alone counts as a change.
            if (string.Compare(_enterValue, Text, StringComparison.Ordinal) != 0)
            {
                valueChanged = true;
                // Writes to the grid's current cell, which is assumed to be the cell being edited.
                EditingControlDataGridView.CurrentCell.Value = Text;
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
