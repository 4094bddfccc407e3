namespace VideoOS.Administration.AddIn
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinDock;
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.UltraWinTree;
    using VideoOS.Administration.Controls;

    partial class UserControlRules
    {
        private System.ComponentModel.IContainer components;

        private global::Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;


        private global::Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;


        private global::Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;


        private global::Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;


        private global::Infragistics.Win.UltraWinDock.AutoHideControl _FrameworkUserControlAutoHideControl;


        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;


        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;


        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;


        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;


        private global::Infragistics.Win.UltraWinDock.UltraDockManager DockManager;


        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;


        private RulesTree treeRules;


        private global::Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;


        private global::Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;


        private global::VideoOS.Administration.AddIn.UserControlRuleInfo userControlRuleInfo;


        private global::Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;


        private global::Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;

        private static class MenuItem
        {
            internal const string ACTION = "Action";
            internal const string ACTIONRULEADD = "ActionRuleAdd";
            internal const string ACTIONRULEEDIT = "ActionRuleEdit";
            internal const string ACTIONRULECOPY = "ActionRuleCopy";
            internal const string ACTIONRULEDELETE = "ActionRuleDelete";
            internal const string ACTIONRULEVALIDATE = "ActionRuleValidate";
            internal const string ACTIONRULEVALIDATEALL = "ActionRuleValidateAll";
            internal const string ACTIONRULERENAME = "ActionRuleRename";
            internal const string ACTIONMANAGEVARIABLES = "ActionManageVariables";
            internal const string ExpandTree = "ActionExpandTree";
            internal const string CollapseTree = "ActionColapseTree";
        }

        public UserControlRules()
        {
            this.InitializeComponent();

            ((ToolBase)this.ToolbarsManager.Tools[UserControlRules.MenuItem.ExpandTree]).SharedProps.Caption = Properties.AddInResources.ExpandNode.ToString();
            ((ToolBase)this.ToolbarsManager.Tools[UserControlRules.MenuItem.CollapseTree]).SharedProps.Caption = Properties.AddInResources.CollapseNode.ToString();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            RuleDefinitions.ClearInstance();
            this.ToolbarsManager.BeforeShortcutKeyProcessed -= new BeforeShortcutKeyProcessedEventHandler(this.ToolbarsManager_BeforeShortcutKeyProcessed);
            this.ToolbarsManager.ToolClick -= new ToolClickEventHandler(this.ToolbarsManager_ToolClick);

            this.userControlRuleInfo.DataChangedEvent -= new EventHandler(this.userControlRuleInfo_DataChangedEvent);

            this.treeRules.AfterSelect -= new AfterNodeSelectEventHandler(this.treeRules_AfterSelect);
            this.treeRules.NameChanged -= new EventHandler<NameChangedEventArgs>(this.treeRules_NameChanged);
            this.treeRules.Enter -= new EventHandler(this.treeRules_Enter);
            this.treeRules.Leave -= new EventHandler(this.treeRules_Leave);
            this.treeRules.BeforeSelect -= new BeforeNodeSelectEventHandler(this.treeRules_BeforeSelect);
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlRules));
            Infragistics.Win.UltraWinTree.Override treeRules_Override = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeRulesTreeSortComparer = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("10a272c4-6e19-4b1e-b16b-234886ad1590"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("771c8266-23bd-4f4d-bbfb-cce5c84683e4"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("10a272c4-6e19-4b1e-b16b-234886ad1590"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPaneProperties = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("e4f754bc-b8bb-4721-a2b2-b3925341febb"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1Properties = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("eb2386c2-7a3e-4a58-b608-788de5530628"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("e4f754bc-b8bb-4721-a2b2-b3925341febb"), -1);
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar mainMenuToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Main Menu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool actionMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool expandTreeButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool collapseTreeButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRuleAddButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRuleAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRuleEditButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRuleEdit");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRuleDeleteButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRuleDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRuleRenameButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRuleRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRuleCopyButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRuleCopy");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRuleValidateButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRuleValidate");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRuleValidateAllButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRuleValidateAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionManageVariablesButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionManageVariables");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRuleAddSmallButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRuleAdd");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRuleEditSmallButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRuleEdit");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRuleCopySmallButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRuleCopy");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRuleDeleteSmallButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRuleDelete");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRuleValidateSmallButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRuleValidate");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRuleValidateAllSmallButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRuleValidateAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionRuleRenameSmallButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRuleRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool expandTreeSmallButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool collapseTreeSmallButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool actionManageVariablesSmallButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionManageVariables");
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            this.treeRules = new VideoOS.Administration.Controls.RulesTree();
            this.userControlRuleInfo = new global::VideoOS.Administration.AddIn.UserControlRuleInfo();
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FrameworkUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.windowDockingArea2 = new WindowDockingArea();
            this.dockableWindow1 = new DockableWindow();
            this.windowDockingArea1 = new WindowDockingArea();
            this.dockableWindow2 = new DockableWindow();
            ((System.ComponentModel.ISupportInitialize)(this.treeRules)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
            this.windowDockingArea2.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            this.SuspendLayout();

            // 
            // treeRules
            // 
            this.treeRules.HideSelection = false;
            resources.ApplyResources(this.treeRules, "treeRules");
            this.treeRules.Name = "treeRules";
            appearance1.BackColor = global::System.Drawing.SystemColors.InactiveBorder;
            appearance1.ForeColor = global::System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            treeRules_Override.SelectedNodeAppearance = appearance1;
            treeRules_Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            treeRules_Override.SortComparer = treeRulesTreeSortComparer;
            this.treeRules.Override = treeRules_Override;
            this.treeRules.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeRules.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeRules_AfterSelect);
            this.treeRules.NameChanged += new EventHandler<NameChangedEventArgs>(this.treeRules_NameChanged);
            this.treeRules.ShowPopup += new EventHandler<TreeShowPopupEventArgs>(this.treeRules_ShowPopup);
            this.treeRules.Enter += new EventHandler(this.treeRules_Enter);
            this.treeRules.Leave += new EventHandler(this.treeRules_Leave);
            this.treeRules.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(this.treeRules_BeforeSelect);

            // 
            // userControlRuleInfo
            // 
            resources.ApplyResources(this.userControlRuleInfo, "userControlRuleInfo");
            this.userControlRuleInfo.BackColor = global::System.Drawing.SystemColors.Control;
            this.userControlRuleInfo.Name = "userControlRuleInfo";
            this.userControlRuleInfo.DataChangedEvent += new EventHandler(this.userControlRuleInfo_DataChangedEvent);

            // 
            // DockManager
            // 
            dockAreaPane2.DockedBefore = new System.Guid("e4f754bc-b8bb-4721-a2b2-b3925341febb");
            dockableControlPane1.Control = this.treeRules;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(88, 80, 80, 120);
            dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane2.Size = new System.Drawing.Size(255, 334);
            dockableControlPane1Properties.Control = this.userControlRuleInfo;
            dockableControlPane1Properties.OriginalControlBounds = new System.Drawing.Rectangle(336, 88, 184, 168);
            dockableControlPane1Properties.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1Properties.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane1Properties, "dockableControlPane2");
            dockAreaPaneProperties.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1Properties});
            dockAreaPaneProperties.Size = new System.Drawing.Size(324, 334);
            dockAreaPaneProperties.UnfilledSize = new System.Drawing.Size(324, 100);
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane2,
            dockAreaPaneProperties});
            this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.WindowsXP;
            this.DockManager.HostControl = this;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.ControlPaneWithCaptionBar;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.UniformDistribution;
            this.DockManager.ShowDisabledButtons = false;
            appearance7.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance7.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            resources.ApplyResources(appearance7.FontData, "appearance7.FontData");
            resources.ApplyResources(appearance7, "appearance7");
            appearance7.ForceApplyResources = "FontData|";
            this.DockManager.SplitterBarAppearance = appearance7;

            // 
            // _FrameworkUserControlUnpinnedTabAreaLeft
            // 
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaLeft, "_FrameworkUserControlUnpinnedTabAreaLeft");
            this._FrameworkUserControlUnpinnedTabAreaLeft.Name = "_FrameworkUserControlUnpinnedTabAreaLeft";
            this._FrameworkUserControlUnpinnedTabAreaLeft.Owner = this.DockManager;

            // 
            // _FrameworkUserControlUnpinnedTabAreaRight
            // 
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaRight, "_FrameworkUserControlUnpinnedTabAreaRight");
            this._FrameworkUserControlUnpinnedTabAreaRight.Name = "_FrameworkUserControlUnpinnedTabAreaRight";
            this._FrameworkUserControlUnpinnedTabAreaRight.Owner = this.DockManager;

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
            // _FrameworkUserControlAutoHideControl
            // 
            resources.ApplyResources(this._FrameworkUserControlAutoHideControl, "_FrameworkUserControlAutoHideControl");
            this._FrameworkUserControlAutoHideControl.Name = "_FrameworkUserControlAutoHideControl";
            this._FrameworkUserControlAutoHideControl.Owner = this.DockManager;

            // 
            // ToolbarsManager
            // 
            this.ToolbarsManager.DesignerFlags = 1;
            this.ToolbarsManager.DockWithinContainer = this;
            this.ToolbarsManager.ShowFullMenusDelay = 500;
            mainMenuToolbar.DockedColumn = 0;
            mainMenuToolbar.DockedRow = 0;
            mainMenuToolbar.IsMainMenuBar = true;
            mainMenuToolbar.Visible = false;
            resources.ApplyResources(popupMenuTool1.SharedProps, "popupMenuTool1.SharedProps");
            popupMenuTool1.ForceApplyResources = "SharedProps";
            mainMenuToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1});
            resources.ApplyResources(mainMenuToolbar, "ultraToolbar1");
            this.ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            mainMenuToolbar});
            actionMenu.SharedProps.Caption = resources.GetString("resource.Caption");
            actionMenu.SharedProps.Category = resources.GetString("resource.Category");
            resources.ApplyResources(expandTreeButton.SharedProps, "buttonTool8.SharedProps");
            expandTreeButton.ForceApplyResources = "SharedProps";
            resources.ApplyResources(collapseTreeButton.SharedProps, "buttonTool9.SharedProps");
            collapseTreeButton.ForceApplyResources = "SharedProps";
            actionRuleAddButton.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(actionRuleAddButton.SharedProps, "buttonTool1.SharedProps");
            actionRuleAddButton.ForceApplyResources = "SharedProps";
            resources.ApplyResources(actionRuleEditButton.SharedProps, "buttonTool2.SharedProps");
            actionRuleEditButton.ForceApplyResources = "SharedProps";
            resources.ApplyResources(actionRuleDeleteButton.SharedProps, "buttonTool3.SharedProps");
            actionRuleDeleteButton.ForceApplyResources = "SharedProps";
            resources.ApplyResources(actionRuleRenameButton.SharedProps, "buttonTool4.SharedProps");
            actionRuleRenameButton.ForceApplyResources = "SharedProps";
            resources.ApplyResources(actionRuleCopyButton.SharedProps, "buttonTool5.SharedProps");
            actionRuleCopyButton.ForceApplyResources = "SharedProps";
            resources.ApplyResources(actionRuleValidateButton.SharedProps, "buttonTool6.SharedProps");
            actionRuleValidateButton.ForceApplyResources = "SharedProps";
            actionRuleValidateAllButton.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(actionRuleValidateAllButton.SharedProps, "buttonTool7.SharedProps");
            actionRuleValidateAllButton.ForceApplyResources = "SharedProps";
            actionManageVariablesButton.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(actionManageVariablesButton.SharedProps, "buttonTool20.SharedProps");
            actionManageVariablesButton.ForceApplyResources = "SharedProps";
            actionMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            expandTreeButton,
            collapseTreeButton,
            actionRuleAddButton,
            actionRuleEditButton,
            actionRuleDeleteButton,
            actionRuleRenameButton,
            actionRuleCopyButton,
            actionRuleValidateButton,
            actionRuleValidateAllButton,
            actionManageVariablesButton});
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            actionRuleAddSmallButton.SharedProps.AppearancesSmall.Appearance = appearance2;
            actionRuleAddSmallButton.SharedProps.Caption = resources.GetString("resource.Caption1");
            actionRuleAddSmallButton.SharedProps.Category = resources.GetString("resource.Category1");
            actionRuleAddSmallButton.SharedProps.MergeOrder = 5;
            actionRuleAddSmallButton.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            actionRuleEditSmallButton.SharedProps.AppearancesSmall.Appearance = appearance3;
            actionRuleEditSmallButton.SharedProps.Caption = resources.GetString("resource.Caption2");
            actionRuleEditSmallButton.SharedProps.Category = resources.GetString("resource.Category2");
            actionRuleEditSmallButton.SharedProps.MergeOrder = 5;
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.ForceApplyResources = "FontData|";
            actionRuleCopySmallButton.SharedProps.AppearancesSmall.Appearance = appearance4;
            actionRuleCopySmallButton.SharedProps.Caption = resources.GetString("resource.Caption3");
            actionRuleCopySmallButton.SharedProps.Category = resources.GetString("resource.Category3");
            actionRuleCopySmallButton.SharedProps.MergeOrder = 5;
            appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "FontData|";
            actionRuleDeleteSmallButton.SharedProps.AppearancesSmall.Appearance = appearance5;
            actionRuleDeleteSmallButton.SharedProps.Caption = resources.GetString("resource.Caption4");
            actionRuleDeleteSmallButton.SharedProps.Category = resources.GetString("resource.Category4");
            actionRuleDeleteSmallButton.SharedProps.MergeOrder = 5;
            actionRuleDeleteSmallButton.SharedProps.Shortcut = System.Windows.Forms.Shortcut.Del;
            appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
            resources.ApplyResources(appearance6.FontData, "appearance6.FontData");
            resources.ApplyResources(appearance6, "appearance6");
            appearance6.ForceApplyResources = "FontData|";
            actionRuleValidateSmallButton.SharedProps.AppearancesSmall.Appearance = appearance6;
            actionRuleValidateSmallButton.SharedProps.Caption = resources.GetString("resource.Caption5");
            actionRuleValidateSmallButton.SharedProps.Category = resources.GetString("resource.Category5");
            actionRuleValidateSmallButton.SharedProps.MergeOrder = 5;
            actionRuleValidateAllSmallButton.SharedProps.Caption = resources.GetString("resource.Caption6");
            actionRuleValidateAllSmallButton.SharedProps.Category = resources.GetString("resource.Category6");
            actionRuleValidateAllSmallButton.SharedProps.MergeOrder = 10;
            actionRuleRenameSmallButton.SharedProps.Caption = resources.GetString("resource.Caption7");
            actionRuleRenameSmallButton.SharedProps.Category = resources.GetString("resource.Category7");
            actionRuleRenameSmallButton.SharedProps.MergeOrder = 5;
            actionRuleRenameSmallButton.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F2;
            expandTreeSmallButton.SharedProps.Caption = resources.GetString("resource.Caption8");
            expandTreeSmallButton.SharedProps.Category = resources.GetString("resource.Category8");
            collapseTreeSmallButton.SharedProps.Caption = resources.GetString("resource.Caption9");
            collapseTreeSmallButton.SharedProps.Category = resources.GetString("resource.Category9");
            appearance18.Image = ((object)(resources.GetObject("appearance18.Image")));
            resources.ApplyResources(appearance18.FontData, "appearance18.FontData");
            resources.ApplyResources(appearance18, "appearance18");
            appearance18.ForceApplyResources = "FontData|";
            actionManageVariablesSmallButton.SharedProps.AppearancesSmall.Appearance = appearance18;
            resources.ApplyResources(actionManageVariablesSmallButton.SharedProps, "buttonTool19.SharedProps");
            actionManageVariablesSmallButton.SharedProps.MergeOrder = 20;
            actionManageVariablesSmallButton.SharedProps.Visible = false;
            actionManageVariablesSmallButton.ForceApplyResources = "SharedProps";
            this.ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            actionMenu,
            actionRuleAddSmallButton,
            actionRuleEditSmallButton,
            actionRuleCopySmallButton,
            actionRuleDeleteSmallButton,
            actionRuleValidateSmallButton,
            actionRuleValidateAllSmallButton,
            actionRuleRenameSmallButton,
            expandTreeSmallButton,
            collapseTreeSmallButton,
            actionManageVariablesSmallButton});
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
            // windowDockingArea2
            // 
            this.windowDockingArea2.Controls.Add(this.dockableWindow1);
            resources.ApplyResources(this.windowDockingArea2, "windowDockingArea2");
            this.windowDockingArea2.Name = "windowDockingArea2";
            this.windowDockingArea2.Owner = this.DockManager;
            this.dockableWindow1.Controls.Add(this.treeRules);
            resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.DockManager;

            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow2);
            resources.ApplyResources(this.windowDockingArea1, "windowDockingArea1");
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.DockManager;
            this.dockableWindow2.Controls.Add(this.userControlRuleInfo);
            resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.DockManager;

            // 
            // UserControlRules
            // 
            this.Controls.Add(this._FrameworkUserControlAutoHideControl);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this.windowDockingArea2);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaTop);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaBottom);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaLeft);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaRight);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "UserControlRules";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.treeRules)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
            this.windowDockingArea2.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
