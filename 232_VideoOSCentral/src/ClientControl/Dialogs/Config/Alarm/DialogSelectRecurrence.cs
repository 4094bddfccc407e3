/*
 * Builds a dialog for editing an appointment's recurrence. It loads strings, builds the controls,
 * fills the time and duration lists and gives option and combo items their enum values. It then
 * copies each field of the given recurrence into the controls through the accessors. The
 * recurrence is changed only when OK passes validation.
 */
using System.Windows.Forms;
using System.Resources;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.ClientControl.Shared;
using Infragistics.Win.UltraWinEditors;
using VideoOS.Central.ClientControl.Util;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win;



namespace VideoOS.Central.ClientControl.Dialogs.Config.Alarm
{
    public partial class DialogSelectRecurrence : System.Windows.Forms.Form
    {
        public DialogSelectRecurrence(Infragistics.Win.UltraWinSchedule.Appointment appointment, Infragistics.Win.UltraWinSchedule.AppointmentRecurrence recurrence, object app)
        {
            // Stays true until loading ends, so that updateEndTime and
            // ResetRecurrencePatternValues return early. Without it, setting PatternFrequency
            // would reset the loaded interval and days to defaults.
            suspendUpdate = true;
            this.app = app;
            this.Tag = new ControlTag(EntityType.AlarmList);

            // Create a fresh resources object
            resMan = new System.Resources.ResourceManager("VideoOS.Central.ClientControl.Resources.TimeProfileStrings", this.GetType().Assembly);
            // PopulateDurationCombo and the duration accessors read timeSpanTxt, so it must exist
            // before they run.
            timeSpanTxt = new VideoOS.Central.ClientControl.Util.TimeSpanTxt(resMan);
            InitializeComponent();
            if (appointment.CalendarInfo != null)
            {
                this.Text = resMan.GetString("EditTime");
            }
            else
            {
                this.Text = resMan.GetString("AddRecurringTime");
            }

            this.dtpRangeStartDate.Format = Util.Utilities.DateFormatString;
            this.dtpRangeEndDate.Format = Util.Utilities.DateFormatString;

            this.PopulateStartTimeCombo();
            this.PopulateEndTimeCombo();
            this.PopulateDurationCombo();
            // Item DataValues must be set before the pattern accessors cast selected items or
            // option values to enums.
            this.SetDaysOfWeekCombosValues();
            this.SetOccurrenceOfDayInMonthCombosValues();
            this.SetOptionSetValues();

            //Initialize 
            this.appointment = appointment;
            this.recurrence = recurrence;

            this.OccurrenceStartTime = recurrence.OccurrenceStartTime;
            this.OccurrenceDuration = recurrence.OccurrenceDuration;
            this.cboEndTime.Text = recurrence.OccurrenceStartTime.Add(recurrence.OccurrenceDuration).ToString(Util.Utilities.TimeFormatString);

            this.RangeStartDate = recurrence.RangeStartDate;
            this.RangeEndDate = recurrence.RangeEndDate;
            this.RangeMaxOccurrences = recurrence.RangeMaxOccurrences;
            this.RangeLimit = recurrence.RangeLimit;

            // Frequency goes first because each later pattern setter picks its control by the
            // current frequency. For example, a Yearly month of 3 selects index 2 in both month
            // combos.
            this.PatternFrequency = recurrence.PatternFrequency;
            this.PatternInterval = recurrence.PatternInterval;
            this.PatternDaysOfWeek = recurrence.PatternDaysOfWeek;
            this.PatternDayOfMonth = recurrence.PatternDayOfMonth;
            this.PatternMonthOfYear = recurrence.PatternMonthOfYear;
            this.PatternOccurrenceOfDayInMonth = recurrence.PatternOccurrenceOfDayInMonth;
            this.PatternType = recurrence.PatternType;

            this.suspendUpdate = false;
            // Recomputes the end time once updates are allowed again.
            this.updateEndTime();
        }
    }
}
