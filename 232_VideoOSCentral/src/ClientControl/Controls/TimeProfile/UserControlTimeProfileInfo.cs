/*
 * Provides a WinForms editor for one time profile: name and description text boxes, plus day, week
 * and month views that all share a single UltraCalendarInfo in which the profile's time ranges
 * live as appointments. SetTimeProfile loads a profile by filling the text boxes and loading its
 * Definition XML into that calendar info, with surpressUpdateEvent set so the loading itself
 * reports no change. Context-menu tools add, edit or delete appointments. Adding and editing both
 * end in calendarInfo_BeforeDisplayAppointmentDialog, which cancels the library dialog and shows a
 * single-time or recurrence dialog instead. After an edit, FireDataChangedEvent serializes the
 * calendar back to XML, writes any changed values into the profile object kept from
 * SetTimeProfile, and raises DataChangedEvent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinSchedule;
using System.IO;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.EventServer.Util;

namespace VideoOS.Central.ClientControl.Controls.TimeProfile
{
    /// <summary>
    /// This class contains a user control which allows the editing of client control TimeProfiles based on
    /// calendar based visualization.
    /// </summary>
    public class UserControlTimeProfileInfo : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Keys shared by the toolbar tools and the view tabs. They must match the key strings
        /// given in InitializeComponent, because toolbarsManager_ToolClick and EnableButtonStates
        /// look tools up by these values.
        /// </summary>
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

        /// <summary>
        /// Applied as txtName.MaxLength in InitializeComponent, so typed names cannot exceed this
        /// many characters.
        /// </summary>
        public static readonly int NAME_MAX_LENGTH = 100;
        private System.Windows.Forms.Panel resizePanel;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDescription;
        private Infragistics.Win.Misc.UltraLabel lblDescription;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtName;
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

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// True while SetTimeProfile is loading. It keeps the ValueChanged and CalendarInfoChanged
        /// events raised by that loading from being reported as user edits.
        /// </summary>
        private bool surpressUpdateEvent = false;

        private UltraToolbarsManager toolbarsManager;
        private UltraToolbarsDockArea _UserControlTimeProfileInfo_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _UserControlTimeProfileInfo_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _UserControlTimeProfileInfo_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom;
        /// <summary>
        /// The profile object passed to SetTimeProfile. FireDataChangedEvent writes edits straight
        /// into it. While it is null, no change event is raised.
        /// </summary>
        private VideoOS.EventServer.Util.TimeProfile saveTimeProfile;
        private EventHandler DataChangedEventDelegate;
        /// <summary>
        /// Set only by calenderViewTabControl_SelectedTabChanged. It stays null until the user
        /// switches tabs, so AddAppointment then matches no case and uses its default range.
        /// </summary>
        private string currentTab;
        private System.Resources.ResourceManager resMan;
        /// <summary>
        /// Passed on to both appointment dialogs opened from
        /// calendarInfo_BeforeDisplayAppointmentDialog.
        /// </summary>
        private object app;
        
        /// <summary>
        /// This event is fired when the user modifies something in the configuration.
        /// </summary>
        public event EventHandler DataChangedEvent
        {
            // Handlers are kept in DataChangedEventDelegate so that FireDataChangedEvent can test
            // it for null and invoke it directly.
            add { DataChangedEventDelegate += value; }
            remove { DataChangedEventDelegate -= value; }
        }
        

        /// <summary>
        /// Create an instance of this control.
        /// </summary>
        public UserControlTimeProfileInfo()
        {
            // Supplies the strings looked up by key later, such as the default appointment subject
            // and the message box headers.
            resMan = new System.Resources.ResourceManager("VideoOS.Central.ClientControl.Resources.TimeProfileStrings", this.GetType().Assembly);

            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only managed components created by the designer are disposed; the base class handles
            // the rest.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlTimeProfileInfo));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool contextMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contextMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionAppointmentAdd = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAppointmentAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRecurrenceAdd = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRecurrenceAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionAppointmentEdit = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAppointmentEdit");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionAppointmentDelete = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAppointmentDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionAppointmentAdd1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAppointmentAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionAppointmentEdit1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAppointmentEdit");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionAppointmentDelete1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAppointmentDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRecurrenceAdd1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRecurrenceAdd");
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.dayView = new Infragistics.Win.UltraWinSchedule.UltraDayView();
            this.calendarInfo = new Infragistics.Win.UltraWinSchedule.UltraCalendarInfo(this.components);
            this.calendarLook = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook(this.components);
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.weekView = new Infragistics.Win.UltraWinSchedule.UltraWeekView();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.monthViewSingle = new Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle();
            this.resizePanel = new System.Windows.Forms.Panel();
            this.btnToday = new Infragistics.Win.Misc.UltraButton();
            this.calenderViewTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.monthViewMulti = new Infragistics.Win.UltraWinSchedule.UltraMonthViewMulti();
            this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.txtName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblName = new Infragistics.Win.Misc.UltraLabel();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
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
            resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
            this.ultraTabPageControl1.Controls.Add(this.dayView);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // dayView
            // 
            resources.ApplyResources(this.dayView, "dayView");
            this.dayView.CalendarInfo = this.calendarInfo;
            this.dayView.CalendarLook = this.calendarLook;
            this.toolbarsManager.SetContextMenuUltra(this.dayView, "contextMenu");
            this.dayView.Name = "dayView";
            this.dayView.TimeSlotInterval = Infragistics.Win.UltraWinSchedule.TimeSlotInterval.ThirtyMinutes;
            this.dayView.BeforeAppointmentEdited += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentEditedEventHandler(this.dayView_BeforeAppointmentEdited);
            this.dayView.AfterAppointmentsMoved += new Infragistics.Win.UltraWinSchedule.AfterAppointmentsMovedEventHandler(this.dayView_AfterAppointmentsMoved);
            this.dayView.AfterAppointmentResized += new Infragistics.Win.UltraWinSchedule.AfterAppointmentResizedEventHandler(this.dayView_AfterAppointmentResized);
            // 
            // calendarInfo
            // 
            this.calendarInfo.AllowRecurringAppointments = true;
            this.calendarInfo.AppointmentActionsEnabled = false;
            this.calendarInfo.DataBindingsForAppointments.BindingContextControl = this;
            this.calendarInfo.DataBindingsForOwners.BindingContextControl = this;
            this.calendarInfo.BeforeDisplayAppointmentRecurrenceDialog += new Infragistics.Win.UltraWinSchedule.DisplayAppointmentRecurrenceDialogEventHandler(this.calendarInfo_BeforeDisplayAppointmentRecurrenceDialog);
            this.calendarInfo.AfterAppointmentRemoved += new System.EventHandler(this.calendarInfo_AfterAppointmentRemoved);
            this.calendarInfo.BeforeDisplayAppointmentDialog += new Infragistics.Win.UltraWinSchedule.DisplayAppointmentDialogEventHandler(this.calendarInfo_BeforeDisplayAppointmentDialog);
            this.calendarInfo.CalendarInfoChanged += new Infragistics.Win.UltraWinSchedule.CalendarInfoChangedEventHandler(this.calendarInfo_CalendarInfoChanged);
            this.calendarInfo.BeforeDisplayReminderDialog += new Infragistics.Win.UltraWinSchedule.CancelableAppointmentEventHandler(this.calendarInfo_BeforeDisplayReminderDialog);
            this.calendarInfo.AfterRecurringAppointmentDeleted += new Infragistics.Win.UltraWinSchedule.AfterRecurringAppointmentDeletedEventHandler(this.calendarInfo_AfterRecurringAppointmentDeleted);
            this.calendarInfo.AfterSelectedAppointmentsChange += new System.EventHandler(this.calendarInfo_AfterSelectedAppointmentsChange);
            // 
            // calendarLook
            // 
            this.calendarLook.ViewStyle = Infragistics.Win.UltraWinSchedule.ViewStyle.Office2007;
            // 
            // ultraTabPageControl2
            // 
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Controls.Add(this.weekView);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // weekView
            // 
            resources.ApplyResources(this.weekView, "weekView");
            this.weekView.CalendarInfo = this.calendarInfo;
            this.weekView.CalendarLook = this.calendarLook;
            this.toolbarsManager.SetContextMenuUltra(this.weekView, "contextMenu");
            this.weekView.Name = "weekView";
            this.weekView.TimeDisplayStyle = Infragistics.Win.UltraWinSchedule.TimeDisplayStyleEnum.Time;
            this.weekView.ActivitiesDragComplete += new Infragistics.Win.UltraWinSchedule.ActivitiesDragCompleteEventHandler(this.weekView_ActivitiesDragComplete);
            this.weekView.BeforeAppointmentEdit += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentEditEventHandler(this.weekView_BeforeAppointmentEdit);
            // 
            // ultraTabPageControl3
            // 
            resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
            this.ultraTabPageControl3.Controls.Add(this.monthViewSingle);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            // 
            // monthViewSingle
            // 
            resources.ApplyResources(this.monthViewSingle, "monthViewSingle");
            this.monthViewSingle.CalendarInfo = this.calendarInfo;
            this.monthViewSingle.CalendarLook = this.calendarLook;
            this.toolbarsManager.SetContextMenuUltra(this.monthViewSingle, "contextMenu");
            this.monthViewSingle.Name = "monthViewSingle";
            this.monthViewSingle.TimeDisplayStyle = Infragistics.Win.UltraWinSchedule.TimeDisplayStyleEnum.Time;
            this.monthViewSingle.ActivitiesDragComplete += new Infragistics.Win.UltraWinSchedule.ActivitiesDragCompleteEventHandler(this.monthViewSingle_ActivitiesDragComplete);
            this.monthViewSingle.BeforeAppointmentEdit += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentEditEventHandler(this.monthViewSingle_BeforeAppointmentEdit);
            // 
            // resizePanel
            // 
            this.resizePanel.BackColor = System.Drawing.SystemColors.Control;
            this.resizePanel.Controls.Add(this.btnToday);
            this.resizePanel.Controls.Add(this.calenderViewTabControl);
            this.resizePanel.Controls.Add(this.monthViewMulti);
            this.resizePanel.Controls.Add(this.txtDescription);
            this.resizePanel.Controls.Add(this.lblDescription);
            this.resizePanel.Controls.Add(this.txtName);
            this.resizePanel.Controls.Add(this.lblName);
            resources.ApplyResources(this.resizePanel, "resizePanel");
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
            this.calenderViewTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
            this.calenderViewTabControl.TabButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005GradientHotTrack;
            this.calenderViewTabControl.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.calenderViewTabControl_SelectedTabChanged);
            // 
            // ultraTab1
            // 
            ultraTab1.Key = "TabDayView";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = resources.GetString("ultraTab1.Text");
            ultraTab1.ToolTipText = resources.GetString("ultraTab1.ToolTipText");
            // 
            // ultraTab2
            // 
            ultraTab2.Key = "TabWeekView";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = resources.GetString("ultraTab2.Text");
            ultraTab2.ToolTipText = resources.GetString("ultraTab2.ToolTipText");
            // 
            // ultraTab3
            // 
            ultraTab3.Key = "TabMonthView";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = resources.GetString("ultraTab3.Text");
            ultraTab3.ToolTipText = resources.GetString("ultraTab3.ToolTipText");
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // monthViewMulti
            // 
            this.monthViewMulti.BackColor = System.Drawing.SystemColors.Window;
            this.monthViewMulti.BorderStyle = Infragistics.Win.UIElementBorderStyle.TabPageControl;
            this.monthViewMulti.CalendarInfo = this.calendarInfo;
            this.monthViewMulti.CalendarLook = this.calendarLook;
            resources.ApplyResources(this.monthViewMulti, "monthViewMulti");
            this.monthViewMulti.Name = "monthViewMulti";
            // 
            // txtDescription
            // 
            this.txtDescription.AlwaysInEditMode = true;
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ValueChanged += new System.EventHandler(this.txtCommon_ValueChanged);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // txtName
            // 
            this.txtName.AlwaysInEditMode = true;
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = NAME_MAX_LENGTH;
            this.txtName.Name = "txtName";
            this.txtName.ValueChanged += new System.EventHandler(this.txtCommon_ValueChanged);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            // 
            // contextMenu
            // 
            contextMenu.SharedProps.Caption = resources.GetString("resource.Caption");
            contextMenu.SharedProps.Category = resources.GetString("resource.Category");
            contextMenu.SharedProps.CustomizerCaption = resources.GetString("resource.CustomizerCaption");
            contextMenu.SharedProps.CustomizerDescription = resources.GetString("resource.CustomizerDescription");
            contextMenu.SharedProps.ToolTipText = resources.GetString("resource.ToolTipText");
            contextMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            actionAppointmentAdd,
            actionRecurrenceAdd,
            actionAppointmentEdit,
            actionAppointmentDelete});
            // 
            // actionAppointmentAdd
            // 
            actionAppointmentAdd1.SharedProps.Caption = resources.GetString("resource.Caption1");
            actionAppointmentAdd1.SharedProps.Category = resources.GetString("resource.Category1");
            actionAppointmentAdd1.SharedProps.CustomizerCaption = resources.GetString("resource.CustomizerCaption1");
            actionAppointmentAdd1.SharedProps.CustomizerDescription = resources.GetString("resource.CustomizerDescription1");
            actionAppointmentAdd1.SharedProps.ToolTipText = resources.GetString("resource.ToolTipText1");
            // 
            // actionAppointmentEdit
            // 
            actionAppointmentEdit1.SharedProps.Caption = resources.GetString("resource.Caption2");
            actionAppointmentEdit1.SharedProps.Category = resources.GetString("resource.Category2");
            actionAppointmentEdit1.SharedProps.CustomizerCaption = resources.GetString("resource.CustomizerCaption2");
            actionAppointmentEdit1.SharedProps.CustomizerDescription = resources.GetString("resource.CustomizerDescription2");
            actionAppointmentEdit1.SharedProps.Enabled = false;
            actionAppointmentEdit1.SharedProps.ToolTipText = resources.GetString("resource.ToolTipText2");
            // 
            // actionAppointmentDelete
            // 
            actionAppointmentDelete1.SharedProps.Caption = resources.GetString("resource.Caption3");
            actionAppointmentDelete1.SharedProps.Category = resources.GetString("resource.Category3");
            actionAppointmentDelete1.SharedProps.CustomizerCaption = resources.GetString("resource.CustomizerCaption3");
            actionAppointmentDelete1.SharedProps.CustomizerDescription = resources.GetString("resource.CustomizerDescription3");
            actionAppointmentDelete1.SharedProps.Enabled = false;
            actionAppointmentDelete1.SharedProps.ToolTipText = resources.GetString("resource.ToolTipText3");
            // 
            // actionRecurrenceAdd
            // 
            actionRecurrenceAdd1.SharedProps.Caption = resources.GetString("resource.Caption4");
            actionRecurrenceAdd1.SharedProps.Category = resources.GetString("resource.Category4");
            actionRecurrenceAdd1.SharedProps.CustomizerCaption = resources.GetString("resource.CustomizerCaption4");
            actionRecurrenceAdd1.SharedProps.CustomizerDescription = resources.GetString("resource.CustomizerDescription4");
            actionRecurrenceAdd1.SharedProps.ToolTipText = resources.GetString("resource.ToolTipText4");
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            contextMenu,
            actionAppointmentAdd1,
            actionAppointmentEdit1,
            actionAppointmentDelete1,
            actionRecurrenceAdd1});
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // _UserControlTimeProfileInfo_Toolbars_Dock_Area_Left
            // 
            resources.ApplyResources(this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left, "_UserControlTimeProfileInfo_Toolbars_Dock_Area_Left");
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left.Name = "_UserControlTimeProfileInfo_Toolbars_Dock_Area_Left";
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _UserControlTimeProfileInfo_Toolbars_Dock_Area_Right
            // 
            resources.ApplyResources(this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right, "_UserControlTimeProfileInfo_Toolbars_Dock_Area_Right");
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right.Name = "_UserControlTimeProfileInfo_Toolbars_Dock_Area_Right";
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _UserControlTimeProfileInfo_Toolbars_Dock_Area_Top
            // 
            resources.ApplyResources(this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top, "_UserControlTimeProfileInfo_Toolbars_Dock_Area_Top");
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top.Name = "_UserControlTimeProfileInfo_Toolbars_Dock_Area_Top";
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom
            // 
            resources.ApplyResources(this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom, "_UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom");
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._UserControlTimeProfileInfo_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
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
            ((System.ComponentModel.ISupportInitialize)(this.calenderViewTabControl)).EndInit();
            this.calenderViewTabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.monthViewMulti)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Clears any date selection, then resets the active day. Every view is bound to the same
        /// calendarInfo, so all of them move together.
        /// </summary>
        private void btnToday_Click(object sender, EventArgs e)
        {
            calendarInfo.SelectedDateRanges.Clear();
            calendarInfo.ResetActiveDay();
        }
        #region Properties

        /// <summary>
        /// NameOfProfile defines the name of the currently selected profile.
        /// </summary>
        [Browsable(false)]
        public string NameOfProfile
        {
            // The getter trims the text, so FireDataChangedEvent compares the trimmed name against
            // the stored profile name.
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }

        /// <summary>
        /// Description defines the description of the currently selected profile.
        /// </summary>
        [Browsable(false)]
        public string Description
        {
            get { return txtDescription.Text.Trim(); }
            set { txtDescription.Text = value; }
        }

        /// <summary>
        /// TimeXML defines the XML data of the currently selected profile.
        /// </summary>
        [Browsable(false)]
        public string TimeXML
        {
            get
            {
                // Serializes every category of the calendar info to memory and decodes it as
                // UTF-8. RefreshCalender and FireDataChangedEvent both depend on this text.
                MemoryStream buff = new MemoryStream();
                calendarInfo.SaveAsXml(buff, CalendarInfoCategories.All);

                return System.Text.Encoding.UTF8.GetString(buff.ToArray());
            }
            set
            {
                // A null or empty value leaves the calendar as it is, so a caller that wants an
                // empty calendar must call ResetAppointments first.
                if (value != null && value != "")
                {
                    MemoryStream outputBuff = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(value));
                    calendarInfo.LoadFromXml(outputBuff, CalendarInfoCategories.All);
                }
            }
        }

        /// <summary>
        /// App is a container object data. User can attach information to it. This could be reference to a license object, etc.
        /// </summary>
        [Browsable(false)]
        public object App
        {
            get { return app; }
            set { app = value; }
        }
        #endregion



        #region Public methods

        /// <summary>
        /// This method will update the control according to the supplied TimeProfile.
        /// 
        /// Typically it will look like this:
        ///     UserControlTimeProfileInfo userControl = 
        ///                         (UserControlTimeProfileInfo)(myPanel.Controls[0]);
        ///     userControl.SetTimeProfile(timeProfile);
        /// </summary>
        /// <param name="timeProfile">Profile to edit in control</param>
        public void SetTimeProfile(VideoOS.EventServer.Util.TimeProfile timeProfile)
        {
            // Set before any field changes, so that text and calendar events raised during loading
            // are ignored.
            surpressUpdateEvent = true;
            saveTimeProfile = timeProfile;
            // A null profile disables every input, clears the text boxes and removes all
            // appointments. This branch returns before the flag is cleared, but with
            // saveTimeProfile null, FireDataChangedEvent raises nothing anyway.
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

                txtName.Clear();
                txtDescription.Clear();
                calendarInfo.ResetAppointments();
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

                // Assigning these properties raises ValueChanged on the text boxes, which the
                // suppression flag absorbs.
                NameOfProfile = timeProfile.Name;
                Description = timeProfile.Description;
                // The XML setter ignores an empty definition, so appointments from the previously
                // shown profile are reset first.
                calendarInfo.ResetAppointments();
                TimeXML = timeProfile.Definition;
            }
            // Cleared only after the name, description and XML are all loaded, so from here on
            // user edits raise DataChangedEvent.
            surpressUpdateEvent = false;

            // Move the day view selection to 8:00 on the day of the current selection.
            if (dayView.SelectedTimeSlotRange != null)
                dayView.SelectedTimeSlotRange.SetRange(
                    new DateTime(dayView.SelectedTimeSlotRange.StartDateTime.Year,
                    dayView.SelectedTimeSlotRange.StartDateTime.Month,
                    dayView.SelectedTimeSlotRange.StartDateTime.Day,
                    8, 0, 0),
                    new DateTime(dayView.SelectedTimeSlotRange.StartDateTime.Year,
                    dayView.SelectedTimeSlotRange.StartDateTime.Month,
                    dayView.SelectedTimeSlotRange.StartDateTime.Day,
                    8, 0, 0));
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Does anything only when there is a subscriber, a loaded profile and no suppression. It
        /// compares the current name, description and XML with the stored profile. If any of them
        /// differ, it copies all three into saveTimeProfile and then raises the event, so
        /// subscribers already see the updated profile. A second call with no new edit finds equal
        /// values and raises nothing.
        /// </summary>
        private void FireDataChangedEvent()
        {
            if (DataChangedEventDelegate != null && saveTimeProfile != null && !surpressUpdateEvent)
            {
                string tempXml = TimeXML;
                if (NameOfProfile != saveTimeProfile.Name ||
                    Description != saveTimeProfile.Description ||
                    tempXml != saveTimeProfile.Definition)
                {
                    saveTimeProfile.Name = NameOfProfile;
                    saveTimeProfile.Description = Description;
                    saveTimeProfile.Definition = tempXml;
                    this.DataChangedEventDelegate(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Builds an appointment and hands it to the dialog flow; the appointment is not added
        /// here. The default range is 08:00 to 10:00 on the active day, for example 08:00–10:00 on
        /// the 3rd if the 3rd is active. The current view's selection replaces that default only
        /// when no appointment is selected. Any exception is shown as an error message.
        /// </summary>
        private void AddAppointment(bool recurrence)
        {
            try
            {
                DateTime startDt = calendarInfo.ActiveDay.Date + new TimeSpan(8, 0, 0);
                TimeSpan duration = new TimeSpan(2,0,0);

                DateTime endDt = startDt + duration;
                bool isTimeProfileAllDay = false;
                //if this is the case try to use data from selectors
                if (calendarInfo.SelectedAppointments.Count == 0)
                {
                    // These case labels are literal strings equal to the MenuConst tab keys. A
                    // null or unknown tab keeps the default range.
                    switch (currentTab)
                    {
                        case "TabDayView":
                            SelectedTimeSlotRange tsr = dayView.SelectedTimeSlotRange;
                            // A zero-length slot selection is ignored and the default range is
                            // kept.
                            if (tsr != null && tsr.StartDateTime != tsr.EndDateTime)
                            {
                                // Both ends must lie after 2 January of year 1; otherwise the
                                // default range is kept.
                                DateTime minMonth = new DateTime(1, 1, 2);
                                if (tsr.StartDateTime > minMonth && tsr.EndDateTime > minMonth)
                                {
                                    startDt = tsr.StartDateTime;
                                    // The day view selection stops one minute short of the last time slot's end,
                                    // so the end is extended by one minute.
                                    duration = new TimeSpan(0, 0, 1, 0);
                                    // For example, a selection ending at 10:29 produces an end of
                                    // 10:30.
                                    endDt = tsr.EndDateTime + duration;
                                }
                            }
                            break;
                        case "TabWeekView":
                        case "TabMonthView":
                            // Week and month selections become all-day ranges. The start comes
                            // from the first selected range and the end from the last, so a
                            // selection of Monday and Wednesday spans Monday through the end of
                            // Wednesday, including Tuesday.
                            isTimeProfileAllDay = true;
                            if (calendarInfo.SelectedDateRanges.Count > 0)
                            {
                                DateRange dtRangeStart = calendarInfo.SelectedDateRanges[0];
                                DateRange dtRangeEnd = calendarInfo.SelectedDateRanges[calendarInfo.SelectedDateRanges.Count - 1];

                                startDt = dtRangeStart.StartDate;
                                endDt = dtRangeEnd.EndDate;
                            }
                            break;
                    }
                }
                Appointment a = new Appointment(startDt, endDt);
                a.Subject = resMan.GetString("SelectedTime");
                // A recurring appointment is never all-day, even when it was created from the week
                // or month view.
                a.AllDayEvent = isTimeProfileAllDay && !recurrence;

                if (recurrence)
                {
                    AppointmentRecurrence rec = new AppointmentRecurrence();
                    // The recurrence takes its start and duration from the appointment built
                    // above.
                    rec.InitializeFromAppointment(a);
                    a.Recurrence = rec;
                }

                // This call goes to calendarInfo_BeforeDisplayAppointmentDialog. That handler
                // cancels the built-in dialog and adds the appointment only if the user confirms.
                calendarInfo.DisplayAppointmentDialog(a);
            }
            catch (Exception ex)
            {
                Utils.ShowMessageAsError(resMan.GetString("MsgBoxHeader"), ex, this);
            }
        }

        private void EditAppointment()
        {
            // Does nothing unless exactly one appointment is selected, which matches the case
            // where EnableButtonStates enables the edit tool.
            if (calendarInfo.SelectedAppointments.Count == 1)
            {
                calendarInfo.DisplayAppointmentDialog(calendarInfo.SelectedAppointments[0]);
            }
        }

        private void DeleteAppointments()
        {
            DialogResult dr = Utils.ShowMessageYesNoButtons(resMan.GetString("ConfirmHeader"), resMan.GetString("ConfirmDelete"), this);
            // Only an explicit No cancels; any other result goes on to delete.
            if (dr == DialogResult.No)
            {
                return;
            }

            object[] list = (object[])(calendarInfo.SelectedAppointments.All);
            foreach (Appointment a in list)
            {
                // For an occurrence of a recurring series, the series root is removed, so deleting
                // one occurrence deletes the whole series.
                if (a.RecurringAppointmentRoot != null)
                {
                    calendarInfo.Appointments.Remove(a.RecurringAppointmentRoot);
                }
                else
                {
                    calendarInfo.Appointments.Remove(a);
                }
            }
            // The selection is cleared after removal, so the tool states are recalculated for an
            // empty selection.
            calendarInfo.SelectedAppointments.Clear();
        }

        private void toolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Tool keys not listed here are ignored.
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

        /// <summary>
        /// The add tools are always enabled. Edit is enabled only for exactly one selected
        /// appointment, and delete for one or more: for example, a count of 3 enables delete and
        /// disables edit.
        /// </summary>
        private void EnableButtonStates()
        {
            toolbarsManager.Tools[MenuConst.ACTIONAPPOINTMENTADD].SharedProps.Enabled = true;
            toolbarsManager.Tools[MenuConst.ACTIONRECURRENCEADD].SharedProps.Enabled = true;

            switch (calendarInfo.SelectedAppointments.Count)
            {
                case 0:
                    toolbarsManager.Tools[MenuConst.ACTIONAPPOINTMENTEDIT].SharedProps.Enabled = false;
                    toolbarsManager.Tools[MenuConst.ACTIONAPPOINTMENTDELETE].SharedProps.Enabled = false;
                    break;
                case 1:
                    toolbarsManager.Tools[MenuConst.ACTIONAPPOINTMENTEDIT].SharedProps.Enabled = true;
                    toolbarsManager.Tools[MenuConst.ACTIONAPPOINTMENTDELETE].SharedProps.Enabled = true;
                    break;
                default:
                    toolbarsManager.Tools[MenuConst.ACTIONAPPOINTMENTEDIT].SharedProps.Enabled = false;
                    toolbarsManager.Tools[MenuConst.ACTIONAPPOINTMENTDELETE].SharedProps.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// Cancels the library dialog and shows this program's dialog in its place. On OK, the
        /// appointment is added if it is new or no longer attached to a calendar. The selection is
        /// then cleared, the calendar is rebuilt from its own XML, and the change is reported. On
        /// any other result, nothing is added or reported.
        /// </summary>
        private void calendarInfo_BeforeDisplayAppointmentDialog(object sender, DisplayAppointmentDialogEventArgs e)
        {
            e.Cancel = true;
            //give appointment (time range) meaningfull name only in case if a new one is created.  
            if (!e.IsExistingAppointment) e.Appointment.Subject = resMan.GetString("SelectedTime");

            Form dialogToDisplay;
            // Find the recurrence rule for the dialog, used when deleting a single item from a recurrence rule.
            AppointmentRecurrence rec = null;
            if (e.Appointment.IsRecurringAppointmentRoot)
                rec = e.Appointment.Recurrence;
            else if (e.Appointment.RecurringAppointmentRoot != null)
                rec = e.Appointment.RecurringAppointmentRoot.Recurrence;

            // With no recurrence, the single-time dialog is used and also receives the calendar
            // info. Otherwise, the recurrence dialog receives the rule found above.
            if (rec == null)
            {
                dialogToDisplay = new VideoOS.Central.ClientControl.Dialogs.Config.Alarm.DialogSelectSingleTime(e.Appointment, calendarInfo, App);
            }
            else
            {
                dialogToDisplay = new VideoOS.Central.ClientControl.Dialogs.Config.Alarm.DialogSelectRecurrence(e.Appointment, rec, App);
            }

            DialogResult dr = dialogToDisplay.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                if (!e.IsExistingAppointment ||
                    e.Appointment.CalendarInfo == null)
                {                    
                    calendarInfo.Appointments.Add(e.Appointment);
                }                                    
                
                calendarInfo.SelectedAppointments.Clear();
                // The rebuild happens before the change is reported, so the XML compared in
                // FireDataChangedEvent comes from the reloaded calendar.
                RefreshCalender();

                this.FireDataChangedEvent();
            }
        }

        private void RefreshCalender()
        {
            //i didn't find any other way except of recreating all appointments in order to calendar control draws all appointments
            string tempXml = TimeXML;
            // Serializes, clears and reloads all appointments so every view redraws them. The
            // reset must come before the load, because the XML setter does not clear existing
            // appointments itself.
            calendarInfo.ResetAppointments();
            TimeXML = tempXml;
        }

        /// <summary>
        /// Both the name and description boxes use this handler.
        /// </summary>
        private void txtCommon_ValueChanged(object sender, EventArgs e)
        {
            this.FireDataChangedEvent();
        }

        private void calendarInfo_BeforeDisplayAppointmentRecurrenceDialog(object sender, DisplayAppointmentRecurrenceDialogEventArgs e)
        {
            // Suppresses the library recurrence dialog; recurrences are edited through
            // DialogSelectRecurrence instead.
            e.Cancel = true;
        }

        private void calendarInfo_BeforeDisplayReminderDialog(object sender, CancelableAppointmentEventArgs e)
        {
            // Suppresses the library reminder dialog for appointments in this calendar.
            e.Cancel = true;
        }

        private void calenderViewTabControl_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            // Stores the tab key that AddAppointment uses to choose between a time-slot selection
            // and an all-day date selection.
            currentTab = e.Tab.Key;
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
            // Blocks the day view's own appointment editing, so changes go only through the
            // context-menu dialogs.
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
            // Blocks the week view's own appointment editing, the same way as in the day view.
            e.Cancel = true;
        }

        private void weekView_ActivitiesDragComplete(object sender, ActivitiesDragCompleteEventArgs e)
        {
        }

        private void monthViewSingle_BeforeAppointmentEdit(object sender, BeforeAppointmentEditEventArgs e)
        {
            // Blocks the month view's own appointment editing, the same way as in the day view.
            e.Cancel = true;
        }

        private void monthViewSingle_ActivitiesDragComplete(object sender, ActivitiesDragCompleteEventArgs e)
        {
        }

        private void calendarInfo_CalendarInfoChanged(object sender, CalendarInfoChangedEventArgs e)
        {
            // Every calendar change goes to FireDataChangedEvent, including changes made during
            // loading or RefreshCalender. The suppression flag and the value comparison there
            // decide whether DataChangedEvent is raised.
            this.FireDataChangedEvent();
        }
        #endregion
    }
}
