/*
 * Edits a monthly recurrence in one of two modes, picked by the radio buttons: a fixed day of the
 * month every N months, or a relative day (such as the last weekday) every N months.
 * rbDay_CheckedChanged enables only the inputs of the chosen mode. LoadData copies a ScheduleData
 * into the controls and SaveData writes them back, so the mode and the combo item order must match
 * what ScheduleData expects. Description renders the current inputs as text, and every input
 * change raises DescriptionChanged so listeners can re-read it.
 */
using System;
using System.Text;
using Infragistics.Win.Misc;
using VideoOS.Common.Integration;
using Infragistics.Win.UltraWinEditors;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Control for monthly tasks
    /// </summary>
    public partial class MonthlyControl : RecurrenceTypeControl
    {
        #region Initialization

        /// <summary>
        /// Instantiates a new instance of the <see cref="MonthlyControl"/>.
        /// </summary>
        public MonthlyControl()
        {
            InitializeComponent();

            // Day of month is kept within 1–31 and both month intervals within 1–99; LoadData
            // relies on these ranges, since setting a NumericUpDown Value outside them throws
            // ArgumentOutOfRangeException.
            this.daysNumber.Minimum = 1;
            this.daysNumber.Maximum = 31;
            this.monthsNumber.Minimum = 1;
            this.monthsNumber.Maximum = 99;
            this.monthsNumber2.Minimum = 1;
            this.monthsNumber2.Maximum = 99;

            // The designer has already checked rbDay, so this assignment raises no CheckedChanged;
            // the handler is called directly so the relative-mode inputs start disabled and a
            // first description is announced.
            this.rbDay.Checked = true;
            rbDay_CheckedChanged(this, EventArgs.Empty);

            // Item order matters: LoadData and SaveData map indexes 0–4 to First, Second, Third,
            // Fourth and Last, so inserting or reordering items changes what is saved.
            this.cbRelative.Items.Add(Properties.Forms.First);
            this.cbRelative.Items.Add(Properties.Forms.Second);
            this.cbRelative.Items.Add(Properties.Forms.Third);
            this.cbRelative.Items.Add(Properties.Forms.Fourth);
            this.cbRelative.Items.Add(Properties.Forms.Last);
            // Preselecting an item gives Description a SelectedItem to format in relative mode.
            this.cbRelative.SelectedIndex = 0;

            // The selected index is stored directly as FrequencyInterval, so Monday is 0 and
            // WeekendDay is 9; reordering these items changes the meaning of saved schedules.
            this.cbRelativeDay.Items.Add(Properties.Forms.Monday);
            this.cbRelativeDay.Items.Add(Properties.Forms.Tuesday);
            this.cbRelativeDay.Items.Add(Properties.Forms.Wednesday);
            this.cbRelativeDay.Items.Add(Properties.Forms.Thursday);
            this.cbRelativeDay.Items.Add(Properties.Forms.Friday);
            this.cbRelativeDay.Items.Add(Properties.Forms.Saturday);
            this.cbRelativeDay.Items.Add(Properties.Forms.Sunday);
            this.cbRelativeDay.Items.Add(Properties.Forms.Day);
            this.cbRelativeDay.Items.Add(Properties.Forms.Weekday);
            this.cbRelativeDay.Items.Add(Properties.Forms.WeekendDay);
            this.cbRelativeDay.SelectedIndex = 0;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public override string Description
        {
            get
            {
                // The text is rebuilt from the current inputs on every read; nothing is cached.
                StringBuilder descriptionBuilder = new StringBuilder();

                // By date pattern
                //----------------
                if (rbDay.Checked)
                {
                    // Values are rounded so the format receives whole numbers; for example, day 15
                    // every 2 months passes 15 and 2 to RecurringMonthly.
                    descriptionBuilder.Append(string.Format(Properties.Forms.RecurringMonthly,
                                           System.Math.Round(this.daysNumber.Value),
                                           System.Math.Round(this.monthsNumber.Value)));
                }
                else
                // By day pattern
                //---------------
                {
                    // For example, "Second" and "Friday" go into the prefix; a space and the
                    // month-count phrase follow.
                    descriptionBuilder.Append(string.Format(Properties.Forms.MonthlyPrefix,
                                              this.cbRelative.SelectedItem.ToString(),
                                              this.cbRelativeDay.SelectedItem.ToString()));
                    descriptionBuilder.Append(" ");
                    // A count of one uses the singular text with no number; any other count, such
                    // as 3, is formatted into MonthlyNumbers.
                    if (monthsNumber2.Value == 1)
                    {
                        descriptionBuilder.Append(Properties.Forms.MonthlyNumber);
                    }
                    else
                    {
                        descriptionBuilder.Append(string.Format(Properties.Forms.MonthlyNumbers,
                                                                System.Math.Round(monthsNumber2.Value)));
                    }
                }

                return descriptionBuilder.ToString();
            }
        }
        #endregion

        #region RecurrenceTypeControl implementation

        /// <summary>
        /// Loads schedule data.
        /// </summary>
        /// <param name="scheduleData">The schedule data.</param>
        public override void LoadData(ScheduleData scheduleData)
        {
            // A null argument is rejected before any control is touched.
            if (scheduleData == null)
            {
                throw new ArgumentNullException("scheduleData");
            }

            // By date pattern
            //----------------
            if (scheduleData.FrequencyType == FrequencyType.Monthly)
            {
                // Checking a radio button unchecks the other and runs rbDay_CheckedChanged, so the
                // enabled inputs follow the loaded mode.
                this.rbDay.Checked = true;
                // In fixed-day mode FrequencyInterval is the day of the month and
                // FrequencyRecurrenceFactor the month interval; values outside 1–31 and 1–99
                // throw.
                this.daysNumber.Value = scheduleData.FrequencyInterval;
                this.monthsNumber.Value = scheduleData.FrequencyRecurrenceFactor;
            }
            else
                // By day pattern
                //---------------
                if (scheduleData.FrequencyType == FrequencyType.MonthlyRelative)
                {
                    this.rbThe.Checked = true;

                    // A relative interval not listed here leaves the combo on its previous
                    // selection.
                    switch (scheduleData.FrequencyRelativeInterval)
                    {
                        case FrequencyRelativeInterval.First:
                            this.cbRelative.SelectedIndex = 0;
                            break;
                        case FrequencyRelativeInterval.Second:
                            this.cbRelative.SelectedIndex = 1;
                            break;
                        case FrequencyRelativeInterval.Third:
                            this.cbRelative.SelectedIndex = 2;
                            break;
                        case FrequencyRelativeInterval.Fourth:
                            this.cbRelative.SelectedIndex = 3;
                            break;
                        case FrequencyRelativeInterval.Last:
                            this.cbRelative.SelectedIndex = 4;
                            break;
                    }

                    // The numeric representation is the same
                    //---------------------------------------
                    this.cbRelativeDay.SelectedIndex = scheduleData.FrequencyInterval;
                    // If FrequencyType is neither monthly kind, none of these assignments run and
                    // the controls keep their previous values.
                    this.monthsNumber2.Value = scheduleData.FrequencyRecurrenceFactor;
                }
        }

        /// <summary>
        /// Saves schedule data.
        /// </summary>
        /// <param name="scheduleData">The schedule data.</param>
        public override void SaveData(ScheduleData scheduleData)
        {
            if (scheduleData == null)
            {
                throw new ArgumentNullException("scheduleData");
            }

            // The mode is read from rbDay alone; when it is unchecked the relative branch is
            // taken.
            if (rbDay.Checked)
            // By date pattern
            //----------------
            {
                scheduleData.FrequencyType = FrequencyType.Monthly;
                // Rounding before the cast turns the decimal control value into the integer the
                // schedule stores.
                scheduleData.FrequencyInterval = (int)System.Math.Round(this.daysNumber.Value);
                scheduleData.FrequencyRecurrenceFactor = (int)System.Math.Round(this.monthsNumber.Value);
            }
            else
            // By day pattern
            //---------------
            {
                scheduleData.FrequencyType = FrequencyType.MonthlyRelative;

                // An index outside 0–4, such as -1 when nothing is selected, leaves
                // FrequencyRelativeInterval at whatever the caller's object already held.
                switch (cbRelative.SelectedIndex)
                {
                    case 0:
                        scheduleData.FrequencyRelativeInterval = FrequencyRelativeInterval.First;
                        break;
                    case 1:
                        scheduleData.FrequencyRelativeInterval = FrequencyRelativeInterval.Second;
                        break;
                    case 2:
                        scheduleData.FrequencyRelativeInterval = FrequencyRelativeInterval.Third;
                        break;
                    case 3:
                        scheduleData.FrequencyRelativeInterval = FrequencyRelativeInterval.Fourth;
                        break;
                    case 4:
                        scheduleData.FrequencyRelativeInterval = FrequencyRelativeInterval.Last;
                        break;
                }

                // The numeric representation is the same
                //---------------------------------------
                scheduleData.FrequencyInterval = this.cbRelativeDay.SelectedIndex;
                // In relative mode the month interval comes from monthsNumber2, not monthsNumber,
                // so each mode keeps its own interval.
                scheduleData.FrequencyRecurrenceFactor = (int)System.Math.Round(this.monthsNumber2.Value);
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // No text of its own is supplied; the base class decides the representation.
            return base.ToString();
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Handles change of <see cref="rbDay"/> value
        /// (changes the enabled state of the pattern controls) event.
        /// </summary>
        /// <param name="sender"><paramref name="rbDay"/></param>
        /// <param name="e">Empty <see cref="EventArgs"/></param>
        private void rbDay_CheckedChanged(object sender, System.EventArgs e)
        {
            // Only rbDay has this handler wired, but checking rbThe unchecks rbDay and so also
            // reaches here; the rbThe test covers that case.
            if (rbDay.Checked)
            // By date pattern
            //----------------
            {
                this.daysNumber.Enabled = true;
                this.monthsNumber.Enabled = true;
                this.cbRelative.Enabled = false;
                this.cbRelativeDay.Enabled = false;
                this.monthsNumber2.Enabled = false;
            }
            else
                if (rbThe.Checked)
                // By day pattern
                //---------------
                {
                    this.daysNumber.Enabled = false;
                    this.monthsNumber.Enabled = false;
                    this.cbRelative.Enabled = true;
                    this.cbRelativeDay.Enabled = true;
                    this.monthsNumber2.Enabled = true;
                }

            // Raised after either branch so listeners re-read Description when the mode switches.
            OnDescriptionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Handles change of a pattern value  
        /// (call <see cref="DescriptionChanged"/>) event.
        /// </summary>
        /// <param name="sender">The changed control</param>
        /// <param name="e">Empty <see cref="EventArgs"/></param>
        private void OnMonthChanged(object sender, System.EventArgs e)
        {
            // Shared by the day, both month counts and both combos, so any pattern edit announces
            // a new description.
            OnDescriptionChanged(EventArgs.Empty);
        }
        #endregion
    }
}
