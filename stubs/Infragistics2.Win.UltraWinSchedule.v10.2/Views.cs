// Stand-in for Infragistics UltraWinSchedule's views: each shows its days of the calendar as rows
// (a day, its appointments, and in the day view its time slots). A click on a row makes its day the
// active one and selects the day, the slot or the appointment; a double click on an appointment
// shows the calendar's appointment dialog for it.
// Appointments are neither dragged nor resized here, so the move and resize events are never raised.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
    public class UltraCalendarLook : Component
    {
        public UltraCalendarLook()
        {
        }

        public UltraCalendarLook(IContainer container)
        {
            container?.Add(this);
        }

        public ViewStyle ViewStyle { get; set; }
    }

    public abstract class CalendarViewBase : Control, ISupportInitialize
    {
        private UltraCalendarInfo calendarInfo;
        private List<Row> rows = new List<Row>();

        protected class Row
        {
            public string Text;
            public DateTime Day;
            public DateTime? SlotStart;
            public Appointment Appointment;
        }

        protected CalendarViewBase()
        {
            DoubleBuffered = true;
            BackColor = SystemColors.Window;
        }

        public UltraCalendarInfo CalendarInfo
        {
            get { return calendarInfo; }
            set
            {
                if (calendarInfo != null)
                    calendarInfo.CalendarInfoChanged -= OnCalendarChanged;
                calendarInfo = value;
                if (value != null)
                    value.CalendarInfoChanged += OnCalendarChanged;
                Invalidate();
            }
        }

        public UltraCalendarLook CalendarLook { get; set; }

        /// <summary>
        /// The days that the view shows.
        /// </summary>
        protected abstract IEnumerable<DateTime> VisibleDays();

        protected virtual TimeSpan SlotLength
        {
            get { return TimeSpan.Zero; }
        }

        private void OnCalendarChanged(object sender, CalendarInfoChangedEventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Each visible day becomes a plain list of text rows for the day, its appointments and its
        /// time slots. The real views instead paint a grid of day columns, time slots and
        /// appointment boxes.
        /// </summary>
        private List<Row> BuildRows()
        {
            var result = new List<Row>();
            if (calendarInfo == null)
                return result;
            foreach (var day in VisibleDays())
            {
                result.Add(new Row { Text = day.ToString("D", CultureInfo.CurrentCulture), Day = day });
                foreach (var appointment in calendarInfo.GetAppointmentsInRange(day, day.AddDays(1).AddTicks(-1)))
                {
                    result.Add(new Row
                    {
                        Text = "    " + appointment.StartDateTime.ToShortTimeString() + " - " + appointment.EndDateTime.ToShortTimeString() + "  " + appointment.Subject,
                        Day = day,
                        Appointment = appointment
                    });
                }
                if (SlotLength > TimeSpan.Zero)
                {
                    for (var slot = day; slot < day.AddDays(1); slot += SlotLength)
                        result.Add(new Row { Text = "  " + slot.ToShortTimeString(), Day = day, SlotStart = slot });
                }
            }
            return result;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            rows = BuildRows();
            int height = Font.Height + 2;
            for (int i = 0; i < rows.Count; i++)
            {
                var row = rows[i];
                var bounds = new Rectangle(0, i * height, Width, height);
                if (IsSelected(row))
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, bounds);
                TextRenderer.DrawText(e.Graphics, row.Text, Font, bounds, IsSelected(row) ? SystemColors.HighlightText : ForeColor, TextFormatFlags.Left);
            }
        }

        protected virtual bool IsSelected(Row row)
        {
            return row.Appointment != null && calendarInfo.SelectedAppointments.Contains(row.Appointment);
        }

        protected virtual void OnRowClicked(Row row)
        {
        }

        private Row RowAt(Point location)
        {
            int index = location.Y / (Font.Height + 2);
            return index >= 0 && index < rows.Count ? rows[index] : null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            var row = RowAt(e.Location);
            if (row == null || calendarInfo == null)
                return;
            calendarInfo.ActiveDay = calendarInfo.GetDay(row.Day, true);
            calendarInfo.SelectedDateRanges.Clear();
            calendarInfo.SelectedDateRanges.Add(new DateRange(row.Day, row.Day));
            if (row.Appointment == null || !calendarInfo.SelectedAppointments.Contains(row.Appointment))
            {
                calendarInfo.SelectedAppointments.Clear();
                if (row.Appointment != null)
                    calendarInfo.SelectedAppointments.Add(row.Appointment);
            }
            OnRowClicked(row);
            Invalidate();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var row = RowAt(e.Location);
            if (row != null && row.Appointment != null && calendarInfo != null)
                calendarInfo.DisplayAppointmentDialog(row.Appointment);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// The time range selected in a day view.
    /// </summary>
    public class SelectedTimeSlotRange
    {
        public DateTime StartDateTime { get; private set; }

        public DateTime EndDateTime { get; private set; }

        public void SetRange(DateTime startDateTime, DateTime endDateTime)
        {
            StartDateTime = startDateTime;
            EndDateTime = endDateTime;
        }
    }

    public class UltraDayView : CalendarViewBase
    {
        public event AfterAppointmentResizedEventHandler AfterAppointmentResized;
        public event AfterAppointmentsMovedEventHandler AfterAppointmentsMoved;
        public event BeforeAppointmentEditedEventHandler BeforeAppointmentEdited;
        public event BeforeAppointmentsMovedEventHandler BeforeAppointmentsMoved;
        public event BeforeAppointmentResizedEventHandler BeforeAppointmentResized;

        public TimeSlotInterval TimeSlotInterval { get; set; } = TimeSlotInterval.ThirtyMinutes;

        public SelectedTimeSlotRange SelectedTimeSlotRange { get; } = new SelectedTimeSlotRange();

        protected override TimeSpan SlotLength
        {
            get { return TimeSpan.FromMinutes((int)TimeSlotInterval); }
        }

        protected override IEnumerable<DateTime> VisibleDays()
        {
            // Only the active day is shown here. The real day view shows every day in the calendar
            // info's selected date ranges.
            yield return CalendarInfo.ActiveDay.Date;
        }

        protected override bool IsSelected(Row row)
        {
            return base.IsSelected(row) || (row.SlotStart.HasValue && row.SlotStart.Value >= SelectedTimeSlotRange.StartDateTime
                                            && row.SlotStart.Value < SelectedTimeSlotRange.EndDateTime);
        }

        protected override void OnRowClicked(Row row)
        {
            if (row.SlotStart.HasValue)
                SelectedTimeSlotRange.SetRange(row.SlotStart.Value, row.SlotStart.Value + SlotLength);
        }
    }

    public class UltraWeekView : CalendarViewBase
    {
        public event ActivitiesDragCompleteEventHandler ActivitiesDragComplete;
        public event BeforeAppointmentEditEventHandler BeforeAppointmentEdit;
        public event AppointmentsDraggingHandler AppointmentsDragging;
        public event AppointmentResizingHandler AppointmentResizing;

        public TimeDisplayStyleEnum TimeDisplayStyle { get; set; }

        protected override IEnumerable<DateTime> VisibleDays()
        {
            var day = CalendarInfo.ActiveDay.Date;
            // Here the week always starts on Sunday, whatever the calendar's settings. The real
            // week view follows the calendar info's first day of the week.
            var first = day.AddDays(-(int)day.DayOfWeek);
            return Enumerable.Range(0, 7).Select(i => first.AddDays(i));
        }
    }

    public class UltraMonthViewSingle : CalendarViewBase
    {
        public event ActivitiesDragCompleteEventHandler ActivitiesDragComplete;
        public event BeforeAppointmentEditEventHandler BeforeAppointmentEdit;
        public event AppointmentsDraggingHandler AppointmentsDragging;
        public event AppointmentResizingHandler AppointmentResizing;

        public TimeDisplayStyleEnum TimeDisplayStyle { get; set; }

        protected override IEnumerable<DateTime> VisibleDays()
        {
            var day = CalendarInfo.ActiveDay.Date;
            var first = new DateTime(day.Year, day.Month, 1);
            return Enumerable.Range(0, DateTime.DaysInMonth(day.Year, day.Month)).Select(i => first.AddDays(i));
        }
    }

    /// <summary>
    /// A month calendar whose selected days become the calendar's active day and selected date
    /// range.
    /// </summary>
    public class UltraMonthViewMulti : MonthCalendar, ISupportInitialize
    {
        public UltraCalendarInfo CalendarInfo { get; set; }

        public UltraCalendarLook CalendarLook { get; set; }

        /// <summary>
        /// The border style is stored but never used in drawing here, while the real control draws
        /// its border with it.
        /// </summary>
        public new Infragistics.Win.UIElementBorderStyle BorderStyle { get; set; }

        protected override void OnDateSelected(DateRangeEventArgs e)
        {
            base.OnDateSelected(e);
            if (CalendarInfo == null)
                return;
            CalendarInfo.ActiveDay = CalendarInfo.GetDay(e.Start, true);
            CalendarInfo.SelectedDateRanges.Clear();
            CalendarInfo.SelectedDateRanges.Add(new DateRange(e.Start, e.End));
            CalendarInfo.OnCalendarInfoChanged();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
