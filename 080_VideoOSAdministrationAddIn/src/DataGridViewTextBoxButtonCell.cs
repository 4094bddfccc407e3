/*
 * A text grid cell whose editor is a TextBoxButtonControl: a text box with a button that opens a
 * plug-in. When editing starts, the cell passes its button plug-in and validation module to the
 * shared editing control and loads its current value into it. The setting value and its display
 * text are both just the cell's string Value.
 */
using System;
using System.Windows.Forms;
using VideoOS.Common.SharedComponent.ClientProfile;

namespace VideoOS.Administration.AddIn
{
    public class DataGridViewTextBoxButtonCell : DataGridViewTextBoxCell, ISettingCell
    {
        private IClientProfileButtonPlugin _pluginObject;
        private IClientProfileValidatePlugin _validationModule;
        private string _defaultValue;

        public DataGridViewTextBoxButtonCell(string defaultValue, IClientProfileButtonPlugin pluginObject, IClientProfileValidatePlugin validationModule)
        {
            _defaultValue = defaultValue;
            _pluginObject = pluginObject;
            _validationModule = validationModule;
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            // The grid creates its editing control from EditType, so this cast relies on EditType
            // returning TextBoxButtonControl.
            TextBoxButtonControl control = DataGridView.EditingControl as TextBoxButtonControl;
            control.SetButtonPlugin(_pluginObject);
            control.SetValidationModule(_validationModule);
            // Value is copied directly instead of using initialFormattedValue, so the editor
            // starts from the stored setting string.
            control.Text = (string)Value;
        }

        public override Type EditType
        {
            get
            {
                return typeof(TextBoxButtonControl);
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
                // A new row's cell starts with the default supplied at construction, not an empty
                // value.
                return _defaultValue;
            }
        }

        #region ISettingCell Members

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
            get { return DisplayTextType.Text; }
        }

        #endregion
    }
}
