// Stand-in for Infragistics UltraWinSchedule: the appointments of a calendar and its selected
// appointments and date ranges; a change raises the calendar's events.
using System;
using System.Collections.ObjectModel;

namespace Infragistics.Win.UltraWinSchedule
{
    public class AppointmentsCollection : Collection<Appointment>
    {
        private readonly UltraCalendarInfo owner;

        internal AppointmentsCollection(UltraCalendarInfo owner)
        {
            this.owner = owner;
        }

        internal void AddLoaded(Appointment appointment)
        {
            Items.Add(appointment);
        }

        internal void ClearAll()
        {
            foreach (var appointment in Items)
                appointment.CalendarInfo = null;
            Items.Clear();
        }

        protected override void InsertItem(int index, Appointment item)
        {
            base.InsertItem(index, item);
            item.CalendarInfo = owner;
            owner.OnCalendarInfoChanged();
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            item.CalendarInfo = null;
            owner.SelectedAppointments.Remove(item);
            owner.OnAppointmentRemoved(item);
        }
    }

    public class SelectedAppointmentsCollection : Collection<Appointment>
    {
        private readonly UltraCalendarInfo owner;

        internal SelectedAppointmentsCollection(UltraCalendarInfo owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// A copy of the selection.
        /// </summary>
        public object[] All
        {
            get
            {
                var result = new object[Count];
                for (int i = 0; i < Count; i++)
                    result[i] = this[i];
                return result;
            }
        }

        protected override void InsertItem(int index, Appointment item)
        {
            base.InsertItem(index, item);
            owner.OnSelectedAppointmentsChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            owner.OnSelectedAppointmentsChanged();
        }

        protected override void ClearItems()
        {
            bool changed = Count > 0;
            base.ClearItems();
            if (changed)
                owner.OnSelectedAppointmentsChanged();
        }
    }

    /// <summary>
    /// A range of whole days.
    /// </summary>
    public class DateRange
    {
        public DateRange(DateTime startDate, DateTime endDate)
        {
            StartDate = startDate.Date;
            EndDate = endDate.Date;
        }

        public DateTime StartDate { get; }

        public DateTime EndDate { get; }
    }
}
