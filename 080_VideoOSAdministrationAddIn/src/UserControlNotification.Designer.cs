namespace VideoOS.Administration.AddIn
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Collections.Generic;

	using VideoOS.Administration;

	partial class UserControlNotification
	{
		private System.ComponentModel.IContainer components;

		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlNotification));
			Infragistics.Win.UltraWinTree.Override treeOverride1 = new Infragistics.Win.UltraWinTree.Override();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			VideoOS.Administration.Controls.TreeSortComparer treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPaneFloating = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("bf04c3de-1d12-4a8c-8f10-f17f1172fd73"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("b2aec384-58bf-4994-8129-06fb414a3b85"), new System.Guid("30af60f2-020b-4a9b-9e55-e488ed0ebc2e"), -1, new System.Guid("bf04c3de-1d12-4a8c-8f10-f17f1172fd73"), 0);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPaneFloating1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("2b81b694-5e59-4206-81b7-eb956eba3365"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("1eb223eb-79d5-4afe-8587-4eb76d3b0d2f"), new System.Guid("aa584281-1269-4447-8eff-08cc9ddc8783"), -1, new System.Guid("2b81b694-5e59-4206-81b7-eb956eba3365"), 0);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPaneDockedAsTab = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("aa584281-1269-4447-8eff-08cc9ddc8783"));
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPaneDockedAsTab1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("30af60f2-020b-4a9b-9e55-e488ed0ebc2e"));
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.UltraToolbar FrameworkUserControl_Toolbars_Dock_Area_Top_Toolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Standard");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool MenuTool = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
			Infragistics.Win.UltraWinToolbars.ButtonTool ActionExpandTree = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
			Infragistics.Win.UltraWinToolbars.ButtonTool ActionColapseTree = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
			Infragistics.Win.UltraWinToolbars.ButtonTool ActionAdd = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionNotificationProfileAdd");
			Infragistics.Win.UltraWinToolbars.ButtonTool ActionDelete = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionNotificationProfileDelete");
			Infragistics.Win.UltraWinToolbars.ButtonTool ActionRename = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionNotificationProfileRename");
			Infragistics.Win.UltraWinToolbars.ButtonTool ActionAdd1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionNotificationProfileAdd");
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool ActionDelete1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionNotificationProfileDelete");
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool ActionRename1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionNotificationProfileRename");
			Infragistics.Win.UltraWinToolbars.ButtonTool ActionExpandTree1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
			Infragistics.Win.UltraWinToolbars.ButtonTool ActionColapseTree1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
			this.userControlNotificationInfo1 = new VideoOS.Administration.AddIn.UserControlNotificationInfo();
			this.notificationTree = new VideoOS.Administration.Controls.NotificationTree();
			this.dockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
			this._FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
			this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._FrameworkUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FrameworkUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FrameworkUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FrameworkUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.dockableWindow3 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.dockableWindow4 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.windowDockingArea5 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.windowDockingArea4 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			((System.ComponentModel.ISupportInitialize)(this.notificationTree)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
			this.dockableWindow2.SuspendLayout();
			this.dockableWindow4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
			this.windowDockingArea2.SuspendLayout();
			this.windowDockingArea5.SuspendLayout();
			this.SuspendLayout();
			// 
			// userControlNotificationInfo1
			// 
			resources.ApplyResources(this.userControlNotificationInfo1, "userControlNotificationInfo1");
			this.userControlNotificationInfo1.BackColor = System.Drawing.SystemColors.Control;
			this.userControlNotificationInfo1.Name = "userControlNotificationInfo1";
			this.userControlNotificationInfo1.DataChangedEvent += new System.EventHandler(this.userControlNotificationInfo1_DataChangedEvent);
			// 
			// notificationTree
			// 
			resources.ApplyResources(this.notificationTree, "notificationTree");
			this.notificationTree.HideSelection = false;
			this.notificationTree.Name = "notificationTree";
			appearance1.BackColor = System.Drawing.SystemColors.InactiveBorder;
			appearance1.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
			resources.ApplyResources(appearance1, "appearance1");
			appearance1.ForceApplyResources = "FontData|";
			treeOverride1.SelectedNodeAppearance = appearance1;
			treeOverride1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
			treeOverride1.SortComparer = treeSortComparer1;
			this.notificationTree.Override = treeOverride1;
			this.notificationTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
			this.notificationTree.NameChanged += new System.EventHandler<VideoOS.Administration.Controls.NameChangedEventArgs>(this.notificationTree_NameChanged);
			this.notificationTree.ShowPopup += new System.EventHandler<VideoOS.Administration.Controls.TreeShowPopupEventArgs>(this.notificationTree_ShowPopup);
			this.notificationTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.notificationTree_AfterSelect);
			this.notificationTree.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(this.notificationTree_BeforeSelect);
			this.notificationTree.Enter += new System.EventHandler(this.notificationTree_Enter);
			this.notificationTree.Leave += new System.EventHandler(this.notificationTree_Leave);
			// 
			// dockManager
			// 
			dockAreaPaneFloating.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
			dockAreaPaneFloating.DockedBefore = new System.Guid("2b81b694-5e59-4206-81b7-eb956eba3365");
			dockAreaPaneFloating.FloatingLocation = new System.Drawing.Point(714, 417);
			dockableControlPane1.Control = this.userControlNotificationInfo1;
			dockableControlPane1.FlyoutSize = new System.Drawing.Size(355, 416);
			dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(384, 8, 576, 505);
			dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane1.Size = new System.Drawing.Size(519, 442);
			resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
			dockAreaPaneFloating.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
			dockAreaPaneFloating.Size = new System.Drawing.Size(465, 439);
			dockAreaPaneFloating1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
			dockAreaPaneFloating1.DockedBefore = new System.Guid("aa584281-1269-4447-8eff-08cc9ddc8783");
			dockAreaPaneFloating1.FloatingLocation = new System.Drawing.Point(714, 417);
			dockableControlPane2.Control = this.notificationTree;
			dockableControlPane2.FlyoutSize = new System.Drawing.Size(670, 416);
			dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(72, 88, 121, 97);
			dockableControlPane2.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane2.Size = new System.Drawing.Size(171, 442);
			resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
			dockAreaPaneFloating1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
			dockAreaPaneFloating1.Size = new System.Drawing.Size(226, 439);
			dockAreaPaneFloating1.UnfilledSize = new System.Drawing.Size(348, 442);
			dockAreaPaneDockedAsTab.DockedBefore = new System.Guid("30af60f2-020b-4a9b-9e55-e488ed0ebc2e");
			dockAreaPaneDockedAsTab.FloatingLocation = new System.Drawing.Point(341, 498);
			dockAreaPaneDockedAsTab.Size = new System.Drawing.Size(249, 318);
			dockAreaPaneDockedAsTab.UnfilledSize = new System.Drawing.Size(249, 442);
			dockAreaPaneDockedAsTab1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
			dockAreaPaneDockedAsTab1.FloatingLocation = new System.Drawing.Point(633, 303);
			dockAreaPaneDockedAsTab1.Size = new System.Drawing.Size(393, 417);
			dockAreaPaneDockedAsTab1.UnfilledSize = new System.Drawing.Size(47, 442);
			this.dockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPaneFloating,
            dockAreaPaneFloating1,
            dockAreaPaneDockedAsTab,
            dockAreaPaneDockedAsTab1});
			this.dockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
			this.dockManager.HostControl = this;
			this.dockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2008;
			this.dockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
			this.dockManager.ShowDisabledButtons = false;
			appearance5.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			appearance5.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
			appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
			resources.ApplyResources(appearance5, "appearance5");
			appearance5.ForceApplyResources = "FontData|";
			this.dockManager.SplitterBarAppearance = appearance5;
			resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaLeft, "_FrameworkUserControlUnpinnedTabAreaLeft");
			this._FrameworkUserControlUnpinnedTabAreaLeft.Name = "_FrameworkUserControlUnpinnedTabAreaLeft";
			this._FrameworkUserControlUnpinnedTabAreaLeft.Owner = this.dockManager;
			// 
			// _FrameworkUserControlUnpinnedTabAreaRight
			// 
			resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaRight, "_FrameworkUserControlUnpinnedTabAreaRight");
			this._FrameworkUserControlUnpinnedTabAreaRight.Name = "_FrameworkUserControlUnpinnedTabAreaRight";
			this._FrameworkUserControlUnpinnedTabAreaRight.Owner = this.dockManager;
			// 
			// _FrameworkUserControlUnpinnedTabAreaTop
			// 
			resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaTop, "_FrameworkUserControlUnpinnedTabAreaTop");
			this._FrameworkUserControlUnpinnedTabAreaTop.Name = "_FrameworkUserControlUnpinnedTabAreaTop";
			this._FrameworkUserControlUnpinnedTabAreaTop.Owner = this.dockManager;
			// 
			// _FrameworkUserControlUnpinnedTabAreaBottom
			// 
			resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaBottom, "_FrameworkUserControlUnpinnedTabAreaBottom");
			this._FrameworkUserControlUnpinnedTabAreaBottom.Name = "_FrameworkUserControlUnpinnedTabAreaBottom";
			this._FrameworkUserControlUnpinnedTabAreaBottom.Owner = this.dockManager;
			// 
			// _FrameworkUserControlAutoHideControl
			// 
			resources.ApplyResources(this._FrameworkUserControlAutoHideControl, "_FrameworkUserControlAutoHideControl");
			this._FrameworkUserControlAutoHideControl.Name = "_FrameworkUserControlAutoHideControl";
			this._FrameworkUserControlAutoHideControl.Owner = this.dockManager;
			// 
			// dockableWindow2
			// 
			this.dockableWindow2.Controls.Add(this.userControlNotificationInfo1);
			resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
			this.dockableWindow2.Name = "dockableWindow2";
			this.dockableWindow2.Owner = this.dockManager;
			// 
			// dockableWindow4
			// 
			this.dockableWindow4.Controls.Add(this.notificationTree);
			resources.ApplyResources(this.dockableWindow4, "dockableWindow4");
			this.dockableWindow4.Name = "dockableWindow4";
			this.dockableWindow4.Owner = this.dockManager;
			resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
			this.dockableWindow1.Name = "dockableWindow1";
			// 
			// ToolbarsManager
			// 
			this.ToolbarsManager.DesignerFlags = 1;
			this.ToolbarsManager.DockWithinContainer = this;
			this.ToolbarsManager.ShowFullMenusDelay = 500;

			FrameworkUserControl_Toolbars_Dock_Area_Top_Toolbar1.DockedColumn = 0;
			FrameworkUserControl_Toolbars_Dock_Area_Top_Toolbar1.DockedRow = 0;
			FrameworkUserControl_Toolbars_Dock_Area_Top_Toolbar1.IsMainMenuBar = true;
			resources.ApplyResources(MenuTool.SharedProps, "popupMenuTool1.SharedProps");
			MenuTool.ForceApplyResources = "SharedProps";
			FrameworkUserControl_Toolbars_Dock_Area_Top_Toolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            MenuTool});
			resources.ApplyResources(FrameworkUserControl_Toolbars_Dock_Area_Top_Toolbar1, "ultraToolbar1");
			FrameworkUserControl_Toolbars_Dock_Area_Top_Toolbar1.Visible = false;
			this.ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            FrameworkUserControl_Toolbars_Dock_Area_Top_Toolbar1});
			
			resources.ApplyResources(popupMenuTool2.SharedPropsInternal, "popupMenuTool2.SharedPropsInternal");
			resources.ApplyResources(ActionExpandTree.SharedProps, "buttonTool4.SharedProps");
			ActionExpandTree.ForceApplyResources = "SharedProps";
			resources.ApplyResources(ActionColapseTree.SharedProps, "buttonTool5.SharedProps");
			ActionColapseTree.ForceApplyResources = "SharedProps";
			ActionAdd.InstanceProps.IsFirstInGroup = true;
			resources.ApplyResources(ActionAdd.SharedProps, "buttonTool1.SharedProps");
			ActionAdd.ForceApplyResources = "SharedProps";
			resources.ApplyResources(ActionDelete.SharedProps, "buttonTool2.SharedProps");
			ActionDelete.ForceApplyResources = "SharedProps";
			resources.ApplyResources(ActionRename.SharedProps, "buttonTool3.SharedProps");
			ActionRename.ForceApplyResources = "SharedProps";
			popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ActionExpandTree,
            ActionColapseTree,
            ActionAdd,
            ActionDelete,
            ActionRename});
			popupMenuTool2.ForceApplyResources = "SharedPropsInternal";
			appearance2.Image = resources.GetObject("appearance2.Image");
			resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
			resources.ApplyResources(appearance2, "appearance2");
			appearance2.ForceApplyResources = "FontData|";
			ActionAdd1.SharedPropsInternal.AppearancesSmall.Appearance = appearance2;
			resources.ApplyResources(ActionAdd1.SharedPropsInternal, "buttonTool6.SharedPropsInternal");
			ActionAdd1.SharedPropsInternal.MergeOrder = 5;
			ActionAdd1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			ActionAdd1.ForceApplyResources = "SharedPropsInternal";
			appearance4.Image = resources.GetObject("appearance4.Image");
			resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
			resources.ApplyResources(appearance4, "appearance4");
			appearance4.ForceApplyResources = "FontData|";
			ActionDelete1.SharedPropsInternal.AppearancesSmall.Appearance = appearance4;
			resources.ApplyResources(ActionDelete1.SharedPropsInternal, "buttonTool8.SharedPropsInternal");
			ActionDelete1.SharedPropsInternal.MergeOrder = 5;
			ActionDelete1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.Del;
			ActionDelete1.ForceApplyResources = "SharedPropsInternal";
			resources.ApplyResources(ActionRename1.SharedPropsInternal, "buttonTool9.SharedPropsInternal");
			ActionRename1.SharedPropsInternal.MergeOrder = 5;
			ActionRename1.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F2;
			ActionRename1.ForceApplyResources = "SharedPropsInternal";
			resources.ApplyResources(ActionExpandTree1.SharedPropsInternal, "buttonTool10.SharedPropsInternal");
			ActionExpandTree1.ForceApplyResources = "SharedPropsInternal";
			resources.ApplyResources(ActionColapseTree1.SharedPropsInternal, "buttonTool11.SharedPropsInternal");
			ActionColapseTree1.ForceApplyResources = "SharedPropsInternal";
			this.ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool2,
            ActionAdd1,
            ActionDelete1,
            ActionRename1,
            ActionExpandTree1,
            ActionColapseTree1});
			this.ToolbarsManager.BeforeShortcutKeyProcessed += new Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventHandler(this.ToolbarsManager_BeforeShortcutKeyProcessed);
			this.ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarsManager_ToolClick);
			// 
			// _FrameworkUserControl_Toolbars_Dock_Area_Left
			// 	
			this._FrameworkUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FrameworkUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;			
			this._FrameworkUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._FrameworkUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Left, "_FrameworkUserControl_Toolbars_Dock_Area_Left");
			this._FrameworkUserControl_Toolbars_Dock_Area_Left.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Left";
			this._FrameworkUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.ToolbarsManager;
			// 
			// _FrameworkUserControl_Toolbars_Dock_Area_Right
			// 
			this._FrameworkUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FrameworkUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._FrameworkUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._FrameworkUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Right, "_FrameworkUserControl_Toolbars_Dock_Area_Right");
			this._FrameworkUserControl_Toolbars_Dock_Area_Right.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Right";
			this._FrameworkUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.ToolbarsManager;
			// 
			// _FrameworkUserControl_Toolbars_Dock_Area_Top
			// 
			this._FrameworkUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FrameworkUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._FrameworkUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._FrameworkUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Top, "_FrameworkUserControl_Toolbars_Dock_Area_Top");
			this._FrameworkUserControl_Toolbars_Dock_Area_Top.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Top";
			this._FrameworkUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.ToolbarsManager;
			// 
			// _FrameworkUserControl_Toolbars_Dock_Area_Bottom
			// 
			this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom, "_FrameworkUserControl_Toolbars_Dock_Area_Bottom");
			this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Bottom";
			this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ToolbarsManager;
			// 
			// ultraTabSharedControlsPage1
			// 
			resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			resources.ApplyResources(this.dockableWindow3, "dockableWindow3");
			this.dockableWindow3.Name = "dockableWindow3";
			// 
			// windowDockingArea2
			// 
			this.windowDockingArea2.Controls.Add(this.dockableWindow2);
			resources.ApplyResources(this.windowDockingArea2, "windowDockingArea2");
			this.windowDockingArea2.Name = "windowDockingArea2";
			this.windowDockingArea2.Owner = this.dockManager;
			// 
			// windowDockingArea5
			// 
			this.windowDockingArea5.Controls.Add(this.dockableWindow4);
			resources.ApplyResources(this.windowDockingArea5, "windowDockingArea5");
			this.windowDockingArea5.Name = "windowDockingArea5";
			this.windowDockingArea5.Owner = this.dockManager;
			// 
			// windowDockingArea4
			// 
			resources.ApplyResources(this.windowDockingArea4, "windowDockingArea4");
			this.windowDockingArea4.Name = "windowDockingArea4";
			this.windowDockingArea4.Owner = this.dockManager;
			// 
			// windowDockingArea1
			// 
			resources.ApplyResources(this.windowDockingArea1, "windowDockingArea1");
			this.windowDockingArea1.Name = "windowDockingArea1";
			this.windowDockingArea1.Owner = this.dockManager;
			// 
			// UserControlNotification
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this._FrameworkUserControlAutoHideControl);
			this.Controls.Add(this.dockableWindow3);
			this.Controls.Add(this.windowDockingArea5);
			this.Controls.Add(this.windowDockingArea2);
			this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaTop);
			this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaBottom);
			this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaLeft);
			this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaRight);
			this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom);
			this.Name = "UserControlNotification";
			((System.ComponentModel.ISupportInitialize)(this.notificationTree)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
			this.dockableWindow2.ResumeLayout(false);
			this.dockableWindow4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
			this.windowDockingArea2.ResumeLayout(false);
			this.windowDockingArea5.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private VideoOS.Common.Integration.Configuration.ConfigurationManager _configurationManager;
		
		private Infragistics.Win.UltraWinDock.UltraDockManager dockManager;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
		private Infragistics.Win.UltraWinDock.AutoHideControl _FrameworkUserControlAutoHideControl;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
		
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
		private VideoOS.Administration.Controls.NotificationTree notificationTree;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow3;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow4;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea5;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea4;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
		private UserControlNotificationInfo userControlNotificationInfo1;
	}
}
