/*
 * Assembles a schedule editor from a frequency chooser (daily, weekly or monthly), a shared
 * time-of-day RecurrencePatternControl and a read-only summary. One RecurrenceTypeControl per
 * frequency is created up front and kept in the matching radio button's Tag;
 * rbFrequency_CheckedChanged swaps the one for the checked button into pnlFrequency and records it
 * in _activeRecurrenceType. Every child's DescriptionChanged feeds one handler that writes the
 * active control's description and the pattern description into the summary. LoadData and SaveData
 * pass the same ScheduleData to the active frequency control first and then to the pattern
 * control, and SaveData validates the result.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Exceptions;
// The exception that ScheduleData.Validate (064) throws.
using ValidateScheduleDataException = VideoOS.Common.Integration.ValidateScheduleDataException;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Description of ScheduleControl.
    /// </summary>
    public class ScheduleControl : UserControl
    {
        //Currently active control.
        private RecurrenceTypeControl _activeRecurrenceType;
        private IContainer components;
        private GroupBox groupSummary;
        private GroupBox groupFrequency;
        private GroupBox groupDailyFrequency;
        /// <summary>
        /// Hosts only the currently active frequency control; the others stay detached while not
        /// selected.
        /// </summary>
        private Panel pnlFrequency;
        private GroupBox groupBox1;
        private RadioButton rbWeekly;
        private RadioButton rbDaily;
        private Panel pnlRecurrence;
        private Panel panel1;
        private SummaryControl summaryControl;
        private RecurrencePatternControl recurrencePatternControl;
        private RadioButton rbMonthly;

        /// <summary>
        /// Creates an instance of ScheduleControl.
        /// </summary>
        public ScheduleControl()
        {
            InitializeComponent();
            InitializeControls();
        }

        /// <summary>
        /// Initializes controls required for the frequencies.
        /// </summary>
        private void InitializeControls()
        {
            //DailyControl
            DailyControl daily = new DailyControl();
            // All three frequency controls and the pattern control share OnDescriptionChanged as
            // their handler.
            daily.DescriptionChanged += OnDescriptionChanged;
            rbDaily.Tag = daily;

            //Weekly Control
            WeeklyControl weekly = new WeeklyControl();
            weekly.DescriptionChanged += OnDescriptionChanged;
            rbWeekly.Tag = weekly;

            //Monthly Control
            MonthlyControl monthly = new MonthlyControl();
            monthly.DescriptionChanged += OnDescriptionChanged;
            rbMonthly.Tag = monthly;

            // The designer already checks rbDaily, so setting it raises no CheckedChanged; the
            // handler is called directly to put the daily control into the panel.
            rbDaily.Checked = true;
            rbFrequency_CheckedChanged(rbDaily,null);

            recurrencePatternControl.DescriptionChanged += OnDescriptionChanged;
        }

        /// <summary>
        /// Deinitialize event handlers.
        /// </summary>
        public void Deinitialize()
        {
            // After this the Tags are null, and rbFrequency_CheckedChanged, LoadData and SaveData
            // all depend on them through the active control, so none of them should run
            // afterwards.
            DailyControl daily = (rbDaily.Tag as DailyControl);
            daily.DescriptionChanged -= OnDescriptionChanged;
            daily.Dispose();
            rbDaily.Tag = null;

            //Weekly Control
            WeeklyControl weekly = (rbWeekly.Tag as WeeklyControl);
            weekly.DescriptionChanged -= OnDescriptionChanged;
            weekly.Dispose();
            rbWeekly.Tag = null;

            //Monthly Control
            MonthlyControl monthly = (rbMonthly.Tag as MonthlyControl);
            monthly.DescriptionChanged -= OnDescriptionChanged;
            monthly.Dispose();
            rbMonthly.Tag = null;

            recurrencePatternControl.DescriptionChanged -= OnDescriptionChanged;

            // The active control is one of the three disposed above; here it is only taken out of
            // the panel and the reference cleared.
            if(_activeRecurrenceType!=null)
            {
                pnlFrequency.Controls.Remove(_activeRecurrenceType);
                _activeRecurrenceType = null;
            }
        }

        #region Event Raisers

        /// <summary>
        /// This event gets raised whenever during a description change
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event Arguments.</param>
        private void OnDescriptionChanged(object sender, EventArgs e)
        {
            // Until a frequency control is active there is nothing to describe, so the summary
            // keeps its current text.
            if (_activeRecurrenceType != null)
            {
                // The summary is the active frequency description, a space, the pattern
                // description and a trailing space; a null description from the base
                // RecurrenceTypeControl adds nothing but its space.
                summaryControl.Description = _activeRecurrenceType.Description + " ";
                summaryControl.Description += recurrencePatternControl.Description + " ";
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the summary.
        /// </summary>
        public string  Description
        {
            get
            {
                // Returns the summary text as last built, trailing space included.
                return summaryControl.Description;
            }
        }

        #endregion

        #region Public Class Methods

        /// <summary>
        /// Load data onto the control.
        /// </summary>
        /// <param name="scheduleData">Schedule data to load.</param>
        public void LoadData(ScheduleData scheduleData)
        {
            if (scheduleData == null)
                throw new ArgumentNullException("scheduleData");

            //Load the frequency type
            switch(scheduleData.FrequencyType)
            {
                // FrequencyType.Monthly and MonthlyRelative both show the monthly control; any
                // other value leaves the current radio selection unchanged.
                case FrequencyType.Daily:
                    rbDaily.Checked = true;
                    break;
                case FrequencyType.Weekly:
                    rbWeekly.Checked = true;
                    break;
                case FrequencyType.Monthly:
                case FrequencyType.MonthlyRelative:
                    rbMonthly.Checked = true;
                    break;
            }

            //Call the event handler to make the controls that are active visible.
            rbFrequency_CheckedChanged(this, EventArgs.Empty);

            // The active control is the one matching the loaded frequency type, set by the handler
            // call above, and it loads before the pattern control.
            _activeRecurrenceType.LoadData(scheduleData);
            recurrencePatternControl.LoadData(scheduleData);
        }

        /// <summary>
        /// Save schedule data.
        /// </summary>
        /// <param name="scheduleData">Schedule data to save.</param>
        /// <returns>If the operation was a success.</returns>
        public bool  SaveData(ScheduleData scheduleData)
        {
            // Any failure, including a null argument, is shown to the user in an error box and
            // reported as false rather than thrown to the caller.
            try
            {
                if (scheduleData == null)
                    throw new ArgumentNullException("scheduleData");


                // Stamped in UTC before the child controls write their values.
                scheduleData.CreationTime = DateTime.UtcNow;
                // The frequency control writes first, then the pattern control; Validate runs only
                // on the fully written object.
                _activeRecurrenceType.SaveData(scheduleData);
                recurrencePatternControl.SaveData(scheduleData);

                //Validates all the values
                scheduleData.Validate();
                return true;
            }
            catch(ValidateScheduleDataException vsde)
            {
                // Validation failures show only their message text, while any other exception is
                // passed whole to the error display below.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, vsde.Message, this);
                return false;
            }
            catch(Exception exception)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, exception, this);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Event handler to display the correct control.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event Arguments.</param>
        private void rbFrequency_CheckedChanged(object sender, EventArgs e)
        {
            // Layout is suspended while the hosted control is swapped; the finally block resumes
            // it and rebuilds the summary even if adding the control throws.
            SuspendLayout();

            try
            {
                if (_activeRecurrenceType != null)
                {
                    //Clear out the controls
                    pnlFrequency.Controls.Remove(_activeRecurrenceType);
                    _activeRecurrenceType = null;
                }

                // rbMonthly has no CheckedChanged handler of its own; when it becomes checked, the
                // radio button it unchecks raises this handler, and the final else branch picks
                // the monthly control because neither rbDaily nor rbWeekly is then checked.
                if (rbDaily.Checked)
                {
                    _activeRecurrenceType = (rbDaily.Tag as RecurrenceTypeControl);
                }
                else if (rbWeekly.Checked)
                {
                    _activeRecurrenceType = (rbWeekly.Tag as RecurrenceTypeControl);
                }
                else
                {
                    _activeRecurrenceType = (rbMonthly.Tag as RecurrenceTypeControl);
                }

                pnlFrequency.Controls.Add(_activeRecurrenceType);
            }
            finally
            {
                ResumeLayout();

                // sender is null here; OnDescriptionChanged does not read it.
                OnDescriptionChanged(null,EventArgs.Empty);
            }
        }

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
        /// Builds three group boxes: the summary, the frequency radio buttons with the empty
        /// pnlFrequency that later hosts the active control, and the recurrence pattern.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduleControl));
            this.groupSummary = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.summaryControl = new SummaryControl();
            this.groupFrequency = new System.Windows.Forms.GroupBox();
            this.rbMonthly = new System.Windows.Forms.RadioButton();
            this.rbWeekly = new System.Windows.Forms.RadioButton();
            this.rbDaily = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pnlFrequency = new System.Windows.Forms.Panel();
            this.groupDailyFrequency = new System.Windows.Forms.GroupBox();
            this.pnlRecurrence = new System.Windows.Forms.Panel();
            this.recurrencePatternControl = new RecurrencePatternControl();
            this.groupSummary.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupFrequency.SuspendLayout();
            this.groupDailyFrequency.SuspendLayout();
            this.pnlRecurrence.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupSummary
            // 
            resources.ApplyResources(this.groupSummary, "groupSummary");
            this.groupSummary.Controls.Add(this.panel1);
            this.groupSummary.Name = "groupSummary";
            this.groupSummary.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.summaryControl);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // summaryControl
            // 
            resources.ApplyResources(this.summaryControl, "summaryControl");
            this.summaryControl.Description = "";
            this.summaryControl.Name = "summaryControl";
            this.summaryControl.TabStop = false;
            // 
            // groupFrequency
            // 
            resources.ApplyResources(this.groupFrequency, "groupFrequency");
            this.groupFrequency.Controls.Add(this.rbMonthly);
            this.groupFrequency.Controls.Add(this.rbWeekly);
            this.groupFrequency.Controls.Add(this.rbDaily);
            this.groupFrequency.Controls.Add(this.groupBox1);
            this.groupFrequency.Controls.Add(this.pnlFrequency);
            this.groupFrequency.Name = "groupFrequency";
            this.groupFrequency.TabStop = false;
            // 
            // rbMonthly
            // 
            resources.ApplyResources(this.rbMonthly, "rbMonthly");
            this.rbMonthly.Name = "rbMonthly";
            this.rbMonthly.UseVisualStyleBackColor = true;
            // 
            // rbWeekly
            // 
            resources.ApplyResources(this.rbWeekly, "rbWeekly");
            this.rbWeekly.Name = "rbWeekly";
            this.rbWeekly.UseVisualStyleBackColor = true;
            this.rbWeekly.CheckedChanged += new System.EventHandler(this.rbFrequency_CheckedChanged);
            // 
            // rbDaily
            // 
            this.rbDaily.Checked = true;
            resources.ApplyResources(this.rbDaily, "rbDaily");
            this.rbDaily.Name = "rbDaily";
            this.rbDaily.TabStop = true;
            this.rbDaily.UseVisualStyleBackColor = true;
            this.rbDaily.CheckedChanged += new System.EventHandler(this.rbFrequency_CheckedChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // pnlFrequency
            // 
            resources.ApplyResources(this.pnlFrequency, "pnlFrequency");
            this.pnlFrequency.Name = "pnlFrequency";
            this.pnlFrequency.TabStop = true;
            // 
            // groupDailyFrequency
            // 
            resources.ApplyResources(this.groupDailyFrequency, "groupDailyFrequency");
            this.groupDailyFrequency.Controls.Add(this.pnlRecurrence);
            this.groupDailyFrequency.Name = "groupDailyFrequency";
            this.groupDailyFrequency.TabStop = false;
            // 
            // pnlRecurrence
            // 
            this.pnlRecurrence.Controls.Add(this.recurrencePatternControl);
            resources.ApplyResources(this.pnlRecurrence, "pnlRecurrence");
            this.pnlRecurrence.Name = "pnlRecurrence";
            // 
            // recurrencePatternControl
            // 
            resources.ApplyResources(this.recurrencePatternControl, "recurrencePatternControl");
            this.recurrencePatternControl.Name = "recurrencePatternControl";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupDailyFrequency);
            this.Controls.Add(this.groupFrequency);
            this.Controls.Add(this.groupSummary);
            this.Name = "ScheduleControl";
            this.groupSummary.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupFrequency.ResumeLayout(false);
            this.groupDailyFrequency.ResumeLayout(false);
            this.pnlRecurrence.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        
    }
}
