/*
 * Shows a password cell as a fixed-length mask so the length of the stored value isn't revealed,
 * and shows NullValueDisplayString until the user has edited a cell that started empty.
 * GetFormattedValue picks the text to show. InitializeEditingControl applies masking to the grid's
 * TextBox and saves that box's previous settings for DetachEditingControl to restore. For an empty
 * cell it clears the box and watches CellValueChanged to set _editedByUser.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VideoOS.Common.Controls
{
    public class DataGridViewPasswordTextBoxCell : DataGridViewTextBoxCell
    {
        private const int FixedMaskCharacterLength = 8;
        private static readonly char SystemPasswordCharacter = Convert.ToChar(0x25CF);

        private bool _editedByUser;
        private char _editingControlPasswordChar;
        private bool _editingControlUseSystemPasswordChar;

        public char PasswordChar { get; set; }

        public bool UseSystemPasswordChar { get; set; }

        public string NullValueDisplayString { get; set; }

        public DataGridViewPasswordTextBoxCell()
        {
            // A null here keeps the base formatting from putting a style placeholder in place of a
            // null value.
            Style.NullValue = null;
        }

        public override object Clone()
        {
            var copy = base.Clone() as DataGridViewPasswordTextBoxCell;
            copy.PasswordChar = PasswordChar;
            copy.UseSystemPasswordChar = UseSystemPasswordChar;
            copy.NullValueDisplayString = NullValueDisplayString;
            return copy;
        }

        protected override object GetFormattedValue(
            object value,
            int rowIndex,
            ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            // Until _editedByUser is set, the placeholder string is formatted instead of the
            // value. Masking then applies to read-only, edited or non-null cells, where
            // UseSystemPasswordChar takes precedence and '\0' means no mask. Example: value "abc",
            // unedited, with UseSystemPasswordChar true gives eight SystemPasswordCharacter; a
            // null, unedited, editable cell shows the placeholder unmasked.
            var formattedValue = base.GetFormattedValue(_editedByUser ? value : NullValueDisplayString, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            if (ReadOnly || _editedByUser || (value != null))
            {
                if (UseSystemPasswordChar)
                {
                    formattedValue = new string(SystemPasswordCharacter, FixedMaskCharacterLength);
                }
                else if (PasswordChar != '\0')
                {
                    formattedValue = new string(PasswordChar, FixedMaskCharacterLength);
                }
            }

            return formattedValue;
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            var control = DataGridView.EditingControl as TextBox;

            // Saved so DetachEditingControl can undo the masking on a control the grid may reuse
            // for other cells.
            _editingControlPasswordChar = control.PasswordChar;
            _editingControlUseSystemPasswordChar = control.UseSystemPasswordChar;
            control.PasswordChar = PasswordChar;
            control.UseSystemPasswordChar = UseSystemPasswordChar;

            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            if ((Value == null) && (!_editedByUser))
            {
                control.Clear();
                // The handler listens to value changes across the whole grid, and once the flag is
                // set it stays set for this cell instance.
                DataGridView.CellValueChanged += DataGridView_CellValueChanged;
            }
        }

        public override void DetachEditingControl()
        {
            base.DetachEditingControl();

            var control = DataGridView.EditingControl as TextBox;
            control.PasswordChar = _editingControlPasswordChar;
            control.UseSystemPasswordChar = _editingControlUseSystemPasswordChar;

            DataGridView.CellValueChanged -= DataGridView_CellValueChanged;
        }

        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            _editedByUser = true;
        }
    }
}
