/*
 * Shows view groups in a docked tree next to a details panel, and handles adding, deleting,
 * renaming, expanding and collapsing them from a toolbar and a context menu. Selecting a node
 * loads its group into ViewGroupInfo. Edits there raise DataChangedEvent, which refreshes the node
 * text and marks the page dirty. Changing the selection or starting a label edit first asks
 * SaveChangesOk and is cancelled if it returns false. Activation and the Add and Delete actions go
 * through RefreshPlugin, which either rebuilds the tree or reselects the current node.
 * UpdateActionMenu recomputes which toolbar tools are enabled or visible whenever the selection or
 * the tree focus changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Infragistics.Win.UltraWinToolbars;
using VideoOS.Administration.Controls;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public class UserControlViewGroup : VideoOS.Administration.Client.FrameworkUserControl
    {
        #region Constants for Toolbar Key Names

        /// <summary>
        /// Each value must equal, character for character, the key given to the matching ButtonTool
        /// in InitializeComponent, because ToolbarsManager.Tools is indexed by these strings.
        /// </summary>
        private static class MenuItem
        {
            public const string Add = "ActionViewGroupAddNew";
            public const string Edit = "ActionViewGroupEdit";
            public const string Delete = "ActionViewGroupDelete";
            public const string Rename = "ActionViewGroupRename";
            public const string ExpandTree = "ActionExpandTree";
            public const string CollapseTree = "ActionColapseTree";
        }

        #endregion Constants for Toolbar Key Names

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Holds the shared tools and the "Action" popup menu that ViewGroupsTree_ShowPopup opens;
        /// ToolbarManager hands it to the base framework.
        /// </summary>
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;
        /// <summary>
        /// Hosts two panes, one holding ViewGroupsTree and one holding pnlViewGroupInfo; DockMan
        /// returns it to the base framework.
        /// </summary>
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FrameworkUserControlAutoHideControl;
        /// <summary>
        /// Source of the current selection; most handlers read SelectedNodes[0] from it.
        /// </summary>
        private VideoOS.Administration.Controls.ViewGroupsTree ViewGroupsTree;
        private System.Windows.Forms.Panel pnlViewGroupInfo;
        /// <summary>
        /// Details editor for the selected group, filled through SetViewGroup and saved through its
        /// own ValidateAndSave.
        /// </summary>
        private UserControlViewGroupInfo ViewGroupInfo;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea3;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The toolbars and dock managers were constructed with components, so disposing the
            // container disposes them as well.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlViewGroup));
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Toolbar");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionViewGroupAddNew");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionViewGroupDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionViewGroupRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionViewGroupAddNew");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionViewGroupDelete");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionViewGroupEdit");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionViewGroupRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("86897deb-63bd-4443-8135-ea477c0b22f7"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("b5ef4e6e-16c8-431a-98bf-4c0678e1c03e"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("86897deb-63bd-4443-8135-ea477c0b22f7"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane3 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("e4b99b32-cb96-44d3-b7d4-5b012ab461de"));
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("8dbba5f1-f685-48fe-b058-252a6e37fc33"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("605242a6-24ff-4d7c-90db-632227001aab"), new System.Guid("e4b99b32-cb96-44d3-b7d4-5b012ab461de"), -1, new System.Guid("8dbba5f1-f685-48fe-b058-252a6e37fc33"), -1);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            ViewGroupsTree = new VideoOS.Administration.Controls.ViewGroupsTree();
            pnlViewGroupInfo = new System.Windows.Forms.Panel();
            ViewGroupInfo = new VideoOS.Administration.AddIn.UserControlViewGroupInfo();
            _FrameworkUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(components);
            _FrameworkUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _FrameworkUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _FrameworkUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(components);
            _FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            ((System.ComponentModel.ISupportInitialize)(ViewGroupsTree)).BeginInit();
            pnlViewGroupInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(ToolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(DockManager)).BeginInit();
            windowDockingArea3.SuspendLayout();
            dockableWindow2.SuspendLayout();
            dockableWindow1.SuspendLayout();
            windowDockingArea1.SuspendLayout();
            SuspendLayout();
            // 
            // ViewGroupsTree
            // 
            ViewGroupsTree.HideSelection = false;
            resources.ApplyResources(ViewGroupsTree, "ViewGroupsTree");
            ViewGroupsTree.Name = "ViewGroupsTree";
            appearance1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            _override1.SelectedNodeAppearance = appearance1;
            _override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override1.SortComparer = treeSortComparer1;
            ViewGroupsTree.Override = _override1;
            ViewGroupsTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            ViewGroupsTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(ViewGroupsTree_AfterSelect);
            ViewGroupsTree.NameChanged += new System.EventHandler<VideoOS.Administration.Controls.NameChangedEventArgs>(ViewGroupsTree_NameChanged);
            ViewGroupsTree.ShowPopup += new System.EventHandler<VideoOS.Administration.Controls.TreeShowPopupEventArgs>(ViewGroupsTree_ShowPopup);
            ViewGroupsTree.Enter += new System.EventHandler(ViewGroupsTree_Enter);
            ViewGroupsTree.Leave += new System.EventHandler(ViewGroupsTree_Leave);
            ViewGroupsTree.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(ViewGroupsTree_BeforeSelect);
            ViewGroupsTree.BeforeLabelEdit += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(ViewGroupsTree_BeforeLabelEdit);
            // 
            // pnlViewGroupInfo
            // 
            resources.ApplyResources(pnlViewGroupInfo, "pnlViewGroupInfo");
            pnlViewGroupInfo.Controls.Add(ViewGroupInfo);
            pnlViewGroupInfo.Name = "pnlViewGroupInfo";
            // 
            // ViewGroupInfo
            // 
            resources.ApplyResources(ViewGroupInfo, "ViewGroupInfo");
            ViewGroupInfo.BackColor = System.Drawing.SystemColors.Control;
            ViewGroupInfo.Name = "ViewGroupInfo";
            ViewGroupInfo.DataChangedEvent += new System.EventHandler(ViewGroupInfo_DataChangedEvent);
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Left
            // 
            _FrameworkUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _FrameworkUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            _FrameworkUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            _FrameworkUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(_FrameworkUserControl_Toolbars_Dock_Area_Left, "_FrameworkUserControl_Toolbars_Dock_Area_Left");
            _FrameworkUserControl_Toolbars_Dock_Area_Left.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Left";
            _FrameworkUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = ToolbarsManager;
            // 
            // ToolbarsManager
            // 
            ToolbarsManager.DesignerFlags = 1;
            ToolbarsManager.DockWithinContainer = this;
            ToolbarsManager.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.IsMainMenuBar = true;
            ultraToolbar1.Visible = false;
            resources.ApplyResources(popupMenuTool1.SharedProps, "popupMenuTool1.SharedProps");
            popupMenuTool1.ForceApplyResources = "SharedProps";
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1});
            resources.ApplyResources(ultraToolbar1, "ultraToolbar1");
            ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            popupMenuTool2.SharedProps.Caption = resources.GetString("resource.Caption");
            popupMenuTool2.SharedProps.Category = resources.GetString("resource.Category");
            resources.ApplyResources(buttonTool4.SharedProps, "buttonTool4.SharedProps");
            buttonTool4.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool5.SharedProps, "buttonTool5.SharedProps");
            buttonTool5.ForceApplyResources = "SharedProps";
            buttonTool1.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool1.SharedProps, "buttonTool1.SharedProps");
            buttonTool1.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool2.SharedProps, "buttonTool2.SharedProps");
            buttonTool2.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool3.SharedProps, "buttonTool3.SharedProps");
            buttonTool3.ForceApplyResources = "SharedProps";
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool4,
            buttonTool5,
            buttonTool1,
            buttonTool2,
            buttonTool3});
            appearance3.Image = resources.GetObject("appearance3.Image");
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            buttonTool6.SharedProps.AppearancesSmall.Appearance = appearance3;
            buttonTool6.SharedProps.Caption = resources.GetString("resource.Caption1");
            buttonTool6.SharedProps.Category = resources.GetString("resource.Category1");
            buttonTool6.SharedProps.MergeOrder = 5;
            buttonTool6.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            appearance4.Image = resources.GetObject("appearance4.Image");
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.ForceApplyResources = "FontData|";
            buttonTool7.SharedProps.AppearancesSmall.Appearance = appearance4;
            buttonTool7.SharedProps.Caption = resources.GetString("resource.Caption2");
            buttonTool7.SharedProps.Category = resources.GetString("resource.Category2");
            buttonTool7.SharedProps.MergeOrder = 5;
            buttonTool7.SharedProps.Shortcut = System.Windows.Forms.Shortcut.Del;
            appearance5.Image = resources.GetObject("appearance5.Image");
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "FontData|";
            buttonTool8.SharedProps.AppearancesSmall.Appearance = appearance5;
            buttonTool8.SharedProps.Caption = resources.GetString("resource.Caption3");
            buttonTool8.SharedProps.Category = resources.GetString("resource.Category3");
            buttonTool8.SharedProps.MergeOrder = 5;
            buttonTool9.SharedProps.Caption = resources.GetString("resource.Caption4");
            buttonTool9.SharedProps.Category = resources.GetString("resource.Category4");
            buttonTool9.SharedProps.MergeOrder = 5;
            buttonTool9.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F2;
            buttonTool10.SharedProps.Caption = resources.GetString("resource.Caption5");
            buttonTool10.SharedProps.Category = resources.GetString("resource.Category5");
            buttonTool11.SharedProps.Caption = resources.GetString("resource.Caption6");
            buttonTool11.SharedProps.Category = resources.GetString("resource.Category6");
            ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool2,
            buttonTool6,
            buttonTool7,
            buttonTool8,
            buttonTool9,
            buttonTool10,
            buttonTool11});
            ToolbarsManager.BeforeShortcutKeyProcessed += new Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventHandler(ToolbarsManager_BeforeShortcutKeyProcessed);
            ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(ToolbarsManager_ToolClick);
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Right
            // 
            _FrameworkUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _FrameworkUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            _FrameworkUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            _FrameworkUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(_FrameworkUserControl_Toolbars_Dock_Area_Right, "_FrameworkUserControl_Toolbars_Dock_Area_Right");
            _FrameworkUserControl_Toolbars_Dock_Area_Right.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Right";
            _FrameworkUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = ToolbarsManager;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Top
            // 
            _FrameworkUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _FrameworkUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            _FrameworkUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            _FrameworkUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(_FrameworkUserControl_Toolbars_Dock_Area_Top, "_FrameworkUserControl_Toolbars_Dock_Area_Top");
            _FrameworkUserControl_Toolbars_Dock_Area_Top.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Top";
            _FrameworkUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = ToolbarsManager;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Bottom
            // 
            _FrameworkUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _FrameworkUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            _FrameworkUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            _FrameworkUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(_FrameworkUserControl_Toolbars_Dock_Area_Bottom, "_FrameworkUserControl_Toolbars_Dock_Area_Bottom");
            _FrameworkUserControl_Toolbars_Dock_Area_Bottom.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Bottom";
            _FrameworkUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = ToolbarsManager;
            // 
            // DockManager
            // 
            dockAreaPane2.DockedBefore = new System.Guid("e4b99b32-cb96-44d3-b7d4-5b012ab461de");
            dockableControlPane1.Control = ViewGroupsTree;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(296, 200, 121, 97);
            dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane2.Size = new System.Drawing.Size(195, 515);
            dockAreaPane3.DockedBefore = new System.Guid("8dbba5f1-f685-48fe-b058-252a6e37fc33");
            dockAreaPane3.FloatingLocation = new System.Drawing.Point(298, 170);
            dockAreaPane3.Size = new System.Drawing.Size(100, 100);
            dockAreaPane1.FloatingLocation = new System.Drawing.Point(298, 170);
            dockableControlPane2.Control = pnlViewGroupInfo;
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(112, 136, 200, 100);
            dockableControlPane2.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane2.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
            dockAreaPane1.Size = new System.Drawing.Size(592, 515);
            dockAreaPane1.UnfilledSize = new System.Drawing.Size(105, 376);
            DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane2,
            dockAreaPane3,
            dockAreaPane1});
            DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.RectangularOutlines;
            DockManager.HostControl = this;
            DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.SaffronDocument;
            DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.LayoutSansGroups;
            DockManager.ShowDisabledButtons = false;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            DockManager.SplitterBarAppearance = appearance2;
            // 
            // _FrameworkUserControlUnpinnedTabAreaLeft
            // 
            resources.ApplyResources(_FrameworkUserControlUnpinnedTabAreaLeft, "_FrameworkUserControlUnpinnedTabAreaLeft");
            _FrameworkUserControlUnpinnedTabAreaLeft.Name = "_FrameworkUserControlUnpinnedTabAreaLeft";
            _FrameworkUserControlUnpinnedTabAreaLeft.Owner = DockManager;
            // 
            // _FrameworkUserControlUnpinnedTabAreaRight
            // 
            resources.ApplyResources(_FrameworkUserControlUnpinnedTabAreaRight, "_FrameworkUserControlUnpinnedTabAreaRight");
            _FrameworkUserControlUnpinnedTabAreaRight.Name = "_FrameworkUserControlUnpinnedTabAreaRight";
            _FrameworkUserControlUnpinnedTabAreaRight.Owner = DockManager;
            // 
            // _FrameworkUserControlUnpinnedTabAreaTop
            // 
            resources.ApplyResources(_FrameworkUserControlUnpinnedTabAreaTop, "_FrameworkUserControlUnpinnedTabAreaTop");
            _FrameworkUserControlUnpinnedTabAreaTop.Name = "_FrameworkUserControlUnpinnedTabAreaTop";
            _FrameworkUserControlUnpinnedTabAreaTop.Owner = DockManager;
            // 
            // _FrameworkUserControlUnpinnedTabAreaBottom
            // 
            resources.ApplyResources(_FrameworkUserControlUnpinnedTabAreaBottom, "_FrameworkUserControlUnpinnedTabAreaBottom");
            _FrameworkUserControlUnpinnedTabAreaBottom.Name = "_FrameworkUserControlUnpinnedTabAreaBottom";
            _FrameworkUserControlUnpinnedTabAreaBottom.Owner = DockManager;
            // 
            // _FrameworkUserControlAutoHideControl
            // 
            resources.ApplyResources(_FrameworkUserControlAutoHideControl, "_FrameworkUserControlAutoHideControl");
            _FrameworkUserControlAutoHideControl.Name = "_FrameworkUserControlAutoHideControl";
            _FrameworkUserControlAutoHideControl.Owner = DockManager;
            // 
            // windowDockingArea3
            // 
            windowDockingArea3.Controls.Add(dockableWindow2);
            resources.ApplyResources(windowDockingArea3, "windowDockingArea3");
            windowDockingArea3.Name = "windowDockingArea3";
            windowDockingArea3.Owner = DockManager;
            // 
            // dockableWindow2
            // 
            dockableWindow2.Controls.Add(ViewGroupsTree);
            resources.ApplyResources(dockableWindow2, "dockableWindow2");
            dockableWindow2.Name = "dockableWindow2";
            dockableWindow2.Owner = DockManager;
            // 
            // dockableWindow1
            // 
            dockableWindow1.Controls.Add(pnlViewGroupInfo);
            resources.ApplyResources(dockableWindow1, "dockableWindow1");
            dockableWindow1.Name = "dockableWindow1";
            dockableWindow1.Owner = DockManager;
            // 
            // windowDockingArea2
            // 
            resources.ApplyResources(windowDockingArea2, "windowDockingArea2");
            windowDockingArea2.Name = "windowDockingArea2";
            windowDockingArea2.Owner = DockManager;
            // 
            // windowDockingArea1
            // 
            windowDockingArea1.Controls.Add(dockableWindow1);
            resources.ApplyResources(windowDockingArea1, "windowDockingArea1");
            windowDockingArea1.Name = "windowDockingArea1";
            windowDockingArea1.Owner = DockManager;
            // 
            // UserControlViewGroup
            // 
            Controls.Add(_FrameworkUserControlAutoHideControl);
            Controls.Add(windowDockingArea1);
            Controls.Add(windowDockingArea3);
            Controls.Add(_FrameworkUserControlUnpinnedTabAreaTop);
            Controls.Add(_FrameworkUserControlUnpinnedTabAreaBottom);
            Controls.Add(_FrameworkUserControlUnpinnedTabAreaLeft);
            Controls.Add(_FrameworkUserControlUnpinnedTabAreaRight);
            Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Left);
            Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Right);
            Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Top);
            Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Bottom);
            Name = "UserControlViewGroup";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(ViewGroupsTree)).EndInit();
            pnlViewGroupInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(ToolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(DockManager)).EndInit();
            windowDockingArea3.ResumeLayout(false);
            dockableWindow2.ResumeLayout(false);
            dockableWindow1.ResumeLayout(false);
            windowDockingArea1.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion Component Designer generated code

        #region To get the manager we need to add

        /// <summary>
        /// Represents the 'toolbars manager'
        /// </summary>
        public override object ToolbarManager
        {
            get { return ToolbarsManager; }
        }

        /// <summary>
        /// Represents the 'DockManager'
        /// </summary>
        public override object DockMan
        {
            get { return DockManager; }
        }

        #endregion To get the manager we need to add
        #region Constructor/Init/Activate

        public UserControlViewGroup()
        {
            // Must run before the caption lines below, since the tools they index only exist after
            // InitializeComponent has added them.
            InitializeComponent();

            // Replaces the captions that were loaded from the form resources with the
            // AddInResources strings.
            ToolbarsManager.Tools["ActionExpandTree"].SharedProps.Caption = Properties.AddInResources.ExpandNode.ToString();
            ToolbarsManager.Tools["ActionColapseTree"].SharedProps.Caption = Properties.AddInResources.CollapseNode.ToString();
        }

        public override void Init(VideoOS.Administration.Client.App app, System.Windows.Forms.Form form, System.Windows.Forms.ImageList imageList)
        {
            base.Init(app, form, imageList);

            // Comes after base.Init, because base.ImageList is read only once the base class has
            // received the list.
            ViewGroupsTree.ImageList = base.ImageList;
        }

        public override void Deinitialize()
        {
            base.Deinitialize();

            // Only the two toolbar handlers are detached here; the tree and panel handlers stay
            // attached. Removing with a new delegate works because delegates compare equal by
            // target and method.
            ToolbarsManager.BeforeShortcutKeyProcessed -= new Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventHandler(ToolbarsManager_BeforeShortcutKeyProcessed);
            ToolbarsManager.ToolClick -= new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(ToolbarsManager_ToolClick);
        }

        public override void Activate(VideoOS.Administration.Client.NavigationItem item)
        {
            base.Activate(item);

            // Passing false lets the pending refresh state and the tree's own validity decide
            // whether to rebuild or just reselect.
            RefreshPlugin(false);
        }

        /// <summary>
        /// When another Plugin activate
        /// </summary>
        public override void Deactivate()
        {
            // Do nothing - All changes NOT saved
            base.Deactivate();
        }
        #endregion Constructor/Init/Activate

        #region Save/Refresh (optional)
        /// <summary>
        /// Called from the framework when a save action is requested
        ///
        /// Return true (can always save)
        /// Return false (Plugin have problems to save, not control by CanSave() )
        /// </summary>
        public override bool ValidateAndSave()
        {
            // The panel saves first, and its result is what this method returns, whatever the tree
            // update below does.
            bool ret = ViewGroupInfo.ValidateAndSave();

            // Update name of ViewGroup in tree
            ViewGroupNode viewGroupNode = ViewGroupsTree.SelectedNodes[0] as ViewGroupNode;
            if (viewGroupNode != null)
            {
                // Pushes the saved values into the node label and reloads the panel from the same
                // group object.
                ViewGroupsTree.UpdateNode(viewGroupNode.ViewGroup);
                ViewGroupInfo.SetViewGroup(viewGroupNode.ViewGroup);
            }

            return ret;
        }

        public override void RefreshData()
        {
            // The count check guards the [0] index, and the type check skips the root node, which
            // carries no group.
            if ((ViewGroupsTree.SelectedNodes.Count > 0) && ViewGroupsTree.SelectedNodes[0] is ViewGroupNode)
            {
                PublicViewGroup viewGroup = ((ViewGroupNode)ViewGroupsTree.SelectedNodes[0]).ViewGroup;

                // Unsaved edits are discarded with Undo, so the panel and node then show the
                // stored values rather than the edited ones.
                if (viewGroup.IsDirty)
                {
                    viewGroup.Undo();
                }

                ViewGroupInfo.SetViewGroup(viewGroup);
                ViewGroupsTree.UpdateNode(viewGroup);
            }
        }

        private void RefreshPlugin(bool forceUpdate)
        {
            // RefreshData
            RefreshStates state = RefreshStateGetAndReset();
            // The Add and Delete actions pass true, so the tree always reloads after them.
            // Activate passes false, so with no Full flag and a tree that passes ValidateTree,
            // only the current selection is restored.
            if (state.HasFlag(RefreshStates.Full) || forceUpdate || !ViewGroupsTree.ValidateTree())
            {
                ViewGroupsTree.Load(true);
            }
            else
            {
                ViewGroupsTree.ReselectCurrentSelection();
            }
        }

        #endregion Save/Refresh (optional)

        #region Toolbar click

        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, BeforeShortcutKeyProcessedEventArgs e)
        {
            // While the page is hidden, every shortcut from this manager is cancelled, so keys
            // pressed on another page do not act on this one.
            if (Visible == false)
            {
                e.Cancel = true;
                return;
            }
            // Del and F2 act only while the tree has focus. Delete or F2 pressed in a panel field
            // therefore does not delete or rename a group.
            if (ViewGroupsTree.Focused == false)
            {
                if (e.Tool.SharedProps.Shortcut == System.Windows.Forms.Shortcut.Del ||
                    e.Tool.SharedProps.Shortcut == System.Windows.Forms.Shortcut.F2)
                    e.Cancel = true;
            }
        }

        public override void UpdateActionMenu()
        {
            // Get selected object
            Infragistics.Win.UltraWinTree.UltraTreeNode selectedNode = null;
            // With the tree focused, the menu follows the selection; otherwise it is judged
            // against the first top-level node.
            if (ViewGroupsTree.Focused == true)
            {
                if (ViewGroupsTree.SelectedNodes.Count > 0)
                {
                    selectedNode = ViewGroupsTree.SelectedNodes[0];
                }
            }
            else
            {
                if (ViewGroupsTree.Nodes.Count > 0)
                {
                    selectedNode = ViewGroupsTree.Nodes[0];
                }
            }
            bool enableAdd = false;
            bool enableEdit = false;
            bool enableDelete = false;
            if (selectedNode != null)
            {
                enableAdd = selectedNode is ViewGroupsTreeRootNode;
                var viewGroupNode = selectedNode as ViewGroupNode;
                enableEdit = viewGroupNode != null;
                // enableDelete is true only when the node's group Id equals PrivateViewGroupId,
                // and the lines below use it to turn Edit, Delete and Rename off. For example, a
                // public group gives enableEdit true and enableDelete false, so all three are
                // enabled. The private group disables all three. The root node enables only Add.
                enableDelete = enableEdit && ((viewGroupNode.Info.ViewGroup).Id == VideoOS.Common.Integration.CommonIds.PrivateViewGroupId);
            }

            ToolbarsManager.Tools[MenuItem.Add].SharedProps.Enabled = enableAdd;
            ToolbarsManager.Tools[MenuItem.Edit].SharedProps.Enabled = enableEdit && (enableDelete == false);
            ToolbarsManager.Tools[MenuItem.Delete].SharedProps.Enabled = enableEdit && (enableDelete == false);
            ToolbarsManager.Tools[MenuItem.Rename].SharedProps.Enabled = enableEdit && (enableDelete == false);
            // These two tools change visibility rather than enabled state. Only one of them can
            // show at a time, and only for a focused node that has children.
            ToolbarsManager.Tools[MenuItem.ExpandTree].SharedProps.Visible = selectedNode != null && !selectedNode.Expanded && selectedNode.HasNodes && ViewGroupsTree.Focused;
            ToolbarsManager.Tools[MenuItem.CollapseTree].SharedProps.Visible = selectedNode != null && selectedNode.Expanded && selectedNode.HasNodes && ViewGroupsTree.Focused;
        }

        private void ToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case MenuItem.Add:
                    {
                        // The permission check runs before any dialog or change.
                        VideoOS.Administration.Client.StaticApp.App.CheckServerGenericReadPermission(this);

                        // If SaveChangesOk returns false, for example with pending edits not
                        // resolved, the add is abandoned before the dialog opens.
                        if (!SaveChangesOk())
                        {
                            return;
                        }

                        using (DialogAddNewViewGroup dialog = new DialogAddNewViewGroup())
                        {
                            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                ViewGroup newViewGroup = dialog.ViewGroup;

                                // Reload data, create tree etc again - the easy way
                                RefreshPlugin(true);

                                // Select the newly created
                                ViewGroupsTree.SelectViewGroupNode(newViewGroup);
                            }
                        }
                    }
                    break;

                case MenuItem.Delete:
                    {
                        VideoOS.Administration.Client.StaticApp.App.CheckServerGenericReadPermission(this);
                        PublicViewGroup cb_VMO;
                        // Only a ViewGroupNode can be deleted; any other selected node ends the
                        // action silently.
                        if (ViewGroupsTree.SelectedNodes[0] is ViewGroupNode)
                        {
                            cb_VMO = ((ViewGroupNode)ViewGroupsTree.SelectedNodes[0]).ViewGroup;
                        }
                        else
                        {
                            return;
                        }
                        string okFolder = string.Format(CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxViewGroupsConfirmRemove, cb_VMO.Name);
                        // Button2 makes No the default answer, so pressing Enter in the prompt
                        // keeps the group.
                        if (System.Windows.Forms.DialogResult.Yes == VideoOS.Common.Controls.Utils.ShowMessageYesNoButtons(Common.Integration.OemResources.Instance.Manager.ApplicationName, okFolder, System.Windows.Forms.MessageBoxDefaultButton.Button2, this))
                        {
                            try
                            {
                                using (new VideoOS.Common.Controls.WaitCursor())
                                {
                                    // Order matters: descendants and views are deleted first, then
                                    // the group itself, then the changes are saved and the tree is
                                    // reloaded from the result.
                                    DeleteGroup(cb_VMO);
                                    cb_VMO.Delete();
                                    SaveChanges(true);
                                    RefreshPlugin(true);
                                }
                            }
                            catch (RemoveNonExistingGroupException ex)
                            {
                                VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                            }
                            catch (ServerGroupRemovePrivateException ex)
                            {
                                VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                            }
                            catch (ServerGroupDeleteHasMembersException ex)
                            {
                                VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                            }
                            catch (ServerGroupDeletePrimaryException ex)
                            {
                                VideoOS.Common.Controls.Utils.ShowMessageAsError(Common.Integration.OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                            }
                            catch (VmoException ex)
                            {
                                if (VideoOS.Administration.Client.StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                                    throw;
                            }
                        }
                    }
                    break;

                case MenuItem.Rename:
                    {
                        VideoOS.Administration.Client.StaticApp.App.CheckServerGenericReadPermission(this);
                        if (!SaveChangesOk())
                        {
                            return;
                        }
                        // This only opens the label editor; the new name is applied later in
                        // ViewGroupsTree_NameChanged.
                        ViewGroupsTree.SelectedNodes[0].BeginEdit();
                    }
                    break;

                case MenuItem.ExpandTree:
                    {
                        // Acts on the selected node; UpdateActionMenu shows this tool only when
                        // that node has children and the tree is focused.
                        ViewGroupsTree.SelectedNodes[0].Expanded = true;
                    }
                    break;

                case MenuItem.CollapseTree:
                    {
                        ViewGroupsTree.SelectedNodes[0].Expanded = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Deletes depth-first and takes the outer group from its caller. For group A holding
        /// subgroup B with view v, DeleteGroup(A) runs DeleteGroup(B), which deletes v, then
        /// deletes B, then deletes A's own views. Both collections are copied into lists first, so
        /// the loops run over a snapshot while Delete is called.
        /// </summary>
        private void DeleteGroup(PublicViewGroup group)
        {
            if (group == null)
            {
                throw new System.ArgumentNullException("group");
            }

            var subGroupList = new List<PublicViewGroup>();
            subGroupList.AddRange(group.PublicViewGroups);
            foreach (var subGroup in subGroupList)
            {
                DeleteGroup(subGroup);
                subGroup.Delete();
            }

            var viewList = new List<View>();
            viewList.AddRange(group.Views);
            foreach (var view in viewList)
            {
                view.Delete();
            }
        }

        #endregion Toolbar click

        #region Treenode/Data events
        /// <summary>
        /// The menu is refreshed on every selection. A selected non-group node, such as the root,
        /// clears the panel by passing null.
        /// </summary>
        private void ViewGroupsTree_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            if (ViewGroupsTree.SelectedNodes.Count > 0)
            {
                UpdateActionMenu();

                if (ViewGroupsTree.SelectedNodes[0] is ViewGroupNode)
                {
                    PublicViewGroup viewGroup = ((ViewGroupNode)ViewGroupsTree.SelectedNodes[0]).ViewGroup;

                    ViewGroupInfo.SetViewGroup(viewGroup);
                }
                else
                {
                    ViewGroupInfo.SetViewGroup(null);
                }
            }
        }

        private void ViewGroupsTree_ShowPopup(object Sender, VideoOS.Administration.Controls.TreeShowPopupEventArgs e)
        {
            UpdateActionMenu();

            // "Action" is the key of the popup menu tool added to ToolbarsManager in
            // InitializeComponent.
            ToolbarsManager.ShowPopup("Action", e.Point);
        }

        private void ViewGroupsTree_Enter(object sender, System.EventArgs e)
        {
            UpdateActionMenu();
        }

        private void ViewGroupsTree_Leave(object sender, System.EventArgs e)
        {
            UpdateActionMenu();
        }

        private void ViewGroupsTree_NameChanged(object Sender, VideoOS.Administration.Controls.NameChangedEventArgs e)
        {
            // do only something when name really changed
            if (e.Obj is VideoOS.Administration.Controls.ViewGroupInfoTree && ((ViewGroupInfoTree)e.Obj).ViewGroup.Name != e.Name)
            {
                PublicViewGroup viewGroup = (e.Obj as ViewGroupInfoTree).ViewGroup;

                viewGroup.Name = e.Name;
                ViewGroupInfo.SetViewGroup(viewGroup);
                SetDirty();
                // The save runs immediately with false. If it fails, Undo restores the old name,
                // and the node text and panel are reset to match it.
                bool ok = SaveChanges(false);
                if (!ok)
                {
                    viewGroup.Undo();
                    ViewGroupsTree.UpdateNodeText(viewGroup.Id, viewGroup.Name);
                    ViewGroupInfo.SetViewGroup(viewGroup);
                }
            }
        }

        /// <summary>
        /// Panel edits show in the node label at once but are only marked dirty here; they are
        /// written when ValidateAndSave runs.
        /// </summary>
        private void ViewGroupInfo_DataChangedEvent(object sender, System.EventArgs e)
        {
            // Update name of ViewGroup in tree
            ViewGroupNode viewGroupNode = ViewGroupsTree.SelectedNodes[0] as ViewGroupNode;
            if (viewGroupNode != null)
            {
                ViewGroupsTree.UpdateNode(viewGroupNode.ViewGroup);
            }

            SetDirty();
        }

        private void ViewGroupsTree_BeforeSelect(object sender, Infragistics.Win.UltraWinTree.BeforeSelectEventArgs e)
        {
            // Cancelling keeps the current node selected, so unresolved edits are not dropped when
            // the user clicks elsewhere.
            if (!SaveChangesOk())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Applies the same check as selection changes before a label edit can start.
        /// </summary>
        private void ViewGroupsTree_BeforeLabelEdit(object sender, Infragistics.Win.UltraWinTree.CancelableNodeEventArgs e)
        {
            if (!SaveChangesOk())
            {
                e.Cancel = true;
            }
        }
        #endregion Treenode/Data events

        #region Help

        /// <summary>
        /// Returns the name of a HTML file in the Online Help System.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                // Key that the help system uses to open the topic for this page.
                return "ViewGroup_General";
            }
        }

        #endregion Help
    }
}
