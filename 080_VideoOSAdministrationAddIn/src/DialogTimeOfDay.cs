using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Asks for a time of day, kept as 24-hour "HH:mm:ss" text; midnight until the caller sets one.
    /// </summary>
    public class DialogTimeOfDay : DialogPickerBase
    {
        private const string TimeFormat = "HH:mm:ss";
        private readonly DateTimePicker timePicker = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = TimeFormat, ShowUpDown = true, Value = DateTime.Today };

        public DialogTimeOfDay()
        {
            SetContent(timePicker, new Size(220, 60));
        }

        public string Time
        {
            get { return timePicker.Value.ToString(TimeFormat, CultureInfo.InvariantCulture); }
            set { timePicker.Value = DateTime.Today + TimeSpan.Parse(value, CultureInfo.InvariantCulture); }
        }
    }
}
