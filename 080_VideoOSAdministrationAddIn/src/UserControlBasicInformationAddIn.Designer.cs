namespace VideoOS.Administration.AddIn
{
    partial class UserControlBasicInformationAddIn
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlBasicInformationAddIn));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar _UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left_Toolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Main Menu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool _tool_0 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool _UserControlBasicInformationAddInContextMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("e8cae944-830a-4a32-a5ee-edb12135771d"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("5ec09b36-4f6f-4951-9dc3-44f577aec5f0"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("e8cae944-830a-4a32-a5ee-edb12135771d"), -1);
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.SiteNameLabel = new Infragistics.Win.Misc.UltraLabel();
            this.SiteNameTextLabel = new Infragistics.Win.Misc.UltraLabel();
            this.AddressLabel = new Infragistics.Win.Misc.UltraLabel();
            this.textBoxAddress = new System.Windows.Forms.TextBox();
            this.ultraButtonEditAddress = new Infragistics.Win.Misc.UltraButton();
            this.AdministratorLabel = new Infragistics.Win.Misc.UltraLabel();
            this.textBoxAdmin = new System.Windows.Forms.TextBox();
            this.ultraButtonEditAdmins = new Infragistics.Win.Misc.UltraButton();
            this.AdditionalLabel = new Infragistics.Win.Misc.UltraLabel();
            this.textBoxAdditional = new System.Windows.Forms.TextBox();
            this.ultraButtonEditAdditional = new Infragistics.Win.Misc.UltraButton();
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._UserControlBasicInformationAddInUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._UserControlBasicInformationAddInUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._UserControlBasicInformationAddInUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._UserControlBasicInformationAddInUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._UserControlBasicInformationAddInAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Controls.Add(this.SiteNameLabel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.SiteNameTextLabel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.AddressLabel, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxAddress, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.ultraButtonEditAddress, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.AdministratorLabel, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBoxAdmin, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.ultraButtonEditAdmins, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.AdditionalLabel, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.textBoxAdditional, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.ultraButtonEditAdditional, 2, 7);
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // SiteNameLabel
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance1.FontData, "appearance16.FontData");
            resources.ApplyResources(appearance1, "appearance16");
            appearance1.ForceApplyResources = "FontData|";
            this.SiteNameLabel.Appearance = appearance1;
            resources.ApplyResources(this.SiteNameLabel, "SiteNameLabel");
            this.SiteNameLabel.BackColorInternal = System.Drawing.SystemColors.Window;
            this.SiteNameLabel.Name = "SiteNameLabel";
            // 
            // SiteNameTextLabel
            // 
            resources.ApplyResources(this.SiteNameTextLabel, "SiteNameTextLabel");
            appearance2.BackColor = System.Drawing.Color.Transparent;
            appearance2.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance2.FontData, "appearance15.FontData");
            resources.ApplyResources(appearance2, "appearance15");
            appearance2.ForceApplyResources = "FontData|";
            this.SiteNameTextLabel.Appearance = appearance2;
            this.SiteNameTextLabel.BackColorInternal = System.Drawing.SystemColors.Window;
            this.SiteNameTextLabel.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
            this.SiteNameTextLabel.Name = "SiteNameTextLabel";
            // 
            // AddressLabel
            // 
            appearance3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance3.FontData, "appearance14.FontData");
            resources.ApplyResources(appearance3, "appearance14");
            appearance3.ForceApplyResources = "FontData|";
            this.AddressLabel.Appearance = appearance3;
            resources.ApplyResources(this.AddressLabel, "AddressLabel");
            this.AddressLabel.BackColorInternal = System.Drawing.SystemColors.Window;
            this.AddressLabel.Name = "AddressLabel";
            // 
            // textBoxAddress
            // 
            resources.ApplyResources(this.textBoxAddress, "textBoxAddress");
            this.textBoxAddress.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxAddress.Name = "textBoxAddress";
            this.textBoxAddress.ReadOnly = true;
            this.textBoxAddress.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // ultraButtonEditAddress
            // 
            resources.ApplyResources(this.ultraButtonEditAddress, "ultraButtonEditAddress");
            this.ultraButtonEditAddress.Name = "ultraButtonEditAddress";
            this.ultraButtonEditAddress.Click += new System.EventHandler(this.ultraButtonEditAddress_Click);
            // 
            // AdministratorLabel
            // 
            appearance4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance4.FontData, "appearance12.FontData");
            resources.ApplyResources(appearance4, "appearance12");
            appearance4.ForceApplyResources = "FontData|";
            this.AdministratorLabel.Appearance = appearance4;
            resources.ApplyResources(this.AdministratorLabel, "AdministratorLabel");
            this.AdministratorLabel.BackColorInternal = System.Drawing.SystemColors.Window;
            this.AdministratorLabel.Name = "AdministratorLabel";
            // 
            // textBoxAdmin
            // 
            resources.ApplyResources(this.textBoxAdmin, "textBoxAdmin");
            this.textBoxAdmin.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxAdmin.Name = "textBoxAdmin";
            this.textBoxAdmin.ReadOnly = true;
            this.textBoxAdmin.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // ultraButtonEditAdmins
            // 
            resources.ApplyResources(this.ultraButtonEditAdmins, "ultraButtonEditAdmins");
            this.ultraButtonEditAdmins.Name = "ultraButtonEditAdmins";
            this.ultraButtonEditAdmins.Click += new System.EventHandler(this.ultraButtonEditAdmins_Click);
            // 
            // AdditionalLabel
            // 
            appearance5.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance5.FontData, "appearance10.FontData");
            resources.ApplyResources(appearance5, "appearance10");
            appearance5.ForceApplyResources = "FontData|";
            this.AdditionalLabel.Appearance = appearance5;
            resources.ApplyResources(this.AdditionalLabel, "AdditionalLabel");
            this.AdditionalLabel.BackColorInternal = System.Drawing.SystemColors.Window;
            this.AdditionalLabel.Name = "AdditionalLabel";
            // 
            // textBoxAdditional
            // 
            resources.ApplyResources(this.textBoxAdditional, "textBoxAdditional");
            this.textBoxAdditional.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxAdditional.Name = "textBoxAdditional";
            this.textBoxAdditional.ReadOnly = true;
            this.textBoxAdditional.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // ultraButtonEditAdditional
            // 
            resources.ApplyResources(this.ultraButtonEditAdditional, "ultraButtonEditAdditional");
            this.ultraButtonEditAdditional.Name = "ultraButtonEditAdditional";
            this.ultraButtonEditAdditional.Click += new System.EventHandler(this.ultraButtonEditAdditional_Click);
            // 
            // _UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left
            // 
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Window;
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left, "_UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left");
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left.Name = "_UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left";
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left.ToolbarsManager = this.ToolbarsManager;
            // 
            // ToolbarsManager
            // 
            this.ToolbarsManager.DesignerFlags = 1;
            this.ToolbarsManager.DockWithinContainer = this;
            this.ToolbarsManager.ShowFullMenusDelay = 500;
            _UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left_Toolbar.DockedColumn = 0;
            _UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left_Toolbar.DockedRow = 0;
            _UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left_Toolbar.IsMainMenuBar = true;
            _UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left_Toolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _tool_0});
            _UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left_Toolbar.Visible = false;
            this.ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            _UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left_Toolbar});
            this.ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _UserControlBasicInformationAddInContextMenu});
            // 
            // _UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Right
            // 
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Window;
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Right, "_UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Right");
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Right.Name = "_UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Right";
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Right.ToolbarsManager = this.ToolbarsManager;
            // 
            // _UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Top
            // 
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Window;
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Top, "_UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Top");
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Top.Name = "_UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Top";
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Top.ToolbarsManager = this.ToolbarsManager;
            // 
            // _UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Bottom
            // 
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Window;
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Bottom, "_UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Bottom");
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Bottom.Name = "_UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Bottom";
            this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ToolbarsManager;
            // 
            // DockManager
            // 
            dockableControlPane1.Control = this.tableLayoutPanel1;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(91, 3, 326, 262);
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(820, 453);
            dockAreaPane1.UnfilledSize = new System.Drawing.Size(100, 100);
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1});
            this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.WindowsXPStyle;
            this.DockManager.HostControl = this;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.SingleTabGroupFill;
            this.DockManager.ShowCloseButton = false;
            this.DockManager.ShowDisabledButtons = false;
            appearance7.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance7.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalReverse;
            resources.ApplyResources(appearance7.FontData, "appearance7.FontData");
            resources.ApplyResources(appearance7, "appearance7");
            appearance7.ForceApplyResources = "FontData|";
            this.DockManager.SplitterBarAppearance = appearance7;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.ToolWindow;
            // 
            // _UserControlBasicInformationAddInUnpinnedTabAreaLeft
            // 
            resources.ApplyResources(this._UserControlBasicInformationAddInUnpinnedTabAreaLeft, "_UserControlBasicInformationAddInUnpinnedTabAreaLeft");
            this._UserControlBasicInformationAddInUnpinnedTabAreaLeft.Name = "_UserControlBasicInformationAddInUnpinnedTabAreaLeft";
            this._UserControlBasicInformationAddInUnpinnedTabAreaLeft.Owner = this.DockManager;
            // 
            // _UserControlBasicInformationAddInUnpinnedTabAreaRight
            // 
            resources.ApplyResources(this._UserControlBasicInformationAddInUnpinnedTabAreaRight, "_UserControlBasicInformationAddInUnpinnedTabAreaRight");
            this._UserControlBasicInformationAddInUnpinnedTabAreaRight.Name = "_UserControlBasicInformationAddInUnpinnedTabAreaRight";
            this._UserControlBasicInformationAddInUnpinnedTabAreaRight.Owner = this.DockManager;
            // 
            // _UserControlBasicInformationAddInUnpinnedTabAreaTop
            // 
            resources.ApplyResources(this._UserControlBasicInformationAddInUnpinnedTabAreaTop, "_UserControlBasicInformationAddInUnpinnedTabAreaTop");
            this._UserControlBasicInformationAddInUnpinnedTabAreaTop.Name = "_UserControlBasicInformationAddInUnpinnedTabAreaTop";
            this._UserControlBasicInformationAddInUnpinnedTabAreaTop.Owner = this.DockManager;
            // 
            // _UserControlBasicInformationAddInUnpinnedTabAreaBottom
            // 
            resources.ApplyResources(this._UserControlBasicInformationAddInUnpinnedTabAreaBottom, "_UserControlBasicInformationAddInUnpinnedTabAreaBottom");
            this._UserControlBasicInformationAddInUnpinnedTabAreaBottom.Name = "_UserControlBasicInformationAddInUnpinnedTabAreaBottom";
            this._UserControlBasicInformationAddInUnpinnedTabAreaBottom.Owner = this.DockManager;
            // 
            // _UserControlBasicInformationAddInAutoHideControl
            // 
            resources.ApplyResources(this._UserControlBasicInformationAddInAutoHideControl, "_UserControlBasicInformationAddInAutoHideControl");
            this._UserControlBasicInformationAddInAutoHideControl.Name = "_UserControlBasicInformationAddInAutoHideControl";
            this._UserControlBasicInformationAddInAutoHideControl.Owner = this.DockManager;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            resources.ApplyResources(this.windowDockingArea1, "windowDockingArea1");
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.DockManager;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.DockManager;
            // 
            // UserControlBasicInformationAddIn
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this._UserControlBasicInformationAddInAutoHideControl);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._UserControlBasicInformationAddInUnpinnedTabAreaTop);
            this.Controls.Add(this._UserControlBasicInformationAddInUnpinnedTabAreaBottom);
            this.Controls.Add(this._UserControlBasicInformationAddInUnpinnedTabAreaLeft);
            this.Controls.Add(this._UserControlBasicInformationAddInUnpinnedTabAreaRight);
            this.Controls.Add(this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Bottom);
            this.Name = "UserControlBasicInformationAddIn";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserControlBasicInformationAddInBasic_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.Misc.UltraLabel SiteNameTextLabel;
        private Infragistics.Win.Misc.UltraLabel SiteNameLabel;
        private Infragistics.Win.Misc.UltraButton ultraButtonEditAdditional;
        private Infragistics.Win.Misc.UltraLabel AdditionalLabel;
        private Infragistics.Win.Misc.UltraButton ultraButtonEditAdmins;
        private Infragistics.Win.Misc.UltraLabel AdministratorLabel;
        private Infragistics.Win.Misc.UltraButton ultraButtonEditAddress;
        private Infragistics.Win.Misc.UltraLabel AddressLabel;
        private Infragistics.Win.UltraWinDock.AutoHideControl _UserControlBasicInformationAddInAutoHideControl;
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _UserControlBasicInformationAddInUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _UserControlBasicInformationAddInUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _UserControlBasicInformationAddInUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _UserControlBasicInformationAddInUnpinnedTabAreaRight;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private System.Windows.Forms.TextBox textBoxAdditional;
        private System.Windows.Forms.TextBox textBoxAdmin;
        private System.Windows.Forms.TextBox textBoxAddress;

    }
}
