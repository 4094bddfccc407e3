/*
 * Edits the time-of-day part of a schedule: either one run at a single time, or a run every N
 * hours between a start and an end time, chosen by two radio buttons. LoadData copies a
 * ScheduleData into the pickers and SaveData writes them back, keeping only whole minutes. Every
 * change to a radio button, a picker or the hour count raises DescriptionChanged, and Description
 * rebuilds a readable summary from resource format strings so a host can refresh its text. The
 * radio handlers also enable only the inputs of the chosen mode.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Description of RecurrencePatternControl.
    /// </summary>
    public class RecurrencePatternControl : UserControl
    {
        private IContainer components;
        private RadioButton rbOccursOnceEvery;
        private RadioButton rbOccursOnlyOnce;
        private DateTimePicker dtpOnceEveryEndingAt;
        private DateTimePicker dtpOnceEveryStartingAt;
        private DateTimePicker dtpOccursOnceAt;
        private UltraLabel ultraLabel3;
        private UltraLabel ultraLabel1;
        /// <summary>
        /// Hour interval for the every-N-hours mode; the designer limits it to 1 through 24 and
        /// starts it at 1.
        /// </summary>
        private NumericUpDown OccursNumber;
        private UltraLabel llblHours;

        /// <summary>
        /// This date is used as the date part for all date types
        /// This is useful if one needs to display validation errors
        /// for a date time.
        /// </summary>
        private readonly DateTime DATEOFFSET = new DateTime(2006, 8, 1);

        /// <summary>
        /// Create an instance of RecurrencePatternControl.
        /// </summary>
        public RecurrencePatternControl()
        {
            InitializeComponent();
            // The designer already checks this button, so setting it raises no CheckedChanged; the
            // handler is called directly to disable the every-N-hours inputs. No one has
            // subscribed to DescriptionChanged yet at this point.
            rbOccursOnlyOnce.Checked = true;
            rbOccursOnlyOnce_CheckedChanged(this,EventArgs.Empty);
        }

        /// <summary>
        /// Gets the summary of the values.
        /// </summary>
        public string  Description
        {
            get
            {
                if(rbOccursOnlyOnce.Checked)
                {
                    // Times are formatted as 24-hour "HH:mm" with the invariant culture, so 2:05
                    // PM shows as 14:05 whatever the user's locale.
                    return string.Format(Forms.ScheduleAtTime,dtpOccursOnceAt.Value.ToString("HH:mm",CultureInfo.InvariantCulture));
                }
                else
                {
                    // The between-times format receives four arguments in order: the hour count,
                    // the hours unit text, the start time and the end time.
                    return string.Format(Forms.ScheduleBetweenTime,OccursNumber.Value,Forms.TimeFrequencyHours,
                                         dtpOnceEveryStartingAt.Value.ToString("HH:mm",CultureInfo.InvariantCulture),
                                         dtpOnceEveryEndingAt.Value.ToString("HH:mm",CultureInfo.InvariantCulture));
                }
            }
        }

        #region Event Raisers

        /// <summary>
        /// Fires the description changed event.
        /// </summary>
        /// <param name="e">Event Data.</param>
        private void OnDescriptionChanged(EventArgs e)
        {
            // Raising is skipped when no handler is attached.
            if (DescriptionChanged != null)
            {
                DescriptionChanged(this,e);
            }
        }

        /// <summary>
        /// Event fired when a property in the control causes the description
        /// to change.
        /// </summary>
        public event EventHandler<EventArgs> DescriptionChanged;    

        #endregion

        #region Public Class Methods

        /// <summary>
        /// Load data onto the user interface.
        /// </summary>
        /// <param name="scheduleData">Data to load.</param>
        /// <exception cref="ArgumentNullException">if <paramref name="scheduleData"/> is null.</exception>
        public void LoadData(ScheduleData scheduleData)
        {
            if (scheduleData == null)
                throw new ArgumentNullException("scheduleData");

            //Set a default value
            dtpOccursOnceAt.Value = DATEOFFSET;

            //Validate if we are executing events once or every.
            if(scheduleData.FrequencySubDayType == FrequencySubDayType.Once)
            {
                rbOccursOnlyOnce.Checked = true;
                dtpOccursOnceAt.Value = DATEOFFSET.Add(scheduleData.ActiveStartTime);

                // Setting Checked raises CheckedChanged only when the state actually changes, so
                // the handler is called directly to make the enabled inputs and the description
                // match the loaded data.
                rbOccursOnlyOnce_CheckedChanged(this,EventArgs.Empty);
            }
            else if(scheduleData.FrequencySubDayType == FrequencySubDayType.Hour)
            {
                rbOccursOnceEvery.Checked = true;
                // NumericUpDown throws ArgumentOutOfRangeException for a value outside its 1 to 24
                // range.
                OccursNumber.Value = scheduleData.FrequencySubDayInterval;
                // Only the TimeSpan matters; it is added to the fixed date, so 06:30 becomes 06:30
                // on that date.
                dtpOnceEveryStartingAt.Value = DATEOFFSET.Add(scheduleData.ActiveStartTime);
                dtpOnceEveryEndingAt.Value = DATEOFFSET.Add(scheduleData.ActiveEndTime);

                rbOccursOnceEvery_CheckedChanged(this,EventArgs.Empty);
            }
        }

        /// <summary>
        /// Saves the data from the user interface.
        /// </summary>
        /// <param name="scheduleData">Data to save.</param>
        /// <exception cref="ArgumentNullException">if <paramref name="scheduleData"/> is null.</exception>
        public void SaveData(ScheduleData scheduleData)
        {
            if (scheduleData == null)
                throw new ArgumentNullException("scheduleData");

            if(rbOccursOnlyOnce.Checked)
            {
                scheduleData.FrequencySubDayType = FrequencySubDayType.Once;
                // The picker's time of day is cut down to whole minutes: 14:30:45 gives
                // TotalMinutes 870.75, cast to 870, stored as 14:30:00. In this mode the interval
                // and end time already in scheduleData are left as they were.
                scheduleData.ActiveStartTime = new TimeSpan(0,(int)dtpOccursOnceAt.Value.TimeOfDay.TotalMinutes,0);
            }
            else
            {
                scheduleData.FrequencySubDayType = FrequencySubDayType.Hour;
                scheduleData.FrequencySubDayInterval = (int)OccursNumber.Value;
                scheduleData.ActiveStartTime = new TimeSpan(0,(int)dtpOnceEveryStartingAt.Value.TimeOfDay.TotalMinutes,0);
                scheduleData.ActiveEndTime = new TimeSpan(0,(int)dtpOnceEveryEndingAt.Value.TimeOfDay.TotalMinutes,0);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// CheckedChanged fires on the button that becomes checked and on the one that becomes
        /// unchecked; the guard lets only the checked side act, so each switch between the two
        /// modes raises one DescriptionChanged.
        /// </summary>
        private void rbOccursOnlyOnce_CheckedChanged(object sender, EventArgs e)
        {
            if (rbOccursOnlyOnce.Checked)
            {
                dtpOccursOnceAt.Enabled = true;
                OccursNumber.Enabled = false;
                dtpOnceEveryStartingAt.Enabled = false;
                dtpOnceEveryEndingAt.Enabled = false;
                OnDescriptionChanged(EventArgs.Empty);
            }
        }

        private void rbOccursOnceEvery_CheckedChanged(object sender, EventArgs e)
        {
            if (rbOccursOnceEvery.Checked)
            {
                dtpOccursOnceAt.Enabled = false;
                OccursNumber.Enabled = true;
                dtpOnceEveryStartingAt.Enabled = true;
                dtpOnceEveryEndingAt.Enabled = true;
                OnDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// These value handlers raise DescriptionChanged on every change, including changes made by
        /// LoadData, so the host's summary follows both user edits and loaded data.
        /// </summary>
        private void dtpOccursOnceAt_ValueChanged(object sender, EventArgs e)
        {
            OnDescriptionChanged(EventArgs.Empty);
        }

        private void OccursNumber_ValueChanged(object sender, EventArgs e)
        {
            OnDescriptionChanged(EventArgs.Empty);
        }

        private void dtpOnceEveryStartingAt_ValueChanged(object sender, EventArgs e)
        {
            OnDescriptionChanged(EventArgs.Empty);
        }

        private void dtpOnceEveryEndingAt_ValueChanged(object sender, EventArgs e)
        {
            OnDescriptionChanged(EventArgs.Empty);
        }

        #endregion

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Code
        /// <summary>
        /// Builds the child controls with text and layout taken from resources; the three pickers
        /// show times through up-down spinners instead of a calendar, and each input is wired to
        /// one of the handlers above.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecurrencePatternControl));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.rbOccursOnceEvery = new System.Windows.Forms.RadioButton();
            this.rbOccursOnlyOnce = new System.Windows.Forms.RadioButton();
            this.dtpOnceEveryEndingAt = new System.Windows.Forms.DateTimePicker();
            this.dtpOnceEveryStartingAt = new System.Windows.Forms.DateTimePicker();
            this.dtpOccursOnceAt = new System.Windows.Forms.DateTimePicker();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.OccursNumber = new System.Windows.Forms.NumericUpDown();
            this.llblHours = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.OccursNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // rbOccursOnceEvery
            // 
            resources.ApplyResources(this.rbOccursOnceEvery, "rbOccursOnceEvery");
            this.rbOccursOnceEvery.Name = "rbOccursOnceEvery";
            this.rbOccursOnceEvery.TabStop = true;
            this.rbOccursOnceEvery.UseVisualStyleBackColor = true;
            this.rbOccursOnceEvery.CheckedChanged += new System.EventHandler(this.rbOccursOnceEvery_CheckedChanged);
            // 
            // rbOccursOnlyOnce
            // 
            resources.ApplyResources(this.rbOccursOnlyOnce, "rbOccursOnlyOnce");
            this.rbOccursOnlyOnce.Checked = true;
            this.rbOccursOnlyOnce.Name = "rbOccursOnlyOnce";
            this.rbOccursOnlyOnce.TabStop = true;
            this.rbOccursOnlyOnce.UseVisualStyleBackColor = true;
            this.rbOccursOnlyOnce.CheckedChanged += new System.EventHandler(this.rbOccursOnlyOnce_CheckedChanged);
            // 
            // dtpOnceEveryEndingAt
            // 
            resources.ApplyResources(this.dtpOnceEveryEndingAt, "dtpOnceEveryEndingAt");
            this.dtpOnceEveryEndingAt.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpOnceEveryEndingAt.Name = "dtpOnceEveryEndingAt";
            this.dtpOnceEveryEndingAt.ShowUpDown = true;
            this.dtpOnceEveryEndingAt.Value = new System.DateTime(2006, 12, 4, 23, 59, 0, 0);
            this.dtpOnceEveryEndingAt.ValueChanged += new System.EventHandler(this.dtpOnceEveryEndingAt_ValueChanged);
            // 
            // dtpOnceEveryStartingAt
            // 
            resources.ApplyResources(this.dtpOnceEveryStartingAt, "dtpOnceEveryStartingAt");
            this.dtpOnceEveryStartingAt.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpOnceEveryStartingAt.Name = "dtpOnceEveryStartingAt";
            this.dtpOnceEveryStartingAt.ShowUpDown = true;
            this.dtpOnceEveryStartingAt.Value = new System.DateTime(2006, 12, 4, 0, 0, 0, 0);
            this.dtpOnceEveryStartingAt.ValueChanged += new System.EventHandler(this.dtpOnceEveryStartingAt_ValueChanged);
            // 
            // dtpOccursOnceAt
            // 
            resources.ApplyResources(this.dtpOccursOnceAt, "dtpOccursOnceAt");
            this.dtpOccursOnceAt.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpOccursOnceAt.Name = "dtpOccursOnceAt";
            this.dtpOccursOnceAt.ShowUpDown = true;
            this.dtpOccursOnceAt.Value = new System.DateTime(2006, 7, 7, 0, 0, 0, 0);
            this.dtpOccursOnceAt.ValueChanged += new System.EventHandler(this.dtpOccursOnceAt_ValueChanged);
            // 
            // ultraLabel3
            // 
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "|FontData";
            this.ultraLabel3.Appearance = appearance1;
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(appearance3, "appearance3");
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            appearance3.ForceApplyResources = "|FontData";
            this.ultraLabel1.Appearance = appearance3;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // OccursNumber
            // 
            resources.ApplyResources(this.OccursNumber, "OccursNumber");
            this.OccursNumber.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.OccursNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.OccursNumber.Name = "OccursNumber";
            this.OccursNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.OccursNumber.ValueChanged += new System.EventHandler(this.OccursNumber_ValueChanged);
            // 
            // llblHours
            // 
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "|FontData";
            this.llblHours.Appearance = appearance2;
            resources.ApplyResources(this.llblHours, "llblHours");
            this.llblHours.Name = "llblHours";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.llblHours);
            this.Controls.Add(this.OccursNumber);
            this.Controls.Add(this.rbOccursOnceEvery);
            this.Controls.Add(this.rbOccursOnlyOnce);
            this.Controls.Add(this.dtpOnceEveryEndingAt);
            this.Controls.Add(this.dtpOnceEveryStartingAt);
            this.Controls.Add(this.dtpOccursOnceAt);
            this.Controls.Add(this.ultraLabel3);
            this.Controls.Add(this.ultraLabel1);
            this.Name = "RecurrencePatternControl";
            ((System.ComponentModel.ISupportInitialize)(this.OccursNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
