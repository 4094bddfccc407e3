namespace VideoOS.Administration.AddIn
{
	using System;
	using Infragistics.Win.UltraWinTabControl;
	using Infragistics.Win.Misc;
	using Infragistics.Win.UltraWinDock;
	using Infragistics.Win;
	using Infragistics.Win.UltraWinToolbars;
	using VideoOS.Administration.Client;


    public partial class UserControlRecorder : FrameworkUserControl
    {

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab9 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance("DeviceInfo");
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab20 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab21 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab22 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab23 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab24 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab25 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab26 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab27 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab28 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab30 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab31 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab32 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab33 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab34 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab35 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab36 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab37 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedTop, new System.Guid("6d91587a-eed8-4edb-b7a7-996c81007d44"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("9fa134d3-c13d-40d6-a9d2-1eca450f45a1"), new System.Guid("00000000-0000-0000-0000-000000000000"), 0, new System.Guid("6d91587a-eed8-4edb-b7a7-996c81007d44"), 0);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("b792c754-ad31-4b4c-91cc-8000f3c60ed7"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("23304b99-1652-47ce-944f-c2a1379f65d0"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("b792c754-ad31-4b4c-91cc-8000f3c60ed7"), 0);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane3 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("f9e124b7-70f3-4425-9c8d-2993adacbe3b"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane3 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("0aea5a7d-5939-45cc-b6f5-ad9caf5b8db1"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("f9e124b7-70f3-4425-9c8d-2993adacbe3b"), 0);
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlRecorder));
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionHardwareDetection");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionMoveHardwareRecorder");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRemoveAll");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionChangeHardwarePasswordRecorder");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionEditHardware");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool28 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionChangeHardwarePassword");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool30 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUpdateFirmware");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRemoveHardware");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool32 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionMoveHardwareHardware");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool25 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionReplaceHardware");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool33 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUpdateHardware");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRenameHardware");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRenameDevice");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRenameRecorder");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRemoveRecorder");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ActionEnabled", "");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionEditHardware");
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool40 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionChangeHardwarePassword");
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool41 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUpdateFirmware");
			Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionHardwareDetection");
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRemoveAll");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRemoveHardware");
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ActionEnabled", "");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRemoveRecorder");
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRestartRecorder");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("View");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("PreviewWindow", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowRecStreams", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool5 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("PreviewWindow", "");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRenameRecorder");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRenameHardware");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool21 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRenameDevice");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool23 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool6 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ShowRecStreams", "");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool24 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionReplaceHardware");
			Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool26 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUpdateHardware");
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool27 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionMoveHardwareRecorder");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool29 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionMoveHardwareHardware");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool31 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionChangeHardwarePasswordRecorder");
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl8 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl16 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl36 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl9 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl10 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl11 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl(); 
            this.ultraTabPageControl12 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl14 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl15 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl17 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl18 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl19 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageEdgeStorageSettings = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.pnlPreviewParent = new System.Windows.Forms.Panel();
			this.pnlPreview = new VideoOS.Administration.Controls.PreviewPanel(this.components);
			this.TabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.SharedTabPage = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.recorderTreeAndFilter = new VideoOS.Administration.Controls.RecorderTreeAndFilter();
			this._FrameworkUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FrameworkUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FrameworkUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FrameworkUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
			this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.dockableWindow4 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this._FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
			this.windowDockingArea6 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.userControlRemoteRetrieval = new UserControlRemoteRetrieval();			
			this.userControlPropertyGrid = new UserControlPropertyGrid();
			this.userControlPresets = new UserControlPresets();
			this.userControlDeviceInfo1 = new UserControlDeviceInfo();
			this.userControlHardwareInfo1 = new UserControlHardwareInfo();
			this.userControlRecord = new UserControlRecord();
			this.userControlPatrolling1 = new UserControlPatrolling();
			this.userControlRecorderInfo1 = new UserControlRecorderInfo();
			this.userControlRecorderStorage1 = new UserControlRecorderStorage();
			this.userControlVideoServerPtz1 = new UserControlVideoServerPtz();
			this.userControlDriverEvents1 = new VideoOS.Administration.AddIn.RecorderAddIn.UserControlDriverEvents();
			this.userControlFailoverGroup1 = new UserControlFailoverGroup();
			this.userControlRecorderMulticast1 = new UserControlRecorderMulticast();
			this.userControlDeviceStreams1 = new UserControlDeviceStreams();
			this.userControlClient1 = new UserControlClient();
			this.userControlNetwork1 = new UserControlNetwork();
			this.userControlDevicePrivacyMask1 = new UserControlDevicePrivacyMask();
			this.userControl360Lens1 = new UserControl360Lens(); 
            this.userControlMotionDetection1 = new UserControlMotionDetection();
			this.userControlExternalRecorder = new UserControlExternalRecorder();
			this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this.ultraTabPageControl3.SuspendLayout();
			this.ultraTabPageControl4.SuspendLayout();
			this.ultraTabPageControl8.SuspendLayout();
			this.ultraTabPageControl1.SuspendLayout();
			this.ultraTabPageControl16.SuspendLayout();
			this.ultraTabPageControl5.SuspendLayout();
			this.ultraTabPageControl36.SuspendLayout();
			this.ultraTabPageControl9.SuspendLayout();
			this.ultraTabPageControl10.SuspendLayout();
			this.ultraTabPageControl2.SuspendLayout();
			this.ultraTabPageControl7.SuspendLayout();
			this.ultraTabPageControl11.SuspendLayout(); 
            this.ultraTabPageControl12.SuspendLayout();
			this.ultraTabPageControl14.SuspendLayout();
			this.ultraTabPageControl15.SuspendLayout();
			this.ultraTabPageControl17.SuspendLayout();
			this.ultraTabPageControl18.SuspendLayout();
			this.ultraTabPageControl19.SuspendLayout();
			this.ultraTabPageEdgeStorageSettings.SuspendLayout();
			this.ultraTabPageControl6.SuspendLayout();
			this.pnlPreviewParent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.TabControl)).BeginInit();
			this.TabControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
			this.dockableWindow2.SuspendLayout();
			this.dockableWindow4.SuspendLayout();
			this.windowDockingArea6.SuspendLayout();
			this.dockableWindow1.SuspendLayout();
			this.windowDockingArea1.SuspendLayout();
			this.windowDockingArea2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
			this.SuspendLayout();
			//
			// ultraTabPageControl3
			//
			this.ultraTabPageControl3.Controls.Add(this.userControlDeviceInfo1);
			resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
			this.ultraTabPageControl3.Name = "ultraTabPageControl3";
			//
			// ultraTabPageControl4
			//
			this.ultraTabPageControl4.Controls.Add(this.userControlHardwareInfo1);
			resources.ApplyResources(this.ultraTabPageControl4, "ultraTabPageControl4");
			this.ultraTabPageControl4.Name = "ultraTabPageControl4";
			//
			// ultraTabPageControl8
			//
			this.ultraTabPageControl8.Controls.Add(this.userControlRecorderInfo1);
			resources.ApplyResources(this.ultraTabPageControl8, "ultraTabPageControl8");
			this.ultraTabPageControl8.Name = "ultraTabPageControl8";
			//
			// ultraTabPageControl1
			//
			this.ultraTabPageControl1.Controls.Add(this.userControlPropertyGrid);
			resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			//
			// ultraTabPageControl16
			//
			this.ultraTabPageControl16.Controls.Add(this.userControlDeviceStreams1);
			resources.ApplyResources(this.ultraTabPageControl16, "ultraTabPageControl16");
			this.ultraTabPageControl16.Name = "ultraTabPageControl16";
			//
			// ultraTabPageControl5
			//
			this.ultraTabPageControl5.Controls.Add(this.userControlRecord);
			resources.ApplyResources(this.ultraTabPageControl5, "ultraTabPageControl5");
			this.ultraTabPageControl5.Name = "ultraTabPageControl5";
			//
			// ultraTabPageControl36
			//
			this.ultraTabPageControl36.Controls.Add(this.userControlMotionDetection1);
			resources.ApplyResources(this.ultraTabPageControl36, "ultraTabPageControl36");
			this.ultraTabPageControl36.Name = "ultraTabPageControl36";
			//
			// ultraTabPageControl9
			//
			this.ultraTabPageControl9.Controls.Add(this.userControlRecorderStorage1);
			resources.ApplyResources(this.ultraTabPageControl9, "ultraTabPageControl9");
			this.ultraTabPageControl9.Name = "ultraTabPageControl9";
			//
			// ultraTabPageControl10
			//
			this.ultraTabPageControl10.Controls.Add(this.userControlVideoServerPtz1);
			resources.ApplyResources(this.ultraTabPageControl10, "ultraTabPageControl10");
			this.ultraTabPageControl10.Name = "ultraTabPageControl10";
			//
			// ultraTabPageControl2
			//
			this.ultraTabPageControl2.Controls.Add(this.userControlPresets);
			resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			//
			// ultraTabPageControl7
			//
			this.ultraTabPageControl7.Controls.Add(this.userControlPatrolling1);
			resources.ApplyResources(this.ultraTabPageControl7, "ultraTabPageControl7");
			this.ultraTabPageControl7.Name = "ultraTabPageControl7";
			//
			// ultraTabPageControl11
			//
			this.ultraTabPageControl11.Controls.Add(this.userControl360Lens1);
			resources.ApplyResources(this.ultraTabPageControl11, "ultraTabPageControl11");
			this.ultraTabPageControl11.Name = "ultraTabPageControl11";
            //
            // ultraTabPageControl12
            //
            this.ultraTabPageControl12.Controls.Add(this.userControlDriverEvents1);
			resources.ApplyResources(this.ultraTabPageControl12, "ultraTabPageControl12");
			this.ultraTabPageControl12.Name = "ultraTabPageControl12";
			//
			// ultraTabPageControl14
			//
			this.ultraTabPageControl14.Controls.Add(this.userControlFailoverGroup1);
			resources.ApplyResources(this.ultraTabPageControl14, "ultraTabPageControl14");
			this.ultraTabPageControl14.Name = "ultraTabPageControl14";
			//
			// ultraTabPageControl15
			//
			this.ultraTabPageControl15.Controls.Add(this.userControlRecorderMulticast1);
			resources.ApplyResources(this.ultraTabPageControl15, "ultraTabPageControl15");
			this.ultraTabPageControl15.Name = "ultraTabPageControl15";
			//
			// ultraTabPageControl17
			//
			this.ultraTabPageControl17.Controls.Add(this.userControlClient1);
			resources.ApplyResources(this.ultraTabPageControl17, "ultraTabPageControl17");
			this.ultraTabPageControl17.Name = "ultraTabPageControl17";
			//
			// ultraTabPageControl18
			//
			this.ultraTabPageControl18.Controls.Add(this.userControlNetwork1);
			resources.ApplyResources(this.ultraTabPageControl18, "ultraTabPageControl18");
			this.ultraTabPageControl18.Name = "ultraTabPageControl18";
			//
			// ultraTabPageControl19
			//
			this.ultraTabPageControl19.Controls.Add(this.userControlDevicePrivacyMask1);
			resources.ApplyResources(this.ultraTabPageControl19, "ultraTabPageControl19");
			this.ultraTabPageControl19.Name = "ultraTabPageControl19";
			//
			// ultraTabPageEdgeStorageSettings
			//
			this.ultraTabPageEdgeStorageSettings.Controls.Add(this.userControlRemoteRetrieval);
			resources.ApplyResources(this.ultraTabPageEdgeStorageSettings, "ultraTabPageEdgeStorageSettings");
			this.ultraTabPageEdgeStorageSettings.Name = "ultraTabPageEdgeStorageSettings";			
			//
			// ultraTabPageControl6
			//
			this.ultraTabPageControl6.Controls.Add(this.userControlExternalRecorder);
			resources.ApplyResources(this.ultraTabPageControl6, "ultraTabPageControl6");
			this.ultraTabPageControl6.Name = "ultraTabPageControl6";
			//
			// pnlPreviewParent
			//
			this.pnlPreviewParent.Controls.Add(this.pnlPreview);
			resources.ApplyResources(this.pnlPreviewParent, "pnlPreviewParent");
			this.pnlPreviewParent.Name = "pnlPreviewParent";
			//
			// pnlPreview
			//
			this.pnlPreview.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.pnlPreview, "pnlPreview");
			this.pnlPreview.Name = "pnlPreview";
			this.pnlPreview.UseRecStreams = false;
			//
			// TabControl
			//
			this.TabControl.Controls.Add(this.SharedTabPage);
			this.TabControl.Controls.Add(this.ultraTabPageEdgeStorageSettings);
			this.TabControl.Controls.Add(this.ultraTabPageControl1);
			this.TabControl.Controls.Add(this.ultraTabPageControl2);
			this.TabControl.Controls.Add(this.ultraTabPageControl3);
			this.TabControl.Controls.Add(this.ultraTabPageControl4);
			this.TabControl.Controls.Add(this.ultraTabPageControl5);
			this.TabControl.Controls.Add(this.ultraTabPageControl7);
			this.TabControl.Controls.Add(this.ultraTabPageControl8);
			this.TabControl.Controls.Add(this.ultraTabPageControl9);
			this.TabControl.Controls.Add(this.ultraTabPageControl10);
			this.TabControl.Controls.Add(this.ultraTabPageControl12);
			this.TabControl.Controls.Add(this.ultraTabPageControl14);
			this.TabControl.Controls.Add(this.ultraTabPageControl15);
			this.TabControl.Controls.Add(this.ultraTabPageControl16);
			this.TabControl.Controls.Add(this.ultraTabPageControl17);
			this.TabControl.Controls.Add(this.ultraTabPageControl18);
			this.TabControl.Controls.Add(this.ultraTabPageControl19);
			this.TabControl.Controls.Add(this.ultraTabPageControl11);
			this.TabControl.Controls.Add(this.ultraTabPageControl36);
			this.TabControl.Controls.Add(this.ultraTabPageControl6);
			resources.ApplyResources(this.TabControl, "TabControl");
			this.TabControl.Name = "TabControl";
			this.TabControl.SharedControlsPage = this.SharedTabPage;
			this.TabControl.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.BottomLeft;
			appearance9.Image = ((object)(resources.GetObject("appearance9.Image")));
			resources.ApplyResources(appearance9.FontData, "appearance9.FontData");
			resources.ApplyResources(appearance9, "appearance9");
			appearance9.ForceApplyResources = "FontData|";
			ultraTab9.Appearance = appearance9;
			ultraTab9.TabPage = this.ultraTabPageControl3;
			resources.ApplyResources(ultraTab9, "ultraTab9");
			ultraTab9.ForceApplyResources = "";
			appearance26.Image = ((object)(resources.GetObject("appearance26.Image")));
			resources.ApplyResources(appearance26.FontData, "appearance26.FontData");
			resources.ApplyResources(appearance26, "appearance26");
			appearance26.ForceApplyResources = "FontData|";
			ultraTab20.Appearance = appearance26;
			ultraTab20.TabPage = this.ultraTabPageControl4;
			resources.ApplyResources(ultraTab20, "ultraTab20");
			ultraTab20.ForceApplyResources = "";
			appearance27.Image = ((object)(resources.GetObject("appearance27.Image")));
			resources.ApplyResources(appearance27.FontData, "appearance27.FontData");
			resources.ApplyResources(appearance27, "appearance27");
			appearance27.ForceApplyResources = "FontData|";
			ultraTab21.Appearance = appearance27;
			ultraTab21.TabPage = this.ultraTabPageControl8;
			resources.ApplyResources(ultraTab21, "ultraTab21");
			ultraTab21.ForceApplyResources = "";
			appearance28.Image = ((object)(resources.GetObject("appearance28.Image")));
			resources.ApplyResources(appearance28.FontData, "appearance28.FontData");
			resources.ApplyResources(appearance28, "appearance28");
			appearance28.ForceApplyResources = "FontData|";
			ultraTab22.Appearance = appearance28;
			ultraTab22.TabPage = this.ultraTabPageControl1;
			resources.ApplyResources(ultraTab22, "ultraTab22");
			ultraTab22.ForceApplyResources = "";
			appearance29.Image = ((object)(resources.GetObject("appearance29.Image")));
			resources.ApplyResources(appearance29.FontData, "appearance29.FontData");
			resources.ApplyResources(appearance29, "appearance29");
			appearance29.ForceApplyResources = "FontData|";
			ultraTab23.Appearance = appearance29;
			ultraTab23.TabPage = this.ultraTabPageControl16;
			resources.ApplyResources(ultraTab23, "ultraTab23");
			ultraTab23.ForceApplyResources = "";
			appearance30.Image = ((object)(resources.GetObject("appearance30.Image")));
			resources.ApplyResources(appearance30.FontData, "appearance30.FontData");
			resources.ApplyResources(appearance30, "appearance30");
			appearance30.ForceApplyResources = "FontData|";
			ultraTab24.Appearance = appearance30;
			ultraTab24.TabPage = this.ultraTabPageControl5;
			resources.ApplyResources(ultraTab24, "ultraTab24");
			ultraTab24.ForceApplyResources = "";
			appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
			resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
			resources.ApplyResources(appearance1, "appearance1");
			appearance1.ForceApplyResources = "FontData|";
			ultraTab1.Appearance = appearance1;
			ultraTab1.TabPage = this.ultraTabPageControl36;
			resources.ApplyResources(ultraTab1, "ultraTab1");
			ultraTab1.ForceApplyResources = "";
			appearance31.Image = ((object)(resources.GetObject("appearance31.Image")));
			resources.ApplyResources(appearance31.FontData, "appearance31.FontData");
			resources.ApplyResources(appearance31, "appearance31");
			appearance31.ForceApplyResources = "FontData|";
			ultraTab25.Appearance = appearance31;
			ultraTab25.TabPage = this.ultraTabPageControl9;
			resources.ApplyResources(ultraTab25, "ultraTab25");
			ultraTab25.ForceApplyResources = "";
			appearance32.Image = ((object)(resources.GetObject("appearance32.Image")));
			resources.ApplyResources(appearance32.FontData, "appearance32.FontData");
			resources.ApplyResources(appearance32, "appearance32");
			appearance32.ForceApplyResources = "FontData|";
			ultraTab26.Appearance = appearance32;
			ultraTab26.TabPage = this.ultraTabPageControl10;
			resources.ApplyResources(ultraTab26, "ultraTab26");
			ultraTab26.ForceApplyResources = "";
			appearance33.Image = ((object)(resources.GetObject("appearance33.Image")));
			resources.ApplyResources(appearance33.FontData, "appearance33.FontData");
			resources.ApplyResources(appearance33, "appearance33");
			appearance33.ForceApplyResources = "FontData|";
			ultraTab27.Appearance = appearance33;
			ultraTab27.TabPage = this.ultraTabPageControl2;
			resources.ApplyResources(ultraTab27, "ultraTab27");
			ultraTab27.ForceApplyResources = "";
			appearance34.Image = ((object)(resources.GetObject("appearance34.Image")));
			resources.ApplyResources(appearance34.FontData, "appearance34.FontData");
			resources.ApplyResources(appearance34, "appearance34");
			appearance34.ForceApplyResources = "FontData|";
			ultraTab28.Appearance = appearance34;
			ultraTab28.TabPage = this.ultraTabPageControl7;
			resources.ApplyResources(ultraTab28, "ultraTab28");
			ultraTab28.ForceApplyResources = "";
			appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
			resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
			resources.ApplyResources(appearance2, "appearance2");
			appearance2.ForceApplyResources = "FontData|";
			ultraTab30.Appearance = appearance2;
			ultraTab30.TabPage = this.ultraTabPageControl11; 
            resources.ApplyResources(ultraTab30, "ultraTab30");
			ultraTab30.Visible = false;
			ultraTab30.ForceApplyResources = "";
			appearance38.Image = ((object)(resources.GetObject("appearance38.Image")));
			resources.ApplyResources(appearance38.FontData, "appearance38.FontData");
			resources.ApplyResources(appearance38, "appearance38");
			appearance38.ForceApplyResources = "FontData|";
			ultraTab31.Appearance = appearance38;
			ultraTab31.TabPage = this.ultraTabPageControl12;
			resources.ApplyResources(ultraTab31, "ultraTab31");
			ultraTab31.ForceApplyResources = "";
			appearance39.Image = ((object)(resources.GetObject("appearance39.Image")));
			resources.ApplyResources(appearance39.FontData, "appearance39.FontData");
			resources.ApplyResources(appearance39, "appearance39");
			appearance39.ForceApplyResources = "FontData|";
			ultraTab32.Appearance = appearance39;
			ultraTab32.TabPage = this.ultraTabPageControl14;
			resources.ApplyResources(ultraTab32, "ultraTab32");
			ultraTab32.ForceApplyResources = "";
			appearance40.Image = ((object)(resources.GetObject("appearance40.Image")));
			resources.ApplyResources(appearance40.FontData, "appearance40.FontData");
			resources.ApplyResources(appearance40, "appearance40");
			appearance40.ForceApplyResources = "FontData|";
			ultraTab33.Appearance = appearance40;
			ultraTab33.TabPage = this.ultraTabPageControl15;
			resources.ApplyResources(ultraTab33, "ultraTab33");
			ultraTab33.ForceApplyResources = "";
			ultraTab34.Key = "Client";
			ultraTab34.TabPage = this.ultraTabPageControl17;
			resources.ApplyResources(ultraTab34, "ultraTab34");
			ultraTab34.ForceApplyResources = "";
			appearance41.Image = ((object)(resources.GetObject("appearance41.Image")));
			resources.ApplyResources(appearance41.FontData, "appearance41.FontData");
			resources.ApplyResources(appearance41, "appearance41");
			appearance41.ForceApplyResources = "FontData|";
			ultraTab35.Appearance = appearance41;
			ultraTab35.Key = "Network";
			ultraTab35.TabPage = this.ultraTabPageControl18;
			resources.ApplyResources(ultraTab35, "ultraTab35");
			ultraTab35.ForceApplyResources = "";
			appearance42.Image = ((object)(resources.GetObject("appearance42.Image")));
			resources.ApplyResources(appearance42.FontData, "appearance42.FontData");
			resources.ApplyResources(appearance42, "appearance42");
			appearance42.ForceApplyResources = "FontData|";
			ultraTab36.Appearance = appearance42;
			ultraTab36.TabPage = this.ultraTabPageControl19;
			resources.ApplyResources(ultraTab36, "ultraTab36");
			ultraTab36.ForceApplyResources = "";
			appearance43.Image = ((object)(resources.GetObject("appearance43.Image")));
			resources.ApplyResources(appearance43.FontData, "appearance43.FontData");
			resources.ApplyResources(appearance43, "appearance43");
			appearance43.ForceApplyResources = "FontData|";
			ultraTab37.Appearance = appearance43;
			ultraTab37.TabPage = this.ultraTabPageEdgeStorageSettings;
			resources.ApplyResources(ultraTab37, "ultraTab37");
			ultraTab37.ForceApplyResources = "";
			appearance3.Image = global::VideoOS.Administration.AddIn.Properties.Resources.external_recording_device;
			resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
			resources.ApplyResources(appearance3, "appearance3");
			appearance3.ForceApplyResources = "FontData|";
			ultraTab2.Appearance = appearance3;
			ultraTab2.TabPage = this.ultraTabPageControl6;
			resources.ApplyResources(ultraTab2, "ultraTab2");
			ultraTab2.ForceApplyResources = "";
			this.TabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab9,
            ultraTab20,
            ultraTab21,
            ultraTab22,
            ultraTab23,
            ultraTab24,
            ultraTab1,
            ultraTab25,
            ultraTab26,
            ultraTab27,
            ultraTab28,
            ultraTab30,
            ultraTab31,
            ultraTab32,
            ultraTab33,
            ultraTab34,
            ultraTab35,
            ultraTab36,
            ultraTab37,
            ultraTab2});
			this.TabControl.ActiveTabChanging += new Infragistics.Win.UltraWinTabControl.ActiveTabChangingEventHandler(this.TabControl_ActiveTabChanging);
			this.TabControl.ActiveTabChanged += new Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventHandler(this.TabControl_ActiveTabChanged);
			this.TabControl.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.TabControl_SelectedTabChanged);			
			this.TabControl.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.TabControl_HelpRequested);
			//
			// SharedTabPage
			//
			resources.ApplyResources(this.SharedTabPage, "SharedTabPage");
			this.SharedTabPage.Name = "SharedTabPage";
			//
			// recorderTreeAndFilter
			//
			resources.ApplyResources(this.recorderTreeAndFilter, "recorderTreeAndFilter");
			this.recorderTreeAndFilter.Name = "recorderTreeAndFilter";
			this.recorderTreeAndFilter.SelectType = Infragistics.Win.UltraWinTree.SelectType.None;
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
			// DockManager
			//
			dockAreaPane1.DockedBefore = new System.Guid("b792c754-ad31-4b4c-91cc-8000f3c60ed7");
			dockAreaPane1.FloatingLocation = new System.Drawing.Point(321, 519);
			dockableControlPane1.Control = this.pnlPreviewParent;
			dockableControlPane1.Key = "Preview";
			dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(8, 26, 200, 100);
			dockableControlPane1.Size = new System.Drawing.Size(100, 100);
			resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
			dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
			dockAreaPane1.Size = new System.Drawing.Size(1036, 155);
			dockAreaPane2.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
			dockAreaPane2.DockedBefore = new System.Guid("f9e124b7-70f3-4425-9c8d-2993adacbe3b");
			dockableControlPane2.Control = this.TabControl;
			dockableControlPane2.Key = "TabControl";
			dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(0, 18, 494, 182);
			dockableControlPane2.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane2.Size = new System.Drawing.Size(494, 200);
			resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
			dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
			dockAreaPane2.Size = new System.Drawing.Size(792, 434);
			dockAreaPane3.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
			dockableControlPane3.Control = this.recorderTreeAndFilter;
			dockableControlPane3.Key = "TreeRecorder";
			dockableControlPane3.Maximized = true;
			dockableControlPane3.OriginalControlBounds = new System.Drawing.Rectangle(517, 162, 481, 429);
			dockableControlPane3.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane3.Size = new System.Drawing.Size(141, 200);
			resources.ApplyResources(dockableControlPane3, "dockableControlPane3");
			dockAreaPane3.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane3});
			dockAreaPane3.Size = new System.Drawing.Size(239, 434);
			dockAreaPane3.UnfilledSize = new System.Drawing.Size(105, 256);
			this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2,
            dockAreaPane3});
			this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
			this.DockManager.HostControl = this;
			this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
			this.DockManager.ShowDisabledButtons = false;
			appearance19.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			appearance19.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
			appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			resources.ApplyResources(appearance19.FontData, "appearance19.FontData");
			resources.ApplyResources(appearance19, "appearance19");
			appearance19.ForceApplyResources = "FontData|";
			this.DockManager.SplitterBarAppearance = appearance19;
			this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.Office2003;
			this.DockManager.AfterPaneButtonClick += new Infragistics.Win.UltraWinDock.PaneButtonEventHandler(this.DockManager_AfterPaneButtonClick);
			this.DockManager.InitializePane += new Infragistics.Win.UltraWinDock.InitializePaneEventHandler(this.DockManager_InitializePane);
			//
			// dockableWindow2
			//
			this.dockableWindow2.Controls.Add(this.recorderTreeAndFilter);
			resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
			this.dockableWindow2.Name = "dockableWindow2";
			this.dockableWindow2.Owner = this.DockManager;
			//
			// dockableWindow4
			//
			this.dockableWindow4.Controls.Add(this.TabControl);
			resources.ApplyResources(this.dockableWindow4, "dockableWindow4");
			this.dockableWindow4.Name = "dockableWindow4";
			this.dockableWindow4.Owner = this.DockManager;						
			//
			// _FrameworkUserControlUnpinnedTabAreaLeft
			//
			resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaLeft, "_FrameworkUserControlUnpinnedTabAreaLeft");
			this._FrameworkUserControlUnpinnedTabAreaLeft.Name = "_FrameworkUserControlUnpinnedTabAreaLeft";
			this._FrameworkUserControlUnpinnedTabAreaLeft.Owner = this.DockManager;
			//
			// _FrameworkUserControlUnpinnedTabAreaTop
			//
			resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaTop, "_FrameworkUserControlUnpinnedTabAreaTop");
			this._FrameworkUserControlUnpinnedTabAreaTop.Name = "_FrameworkUserControlUnpinnedTabAreaTop";
			this._FrameworkUserControlUnpinnedTabAreaTop.Owner = this.DockManager;
			//
			// _FrameworkUserControlUnpinnedTabAreaBottom
			//
			resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaBottom, "_FrameworkUserControlUnpinnedTabAreaBottom");
			this._FrameworkUserControlUnpinnedTabAreaBottom.Name = "_FrameworkUserControlUnpinnedTabAreaBottom";
			this._FrameworkUserControlUnpinnedTabAreaBottom.Owner = this.DockManager;
			//
			// _FrameworkUserControlUnpinnedTabAreaRight
			//
			resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaRight, "_FrameworkUserControlUnpinnedTabAreaRight");
			this._FrameworkUserControlUnpinnedTabAreaRight.Name = "_FrameworkUserControlUnpinnedTabAreaRight";
			this._FrameworkUserControlUnpinnedTabAreaRight.Owner = this.DockManager;
			//
			// _FrameworkUserControlAutoHideControl
			//
			resources.ApplyResources(this._FrameworkUserControlAutoHideControl, "_FrameworkUserControlAutoHideControl");
			this._FrameworkUserControlAutoHideControl.Name = "_FrameworkUserControlAutoHideControl";
			this._FrameworkUserControlAutoHideControl.Owner = this.DockManager;
			//
			// windowDockingArea6
			//
			this.windowDockingArea6.Controls.Add(this.dockableWindow1);
			resources.ApplyResources(this.windowDockingArea6, "windowDockingArea6");
			this.windowDockingArea6.Name = "windowDockingArea6";
			this.windowDockingArea6.Owner = this.DockManager;
			//
			// dockableWindow1
			//
			this.dockableWindow1.Controls.Add(this.pnlPreviewParent);
			resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
			this.dockableWindow1.Name = "dockableWindow1";
			this.dockableWindow1.Owner = this.DockManager;
			//
			// windowDockingArea1
			//
			this.windowDockingArea1.Controls.Add(this.dockableWindow4);
			resources.ApplyResources(this.windowDockingArea1, "windowDockingArea1");
			this.windowDockingArea1.Name = "windowDockingArea1";
			this.windowDockingArea1.Owner = this.DockManager;
			//
			// windowDockingArea2
			//
			this.windowDockingArea2.Controls.Add(this.dockableWindow2);
			resources.ApplyResources(this.windowDockingArea2, "windowDockingArea2");
			this.windowDockingArea2.Name = "windowDockingArea2";
			this.windowDockingArea2.Owner = this.DockManager;
			//
			// userControlRemoteRetrieval
			//
			resources.ApplyResources(this.userControlRemoteRetrieval, "userControlRemoteRetrieval");
			this.userControlRemoteRetrieval.BackColor = System.Drawing.SystemColors.Control;
			this.userControlRemoteRetrieval.Name = "userControlRemoteRetrieval";
			//
			// userControlPropertyGrid
			//
			resources.ApplyResources(this.userControlPropertyGrid, "userControlPropertyGrid");
			this.userControlPropertyGrid.BackColor = System.Drawing.SystemColors.Control;
			this.userControlPropertyGrid.Name = "userControlPropertyGrid";
			this.userControlPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.CategorizedAlphabetical;
			this.userControlPropertyGrid.ToolBarVisible = false;
			//
			// userControlPresets
			//
			resources.ApplyResources(this.userControlPresets, "userControlPresets");
			this.userControlPresets.BackColor = System.Drawing.SystemColors.Control;
			this.userControlPresets.Name = "userControlPresets";
			this.userControlPresets.UseRecStreams = false;
			//
			// userControlDeviceInfo1
			//
			resources.ApplyResources(this.userControlDeviceInfo1, "userControlDeviceInfo1");
			this.userControlDeviceInfo1.BackColor = System.Drawing.SystemColors.Control;
			this.userControlDeviceInfo1.Name = "userControlDeviceInfo1";
			//
			// userControlHardwareInfo1
			//
			resources.ApplyResources(this.userControlHardwareInfo1, "userControlHardwareInfo1");
			this.userControlHardwareInfo1.BackColor = System.Drawing.SystemColors.Control;
			this.userControlHardwareInfo1.Name = "userControlHardwareInfo1";
			//
			// userControlRecord
			//
			resources.ApplyResources(this.userControlRecord, "userControlRecord");
			this.userControlRecord.BackColor = System.Drawing.SystemColors.Control;
			this.userControlRecord.Name = "userControlRecord";
			this.userControlRecord.Tag = "";
			//
			// userControlPatrolling1
			//
			resources.ApplyResources(this.userControlPatrolling1, "userControlPatrolling1");
			this.userControlPatrolling1.BackColor = System.Drawing.SystemColors.Control;
			this.userControlPatrolling1.Device = null;
			this.userControlPatrolling1.Name = "userControlPatrolling1";
			//
			// userControlRecorderInfo1
			//
			resources.ApplyResources(this.userControlRecorderInfo1, "userControlRecorderInfo1");
			this.userControlRecorderInfo1.BackColor = System.Drawing.SystemColors.Control;
			this.userControlRecorderInfo1.Name = "userControlRecorderInfo1";
			//
			// userControlRecorderStorage1
			//
			resources.ApplyResources(this.userControlRecorderStorage1, "userControlRecorderStorage1");
			this.userControlRecorderStorage1.BackColor = System.Drawing.SystemColors.Control;
			this.userControlRecorderStorage1.Name = "userControlRecorderStorage1";
			//
			// userControlVideoServerPtz1
			//
			resources.ApplyResources(this.userControlVideoServerPtz1, "userControlVideoServerPtz1");
			this.userControlVideoServerPtz1.Name = "userControlVideoServerPtz1";
			//
            // userControlDriverEvents1
            //
			resources.ApplyResources(this.userControlDriverEvents1, "userControlDriverEvents1");
			this.userControlDriverEvents1.Name = "userControlDriverEvents1";
			//
			// userControlFailoverGroup1
			//
			resources.ApplyResources(this.userControlFailoverGroup1, "userControlFailoverGroup1");
			this.userControlFailoverGroup1.BackColor = System.Drawing.SystemColors.Control;
			this.userControlFailoverGroup1.Name = "userControlFailoverGroup1";
			//
			// userControlRecorderMulticast1
			//
			resources.ApplyResources(this.userControlRecorderMulticast1, "userControlRecorderMulticast1");
			this.userControlRecorderMulticast1.Name = "userControlRecorderMulticast1";
			//
			// userControlDeviceStreams1
			//
			resources.ApplyResources(this.userControlDeviceStreams1, "userControlDeviceStreams1");
			this.userControlDeviceStreams1.BackColor = System.Drawing.SystemColors.Control;
			this.userControlDeviceStreams1.Name = "userControlDeviceStreams1";
			//
			// userControlClient1
			//
			resources.ApplyResources(this.userControlClient1, "userControlClient1");
			this.userControlClient1.BackColor = System.Drawing.SystemColors.Control;
			this.userControlClient1.Name = "userControlClient1";
			//
			// userControlNetwork1
			//
			resources.ApplyResources(this.userControlNetwork1, "userControlNetwork1");
			this.userControlNetwork1.Name = "userControlNetwork1";
			//
			// userControlDevicePrivacyMask1
			//
			resources.ApplyResources(this.userControlDevicePrivacyMask1, "userControlDevicePrivacyMask1");
			this.userControlDevicePrivacyMask1.Name = "userControlDevicePrivacyMask1";
			this.userControlDevicePrivacyMask1.UseRecStreams = false;
			//
			// userControl360Lens1
			//
			resources.ApplyResources(this.userControl360Lens1, "userControl360Lens1");
			this.userControl360Lens1.BackColor = System.Drawing.SystemColors.Control;
			this.userControl360Lens1.Name = "userControl360Lens1";
			//
            // userControlMotionDetection1
            //
			resources.ApplyResources(this.userControlMotionDetection1, "userControlMotionDetection1");
			this.userControlMotionDetection1.BackColor = System.Drawing.SystemColors.Control;
			this.userControlMotionDetection1.Name = "userControlMotionDetection1";
			//
			// userControlExternalRecorder
			//
			resources.ApplyResources(this.userControlExternalRecorder, "userControlExternalRecorder");
			this.userControlExternalRecorder.Name = "userControlExternalRecorder";
			//
			// ToolbarsManager
			//
			this.ToolbarsManager.DesignerFlags = 1;
			this.ToolbarsManager.DockWithinContainer = this;
			this.ToolbarsManager.ShowFullMenusDelay = 500;
			resources.ApplyResources(popupMenuTool3.SharedPropsInternal, "popupMenuTool3.SharedPropsInternal");
			buttonTool10.InstanceProps.IsFirstInGroup = true;
			resources.ApplyResources(buttonTool10.SharedProps, "buttonTool10.SharedProps");
			buttonTool10.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool11.SharedProps, "buttonTool11.SharedProps");
			buttonTool11.ForceApplyResources = "SharedProps";
			buttonTool1.InstanceProps.IsFirstInGroup = true;
			resources.ApplyResources(buttonTool1.SharedProps, "buttonTool1.SharedProps");
			buttonTool1.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool2.SharedProps, "buttonTool2.SharedProps");
			buttonTool2.ForceApplyResources = "SharedProps";
			buttonTool3.InstanceProps.IsFirstInGroup = true;
			resources.ApplyResources(buttonTool3.SharedProps, "buttonTool3.SharedProps");
			buttonTool3.ForceApplyResources = "SharedProps";
			buttonTool28.InstanceProps.IsFirstInGroup = true;
			buttonTool30.InstanceProps.IsFirstInGroup = true;
			resources.ApplyResources(buttonTool4.SharedProps, "buttonTool4.SharedProps");
			buttonTool4.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool25.SharedProps, "buttonTool25.SharedProps");
			buttonTool25.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool5.SharedProps, "buttonTool5.SharedProps");
			buttonTool5.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool6.SharedProps, "buttonTool6.SharedProps");
			buttonTool6.ForceApplyResources = "SharedProps";
			buttonTool7.InstanceProps.IsFirstInGroup = true;
			resources.ApplyResources(buttonTool7.SharedProps, "buttonTool7.SharedProps");
			buttonTool7.ForceApplyResources = "SharedProps";
			resources.ApplyResources(buttonTool8.SharedProps, "buttonTool8.SharedProps");
			buttonTool8.ForceApplyResources = "SharedProps";
			stateButtonTool1.Checked = true;
			stateButtonTool1.InstanceProps.IsFirstInGroup = true;
			stateButtonTool1.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			resources.ApplyResources(stateButtonTool1.SharedProps, "stateButtonTool1.SharedProps");
			stateButtonTool1.ForceApplyResources = "SharedProps";
			popupMenuTool3.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool10,
            buttonTool11,
            buttonTool1,
            buttonTool9,
            buttonTool2,
            buttonTool18,
            buttonTool3,
            buttonTool28,
            buttonTool30,
            buttonTool4,
            buttonTool32,
            buttonTool25,
            buttonTool33,
            buttonTool5,
            buttonTool6,
            buttonTool7,
            buttonTool8,
            stateButtonTool1}); 
			resources.ApplyResources(popupMenuTool3.SharedProps, "popupMenuTool3.SharedProps");
			popupMenuTool3.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance20.Image = ((object)(resources.GetObject("appearance20.Image")));
			resources.ApplyResources(appearance20.FontData, "appearance20.FontData");
			resources.ApplyResources(appearance20, "appearance20");
			appearance20.ForceApplyResources = "FontData|";
			buttonTool12.SharedPropsInternal.AppearancesSmall.Appearance = appearance20;
			resources.ApplyResources(buttonTool12.SharedPropsInternal, "buttonTool12.SharedPropsInternal");
			buttonTool12.SharedPropsInternal.MergeOrder = 10;
			resources.ApplyResources(buttonTool12.SharedProps, "buttonTool12.SharedProps");
			buttonTool12.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance25.Image = ((object)(resources.GetObject("appearance25.Image")));
			resources.ApplyResources(appearance25.FontData, "appearance25.FontData");
			resources.ApplyResources(appearance25, "appearance25");
			appearance25.ForceApplyResources = "FontData|";
			buttonTool40.SharedPropsInternal.AppearancesSmall.Appearance = appearance25;
			resources.ApplyResources(buttonTool40.SharedPropsInternal, "buttonTool40.SharedPropsInternal");
			buttonTool40.SharedPropsInternal.MergeOrder = 10;
			resources.ApplyResources(buttonTool40.SharedProps, "buttonTool40.SharedProps");
			buttonTool40.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance36.Image = global::VideoOS.Administration.AddIn.Properties.Resources.update_firmware_16x16;
			resources.ApplyResources(appearance36.FontData, "appearance36.FontData");
			resources.ApplyResources(appearance36, "appearance36");
			appearance36.ForceApplyResources = "FontData|";
			buttonTool41.SharedPropsInternal.AppearancesSmall.Appearance = appearance36;
			resources.ApplyResources(buttonTool41.SharedPropsInternal, "buttonTool41.SharedPropsInternal");
			buttonTool41.SharedPropsInternal.MergeOrder = 10;
			resources.ApplyResources(buttonTool41.SharedProps, "buttonTool41.SharedProps");
			buttonTool41.ForceApplyResources = "SharedProps|SharedPropsInternal";

			//
			// the toolbar panel for the hardware detection menu item
			//
			appearance21.Image = ((object)(resources.GetObject("appearance21.Image")));
			resources.ApplyResources(appearance21.FontData, "appearance21.FontData");
			resources.ApplyResources(appearance21, "appearance21");
			appearance21.ForceApplyResources = "FontData|";
			buttonTool13.SharedPropsInternal.AppearancesSmall.Appearance = appearance21;
			resources.ApplyResources(buttonTool13.SharedPropsInternal, "buttonTool13.SharedPropsInternal");
			buttonTool13.SharedPropsInternal.MergeOrder = 5;
			buttonTool13.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			resources.ApplyResources(buttonTool13.SharedProps, "buttonTool13.SharedProps");
			buttonTool13.ForceApplyResources = "SharedProps|SharedPropsInternal";
			resources.ApplyResources(buttonTool14.SharedPropsInternal, "buttonTool14.SharedPropsInternal");
			buttonTool14.SharedPropsInternal.MergeOrder = 5;
			resources.ApplyResources(buttonTool14.SharedProps, "buttonTool14.SharedProps");
			buttonTool14.ForceApplyResources = "SharedProps|SharedPropsInternal";

			//
			// the toolbar panel for the remove hardware menu item
			//
			appearance22.Image = ((object)(resources.GetObject("appearance22.Image")));
			resources.ApplyResources(appearance22.FontData, "appearance22.FontData");
			resources.ApplyResources(appearance22, "appearance22");
			appearance22.ForceApplyResources = "FontData|";
			buttonTool15.SharedPropsInternal.AppearancesSmall.Appearance = appearance22;
			resources.ApplyResources(buttonTool15.SharedPropsInternal, "buttonTool15.SharedPropsInternal");
			buttonTool15.SharedPropsInternal.MergeOrder = 10;
			buttonTool15.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.Del;
			resources.ApplyResources(buttonTool15.SharedProps, "buttonTool15.SharedProps");
			buttonTool15.ForceApplyResources = "SharedProps|SharedPropsInternal";
			//
			// the enable/disable hardware command
			//
			stateButtonTool2.Checked = true;
			stateButtonTool2.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			resources.ApplyResources(stateButtonTool2.SharedPropsInternal, "stateButtonTool2.SharedPropsInternal");
			stateButtonTool2.SharedPropsInternal.MergeOrder = 20;
			resources.ApplyResources(stateButtonTool2.SharedProps, "stateButtonTool2.SharedProps");
			stateButtonTool2.ForceApplyResources = "SharedProps|SharedPropsInternal";
			//
			// the toolbar panel for the remove recorder menu item
			//
			appearance23.Image = ((object)(resources.GetObject("appearance23.Image")));
			resources.ApplyResources(appearance23.FontData, "appearance23.FontData");
			resources.ApplyResources(appearance23, "appearance23");
			appearance23.ForceApplyResources = "FontData|";
			buttonTool16.SharedPropsInternal.AppearancesSmall.Appearance = appearance23;
			resources.ApplyResources(buttonTool16.SharedPropsInternal, "buttonTool16.SharedPropsInternal");
			buttonTool16.SharedPropsInternal.MergeOrder = 15;
			resources.ApplyResources(buttonTool16.SharedProps, "buttonTool16.SharedProps");
			buttonTool16.ForceApplyResources = "SharedProps|SharedPropsInternal";
			//
			// the restart recorder command
			//
			resources.ApplyResources(buttonTool17.SharedPropsInternal, "buttonTool17.SharedPropsInternal");
			resources.ApplyResources(buttonTool17.SharedProps, "buttonTool17.SharedProps");
			buttonTool17.ForceApplyResources = "SharedProps|SharedPropsInternal";
			resources.ApplyResources(popupMenuTool4.SharedPropsInternal, "popupMenuTool4.SharedPropsInternal");
			stateButtonTool3.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			resources.ApplyResources(stateButtonTool3.SharedProps, "stateButtonTool3.SharedProps");
			stateButtonTool3.ForceApplyResources = "SharedProps";
			stateButtonTool4.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			resources.ApplyResources(stateButtonTool4.SharedProps, "stateButtonTool4.SharedProps");
			stateButtonTool4.ForceApplyResources = "SharedProps";
			popupMenuTool4.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool3,
            stateButtonTool4});
			resources.ApplyResources(popupMenuTool4.SharedProps, "popupMenuTool4.SharedProps");
			popupMenuTool4.ForceApplyResources = "SharedProps|SharedPropsInternal";
			stateButtonTool5.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			resources.ApplyResources(stateButtonTool5.SharedPropsInternal, "stateButtonTool5.SharedPropsInternal");
			resources.ApplyResources(stateButtonTool5.SharedProps, "stateButtonTool5.SharedProps");
			stateButtonTool5.ForceApplyResources = "SharedProps|SharedPropsInternal";
			resources.ApplyResources(buttonTool19.SharedPropsInternal, "buttonTool19.SharedPropsInternal");
			buttonTool19.SharedPropsInternal.MergeOrder = 15;
			buttonTool19.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F2;
			resources.ApplyResources(buttonTool19.SharedProps, "buttonTool19.SharedProps");
			buttonTool19.ForceApplyResources = "SharedProps|SharedPropsInternal";
			resources.ApplyResources(buttonTool20.SharedPropsInternal, "buttonTool20.SharedPropsInternal");
			buttonTool20.SharedPropsInternal.MergeOrder = 10;
			buttonTool20.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F2;
			resources.ApplyResources(buttonTool20.SharedProps, "buttonTool20.SharedProps");
			buttonTool20.ForceApplyResources = "SharedProps|SharedPropsInternal";
			resources.ApplyResources(buttonTool21.SharedPropsInternal, "buttonTool21.SharedPropsInternal");
			buttonTool21.SharedPropsInternal.MergeOrder = 10;
			buttonTool21.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F2;
			resources.ApplyResources(buttonTool21.SharedProps, "buttonTool21.SharedProps");
			buttonTool21.ForceApplyResources = "SharedProps|SharedPropsInternal";
			resources.ApplyResources(buttonTool22.SharedPropsInternal, "buttonTool22.SharedPropsInternal");
			resources.ApplyResources(buttonTool22.SharedProps, "buttonTool22.SharedProps");
			buttonTool22.ForceApplyResources = "SharedProps|SharedPropsInternal";
			resources.ApplyResources(buttonTool23.SharedPropsInternal, "buttonTool23.SharedPropsInternal");
			resources.ApplyResources(buttonTool23.SharedProps, "buttonTool23.SharedProps");
			buttonTool23.ForceApplyResources = "SharedProps|SharedPropsInternal";
			stateButtonTool6.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayToolImage;
			resources.ApplyResources(stateButtonTool6.SharedPropsInternal, "stateButtonTool6.SharedPropsInternal");
			resources.ApplyResources(stateButtonTool6.SharedProps, "stateButtonTool6.SharedProps");
			stateButtonTool6.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance35.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Replace_Hardware_Wizard_Icon;
			resources.ApplyResources(appearance35.FontData, "appearance35.FontData");
			resources.ApplyResources(appearance35, "appearance35");
			appearance35.ForceApplyResources = "FontData|";
			buttonTool24.SharedPropsInternal.AppearancesSmall.Appearance = appearance35;
			resources.ApplyResources(buttonTool24.SharedPropsInternal, "buttonTool24.SharedPropsInternal");
			buttonTool24.SharedPropsInternal.MergeOrder = 10;
			resources.ApplyResources(buttonTool24.SharedProps, "buttonTool24.SharedProps");
			buttonTool24.ForceApplyResources = "SharedProps|SharedPropsInternal";
			appearance12.Image = ((object)(resources.GetObject("appearance12.Image")));
			resources.ApplyResources(appearance12.FontData, "appearance12.FontData");
			resources.ApplyResources(appearance12, "appearance12");
			appearance12.ForceApplyResources = "FontData|";
			buttonTool26.SharedPropsInternal.AppearancesSmall.Appearance = appearance12;
			resources.ApplyResources(buttonTool26.SharedPropsInternal, "buttonTool26.SharedPropsInternal");
			buttonTool26.SharedPropsInternal.MergeOrder = 10;
			buttonTool26.ForceApplyResources = "SharedPropsInternal";
			resources.ApplyResources(buttonTool27.SharedPropsInternal, "buttonTool27.SharedPropsInternal");
			buttonTool27.SharedPropsInternal.MergeOrder = 5;
			buttonTool27.ForceApplyResources = "SharedPropsInternal";
			resources.ApplyResources(buttonTool29.SharedPropsInternal, "buttonTool29.SharedPropsInternal");
			buttonTool29.SharedPropsInternal.MergeOrder = 10;
			buttonTool29.ForceApplyResources = "SharedPropsInternal";
			appearance15.Image = ((object)(resources.GetObject("appearance15.Image")));
			resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
			resources.ApplyResources(appearance15, "appearance15");
			appearance15.ForceApplyResources = "FontData|";
			buttonTool31.SharedPropsInternal.AppearancesSmall.Appearance = appearance15;
			resources.ApplyResources(buttonTool31.SharedPropsInternal, "buttonTool31.SharedPropsInternal");
			buttonTool31.SharedPropsInternal.MergeOrder = 10;
			buttonTool31.ForceApplyResources = "SharedPropsInternal";
			this.ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool3,
            buttonTool12,
            buttonTool40,
            buttonTool41,
            buttonTool13,
            buttonTool14,
            buttonTool15,
            stateButtonTool2,
            buttonTool16,
            buttonTool17,
            popupMenuTool4,
            stateButtonTool5,
            buttonTool19,
            buttonTool20,
            buttonTool21,
            buttonTool22,
            buttonTool23,
            stateButtonTool6,
            buttonTool24,
            buttonTool26,
            buttonTool27,
            buttonTool29,
            buttonTool31}); 
			this.ToolbarsManager.BeforeShortcutKeyProcessed += new Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventHandler(this.ToolbarsManager_BeforeShortcutKeyProcessed);
			this.ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarsManager_ToolClick);			
			//
			// UserControlRecorder
			//
			this.Controls.Add(this._FrameworkUserControlAutoHideControl);
			this.Controls.Add(this.windowDockingArea2);
			this.Controls.Add(this.windowDockingArea1);
			this.Controls.Add(this.windowDockingArea6);
			this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaTop);
			this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaBottom);
			this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaLeft);
			this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaRight);
			this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom);
			this.Name = "UserControlRecorder";
			resources.ApplyResources(this, "$this");
			this.AfterSaveEvent += new VideoOS.Administration.Client.AfterSaveEventHandler(this.UserControlRecorder_AfterSaveEvent);
			this.ultraTabPageControl3.ResumeLayout(false);
			this.ultraTabPageControl3.PerformLayout();
			this.ultraTabPageControl4.ResumeLayout(false);
			this.ultraTabPageControl4.PerformLayout();
			this.ultraTabPageControl8.ResumeLayout(false);
			this.ultraTabPageControl1.ResumeLayout(false);
			this.ultraTabPageControl16.ResumeLayout(false);
			this.ultraTabPageControl16.PerformLayout();
			this.ultraTabPageControl5.ResumeLayout(false);
			this.ultraTabPageControl36.ResumeLayout(false);
			this.ultraTabPageControl9.ResumeLayout(false);
			this.ultraTabPageControl10.ResumeLayout(false);
			this.ultraTabPageControl2.ResumeLayout(false);
			this.ultraTabPageControl7.ResumeLayout(false);
			this.ultraTabPageControl11.ResumeLayout(false);
			this.ultraTabPageControl12.ResumeLayout(false);
			this.ultraTabPageControl14.ResumeLayout(false);
			this.ultraTabPageControl15.ResumeLayout(false);
			this.ultraTabPageControl17.ResumeLayout(false);
			this.ultraTabPageControl17.PerformLayout();
			this.ultraTabPageControl18.ResumeLayout(false);
			this.ultraTabPageControl19.ResumeLayout(false);
			this.ultraTabPageEdgeStorageSettings.ResumeLayout(false);
			this.ultraTabPageEdgeStorageSettings.PerformLayout();
			this.ultraTabPageControl6.ResumeLayout(false);
			this.pnlPreviewParent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.TabControl)).EndInit();
			this.TabControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
			this.dockableWindow2.ResumeLayout(false);
			this.dockableWindow4.ResumeLayout(false);
			this.windowDockingArea6.ResumeLayout(false);
			this.dockableWindow1.ResumeLayout(false);
			this.windowDockingArea1.ResumeLayout(false);
			this.windowDockingArea2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
			this.ResumeLayout(false);
        }
	}

}
