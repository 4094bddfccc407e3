/*
 * Edits a weekly recurrence, made of a repeat-every-N-weeks number and seven day checkboxes, and
 * moves it to and from ScheduleData. LoadData fills the controls from FrequencyRecurrenceFactor
 * and the FrequencyInterval bit mask, where Monday is 1 and each later day doubles up to Sunday at
 * 64. SaveData writes the same fields back and sets FrequencyType to Weekly. Description builds
 * readable text from the current state. Every checkbox and the number call OnDayChanged, which
 * raises OnDescriptionChanged so listeners can refresh that text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// 週次の繰り返しパターンを処理する繰り返しタイプウィジェット
    /// </summary>
    public class WeeklyControl : RecurrenceTypeControl
    {
        private IContainer components;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkMonday;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkFriday;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSaturday;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkTuesday;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSunday;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkWednesday;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkThursday;
        /// <summary>
        /// The number of weeks between recurrences, never below 1.
        /// </summary>
        private NumericUpDown recurEveryNumber;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;

        /// <summary>
        /// Initializes a new instance of the WeeklyControl class
        /// </summary>
        public WeeklyControl()
        {
            InitializeComponent();
            // Repeats the minimum of 1 that the designer also sets, after InitializeComponent has
            // run.
            recurEveryNumber.Minimum = 1;
        }

        /// <inheritdoc />
        public override string Description
        {
            get
            {
                StringBuilder description = new StringBuilder();

                // Exactly 1 gets the singular wording. Other values are rounded with decimal
                // banker's rounding, so 2.5 shows as 2 and 3.5 as 4, which matches what SaveData
                // stores.
                if (recurEveryNumber.Value == 1)
                {
                    description.Append(Forms.RecurringEveryWeek);
                }
                else
                {
                    description.Append(string.Format(CultureInfo.CurrentCulture, Forms.RecurringWeekly, Math.Round(recurEveryNumber.Value)));
                }

                // The day clause is added only when at least one day is checked; with none, the
                // text is just the recurrence part.
                if (chkMonday.Checked || chkTuesday.Checked || chkWednesday.Checked || chkThursday.Checked || chkFriday.Checked || chkSaturday.Checked || chkSunday.Checked)
                {
                    // Days are always listed Monday to Sunday, whatever order they were checked
                    // in. A separator goes in only when dayList already has text, so there is
                    // never a leading one; Tuesday and Friday give Tuesday, separator, Friday.
                    StringBuilder dayList = new StringBuilder();
                    if (chkMonday.Checked)
                    {
                        dayList.Append(Forms.Monday);
                    }

                    if (chkTuesday.Checked)
                    {
                        if (dayList.Length > 0)
                        {
                            dayList.Append(Forms.DescriptionSeparatorBetweenWeekDays);
                        }

                        dayList.Append(Forms.Tuesday);
                    }

                    if (chkWednesday.Checked)
                    {
                        if (dayList.Length > 0)
                        {
                            dayList.Append(Forms.DescriptionSeparatorBetweenWeekDays);
                        }

                        dayList.Append(Forms.Wednesday);
                    }

                    if (chkThursday.Checked)
                    {
                        if (dayList.Length > 0)
                        {
                            dayList.Append(Forms.DescriptionSeparatorBetweenWeekDays);
                        }

                        dayList.Append(Forms.Thursday);
                    }

                    if (chkFriday.Checked)
                    {
                        if (dayList.Length > 0)
                        {
                            dayList.Append(Forms.DescriptionSeparatorBetweenWeekDays);
                        }

                        dayList.Append(Forms.Friday);
                    }

                    if (chkSaturday.Checked)
                    {
                        if (dayList.Length > 0)
                        {
                            dayList.Append(Forms.DescriptionSeparatorBetweenWeekDays);
                        }

                        dayList.Append(Forms.Saturday);
                    }

                    if (chkSunday.Checked)
                    {
                        if (dayList.Length > 0)
                        {
                            dayList.Append(Forms.DescriptionSeparatorBetweenWeekDays);
                        }

                        dayList.Append(Forms.Sunday);
                    }

                    // With 2 weeks and Monday checked, the result is the RecurringWeekly text for
                    // 2, a space, the prefix, a space, then Monday.
                    description.Append(string.Format(
                        CultureInfo.CurrentCulture,
                        " {0} {1}",
                        Forms.PrefixSeparatorBeforeWeekDays,
                        dayList.ToString()));
                }

                return description.ToString();
            }
        }

        /// <inheritdoc />
        public override void LoadData(ScheduleData scheduleData)
        {
            if (scheduleData == null)
            {
                throw new ArgumentNullException("scheduleData");
            }

            // NumericUpDown throws ArgumentOutOfRangeException for a factor below its minimum of 1
            // or above its maximum. Each checkbox assignment that changes a state raises
            // OnDayChanged.
            recurEveryNumber.Value = (decimal)scheduleData.FrequencyRecurrenceFactor;
            // Each day tests its own bit; an interval of 21 (1 + 4 + 16) checks Monday, Wednesday
            // and Friday.
            chkMonday.Checked = (scheduleData.FrequencyInterval & 1) > 0;
            chkTuesday.Checked = (scheduleData.FrequencyInterval & 2) > 0;
            chkWednesday.Checked = (scheduleData.FrequencyInterval & 4) > 0;
            chkThursday.Checked = (scheduleData.FrequencyInterval & 8) > 0;
            chkFriday.Checked = (scheduleData.FrequencyInterval & 16) > 0;
            chkSaturday.Checked = (scheduleData.FrequencyInterval & 32) > 0;
            chkSunday.Checked = (scheduleData.FrequencyInterval & 64) > 0;
        }

        /// <inheritdoc />
        public override void SaveData(ScheduleData scheduleData)
        {
            if (scheduleData == null)
            {
                throw new ArgumentNullException("scheduleData");
            }

            scheduleData.FrequencyType = FrequencyType.Weekly;
            // The value is rounded the same way as in Description, so the stored factor matches
            // the shown text.
            scheduleData.FrequencyRecurrenceFactor = (int)Math.Round(recurEveryNumber.Value);
            // Resetting to 0 before the ORs clears bits left from earlier data; with no days
            // checked the interval stays 0.
            scheduleData.FrequencyInterval = 0;
            if (chkMonday.Checked)
            {
                scheduleData.FrequencyInterval |= 1;
            }

            if (chkTuesday.Checked)
            {
                scheduleData.FrequencyInterval |= 2;
            }

            if (chkWednesday.Checked)
            {
                scheduleData.FrequencyInterval |= 4;
            }

            if (chkThursday.Checked)
            {
                scheduleData.FrequencyInterval |= 8;
            }

            if (chkFriday.Checked)
            {
                scheduleData.FrequencyInterval |= 16;
            }

            if (chkSaturday.Checked)
            {
                scheduleData.FrequencyInterval |= 32;
            }

            if (chkSunday.Checked)
            {
                scheduleData.FrequencyInterval |= 64;
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Returns the localized weekly label instead of the type name.
            return Forms.Weekly;
        }

        /// <summary>
        /// One handler for all seven CheckedChanged events and the number's ValueChanged. It
        /// ignores sender and arguments and only signals that Description may have changed.
        /// </summary>
        private void OnDayChanged(object sender, EventArgs e)
        {
            OnDescriptionChanged(EventArgs.Empty);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Visual Studio generated stuff

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WeeklyControl));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.chkMonday = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkFriday = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkSaturday = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkTuesday = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkSunday = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkWednesday = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkThursday = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.recurEveryNumber = new System.Windows.Forms.NumericUpDown();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.chkMonday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFriday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSaturday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTuesday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSunday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWednesday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkThursday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.recurEveryNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // chkMonday
            // 
            resources.ApplyResources(this.chkMonday, "chkMonday");
            this.chkMonday.Name = "chkMonday";
            this.chkMonday.CheckedChanged += new System.EventHandler(this.OnDayChanged);
            // 
            // chkFriday
            // 
            resources.ApplyResources(this.chkFriday, "chkFriday");
            this.chkFriday.Name = "chkFriday";
            this.chkFriday.CheckedChanged += new System.EventHandler(this.OnDayChanged);
            // 
            // chkSaturday
            // 
            resources.ApplyResources(this.chkSaturday, "chkSaturday");
            this.chkSaturday.Name = "chkSaturday";
            this.chkSaturday.CheckedChanged += new System.EventHandler(this.OnDayChanged);
            // 
            // chkTuesday
            // 
            resources.ApplyResources(this.chkTuesday, "chkTuesday");
            this.chkTuesday.Name = "chkTuesday";
            this.chkTuesday.CheckedChanged += new System.EventHandler(this.OnDayChanged);
            // 
            // chkSunday
            // 
            resources.ApplyResources(this.chkSunday, "chkSunday");
            this.chkSunday.Name = "chkSunday";
            this.chkSunday.CheckedChanged += new System.EventHandler(this.OnDayChanged);
            // 
            // chkWednesday
            // 
            resources.ApplyResources(this.chkWednesday, "chkWednesday");
            this.chkWednesday.Name = "chkWednesday";
            this.chkWednesday.CheckedChanged += new System.EventHandler(this.OnDayChanged);
            // 
            // chkThursday
            // 
            resources.ApplyResources(this.chkThursday, "chkThursday");
            this.chkThursday.Name = "chkThursday";
            this.chkThursday.CheckedChanged += new System.EventHandler(this.OnDayChanged);
            // 
            // recurEveryNumber
            // 
            resources.ApplyResources(this.recurEveryNumber, "recurEveryNumber");
            this.recurEveryNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.recurEveryNumber.Name = "recurEveryNumber";
            this.recurEveryNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.recurEveryNumber.ValueChanged += new EventHandler(this.OnDayChanged);
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "FontData|";
            this.ultraLabel1.Appearance = appearance1;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // WeeklyControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.recurEveryNumber);
            this.Controls.Add(this.chkThursday);
            this.Controls.Add(this.chkSunday);
            this.Controls.Add(this.chkWednesday);
            this.Controls.Add(this.chkSaturday);
            this.Controls.Add(this.chkTuesday);
            this.Controls.Add(this.chkFriday);
            this.Controls.Add(this.chkMonday);
            this.Name = "WeeklyControl";
            ((System.ComponentModel.ISupportInitialize)(this.chkMonday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFriday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSaturday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTuesday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSunday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWednesday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkThursday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.recurEveryNumber)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
