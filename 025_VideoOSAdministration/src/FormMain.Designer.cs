namespace VideoOS.Administration
{
    partial class FormMain
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
        /// The main window: the menu bar over the tools the code names, the navigation and sites trees docked
        /// left, the panel that shows the selected add-in control and the status bar.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("5c1d2a5e-0b1f-4d55-9a43-3f2f8c0a6b11"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("7a9e3c42-51d8-4f0e-8d0b-2c6f1e4b9a21"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("5c1d2a5e-0b1f-4d55-9a43-3f2f8c0a6b11"), -1);
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("9b0f4d53-62e9-4a1f-9e1c-3d7a2f5cab32"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("5c1d2a5e-0b1f-4d55-9a43-3f2f8c0a6b11"), -1);
            Infragistics.Win.UltraWinToolbars.UltraToolbar mainMenuBar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Main Menu");
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FormMain_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormMain_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormMain_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormMain_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.TreeNavigation = new VideoOS.Administration.NavigationTree();
            this._siteUserControl = new VideoOS.Administration.SitesUserControl();
            this.MainPanel = new System.Windows.Forms.Panel();
            this.StatusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            this.SuspendLayout();
            //
            // imageList: the tree and overlay images are read by index (FormMain.SetTreeIcons, up to 143);
            // their image stream is not in the tree, so each index holds a blank placeholder.
            //
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            for (int i = 0; i < 144; i++)
                this.imageList.Images.Add(new System.Drawing.Bitmap(16, 16));
            //
            // ToolbarsManager: the menus and the tools the code names
            //
            this.ToolbarsManager.DockWithinContainer = this;
            this.ToolbarsManager.ShowFullMenusDelay = 500;
            mainMenuBar.IsMainMenuBar = true;
            mainMenuBar.Text = "Main Menu";
            mainMenuBar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            NewPopupMenu("File", "File", NewButton("FileSave", "Save"), NewButton("FileExportConfig", "Export Configuration"), NewButton("FileExit", "Exit")),
            NewPopupMenu("Edit", "Edit", NewButton("EditUndo", "Undo")),
            NewPopupMenu("View", "View", new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewSiteNavigation") { Checked = true }, new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewFederatedSiteHierarchy") { Checked = true }),
            NewPopupMenu("Action", "Action", NewButton("ActionRefresh", "Refresh"), NewButton("ActionSiteConnect", "Connect to Site"), NewButton("ActionAddSlaveSite", "Add Slave Site"), NewButton("ActionAuthorizeSite", "Authorize Site"), NewButton("ActionRemoveMasterSite", "Remove Master Site"), NewButton("ActionRenameSite", "Rename Site"), NewButton("ActionProperties", "Properties")),
            NewPopupMenu("Tools", "Tools", NewButton("ToolsRegisteredServers", "Registered Servers"), NewButton("ToolsRoleSecurity", "Role Security"), NewButton("ToolsOptions", "Options")),
            NewPopupMenu("Operations", "Operations", NewButton("OperationsChangeHardwarePasswords", "Change Hardware Passwords"), NewButton("OperationsUpdateHardwareFirmware", "Update Hardware Firmware")),
            NewPopupMenu("Help", "Help", NewButton("HelpHelp", "Help"), NewButton("HelpContents", "Contents"), NewButton("HelpSearch", "Search"), NewButton("HelpAbout...", "About..."))});
            foreach (Infragistics.Win.UltraWinToolbars.ToolBase menu in mainMenuBar.NonInheritedTools)
            {
                this.ToolbarsManager.Tools.Add(menu);
                this.ToolbarsManager.Tools.AddRange(new System.Collections.Generic.List<Infragistics.Win.UltraWinToolbars.ToolBase>(((Infragistics.Win.UltraWinToolbars.PopupMenuTool)menu).Tools).ToArray());
            }
            this.ToolbarsManager.Tools["ViewSiteNavigation"].SharedProps.Caption = Properties.Main.NavigationTreeText;
            this.ToolbarsManager.Tools["ViewFederatedSiteHierarchy"].SharedProps.Caption = Properties.Main.SiteTreeText;
            this.ToolbarsManager.Tools["FileSave"].SharedProps.Enabled = false;
            this.ToolbarsManager.Tools["EditUndo"].SharedProps.Enabled = false;
            this.ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] { mainMenuBar });
            this.ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarsManager_ToolClick);
            this.ToolbarsManager.BeforeToolDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventHandler(this.ToolbarsManager_BeforeToolDropdown);
            this._FormMain_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormMain_Toolbars_Dock_Area_Left.ToolbarsManager = this.ToolbarsManager;
            this._FormMain_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormMain_Toolbars_Dock_Area_Right.ToolbarsManager = this.ToolbarsManager;
            this._FormMain_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormMain_Toolbars_Dock_Area_Top.ToolbarsManager = this.ToolbarsManager;
            this._FormMain_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormMain_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ToolbarsManager;
            //
            // DockManager: the navigation tree and the sites tree, docked left
            //
            this.TreeNavigation.Dock = System.Windows.Forms.DockStyle.Fill;
            this._siteUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockableWindow1.Controls.Add(this.TreeNavigation);
            this.dockableWindow1.Dock = System.Windows.Forms.DockStyle.Top;
            this.dockableWindow1.Height = 400;
            this.dockableWindow2.Controls.Add(this._siteUserControl);
            this.dockableWindow2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea1.Controls.Add(this.dockableWindow2);
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Left;
            this.windowDockingArea1.Width = 300;
            dockableControlPane1.Control = this.TreeNavigation;
            dockableControlPane1.Key = TreeNavigationKey;
            dockableControlPane1.Text = Properties.Main.NavigationTreeText;
            dockableControlPane2.Control = this._siteUserControl;
            dockableControlPane2.Key = SitesTreeKey;
            dockableControlPane2.Text = Properties.Main.SiteTreeText;
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] { dockableControlPane1, dockableControlPane2 });
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] { dockAreaPane1 });
            this.DockManager.HostControl = this;
            this.DockManager.ImageList = this.imageList;
            //
            // MainPanel: holds the selected add-in control
            //
            this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            //
            // FormMain
            //
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Controls.Add(this.MainPanel);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this.StatusBar);
            this.Controls.Add(this._FormMain_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormMain_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormMain_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._FormMain_Toolbars_Dock_Area_Top);
            this.helpProvider.SetShowHelp(this, true);
            this.KeyPreview = true;
            this.Name = "FormMain";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMain_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            this.ResumeLayout(false);
        }

        private static Infragistics.Win.UltraWinToolbars.ButtonTool NewButton(string key, string caption)
        {
            Infragistics.Win.UltraWinToolbars.ButtonTool tool = new Infragistics.Win.UltraWinToolbars.ButtonTool(key);
            tool.SharedProps.Caption = caption;
            return tool;
        }

        private static Infragistics.Win.UltraWinToolbars.PopupMenuTool NewPopupMenu(string key, string caption, params Infragistics.Win.UltraWinToolbars.ToolBase[] tools)
        {
            Infragistics.Win.UltraWinToolbars.PopupMenuTool menu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool(key);
            menu.SharedProps.Caption = caption;
            menu.Tools.AddRange(tools);
            return menu;
        }

        #endregion
    }
}
