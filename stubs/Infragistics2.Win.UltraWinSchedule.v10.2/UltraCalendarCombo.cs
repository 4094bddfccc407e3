// Stand-in for Infragistics UltraWinSchedule's UltraCalendarCombo: a date picker whose Value is a
// DateTime (boxed) and whose Format is a custom date format string.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
    public class UltraCalendarCombo : DateTimePicker, ISupportInitialize
    {
        public new event EventHandler ValueChanged;

        public new object Value
        {
            get { return base.Value; }
            set { base.Value = (DateTime)value; }
        }

        public new string Format
        {
            get { return CustomFormat; }
            set
            {
                base.Format = DateTimePickerFormat.Custom;
                CustomFormat = value;
            }
        }

        public List<CalendarCombo.DateButton> DateButtons { get; } = new List<CalendarCombo.DateButton>();

        public bool DateButtonAreaVisible { get; set; }

        public int NonAutoSizeHeight { get; set; }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            ValueChanged?.Invoke(this, eventargs);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
    /// <summary>
    /// A button of the combo's drop-down (such as Today); the stand-in's date picker has none.
    /// </summary>
    public class DateButton
    {
    }
}
