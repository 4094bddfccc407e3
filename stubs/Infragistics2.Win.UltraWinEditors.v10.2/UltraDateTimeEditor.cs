// Stand-in for Infragistics.Win.UltraWinEditors.UltraDateTimeEditor: a Windows Forms date and time
// picker whose check box empties it (Value is then null). MaskInput's {date} and {longtime} become
// the culture's short date and long time patterns.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraDateTimeEditor : DateTimePicker, ISupportInitialize
    {
        private string _maskInput;

        public UltraDateTimeEditor()
        {
            ShowCheckBox = true;
        }

        public new object Value
        {
            get { return Checked ? (object)base.Value : null; }
            set
            {
                Checked = value != null;
                if (value != null)
                    base.Value = Convert.ToDateTime(value, CultureInfo.CurrentCulture);
            }
        }

        public DateTime DateTime
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        public string MaskInput
        {
            get { return _maskInput; }
            set
            {
                _maskInput = value;
                DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
                Format = DateTimePickerFormat.Custom;
                CustomFormat = (value ?? string.Empty).Replace("{date}", format.ShortDatePattern).Replace("{longtime}", format.LongTimePattern);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
