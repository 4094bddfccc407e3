using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinSchedule;
using System.Text;
using System.IO;
using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Utilities.Sorting;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// User control, that can display an TimeProfile with WithAppointemt information
    /// </summary>
    public partial class UserControlTimeProfileInfo : System.Windows.Forms.UserControl
    {
        #region Constants
        internal class MenuConst
        {
            public const string ACTIONAPPOINTMENTADD = "ActionAppointmentAdd";
            public const string ACTIONAPPOINTMENTEDIT = "ActionAppointmentEdit";
            public const string ACTIONAPPOINTMENTDELETE = "ActionAppointmentDelete";
            public const string ACTIONRECURRENCEADD = "ActionRecurrenceAdd";
            public const string TABDAYVIEW = "TabDayView";
            public const string TABWEEKVIEW = "TabWeekView";
            public const string TABMONTHVIEW = "TabMonthView";
        }
        #endregion

        #region Private fields
        private bool surpressUpdateEvent;
        private CalendarTimeProfile saveTimeProfile;
        private string saveName;
        private string currentTab;
        private VideoOS.Administration.Client.App app;
        private CalendarTimeProfile _timeProfile;
        #endregion

        #region Events
        public event System.EventHandler DataChangedEvent;
        #endregion
        /// <summary>
        /// Initializes a new instance of the UserControlTimeProfileInfo class.
        /// </summary>
        public UserControlTimeProfileInfo()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }
        /// <summary>
        /// Do plugin cleanup
        /// </summary>
        public void Cleanup()
        {
            // Remove event handlers
            toolbarsManager.ToolClick -= new ToolClickEventHandler(toolbarsManager_ToolClick);
        }

        private void btnToday_Click(object sender, System.EventArgs e)
        {
            this.calendarInfo.SelectedDateRanges.Clear();
            this.calendarInfo.ResetActiveDay();
        }

        #region Control properties
        [Browsable(false)]
        public string NameOfProfile
        {
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }
        [Browsable(false)]
        public string Description
        {
            get { return txtDescription.Text.Trim(); }
            set { txtDescription.Text = value; }
        }

        [Browsable(false)]
        public string TimeXml
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                calendarInfo.SaveAsXml(ms, CalendarInfoCategories.All);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            set
            {
                try
                {
                    MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(value));
                    calendarInfo.LoadFromXml(ms, CalendarInfoCategories.All);
                }
                catch (ArgumentNullException)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxTimeProfileCannotLoadInvalidFormat, this);
                }
                catch (System.Xml.XmlException)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxTimeProfileCannotLoadInvalidFormat, this);
                }
                catch (System.Runtime.Serialization.SerializationException)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxTimeProfileCannotLoadInvalidFormat, this);
                }
            }
        }

        [Browsable(false)]
        public VideoOS.Administration.Client.App App
        {
            get { return app; }
            set { app = value; }
        }

        [Browsable(false)]
        public CalendarTimeProfile TimeProfile
        {
            get { return _timeProfile; }
            set { _timeProfile = value; }
        }

        public void SetTimeProfile(CalendarTimeProfile timeProfile)
        {
            surpressUpdateEvent = true; // Avoid informing about data change until everything has been filled
            saveTimeProfile = timeProfile;

            if (timeProfile == null)
            {
                lblName.Enabled = false;
                txtName.Enabled = false;
                lblDescription.Enabled = false;
                txtDescription.Enabled = false;
                monthViewMulti.Enabled = false;
                monthViewSingle.Enabled = false;
                weekView.Enabled = false;
                dayView.Enabled = false;
                btnToday.Enabled = false;
                calenderViewTabControl.Enabled = false;
                this.txtName.Clear();
                this.txtDescription.Clear();
                this.calendarInfo.ResetAppointments();
                return;
            }
            else
            {
                lblName.Enabled = true;
                txtName.Enabled = true;
                lblDescription.Enabled = true;
                txtDescription.Enabled = true;
                monthViewMulti.Enabled = true;
                monthViewSingle.Enabled = true;
                weekView.Enabled = true;
                dayView.Enabled = true;
                btnToday.Enabled = true;
                calenderViewTabControl.Enabled = true;
                saveName = timeProfile.Name;
                NameOfProfile = timeProfile.Name;
                Description = timeProfile.Description;
                TimeXml = timeProfile.DefinitionXml;
            }
            surpressUpdateEvent = false; // Now we begin listening for data change
        }
        #endregion

        #region Event handlers

        private void OnDataChangedEvent()
        {
            if (DataChangedEvent != null && surpressUpdateEvent == false)
            {
                if (saveTimeProfile != null)
                {
                    var definitionXml = TimeXml;
                    if ((NameOfProfile != saveName && NameOfProfile.Length > 0)
                        || Description != saveTimeProfile.Description
                        || definitionXml != saveTimeProfile.DefinitionXml)
                    {
                        if( NameOfProfile.Length > 0)
                            saveName = NameOfProfile; // The name is not cleared, when we clear
                        saveTimeProfile.Name = saveName;
                        saveTimeProfile.Description = Description;
                        saveTimeProfile.DefinitionXml = definitionXml;
                    }
                }

                DataChangedEvent(this, new EventArgs());
            }
        }

        private void AddAppointment(bool recurrence)
        {
            try
            {
                DateTime selectedTime = this.calendarInfo.ActiveDay.Date + new TimeSpan(8, 0, 0);
                TimeSpan duration = new TimeSpan(2, 0, 0);
                DateTime endTime = selectedTime + duration;
                bool allDayEvent = false;

                if (this.calendarInfo.SelectedAppointments.Count == 0)
                {
                    //Figure out the default selection time; click should have posistioned a position
                    //General logic is grab the first selected date (includes days, month, week dates)
                    //and set an appointment time between 0800 - 1000

                    switch (this.currentTab)
                    {
                        case MenuConst.TABDAYVIEW:
                            //If there is a time slot selected, use it as new appointment time
                            SelectedTimeSlotRange range = dayView.SelectedTimeSlotRange;
                            if (range != null && range.StartDateTime != range.EndDateTime)
                            {
                                DateTime time = new DateTime(1, 1, 2);

                                if (range.StartDateTime > time && range.EndDateTime > time)
                                {
                                    selectedTime = range.StartDateTime;
                                    duration = new TimeSpan(0, 1, 0);
                                    endTime = range.EndDateTime + duration;
                                }
                            }
                            break;

                        case MenuConst.TABWEEKVIEW:
                        case MenuConst.TABMONTHVIEW:
                            allDayEvent = true;
                            if (this.calendarInfo.SelectedDateRanges.Count > 0)
                            {
                                DateRange firstDateRange = this.calendarInfo.SelectedDateRanges[0];
                                DateRange lastDateRange = this.calendarInfo.SelectedDateRanges[this.calendarInfo.SelectedDateRanges.Count - 1];

                                selectedTime = firstDateRange.StartDate;
                                endTime = lastDateRange.EndDate;
                            }
                            break;
                    }
                }

                Appointment newAppointment = new Appointment(selectedTime, endTime);
                newAppointment.Subject = TimeProfileResources.SelectedTime;
                newAppointment.AllDayEvent = allDayEvent && !recurrence;
                if (recurrence)
                {
                    AppointmentRecurrence recur = new AppointmentRecurrence();
                    recur.InitializeFromAppointment(newAppointment);

                    newAppointment.Recurrence = recur;
                }
                this.calendarInfo.DisplayAppointmentDialog(newAppointment);
            }
            catch (Exception)
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, TimeProfileResources.AddAppointmentException, this);
            }
        }

        private void EditAppointment()
        {
            if (this.calendarInfo.SelectedAppointments.Count == 1)
            {
                this.calendarInfo.DisplayAppointmentDialog(this.calendarInfo.SelectedAppointments[0]);
            }
        }

        private void DeleteAppointments()
        {
            if (Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, TimeProfileResources.ConfirmDelete, this) == DialogResult.No)
                return;

            foreach (Appointment appointment in this.calendarInfo.SelectedAppointments.All)
            {
                if (appointment.RecurringAppointmentRoot != null)
                {
                    // Order is important, you cannot remove AppointmentRoot and then try accessing RecurringAppoinmentRoot since we are using it!
                    this.calendarInfo.Appointments.Remove(appointment.RecurringAppointmentRoot);
                }
                else
                {
                    this.calendarInfo.Appointments.Remove(appointment);
                }
            }

            this.calendarInfo.SelectedAppointments.Clear();
        }

        private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case MenuConst.ACTIONAPPOINTMENTADD:
                    AddAppointment(false);
                    break;

                case MenuConst.ACTIONRECURRENCEADD:
                    AddAppointment(true);
                    break;

                case MenuConst.ACTIONAPPOINTMENTEDIT:
                    EditAppointment();
                    break;

                case MenuConst.ACTIONAPPOINTMENTDELETE:
                    DeleteAppointments();
                    break;
            }
        }
       
        private void EnableButtonStates()
        {
            this.toolbarsManager.Tools[MenuConst.ACTIONAPPOINTMENTADD].SharedProps.Enabled = true;
            this.toolbarsManager.Tools[MenuConst.ACTIONRECURRENCEADD].SharedProps.Enabled = true;
            switch (this.calendarInfo.SelectedAppointments.Count)
            {
                case 0:
                    this.toolbarsManager.Tools[MenuConst.ACTIONAPPOINTMENTEDIT].SharedProps.Enabled = false;
                    this.toolbarsManager.Tools[MenuConst.ACTIONAPPOINTMENTDELETE].SharedProps.Enabled = false;
                    break;

                case 1:
                    this.toolbarsManager.Tools[MenuConst.ACTIONAPPOINTMENTEDIT].SharedProps.Enabled = true;
                    this.toolbarsManager.Tools[MenuConst.ACTIONAPPOINTMENTDELETE].SharedProps.Enabled = true;
                    break;

                default:
                    this.toolbarsManager.Tools[MenuConst.ACTIONAPPOINTMENTEDIT].SharedProps.Enabled = false;
                    this.toolbarsManager.Tools[MenuConst.ACTIONAPPOINTMENTDELETE].SharedProps.Enabled = true;
                    break;
            }
        }

        private void calendarInfo_BeforeDisplayAppointmentDialog(object sender, DisplayAppointmentDialogEventArgs e)
        {
            // We will do the appointment show dialog in our own
            e.Cancel = true;

            if (e.IsExistingAppointment == false)
            {
                e.Appointment.Subject = TimeProfileResources.SelectedTime;
            }

            AppointmentRecurrence recurrence = null;
            if (e.Appointment.IsRecurringAppointmentRoot)
            {
                recurrence = e.Appointment.Recurrence;
            }
            else if (e.Appointment.RecurringAppointmentRoot != null)
            {
                recurrence = e.Appointment.RecurringAppointmentRoot.Recurrence;
            }

            DialogResult dialogResult = DialogResult.None;
            if (recurrence == null)
            {
                using (DialogSelectSingleTime dlg = new DialogSelectSingleTime(e.Appointment))
                {
                    dialogResult = dlg.ShowDialog(this);
                }
            }
            else
            {
                using (DialogSelectRecurrence dlg = new DialogSelectRecurrence(e.Appointment, recurrence))
                {
                    dialogResult = dlg.ShowDialog(this);
                }
            }

            if (dialogResult == DialogResult.OK)
            {
                if (e.IsExistingAppointment == false || e.Appointment.CalendarInfo == null)
                {
                    this.calendarInfo.Appointments.Add(e.Appointment);
                }
                this.calendarInfo.SelectedAppointments.Clear();
                RefreshCalender(); //Seems like we need to refresh to get all parts of a recurring appointment back
                OnDataChangedEvent();
            }
        }

        private void RefreshCalender()
        {
            var currentTimeProfileDefinition = this.TimeXml;
            this.calendarInfo.ResetAppointments();
            this.TimeXml = currentTimeProfileDefinition;
        }

        private void txtCommon_ValueChanged(object sender, System.EventArgs e)
        {
            OnDataChangedEvent();
        }

        private void calendarInfo_BeforeDisplayAppointmentRecurrenceDialog(object sender, DisplayAppointmentRecurrenceDialogEventArgs e)
        {
            // We do not display it
            e.Cancel = true;
        }

        private void calendarInfo_BeforeDisplayReminderDialog(object sender, CancelableAppointmentEventArgs e)
        {
            // We do not display it
            e.Cancel = true;
        }

        private void calenderViewTabControl_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            currentTab = e.Tab.Key;
            // Seems a bit odd - but implict 'Day Selectes' needs an event to make it update the calender properly
            dayView_Click(null, new System.EventArgs());
        }

        private void calendarInfo_AfterSelectedAppointmentsChange(object sender, System.EventArgs e)
        {
            EnableButtonStates();
        }

        private void calendarInfo_AfterAppointmentRemoved(object sender, System.EventArgs e)
        {
            EnableButtonStates();
        }

        private void calendarInfo_AfterRecurringAppointmentDeleted(object sender, AfterRecurringAppointmentDeletedEventArgs e)
        {
            EnableButtonStates();
        }

        private void dayView_BeforeAppointmentEdited(object sender, CancelableAppointmentEventArgs e)
        {
            // Do not edit appointments on this control
            e.Cancel = true;
        }

        private void dayView_AfterAppointmentResized(object sender, AppointmentEventArgs e)
        {
        }

        private void dayView_AfterAppointmentsMoved(object sender, AfterAppointmentsMovedEventArgs e)
        {
        }

        private void weekView_BeforeAppointmentEdit(object sender, BeforeAppointmentEditEventArgs e)
        {
            // Do not edit appointments on this control
            e.Cancel = true;
        }

        private void weekView_ActivitiesDragComplete(object sender, ActivitiesDragCompleteEventArgs e)
        {
        }

        private void monthViewSingle_BeforeAppointmentEdit(object sender, BeforeAppointmentEditEventArgs e)
        {
            // Do not edit appointments on this control
            e.Cancel = true;
        }

        private void monthViewSingle_ActivitiesDragComplete(object sender, ActivitiesDragCompleteEventArgs e)
        {
        }

        private void calendarInfo_CalendarInfoChanged(object sender, CalendarInfoChangedEventArgs e)
        {
            OnDataChangedEvent();
        }

        private void dayView_Click(object sender, System.EventArgs e)
        {
        }
        private void dayView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }
        #endregion
        /// <summary>
        /// Add the configuration of a calendar profile to a report
        /// </summary>
        /// <param name="calendarProfile"></param>
        /// <param name="report"></param>
        public static void AddCalendarProfileToReport(CalendarTimeProfile calendarProfile, ConfigurationReport report)
        {
            if (calendarProfile == null)
                throw new ArgumentNullException("calendarProfile");
            if (report == null)
                throw new ArgumentNullException("report");

            report.AddHeading1(calendarProfile.Name);

            KeyValueTable table = new KeyValueTable();
            table.SuppressTableStyle = true;
            table.SetColumnWidths(new[] { 1, 2 });

            table.AddRow(ConfigReports.ConfigReportResources.DescriptionProperty, calendarProfile.Description);

            report.AddTable(table);
            
            using (var calendarInfo = new UltraCalendarInfo())
            {
                try
                {
                    using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(calendarProfile.DefinitionXml)))
                    {
                        calendarInfo.LoadFromXml(ms, CalendarInfoCategories.All);
                    }
                }
                catch (ArgumentNullException)
                {
                    report.AddText(ConfigReports.ConfigReportResources.TimeProfileFailedToRead);
                    return;
                }
                catch (System.Xml.XmlException)
                {
                    report.AddText(ConfigReports.ConfigReportResources.TimeProfileFailedToRead);
                    return;
                }
                catch (System.Runtime.Serialization.SerializationException)
                {
                    report.AddText(ConfigReports.ConfigReportResources.TimeProfileFailedToRead);
                    return;
                }

                KeyValueSectionsTable appointmentConfigurationSection = new KeyValueSectionsTable();
                List<Appointment> appointmentList = new List<Appointment>();
                foreach (Appointment appointment in calendarInfo.Appointments)
                {
                    appointmentList.Add(appointment);
                }
                appointmentList.Sort(new AppointmentComparer());
                
                
                foreach (Appointment appointment in appointmentList)
                {
                    if(appointment.Recurrence == null && appointment.IsVariance == false)
                        DialogSelectSingleTime.AddAppointmentConfiguration(appointment, appointmentConfigurationSection);
                    else
                        DialogSelectRecurrence.AddAppointmentConfiguration(appointment, appointmentConfigurationSection);
                }

                report.AddHeading2(ConfigReports.ConfigReportResources.TimeProfileAppointments);
                if (appointmentConfigurationSection.RowCount > 0)
                    report.AddTable(appointmentConfigurationSection);
                else
                    report.AddText(ConfigReports.ConfigReportResources.TimeProfileAppointmentsNotDefined);
            }
        }

        // Used by the day view, to surrpress editing
        void beforeAppointmentResized(object sender, BeforeAppointmentResizedEventArgs e)
        {
            // Do not edit appointments on this control
            e.Cancel = true;
        }
        void beforeAppointmentMoved(object sender, CancelableAppointmentsEventArgs e)
        {
            // Do not move appointments on this control
            e.Cancel = true;
        }

        // Used for monthViewSingle and week view
        void beforeAppointmentResized(object sender, AppointmentResizingEventArgs e)
        {
            // Do not edit appointments on this control
            e.Cancel = true;
        }

        void beforeAppointmentMoved(object sender, AppointmentsDraggingEventArgs e)
        {
            // Do not move appointments on this control
            e.Cancel = true;
        }

        private class AppointmentComparer : IComparer<Appointment>
        {
            public int Compare(Appointment x, Appointment y)
            {
                if (x == null)
                    throw new ArgumentNullException("x");

                if (y == null)
                    throw new ArgumentNullException("y");

                int returnValue;

                bool stmAppointment1 = x.Recurrence == null && x.IsVariance == false;
                bool stmAppointment2 = y.Recurrence == null && y.IsVariance == false;

                if (stmAppointment1 == true && stmAppointment2 == false)
                {
                    returnValue = -1;
                }
                else if (stmAppointment1 == false && stmAppointment2 == true)
                {
                    returnValue = 1;
                }
                else
                {
                    Appointment appointment1 = x.RecurringAppointmentRoot ?? x;
                    Appointment appointment2 = y.RecurringAppointmentRoot ?? y;

                    returnValue = appointment1.StartDateTime.CompareTo(appointment2.StartDateTime);
                    if (returnValue == 0)
                    {
                        returnValue = AlphanumericComparatorFast.CompareStrings(x.Subject, y.Subject);
                        if (returnValue == 0)
                        {
                            returnValue = x.StartDateTime.CompareTo(y.StartDateTime);
                        }
                    }
                }
                return returnValue;
            }
        }
    }
}
