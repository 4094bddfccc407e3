using System;
using System.Windows.Forms;

namespace VideoOS.Central.ClientControl.Dialogs.Config.Alarm
{
    partial class DialogSelectRecurrence
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Infragistics.Win.UltraWinSchedule.Appointment appointment;
        private Infragistics.Win.UltraWinSchedule.AppointmentRecurrence recurrence;

        internal static readonly System.TimeSpan defaultOccurrenceDuration = System.TimeSpan.Zero;
        internal static readonly System.DateTime defaultOccurrenceStartTime = System.DateTime.MinValue;
        internal static readonly int defaultPatternDayOfMonth = 0;
        internal static readonly Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek defaultPatternDaysOfWeek = (Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek)(0);
        internal static readonly Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency defaultPatternFrequency = Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly;
        internal static readonly int defaultPatternInterval = 1;
        internal static readonly int defaultPatternMonthOfYear = 0;
        internal static readonly Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth defaultPatternOccurrenceOfDayInMonth = (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)(0);
        internal static readonly System.DateTime defaultRangeEndDate = System.DateTime.MinValue;
        internal static readonly System.DateTime defaultRangeStartDate = System.DateTime.MinValue;
        internal static readonly Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit defaultRangeLimit = Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.NoEndDate;
        internal static readonly int defaultRangeMaxOccurrences = 10;
        internal static readonly Infragistics.Win.UltraWinSchedule.RecurrencePatternType defaultPatternType = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth;

        private System.Resources.ResourceManager resMan;

        private bool suspendUpdate;

        private VideoOS.Central.ClientControl.Util.TimeSpanTxt timeSpanTxt;
        private object app;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.lblSepLight = new Infragistics.Win.Misc.UltraLabel();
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
            resources.ApplyResources(valueListItem59, "valueListItem59");
            valueListItem59.ForceApplyResources = "";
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
            this.fraRecurrenceRange.Controls.Add(this.dtpRangeEndDate);
            this.fraRecurrenceRange.Controls.Add(this.lblRangeMaxOccurrences);
            this.fraRecurrenceRange.Controls.Add(this.txtRangeMaxOccurrences);
            this.fraRecurrenceRange.Controls.Add(this.dtpRangeStartDate);
            this.fraRecurrenceRange.Controls.Add(this.lblRangeStartDate);
            this.fraRecurrenceRange.Controls.Add(this.optRangeLimit);
            resources.ApplyResources(this.fraRecurrenceRange, "fraRecurrenceRange");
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
            // 
            // fraRecurrencePattern
            // 
            this.fraRecurrencePattern.Controls.Add(this.patternTabControl);
            this.fraRecurrencePattern.Controls.Add(this.optPatternFrequency);
            this.fraRecurrencePattern.Controls.Add(this.lblSepDark);
            this.fraRecurrencePattern.Controls.Add(this.lblSepLight);
            resources.ApplyResources(this.fraRecurrencePattern, "fraRecurrencePattern");
            this.fraRecurrencePattern.Name = "fraRecurrencePattern";
            this.fraRecurrencePattern.TabStop = false;
            this.fraRecurrencePattern.Enter += new System.EventHandler(this.fraRecurrencePattern_Enter);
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
            resources.ApplyResources(valueListItem64, "valueListItem64");
            valueListItem64.ForceApplyResources = "";
            resources.ApplyResources(valueListItem65, "valueListItem65");
            valueListItem65.ForceApplyResources = "";
            resources.ApplyResources(valueListItem66, "valueListItem66");
            valueListItem66.ForceApplyResources = "";
            resources.ApplyResources(valueListItem67, "valueListItem67");
            valueListItem67.ForceApplyResources = "";
            this.optPatternFrequency.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem64,
            valueListItem65,
            valueListItem66,
            valueListItem67});
            this.optPatternFrequency.ItemSpacingVertical = 15;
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
            // lblSepLight
            // 
            this.lblSepLight.BackColorInternal = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.lblSepLight, "lblSepLight");
            this.lblSepLight.Name = "lblSepLight";
            // 
            // fraAppointmentTime
            // 
            this.fraAppointmentTime.Controls.Add(this.cboOccurrenceDuration);
            this.fraAppointmentTime.Controls.Add(this.lblOccurrenceDuration);
            this.fraAppointmentTime.Controls.Add(this.cboEndTime);
            this.fraAppointmentTime.Controls.Add(this.lblEndTime);
            this.fraAppointmentTime.Controls.Add(this.cboOccurrenceStartTime);
            this.fraAppointmentTime.Controls.Add(this.lblOccurrenceStartTime);
            resources.ApplyResources(this.fraAppointmentTime, "fraAppointmentTime");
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
            this.calendarLook.ViewStyle = Infragistics.Win.UltraWinSchedule.ViewStyle.Office2007;
            // 
            // DialogSelectRecurrence
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.fraRecurrenceRange);
            this.Controls.Add(this.fraRecurrencePattern);
            this.Controls.Add(this.fraAppointmentTime);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "DialogSelectRecurrence";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DialogSelectRecurrence_HelpRequested);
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
            this.ResumeLayout(false);

        }
        #endregion

        #region Accessors

        internal System.DateTime OccurrenceStartTime
        {
            get
            {
                System.DateTime startTime = System.DateTime.Parse(this.cboOccurrenceStartTime.Text);
                System.DateTime rangeStartDate = this.RangeStartDate;
                return new System.DateTime(rangeStartDate.Year, rangeStartDate.Month, rangeStartDate.Day, startTime.Hour, startTime.Minute, 0);
            }
            set
            {
                this.cboOccurrenceStartTime.Text = value.ToString(Util.Utilities.TimeFormatString);
            }
        }

        internal System.TimeSpan OccurrenceDuration
        {
            get
            {
                System.TimeSpan dtPicked = System.TimeSpan.Zero;
                String val = this.cboOccurrenceDuration.Text;
                if (this.cboOccurrenceDuration.SelectedItem != null)
                    val = this.cboOccurrenceDuration.SelectedItem.ToString();
                VideoOS.Central.ClientControl.Util.Utilities.ParseTimeSpan(val, this.timeSpanTxt, out dtPicked);
                return dtPicked;
            }
            set
            {
                this.cboOccurrenceDuration.Text = VideoOS.Central.ClientControl.Util.Utilities.FormatTimeSpan(value, this.timeSpanTxt, false);
            }
        }

        internal System.DateTime RangeStartDate
        {
            get
            {
                return (System.DateTime)this.dtpRangeStartDate.Value;
            }
            set
            {
                this.dtpRangeStartDate.Value = value;
            }
        }

        internal System.DateTime RangeEndDate
        {
            get
            {
                return (System.DateTime)this.dtpRangeEndDate.Value;
            }
            set
            {
                this.dtpRangeEndDate.Value = value;
            }
        }

        internal Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit RangeLimit
        {
            get
            {
                return (Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit)this.optRangeLimit.Value;
            }
            set
            {
                this.optRangeLimit.Value = value;
            }
        }

        internal int RangeMaxOccurrences
        {
            get
            {
                return System.Convert.ToInt32(this.txtRangeMaxOccurrences.Text);
            }
            set
            {
                this.txtRangeMaxOccurrences.Text = value.ToString();
            }
        }

        internal Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency PatternFrequency
        {
            get
            {
                return (Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency)this.optPatternFrequency.Value;
            }
            set
            {
                this.optPatternFrequency.Value = value;
            }
        }

        internal Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek PatternDaysOfWeek
        {
            get
            {
                if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily)
                {
                    return (Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek)this.optPatternDaysOfWeek_Daily.Value;
                }
                else if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly)
                {
                    Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek patternDaysOfWeek = (Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek)0;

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
                    Infragistics.Win.ValueListItem valueListItem = ((Infragistics.Win.ValueListItem)(this.cboDayOfWeekMonthly.SelectedItem));
                    if (valueListItem == null)
                        return (Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek)0;
                    return (Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek)valueListItem.DataValue;
                }
                else if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly)
                {
                    Infragistics.Win.ValueListItem valueListItem = ((Infragistics.Win.ValueListItem)(this.cboDayOfWeekYearly.SelectedItem));
                    if (valueListItem == null)
                        return (Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek)0;
                    return (Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek)valueListItem.DataValue;
                }
                else
                {
                    return (Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek)0;
                }
            }
            set
            {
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
                    this.chkSunday.Checked = false;
                    this.chkMonday.Checked = false;
                    this.chkTuesday.Checked = false;
                    this.chkWednesday.Checked = false;
                    this.chkThursday.Checked = false;
                    this.chkFriday.Checked = false;
                    this.chkSaturday.Checked = false;

                    Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek daysOfWeek = value;
                    if ((daysOfWeek & Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Sunday) == Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Sunday)
                    {
                        this.chkSunday.Checked = true;
                    }
                    if ((daysOfWeek & Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Monday) == Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Monday)
                    {
                        this.chkMonday.Checked = true;
                    }
                    if ((daysOfWeek & Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Tuesday) == Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Tuesday)
                    {
                        this.chkTuesday.Checked = true;
                    }
                    if ((daysOfWeek & Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Wednesday) == Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Wednesday)
                    {
                        this.chkWednesday.Checked = true;
                    }
                    if ((daysOfWeek & Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Thursday) == Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Thursday)
                    {
                        this.chkThursday.Checked = true;
                    }
                    if ((daysOfWeek & Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Friday) == Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Friday)
                    {
                        this.chkFriday.Checked = true;
                    }
                    if ((daysOfWeek & Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Saturday) == Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Saturday)
                    {
                        this.chkSaturday.Checked = true;
                    }
                }
                else if ((this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly) ||
                    (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly))
                {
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

        internal int PatternInterval
        {
            get
            {
                string patternIntervalStr = string.Empty;

                switch (this.PatternFrequency)
                {
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily:
                        {
                            patternIntervalStr = this.txtPatternIntervalDaily.Text;
                            break;
                        }
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly:
                        {
                            patternIntervalStr = this.txtPatternIntervalWeekly.Text;
                            break;
                        }
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly:
                        {
                            if (this.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth)
                            {
                                patternIntervalStr = this.txtPatternIntervalExplicitMonthly.Text;
                            }
                            else
                            {
                                patternIntervalStr = this.txtPatternIntervalCalculatedMonthly.Text;
                            }
                            break;
                        }
                }

                return System.Convert.ToInt32(patternIntervalStr);
            }
            set
            {
                System.String strVal = value.ToString();
                switch (this.PatternFrequency)
                {
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily:
                        {
                            this.txtPatternIntervalDaily.Text = strVal;
                            break;
                        }
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly:
                        {
                            this.txtPatternIntervalWeekly.Text = strVal;
                            break;
                        }
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly:
                        {
                            this.txtPatternIntervalExplicitMonthly.Text = strVal;
                            this.txtPatternIntervalCalculatedMonthly.Text = strVal;
                            break;
                        }
                }
            }
        }

        internal Infragistics.Win.UltraWinSchedule.RecurrencePatternType PatternType
        {
            get
            {
                switch (this.PatternFrequency)
                {
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly:
                        {
                            return (Infragistics.Win.UltraWinSchedule.RecurrencePatternType)this.optPatternType_Monthly.Value;
                        }

                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly:
                        {
                            return (Infragistics.Win.UltraWinSchedule.RecurrencePatternType)this.optPatternType_Yearly.Value;
                        }

                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily:
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly:
                    default:
                        {
                            return VideoOS.Central.ClientControl.Dialogs.Config.Alarm.DialogSelectRecurrence.defaultPatternType;
                        }
                }
            }
            set
            {
                switch (this.PatternFrequency)
                {
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly:
                        {
                            this.optPatternType_Monthly.Value = value;
                            break;
                        }

                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly:
                        {
                            this.optPatternType_Yearly.Value = value;
                            break;
                        }

                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily:
                    case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly:
                    default:
                        {
                            break;
                        }
                }
            }
        }

        internal int PatternDayOfMonth
        {
            get
            {
                if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly)
                {
                    return System.Convert.ToInt32(this.txtPatternDayOfMonthMonthly.Text);
                }
                else if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly)
                {
                    return System.Convert.ToInt32(this.txtPatternDayOfMonthYearly.Text);
                }
                else
                {
                    return VideoOS.Central.ClientControl.Dialogs.Config.Alarm.DialogSelectRecurrence.defaultPatternDayOfMonth;
                }
            }
            set
            {
                if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly)
                {
                    this.txtPatternDayOfMonthMonthly.Text = value.ToString();
                }
                else if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly)
                {
                    this.txtPatternDayOfMonthYearly.Text = value.ToString();
                }
            }
        }

        internal Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth PatternOccurrenceOfDayInMonth
        {
            get
            {
                if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly)
                {
                    Infragistics.Win.ValueListItem valueListItem = ((Infragistics.Win.ValueListItem)(this.cboOccurrenceOfDayInMonthMonthly.SelectedItem));
                    if (valueListItem == null)
                        return (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)0;
                    return (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)valueListItem.DataValue;
                }
                else if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly)
                {
                    Infragistics.Win.ValueListItem valueListItem = ((Infragistics.Win.ValueListItem)(this.cboOccurrenceOfDayInMonthYearly.SelectedItem));
                    if (valueListItem == null)
                        return (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)0;
                    return (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)valueListItem.DataValue;
                }
                else
                {
                    return (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)0;
                }

            }
            set
            {
                System.Int32 val = ((System.Int32)value - 1);
                if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly)
                {
                    this.cboOccurrenceOfDayInMonthMonthly.SelectedIndex = val;
                }
                else if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly)
                {
                    this.cboOccurrenceOfDayInMonthYearly.SelectedIndex = val;
                }
            }
        }

        internal int PatternMonthOfYear
        {
            get
            {
                if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly)
                {
                    if (this.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth)
                    {
                        return (this.cboMonthOfYearExplicitYearly.SelectedIndex + 1);
                    }
                    else
                    {
                        return (this.cboMonthOfYearCalculatedYearly.SelectedIndex + 1);
                    }
                }
                else
                {
                    return VideoOS.Central.ClientControl.Dialogs.Config.Alarm.DialogSelectRecurrence.defaultPatternMonthOfYear;
                }
            }
            set
            {
                if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly)
                {
                    this.cboMonthOfYearExplicitYearly.SelectedIndex = (value - 1);
                    this.cboMonthOfYearCalculatedYearly.SelectedIndex = (value - 1);
                }
            }
        }

        #endregion

        #region Private methods

        private void PopulateStartTimeCombo()
        {
            this.cboOccurrenceStartTime.Items.Clear();
            System.DateTime start = System.DateTime.Today.Date;
            for (int i = 0; i < 48; i++)
            {
                this.cboOccurrenceStartTime.Items.Add(start.ToString(VideoOS.Central.ClientControl.Util.Utilities.TimeFormatString));
                start = start.Add(new System.TimeSpan(0, 30, 0));
            }
        }

        private void PopulateEndTimeCombo()
        {
            this.cboEndTime.Items.Clear();
            System.DateTime start = System.DateTime.Today.Date;
            for (int i = 0; i < 48; i++)
            {
                this.cboEndTime.Items.Add(start.ToString(VideoOS.Central.ClientControl.Util.Utilities.TimeFormatString));
                start = start.Add(new System.TimeSpan(0, 30, 0));
            }
        }

        private void PopulateDurationCombo()
        {
            this.cboOccurrenceDuration.Items.Clear();
            this.cboOccurrenceDuration.Items.Add(15 + " " + timeSpanTxt.Minutes);
            this.cboOccurrenceDuration.Items.Add(30 + " " + timeSpanTxt.Minutes);
            this.cboOccurrenceDuration.Items.Add(45 + " " + timeSpanTxt.Minutes);
            this.cboOccurrenceDuration.Items.Add(1 + " " + timeSpanTxt.Hour);
            this.cboOccurrenceDuration.Items.Add(2 + " " + timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add(3 + " " + timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add(4 + " " + timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add(5 + " " + timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add(6 + " " + timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add(7 + " " + timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add(8 + " " + timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add(9 + " " + timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add(10 + " " + timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add(11 + " " + timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add(12 + " " + timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add(18 + " " + timeSpanTxt.Hours);
            this.cboOccurrenceDuration.Items.Add(1 + " " + timeSpanTxt.Day);
            this.cboOccurrenceDuration.Items.Add(2 + " " + timeSpanTxt.Days);
            this.cboOccurrenceDuration.Items.Add(3 + " " + timeSpanTxt.Days);
            this.cboOccurrenceDuration.Items.Add(4 + " " + timeSpanTxt.Days);
            this.cboOccurrenceDuration.Items.Add(1 + " " + timeSpanTxt.Week);
        }

        private void SetDaysOfWeekCombosValues()
        {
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

        private void SetOccurrenceOfDayInMonthCombosValues()
        {
            this.cboOccurrenceOfDayInMonthMonthly.Items[0].DataValue = (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)1;
            this.cboOccurrenceOfDayInMonthMonthly.Items[1].DataValue = (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)2;
            this.cboOccurrenceOfDayInMonthMonthly.Items[2].DataValue = (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)3;
            this.cboOccurrenceOfDayInMonthMonthly.Items[3].DataValue = (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)4;
            this.cboOccurrenceOfDayInMonthMonthly.Items[4].DataValue = (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)5;
            this.cboOccurrenceOfDayInMonthYearly.Items[0].DataValue = (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)1;
            this.cboOccurrenceOfDayInMonthYearly.Items[1].DataValue = (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)2;
            this.cboOccurrenceOfDayInMonthYearly.Items[2].DataValue = (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)3;
            this.cboOccurrenceOfDayInMonthYearly.Items[3].DataValue = (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)4;
            this.cboOccurrenceOfDayInMonthYearly.Items[4].DataValue = (Infragistics.Win.UltraWinSchedule.RecurrencePatternOccurrenceOfDayInMonth)5;
        }

        private void SetOptionSetValues()
        {
            this.optPatternFrequency.Items[0].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily;
            this.optPatternFrequency.Items[1].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly;
            this.optPatternFrequency.Items[2].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly;
            this.optPatternFrequency.Items[3].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly;

            this.optRangeLimit.Items[0].DataValue = Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.NoEndDate;
            this.optRangeLimit.Items[1].DataValue = Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndAfter;
            this.optRangeLimit.Items[2].DataValue = Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndByDate;

            this.optPatternDaysOfWeek_Daily.Items[0].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.All;
            this.optPatternDaysOfWeek_Daily.Items[1].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.Weekdays;

            this.optPatternType_Monthly.Items[0].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth;
            this.optPatternType_Monthly.Items[1].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.CalculatedDayOfMonth;

            this.optPatternType_Yearly.Items[0].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth;
            this.optPatternType_Yearly.Items[1].DataValue = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.CalculatedDayOfMonth;
        }

        private void ResetRecurrencePatternValues()
        {
            if (this.suspendUpdate)
            {
                return;
            }

            switch (this.PatternFrequency)
            {
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily:
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly:
                    {
                        this.PatternInterval = VideoOS.Central.ClientControl.Dialogs.Config.Alarm.DialogSelectRecurrence.defaultPatternInterval;
                        if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily)
                        {
                            this.PatternDaysOfWeek = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.All;
                        }
                        else
                        {
                            this.PatternDaysOfWeek = VideoOS.Central.ClientControl.Util.Utilities.GetRecurrencePatternDaysOfWeekFromDayOfWeek(this.RangeStartDate.DayOfWeek);
                        }
                        break;
                    }
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly:
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly:
                    {
                        if (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly)
                        {
                            this.PatternInterval = VideoOS.Central.ClientControl.Dialogs.Config.Alarm.DialogSelectRecurrence.defaultPatternInterval;
                        }
                        else
                        {
                            this.PatternMonthOfYear = this.RangeStartDate.Month;
                        }
                        this.PatternDayOfMonth = this.RangeStartDate.Day;
                        this.PatternOccurrenceOfDayInMonth = VideoOS.Central.ClientControl.Util.Utilities.GetOccurrenceOfDayInMonth(this.RangeStartDate);
                        this.PatternDaysOfWeek = VideoOS.Central.ClientControl.Util.Utilities.GetRecurrencePatternDaysOfWeekFromDayOfWeek(this.RangeStartDate.DayOfWeek);
                        this.PatternType = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth;
                        break;
                    }
            }
        }

        private void updateEndTime()
        {
            if (suspendUpdate)
                return;

            this.cboEndTime.Clear();
            try
            {
                DateTime occurrenceStart = DateTime.Parse(this.cboOccurrenceStartTime.Text);
                TimeSpan duration = TimeSpan.Zero;
                if (VideoOS.Central.ClientControl.Util.Utilities.ParseTimeSpan(this.cboOccurrenceDuration.Text, timeSpanTxt, out duration))
                {
                    this.cboEndTime.Text = occurrenceStart.Add(duration).ToString(VideoOS.Central.ClientControl.Util.Utilities.TimeFormatString);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Validates the dialog fields, shows the error message and focuses the first control which fails validation.
        /// </summary>
        /// <returns>true if all fields are valid, false otherwise</returns>
        private bool ValidateDialogFields()
        {
            Control failingControl = this.FindFirstFailingControl();
            string errorString = resMan.GetString("InvalidPattern");
            if (failingControl == null)
            {
                failingControl = this.CrossValidateFields(ref errorString);
            }

            if (failingControl != null)
            {
                if (errorString != string.Empty)
                {
                    VideoOS.Central.ClientControl.ExceptionDialog.Utils.ShowMessageAsError(resMan.GetString("MsgBoxHeader"), errorString, this);
                }
                failingControl.Select();

                Infragistics.Win.UltraWinEditors.UltraTextEditor textEditor = failingControl as Infragistics.Win.UltraWinEditors.UltraTextEditor;
                Infragistics.Win.UltraWinEditors.UltraComboEditor comboEditor = failingControl as Infragistics.Win.UltraWinEditors.UltraComboEditor;
                if (textEditor != null)
                {
                    textEditor.SelectAll();
                }
                else if ((comboEditor != null) && (comboEditor.DropDownStyle == Infragistics.Win.DropDownStyle.DropDown))
                {
                    comboEditor.SelectAll();
                }
            }

            return failingControl == null;
        }

        /// <summary>
        /// Gets the first control in the dialog which fails local validation.
        /// </summary>
        /// <returns>The first control which fails validation</returns>
        private Control FindFirstFailingControl()
        {
            if (!VideoOS.Central.ClientControl.Util.Utilities.ValidateTime(this.cboOccurrenceStartTime.Text))
            {
                return this.cboOccurrenceStartTime;
            }

            if ((this.cboEndTime.Enabled == true) && (!VideoOS.Central.ClientControl.Util.Utilities.ValidateTime(this.cboEndTime.Text)))
            {
                return this.cboEndTime;
            }

            if (!VideoOS.Central.ClientControl.Util.Utilities.ValidateDuration(this.cboOccurrenceDuration.Text, timeSpanTxt))
            {
                return this.cboOccurrenceDuration;
            }

            switch (this.PatternFrequency)
            {
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily:
                    {
                        if ((this.PatternDaysOfWeek == Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.All) && (!VideoOS.Central.ClientControl.Util.Utilities.ValidateInt(this.txtPatternIntervalDaily.Text, 1, 999)))
                        {
                            return this.txtPatternIntervalDaily;
                        }
                        break;
                    }

                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly:
                    {
                        if (!VideoOS.Central.ClientControl.Util.Utilities.ValidateInt(this.txtPatternIntervalWeekly.Text, 1, 99))
                        {
                            return this.txtPatternIntervalWeekly;
                        }
                        break;
                    }
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly:
                    {
                        if (this.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth)
                        {
                            if (!VideoOS.Central.ClientControl.Util.Utilities.ValidateInt(this.txtPatternDayOfMonthMonthly.Text, 1, 31))
                            {
                                return this.txtPatternDayOfMonthMonthly;
                            }
                            if (!VideoOS.Central.ClientControl.Util.Utilities.ValidateInt(this.txtPatternIntervalExplicitMonthly.Text, 1, 99))
                            {
                                return this.txtPatternIntervalExplicitMonthly;
                            }
                        }
                        else if (this.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.CalculatedDayOfMonth)
                        {
                            if (!VideoOS.Central.ClientControl.Util.Utilities.ValidateInt(this.txtPatternIntervalCalculatedMonthly.Text, 1, 99))
                            {
                                return this.txtPatternIntervalCalculatedMonthly;
                            }
                        }
                        break;
                    }
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly:
                    {
                        if (this.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth)
                        {
                            if (!VideoOS.Central.ClientControl.Util.Utilities.ValidateInt(this.txtPatternDayOfMonthYearly.Text, 1, 31))
                            {
                                return this.txtPatternDayOfMonthYearly;
                            }
                        }
                        break;
                    }
            }

            if (!VideoOS.Central.ClientControl.Util.Utilities.ValidateDate(this.dtpRangeStartDate))
            {
                return this.dtpRangeStartDate;
            }

            switch (this.RangeLimit)
            {
                case Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndAfter:
                    {
                        if (!VideoOS.Central.ClientControl.Util.Utilities.ValidateInt(this.txtRangeMaxOccurrences.Text, 1, 999))
                        {
                            return this.txtRangeMaxOccurrences;
                        }
                        break;
                    }

                case Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndByDate:
                    {
                        if (!VideoOS.Central.ClientControl.Util.Utilities.ValidateDate(this.dtpRangeEndDate))
                        {
                            return this.dtpRangeEndDate;
                        }
                        break;
                    }
            }

            return null;
        }

        /// <summary>
        /// Validates the settings of the recurrence-pattern for the appointment against each other.
        /// </summary>
        ///<remarks> 
        /// The error message, if any, is returned in errorString.
        /// </remarks>
        /// <returns>The control which fails validation, or null if the pattern is valid</returns>
        private Control CrossValidateFields(ref string errorString)
        {
            if (this.RangeLimit == Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndByDate)
            {
                if (System.DateTime.Compare(this.RangeStartDate, this.RangeEndDate) >= 0)
                {
                    errorString = resMan.GetString("ProblemRangeDate");
                    return this.dtpRangeEndDate;
                }
            }

            System.TimeSpan length = new System.TimeSpan(0);
            switch (this.PatternFrequency)
            {
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Daily:
                    {
                        if (this.PatternDaysOfWeek == Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.All)
                        {
                            length = new System.TimeSpan(this.PatternInterval, 0, 0, 0);
                        }
                        else
                        {
                            length = new System.TimeSpan(1, 0, 0, 0);
                        }
                        break;
                    }

                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Weekly:
                    {
                        length = VideoOS.Central.ClientControl.Util.Utilities.GetShortestDurationFromDaysOfWeek(this.PatternDaysOfWeek);
                        System.TimeSpan lengthForAll = new System.TimeSpan(7, 0, 0, 0);
                        if (length.TotalMinutes == lengthForAll.TotalMinutes)
                        {
                            length = lengthForAll;
                        }
                        break;
                    }

                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly:
                    {
                        if (this.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth)
                        {
                            length = new System.TimeSpan(this.PatternInterval * 28, 0, 0, 0);
                        }
                        else if (this.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.CalculatedDayOfMonth)
                        {
                            length = new System.TimeSpan(this.PatternInterval * 28, 0, 0, 0);
                        }
                        break;
                    }
                case Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly:
                    {
                        length = new System.TimeSpan(365, 0, 0, 0);
                        break;
                    }
            }

            if (length.TotalMinutes < this.OccurrenceDuration.TotalMinutes)
            {
                errorString = resMan.GetString("ProblemDurationCannotExceedFrequency");
                return this.cboOccurrenceDuration;
            }

            if ((this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly) && (this.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth))
            {
                if (this.PatternDayOfMonth > 28)
                {
                    int lastDay = 0;
                    switch (this.PatternMonthOfYear)
                    {
                        case 1:
                            lastDay = 31;
                            break;
                        case 2:
                            lastDay = 28;
                            break;
                        case 3:
                            lastDay = 31;
                            break;
                        case 4:
                            lastDay = 30;
                            break;
                        case 5:
                            lastDay = 31;
                            break;
                        case 6:
                            lastDay = 30;
                            break;
                        case 7:
                            lastDay = 31;
                            break;
                        case 8:
                            lastDay = 31;
                            break;
                        case 9:
                            lastDay = 30;
                            break;
                        case 10:
                            lastDay = 31;
                            break;
                        case 11:
                            lastDay = 30;
                            break;
                        case 12:
                            lastDay = 31;
                            break;
                    }

                    if (this.PatternDayOfMonth > lastDay)
                    {
                        errorString = resMan.GetString("InvalidPattern");
                        return this.txtPatternDayOfMonthYearly;
                    }
                }
            }
            else if ((this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly) && (this.PatternType == Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth))
            {
                if (this.PatternDayOfMonth > 28)
                {
                    errorString = string.Empty;
                    System.Windows.Forms.DialogResult res = VideoOS.Central.ClientControl.ExceptionDialog.Utils.ShowMessageOKCancelButton(resMan.GetString("MsgBoxHeader"), resMan.GetString("WarningPatternDayOfMonthExceeds28"), this);
                    if (res == System.Windows.Forms.DialogResult.Cancel)
                    {
                        if (this.PatternFrequency != Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly)
                        {
                            return this.txtPatternDayOfMonthYearly;
                        }
                        else
                        {
                            return this.txtPatternDayOfMonthMonthly;
                        }
                    }
                }
            }

            return null; //validation passed
        }

        #endregion

        #region Event Handlers
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                bool success = this.ValidateDialogFields();
                if (success)
                {
                    Infragistics.Win.UltraWinSchedule.AppointmentRecurrence localRecurrence = new Infragistics.Win.UltraWinSchedule.AppointmentRecurrence();
                    localRecurrence.InitializeFromAppointment(this.appointment);

                    localRecurrence.PatternFrequency = this.PatternFrequency;

                    localRecurrence.PatternDaysOfWeek = this.PatternDaysOfWeek;

                    bool isMonthly = (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Monthly);
                    bool isYearly = (this.PatternFrequency == Infragistics.Win.UltraWinSchedule.RecurrencePatternFrequency.Yearly);

                    if (isMonthly || isYearly)
                    {
                        localRecurrence.PatternDayOfMonth = this.PatternDayOfMonth;

                        localRecurrence.PatternOccurrenceOfDayInMonth = this.PatternOccurrenceOfDayInMonth;

                        localRecurrence.PatternType = this.PatternType;
                    }

                    if (!isYearly)
                    {
                        localRecurrence.PatternInterval = this.PatternInterval;
                    }
                    else
                    {
                        localRecurrence.PatternMonthOfYear = this.PatternMonthOfYear;
                    }

                    localRecurrence.OccurrenceStartTime = this.OccurrenceStartTime;

                    localRecurrence.OccurrenceDuration = this.OccurrenceDuration;

                    localRecurrence.RangeStartDate = this.RangeStartDate;


                    localRecurrence.RangeLimit = this.RangeLimit;
                    if (this.RangeLimit == Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndByDate)
                    {
                        localRecurrence.RangeEndDate = this.RangeEndDate;
                    }
                    if (this.RangeLimit == Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndAfter)
                    {
                        localRecurrence.RangeMaxOccurrences = this.RangeMaxOccurrences;
                    }

                    // Actually change the recurrence settings
                    this.recurrence.InitializeFrom(localRecurrence, false);

                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
            catch (Exception)
            {
                VideoOS.Central.ClientControl.ExceptionDialog.Utils.ShowMessageAsWarning(VideoOS.Central.ClientControl.Resources.Strings.ERROR, resMan.GetString("ProblemSettingPattern"), this);
            }
        }

        private void optPatternFrequency_ValueChanged(object sender, System.EventArgs e)
        {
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

            this.ResetRecurrencePatternValues();
        }

        private void txtAndCombo_ValueChanged(object sender, System.EventArgs e)
        {
            if (sender == this.txtPatternIntervalDaily)
            {
                this.PatternDaysOfWeek = Infragistics.Win.UltraWinSchedule.RecurrencePatternDaysOfWeek.All;
            }
            else if (sender == this.txtRangeMaxOccurrences)
            {
                this.RangeLimit = Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndAfter;
            }
            else if (sender == this.dtpRangeEndDate)
            {
                this.RangeLimit = Infragistics.Win.UltraWinSchedule.RecurrenceRangeLimit.EndByDate;

            }
            else if ((sender == this.txtPatternIntervalExplicitMonthly) || (sender == this.txtPatternDayOfMonthMonthly))
            {
                this.PatternType = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth;
            }
            else if ((sender == this.cboOccurrenceOfDayInMonthMonthly) || (sender == this.cboDayOfWeekMonthly) || (sender == this.txtPatternIntervalCalculatedMonthly))
            {
                this.PatternType = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.CalculatedDayOfMonth;
            }
            else if ((sender == this.cboMonthOfYearExplicitYearly) || (sender == this.txtPatternDayOfMonthYearly))
            {
                this.PatternType = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.ExplicitDayOfMonth;
            }
            else if ((sender == this.cboOccurrenceOfDayInMonthYearly) || (sender == this.cboDayOfWeekYearly) || (sender == this.cboMonthOfYearCalculatedYearly))
            {
                this.PatternType = Infragistics.Win.UltraWinSchedule.RecurrencePatternType.CalculatedDayOfMonth;
            }

            if (sender == this.cboOccurrenceStartTime || sender == this.cboOccurrenceDuration)
            {
                this.updateEndTime();
            }
        }

        private void fraRecurrencePattern_Enter(object sender, System.EventArgs e)
        {
        }

        #region Help
        private void ShowHelp()
        {
            VideoOS.Central.ClientControl.Shared.SharedGUIdata.Instance.HelpRequested(this);
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            ShowHelp();
        }

        private void DialogSelectRecurrence_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            ShowHelp();
            hlpevent.Handled = true;
        }
        #endregion

        #endregion

        #region Dialog controls
        private System.Windows.Forms.GroupBox fraRecurrenceRange;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo dtpRangeEndDate;
        private Infragistics.Win.Misc.UltraLabel lblRangeMaxOccurrences;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtRangeMaxOccurrences;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo dtpRangeStartDate;
        private Infragistics.Win.Misc.UltraLabel lblRangeStartDate;	
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optRangeLimit;

        private System.Windows.Forms.GroupBox fraRecurrencePattern;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optPatternFrequency;
        private Infragistics.Win.Misc.UltraLabel lblSepDark;
        private Infragistics.Win.Misc.UltraLabel lblSepLight;

        private System.Windows.Forms.GroupBox fraAppointmentTime;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboOccurrenceDuration;
        private Infragistics.Win.Misc.UltraLabel lblOccurrenceDuration;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboEndTime;
        private Infragistics.Win.Misc.UltraLabel lblEndTime;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboOccurrenceStartTime;
        private Infragistics.Win.Misc.UltraLabel lblOccurrenceStartTime;

        private Infragistics.Win.UltraWinSchedule.UltraCalendarLook calendarLook;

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
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPatternIntervalCalculatedMonthly;
        private Infragistics.Win.Misc.UltraLabel lblPatternInterval3Monthly;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboDayOfWeekMonthly;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboOccurrenceOfDayInMonthMonthly;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPatternIntervalExplicitMonthly;
        private Infragistics.Win.Misc.UltraLabel lblPatternInterval2Monthly;
        private Infragistics.Win.Misc.UltraLabel lblPatternInterval1Monthly;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPatternDayOfMonthMonthly;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optPatternType_Monthly;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboMonthOfYearCalculatedYearly;
        private Infragistics.Win.Misc.UltraLabel lblCalculatedYearly;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboDayOfWeekYearly;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboOccurrenceOfDayInMonthYearly;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPatternDayOfMonthYearly;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboMonthOfYearExplicitYearly;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optPatternType_Yearly;
        #endregion
    }
}
