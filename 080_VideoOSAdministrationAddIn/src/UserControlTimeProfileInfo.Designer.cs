namespace VideoOS.Administration.AddIn
{
    using VideoOS.Administration.AddIn.Properties;

    partial class UserControlTimeProfileInfo
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool contextMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contextMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAppointmentAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRecurrenceAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAppointmentEdit");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAppointmentDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAppointmentAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAppointmentEdit");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAppointmentDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRecurrenceAdd");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlTimeProfileInfo));
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.dayView = new Infragistics.Win.UltraWinSchedule.UltraDayView();
            this.calendarInfo = new Infragistics.Win.UltraWinSchedule.UltraCalendarInfo(this.components);
            this.calendarLook = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook(this.components);
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.weekView = new VideoOS.Administration.AddIn.UltraWeekViewWithoutAccessibility();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.monthViewSingle = new VideoOS.Administration.AddIn.UltraMonthViewSingleWithoutAccessibility();
            this.resizePanel = new System.Windows.Forms.Panel();
            this.btnToday = new Infragistics.Win.Misc.UltraButton();
            this.calenderViewTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.monthViewMulti = new Infragistics.Win.UltraWinSchedule.UltraMonthViewMulti();
            this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.txtName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblName = new Infragistics.Win.Misc.UltraLabel();
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dayView)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.weekView)).BeginInit();
            this.ultraTabPageControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.monthViewSingle)).BeginInit();
            this.resizePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.calenderViewTabControl)).BeginInit();
            this.calenderViewTabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.monthViewMulti)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.dayView);
            resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // dayView
            // 
            this.dayView.CalendarInfo = this.calendarInfo;
            this.dayView.CalendarLook = this.calendarLook;
            this.toolbarsManager.SetContextMenuUltra(this.dayView, "contextMenu");
            resources.ApplyResources(this.dayView, "dayView");
            this.dayView.Name = "dayView";
            this.dayView.TimeSlotInterval = Infragistics.Win.UltraWinSchedule.TimeSlotInterval.ThirtyMinutes;
            this.dayView.BeforeAppointmentEdited += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentEditedEventHandler(this.dayView_BeforeAppointmentEdited);
            this.dayView.BeforeAppointmentsMoved += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentsMovedEventHandler(this.beforeAppointmentMoved);
            this.dayView.AfterAppointmentsMoved += new Infragistics.Win.UltraWinSchedule.AfterAppointmentsMovedEventHandler(this.dayView_AfterAppointmentsMoved);
            this.dayView.BeforeAppointmentResized += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentResizedEventHandler(this.beforeAppointmentResized);
            this.dayView.AfterAppointmentResized += new Infragistics.Win.UltraWinSchedule.AfterAppointmentResizedEventHandler(this.dayView_AfterAppointmentResized);
            this.dayView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dayView_MouseDown);
            // 
            // calendarInfo
            // 
            this.calendarInfo.AllowRecurringAppointments = true;
            this.calendarInfo.AppointmentActionsEnabled = false;
            this.calendarInfo.DataBindingsForAppointments.BindingContextControl = this;
            this.calendarInfo.DataBindingsForOwners.BindingContextControl = this;
            this.calendarInfo.CalendarInfoChanged += new Infragistics.Win.UltraWinSchedule.CalendarInfoChangedEventHandler(this.calendarInfo_CalendarInfoChanged);
            this.calendarInfo.BeforeDisplayAppointmentDialog += new Infragistics.Win.UltraWinSchedule.DisplayAppointmentDialogEventHandler(this.calendarInfo_BeforeDisplayAppointmentDialog);
            this.calendarInfo.BeforeDisplayReminderDialog += new Infragistics.Win.UltraWinSchedule.CancelableAppointmentEventHandler(this.calendarInfo_BeforeDisplayReminderDialog);
            this.calendarInfo.AfterSelectedAppointmentsChange += new System.EventHandler(this.calendarInfo_AfterSelectedAppointmentsChange);
            this.calendarInfo.AfterAppointmentRemoved += new System.EventHandler(this.calendarInfo_AfterAppointmentRemoved);
            this.calendarInfo.BeforeDisplayAppointmentRecurrenceDialog  += new Infragistics.Win.UltraWinSchedule.DisplayAppointmentRecurrenceDialogEventHandler(this.calendarInfo_BeforeDisplayAppointmentRecurrenceDialog);
            this.calendarInfo.AfterRecurringAppointmentDeleted += new Infragistics.Win.UltraWinSchedule.AfterRecurringAppointmentDeletedEventHandler(this.calendarInfo_AfterRecurringAppointmentDeleted);
            // 
            // calendarLook
            // 
            this.calendarLook.ViewStyle = Infragistics.Win.UltraWinSchedule.ViewStyle.Office2007;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.weekView);
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // weekView
            // 
            this.weekView.CalendarInfo = this.calendarInfo;
            this.weekView.CalendarLook = this.calendarLook;
            this.toolbarsManager.SetContextMenuUltra(this.weekView, "contextMenu");
            resources.ApplyResources(this.weekView, "weekView");
            this.weekView.Name = "weekView";
            this.weekView.TimeDisplayStyle = Infragistics.Win.UltraWinSchedule.TimeDisplayStyleEnum.TimeInCorner;
            this.weekView.BeforeAppointmentEdit += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentEditEventHandler(this.weekView_BeforeAppointmentEdit);
            this.weekView.ActivitiesDragComplete += new Infragistics.Win.UltraWinSchedule.ActivitiesDragCompleteEventHandler(this.weekView_ActivitiesDragComplete);
            this.weekView.AppointmentsDragging += new Infragistics.Win.UltraWinSchedule.AppointmentsDraggingHandler(this.beforeAppointmentMoved);
            this.weekView.AppointmentResizing += new Infragistics.Win.UltraWinSchedule.AppointmentResizingHandler(this.beforeAppointmentResized);
            this.weekView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dayView_MouseDown);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.monthViewSingle);
            resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            // 
            // monthViewSingle
            // 
            this.monthViewSingle.CalendarInfo = this.calendarInfo;
            this.monthViewSingle.CalendarLook = this.calendarLook;
            this.toolbarsManager.SetContextMenuUltra(this.monthViewSingle, "contextMenu");
            resources.ApplyResources(this.monthViewSingle, "monthViewSingle");
            this.monthViewSingle.Name = "monthViewSingle";
            this.monthViewSingle.TimeDisplayStyle = Infragistics.Win.UltraWinSchedule.TimeDisplayStyleEnum.TimeInCorner;
            this.monthViewSingle.BeforeAppointmentEdit += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentEditEventHandler(this.monthViewSingle_BeforeAppointmentEdit);
            this.monthViewSingle.ActivitiesDragComplete += new Infragistics.Win.UltraWinSchedule.ActivitiesDragCompleteEventHandler(this.monthViewSingle_ActivitiesDragComplete);
            this.monthViewSingle.AppointmentsDragging += new Infragistics.Win.UltraWinSchedule.AppointmentsDraggingHandler(this.beforeAppointmentMoved);
            this.monthViewSingle.AppointmentResizing += new Infragistics.Win.UltraWinSchedule.AppointmentResizingHandler(this.beforeAppointmentResized);
            this.monthViewSingle.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dayView_MouseDown);
            // 
            // resizePanel
            // 
            resources.ApplyResources(this.resizePanel, "resizePanel");
            this.resizePanel.BackColor = System.Drawing.SystemColors.Control;
            this.resizePanel.Controls.Add(this.btnToday);
            this.resizePanel.Controls.Add(this.calenderViewTabControl);
            this.resizePanel.Controls.Add(this.monthViewMulti);
            this.resizePanel.Controls.Add(this.txtDescription);
            this.resizePanel.Controls.Add(this.lblDescription);
            this.resizePanel.Controls.Add(this.txtName);
            this.resizePanel.Controls.Add(this.lblName);
            this.resizePanel.Name = "resizePanel";
            // 
            // btnToday
            // 
            resources.ApplyResources(this.btnToday, "btnToday");
            this.btnToday.Name = "btnToday";
            this.btnToday.Click += new System.EventHandler(this.btnToday_Click);
            // 
            // calenderViewTabControl
            // 
            resources.ApplyResources(this.calenderViewTabControl, "calenderViewTabControl");
            this.calenderViewTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.calenderViewTabControl.Controls.Add(this.ultraTabPageControl1);
            this.calenderViewTabControl.Controls.Add(this.ultraTabPageControl2);
            this.calenderViewTabControl.Controls.Add(this.ultraTabPageControl3);
            this.calenderViewTabControl.Name = "calenderViewTabControl";
            this.calenderViewTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.calenderViewTabControl.TabButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonTab;
            ultraTab4.Key = "TabDayView";
            ultraTab4.TabPage = this.ultraTabPageControl1;
            resources.ApplyResources(ultraTab4, "ultraTab4");
            ultraTab4.ForceApplyResources = "";
            ultraTab5.Key = "TabWeekView";
            ultraTab5.TabPage = this.ultraTabPageControl2;
            resources.ApplyResources(ultraTab5, "ultraTab5");
            ultraTab5.ForceApplyResources = "";
            ultraTab6.Key = "TabMonthView";
            ultraTab6.TabPage = this.ultraTabPageControl3;
            resources.ApplyResources(ultraTab6, "ultraTab6");
            ultraTab6.ForceApplyResources = "";
            this.calenderViewTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab4,
            ultraTab5,
            ultraTab6});
            this.calenderViewTabControl.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.calenderViewTabControl_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // monthViewMulti
            // 
            resources.ApplyResources(this.monthViewMulti, "monthViewMulti");
            this.monthViewMulti.BackColor = System.Drawing.SystemColors.Window;
            this.monthViewMulti.BorderStyle = Infragistics.Win.UIElementBorderStyle.Rounded4Fixed;
            this.monthViewMulti.CalendarInfo = this.calendarInfo;
            this.monthViewMulti.CalendarLook = this.calendarLook;
            this.monthViewMulti.Name = "monthViewMulti";
            // 
            // txtDescription
            // 
            this.txtDescription.AcceptsReturn = true;
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.ValueChanged += new System.EventHandler(this.txtCommon_ValueChanged);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 256;
            this.txtName.Name = "txtName";
            this.txtName.ValueChanged += new System.EventHandler(this.txtCommon_ValueChanged);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // _UserControlTimeProfileInfo_Toolbars_Dock_Area_Left
            // 
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left, "_UserControlTimeProfileInfo_Toolbars_Dock_Area_Left");
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left.Name = "_UserControlTimeProfileInfo_Toolbars_Dock_Area_Left";
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            contextMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool4});
            resources.ApplyResources(buttonTool5.SharedPropsInternal, "buttonTool5.SharedPropsInternal");
            buttonTool5.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool6.SharedPropsInternal, "buttonTool6.SharedPropsInternal");
            buttonTool6.SharedPropsInternal.Enabled = false;
            buttonTool6.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool7.SharedPropsInternal, "buttonTool7.SharedPropsInternal");
            buttonTool7.SharedPropsInternal.Enabled = false;
            buttonTool7.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.Del;
            buttonTool7.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool8.SharedPropsInternal, "buttonTool8.SharedPropsInternal");
            buttonTool8.ForceApplyResources = "SharedPropsInternal";
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            contextMenu,
            buttonTool5,
            buttonTool6,
            buttonTool7,
            buttonTool8});            
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // _UserControlTimeProfileInfo_Toolbars_Dock_Area_Right
            // 
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right, "_UserControlTimeProfileInfo_Toolbars_Dock_Area_Right");
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right.Name = "_UserControlTimeProfileInfo_Toolbars_Dock_Area_Right";
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _UserControlTimeProfileInfo_Toolbars_Dock_Area_Top
            // 
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top, "_UserControlTimeProfileInfo_Toolbars_Dock_Area_Top");
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top.Name = "_UserControlTimeProfileInfo_Toolbars_Dock_Area_Top";
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom
            // 
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom, "_UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom");
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom.Name = "_UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom";
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // UserControlTimeProfileInfo
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.resizePanel);
            this.Controls.Add(this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom);
            this.Name = "UserControlTimeProfileInfo";
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dayView)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.weekView)).EndInit();
            this.ultraTabPageControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.monthViewSingle)).EndInit();
            this.resizePanel.ResumeLayout(false);
            this.resizePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.calenderViewTabControl)).EndInit();
            this.calenderViewTabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.monthViewMulti)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel resizePanel;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDescription;
        private Infragistics.Win.Misc.UltraLabel lblDescription;
        internal Infragistics.Win.UltraWinEditors.UltraTextEditor txtName;
        private Infragistics.Win.Misc.UltraLabel lblName;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarInfo calendarInfo;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarLook calendarLook;
        private Infragistics.Win.UltraWinSchedule.UltraMonthViewMulti monthViewMulti;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl calenderViewTabControl;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle monthViewSingle;
        private Infragistics.Win.UltraWinSchedule.UltraWeekView weekView;
        private Infragistics.Win.UltraWinSchedule.UltraDayView dayView;
        private Infragistics.Win.Misc.UltraButton btnToday;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlTimeProfileInfo_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlTimeProfileInfo_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlTimeProfileInfo_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom;
    }
}
