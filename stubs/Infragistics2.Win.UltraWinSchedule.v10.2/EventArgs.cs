// Stand-in for Infragistics UltraWinSchedule: the events of the calendar and its views.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinSchedule
{
    public delegate void CancelableAppointmentEventHandler(object sender, CancelableAppointmentEventArgs e);
    public delegate void DisplayAppointmentDialogEventHandler(object sender, DisplayAppointmentDialogEventArgs e);
    public delegate void DisplayAppointmentRecurrenceDialogEventHandler(object sender, DisplayAppointmentRecurrenceDialogEventArgs e);
    public delegate void AfterRecurringAppointmentDeletedEventHandler(object sender, AfterRecurringAppointmentDeletedEventArgs e);
    public delegate void CalendarInfoChangedEventHandler(object sender, CalendarInfoChangedEventArgs e);
    public delegate void AfterAppointmentResizedEventHandler(object sender, AppointmentEventArgs e);
    public delegate void AfterAppointmentsMovedEventHandler(object sender, AfterAppointmentsMovedEventArgs e);
    public delegate void BeforeAppointmentEditedEventHandler(object sender, CancelableAppointmentEventArgs e);
    public delegate void BeforeAppointmentEditEventHandler(object sender, BeforeAppointmentEditEventArgs e);
    public delegate void ActivitiesDragCompleteEventHandler(object sender, ActivitiesDragCompleteEventArgs e);
    public delegate void BeforeAppointmentsMovedEventHandler(object sender, CancelableAppointmentsEventArgs e);
    public delegate void BeforeAppointmentResizedEventHandler(object sender, BeforeAppointmentResizedEventArgs e);
    public delegate void AppointmentsDraggingHandler(object sender, AppointmentsDraggingEventArgs e);
    public delegate void AppointmentResizingHandler(object sender, AppointmentResizingEventArgs e);

    public class AppointmentEventArgs : EventArgs
    {
        public AppointmentEventArgs(Appointment appointment)
        {
            Appointment = appointment;
        }

        public Appointment Appointment { get; }
    }

    public class CancelableAppointmentEventArgs : AppointmentEventArgs
    {
        public CancelableAppointmentEventArgs(Appointment appointment) : base(appointment)
        {
        }

        public bool Cancel { get; set; }
    }

    public class DisplayAppointmentDialogEventArgs : CancelableAppointmentEventArgs
    {
        public DisplayAppointmentDialogEventArgs(Appointment appointment, bool isExistingAppointment) : base(appointment)
        {
            IsExistingAppointment = isExistingAppointment;
        }

        public bool IsExistingAppointment { get; }
    }

    public class DisplayAppointmentRecurrenceDialogEventArgs : CancelableAppointmentEventArgs
    {
        public DisplayAppointmentRecurrenceDialogEventArgs(Appointment appointment) : base(appointment)
        {
        }
    }

    public class AfterRecurringAppointmentDeletedEventArgs : AppointmentEventArgs
    {
        public AfterRecurringAppointmentDeletedEventArgs(Appointment appointment) : base(appointment)
        {
        }
    }

    /// <summary>
    /// In this stub the event carries no data. The library's arguments describe which property of
    /// the calendar changed.
    /// </summary>
    public class CalendarInfoChangedEventArgs : EventArgs
    {
    }

    public class AfterAppointmentsMovedEventArgs : EventArgs
    {
    }

    public class BeforeAppointmentEditEventArgs : CancelableAppointmentEventArgs
    {
        public BeforeAppointmentEditEventArgs(Appointment appointment) : base(appointment)
        {
        }
    }

    public class ActivitiesDragCompleteEventArgs : EventArgs
    {
    }

    public class CancelableAppointmentsEventArgs : CancelEventArgs
    {
    }

    public class BeforeAppointmentResizedEventArgs : CancelableAppointmentEventArgs
    {
        public BeforeAppointmentResizedEventArgs(Appointment appointment) : base(appointment)
        {
        }
    }

    public class AppointmentsDraggingEventArgs : CancelEventArgs
    {
    }

    public class AppointmentResizingEventArgs : CancelableAppointmentEventArgs
    {
        public AppointmentResizingEventArgs(Appointment appointment) : base(appointment)
        {
        }
    }
}
