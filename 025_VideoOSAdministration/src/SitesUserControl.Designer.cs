using VideoOS.Administration.Controls;
using VideoOS.Administration.Properties;

namespace VideoOS.Administration
{
    /// <summary>
    /// Main user control for sites.
    /// </summary>
    partial class SitesUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SitesUserControl));
            Infragistics.Win.UltraWinTree.Override Override1 = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer TreeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinToolbars.UltraToolbar MainMenu = new Infragistics.Win.UltraWinToolbars.UltraToolbar("MainMenu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionCollapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAuthorizeSite");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRemoveSite");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAddSlaveSite");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRemoveMasterSite");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRenameSite");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool29 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionProperties");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRefreshSitesTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionCollapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool26 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAddSlaveSite");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool30 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionSiteConnect");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool27 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRemoveSite");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool28 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRenameSite");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool31 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionProperties");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionConnectAs");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRemoveMasterSite");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionAuthorizeSite");
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionRefreshSitesTree");
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionSiteConnect");
            this.SitesUserControl_Fill_Panel = new System.Windows.Forms.Panel();
            this.TreeSites = new VideoOS.Administration.Controls.SitesTree();
            this._SitesUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ToolBarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._SitesUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._SitesUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._SitesUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.SitesUserControl_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TreeSites)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToolBarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // SitesUserControl_Fill_Panel
            // 
            this.SitesUserControl_Fill_Panel.Controls.Add(this.TreeSites);
            this.SitesUserControl_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.SitesUserControl_Fill_Panel, "SitesUserControl_Fill_Panel");
            this.SitesUserControl_Fill_Panel.Name = "SitesUserControl_Fill_Panel";
            // 
            // TreeSites
            // 
            resources.ApplyResources(this.TreeSites, "TreeSites");
            this.TreeSites.HideSelection = false;
            this.TreeSites.Name = "TreeSites";
            Override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            Override1.SortComparer = TreeSortComparer1;
            this.TreeSites.Override = Override1;
            this.TreeSites.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.TreeSites.AfterLabelEdit += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.TreeSites_AfterLabelEdit);
            this.TreeSites.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.TreeSites_AfterSelect);
            this.TreeSites.BeforeLabelEdit += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.TreeSites_BeforeLabelEdit);
            // 
            // _SitesUserControl_Toolbars_Dock_Area_Left
            // 
            this._SitesUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._SitesUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._SitesUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._SitesUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._SitesUserControl_Toolbars_Dock_Area_Left, "_SitesUserControl_Toolbars_Dock_Area_Left");
            this._SitesUserControl_Toolbars_Dock_Area_Left.Name = "_SitesUserControl_Toolbars_Dock_Area_Left";
            this._SitesUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.ToolBarsManager;
            // 
            // ToolBarsManager
            // 
            this.ToolBarsManager.DesignerFlags = 1;
            this.ToolBarsManager.DockWithinContainer = this;
            this.ToolBarsManager.MdiMergeable = false;
            this.ToolBarsManager.ShowFullMenusDelay = 500;
            MainMenu.DockedColumn = 0;
            MainMenu.DockedRow = 0;
            resources.ApplyResources(popupMenuTool1.SharedProps, "popupMenuTool3.SharedProps");
            popupMenuTool1.ForceApplyResources = "SharedProps";
            MainMenu.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1});
            resources.ApplyResources(MainMenu, "ultraToolbar1");
            MainMenu.Visible = false;
            this.ToolBarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            MainMenu});
            resources.ApplyResources(popupMenuTool2.SharedPropsInternal, "popupMenuTool4.SharedPropsInternal");
            resources.ApplyResources(buttonTool1.SharedProps, "buttonTool1.SharedProps");
            buttonTool1.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool2.SharedProps, "buttonTool2.SharedProps");
            buttonTool2.ForceApplyResources = "SharedProps";
            buttonTool3.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool3.SharedProps, "buttonTool3.SharedProps");
            buttonTool3.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool7.SharedProps, "buttonTool7.SharedProps");
            buttonTool7.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool6.SharedProps, "buttonTool6.SharedProps");
            buttonTool6.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool5.SharedProps, "buttonTool5.SharedProps");
            buttonTool5.ForceApplyResources = "SharedProps";
            buttonTool8.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool8.SharedProps, "buttonTool8.SharedProps");
            buttonTool8.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool29.SharedProps, "buttonTool29.SharedProps");
            buttonTool29.ForceApplyResources = "SharedProps";
            buttonTool13.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool13.SharedProps, "buttonTool13.SharedProps");
            buttonTool13.ForceApplyResources = "SharedProps";
            buttonTool30.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool30.SharedProps, "buttonTool30.SharedProps");
            buttonTool30.ForceApplyResources = "SharedProps";
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool7,
            buttonTool6,
            buttonTool5,
            buttonTool8,
            buttonTool29,
            buttonTool13,
            buttonTool30});
            resources.ApplyResources(popupMenuTool2.SharedProps, "popupMenuTool4.SharedProps");
            popupMenuTool2.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(buttonTool9.SharedPropsInternal, "buttonTool9.SharedPropsInternal");
            resources.ApplyResources(buttonTool9.SharedProps, "buttonTool9.SharedProps");
            buttonTool9.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(buttonTool10.SharedPropsInternal, "buttonTool10.SharedPropsInternal");
            resources.ApplyResources(buttonTool10.SharedProps, "buttonTool10.SharedProps");
            buttonTool10.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance14.Image = ((object)(resources.GetObject("appearance14.Image")));
            resources.ApplyResources(appearance14.FontData, "appearance14.FontData");
            resources.ApplyResources(appearance14, "appearance14");
            appearance14.ForceApplyResources = "FontData|";
            buttonTool26.SharedPropsInternal.AppearancesSmall.Appearance = appearance14;
            resources.ApplyResources(buttonTool26.SharedPropsInternal, "buttonTool26.SharedPropsInternal");
            buttonTool26.SharedPropsInternal.MergeOrder = 5;
            buttonTool26.SharedPropsInternal.Enabled = false;
            buttonTool26.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            resources.ApplyResources(buttonTool26.SharedProps, "buttonTool26.SharedProps");
            buttonTool26.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance12.Image = ((object)(resources.GetObject("appearance12.Image")));
            resources.ApplyResources(appearance12.FontData, "appearance12.FontData");
            resources.ApplyResources(appearance12, "appearance12");
            appearance12.ForceApplyResources = "FontData|";
            buttonTool27.SharedPropsInternal.AppearancesSmall.Appearance = appearance12;
            resources.ApplyResources(buttonTool27.SharedPropsInternal, "buttonTool27.SharedPropsInternal");
            buttonTool27.SharedPropsInternal.MergeOrder = 5;
            resources.ApplyResources(buttonTool27.SharedProps, "buttonTool27.SharedProps");
            buttonTool27.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(buttonTool28.SharedPropsInternal, "buttonTool28.SharedPropsInternal");
            buttonTool28.SharedPropsInternal.MergeOrder = 10;
            buttonTool28.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F2;
            resources.ApplyResources(buttonTool28.SharedProps, "buttonTool28.SharedProps");
            buttonTool28.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(buttonTool31.SharedPropsInternal, "buttonTool31.SharedPropsInternal");
            buttonTool31.SharedPropsInternal.MergeOrder = 10;
            resources.ApplyResources(buttonTool31.SharedProps, "buttonTool31.SharedProps");
            buttonTool31.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance11.Image = ((object)(resources.GetObject("appearance11.Image")));
            resources.ApplyResources(appearance11.FontData, "appearance11.FontData");
            resources.ApplyResources(appearance11, "appearance11");
            appearance11.ForceApplyResources = "FontData|";
            buttonTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance11;
            resources.ApplyResources(buttonTool4.SharedPropsInternal, "buttonTool4.SharedPropsInternal");
            buttonTool4.SharedPropsInternal.MergeOrder = 15;
            resources.ApplyResources(buttonTool4.SharedProps, "buttonTool4.SharedProps");
            buttonTool4.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance15.Image = ((object)(resources.GetObject("appearance15.Image")));
            resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
            resources.ApplyResources(appearance15, "appearance15");
            appearance15.ForceApplyResources = "FontData|";
            buttonTool11.SharedPropsInternal.AppearancesSmall.Appearance = appearance15;
            resources.ApplyResources(buttonTool11.SharedPropsInternal, "buttonTool11.SharedPropsInternal");
            buttonTool11.SharedPropsInternal.MergeOrder = 5;
            resources.ApplyResources(buttonTool11.SharedProps, "buttonTool11.SharedProps");
            buttonTool11.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance18.Image = ((object)(resources.GetObject("appearance18.Image")));
            resources.ApplyResources(appearance18.FontData, "appearance18.FontData");
            resources.ApplyResources(appearance18, "appearance18");
            appearance18.ForceApplyResources = "FontData|";
            buttonTool12.SharedPropsInternal.AppearancesSmall.Appearance = appearance18;
            resources.ApplyResources(buttonTool12.SharedPropsInternal, "buttonTool12.SharedPropsInternal");
            buttonTool12.SharedPropsInternal.MergeOrder = 5;
            resources.ApplyResources(buttonTool12.SharedProps, "buttonTool12.SharedProps");
            buttonTool12.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance17.Image = ((object)(resources.GetObject("appearance17.Image")));
            resources.ApplyResources(appearance17.FontData, "appearance17.FontData");
            resources.ApplyResources(appearance17, "appearance17");
            appearance17.ForceApplyResources = "FontData|";
            buttonTool14.SharedPropsInternal.AppearancesSmall.Appearance = appearance17;
            resources.ApplyResources(buttonTool14.SharedPropsInternal, "buttonTool14.SharedPropsInternal");
            buttonTool14.SharedPropsInternal.MergeOrder = 15;
            resources.ApplyResources(buttonTool14.SharedProps, "buttonTool14.SharedProps");
            buttonTool14.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(buttonTool17.SharedPropsInternal, "buttonTool17.SharedPropsInternal");
            buttonTool17.SharedPropsInternal.MergeOrder = 5;
            resources.ApplyResources(buttonTool17.SharedProps, "buttonTool17.SharedProps");
            buttonTool17.ForceApplyResources = "SharedProps|SharedPropsInternal";
            this.ToolBarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool2,
            buttonTool9,
            buttonTool10,
            buttonTool26,
            buttonTool27,
            buttonTool28,
            buttonTool31,
            buttonTool4,
            buttonTool11,
            buttonTool12,
            buttonTool14,
            buttonTool17});
            this.ToolBarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarsManager_ToolClick);
            // 
            // _SitesUserControl_Toolbars_Dock_Area_Right
            // 
            this._SitesUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._SitesUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._SitesUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._SitesUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._SitesUserControl_Toolbars_Dock_Area_Right, "_SitesUserControl_Toolbars_Dock_Area_Right");
            this._SitesUserControl_Toolbars_Dock_Area_Right.Name = "_SitesUserControl_Toolbars_Dock_Area_Right";
            this._SitesUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.ToolBarsManager;
            // 
            // _SitesUserControl_Toolbars_Dock_Area_Top
            // 
            this._SitesUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._SitesUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._SitesUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._SitesUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._SitesUserControl_Toolbars_Dock_Area_Top, "_SitesUserControl_Toolbars_Dock_Area_Top");
            this._SitesUserControl_Toolbars_Dock_Area_Top.Name = "_SitesUserControl_Toolbars_Dock_Area_Top";
            this._SitesUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.ToolBarsManager;
            // 
            // _SitesUserControl_Toolbars_Dock_Area_Bottom
            // 
            this._SitesUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._SitesUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._SitesUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._SitesUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._SitesUserControl_Toolbars_Dock_Area_Bottom, "_SitesUserControl_Toolbars_Dock_Area_Bottom");
            this._SitesUserControl_Toolbars_Dock_Area_Bottom.Name = "_SitesUserControl_Toolbars_Dock_Area_Bottom";
            this._SitesUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ToolBarsManager;
            // 
            // SitesUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.SitesUserControl_Fill_Panel);
            this.Controls.Add(this._SitesUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._SitesUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._SitesUserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._SitesUserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "SitesUserControl";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SitesUserControl_HelpRequested);
            this.SitesUserControl_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TreeSites)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToolBarsManager)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Private visual elements
        /// <summary>
        /// Gets the tree sites.
        /// </summary>
        /// <value>
        /// The tree sites.
        /// </value>
        public SitesTree TreeSites { get; private set; }
        private System.Windows.Forms.Panel SitesUserControl_Fill_Panel;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _SitesUserControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _SitesUserControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _SitesUserControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _SitesUserControl_Toolbars_Dock_Area_Bottom;
        /// <summary>
        /// Gets the tool bars manager.
        /// </summary>
        /// <value>
        /// The tool bars manager.
        /// </value>
        public Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolBarsManager { get; private set; }
        #endregion
    }
}
