using System;
using System.Drawing;
using System.Globalization;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinSchedule;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Remarks
	///		This form is used to add and edit single Non-Recurring Appointment for the calendar in the Time Profile tab.
	///		It collects information about the appointment and performs validation on it.
	///		The responsibility to add the appointment to the UltraCalnar is the calling class's - this dialog does not 
	///		have any connection to the calendar.
	///
	///		This UI was modelled after the Outlook UI for adding an appointment
	/// </summary>

	public class DialogSelectSingleTime : HelpForm
	{
		private UltraCheckEditor chkAllDayEvent;
		private UltraComboEditor cboEndTime;
		private UltraComboEditor cboStartTime;
		private UltraLabel lblEndTime;
		private UltraLabel lblStartTime;
		private UltraLabel lblStatus;
		private UltraButton btnCancel;
		private UltraButton btnOk;
		private UltraCalendarCombo dtpEndDate;
		private UltraCalendarCombo dtpStartDate;
		private UltraTextEditor txtSubject;
		private UltraLabel lblSubject;

		//this is the appointment object that will be modified by the UI
		private Appointment appointment;
	    private string saveStartTime;
		private string saveEndTime;
		private System.ComponentModel.IContainer components;

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "VideoOS.Common.Controls.Utils.ShowMessageAsWarning(System.String,System.String,System.Windows.Forms.IWin32Window)")]
		public DialogSelectSingleTime(Appointment appointment)
		{
			// The appointment must be set before InitializeUI runs. OK writes into it without a
			// null check, so a null appointment only works if the dialog is cancelled.
			this.appointment = appointment;
			
			InitializeComponent();

            // Set the date format - these are variables
            dtpStartDate.Format = Utilities.DateFormatString;
            // This replaces the fixed format assigned in InitializeComponent, so it must run after
            // that call.
            dtpEndDate.Format = Utilities.DateFormatString;

			//calls the function to initialize everything UI
			InitializeUI();
		}

		/// <summary>
		/// This method initializes the UI for the controls: it fills the combo boxes and loads the details
		/// of the appointment that was passed in.
		/// </summary>
		#region Initialize UI
		private void InitializeUI()
		{
			//add items to the combo boxes
			PopulateStartTimeAndEndTimeCombos();

			//if the Appointment object does not yet exits: do not load its details
			if (appointment != null)
			{
				//if it exists: assign the appointment's subject from the appointment that was passed in
				this.txtSubject.Text = appointment.Subject;
				this.dtpStartDate.Value = appointment.StartDateTime;
				this.dtpEndDate.Value = appointment.EndDateTime;
				this.chkAllDayEvent.Checked = appointment.AllDayEvent;
	            // This must come after Checked is assigned. Checking the box fires
	            // chkAllDayEvent_CheckedChanged, which overwrites both saved times with the empty
	            // combo text; these lines put the appointment's real times back so that unchecking
	            // restores them.
	            saveStartTime = appointment.StartDateTime.ToString(Utilities.TimeFormatString, System.Globalization.CultureInfo.CurrentCulture);
		        saveEndTime = appointment.EndDateTime.ToString(Utilities.TimeFormatString, System.Globalization.CultureInfo.CurrentCulture);
				// For an all-day appointment the time combos stay empty and disabled.
				if (appointment.AllDayEvent == false)
				{
					this.cboStartTime.Text = saveStartTime;
					this.cboEndTime.Text = saveEndTime;
				}

				// This reflects the appointment's stored start, not edits made later in the
				// dialog.
				VerifyAppointmentStatus();
			}
		}
		
		
		/// <summary>
		/// This function populates both the Start Time and End Time combo boxes with 30 minute time increments.
		/// </summary>
		private void PopulateStartTimeAndEndTimeCombos()
		{
			// Clearing first keeps the list at exactly 48 entries if this runs again.
			cboStartTime.Items.Clear();
			cboEndTime.Items.Clear();

			//This is a temporary DateTime object which will make it easy to iterate through every single one of the 48 times
			//which need to be represented in the combo boxes
			DateTime temporaryTime = DateTime.Today.Date;
			
			//this loop will enter a total of 48 times into each of the combo boxes separated by 30 minute increments.
			//that means that all time possibilities will be present in the combo boxes, starting from midnight
			//all the way to 11:30 PM.
			for (int i = 0; i < 48; i++)
			{
				// The items use the same format and current culture that FindStartAndEndTime
				// parses with. For example, 00:00, 00:30 … 23:30 are all produced from today's
				// midnight.
				string timeString = temporaryTime.ToString(Utilities.TimeFormatString, System.Globalization.CultureInfo.CurrentCulture);
				//this string adds it all to both combo boxes at the same time
				cboStartTime.Items.Add(timeString);
				cboEndTime.Items.Add(timeString);
				//add a time increment by 30 minutes
				temporaryTime = temporaryTime.AddMinutes(30);
			}
		}

		/// <summary>
		/// Shows the status label when the appointment starts in the past.
		/// </summary>
		private void VerifyAppointmentStatus()
		{
			// Any start earlier than the local current time, even by minutes, shows the status
			// label.
			if (appointment.StartDateTime < DateTime.Now)
			{
				lblStatus.Visible = true;
			}
			else
			{
				lblStatus.Visible = false;
			}
		}
		#endregion


		private void FindStartAndEndTime(out DateTime start, out DateTime end)
		{
			// Get DateTimes
			DateTime startDate = (DateTime)dtpStartDate.Value;
			DateTime endDate = (DateTime)dtpEndDate.Value;
			// Find times to work with
			DateTime startTime;
			DateTime endTime;
			if (chkAllDayEvent.Checked)
			{
				// DateTime.Today is midnight, so an all-day period runs from 00:00 on the start
				// date to 00:00 on the end date. A single day therefore has equal start and end.
				startTime = DateTime.Today;
				endTime = DateTime.Today;
			}
			else
			{
				CultureInfo archiveFormat = System.Threading.Thread.CurrentThread.CurrentCulture;
				// Parse throws FormatException on text that Utilities.ValidateTime rejected, so it
				// is only safe after that check.
				startTime = DateTime.Parse(cboStartTime.Text, archiveFormat);
				endTime = DateTime.Parse(cboEndTime.Text, archiveFormat);
			}
			// Combine them into the same object
			start = new DateTime(startDate.Year, startDate.Month, startDate.Day, startTime.Hour, startTime.Minute, 0);
			end = new DateTime(endDate.Year, endDate.Month, endDate.Day, endTime.Hour, endTime.Minute, 0);
		}

		/// <summary>
		/// Remarks
		///		Validation is done in the following order:
		///			Start Date
		///			Start Time
		///			End Date
		///			End Time
		///			Start/End Dates Comparison
		/// </summary>
		#region Validation
		private bool ValidateDialogFields()
		{
			// Check the controls for data errors
			Control failingControl = FindFirstFailingControl();

			// If it reaches this point, there are no data errors, so check for cross validation
			// errors
			string errorMessage = TimeProfileResources.InvalidTime;
			// If there were no errors in the data validation
			if (failingControl == null)
			{
				// Refresh the control we are validating. Sometimes you have to in case the error is on
				// another control than the one entered.
				failingControl = CrossValidateFields(out errorMessage);
			}

			// If there is ANY issue, display an error
			if (failingControl != null)
			{
				// Display the correct error message
				if (!string.IsNullOrEmpty(errorMessage))
				{
					// The message is skipped only when it is null or empty. Per-control failures
					// keep the InvalidTime text set above.
					Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, errorMessage, this);
				}
				// Highlight the appropriate control
				failingControl.Select();
				// Highlight the text
				// Highlight up to Infragistics.Win.UltraWinEditors.TextEditorControlBase
				if (failingControl is Infragistics.Win.UltraWinEditors.UltraTextEditor)
				{
					Infragistics.Win.UltraWinEditors.UltraTextEditor textControl = failingControl as Infragistics.Win.UltraWinEditors.UltraTextEditor;
					textControl.SelectAll();
				}
				// Highlight text in the combo boxes only if in "editable" mode - not in dropdown or dropdown list
				else if (failingControl is Infragistics.Win.UltraWinEditors.UltraComboEditor)
				{
					Infragistics.Win.UltraWinEditors.UltraComboEditor comboControl = failingControl as Infragistics.Win.UltraWinEditors.UltraComboEditor;
					// SelectAll is applied only when the combo text is editable.
					if (comboControl.DropDownStyle == DropDownStyle.DropDown)
					{
						comboControl.SelectAll();
					}
				}
			}
			return failingControl == null;
		}

		/// <summary>
		/// Runs the validation for each individual control; bails out at first problem.
		/// </summary>
		private Control FindFirstFailingControl()
		{
			// Validate dates
			if (!Utilities.ValidateIsDate(dtpStartDate))
			{
				return dtpStartDate;
			}
			// Validate times, if necessary
			if (!chkAllDayEvent.Checked && !Utilities.ValidateTime(cboStartTime.Text))
			{
				return cboStartTime;
			}
			// Validate dates
			if (!Utilities.ValidateIsDate(dtpEndDate))
			{
				return dtpEndDate;
			}
			// Validate times, if necessary
			if (!chkAllDayEvent.Checked && !Utilities.ValidateTime(cboEndTime.Text))
			{
				return cboEndTime;
			}
			return null;
		}

		/// <summary>
		/// Compares start and end dates once they have passed the rest of the validation.
		/// </summary>
		/// <param name="errorString">Out: the error to display if non-null</param>
		private Control CrossValidateFields(out string errorString)
		{
			// Compare the times to make sure they are valid
			DateTime startTime, endTime;
			FindStartAndEndTime(out startTime, out endTime);


			//if it is an all day event, end date can be the same as start date
			if (chkAllDayEvent.Checked)
			{
				// All-day periods may start and end on the same date, which gives equal values;
				// only an end before the start fails.
				if (DateTime.Compare(startTime, endTime) > 0)
				{
					errorString = TimeProfileResources.ProblemWithDates;
					return dtpEndDate;
				}
			}
			else if (DateTime.Compare(startTime, endTime) >= 0)
			{
				//if it is not and all day event, end date may never equal start date
				errorString = TimeProfileResources.ProblemWithDates;
				return dtpEndDate;
			}
			errorString = null;
			return null;
		}
		#endregion

		/// <summary>
		/// Clears the times from the combo boxes on All Day Event check and restores the values when it is unchecked.
		/// </summary>
		private void chkAllDayEvent_CheckedChanged(object sender, EventArgs e)
		{
            if (chkAllDayEvent.Checked)
			{
				// Each time is saved before Clear, because Clear empties the text that the else
				// branch later restores.
				this.cboStartTime.Enabled = false;
				this.cboEndTime.Enabled = false;
				// Save them
				saveStartTime = this.cboStartTime.Text;
				// Clear it so it does not show if it is saved
				this.cboStartTime.Clear();
				// Save them
				saveEndTime = this.cboEndTime.Text;
				// Clear it so it does not show if it is saved
				cboEndTime.Clear();
			}
			else
			{
				this.cboStartTime.Enabled = true;
				this.cboEndTime.Enabled = true;
				// Restoring uses whatever was last saved, including the appointment's times loaded
				// in InitializeUI.
				this.cboStartTime.Text = saveStartTime;
				this.cboEndTime.Text = saveEndTime;
			}
		}

		/// <summary>
		/// When the OK button is clicked, set the appointment details to equal those selected in the dialog. 
		/// </summary>
		/// <remarks>Validation</remarks>
		private void btnOk_Click(object sender, EventArgs e)
		{
			if (ValidateDialogFields())
			{
				this.appointment.Subject = this.txtSubject.Text;
				
				// Export all information in a consistent way
				DateTime start, end;
				// This recomputes with the same method used in validation, so the stored values
				// are exactly the ones that passed.
				FindStartAndEndTime(out start, out end);
				this.appointment.StartDateTime = start;
				this.appointment.EndDateTime = end;
				this.appointment.AllDayEvent = this.chkAllDayEvent.Checked;

				// DialogResult is set only on success, so a validation failure leaves the dialog
				// open.
				base.DialogResult = DialogResult.OK;
			}
		}

        protected override string GetHelpTopic()
        {
            return "TimeProfile_SingleTime";
        }

        /// <summary>
        /// Adds appropriate entries in the table for the appointment for the time profile report.
        /// </summary>
        /// <param name="appointment">The appointment to export</param>
        /// <param name="table">The table to add the fields to</param>
        public static void AddAppointmentConfiguration(Appointment appointment, KeyValueSectionsTable table)
        {
            if (appointment == null)
            {
                throw new ArgumentNullException("appointment");
            }
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            // Only export single events here
            if (appointment.Recurrence == null && !appointment.IsVariance)
            {
                // New section
                table.AddSection(appointment.Subject);

                // All data fields
                string startString;
                string endString;
                string allDayEventString;
                if (appointment.AllDayEvent)
                {
                    allDayEventString = ConfigReportResources.Yes;
                    // "d" gives only the short date for all-day periods. "g" below adds the short
                    // time. Both follow the current culture.
                    startString = string.Format(CultureInfo.CurrentCulture, "{0:d}", appointment.StartDateTime);
                    endString = string.Format(CultureInfo.CurrentCulture, "{0:d}", appointment.EndDateTime);
                }
                else
                {
                    allDayEventString = ConfigReportResources.No;
                    startString = string.Format(CultureInfo.CurrentCulture, "{0:g}", appointment.StartDateTime);
                    endString = string.Format(CultureInfo.CurrentCulture, "{0:g}", appointment.EndDateTime);
                }
                table.AddRow(ConfigReportResources.TimeProfileAllDayEvent, allDayEventString);
                table.AddRow(ConfigReportResources.TimeProfileStartTime, startString);
                table.AddRow(ConfigReportResources.TimeProfileEndTime, endString);
            }
        }

		#region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogSelectSingleTime));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton3 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
			Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton4 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
			this.chkAllDayEvent = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.cboEndTime = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.cboStartTime = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.dtpEndDate = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
			this.dtpStartDate = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
			this.lblEndTime = new Infragistics.Win.Misc.UltraLabel();
			this.lblStartTime = new Infragistics.Win.Misc.UltraLabel();
			this.lblStatus = new Infragistics.Win.Misc.UltraLabel();
			this.btnCancel = new Infragistics.Win.Misc.UltraButton();
			this.btnOk = new Infragistics.Win.Misc.UltraButton();
			this.txtSubject = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.lblSubject = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.chkAllDayEvent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cboEndTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cboStartTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dtpEndDate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dtpStartDate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSubject)).BeginInit();
			this.SuspendLayout();
			// 
			// chkAllDayEvent
			// 
			resources.ApplyResources(this.chkAllDayEvent, "chkAllDayEvent");
			this.chkAllDayEvent.BackColor = System.Drawing.Color.Transparent;
			this.chkAllDayEvent.BackColorInternal = System.Drawing.Color.Transparent;
			this.chkAllDayEvent.Name = "chkAllDayEvent";
			this.chkAllDayEvent.UseMnemonics = true;
			this.chkAllDayEvent.CheckedChanged += new System.EventHandler(this.chkAllDayEvent_CheckedChanged);
			// 
			// cboEndTime
			// 
			resources.ApplyResources(this.cboEndTime, "cboEndTime");
			this.cboEndTime.Name = "cboEndTime";
			// 
			// cboStartTime
			// 
			resources.ApplyResources(this.cboStartTime, "cboStartTime");
			this.cboStartTime.Name = "cboStartTime";
			// 
			// dtpEndDate
			// 
			this.dtpEndDate.DateButtonAreaVisible = false;
			this.dtpEndDate.DateButtons.Add(dateButton3);
			this.dtpEndDate.Format = "ddd MM/d/yyyy";
			resources.ApplyResources(this.dtpEndDate, "dtpEndDate");
			this.dtpEndDate.Name = "dtpEndDate";
			this.dtpEndDate.NonAutoSizeHeight = 21;
			// 
			// dtpStartDate
			// 
			this.dtpStartDate.DateButtonAreaVisible = false;
			this.dtpStartDate.DateButtons.Add(dateButton4);
			this.dtpStartDate.Format = "ddd MM/d/yyyy";
			resources.ApplyResources(this.dtpStartDate, "dtpStartDate");
			this.dtpStartDate.Name = "dtpStartDate";
			this.dtpStartDate.NonAutoSizeHeight = 21;
			// 
			// lblEndTime
			// 
			this.lblEndTime.BackColorInternal = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.lblEndTime, "lblEndTime");
			this.lblEndTime.Name = "lblEndTime";
			// 
			// lblStartTime
			// 
			this.lblStartTime.BackColorInternal = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.lblStartTime, "lblStartTime");
			this.lblStartTime.Name = "lblStartTime";
			// 
			// lblStatus
			// 
			appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(153)))), ((int)(((byte)(174)))));
			appearance1.BorderColor = System.Drawing.SystemColors.ControlDark;
			appearance1.ForeColor = System.Drawing.SystemColors.HighlightText;
			resources.ApplyResources(appearance1, "appearance1");
			appearance1.ForceApplyResources = "";
			this.lblStatus.Appearance = appearance1;
			this.lblStatus.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
			resources.ApplyResources(this.lblStatus, "lblStatus");
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.WrapText = false;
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
			// txtSubject
			// 
			resources.ApplyResources(this.txtSubject, "txtSubject");
			this.txtSubject.Name = "txtSubject";
			// 
			// lblSubject
			// 
			resources.ApplyResources(this.lblSubject, "lblSubject");
			this.lblSubject.Name = "lblSubject";
			// 
			// DialogSelectSingleTime
			// 
			this.AcceptButton = this.btnOk;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.lblSubject);
			this.Controls.Add(this.txtSubject);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.chkAllDayEvent);
			this.Controls.Add(this.cboEndTime);
			this.Controls.Add(this.cboStartTime);
			this.Controls.Add(this.dtpEndDate);
			this.Controls.Add(this.dtpStartDate);
			this.Controls.Add(this.lblEndTime);
			this.Controls.Add(this.lblStartTime);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialogSelectSingleTime";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.chkAllDayEvent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cboEndTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cboStartTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dtpEndDate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dtpStartDate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSubject)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		#endregion
	}
}
