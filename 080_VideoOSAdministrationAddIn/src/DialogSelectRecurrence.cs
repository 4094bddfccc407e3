/*
 * Provides a modal WinForms dialog, built on Infragistics editors, that edits the time, pattern
 * and range of an appointment's recurrence, plus static helpers that turn appointments into rows
 * of a configuration report. The constructor fills the combos and attaches enum data values to the
 * option and combo items. It then copies each field of the given recurrence into the controls
 * through internal properties, while suspendUpdate holds back automatic resets and end time
 * recalculation. The properties read and write different controls depending on the current pattern
 * frequency and pattern type, so the frequency has to be set before the fields that depend on it.
 * On OK, the fields are checked one control at a time, then against each other, and only the
 * values the chosen frequency and range limit use are copied back into the recurrence. The report
 * helpers need only an Appointment and describe its recurrence or variance as text in the current
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Field values live only in the controls; there is no separate model. Each property getter
    /// parses control text or casts a control value on every read, so a getter can throw when the
    /// text is not in the expected form.
    /// </summary>
    public class DialogSelectRecurrence : VideoOS.Common.Controls.HelpForm
    {
        /// <summary>
        /// Fallback values for the recurrence fields. Within this class, defaultPatternInterval
        /// seeds the interval in ResetRecurrencePatternValues. defaultPatternType,
        /// defaultPatternDayOfMonth and defaultPatternMonthOfYear are what the matching getters
        /// return when the current frequency has no control for that field.
        /// </summary>
        internal static readonly TimeSpan defaultOccurrenceDuration = TimeSpan.Zero;
        internal static readonly DateTime defaultOccurrenceStartTime = DateTime.MinValue;
        internal static readonly int defaultPatternDayOfMonth = 0;
        internal static readonly Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek defaultPatternDaysOfWeek = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.None;
        internal static readonly Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency defaultPatternFrequency = Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly;
        internal static readonly int defaultPatternInterval = 1;
        internal static readonly int defaultPatternMonthOfYear = 0;
        internal static readonly Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth defaultPatternOccurrenceOfDayInMonth = Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.None;
        internal static readonly DateTime defaultRangeEndDate = DateTime.MinValue;
        internal static readonly DateTime defaultRangeStartDate = DateTime.MinValue;
        internal static readonly Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit defaultRangeLimit = Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.NoEndDate;
        internal static readonly int defaultRangeMaxOccurrences = 10;
        internal static readonly Infragistics.Win.UltraWinSchedule.RecurrencePatternType defaultPatternType = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth;

        /// <summary>
        /// Appointment being edited. Its Subject seeds txtSubject, and on OK the subject goes to
        /// its recurring root when it has one.
        /// </summary>
        private Infragistics.Win.UltraWinSchedule.Appointment appointment;
        
        /// <summary>
        /// Recurrence whose values fill the controls at construction; on OK it receives the edited
        /// values through InitializeFrom.
        /// </summary>
        private Infragistics.Win.UltraWinSchedule.AppointmentRecurrence recurrence;

        /// <summary>
        /// True from the start of the constructor until every control holds the recurrence's
        /// values. While it is set, ResetRecurrencePatternValues and updateEndTime return at once.
        /// Loading the controls therefore cannot replace the stored pattern with values derived
        /// from the range start date, or compute an end time from half-filled inputs.
        /// </summary>
        private bool suspendUpdate;

        /// <summary>
        /// Supplies the unit words used to build the duration combo items and to parse and format
        /// durations, so the item text and the parsing agree.
        /// </summary>
        private TimeSpanTxt timeSpanTxt;

        private Infragistics.Win.Misc.UltraButton btnHelp;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox fraRecurrenceRange;
        /// <summary>
        /// Enabled only while the range limit is EndByDate; optRangeLimit_ValueChanged keeps this
        /// in step with the option set.
        /// </summary>
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo dtpRangeEndDate;
        private Infragistics.Win.Misc.UltraLabel lblRangeMaxOccurrences;
        /// <summary>
        /// Enabled only while the range limit is EndAfter; RangeMaxOccurrences parses its text as
        /// an integer.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtRangeMaxOccurrences;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo dtpRangeStartDate;
        private Infragistics.Win.Misc.UltraLabel lblRangeStartDate;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optRangeLimit;
        private System.Windows.Forms.GroupBox fraRecurrencePattern;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optPatternFrequency;
        private Infragistics.Win.Misc.UltraLabel lblSepDark;
        private System.Windows.Forms.GroupBox fraAppointmentTime;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboOccurrenceDuration;
        private Infragistics.Win.Misc.UltraLabel lblOccurrenceDuration;
        /// <summary>
        /// Shows start time plus duration as computed by updateEndTime; FindFirstFailingControl
        /// checks it only while it is enabled.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboEndTime;
        private Infragistics.Win.Misc.UltraLabel lblEndTime;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboOccurrenceStartTime;
        private Infragistics.Win.Misc.UltraLabel lblOccurrenceStartTime;
        /// <summary>
        /// Holds one tab per frequency, keyed keyDaily, keyWeekly, keyMonthly and keyYearly in
        /// InitializeComponent; optPatternFrequency_ValueChanged selects a tab by these keys.
        /// </summary>
        private Infragistics.Win.UltraWinTabControl.UltraTabControl patternTabControl;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnOk;
        private Infragistics.Win.Misc.UltraLabel lblPatternIntervalDaily;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPatternIntervalDaily;
        /// <summary>
        /// Daily choice between every N days and weekdays. Its items carry All and Weekdays as data
        /// values once SetOptionSetValues has run.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optPatternDaysOfWeek_Daily;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSaturday;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkFriday;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkThursday;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkWednesday;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkTuesday;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkMonday;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSunday;
        private Infragistics.Win.Misc.UltraLabel lblPatternInterval2Weekly;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPatternIntervalWeekly;
        private Infragistics.Win.Misc.UltraLabel lblPatternInterval1_Weekly;
        private Infragistics.Win.Misc.UltraLabel lblPatternInterval4Monthly;
        /// <summary>
        /// The Monthly tab has one interval box per pattern type. PatternInterval reads the box
        /// that matches PatternType and writes both.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPatternIntervalCalculatedMonthly;
        private Infragistics.Win.Misc.UltraLabel lblPatternInterval3Monthly;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboDayOfWeekMonthly;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboOccurrenceOfDayInMonthMonthly;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPatternIntervalExplicitMonthly;
        private Infragistics.Win.Misc.UltraLabel lblPatternInterval2Monthly;
        private Infragistics.Win.Misc.UltraLabel lblPatternInterval1Monthly;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPatternDayOfMonthMonthly;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optPatternType_Monthly;
        /// <summary>
        /// The Yearly tab keeps separate month combos for the explicit and calculated pattern
        /// types. PatternMonthOfYear reads the one that matches PatternType and writes both.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboMonthOfYearCalculatedYearly;
        private Infragistics.Win.Misc.UltraLabel lblCalculatedYearly;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboDayOfWeekYearly;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboOccurrenceOfDayInMonthYearly;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPatternDayOfMonthYearly;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboMonthOfYearExplicitYearly;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optPatternType_Yearly;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarLook calendarLook;
        private Infragistics.Win.Misc.UltraLabel lblSubject;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtSubject;

        /// <summary>
        /// Initializes a new instance of the dialog.
        /// </summary>
        /// <param name="appointment">Parent appointment of the recurrence to be configured.</param>
        /// <param name="recurrence">Recurrence to be configured.</param>
        public DialogSelectRecurrence(Infragistics.Win.UltraWinSchedule.Appointment appointment,
                                      Infragistics.Win.UltraWinSchedule.AppointmentRecurrence recurrence)
        {
            // Both arguments are checked before any control is created, so a null argument fails
            // without building the form.
            if (appointment == null)
            {
                throw new ArgumentNullException("appointment");
            }

            if (recurrence == null)
            {
                throw new ArgumentNullException("recurrence");
            }

            // Set before InitializeComponent, so any reset or end time update triggered while the
            // designer code and the setters below fill the controls finds updates suspended.
            this.suspendUpdate = true;
            this.timeSpanTxt = new TimeSpanTxt();

            InitializeComponent();

            // Replaces the fixed date format set in InitializeComponent with the application's
            // date format.
            dtpRangeStartDate.Format = Utilities.DateFormatString;
            dtpRangeEndDate.Format = Utilities.DateFormatString;

            // The time and duration combos get their items before the start time and duration are
            // written into them.
            PopulateStartTimeCombo();
            PopulateEndTimeCombo();
            PopulateDurationCombo();
            // Data values must be attached to the option and combo items before any property below
            // is set. The setters select items by data value, and the getters cast the selected
            // item's data value to an enum.
            SetDaysOfWeekCombosValues();
            SetOccurrenceOfDayInMonthCombosValues();
            SetOptionSetValues();

            this.appointment = appointment;
            this.recurrence = recurrence;
            this.txtSubject.Text = this.appointment.Subject;
            this.OccurrenceStartTime = recurrence.OccurrenceStartTime;
            this.OccurrenceDuration = recurrence.OccurrenceDuration;
            // Written directly because updateEndTime returns early while suspendUpdate is set; the
            // call at the end of the constructor recomputes it from the combos.
            this.cboEndTime.Text = recurrence.OccurrenceStartTime.Add(recurrence.OccurrenceDuration).ToString(Utilities.TimeFormatString, CultureInfo.CurrentCulture);
            // RangeStartDate is set before the pattern fields; ResetRecurrencePatternValues takes
            // its seeds from it once updates are no longer suspended.
            this.RangeStartDate = recurrence.RangeStartDate;
            this.RangeEndDate = recurrence.RangeEndDate;
            // txtAndCombo_ValueChanged does not look at suspendUpdate, so a value change on the
            // end date or the occurrence count box can switch RangeLimit to EndByDate or EndAfter.
            // Setting RangeLimit after both lets the recurrence's own limit win.
            this.RangeMaxOccurrences = recurrence.RangeMaxOccurrences;
            this.RangeLimit = recurrence.RangeLimit;
            // PatternFrequency comes before every other pattern field, because their setters write
            // only into the controls of the current frequency. Its ValueChanged handler selects
            // the matching tab, and the reset it then calls is skipped while updates are
            // suspended.
            this.PatternFrequency = recurrence.PatternFrequency;
            this.PatternInterval = recurrence.PatternInterval;
            // Set after PatternInterval, because a change to the daily interval box makes
            // txtAndCombo_ValueChanged force the days to All.
            this.PatternDaysOfWeek = recurrence.PatternDaysOfWeek;
            this.PatternDayOfMonth = recurrence.PatternDayOfMonth;
            this.PatternMonthOfYear = recurrence.PatternMonthOfYear;
            this.PatternOccurrenceOfDayInMonth = recurrence.PatternOccurrenceOfDayInMonth;
            // Set last, because changing the day of month, occurrence or day of week controls can
            // make txtAndCombo_ValueChanged switch the pattern type. Setting it here restores the
            // recurrence's own type.
            this.PatternType = recurrence.PatternType;

            suspendUpdate = false;

            // Runs after suspendUpdate is cleared, so the end time is computed from the filled
            // start time and duration combos.
            updateEndTime();
        }

        /// <summary>
        /// Gets or sets the first occurrence start time.
        /// </summary>
        /// <value>A <see cref="DateTime"/> value, representing the time of the day when the appointment occurrence takes place.</value>
        internal DateTime OccurrenceStartTime
        {
            get
            {
                // ParseExact throws FormatException when the combo text does not match
                // Utilities.TimeFormatString, for example after free typing.
                // FindFirstFailingControl checks the text before OK reads this property.
                DateTime time = DateTime.ParseExact(this.cboOccurrenceStartTime.Text, Utilities.TimeFormatString, CultureInfo.CurrentCulture);
                DateTime rangeDate = RangeStartDate;
                // Only the hour and minute come from the combo. The date comes from the range
                // start date and seconds are dropped, so a range starting on the 12th with a start
                // time of 8:30 gives the 12th at 8:30:00.
                return new DateTime(rangeDate.Year, rangeDate.Month, rangeDate.Day, time.Hour, time.Minute, 0);
            }
            set
            {
                // Only the time of day is shown; the date part of value is not kept by this
                // setter.
                cboOccurrenceStartTime.Text = value.ToString(Utilities.TimeFormatString, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Gets or sets the occurrence duration.
        /// </summary>
        /// <value>A <see cref="TimeSpan"/> value, representing duration of the appointment occurrence.</value>
        internal TimeSpan OccurrenceDuration
        {
            get
            {
                TimeSpan duration = TimeSpan.Zero;
                var text = this.cboOccurrenceDuration.Text;
                // When an item is selected, its text is used instead of the editor text.
                if (this.cboOccurrenceDuration.SelectedItem != null)
                    text = this.cboOccurrenceDuration.SelectedItem.ToString();
                // Parsed with the same timeSpanTxt the items were built from in
                // PopulateDurationCombo.
                Utilities.ParseTimeSpan(text, this.timeSpanTxt, out duration);
                return duration;
            }
            set
            {
                // Formatted with timeSpanTxt, so the text takes the same unit words as the combo
                // items.
                this.cboOccurrenceDuration.Text = Utilities.FormatTimeSpan(value, this.timeSpanTxt, false);
            }
        }

        /// <summary>
        /// Gets or sets the range start date.
        /// The controls that this value maps to will be enabled/disabled, depending on the contents of
        /// the <see cref="RangeLimit"/> property.
        /// </summary>
        /// <value>A <see cref="DateTime"/> value, representing the start date for the occurrences.</value>
        internal DateTime RangeStartDate
        {
            get
            {
                // The cast needs the calendar combo to hold a DateTime; FindFirstFailingControl
                // checks it with ValidateIsDate before OK reads it.
                return (DateTime)this.dtpRangeStartDate.Value;
            }
            set
            {
                this.dtpRangeStartDate.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the range end date.
        /// The controls that this value maps to will be enabled/disabled, depending on the contents of
        /// the <see cref="RangeLimit"/> property.
        /// </summary>
        /// <value>A <see cref="DateTime"/> value, representing the date for the last occurrence.</value>
        internal DateTime RangeEndDate
        {
            get
            {
                // Same cast as RangeStartDate. OK and cross validation read it only when the limit
                // is EndByDate, after ValidateIsDate has passed for it.
                return (DateTime)this.dtpRangeEndDate.Value;
            }
            set
            {
                this.dtpRangeEndDate.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the range limit.
        /// </summary>
        /// <value>A <see cref="Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit"/> value, representing the end condition for occurrences.</value>
        internal Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit RangeLimit
        {
            get
            {
                // The cast works because SetOptionSetValues gave each option item a
                // RecurrenceRangeLimit as its data value.
                return (Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit)optRangeLimit.Value;
            }
            set
            {
                // The option set's ValueChanged handler, optRangeLimit_ValueChanged, enables the
                // inputs that belong to the selected limit.
                optRangeLimit.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the repetition range maximum occurrences count.
        /// The controls that this value maps to will be enabled/disabled, depending on the contents of
        /// the <see cref="RangeLimit"/> property.
        /// </summary>
        /// <value>An <see cref="Int32"/> value, representing the maximum number of occurrences allowed.</value>
        internal Int32 RangeMaxOccurrences
        {
            get
            {
                // Convert.ToInt32 throws FormatException on non-numeric text; OK checks the box
                // for 1 through 999 first, but only when the limit is EndAfter.
                return Convert.ToInt32(this.txtRangeMaxOccurrences.Text, CultureInfo.CurrentCulture);
            }
            set
            {
                this.txtRangeMaxOccurrences.Text = value.ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Gets or sets the pattern frequency.
        /// </summary>
        /// <value>A <see cref="Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency"/> value, representing the frequency of the occurrences.</value>
        internal Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency PatternFrequency
        {
            get
            {
                // The cast works only after SetOptionSetValues has replaced the designer's
                // placeholder data values with RecurrencePatternFrequency values.
                return (Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency)optPatternFrequency.Value;
            }
            set
            {
                // The frequency decides which controls the other pattern properties use, so it has
                // to be set before them.
                optPatternFrequency.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the pattern days of week.
        /// </summary>
        /// <value>
        /// A <see cref="Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek"/> value,
        /// representing the days of week when the appointment occurs.
        /// </value>
        internal Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek PatternDaysOfWeek
        {
            get
            {
                // Each frequency keeps its days in its own control, so the result depends on the
                // current frequency. Daily gives All or Weekdays. Weekly gives the
                // union of checked boxes, or None if none are checked. Monthly and Yearly give the
                // selected combo item, or None without a selection.
                if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily)
                {
                    return (Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek)this.optPatternDaysOfWeek_Daily.Value;
                }
                else if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly)
                {
                    Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek patternDaysOfWeek =
                        Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.None;

                    if (this.chkSunday.Checked)
                    {
                        patternDaysOfWeek |= Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Sunday;
                    }
                    if (this.chkMonday.Checked)
                    {
                        patternDaysOfWeek |= Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Monday;
                    }
                    if (this.chkTuesday.Checked)
                    {
                        patternDaysOfWeek |= Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Tuesday;
                    }
                    if (this.chkWednesday.Checked)
                    {
                        patternDaysOfWeek |= Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Wednesday;
                    }
                    if (this.chkThursday.Checked)
                    {
                        patternDaysOfWeek |= Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Thursday;
                    }
                    if (this.chkFriday.Checked)
                    {
                        patternDaysOfWeek |= Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Friday;
                    }
                    if (this.chkSaturday.Checked)
                    {
                        patternDaysOfWeek |= Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Saturday;
                    }

                    return patternDaysOfWeek;
                }
                else if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly)
                {
                    Infragistics.Win.ValueListItem selectedItem = this.cboDayOfWeekMonthly.SelectedItem;
                    if (selectedItem == null)
                    {
                        return Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.None;
                    }

                    return (Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek)selectedItem.DataValue;
                }
                else if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly)
                {
                    Infragistics.Win.ValueListItem selectedItem = this.cboDayOfWeekYearly.SelectedItem;
                    if (selectedItem == null)
                    {
                        return Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.None;
                    }

                    return (Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek)selectedItem.DataValue;
                }

                return Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.None;
            }
            set
            {
                // Each frequency stores its days in its own controls. For Daily, any value other
                // than Weekdays selects the every-N-days option as All, so Monday alone becomes
                // All.
                if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily)
                {
                    if (value == Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Weekdays)
                    {
                        this.optPatternDaysOfWeek_Daily.Value = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Weekdays;
                    }
                    else
                    {
                        this.optPatternDaysOfWeek_Daily.Value = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.All;
                    }
                }
                else if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly)
                {
                    // All boxes are cleared first, so days missing from value end up unchecked.
                    // Each flag in value then checks its box: Monday plus Friday checks exactly
                    // those two, and a combined value such as Weekdays checks every day it
                    // contains.
                    chkSunday.Checked = false;
                    chkMonday.Checked = false;
                    chkTuesday.Checked = false;
                    chkWednesday.Checked = false;
                    chkThursday.Checked = false;
                    chkFriday.Checked = false;
                    chkSaturday.Checked = false;

                    Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek days = value;
                    if ((days & Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Sunday) ==
                        Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Sunday)
                    {
                        chkSunday.Checked = true;
                    }
                    if ((days & Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Monday) ==
                        Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Monday)
                    {
                        chkMonday.Checked = true;
                    }
                    if ((days & Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Tuesday) ==
                        Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Tuesday)
                    {
                        chkTuesday.Checked = true;
                    }
                    if ((days & Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Wednesday) ==
                        Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Wednesday)
                    {
                        chkWednesday.Checked = true;
                    }
                    if ((days & Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Thursday) ==
                       Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Thursday)
                    {
                        chkThursday.Checked = true;
                    }
                    if ((days & Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Friday) ==
                        Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Friday)
                    {
                        chkFriday.Checked = true;
                    }
                    if ((days & Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Saturday) ==
                        Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Saturday)
                    {
                        chkSaturday.Checked = true;
                    }
                }
                else if ((this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly) ||
                         (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly))
                {
                    // The combo selects the item whose data value equals value, using the values
                    // from SetDaysOfWeekCombosValues; a combination such as Monday plus Friday
                    // matches none of its items.
                    if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly)
                    {
                        this.cboDayOfWeekMonthly.Value = value;
                    }
                    else
                    {
                        this.cboDayOfWeekYearly.Value = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the pattern interval.
        /// </summary>
        /// <value>
        /// An <see cref="Int32"/> value representing the occurrence frequency, depending on the
        /// <see cref="PatternFrequency"/>.
        /// </value>
        internal Int32 PatternInterval
        {
            get
            {
                // Yearly has no interval control, so the string stays empty; callers in this class
                // read the interval only for Daily, Weekly and Monthly.
                string patternInterval = string.Empty;
                switch (this.PatternFrequency)
                {
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily:
                        patternInterval = this.txtPatternIntervalDaily.Text;
                        break;
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly:
                        patternInterval = this.txtPatternIntervalWeekly.Text;
                        break;
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly:
                        // Monthly reads the interval box that belongs to the selected pattern
                        // type.
                        patternInterval = this.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth ?
                            this.txtPatternIntervalExplicitMonthly.Text : this.txtPatternIntervalCalculatedMonthly.Text;
                        break;
                }

                // Throws FormatException when the box text is not an integer;
                // FindFirstFailingControl checks the relevant box before OK reads it.
                return Convert.ToInt32(patternInterval, CultureInfo.CurrentCulture);
            }
            set
            {
                var patternInterval = value.ToString(CultureInfo.CurrentCulture);
                switch (this.PatternFrequency)
                {
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily:
                        this.txtPatternIntervalDaily.Text = patternInterval;
                        break;
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly:
                        this.txtPatternIntervalWeekly.Text = patternInterval;
                        break;
                    // Both monthly boxes get the value, so switching between explicit and
                    // calculated keeps the same interval.
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly:
                        this.txtPatternIntervalExplicitMonthly.Text = patternInterval;
                        this.txtPatternIntervalCalculatedMonthly.Text = patternInterval;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the pattern type.
        /// </summary>
        /// <value>A <see cref="Infragistics.Win.UltraWinSchedule.RecurrencePatternType"/> value, representing the interpretation of the other pattern category fields.</value>
        internal Infragistics.Win.UltraWinSchedule.RecurrencePatternType PatternType
        {
            get
            {
                // Only Monthly and Yearly have a type choice. Daily and Weekly report the default
                // ExplicitDayOfMonth, and the setter ignores them.
                switch (this.PatternFrequency)
                {
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly:
                        return (Infragistics.Win.UltraWinSchedule.RecurrencePatternType)this.optPatternType_Monthly.Value;
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly:
                        return (Infragistics.Win.UltraWinSchedule.RecurrencePatternType)this.optPatternType_Yearly.Value;
                    default:
                        return DialogSelectRecurrence.defaultPatternType;
                }
            }
            set
            {
                if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly)
                {
                    this.optPatternType_Monthly.Value = value;
                }
                else if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly)
                {
                    this.optPatternType_Yearly.Value = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the day of month.
        /// </summary>
        /// <value>An <see cref="Int32"/> value, representing the day of the month when the appointment occurs.</value>
        internal Int32 PatternDayOfMonth
        {
            get
            {
                // Monthly and Yearly each have their own day box; other frequencies have none and
                // get the default 0. Non-numeric text throws FormatException.
                if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly)
                {
                    return Convert.ToInt32(this.txtPatternDayOfMonthMonthly.Text, CultureInfo.CurrentCulture);
                }
                else if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly)
                {
                    return Convert.ToInt32(this.txtPatternDayOfMonthYearly.Text, CultureInfo.CurrentCulture);
                }

                return DialogSelectRecurrence.defaultPatternDayOfMonth;
            }
            set
            {
                if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly)
                {
                    this.txtPatternDayOfMonthMonthly.Text = value.ToString(CultureInfo.CurrentCulture);
                }
                else if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly)
                {
                    this.txtPatternDayOfMonthYearly.Text = value.ToString(CultureInfo.CurrentCulture);
                }
            }
        }

        /// <summary>
        /// Gets or sets the occurrence of day in month.
        /// </summary>
        /// <value>
        /// A <see cref="Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth"/> value,
        /// representing the position of the day within the month, used for calculating occurrence dates.
        /// </value>
        internal Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth PatternOccurrenceOfDayInMonth
        {
            get
            {
                // Returns None when nothing is selected; otherwise it returns the selected item's
                // data value from SetOccurrenceOfDayInMonthCombosValues.
                if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly)
                {
                    Infragistics.Win.ValueListItem selectedItem = this.cboOccurrenceOfDayInMonthMonthly.SelectedItem;
                    if (selectedItem == null)
                    {
                        return Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.None;
                    }

                    return (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)selectedItem.DataValue;
                }
                else if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly)
                {
                    Infragistics.Win.ValueListItem selectedItem = this.cboOccurrenceOfDayInMonthYearly.SelectedItem;
                    if (selectedItem == null)
                    {
                        return Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.None;
                    }

                    return (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)selectedItem.DataValue;
                }


                return Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.None;
            }
            set
            {
                // These values start with 0 for value None, subtract 1 to get the right index

                Int32 index = ((Int32) value) - 1;

                // The combo lists First, Second, Third, Fourth and Last in that order, so an index
                // lines up with its item only while those members follow None in steps of 1. Third
                // then lands on index 2, and None gives -1.
                if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly)
                {
                    this.cboOccurrenceOfDayInMonthMonthly.SelectedIndex = index;
                }
                else if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly)
                {
                    this.cboOccurrenceOfDayInMonthYearly.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Gets or sets the pattern month of year. Notice that Calendar months change index depending on the
        /// PatternFrequency value. Range values: 1 through 12.
        /// </summary>
        /// <value>An <see cref="Int32"/> value, representing the month in which the appointment occurs.</value>
        internal Int32 PatternMonthOfYear
        {
            get
            {
                // Only Yearly has month combos; other frequencies return the default 0.
                if (this.PatternFrequency != Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly)
                {
                    return DialogSelectRecurrence.defaultPatternMonthOfYear;
                }

                if (this.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth)
                {
                    // Items are in calendar order, so the 1-based month is SelectedIndex plus 1:
                    // March at index 2 gives 3. With nothing selected, SelectedIndex is -1 and the
                    // result is 0.
                    return this.cboMonthOfYearExplicitYearly.SelectedIndex + 1;
                }
                else
                {
                    return this.cboMonthOfYearCalculatedYearly.SelectedIndex + 1;
                }
            }
            set
            {
                if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly)
                {
                    // Both combos are set, so the month survives a switch between the explicit and
                    // calculated yearly types; a value of 3 selects index 2 in each.
                    this.cboMonthOfYearExplicitYearly.SelectedIndex = value - 1;
                    this.cboMonthOfYearCalculatedYearly.SelectedIndex = value - 1;
                }
            }
        }

        /// <summary>
        /// Adds time items to appointment start time combo.
        /// </summary>
        private void PopulateStartTimeCombo()
        {
            this.cboOccurrenceStartTime.Items.Clear();

            // Only the time of day of each item matters; today's date just supplies a starting
            // midnight.
            DateTime item = DateTime.Today.Date;

            // 48 steps of 30 minutes cover one day, from midnight up to half past eleven at night.
            for (int i = 0; i < 48; i++)
            {
                this.cboOccurrenceStartTime.Items.Add(item.ToString(Utilities.TimeFormatString, CultureInfo.CurrentCulture));
                item = item.Add(new TimeSpan(0, 30, 0));
            }
        }

        /// <summary>
        /// Adds time items to appointment end time combo.
        /// </summary>
        private void PopulateEndTimeCombo()
        {
            // Same 48 half-hour items as the start time list.
            this.cboEndTime.Items.Clear();

            DateTime item = DateTime.Today.Date;

            for (int i = 0; i < 48; i++)
            {
                this.cboEndTime.Items.Add(item.ToString(Utilities.TimeFormatString, CultureInfo.CurrentCulture));
                item = item.Add(new TimeSpan(0, 30, 0));
            }
        }

        /// <summary>
        /// Adds items to duration combo.
        /// </summary>
        private void PopulateDurationCombo()
        {
            // Builds 21 items from 15 minutes to 1 week. Each text is a number, a space and a unit
            // word from timeSpanTxt, and the same timeSpanTxt goes to Utilities.ParseTimeSpan when
            // the text is read back.
            this.cboOccurrenceDuration.Items.Clear();
            this.cboOccurrenceDuration.Items.Add("15 " + this.timeSpanTxt.Minutes);
            this.cboOccurrenceDuration.Items.Add("30 " + this.timeSpanTxt.Minutes);
            this.cboOccurrenceDuration.Items.Add("45 " + this.timeSpanTxt.Minutes);
            // A count of 1 takes the singular unit word; larger counts take the plural.
            this.cboOccurrenceDuration.Items.Add("1 " + this.timeSpanTxt.Hour);
            this.cboOccurrenceDuration.Items.Add("2 " + this.timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add("3 " + this.timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add("4 " + this.timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add("5 " + this.timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add("6 " + this.timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add("7 " + this.timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add("8 " + this.timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add("9 " + this.timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add("10 " + this.timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add("11 " + this.timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add("12 " + this.timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add("18 " + this.timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add("1 " + this.timeSpanTxt.Day);
            this.cboOccurrenceDuration.Items.Add("2 " + this.timeSpanTxt.Days);
            this.cboOccurrenceDuration.Items.Add("3 " + this.timeSpanTxt.Days);
            this.cboOccurrenceDuration.Items.Add("4 " + this.timeSpanTxt.Days);
            this.cboOccurrenceDuration.Items.Add("1 " + this.timeSpanTxt.Week);
        }

        /// <summary>
        /// Sets the select values in the combos used in the Weekly and Monthly patterns
        /// </summary>
        private void SetDaysOfWeekCombosValues()
        {
            // Expects the designer's ten items per combo in this order: All, Weekdays, Weekend,
            // then Sunday through Saturday. PatternDaysOfWeek casts the selected item's data value
            // back to the enum, so each data value here has to suit the label of the item at the
            // same index.
            this.cboDayOfWeekMonthly.Items[0].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.All;
            this.cboDayOfWeekMonthly.Items[1].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Weekdays;
            this.cboDayOfWeekMonthly.Items[2].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Weekend;
            this.cboDayOfWeekMonthly.Items[3].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Sunday;
            this.cboDayOfWeekMonthly.Items[4].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Monday;
            this.cboDayOfWeekMonthly.Items[5].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Tuesday;
            this.cboDayOfWeekMonthly.Items[6].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Wednesday;
            this.cboDayOfWeekMonthly.Items[7].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Thursday;
            this.cboDayOfWeekMonthly.Items[8].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Friday;
            this.cboDayOfWeekMonthly.Items[9].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Saturday;

            // The yearly combo takes the same order and values as the monthly one.
            this.cboDayOfWeekYearly.Items[0].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.All;
            this.cboDayOfWeekYearly.Items[1].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Weekdays;
            this.cboDayOfWeekYearly.Items[2].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Weekend;
            this.cboDayOfWeekYearly.Items[3].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Sunday;
            this.cboDayOfWeekYearly.Items[4].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Monday;
            this.cboDayOfWeekYearly.Items[5].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Tuesday;
            this.cboDayOfWeekYearly.Items[6].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Wednesday;
            this.cboDayOfWeekYearly.Items[7].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Thursday;
            this.cboDayOfWeekYearly.Items[8].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Friday;
            this.cboDayOfWeekYearly.Items[9].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Saturday;
        }

        /// <summary>
        /// Sets the select values in the combos used in the Monthly and Yearly patterns
        /// </summary>
        private void SetOccurrenceOfDayInMonthCombosValues()
        {
            // Five items each, mapped to First through Last. The PatternOccurrenceOfDayInMonth
            // setter picks items by index rather than by data value, so this order has to follow
            // the enum order.
            this.cboOccurrenceOfDayInMonthMonthly.Items[0].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.First;
            this.cboOccurrenceOfDayInMonthMonthly.Items[1].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.Second;
            this.cboOccurrenceOfDayInMonthMonthly.Items[2].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.Third;
            this.cboOccurrenceOfDayInMonthMonthly.Items[3].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.Fourth;
            this.cboOccurrenceOfDayInMonthMonthly.Items[4].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.Last;

            this.cboOccurrenceOfDayInMonthYearly.Items[0].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.First;
            this.cboOccurrenceOfDayInMonthYearly.Items[1].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.Second;
            this.cboOccurrenceOfDayInMonthYearly.Items[2].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.Third;
            this.cboOccurrenceOfDayInMonthYearly.Items[3].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.Fourth;
            this.cboOccurrenceOfDayInMonthYearly.Items[4].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.Last;
        }

        /// <summary>
        /// Sets the selected values in the VB's Option Set groups.
        /// </summary>
        private void SetOptionSetValues()
        {
            // The designer left placeholder data values on these option items. Replacing them with
            // enum values lets the property getters cast each option set's Value directly. The
            // frequency items are Daily, Weekly, Monthly and Yearly, in that order.
            this.optPatternFrequency.Items[0].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily;
            this.optPatternFrequency.Items[1].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly;
            this.optPatternFrequency.Items[2].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly;
            this.optPatternFrequency.Items[3].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly;

            // Range items, in order: no end, end after a count, end by a date.
            this.optRangeLimit.Items[0].DataValue = Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.NoEndDate;
            this.optRangeLimit.Items[1].DataValue = Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndAfter;
            this.optRangeLimit.Items[2].DataValue = Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndByDate;

            // Daily has two choices, and the PatternDaysOfWeek setter maps everything except
            // Weekdays to All.
            this.optPatternDaysOfWeek_Daily.Items[0].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.All;
            this.optPatternDaysOfWeek_Daily.Items[1].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Weekdays;

            // The Monthly and Yearly option sets both list ExplicitDayOfMonth first and
            // CalculatedDayOfMonth second.
            this.optPatternType_Monthly.Items[0].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth;
            this.optPatternType_Monthly.Items[1].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.CalculatedDayOfMonth;

            this.optPatternType_Yearly.Items[0].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth;
            this.optPatternType_Yearly.Items[1].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.CalculatedDayOfMonth;
        }        

        /// <summary>
        /// When details about the recurrence pattern is changed, the values must be censored.
        /// </summary>
        private void ResetRecurrencePatternValues()
        {
            // Skipped while the constructor loads an existing recurrence, so the stored pattern is
            // not replaced by values derived from the range start date.
            if (this.suspendUpdate)
            {
                return;
            }

            // After a frequency change, the new frequency's fields are reseeded from the range
            // start date. For a range starting on the 17th of the third month, Monthly gets day 17
            // and Yearly gets month 3 and day 17. The weekday and its occurrence in the month come
            // from Utilities helpers applied to that date.
            switch (this.PatternFrequency)
            {
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily:
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly:
                    // Daily and Weekly restart at an interval of 1. Daily gets All, the
                    // every-N-days option, and Weekly gets the days Utilities derives from the
                    // start date's weekday.
                    this.PatternInterval = DialogSelectRecurrence.defaultPatternInterval;
                    this.PatternDaysOfWeek = this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily ?
                        Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.All :
                        Utilities.GetRecurrencePatternDaysOfWeekFromDayOfWeek(this.RangeStartDate.DayOfWeek);
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly:
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly:
                    if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly)
                    {
                        this.PatternInterval = DialogSelectRecurrence.defaultPatternInterval;
                    }
                    else
                    {
                        // Yearly has no interval box, so it seeds the month instead; Monthly seeds
                        // the interval.
                        this.PatternMonthOfYear = this.RangeStartDate.Month;
                    }
                    // The explicit field (day of month) and the calculated fields (occurrence and
                    // weekday) are all filled, so either pattern type starts from the same date.
                    this.PatternDayOfMonth = this.RangeStartDate.Day;
                    this.PatternOccurrenceOfDayInMonth = Utilities.GetOccurrenceOfDayInMonth(this.RangeStartDate);
                    this.PatternDaysOfWeek = Utilities.GetRecurrencePatternDaysOfWeekFromDayOfWeek(this.RangeStartDate.DayOfWeek);
                    // The type is set last. Filling the calculated-pattern combos can make
                    // txtAndCombo_ValueChanged switch the type to CalculatedDayOfMonth, and this
                    // puts it back to the explicit day of month.
                    this.PatternType = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth;
                    break;
            }
        }

        /// <summary>
        /// Update the calculated end time when start time or duration is changed.
        /// </summary>
        private void updateEndTime()
        {
            // Returns early while the constructor is loading values.
            if (suspendUpdate)
            {
                return;
            }

            // Cleared first, so the end time stays empty when the start time or the duration
            // cannot be parsed.
            cboEndTime.Clear();

            try
            {
                // DateTime.Parse accepts more forms than the ParseExact used by
                // OccurrenceStartTime. An unparsable start time throws here and is swallowed
                // below.
                DateTime startTime = DateTime.Parse(cboOccurrenceStartTime.Text, CultureInfo.CurrentCulture);
                TimeSpan duration = TimeSpan.Zero;
                if (Utilities.ParseTimeSpan(cboOccurrenceDuration.Text, timeSpanTxt, out duration))
                {
                    // Only the time of day is shown, so the end wraps past midnight: a start at
                    // ten at night with a 4 hour duration shows two in the morning.
                    cboEndTime.Text = startTime.Add(duration).ToString(Utilities.TimeFormatString, CultureInfo.CurrentCulture);
                }
            }
            catch (Exception)
            {
                // Don't show error to user, since he can still edit change values,
                // so the problem can go away.
            }
        }

        /// <summary>
        /// Validate all dialog input fields.
        /// The error message for the control that does not pass validation is shown, and the focus
        /// is shifted to this control.
        /// </summary>
        /// <returns></returns>
        private bool ValidateDialogFields()
        {
            // Runs in two stages: the per-control checks first, then the cross-field checks only
            // if every control passed. InvalidPattern is the message for per-control failures.
            // Cross validation can replace it with a more specific text, or with an empty string
            // when it has already asked the user.
            Control failedValidationControl = FindFirstFailingControl();
            string failedValidationErrorText = TimeProfileResources.InvalidPattern;
            if (failedValidationControl == null) // Only perform if above test passes
            {
                failedValidationControl = CrossValidateFields(ref failedValidationErrorText);
            }

            if (failedValidationControl != null)
            {
                // An empty message means CrossValidateFields already showed its own OK/Cancel
                // warning, so no second message box appears.
                if (!String.IsNullOrEmpty(failedValidationErrorText))
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName,
                        failedValidationErrorText, this);
                }

                // Setting the focus will prevent the warn and error validation events from
                // being raised - so we have to do it manually
                failedValidationControl.Select();

                // Text editors and editable combos get their whole text selected, so typing
                // replaces the bad value. DropDownList combos have no editable text and only get
                // the focus.
                UltraTextEditor utxed = failedValidationControl as UltraTextEditor;
                UltraComboEditor ucmbed = failedValidationControl as UltraComboEditor;

                if (utxed != null)
                {
                    utxed.SelectAll();
                }
                else if (ucmbed != null && ucmbed.DropDownStyle == Infragistics.Win.DropDownStyle.DropDown)
                {
                    ucmbed.SelectAll();
                }
            }

            // True only when no control failed.
            return (failedValidationControl == null);
        }

        /// <summary>
        /// Finds the first failing control on the form.
        /// </summary>
        /// <returns>The control that failed. Null if all validated.</returns>
        private Control FindFirstFailingControl()
        {
            // Checks run in the order of the groups on the form, and the first failure wins: start
            // time, end time, duration, the pattern fields of the current frequency, then the
            // range.
            if (!Utilities.ValidateTime(cboOccurrenceStartTime.Text))
            {
                return cboOccurrenceStartTime;
            }

            // The end time is checked only while its combo is enabled.
            if (cboEndTime.Enabled && !Utilities.ValidateTime(cboEndTime.Text))
            {
                return cboEndTime;
            }

            if (!Utilities.ValidateDuration(cboOccurrenceDuration.Text, timeSpanTxt))
            {
                return cboOccurrenceDuration;
            }

            // Pattern Frequency
            switch (this.PatternFrequency)
            {
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily:
                    // The interval box matters only for the every-N-days option, where it must be
                    // 1 to 999; the Weekdays option has no interval.
                    if ((this.PatternDaysOfWeek == Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.All)
                        && !Utilities.ValidateInt(this.txtPatternIntervalDaily.Text, 1, 999))
                    {
                        return this.txtPatternIntervalDaily;
                    }
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly:
                    // The weekly interval must be 1 to 99. The checked days are handled in
                    // CrossValidateFields, which derives the shortest gap from them.
                    if (!Utilities.ValidateInt(this.txtPatternIntervalWeekly.Text, 1, 99))
                    {
                        return this.txtPatternIntervalWeekly;
                    }
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly:
                    switch (this.PatternType)
                    {
                        // For the explicit type, the day (1 to 31) and the interval (1 to 99) are
                        // both checked. For the calculated type only the interval is checked,
                        // since the weekday and occurrence come from DropDownList combos.
                        case Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth:
                            if (!Utilities.ValidateInt(this.txtPatternDayOfMonthMonthly.Text, 1, 31))
                            {
                                return this.txtPatternDayOfMonthMonthly;
                            }
                            if (!Utilities.ValidateInt(this.txtPatternIntervalExplicitMonthly.Text, 1, 99))
                            {
                                return this.txtPatternIntervalExplicitMonthly;
                            }
                            break;
                        case Infragistics.Win.UltraWinSchedule.RecurrencePatternType.CalculatedDayOfMonth:
                            if (!Utilities.ValidateInt(this.txtPatternIntervalCalculatedMonthly.Text, 1, 99))
                            {
                                return this.txtPatternIntervalCalculatedMonthly;
                            }
                            break;
                    }
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly:
                    // Yearly checks only the explicit day, 1 to 31; CrossValidateFields checks
                    // whether that day exists in the chosen month. The month and calculated fields
                    // are DropDownList combos.
                    if (this.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth &&
                        !Utilities.ValidateInt(this.txtPatternDayOfMonthYearly.Text, 1, 31))
                    {
                        return this.txtPatternDayOfMonthYearly;
                    }
                    break;
            }

            // Range
            if (!Utilities.ValidateIsDate(dtpRangeStartDate))
            {
                return dtpRangeStartDate;
            }
            // After the start date, the range limit decides which extra input is checked: a count
            // of 1 to 999 for EndAfter, a valid end date for EndByDate, and nothing for NoEndDate.
            switch (this.RangeLimit)
            {
                case Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndAfter:
                    if (!Utilities.ValidateInt(this.txtRangeMaxOccurrences.Text, 1, 999))
                    {
                        return this.txtRangeMaxOccurrences;
                    }
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndByDate:
                    if (!Utilities.ValidateIsDate(dtpRangeEndDate))
                    {
                        return dtpRangeEndDate;
                    }
                    break;
            }

            return null;
        }
        
        /// <summary>
        /// The fields in the dialog can be interdependent, and this function is used to validate this.
        /// </summary>
        /// <param name="errorString">Error message that describes what failed.</param>
        /// <returns>The control that failed validation.</returns>
        private Control CrossValidateFields(ref string errorString)
        {
            // range dates implies constraints
            if (this.RangeLimit == Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndByDate &&
                DateTime.Compare(this.RangeStartDate, this.RangeEndDate) >= 0)
            {
                // Compare returns 0 for equal values, so an end date equal to the start date is
                // rejected along with earlier ones, and the focus goes to the end date.
                errorString = TimeProfileResources.ProblemRangeDate;
                return dtpRangeEndDate;
            }

            // minFrequency is the shortest time between two occurrence starts for the chosen
            // pattern; an occurrence may not last longer than that.
            TimeSpan minFrequency = new TimeSpan(0);

            // ensure pattern frequency >= duration
            Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency patternFrequency = this.PatternFrequency;
            switch (patternFrequency)
            {
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily:
                    // Every N days gives N days. Weekdays gives 1 day, the gap between consecutive
                    // weekdays.
                    if (PatternDaysOfWeek == Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.All)
                    {
                        minFrequency = new TimeSpan(this.PatternInterval, 0, 0, 0);
                    }
                    else
                    {
                        minFrequency = new TimeSpan(1, 0, 0, 0);
                    }
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly:
                    // Each extra week of interval adds 7 days to the shortest gap that Utilities
                    // derives from the checked days; an interval of 3 adds 14 days.
                    TimeSpan minDaySpan = new TimeSpan((this.PatternInterval - 1) * 7, 0, 0, 0);
                    minFrequency = Utilities.GetShortestDurationFromDaysOfWeek(this.PatternDaysOfWeek);
                    minFrequency = minFrequency.Add(minDaySpan);
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly:
                    if (this.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth)
                    {
                        // Both types assume the shortest month, 28 days, for each interval step,
                        // so an interval of 3 gives 84 days.
                        minFrequency = new TimeSpan((this.PatternInterval * 28), 0, 0, 0);
                    }
                    else
                    {
                        minFrequency = new TimeSpan((this.PatternInterval * 28), 0, 0, 0);
                    }
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly:
                    // Yearly uses 365 days whatever the interval.
                    minFrequency = new TimeSpan(365, 0, 0, 0);
                    break;

            }
            // Compared in minutes, and a duration equal to the gap passes. Daily every 1 day
            // allows up to 1 day, so choosing 2 days fails with 1440 minutes against 2880.
            if (minFrequency.TotalMinutes < this.OccurrenceDuration.TotalMinutes)
            {
                errorString = TimeProfileResources.ProblemDurationCannotExceedFrequency;
                return cboOccurrenceDuration;
            }

            // for yearly frequency with explicit day of month, validate that the day of month
            // can safely be represented also for February.
            if (PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly &&
                    this.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth && this.PatternDayOfMonth > 28)
            {
                // Days above 28 are checked against a fixed table of month lengths. February
                // counts 28 days, so February 29 is rejected even in leap years, and April 31
                // fails because April has 30.
                int daysInMonth = 0;
                switch (this.PatternMonthOfYear)
                {
                    case 1:
                        daysInMonth = 31;
                        break;
                    case 2:
                        daysInMonth = 28;
                        break;
                    case 3:
                        daysInMonth = 31;
                        break;
                    case 4:
                        daysInMonth = 30;
                        break;
                    case 5:
                        daysInMonth = 31;
                        break;
                    case 6:
                        daysInMonth = 30;
                        break;
                    case 7:
                        daysInMonth = 31;
                        break;
                    case 8:
                        daysInMonth = 31;
                        break;
                    case 9:
                        daysInMonth = 30;
                        break;
                    case 10:
                        daysInMonth = 31;
                        break;
                    case 11:
                        daysInMonth = 30;
                        break;
                    case 12:
                        daysInMonth = 31;
                        break;
                }

                // A month of 0, from an unselected month combo, leaves daysInMonth at 0, so any
                // day above 28 fails here.
                if (this.PatternDayOfMonth > daysInMonth)
                {
                    errorString = TimeProfileResources.InvalidPattern;
                    return txtPatternDayOfMonthYearly;
                }
            }

            // show warning for monthly frequency with explicit day of month if day number is 29, 30 or 31
            if (PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly &&
                this.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth && this.PatternDayOfMonth > 28)
            {
                // For Monthly, an explicit day above 28 is allowed after confirmation, since not
                // every month has that day.
                errorString = String.Empty; // Display no error message, only the warning.
                // Cancel returns the monthly day box so the user can change it; OK lets validation
                // pass.
                if (VideoOS.Common.Controls.Utils.ShowMessageOKCancelButton(OemResources.Instance.Manager.ApplicationName,
                        TimeProfileResources.WarningPatternDayOfMonthExceeds28,
                        MessageBoxIcon.Exclamation,
                        this) == DialogResult.Cancel)
                {
                    return PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly ? txtPatternDayOfMonthMonthly : txtPatternDayOfMonthYearly;
                }
            }

            // Null means every cross-field check passed.
            return null;
        }

        /// <summary>
        /// OK button logic.
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Provides event data.</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is written back unless every check passed; otherwise the dialog stays
                // open with the failing control focused.
                if (ValidateDialogFields())
                {
                    // A fresh recurrence is used only when the appointment has none; otherwise the
                    // appointment's existing recurrence object is changed in place.
                    Infragistics.Win.UltraWinSchedule.AppointmentRecurrence newRecurrence =
                        new Infragistics.Win.UltraWinSchedule.AppointmentRecurrence();

                    if (this.appointment.Recurrence != null)
                        newRecurrence = this.appointment.Recurrence;

                    // Only the fields the chosen frequency uses are copied, so values left in the
                    // controls of other tabs are not stored.
                    newRecurrence.PatternFrequency = this.PatternFrequency;

                    newRecurrence.PatternDaysOfWeek = this.PatternDaysOfWeek;
                    // Monthly and Yearly both store the day of month, occurrence and pattern type,
                    // since either pattern type may be chosen.
                    bool usesPatternDayOfMonth = (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly);
                    bool usesPatternMonthOfYear = (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly);

                    if (usesPatternDayOfMonth || usesPatternMonthOfYear)
                    {
                        newRecurrence.PatternDayOfMonth = this.PatternDayOfMonth;
                        newRecurrence.PatternOccurrenceOfDayInMonth = this.PatternOccurrenceOfDayInMonth;
                        newRecurrence.PatternType = this.PatternType;
                    }

                    // Yearly stores the month. The other frequencies store the interval, which has
                    // no control under Yearly.
                    if (!usesPatternMonthOfYear)
                    {
                        newRecurrence.PatternInterval = this.PatternInterval;
                    }
                    else
                    {
                        newRecurrence.PatternMonthOfYear = this.PatternMonthOfYear;
                    }

                    // The start time getter combines the range start date with the chosen time of
                    // day.
                    newRecurrence.OccurrenceStartTime = this.OccurrenceStartTime;
                    newRecurrence.OccurrenceDuration = this.OccurrenceDuration;

                    newRecurrence.RangeStartDate = this.RangeStartDate;
                    newRecurrence.RangeLimit = this.RangeLimit;

                    // The end date and the count are stored only for the limit that uses them.
                    if (this.RangeLimit == Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndByDate)
                    {
                        newRecurrence.RangeEndDate = this.RangeEndDate;
                    }

                    if (this.RangeLimit == Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndAfter)
                    {
                        newRecurrence.RangeMaxOccurrences = this.RangeMaxOccurrences;
                    }

                    // The assembled values reach the constructor's recurrence through
                    // InitializeFrom.
                    this.recurrence.InitializeFrom(newRecurrence, false);
                    if (appointment.RecurringAppointmentRoot != null)
                        appointment.RecurringAppointmentRoot.Subject = this.txtSubject.Text;
                    else
                        appointment.Subject = this.txtSubject.Text;
                    
                    // Setting DialogResult on a modal form closes it with OK.
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception)
            {
                // Any exception while reading or storing values, such as a parse failure, shows
                // one generic warning and leaves the dialog open without a DialogResult.
                VideoOS.Common.Controls.Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName,
                    TimeProfileResources.ProblemSettingPattern, this);
            }
        }

        /// <summary>
        /// Pattern selector changes the current choice of pattern frequency.
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Provides event data.</param>
        private void optPatternFrequency_ValueChanged(object sender, EventArgs e)
        {
            // Selects the tab that holds the controls for the new frequency, using the keys given
            // in InitializeComponent.
            switch (this.PatternFrequency)
            {
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily:
                    this.patternTabControl.Tabs["keyDaily"].Selected = true;
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly:
                    this.patternTabControl.Tabs["keyWeekly"].Selected = true;
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly:
                    this.patternTabControl.Tabs["keyMonthly"].Selected = true;
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly:
                    this.patternTabControl.Tabs["keyYearly"].Selected = true;
                    break;
            }

            // Then reseeds the new frequency's fields from the range start date; during
            // construction this call returns at once.
            this.ResetRecurrencePatternValues();
        }

        /// <summary>
        /// Range selector changes the choice of range limit.
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Provides event data.</param>
        private void optRangeLimit_ValueChanged(object sender, EventArgs e)
        {
            // Each input is enabled only for its own limit; the start date stays enabled for every
            // limit.
            Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit rangeLimit = (Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit)optRangeLimit.Value;
            txtRangeMaxOccurrences.Enabled = (rangeLimit == Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndAfter);
            lblRangeMaxOccurrences.Enabled = (rangeLimit == Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndAfter);
            dtpRangeEndDate.Enabled = (rangeLimit == Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndByDate);
        }

        /// <summary>
        /// This event handlers is used to detect which choice box must be selected depending on
        /// what has changed.
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Provides event data.</param>
        private void txtAndCombo_ValueChanged(object sender, EventArgs e)
        {
            // Daily Pattern frequency.
            if (sender == txtPatternIntervalDaily)
                PatternDaysOfWeek = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.All;
            else if (sender == txtRangeMaxOccurrences)
                RangeLimit = Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndAfter;
            else if (sender == dtpRangeEndDate)
                RangeLimit = Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndByDate;
            // Monthly Pattern frequency.
            else if (sender == txtPatternIntervalExplicitMonthly || sender == txtPatternDayOfMonthMonthly)
                PatternType = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth;
            else if (sender == cboOccurrenceOfDayInMonthMonthly || sender == cboDayOfWeekMonthly || sender == txtPatternIntervalCalculatedMonthly)
                PatternType = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.CalculatedDayOfMonth;
            // Yearly Pattern frequency.
            else if (sender == cboMonthOfYearExplicitYearly || sender == txtPatternDayOfMonthYearly)
                PatternType = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth;
            else if (sender == cboOccurrenceOfDayInMonthYearly || sender == cboDayOfWeekYearly || sender == cboMonthOfYearCalculatedYearly)
                PatternType = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.CalculatedDayOfMonth;

            // Update dependent values:
            if (sender == cboOccurrenceStartTime || sender == cboOccurrenceDuration)
                updateEndTime();
        }

        /// <summary>
        /// Click on Help button.
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Provides event data.</param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Returns the help topic text.
        /// </summary>
        /// <returns></returns>
        protected override string GetHelpTopic()
        {
            // Fixed help topic key for this dialog.
            return "TimeProfile_RecurrenceTime";
        }

        /// <summary>
        /// Adds appointment start or appointment variance configuration to report.
        /// </summary>
        /// <param name="appointment">Appointment to report.</param>
        /// <param name="table">Report to append configuration to.</param>
        public static void AddAppointmentConfiguration(Infragistics.Win.UltraWinSchedule.Appointment appointment, KeyValueSectionsTable table)
        {
            // Static, so reports can be built from an appointment without opening the dialog.
            if (appointment == null)
            {
                throw new ArgumentNullException("appointment");
            }

            // Appointments with a recurrence get the full pattern description, variances get their
            // original and new start, and any other appointment adds nothing.
            if (appointment.Recurrence != null)
            {
                AddRecurrenceAppointment(appointment, table);
            }
            else if (appointment.IsVariance)
            {
                AddVarianceAppointment(appointment, table);
            }
        }

        /// <summary>
        /// Adds information about recurring appointments to the report.
        /// </summary>
        /// <param name="appointment">The appointment to report about.</param>
        /// <param name="table">Report table to which information should be written to.</param>
        private static void AddRecurrenceAppointment(Infragistics.Win.UltraWinSchedule.Appointment appointment, KeyValueSectionsTable table)
        {
            // Each appointment gets its own section, named after its subject and followed by five
            // rows.
            table.AddSection(appointment.Subject);

            Infragistics.Win.UltraWinSchedule.AppointmentRecurrence recurrence = appointment.Recurrence;

            // The t, d and g format specifiers give the current culture's short time, short date,
            // and short date with short time.
            string startTime = String.Format(CultureInfo.CurrentCulture, "{0:t}", recurrence.OccurrenceStartTime);
            string duration = Utilities.FormatTimeSpan(recurrence.OccurrenceDuration, new TimeSpanTxt(), false);
            string patternText = String.Empty;

            // A frequency outside the four cases leaves the pattern text empty.
            switch (recurrence.PatternFrequency)
            {
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily:
                    patternText = GetDailyPatternText(recurrence);
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly:
                    patternText = GetWeeklyPatternText(recurrence);
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly:
                    patternText = GetMonthlyPatternText(recurrence);
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly:
                    patternText = GetYearlyPatternText(recurrence);
                    break;
            }

            string start = String.Format(CultureInfo.CurrentCulture, "{0:d}", recurrence.RangeStartDate);

            string stop = String.Empty;
            // The stop row depends on the range limit: a fixed text, the count formatted into a
            // resource text, or the end date as a short date.
            switch (recurrence.RangeLimit)
            {
                case Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.NoEndDate:
                    stop = ConfigReportResources.TimeProfileRecurrenceStopNoEndDate;
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndAfter:
                    stop = String.Format(CultureInfo.CurrentCulture, ConfigReportResources.TimeProfileRecurrenceStopEndAfter, recurrence.RangeMaxOccurrences);
                    break;
                case Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndByDate:
                    string endDateText = String.Format(CultureInfo.CurrentCulture, "{0:d}", recurrence.RangeEndDate);
                    stop = String.Format(CultureInfo.CurrentCulture, ConfigReportResources.TimeProfileRecurrenceStopEndBy, endDateText);
                    break;

            }

            // Rows are added in a fixed order: start time, duration, pattern, range start, range
            // stop.
            table.AddRow(ConfigReportResources.TimeProfileStartTime, startTime);
            table.AddRow(ConfigReportResources.TimeProfileDuration, duration);
            table.AddRow(ConfigReportResources.TimeProfileRecurrencePattern, patternText);
            table.AddRow(ConfigReportResources.TimeProfileRecurrenceStart, start);
            table.AddRow(ConfigReportResources.TimeProfileRecurrenceStop, stop);
        }

        /// <summary>
        /// Adds informarion about a recurrence variance appointment to the report.
        /// </summary>
        /// <param name="appointment">The appointment to report about.</param>
        /// <param name="table">Report to which information should be written to.</param>
        private static void AddVarianceAppointment(Infragistics.Win.UltraWinSchedule.Appointment appointment, KeyValueSectionsTable table)
        {
            // The section title wraps the subject in a variance text. The rows show the start the
            // occurrence was moved from and the start it has now.
            table.AddSection(String.Format(CultureInfo.CurrentCulture, ConfigReportResources.TimeProfileAppointmentRecurrenceVariance, appointment.Subject));

            string oldStart = String.Format(CultureInfo.CurrentCulture, "{0:g}", appointment.OriginalStartDateTime);
            string newStart = String.Format(CultureInfo.CurrentCulture, "{0:g}", appointment.StartDateTime);

            table.AddRow(ConfigReportResources.TimeProfileOriginalStartDateTime, oldStart);
            table.AddRow(ConfigReportResources.TimeProfileNewStartDateTime, newStart);
        }

        /// <summary>
        /// Gets the daily pattern message.
        /// </summary>
        /// <param name="recurrence">The recurrence whose pattern message should be translated.</param>
        /// <returns>The pattern message text.</returns>
        public static string GetDailyPatternText(Infragistics.Win.UltraWinSchedule.DateRecurrence recurrence)
        {
            // Public and static, so callers outside the dialog can describe a DateRecurrence; a
            // null recurrence throws ArgumentNullException before any lookup.
            if (recurrence == null)
            {
                throw new ArgumentNullException("recurrence");
            }

            // Weekdays has a fixed text; any other value is shown as every N days with the
            // interval.
            if (recurrence.PatternDaysOfWeek == Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Weekdays)
            {
                return ConfigReportResources.TimeProfileRecurrencePatternDailyWeekdays;
            }
            return string.Format(CultureInfo.CurrentCulture, ConfigReportResources.TimeProfileRecurrencePatternDaily, recurrence.PatternInterval);
        }

        /// <summary>
        /// Gets the weekly pattern message.
        /// </summary>
        /// <param name="recurrence">The recurrence whose pattern message should be translated.</param>
        /// <returns>The pattern message text.</returns>
        public static string GetWeeklyPatternText(Infragistics.Win.UltraWinSchedule.DateRecurrence recurrence)
        {
            if (recurrence == null)
            {
                throw new ArgumentNullException("recurrence");
            }

            // The day names come from GetDaysOfWeekText, which lists Monday first and Sunday last.
            string daysText = GetDaysOfWeekText(recurrence.PatternDaysOfWeek);
            return string.Format(CultureInfo.CurrentCulture, ConfigReportResources.TimeProfileRecurrencePatternWeekly, recurrence.PatternInterval, daysText);
        }

        /// <summary>
        /// Gets the monthly pattern message part.
        /// </summary>
        /// <param name="recurrence">The recurrence whose pattern message should be translated.</param>
        /// <returns>The pattern message part.</returns>
        private static string GetMonthlyPatternText(Infragistics.Win.UltraWinSchedule.DateRecurrence recurrence)
        {
            // Explicit gives the day of month and the interval. Calculated gives an ordinal, a day
            // text and the interval, such as the Third text with the current culture's name for
            // Wednesday.
            if (recurrence.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth)
            {
                return string.Format(CultureInfo.CurrentCulture, ConfigReportResources.TimeProfileRecurrencePatternMonthly1, recurrence.PatternDayOfMonth, recurrence.PatternInterval);
            }
            else
            {
                // The ordinal comes from GetOccurrenceOfDayInMonthText and the day text from
                // GetDayOfWeekText, which also covers Weekdays, Weekend and All.
                string ordinalText = GetOccurrenceOfDayInMonthText(recurrence.PatternOccurrenceOfDayInMonth);
                string dayText = GetDayOfWeekText(recurrence.PatternDaysOfWeek);
                return string.Format(CultureInfo.CurrentCulture, ConfigReportResources.TimeProfileRecurrencePatternMonthly2, ordinalText, dayText, recurrence.PatternInterval);
            }
        }

        /// <summary>
        /// Gets the yearly pattern message part.
        /// </summary>
        /// <param name="recurrence">The recurrence whose pattern message should be translated.</param>
        /// <returns>The pattern message part.</returns>
        private static string GetYearlyPatternText(Infragistics.Win.UltraWinSchedule.DateRecurrence recurrence)
        {
            string month;
            if (recurrence.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth)
            {
                // Year 1 only carries the day and the month whose name is shown. It is not a
                // leap year, so February 29 or month 0 makes the DateTime constructor throw
                // ArgumentOutOfRangeException. CrossValidateFields never lets this dialog save
                // February 29.
                DateTime date = new DateTime(1, recurrence.PatternMonthOfYear, recurrence.PatternDayOfMonth);
                month = String.Format(CultureInfo.CurrentCulture, "{0:MMMM}", date);
                return string.Format(CultureInfo.CurrentCulture, ConfigReportResources.TimeProfileRecurrencePatternYearly1, date.Day, month);
            }
            else
            {
                // The calculated yearly text has no interval, only an ordinal, a day text and a
                // month name.
                string ordinalText = GetOccurrenceOfDayInMonthText(recurrence.PatternOccurrenceOfDayInMonth);
                string dayText = GetDayOfWeekText(recurrence.PatternDaysOfWeek);
                month = String.Empty;
                // MonthNames has 13 entries, the last one empty. The bounds check keeps month 0 or
                // an out-of-range month from throwing and leaves the name empty for them.
                string[] months = CultureInfo.CurrentCulture.DateTimeFormat.MonthNames;
                int i = recurrence.PatternMonthOfYear - 1;

                // i is the zero-based month index, so month 1 gives 0.
                if (i >= 0 && i < months.Length)
                {
                    month = months[i];
                }
                return string.Format(CultureInfo.CurrentCulture, ConfigReportResources.TimeProfileRecurrencePatternYearly2, ordinalText, dayText, month);
            }
        }
        
        /// <summary>
        /// Gets ordinal text for an occurance in a month.
        /// </summary>
        /// <param name="occurrenceOfDayInMonth">Occurrence.</param>
        /// <returns>The text for the specified occurrence.</returns>
        private static string GetOccurrenceOfDayInMonthText(Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth occurrenceOfDayInMonth)
        {
            // None, and any value outside First through Last, gives an empty string.
            switch (occurrenceOfDayInMonth)
            {
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.First:
                    return ConfigReportResources.TimeProfileRecurrencePatternFirst;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.Second:
                    return ConfigReportResources.TimeProfileRecurrencePatternSecond;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.Third:
                    return ConfigReportResources.TimeProfileRecurrencePatternThird;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.Fourth:
                    return ConfigReportResources.TimeProfileRecurrencePatternFourth;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth.Last:
                    return ConfigReportResources.TimeProfileRecurrencePatternLast;
            }

            return String.Empty;
        }
       
        /// <summary>
        /// Gets day of week described by DayOfWeek enum.
        /// </summary>
        /// <param name="dayOfWeek">Day to describe.</param>
        /// <returns>The text describing the specified week day.</returns>
        private static string GetDayOfWeekText(Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek dayOfWeek)
        {
            // DayNames starts with Sunday at index 0, hence Monday at 1 and Sunday at 0.
            string[] dayNames = CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
            switch (dayOfWeek)
            {
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Monday:
                    return dayNames[1];
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Tuesday:
                    return dayNames[2];
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Wednesday:
                    return dayNames[3];
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Thursday:
                    return dayNames[4];
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Friday:
                    return dayNames[5];
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Saturday:
                    return dayNames[6];
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Sunday:
                    return dayNames[0];
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Weekdays:
                    return ConfigReportResources.TimeProfileRecurrencePatternWeekday;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Weekend:
                    return ConfigReportResources.TimeProfileRecurrencePatternWeekendDay;
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.All:
                    return ConfigReportResources.TimeProfileRecurrencePatternAnyDay;
                // Combinations other than Weekdays, Weekend and All, such as Monday plus Friday,
                // are listed by GetDaysOfWeekText.
                default:
                    return GetDaysOfWeekText(dayOfWeek);
            }
        }

        /// <summary>
        /// Gets a text describing the weekdays.
        /// </summary>
        /// <param name="daysOfWeek">The occurences weekdays.</param>
        /// <returns>Friendly display name</returns>
        private static string GetDaysOfWeekText(Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek daysOfWeek)
        {
            // Uses the current culture's day names, so the text follows that culture.
            string[] dayNames = CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
            Collection<string> days = new Collection<string>();
            // Days are collected Monday through Saturday with Sunday last, so Sunday plus
            // Wednesday reads as Wednesday, then Sunday.
            if (daysOfWeek.HasFlag(Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Monday))
            {
                days.Add(dayNames[1]);
            }
            if (daysOfWeek.HasFlag(Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Tuesday))
            {
                days.Add(dayNames[2]);
            }
            if (daysOfWeek.HasFlag(Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Wednesday))
            {
                days.Add(dayNames[3]);
            }
            if (daysOfWeek.HasFlag(Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Thursday))
            {
                days.Add(dayNames[4]);
            }
            if (daysOfWeek.HasFlag(Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Friday))
            {
                days.Add(dayNames[5]);
            }
            if (daysOfWeek.HasFlag(Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Saturday))
            {
                days.Add(dayNames[6]);
            }
            if (daysOfWeek.HasFlag(Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Sunday))
            {
                days.Add(dayNames[0]);
            }

            // Joined with a comma and a space; with no day flags set, the result is an empty
            // string.
            return String.Join(", ", days);
        }

        /// <summary>
        /// Clean ups any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which holds calendarLook, then lets the base form
            // release its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogSelectRecurrence));
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem12 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem13 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem14 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem15 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem16 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem17 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem18 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem19 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem20 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem21 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem22 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem23 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem24 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem25 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem26 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem27 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem28 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem29 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem30 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem31 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem32 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem33 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem34 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem35 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem36 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem37 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem38 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem39 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem40 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem41 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem42 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem43 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem44 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem45 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem46 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem47 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem48 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem49 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem50 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem51 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem52 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem53 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem54 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem55 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem56 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem57 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem58 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem59 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem60 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton1 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton2 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            Infragistics.Win.ValueListItem valueListItem61 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem62 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem63 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.ValueListItem valueListItem64 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem65 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem66 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem67 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.lblPatternIntervalDaily = new Infragistics.Win.Misc.UltraLabel();
            this.txtPatternIntervalDaily = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.optPatternDaysOfWeek_Daily = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.chkSaturday = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkFriday = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkThursday = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkWednesday = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkTuesday = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkMonday = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkSunday = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lblPatternInterval2Weekly = new Infragistics.Win.Misc.UltraLabel();
            this.txtPatternIntervalWeekly = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblPatternInterval1_Weekly = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.lblPatternInterval4Monthly = new Infragistics.Win.Misc.UltraLabel();
            this.txtPatternIntervalCalculatedMonthly = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblPatternInterval3Monthly = new Infragistics.Win.Misc.UltraLabel();
            this.cboDayOfWeekMonthly = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.cboOccurrenceOfDayInMonthMonthly = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.txtPatternIntervalExplicitMonthly = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblPatternInterval2Monthly = new Infragistics.Win.Misc.UltraLabel();
            this.lblPatternInterval1Monthly = new Infragistics.Win.Misc.UltraLabel();
            this.txtPatternDayOfMonthMonthly = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.optPatternType_Monthly = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.cboMonthOfYearCalculatedYearly = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblCalculatedYearly = new Infragistics.Win.Misc.UltraLabel();
            this.cboDayOfWeekYearly = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.cboOccurrenceOfDayInMonthYearly = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.txtPatternDayOfMonthYearly = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.cboMonthOfYearExplicitYearly = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.optPatternType_Yearly = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.fraRecurrenceRange = new System.Windows.Forms.GroupBox();
            this.dtpRangeEndDate = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.lblRangeMaxOccurrences = new Infragistics.Win.Misc.UltraLabel();
            this.txtRangeMaxOccurrences = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.dtpRangeStartDate = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.lblRangeStartDate = new Infragistics.Win.Misc.UltraLabel();
            this.optRangeLimit = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.fraRecurrencePattern = new System.Windows.Forms.GroupBox();
            this.patternTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.optPatternFrequency = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.lblSepDark = new Infragistics.Win.Misc.UltraLabel();
            this.fraAppointmentTime = new System.Windows.Forms.GroupBox();
            this.cboOccurrenceDuration = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblOccurrenceDuration = new Infragistics.Win.Misc.UltraLabel();
            this.cboEndTime = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblEndTime = new Infragistics.Win.Misc.UltraLabel();
            this.cboOccurrenceStartTime = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblOccurrenceStartTime = new Infragistics.Win.Misc.UltraLabel();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.calendarLook = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook(this.components);
            this.btnHelp = new Infragistics.Win.Misc.UltraButton();
            this.lblSubject = new Infragistics.Win.Misc.UltraLabel();
            this.txtSubject = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPatternIntervalDaily)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optPatternDaysOfWeek_Daily)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSaturday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFriday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkThursday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWednesday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTuesday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMonday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSunday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPatternIntervalWeekly)).BeginInit();
            this.ultraTabPageControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPatternIntervalCalculatedMonthly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboDayOfWeekMonthly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboOccurrenceOfDayInMonthMonthly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPatternIntervalExplicitMonthly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPatternDayOfMonthMonthly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optPatternType_Monthly)).BeginInit();
            this.ultraTabPageControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboMonthOfYearCalculatedYearly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboDayOfWeekYearly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboOccurrenceOfDayInMonthYearly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPatternDayOfMonthYearly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboMonthOfYearExplicitYearly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optPatternType_Yearly)).BeginInit();
            this.fraRecurrenceRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRangeEndDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRangeMaxOccurrences)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRangeStartDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optRangeLimit)).BeginInit();
            this.fraRecurrencePattern.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.patternTabControl)).BeginInit();
            this.patternTabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.optPatternFrequency)).BeginInit();
            this.fraAppointmentTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboOccurrenceDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboEndTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboOccurrenceStartTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubject)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.lblPatternIntervalDaily);
            this.ultraTabPageControl1.Controls.Add(this.txtPatternIntervalDaily);
            this.ultraTabPageControl1.Controls.Add(this.optPatternDaysOfWeek_Daily);
            resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // lblPatternIntervalDaily
            // 
            resources.ApplyResources(this.lblPatternIntervalDaily, "lblPatternIntervalDaily");
            this.lblPatternIntervalDaily.Name = "lblPatternIntervalDaily";
            // 
            // txtPatternIntervalDaily
            // 
            resources.ApplyResources(this.txtPatternIntervalDaily, "txtPatternIntervalDaily");
            this.txtPatternIntervalDaily.Name = "txtPatternIntervalDaily";
            this.txtPatternIntervalDaily.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // optPatternDaysOfWeek_Daily
            // 
            this.optPatternDaysOfWeek_Daily.BackColor = System.Drawing.Color.Transparent;
            this.optPatternDaysOfWeek_Daily.BackColorInternal = System.Drawing.Color.Transparent;
            this.optPatternDaysOfWeek_Daily.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            resources.ApplyResources(valueListItem1, "valueListItem1");
            valueListItem1.ForceApplyResources = "";
            resources.ApplyResources(valueListItem2, "valueListItem2");
            valueListItem2.ForceApplyResources = "";
            this.optPatternDaysOfWeek_Daily.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2});
            this.optPatternDaysOfWeek_Daily.ItemSpacingVertical = 12;
            resources.ApplyResources(this.optPatternDaysOfWeek_Daily, "optPatternDaysOfWeek_Daily");
            this.optPatternDaysOfWeek_Daily.Name = "optPatternDaysOfWeek_Daily";
            this.optPatternDaysOfWeek_Daily.UseMnemonics = true;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.chkSaturday);
            this.ultraTabPageControl2.Controls.Add(this.chkFriday);
            this.ultraTabPageControl2.Controls.Add(this.chkThursday);
            this.ultraTabPageControl2.Controls.Add(this.chkWednesday);
            this.ultraTabPageControl2.Controls.Add(this.chkTuesday);
            this.ultraTabPageControl2.Controls.Add(this.chkMonday);
            this.ultraTabPageControl2.Controls.Add(this.chkSunday);
            this.ultraTabPageControl2.Controls.Add(this.lblPatternInterval2Weekly);
            this.ultraTabPageControl2.Controls.Add(this.txtPatternIntervalWeekly);
            this.ultraTabPageControl2.Controls.Add(this.lblPatternInterval1_Weekly);
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // chkSaturday
            // 
            resources.ApplyResources(this.chkSaturday, "chkSaturday");
            this.chkSaturday.Name = "chkSaturday";
            // 
            // chkFriday
            // 
            resources.ApplyResources(this.chkFriday, "chkFriday");
            this.chkFriday.Name = "chkFriday";
            // 
            // chkThursday
            // 
            resources.ApplyResources(this.chkThursday, "chkThursday");
            this.chkThursday.Name = "chkThursday";
            // 
            // chkWednesday
            // 
            resources.ApplyResources(this.chkWednesday, "chkWednesday");
            this.chkWednesday.Name = "chkWednesday";
            // 
            // chkTuesday
            // 
            resources.ApplyResources(this.chkTuesday, "chkTuesday");
            this.chkTuesday.Name = "chkTuesday";
            // 
            // chkMonday
            // 
            resources.ApplyResources(this.chkMonday, "chkMonday");
            this.chkMonday.Name = "chkMonday";
            // 
            // chkSunday
            // 
            resources.ApplyResources(this.chkSunday, "chkSunday");
            this.chkSunday.Name = "chkSunday";
            // 
            // lblPatternInterval2Weekly
            // 
            resources.ApplyResources(this.lblPatternInterval2Weekly, "lblPatternInterval2Weekly");
            this.lblPatternInterval2Weekly.Name = "lblPatternInterval2Weekly";
            // 
            // txtPatternIntervalWeekly
            // 
            resources.ApplyResources(this.txtPatternIntervalWeekly, "txtPatternIntervalWeekly");
            this.txtPatternIntervalWeekly.Name = "txtPatternIntervalWeekly";
            this.txtPatternIntervalWeekly.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // lblPatternInterval1_Weekly
            // 
            resources.ApplyResources(this.lblPatternInterval1_Weekly, "lblPatternInterval1_Weekly");
            this.lblPatternInterval1_Weekly.Name = "lblPatternInterval1_Weekly";
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.lblPatternInterval4Monthly);
            this.ultraTabPageControl3.Controls.Add(this.txtPatternIntervalCalculatedMonthly);
            this.ultraTabPageControl3.Controls.Add(this.lblPatternInterval3Monthly);
            this.ultraTabPageControl3.Controls.Add(this.cboDayOfWeekMonthly);
            this.ultraTabPageControl3.Controls.Add(this.cboOccurrenceOfDayInMonthMonthly);
            this.ultraTabPageControl3.Controls.Add(this.txtPatternIntervalExplicitMonthly);
            this.ultraTabPageControl3.Controls.Add(this.lblPatternInterval2Monthly);
            this.ultraTabPageControl3.Controls.Add(this.lblPatternInterval1Monthly);
            this.ultraTabPageControl3.Controls.Add(this.txtPatternDayOfMonthMonthly);
            this.ultraTabPageControl3.Controls.Add(this.optPatternType_Monthly);
            resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            // 
            // lblPatternInterval4Monthly
            // 
            resources.ApplyResources(this.lblPatternInterval4Monthly, "lblPatternInterval4Monthly");
            this.lblPatternInterval4Monthly.Name = "lblPatternInterval4Monthly";
            // 
            // txtPatternIntervalCalculatedMonthly
            // 
            resources.ApplyResources(this.txtPatternIntervalCalculatedMonthly, "txtPatternIntervalCalculatedMonthly");
            this.txtPatternIntervalCalculatedMonthly.Name = "txtPatternIntervalCalculatedMonthly";
            this.txtPatternIntervalCalculatedMonthly.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // lblPatternInterval3Monthly
            // 
            resources.ApplyResources(this.lblPatternInterval3Monthly, "lblPatternInterval3Monthly");
            this.lblPatternInterval3Monthly.Name = "lblPatternInterval3Monthly";
            // 
            // cboDayOfWeekMonthly
            // 
            this.cboDayOfWeekMonthly.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(valueListItem3, "valueListItem3");
            valueListItem3.ForceApplyResources = "";
            resources.ApplyResources(valueListItem4, "valueListItem4");
            valueListItem4.ForceApplyResources = "";
            resources.ApplyResources(valueListItem5, "valueListItem5");
            valueListItem5.ForceApplyResources = "";
            resources.ApplyResources(valueListItem6, "valueListItem6");
            valueListItem6.ForceApplyResources = "";
            resources.ApplyResources(valueListItem7, "valueListItem7");
            valueListItem7.ForceApplyResources = "";
            resources.ApplyResources(valueListItem8, "valueListItem8");
            valueListItem8.ForceApplyResources = "";
            resources.ApplyResources(valueListItem9, "valueListItem9");
            valueListItem9.ForceApplyResources = "";
            resources.ApplyResources(valueListItem10, "valueListItem10");
            valueListItem10.ForceApplyResources = "";
            resources.ApplyResources(valueListItem11, "valueListItem11");
            valueListItem11.ForceApplyResources = "";
            resources.ApplyResources(valueListItem12, "valueListItem12");
            valueListItem12.ForceApplyResources = "";
            this.cboDayOfWeekMonthly.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem3,
            valueListItem4,
            valueListItem5,
            valueListItem6,
            valueListItem7,
            valueListItem8,
            valueListItem9,
            valueListItem10,
            valueListItem11,
            valueListItem12});
            resources.ApplyResources(this.cboDayOfWeekMonthly, "cboDayOfWeekMonthly");
            this.cboDayOfWeekMonthly.MaxDropDownItems = 10;
            this.cboDayOfWeekMonthly.Name = "cboDayOfWeekMonthly";
            this.cboDayOfWeekMonthly.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // cboOccurrenceOfDayInMonthMonthly
            // 
            this.cboOccurrenceOfDayInMonthMonthly.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(valueListItem13, "valueListItem13");
            valueListItem13.ForceApplyResources = "";
            resources.ApplyResources(valueListItem14, "valueListItem14");
            valueListItem14.ForceApplyResources = "";
            resources.ApplyResources(valueListItem15, "valueListItem15");
            valueListItem15.ForceApplyResources = "";
            resources.ApplyResources(valueListItem16, "valueListItem16");
            valueListItem16.ForceApplyResources = "";
            resources.ApplyResources(valueListItem17, "valueListItem17");
            valueListItem17.ForceApplyResources = "";
            this.cboOccurrenceOfDayInMonthMonthly.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem13,
            valueListItem14,
            valueListItem15,
            valueListItem16,
            valueListItem17});
            resources.ApplyResources(this.cboOccurrenceOfDayInMonthMonthly, "cboOccurrenceOfDayInMonthMonthly");
            this.cboOccurrenceOfDayInMonthMonthly.Name = "cboOccurrenceOfDayInMonthMonthly";
            this.cboOccurrenceOfDayInMonthMonthly.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // txtPatternIntervalExplicitMonthly
            // 
            resources.ApplyResources(this.txtPatternIntervalExplicitMonthly, "txtPatternIntervalExplicitMonthly");
            this.txtPatternIntervalExplicitMonthly.Name = "txtPatternIntervalExplicitMonthly";
            this.txtPatternIntervalExplicitMonthly.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // lblPatternInterval2Monthly
            // 
            resources.ApplyResources(this.lblPatternInterval2Monthly, "lblPatternInterval2Monthly");
            this.lblPatternInterval2Monthly.Name = "lblPatternInterval2Monthly";
            // 
            // lblPatternInterval1Monthly
            // 
            resources.ApplyResources(this.lblPatternInterval1Monthly, "lblPatternInterval1Monthly");
            this.lblPatternInterval1Monthly.Name = "lblPatternInterval1Monthly";
            // 
            // txtPatternDayOfMonthMonthly
            // 
            resources.ApplyResources(this.txtPatternDayOfMonthMonthly, "txtPatternDayOfMonthMonthly");
            this.txtPatternDayOfMonthMonthly.Name = "txtPatternDayOfMonthMonthly";
            this.txtPatternDayOfMonthMonthly.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // optPatternType_Monthly
            // 
            this.optPatternType_Monthly.BackColor = System.Drawing.Color.Transparent;
            this.optPatternType_Monthly.BackColorInternal = System.Drawing.Color.Transparent;
            this.optPatternType_Monthly.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            resources.ApplyResources(valueListItem18, "valueListItem18");
            valueListItem18.ForceApplyResources = "";
            resources.ApplyResources(valueListItem19, "valueListItem19");
            valueListItem19.ForceApplyResources = "";
            this.optPatternType_Monthly.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem18,
            valueListItem19});
            this.optPatternType_Monthly.ItemSpacingVertical = 16;
            resources.ApplyResources(this.optPatternType_Monthly, "optPatternType_Monthly");
            this.optPatternType_Monthly.Name = "optPatternType_Monthly";
            this.optPatternType_Monthly.UseMnemonics = true;
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.cboMonthOfYearCalculatedYearly);
            this.ultraTabPageControl4.Controls.Add(this.lblCalculatedYearly);
            this.ultraTabPageControl4.Controls.Add(this.cboDayOfWeekYearly);
            this.ultraTabPageControl4.Controls.Add(this.cboOccurrenceOfDayInMonthYearly);
            this.ultraTabPageControl4.Controls.Add(this.txtPatternDayOfMonthYearly);
            this.ultraTabPageControl4.Controls.Add(this.cboMonthOfYearExplicitYearly);
            this.ultraTabPageControl4.Controls.Add(this.optPatternType_Yearly);
            resources.ApplyResources(this.ultraTabPageControl4, "ultraTabPageControl4");
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            // 
            // cboMonthOfYearCalculatedYearly
            // 
            this.cboMonthOfYearCalculatedYearly.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem20.DataValue = 1;
            resources.ApplyResources(valueListItem20, "valueListItem20");
            valueListItem20.ForceApplyResources = "";
            valueListItem21.DataValue = 2;
            resources.ApplyResources(valueListItem21, "valueListItem21");
            valueListItem21.ForceApplyResources = "";
            valueListItem22.DataValue = 3;
            resources.ApplyResources(valueListItem22, "valueListItem22");
            valueListItem22.ForceApplyResources = "";
            valueListItem23.DataValue = 4;
            resources.ApplyResources(valueListItem23, "valueListItem23");
            valueListItem23.ForceApplyResources = "";
            valueListItem24.DataValue = 5;
            resources.ApplyResources(valueListItem24, "valueListItem24");
            valueListItem24.ForceApplyResources = "";
            valueListItem25.DataValue = 6;
            resources.ApplyResources(valueListItem25, "valueListItem25");
            valueListItem25.ForceApplyResources = "";
            valueListItem26.DataValue = 7;
            resources.ApplyResources(valueListItem26, "valueListItem26");
            valueListItem26.ForceApplyResources = "";
            valueListItem27.DataValue = 8;
            resources.ApplyResources(valueListItem27, "valueListItem27");
            valueListItem27.ForceApplyResources = "";
            valueListItem28.DataValue = 9;
            resources.ApplyResources(valueListItem28, "valueListItem28");
            valueListItem28.ForceApplyResources = "";
            valueListItem29.DataValue = 10;
            resources.ApplyResources(valueListItem29, "valueListItem29");
            valueListItem29.ForceApplyResources = "";
            valueListItem30.DataValue = 11;
            resources.ApplyResources(valueListItem30, "valueListItem30");
            valueListItem30.ForceApplyResources = "";
            valueListItem31.DataValue = 12;
            resources.ApplyResources(valueListItem31, "valueListItem31");
            valueListItem31.ForceApplyResources = "";
            this.cboMonthOfYearCalculatedYearly.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem20,
            valueListItem21,
            valueListItem22,
            valueListItem23,
            valueListItem24,
            valueListItem25,
            valueListItem26,
            valueListItem27,
            valueListItem28,
            valueListItem29,
            valueListItem30,
            valueListItem31});
            resources.ApplyResources(this.cboMonthOfYearCalculatedYearly, "cboMonthOfYearCalculatedYearly");
            this.cboMonthOfYearCalculatedYearly.MaxDropDownItems = 12;
            this.cboMonthOfYearCalculatedYearly.Name = "cboMonthOfYearCalculatedYearly";
            this.cboMonthOfYearCalculatedYearly.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // lblCalculatedYearly
            // 
            resources.ApplyResources(this.lblCalculatedYearly, "lblCalculatedYearly");
            this.lblCalculatedYearly.Name = "lblCalculatedYearly";
            // 
            // cboDayOfWeekYearly
            // 
            this.cboDayOfWeekYearly.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(valueListItem32, "valueListItem32");
            valueListItem32.ForceApplyResources = "";
            resources.ApplyResources(valueListItem33, "valueListItem33");
            valueListItem33.ForceApplyResources = "";
            resources.ApplyResources(valueListItem34, "valueListItem34");
            valueListItem34.ForceApplyResources = "";
            resources.ApplyResources(valueListItem35, "valueListItem35");
            valueListItem35.ForceApplyResources = "";
            resources.ApplyResources(valueListItem36, "valueListItem36");
            valueListItem36.ForceApplyResources = "";
            resources.ApplyResources(valueListItem37, "valueListItem37");
            valueListItem37.ForceApplyResources = "";
            resources.ApplyResources(valueListItem38, "valueListItem38");
            valueListItem38.ForceApplyResources = "";
            resources.ApplyResources(valueListItem39, "valueListItem39");
            valueListItem39.ForceApplyResources = "";
            resources.ApplyResources(valueListItem40, "valueListItem40");
            valueListItem40.ForceApplyResources = "";
            resources.ApplyResources(valueListItem41, "valueListItem41");
            valueListItem41.ForceApplyResources = "";
            this.cboDayOfWeekYearly.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem32,
            valueListItem33,
            valueListItem34,
            valueListItem35,
            valueListItem36,
            valueListItem37,
            valueListItem38,
            valueListItem39,
            valueListItem40,
            valueListItem41});
            resources.ApplyResources(this.cboDayOfWeekYearly, "cboDayOfWeekYearly");
            this.cboDayOfWeekYearly.MaxDropDownItems = 10;
            this.cboDayOfWeekYearly.Name = "cboDayOfWeekYearly";
            this.cboDayOfWeekYearly.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // cboOccurrenceOfDayInMonthYearly
            // 
            this.cboOccurrenceOfDayInMonthYearly.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(valueListItem42, "valueListItem42");
            valueListItem42.ForceApplyResources = "";
            resources.ApplyResources(valueListItem43, "valueListItem43");
            valueListItem43.ForceApplyResources = "";
            resources.ApplyResources(valueListItem44, "valueListItem44");
            valueListItem44.ForceApplyResources = "";
            resources.ApplyResources(valueListItem45, "valueListItem45");
            valueListItem45.ForceApplyResources = "";
            resources.ApplyResources(valueListItem46, "valueListItem46");
            valueListItem46.ForceApplyResources = "";
            this.cboOccurrenceOfDayInMonthYearly.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem42,
            valueListItem43,
            valueListItem44,
            valueListItem45,
            valueListItem46});
            resources.ApplyResources(this.cboOccurrenceOfDayInMonthYearly, "cboOccurrenceOfDayInMonthYearly");
            this.cboOccurrenceOfDayInMonthYearly.Name = "cboOccurrenceOfDayInMonthYearly";
            this.cboOccurrenceOfDayInMonthYearly.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // txtPatternDayOfMonthYearly
            // 
            resources.ApplyResources(this.txtPatternDayOfMonthYearly, "txtPatternDayOfMonthYearly");
            this.txtPatternDayOfMonthYearly.Name = "txtPatternDayOfMonthYearly";
            this.txtPatternDayOfMonthYearly.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // cboMonthOfYearExplicitYearly
            // 
            this.cboMonthOfYearExplicitYearly.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem47.DataValue = 1;
            resources.ApplyResources(valueListItem47, "valueListItem47");
            valueListItem47.ForceApplyResources = "";
            valueListItem48.DataValue = 2;
            resources.ApplyResources(valueListItem48, "valueListItem48");
            valueListItem48.ForceApplyResources = "";
            valueListItem49.DataValue = 3;
            resources.ApplyResources(valueListItem49, "valueListItem49");
            valueListItem49.ForceApplyResources = "";
            valueListItem50.DataValue = 4;
            resources.ApplyResources(valueListItem50, "valueListItem50");
            valueListItem50.ForceApplyResources = "";
            valueListItem51.DataValue = 5;
            resources.ApplyResources(valueListItem51, "valueListItem51");
            valueListItem51.ForceApplyResources = "";
            valueListItem52.DataValue = 6;
            resources.ApplyResources(valueListItem52, "valueListItem52");
            valueListItem52.ForceApplyResources = "";
            valueListItem53.DataValue = 7;
            resources.ApplyResources(valueListItem53, "valueListItem53");
            valueListItem53.ForceApplyResources = "";
            valueListItem54.DataValue = 8;
            resources.ApplyResources(valueListItem54, "valueListItem54");
            valueListItem54.ForceApplyResources = "";
            valueListItem55.DataValue = 9;
            resources.ApplyResources(valueListItem55, "valueListItem55");
            valueListItem55.ForceApplyResources = "";
            valueListItem56.DataValue = 10;
            resources.ApplyResources(valueListItem56, "valueListItem56");
            valueListItem56.ForceApplyResources = "";
            valueListItem57.DataValue = 11;
            resources.ApplyResources(valueListItem57, "valueListItem57");
            valueListItem57.ForceApplyResources = "";
            valueListItem58.DataValue = 12;
            resources.ApplyResources(valueListItem58, "valueListItem58");
            valueListItem58.ForceApplyResources = "";
            this.cboMonthOfYearExplicitYearly.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem47,
            valueListItem48,
            valueListItem49,
            valueListItem50,
            valueListItem51,
            valueListItem52,
            valueListItem53,
            valueListItem54,
            valueListItem55,
            valueListItem56,
            valueListItem57,
            valueListItem58});
            resources.ApplyResources(this.cboMonthOfYearExplicitYearly, "cboMonthOfYearExplicitYearly");
            this.cboMonthOfYearExplicitYearly.MaxDropDownItems = 12;
            this.cboMonthOfYearExplicitYearly.Name = "cboMonthOfYearExplicitYearly";
            this.cboMonthOfYearExplicitYearly.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // optPatternType_Yearly
            // 
            this.optPatternType_Yearly.BackColor = System.Drawing.Color.Transparent;
            this.optPatternType_Yearly.BackColorInternal = System.Drawing.Color.Transparent;
            this.optPatternType_Yearly.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem59.DataValue = "ValueListItem0";
            resources.ApplyResources(valueListItem59, "valueListItem59");
            valueListItem59.ForceApplyResources = "";
            valueListItem60.DataValue = "ValueListItem1";
            resources.ApplyResources(valueListItem60, "valueListItem60");
            valueListItem60.ForceApplyResources = "";
            this.optPatternType_Yearly.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem59,
            valueListItem60});
            this.optPatternType_Yearly.ItemSpacingVertical = 18;
            resources.ApplyResources(this.optPatternType_Yearly, "optPatternType_Yearly");
            this.optPatternType_Yearly.Name = "optPatternType_Yearly";
            this.optPatternType_Yearly.UseMnemonics = true;
            // 
            // fraRecurrenceRange
            // 
            resources.ApplyResources(this.fraRecurrenceRange, "fraRecurrenceRange");
            this.fraRecurrenceRange.Controls.Add(this.dtpRangeEndDate);
            this.fraRecurrenceRange.Controls.Add(this.lblRangeMaxOccurrences);
            this.fraRecurrenceRange.Controls.Add(this.txtRangeMaxOccurrences);
            this.fraRecurrenceRange.Controls.Add(this.dtpRangeStartDate);
            this.fraRecurrenceRange.Controls.Add(this.lblRangeStartDate);
            this.fraRecurrenceRange.Controls.Add(this.optRangeLimit);
            this.fraRecurrenceRange.Name = "fraRecurrenceRange";
            this.fraRecurrenceRange.TabStop = false;
            // 
            // dtpRangeEndDate
            // 
            this.dtpRangeEndDate.DateButtonAreaVisible = false;
            this.dtpRangeEndDate.DateButtons.Add(dateButton1);
            this.dtpRangeEndDate.Format = "ddd M/d/yyyy";
            resources.ApplyResources(this.dtpRangeEndDate, "dtpRangeEndDate");
            this.dtpRangeEndDate.Name = "dtpRangeEndDate";
            this.dtpRangeEndDate.NonAutoSizeHeight = 21;
            this.dtpRangeEndDate.Value = new System.DateTime(2005, 7, 12, 0, 0, 0, 0);
            this.dtpRangeEndDate.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // lblRangeMaxOccurrences
            // 
            resources.ApplyResources(this.lblRangeMaxOccurrences, "lblRangeMaxOccurrences");
            this.lblRangeMaxOccurrences.Name = "lblRangeMaxOccurrences";
            // 
            // txtRangeMaxOccurrences
            // 
            resources.ApplyResources(this.txtRangeMaxOccurrences, "txtRangeMaxOccurrences");
            this.txtRangeMaxOccurrences.Name = "txtRangeMaxOccurrences";
            this.txtRangeMaxOccurrences.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // dtpRangeStartDate
            // 
            this.dtpRangeStartDate.DateButtonAreaVisible = false;
            this.dtpRangeStartDate.DateButtons.Add(dateButton2);
            this.dtpRangeStartDate.Format = "ddd M/d/yyyy";
            resources.ApplyResources(this.dtpRangeStartDate, "dtpRangeStartDate");
            this.dtpRangeStartDate.Name = "dtpRangeStartDate";
            this.dtpRangeStartDate.NonAutoSizeHeight = 21;
            this.dtpRangeStartDate.Value = new System.DateTime(2005, 7, 12, 0, 0, 0, 0);
            // 
            // lblRangeStartDate
            // 
            resources.ApplyResources(this.lblRangeStartDate, "lblRangeStartDate");
            this.lblRangeStartDate.Name = "lblRangeStartDate";
            // 
            // optRangeLimit
            // 
            this.optRangeLimit.BackColor = System.Drawing.Color.Transparent;
            this.optRangeLimit.BackColorInternal = System.Drawing.Color.Transparent;
            this.optRangeLimit.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            resources.ApplyResources(valueListItem61, "valueListItem61");
            valueListItem61.ForceApplyResources = "";
            resources.ApplyResources(valueListItem62, "valueListItem62");
            valueListItem62.ForceApplyResources = "";
            resources.ApplyResources(valueListItem63, "valueListItem63");
            valueListItem63.ForceApplyResources = "";
            this.optRangeLimit.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem61,
            valueListItem62,
            valueListItem63});
            this.optRangeLimit.ItemSpacingVertical = 6;
            resources.ApplyResources(this.optRangeLimit, "optRangeLimit");
            this.optRangeLimit.Name = "optRangeLimit";
            this.optRangeLimit.UseMnemonics = true;
            this.optRangeLimit.ValueChanged += new System.EventHandler(this.optRangeLimit_ValueChanged);
            // 
            // fraRecurrencePattern
            // 
            resources.ApplyResources(this.fraRecurrencePattern, "fraRecurrencePattern");
            this.fraRecurrencePattern.Controls.Add(this.patternTabControl);
            this.fraRecurrencePattern.Controls.Add(this.optPatternFrequency);
            this.fraRecurrencePattern.Controls.Add(this.lblSepDark);
            this.fraRecurrencePattern.Name = "fraRecurrencePattern";
            this.fraRecurrencePattern.TabStop = false;
            // 
            // patternTabControl
            // 
            this.patternTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.patternTabControl.Controls.Add(this.ultraTabPageControl1);
            this.patternTabControl.Controls.Add(this.ultraTabPageControl2);
            this.patternTabControl.Controls.Add(this.ultraTabPageControl3);
            this.patternTabControl.Controls.Add(this.ultraTabPageControl4);
            resources.ApplyResources(this.patternTabControl, "patternTabControl");
            this.patternTabControl.Name = "patternTabControl";
            this.patternTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.patternTabControl.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VisualStudio2005;
            ultraTab1.Key = "keyDaily";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            ultraTab2.Key = "keyWeekly";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.ForceApplyResources = "";
            ultraTab3.Key = "keyMonthly";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            resources.ApplyResources(ultraTab3, "ultraTab3");
            ultraTab3.ForceApplyResources = "";
            ultraTab4.Key = "keyYearly";
            ultraTab4.TabPage = this.ultraTabPageControl4;
            resources.ApplyResources(ultraTab4, "ultraTab4");
            ultraTab4.ForceApplyResources = "";
            this.patternTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4});
            this.patternTabControl.TabStop = false;
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // optPatternFrequency
            // 
            this.optPatternFrequency.BackColor = System.Drawing.Color.Transparent;
            this.optPatternFrequency.BackColorInternal = System.Drawing.Color.Transparent;
            this.optPatternFrequency.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem64.DataValue = "ValueListItem0";
            resources.ApplyResources(valueListItem64, "valueListItem64");
            valueListItem64.ForceApplyResources = "";
            valueListItem65.DataValue = "ValueListItem1";
            resources.ApplyResources(valueListItem65, "valueListItem65");
            valueListItem65.ForceApplyResources = "";
            valueListItem66.DataValue = "ValueListItem2";
            resources.ApplyResources(valueListItem66, "valueListItem66");
            valueListItem66.ForceApplyResources = "";
            valueListItem67.DataValue = "ValueListItem3";
            resources.ApplyResources(valueListItem67, "valueListItem67");
            valueListItem67.ForceApplyResources = "";
            this.optPatternFrequency.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem64,
            valueListItem65,
            valueListItem66,
            valueListItem67});
            this.optPatternFrequency.ItemSpacingVertical = 4;
            resources.ApplyResources(this.optPatternFrequency, "optPatternFrequency");
            this.optPatternFrequency.Name = "optPatternFrequency";
            this.optPatternFrequency.UseMnemonics = true;
            this.optPatternFrequency.ValueChanged += new System.EventHandler(this.optPatternFrequency_ValueChanged);
            // 
            // lblSepDark
            // 
            this.lblSepDark.BackColorInternal = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.lblSepDark, "lblSepDark");
            this.lblSepDark.Name = "lblSepDark";
            // 
            // fraAppointmentTime
            // 
            resources.ApplyResources(this.fraAppointmentTime, "fraAppointmentTime");
            this.fraAppointmentTime.Controls.Add(this.cboOccurrenceDuration);
            this.fraAppointmentTime.Controls.Add(this.lblOccurrenceDuration);
            this.fraAppointmentTime.Controls.Add(this.cboEndTime);
            this.fraAppointmentTime.Controls.Add(this.lblEndTime);
            this.fraAppointmentTime.Controls.Add(this.cboOccurrenceStartTime);
            this.fraAppointmentTime.Controls.Add(this.lblOccurrenceStartTime);
            this.fraAppointmentTime.Name = "fraAppointmentTime";
            this.fraAppointmentTime.TabStop = false;
            // 
            // cboOccurrenceDuration
            // 
            resources.ApplyResources(this.cboOccurrenceDuration, "cboOccurrenceDuration");
            this.cboOccurrenceDuration.MaxDropDownItems = 7;
            this.cboOccurrenceDuration.Name = "cboOccurrenceDuration";
            this.cboOccurrenceDuration.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // lblOccurrenceDuration
            // 
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "FontData|";
            this.lblOccurrenceDuration.Appearance = appearance1;
            resources.ApplyResources(this.lblOccurrenceDuration, "lblOccurrenceDuration");
            this.lblOccurrenceDuration.Name = "lblOccurrenceDuration";
            // 
            // cboEndTime
            // 
            resources.ApplyResources(this.cboEndTime, "cboEndTime");
            this.cboEndTime.MaxDropDownItems = 7;
            this.cboEndTime.Name = "cboEndTime";
            this.cboEndTime.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // lblEndTime
            // 
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "FontData|";
            this.lblEndTime.Appearance = appearance2;
            resources.ApplyResources(this.lblEndTime, "lblEndTime");
            this.lblEndTime.Name = "lblEndTime";
            // 
            // cboOccurrenceStartTime
            // 
            resources.ApplyResources(this.cboOccurrenceStartTime, "cboOccurrenceStartTime");
            this.cboOccurrenceStartTime.MaxDropDownItems = 7;
            this.cboOccurrenceStartTime.Name = "cboOccurrenceStartTime";
            this.cboOccurrenceStartTime.ValueChanged += new System.EventHandler(this.txtAndCombo_ValueChanged);
            // 
            // lblOccurrenceStartTime
            // 
            resources.ApplyResources(appearance3, "appearance3");
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            appearance3.ForceApplyResources = "FontData|";
            this.lblOccurrenceStartTime.Appearance = appearance3;
            resources.ApplyResources(this.lblOccurrenceStartTime, "lblOccurrenceStartTime");
            this.lblOccurrenceStartTime.Name = "lblOccurrenceStartTime";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // calendarLook
            // 
            this.calendarLook.ViewStyle = Infragistics.Win.UltraWinSchedule.ViewStyle.Office2003;
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // lblSubject
            // 
            resources.ApplyResources(this.lblSubject, "lblSubject");
            this.lblSubject.Name = "lblSubject";
            // 
            // txtSubject
            // 
            resources.ApplyResources(this.txtSubject, "txtSubject");
            this.txtSubject.Name = "txtSubject";
            // 
            // DialogSelectRecurrence
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.txtSubject);
            this.Controls.Add(this.lblSubject);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.fraRecurrenceRange);
            this.Controls.Add(this.fraRecurrencePattern);
            this.Controls.Add(this.fraAppointmentTime);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogSelectRecurrence";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPatternIntervalDaily)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optPatternDaysOfWeek_Daily)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ultraTabPageControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSaturday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFriday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkThursday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWednesday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTuesday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMonday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSunday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPatternIntervalWeekly)).EndInit();
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPatternIntervalCalculatedMonthly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboDayOfWeekMonthly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboOccurrenceOfDayInMonthMonthly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPatternIntervalExplicitMonthly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPatternDayOfMonthMonthly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optPatternType_Monthly)).EndInit();
            this.ultraTabPageControl4.ResumeLayout(false);
            this.ultraTabPageControl4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboMonthOfYearCalculatedYearly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboDayOfWeekYearly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboOccurrenceOfDayInMonthYearly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPatternDayOfMonthYearly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboMonthOfYearExplicitYearly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optPatternType_Yearly)).EndInit();
            this.fraRecurrenceRange.ResumeLayout(false);
            this.fraRecurrenceRange.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRangeEndDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRangeMaxOccurrences)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRangeStartDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optRangeLimit)).EndInit();
            this.fraRecurrencePattern.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.patternTabControl)).EndInit();
            this.patternTabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.optPatternFrequency)).EndInit();
            this.fraAppointmentTime.ResumeLayout(false);
            this.fraAppointmentTime.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboOccurrenceDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboEndTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboOccurrenceStartTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubject)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
