/*
 * A modal dialog for editing the start, end and all-day flag of the schedule Appointment the
 * caller passes in. The constructor loads localized strings and builds the controls. InitializeUI
 * then fills two half-hour time lists and copies the appointment's values into the pickers and
 * combos. On OK, each field is checked on its own and then start is checked against end. Only when
 * both checks pass are the combined date-times written back into the same appointment object and
 * DialogResult set to OK. The all-day checkbox disables the time combos and keeps their text in
 * two fields so it can be restored later.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinSchedule.CalendarCombo;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.ClientControl.Dialogs.Config;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.ClientControl.Resources;

namespace VideoOS.Central.ClientControl.Dialogs.Config.Alarm
{
    public class DialogSelectSingleTime : System.Windows.Forms.Form
    {
        #region Class members

        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkAllDayEvent;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboEndTime;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboStartTime;
        private Infragistics.Win.Misc.UltraLabel lblEndTime;
        private Infragistics.Win.Misc.UltraLabel lblStartTime;
        private Infragistics.Win.Misc.UltraLabel lblStatus;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnOk;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo dtpEndDate;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo dtpStartDate;

        private System.ComponentModel.Container components = null;
        private object app;

        private Appointment appointment;
        private UltraCalendarInfo calendarInfo;

        private System.Resources.ResourceManager resMan;
        /// <summary>
        /// Hold the time-combo text while the all-day box is checked. They are filled from the
        /// appointment in InitializeUI and refreshed on each check.
        /// </summary>
        private string saveStartTime;
        private string saveEndTime;
        #endregion

        #region Constructor

        public DialogSelectSingleTime(Appointment appointment, UltraCalendarInfo calendarInfo, object app)
        {
            this.appointment = appointment;
            this.calendarInfo = calendarInfo;
            this.app = app;

            // Supplies the window title and the validation messages from the TimeProfileStrings
            // resources.
            resMan = new System.Resources.ResourceManager("VideoOS.Central.ClientControl.Resources.TimeProfileStrings", this.GetType().Assembly);

            this.Tag = new VideoOS.Central.ClientControl.Util.ControlTag(70);
            InitializeComponent();

            // Must follow InitializeComponent, which sets a fixed date format that these lines
            // replace with the shared one.
            dtpStartDate.Format = VideoOS.Central.ClientControl.Util.Utilities.DateFormatString;
            dtpEndDate.Format = VideoOS.Central.ClientControl.Util.Utilities.DateFormatString;

            // A non-null CalendarInfo is taken to mean the appointment already belongs to a
            // calendar, so the title reads as an edit rather than an add. The appointment itself
            // must be non-null here.
            if (appointment.CalendarInfo != null)
            {
                this.Text = resMan.GetString("EditTime");
            }
            else
            {
                this.Text = resMan.GetString("AddSingleTime");
            }
            // Runs last because it fills controls created by InitializeComponent.
            InitializeUI();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DialogSelectSingleTime));
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton1 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton2 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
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
            ((System.ComponentModel.ISupportInitialize)(this.cboEndTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboStartTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpEndDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpStartDate)).BeginInit();
            this.SuspendLayout();
            // 
            // chkAllDayEvent
            // 
            this.chkAllDayEvent.AccessibleDescription = resources.GetString("chkAllDayEvent.AccessibleDescription");
            this.chkAllDayEvent.AccessibleName = resources.GetString("chkAllDayEvent.AccessibleName");
            this.chkAllDayEvent.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkAllDayEvent.Anchor")));
            this.chkAllDayEvent.BackColor = System.Drawing.Color.Transparent;
            this.chkAllDayEvent.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkAllDayEvent.BackgroundImage")));
            this.chkAllDayEvent.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkAllDayEvent.Dock")));
            this.chkAllDayEvent.Enabled = ((bool)(resources.GetObject("chkAllDayEvent.Enabled")));
            this.chkAllDayEvent.Font = ((System.Drawing.Font)(resources.GetObject("chkAllDayEvent.Font")));
            this.chkAllDayEvent.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkAllDayEvent.ImeMode")));
            this.chkAllDayEvent.Location = ((System.Drawing.Point)(resources.GetObject("chkAllDayEvent.Location")));
            this.chkAllDayEvent.Name = "chkAllDayEvent";
            this.chkAllDayEvent.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkAllDayEvent.RightToLeft")));
            this.chkAllDayEvent.Size = ((System.Drawing.Size)(resources.GetObject("chkAllDayEvent.Size")));
            this.chkAllDayEvent.TabIndex = ((int)(resources.GetObject("chkAllDayEvent.TabIndex")));
            this.chkAllDayEvent.Text = resources.GetString("chkAllDayEvent.Text");
            this.chkAllDayEvent.UseMnemonics = true;
            this.chkAllDayEvent.Visible = ((bool)(resources.GetObject("chkAllDayEvent.Visible")));
            this.chkAllDayEvent.CheckedChanged += new System.EventHandler(this.chkAllDayEvent_CheckedChanged);
            // 
            // cboEndTime
            // 
            this.cboEndTime.AccessibleDescription = resources.GetString("cboEndTime.AccessibleDescription");
            this.cboEndTime.AccessibleName = resources.GetString("cboEndTime.AccessibleName");
            this.cboEndTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboEndTime.Anchor")));
            this.cboEndTime.AutoSize = false;
            this.cboEndTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboEndTime.BackgroundImage")));
            this.cboEndTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboEndTime.Dock")));
            this.cboEndTime.Enabled = ((bool)(resources.GetObject("cboEndTime.Enabled")));
            this.cboEndTime.Font = ((System.Drawing.Font)(resources.GetObject("cboEndTime.Font")));
            this.cboEndTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboEndTime.ImeMode")));
            this.cboEndTime.Location = ((System.Drawing.Point)(resources.GetObject("cboEndTime.Location")));
            this.cboEndTime.Name = "cboEndTime";
            this.cboEndTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboEndTime.RightToLeft")));
            this.cboEndTime.Size = ((System.Drawing.Size)(resources.GetObject("cboEndTime.Size")));
            this.cboEndTime.TabIndex = ((int)(resources.GetObject("cboEndTime.TabIndex")));
            this.cboEndTime.Text = resources.GetString("cboEndTime.Text");
            this.cboEndTime.Visible = ((bool)(resources.GetObject("cboEndTime.Visible")));
            // 
            // cboStartTime
            // 
            this.cboStartTime.AccessibleDescription = resources.GetString("cboStartTime.AccessibleDescription");
            this.cboStartTime.AccessibleName = resources.GetString("cboStartTime.AccessibleName");
            this.cboStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboStartTime.Anchor")));
            this.cboStartTime.AutoSize = false;
            this.cboStartTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboStartTime.BackgroundImage")));
            this.cboStartTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboStartTime.Dock")));
            this.cboStartTime.Enabled = ((bool)(resources.GetObject("cboStartTime.Enabled")));
            this.cboStartTime.Font = ((System.Drawing.Font)(resources.GetObject("cboStartTime.Font")));
            this.cboStartTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboStartTime.ImeMode")));
            this.cboStartTime.Location = ((System.Drawing.Point)(resources.GetObject("cboStartTime.Location")));
            this.cboStartTime.Name = "cboStartTime";
            this.cboStartTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboStartTime.RightToLeft")));
            this.cboStartTime.Size = ((System.Drawing.Size)(resources.GetObject("cboStartTime.Size")));
            this.cboStartTime.TabIndex = ((int)(resources.GetObject("cboStartTime.TabIndex")));
            this.cboStartTime.Text = resources.GetString("cboStartTime.Text");
            this.cboStartTime.Visible = ((bool)(resources.GetObject("cboStartTime.Visible")));
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.AccessibleDescription = resources.GetString("dtpEndDate.AccessibleDescription");
            this.dtpEndDate.AccessibleName = resources.GetString("dtpEndDate.AccessibleName");
            this.dtpEndDate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dtpEndDate.Anchor")));
            this.dtpEndDate.BackColor = System.Drawing.SystemColors.Window;
            this.dtpEndDate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dtpEndDate.BackgroundImage")));
            this.dtpEndDate.DateButtonAreaVisible = false;
            this.dtpEndDate.DateButtons.Add(dateButton1);
            this.dtpEndDate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dtpEndDate.Dock")));
            this.dtpEndDate.Enabled = ((bool)(resources.GetObject("dtpEndDate.Enabled")));
            this.dtpEndDate.Font = ((System.Drawing.Font)(resources.GetObject("dtpEndDate.Font")));
            this.dtpEndDate.Format = "ddd MM/d/yyyy";
            this.dtpEndDate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dtpEndDate.ImeMode")));
            this.dtpEndDate.Location = ((System.Drawing.Point)(resources.GetObject("dtpEndDate.Location")));
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.NonAutoSizeHeight = 21;
            this.dtpEndDate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dtpEndDate.RightToLeft")));
            this.dtpEndDate.Size = ((System.Drawing.Size)(resources.GetObject("dtpEndDate.Size")));
            this.dtpEndDate.TabIndex = ((int)(resources.GetObject("dtpEndDate.TabIndex")));
            this.dtpEndDate.Visible = ((bool)(resources.GetObject("dtpEndDate.Visible")));
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.AccessibleDescription = resources.GetString("dtpStartDate.AccessibleDescription");
            this.dtpStartDate.AccessibleName = resources.GetString("dtpStartDate.AccessibleName");
            this.dtpStartDate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dtpStartDate.Anchor")));
            this.dtpStartDate.BackColor = System.Drawing.SystemColors.Window;
            this.dtpStartDate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dtpStartDate.BackgroundImage")));
            this.dtpStartDate.DateButtonAreaVisible = false;
            this.dtpStartDate.DateButtons.Add(dateButton2);
            this.dtpStartDate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dtpStartDate.Dock")));
            this.dtpStartDate.Enabled = ((bool)(resources.GetObject("dtpStartDate.Enabled")));
            this.dtpStartDate.Font = ((System.Drawing.Font)(resources.GetObject("dtpStartDate.Font")));
            this.dtpStartDate.Format = "ddd MM/d/yyyy";
            this.dtpStartDate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dtpStartDate.ImeMode")));
            this.dtpStartDate.Location = ((System.Drawing.Point)(resources.GetObject("dtpStartDate.Location")));
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.NonAutoSizeHeight = 21;
            this.dtpStartDate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dtpStartDate.RightToLeft")));
            this.dtpStartDate.Size = ((System.Drawing.Size)(resources.GetObject("dtpStartDate.Size")));
            this.dtpStartDate.TabIndex = ((int)(resources.GetObject("dtpStartDate.TabIndex")));
            this.dtpStartDate.Visible = ((bool)(resources.GetObject("dtpStartDate.Visible")));
            // 
            // lblEndTime
            // 
            this.lblEndTime.AccessibleDescription = resources.GetString("lblEndTime.AccessibleDescription");
            this.lblEndTime.AccessibleName = resources.GetString("lblEndTime.AccessibleName");
            this.lblEndTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblEndTime.Anchor")));
            this.lblEndTime.AutoSize = ((bool)(resources.GetObject("lblEndTime.AutoSize")));
            this.lblEndTime.BackColor = System.Drawing.Color.Transparent;
            this.lblEndTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lblEndTime.BackgroundImage")));
            this.lblEndTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblEndTime.Dock")));
            this.lblEndTime.Enabled = ((bool)(resources.GetObject("lblEndTime.Enabled")));
            this.lblEndTime.Font = ((System.Drawing.Font)(resources.GetObject("lblEndTime.Font")));
            this.lblEndTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblEndTime.ImeMode")));
            this.lblEndTime.Location = ((System.Drawing.Point)(resources.GetObject("lblEndTime.Location")));
            this.lblEndTime.Name = "lblEndTime";
            this.lblEndTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblEndTime.RightToLeft")));
            this.lblEndTime.Size = ((System.Drawing.Size)(resources.GetObject("lblEndTime.Size")));
            this.lblEndTime.TabIndex = ((int)(resources.GetObject("lblEndTime.TabIndex")));
            this.lblEndTime.Text = resources.GetString("lblEndTime.Text");
            this.lblEndTime.Visible = ((bool)(resources.GetObject("lblEndTime.Visible")));
            // 
            // lblStartTime
            // 
            this.lblStartTime.AccessibleDescription = resources.GetString("lblStartTime.AccessibleDescription");
            this.lblStartTime.AccessibleName = resources.GetString("lblStartTime.AccessibleName");
            this.lblStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblStartTime.Anchor")));
            this.lblStartTime.AutoSize = ((bool)(resources.GetObject("lblStartTime.AutoSize")));
            this.lblStartTime.BackColor = System.Drawing.Color.Transparent;
            this.lblStartTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lblStartTime.BackgroundImage")));
            this.lblStartTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblStartTime.Dock")));
            this.lblStartTime.Enabled = ((bool)(resources.GetObject("lblStartTime.Enabled")));
            this.lblStartTime.Font = ((System.Drawing.Font)(resources.GetObject("lblStartTime.Font")));
            this.lblStartTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblStartTime.ImeMode")));
            this.lblStartTime.Location = ((System.Drawing.Point)(resources.GetObject("lblStartTime.Location")));
            this.lblStartTime.Name = "lblStartTime";
            this.lblStartTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblStartTime.RightToLeft")));
            this.lblStartTime.Size = ((System.Drawing.Size)(resources.GetObject("lblStartTime.Size")));
            this.lblStartTime.TabIndex = ((int)(resources.GetObject("lblStartTime.TabIndex")));
            this.lblStartTime.Text = resources.GetString("lblStartTime.Text");
            this.lblStartTime.Visible = ((bool)(resources.GetObject("lblStartTime.Visible")));
            // 
            // lblStatus
            // 
            this.lblStatus.AccessibleDescription = resources.GetString("lblStatus.AccessibleDescription");
            this.lblStatus.AccessibleName = resources.GetString("lblStatus.AccessibleName");
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblStatus.Anchor")));
            appearance1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(153)), ((System.Byte)(174)));
            appearance1.BorderColor = System.Drawing.SystemColors.ControlDark;
            appearance1.ForeColor = System.Drawing.SystemColors.HighlightText;
            appearance1.TextHAlign = Infragistics.Win.HAlign.Left;
            this.lblStatus.Appearance = appearance1;
            this.lblStatus.AutoSize = ((bool)(resources.GetObject("lblStatus.AutoSize")));
            this.lblStatus.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lblStatus.BackgroundImage")));
            this.lblStatus.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblStatus.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblStatus.Dock")));
            this.lblStatus.Enabled = ((bool)(resources.GetObject("lblStatus.Enabled")));
            this.lblStatus.Font = ((System.Drawing.Font)(resources.GetObject("lblStatus.Font")));
            this.lblStatus.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblStatus.ImeMode")));
            this.lblStatus.Location = ((System.Drawing.Point)(resources.GetObject("lblStatus.Location")));
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblStatus.RightToLeft")));
            this.lblStatus.Size = ((System.Drawing.Size)(resources.GetObject("lblStatus.Size")));
            this.lblStatus.TabIndex = ((int)(resources.GetObject("lblStatus.TabIndex")));
            this.lblStatus.Text = resources.GetString("lblStatus.Text");
            this.lblStatus.Visible = ((bool)(resources.GetObject("lblStatus.Visible")));
            this.lblStatus.WrapText = false;
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = resources.GetString("btnCancel.AccessibleDescription");
            this.btnCancel.AccessibleName = resources.GetString("btnCancel.AccessibleName");
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnCancel.Anchor")));
            this.btnCancel.AutoSize = ((bool)(resources.GetObject("btnCancel.AutoSize")));
            this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnCancel.Dock")));
            this.btnCancel.Enabled = ((bool)(resources.GetObject("btnCancel.Enabled")));
            this.btnCancel.Font = ((System.Drawing.Font)(resources.GetObject("btnCancel.Font")));
            this.btnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnCancel.ImeMode")));
            this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnCancel.RightToLeft")));
            this.btnCancel.Size = ((System.Drawing.Size)(resources.GetObject("btnCancel.Size")));
            this.btnCancel.TabIndex = ((int)(resources.GetObject("btnCancel.TabIndex")));
            this.btnCancel.Text = resources.GetString("btnCancel.Text");
            this.btnCancel.Visible = ((bool)(resources.GetObject("btnCancel.Visible")));
            // 
            // btnOk
            // 
            this.btnOk.AccessibleDescription = resources.GetString("btnOk.AccessibleDescription");
            this.btnOk.AccessibleName = resources.GetString("btnOk.AccessibleName");
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnOk.Anchor")));
            this.btnOk.AutoSize = ((bool)(resources.GetObject("btnOk.AutoSize")));
            this.btnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOk.BackgroundImage")));
            this.btnOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnOk.Dock")));
            this.btnOk.Enabled = ((bool)(resources.GetObject("btnOk.Enabled")));
            this.btnOk.Font = ((System.Drawing.Font)(resources.GetObject("btnOk.Font")));
            this.btnOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnOk.ImeMode")));
            this.btnOk.Location = ((System.Drawing.Point)(resources.GetObject("btnOk.Location")));
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnOk.RightToLeft")));
            this.btnOk.Size = ((System.Drawing.Size)(resources.GetObject("btnOk.Size")));
            this.btnOk.TabIndex = ((int)(resources.GetObject("btnOk.TabIndex")));
            this.btnOk.Text = resources.GetString("btnOk.Text");
            this.btnOk.Visible = ((bool)(resources.GetObject("btnOk.Visible")));
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // DialogSelectSingleTime
            // 
            this.AcceptButton = this.btnOk;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.btnCancel;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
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
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "DialogSelectSingleTime";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DialogSelectSingleTime_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.cboEndTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboStartTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpEndDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpStartDate)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
         
        #region Initialization

        private void InitializeUI()
        {
            PopulateStartTimeAndEndTimeCombos();

            if (appointment != null)
            {
                dtpStartDate.Value = appointment.StartDateTime;
                dtpEndDate.Value = appointment.EndDateTime;

                // Setting this to true fires chkAllDayEvent_CheckedChanged, which saves and clears
                // the combo text. The two assignments below run after that handler, so they decide
                // what unchecking the box restores.
                chkAllDayEvent.Checked = appointment.AllDayEvent;

                saveStartTime = appointment.StartDateTime.ToString(VideoOS.Central.ClientControl.Util.Utilities.TimeFormatString);
                saveEndTime = appointment.EndDateTime.ToString(VideoOS.Central.ClientControl.Util.Utilities.TimeFormatString);
                if (!appointment.AllDayEvent)
                {
                    cboStartTime.Text = saveStartTime;
                    cboEndTime.Text = saveEndTime;
                }
                // Shows the status label when the appointment already starts in the past.
                VerifyAppointmentStatus();
            }
        }

        /// <summary>
        /// Fills both combos with the same 48 entries at 30-minute steps from midnight, 00:00
        /// through 23:30, in the shared time format. Clearing first keeps a repeated call from
        /// duplicating entries.
        /// </summary>
        private void PopulateStartTimeAndEndTimeCombos()
        {
            cboStartTime.Items.Clear();
            cboEndTime.Items.Clear();
            DateTime day = DateTime.Today.Date;
            int i;
            string str;
            for (i = 0; i < 48; i++)
            {
                str = day.ToString(VideoOS.Central.ClientControl.Util.Utilities.TimeFormatString);
                cboStartTime.Items.Add(str);
                cboEndTime.Items.Add(str);

                day = day.AddMinutes(30);
            }
        }

        private void VerifyAppointmentStatus()
        {
            // Compared against the current local time, so a start one minute ago already shows the
            // label.
            if (appointment.StartDateTime < DateTime.Now)
            {
                lblStatus.Visible = true;
            }
            else
                lblStatus.Visible = false;
        }

        // Combine start date with start time in order to produce a start datetime
        // Combine end date with end time in order to produce an end datetime
        private void FindStartAndEndTime(out DateTime start, out DateTime end)
        {
            // The casts need non-empty pickers, so callers run this only after
            // FindFirstFailingControl has accepted both dates.
            DateTime startDate = (DateTime)dtpStartDate.Value;
            DateTime endDate = (DateTime)dtpEndDate.Value;
            DateTime tempStart;
            DateTime tempEnd;

            // Taking the time from Today gives midnight, so an all-day span runs from midnight of
            // the start date to midnight of the end date.
            if (chkAllDayEvent.Checked)
            {
                tempStart = DateTime.Today;
                tempEnd = DateTime.Today;
            } 
            else
            {
                // Parses with the current culture and keeps only hour and minute, with seconds set
                // to 0. For example, "13:30" on the start date gives that day at 13:30:00.
                tempStart = DateTime.Parse(cboStartTime.Text);
                tempEnd = DateTime.Parse(cboEndTime.Text);
            }
            start = new DateTime(startDate.Year, startDate.Month, startDate.Day, tempStart.Hour, tempStart.Minute, 0);
            end = new DateTime(endDate.Year, endDate.Month, endDate.Day, tempEnd.Hour, tempEnd.Minute, 0);
        }
        #endregion

        #region Validation
        /// <summary>
        /// Returns true when no control fails. The message defaults to InvalidTime;
        /// CrossValidateFields may replace it through ref. On failure the offending control gets
        /// focus and its text is selected, and the dialog stays open.
        /// </summary>
        private bool ValidateDialogFields()
        {
            // Check for individual problems
            Control control = FindFirstFailingControl();
            string errorString = resMan.GetString("InvalidTime");

            // Check for cross field dependencies:
            if(control == null)
                control = CrossValidateFields(ref errorString); 

            if(control != null)
            {
                if(errorString != String.Empty)
                  ExceptionDialog.Utils.ShowMessageAsWarning(VideoOS.Central.ClientControl.Resources.Strings.ERROR, errorString, this);
                control.Select();

                UltraTextEditor tb = control as UltraTextEditor;
                UltraComboEditor cb = control as UltraComboEditor;

                // Text is selected only in a text editor or in a combo whose default drop-down
                // style allows typing.
                if (tb != null)
                    tb.SelectAll();
                else
                    if (cb != null && cb.DropDownStyle == Infragistics.Win.DropDownStyle.Default)
                    cb.SelectAll();
            }
            return (control == null);
        }

        /// <summary>
        /// Checks fields in screen order: start date, start time, end date, end time. The first
        /// failure is returned so focus lands on the earliest bad field. Time checks are skipped
        /// for all-day events because those combos are cleared.
        /// </summary>
        private Control FindFirstFailingControl()
        {
            // Start date can not be empty or illegal
            if (!Util.Utilities.ValidateDate(dtpStartDate))
                return dtpStartDate;

            // Start time can not be empty or illegal
            if (!chkAllDayEvent.Checked)
            {
                if (!Util.Utilities.ValidateTime(cboStartTime.Text))
                    return cboStartTime;
            }

            // End date can not be empty or illegal
            if (!Util.Utilities.ValidateDate(dtpEndDate))
                return dtpEndDate;

            // End time can not be empty or illegal
            if (!chkAllDayEvent.Checked)
            {
                if (!Util.Utilities.ValidateTime(cboEndTime.Text))
                    return cboEndTime;
            }

            // No problems found
            return null;
        }

        /// <summary>
        /// Both failure cases return dtpEndDate, so the user is sent to fix the end.
        /// </summary>
        private Control CrossValidateFields(ref string errorString)
        {
            // Start date can not be after End date and time
            DateTime start;
            DateTime end;
            FindStartAndEndTime(out start, out end);

            // If all day event. Cannot use absolute times since long events will cross a day boundary
            // Use dates to compare
            if (chkAllDayEvent.Checked)
            {
                // Here start equal to end is allowed, so a one-day event with both dates the same
                // passes at midnight to midnight.
                if (DateTime.Compare(start, end) > 0)
                {
                    errorString = resMan.GetString("ProblemWithDates");
                    return dtpEndDate;
                }
            }
            else
                if (DateTime.Compare(start, end) >= 0)
            {
                // For timed events equal values fail too, so 09:00 to 09:00 on the same day is
                // rejected.
                errorString = resMan.GetString("ProblemWithDates");
                return dtpEndDate;
            }
            return null;
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Text is saved before Clear so that unchecking can put back the times the user had
        /// chosen.
        /// </summary>
        private void chkAllDayEvent_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkAllDayEvent.Checked)
            {
                cboStartTime.Enabled = false;
                cboEndTime.Enabled = false;

                saveStartTime = cboStartTime.Text;
                cboStartTime.Clear();
                saveEndTime = cboEndTime.Text;
                cboEndTime.Clear();
            }
            else
            {
                cboStartTime.Enabled = true;
                cboEndTime.Enabled = true;

                cboStartTime.Text = saveStartTime;
                cboEndTime.Text = saveEndTime;
            }
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Validation runs FindStartAndEndTime as well, so the values computed below match the
            // ones that were checked.
            bool OKToCreateAppointment = ValidateDialogFields();
            if (OKToCreateAppointment)
            {
                DateTime start;
                DateTime end;
                FindStartAndEndTime(out start, out end);

                // Writes straight into the caller's appointment. Cancel has no handler and leaves
                // the appointment untouched.
                appointment.StartDateTime = start;
                appointment.EndDateTime = end;
                appointment.AllDayEvent = chkAllDayEvent.Checked;
                
                // Signal completion
                DialogResult = DialogResult.OK;   
            }
        }
        #endregion

        #region HelpRequested

        /// <summary>
        /// Shows Help page based on HelpTopic
        /// </summary>
        private void ShowHelp()
        {
            // Hands help display to the shared SharedGUIdata instance, passing this form.
            SharedGUIdata.Instance.HelpRequested(this);
        }

        /// <summary>
        /// Handles Help F1 keyboard event
        /// </summary>
        private void DialogSelectSingleTime_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
            // Marking the event handled keeps it from being passed on to parent controls.
            hlpevent.Handled = true;
        }
        #endregion
    }
}
