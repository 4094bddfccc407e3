using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;
using ItemManager = VideoOS.Platform.Admin.ItemManager;

namespace VideoOS.Administration.AddIn.PlatformAddIn
{
    public class UserControlPlatformSingleConfig : FrameworkUserControl
    {
        // This holds the instance of the class containing the loaded configuration information.
        private ItemManager _itemManager;
        private VideoOS.Platform.Admin.ItemNode _itemNode;
        private bool _initialized;
        private bool _suppressUpdateEvent;

        public  UserControlPlatformSingleConfig()
        {
            InitializeComponent();        
        }

        public override void Init(App app, Form form, ImageList imageList)
        {
            base.Init(app, form, imageList);
            _initialized = false;
        }

        internal UserControl UserControl
        {
            set
            {
                pnlPlatformInfo.Controls.Clear();
                value.Dock = DockStyle.Fill;
                pnlPlatformInfo.Controls.Add(value);
            }
        }

        /// <summary>
        /// Deinitialize the control because an item was deselected
        /// </summary>
        public override void Deinitialize()
        {
            base.Deinitialize();
            if(_initialized)
            {
                ((XPCOEnvironmentManager)EnvironmentManager.Instance).UserLoggedOff();

                if(_itemManager != null)
                {
                    _itemManager.ReleaseUserControl();
                    _itemManager.Close();
                    _itemManager.ConfigurationChangedByUser -= ValueChangedOnUserControl;
                    _itemManager = null;
                }
                this.pnlPlatformInfo.Controls.Clear();
            }
            _initialized = false;
        }

        /// <summary>
        /// Activate the control because it was selected in the navigation tree
        /// Load the configuration and data
        /// </summary>
        /// <param name="item">The selected navigation item (of the MeltaLio element)</param>
        public override void Activate(NavigationItem item)
        {
            try
            {
                base.Activate(item);
                _suppressUpdateEvent = true;

                if (!_initialized)
                {
                    if (item == null)
                        throw new ArgumentNullException("item");

                    _itemNode = PluginManager.GetItemNode(item.AddIn.InstanceId);
                    if (_itemNode != null)
                    {
                        ((XPCOEnvironmentManager)EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "GenerateOverviewUserControl", null);
                        _itemManager = _itemNode.ItemManager;
                        if (_itemManager != null)
                        {
                            _itemManager.Init();
                            UserControl uc;

                            if(_itemNode.ItemsAllowed == ItemsAllowed.One)
                                uc = _itemManager.GenerateDetailUserControl();
                            else
                                uc = _itemManager.GenerateOverviewUserControl();

                            // Always use detail view if overview did not exist
                            if (uc == null)
                                uc = _itemManager.GenerateDetailUserControl();

                            _itemManager.ConfigurationChangedByUser += ValueChangedOnUserControl;

                            if (uc != null)
                            {
                                UserControl = uc;
                                _itemManager.FillUserControl(_itemManager.CurrentItem);
                            }

                            _initialized = true;
                        }
                    }
                }
                else
                {
                    _itemManager.FillUserControl(_itemManager.CurrentItem);
                }
                _suppressUpdateEvent = false;
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler(_itemNode != null?_itemNode.Name:"", "UserControlPlatformSingleConfig::Activate:", e);
                System.Diagnostics.Trace.WriteLine("UserControlPlatformSingleConfig::Activate: " + e.Message);
            }
        }
        public override void RefreshData()
        {
            if (_initialized && _itemManager != null)
            {
                try
                {
                    _itemManager.FillUserControl(_itemManager.CurrentItem);
                }
                catch(Exception e)
                {
                    EnvironmentManager.Instance.ExceptionHandler(_itemNode != null ? _itemNode.Name : "", "UserControlPlatformSingleConfig::RefreshData:", e);
                    System.Diagnostics.Trace.WriteLine("UserControlPlatformSingleConfig::RefreshData: " + e.Message);
                }
            }
        }

        private void ValueChangedOnUserControl(object sender, EventArgs e)
        {
            if (!_suppressUpdateEvent)
            {
                if (!DRARIVELAdminRights.IsEditAllowed(PluginManager.GetPluginDefinitionFromKind(_itemNode.ItemKind), _itemNode))
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
                    App.Logger.LogError(AddInResources.MsgBoxAccountMissingPermissions);
                    return;
                }
                SetDirty();
            }
        }

        public override bool ValidateAndSave()
        {
            if (!DRARIVELAdminRights.IsEditAllowed(PluginManager.GetPluginDefinitionFromKind(_itemNode.ItemKind), _itemNode))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
                App.Logger.LogError(AddInResources.MsgBoxAccountMissingPermissions);
                return false;
            }
            try
            {
                if (_itemManager == null)
                    return true;

                ((XPCOEnvironmentManager)EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "ValidateAndSaveUserControl", null);

                if (_itemManager.ValidateAndSaveUserControl())
                {
                    PlatformConfigurationManager.SavePlatformConfiguration();
                    return true;
                }
            }
            catch (ValidateAndSaveDRARIVELException)
            {
                string message = Properties.DRARIVELResources.ValidatedFalse;
                Utils.ShowMessageOKButton(Properties.DRARIVELResources.ValidatedCaption, message, this);
            }
            catch (System.UnauthorizedAccessException)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler(_itemNode != null ? _itemNode.Name : "", "ValidateAndSaveUserControl", e);
            }
            return false;
        }

        public override void UpdateActionMenu()
        {
            ToolbarsManager.Tools[MenuItem.Add].SharedProps.Enabled = false;
            ToolbarsManager.Tools[MenuItem.Edit].SharedProps.Enabled = false;
            ToolbarsManager.Tools[MenuItem.Delete].SharedProps.Enabled = false;
            ToolbarsManager.Tools[MenuItem.Rename].SharedProps.Enabled = false;
            ToolbarsManager.Tools[MenuItem.ExpandTree].SharedProps.Visible = false;
            ToolbarsManager.Tools[MenuItem.CollapseTree].SharedProps.Visible = false;
        }

        private static class MenuItem
        {
            internal const string Add = "ActionPlatformAddNew";
            internal const string Edit = "ActionPlatformEdit";
            internal const string Delete  = "ActionPlatformDelete";
            internal const string Rename  = "ActionPlatformRename";
            internal const string ExpandTree  = "ActionExpandTree";
            internal const string CollapseTree  = "ActionColapseTree";
        }
        #region Control generated code    
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FrameworkUserControlAutoHideControl;
        private System.Windows.Forms.Panel pnlPlatformInfo;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea3;

        public override object ToolbarManager
        {
            get { return ToolbarsManager; }
        }

        public override object DockMan
        {
            get { return DockManager; }
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                dockableControlPane2.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #if DEBUG_ADMIN
        [System.Diagnostics.DebuggerStepThrough()]
        #endif		
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Generated code")]
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlPlatform));
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Toolbar");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformAddNew");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformAddNew");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool24 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformDelete");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool26 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformEdit");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool28 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool29 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Expand all");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool32 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Collapse all");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool35 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool36 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("86897deb-63bd-4443-8135-ea477c0b22f7"));
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("e4b99b32-cb96-44d3-b7d4-5b012ab461de"));
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane3 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("8dbba5f1-f685-48fe-b058-252a6e37fc33"));
            this.dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("605242a6-24ff-4d7c-90db-632227001ccc"), new System.Guid("e4b99b32-cb96-44d3-b7d4-5b012ab46ccc"), -1, new System.Guid("8dbba5f1-f685-48fe-b058-252a6e37fccc"), -1);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.pnlPlatformInfo = new System.Windows.Forms.Panel();
            this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FrameworkUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.pnlPlatformInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            this.dockableWindow2.SuspendLayout();
            this.windowDockingArea3.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPlatformInfo
            // 
            resources.ApplyResources(this.pnlPlatformInfo, "pnlPlatformInfo");
            this.pnlPlatformInfo.Name = "pnlPlatformInfo";
            // 
            // ToolbarsManager
            // 
            this.ToolbarsManager.DesignerFlags = 1;
            this.ToolbarsManager.DockWithinContainer = this;
            this.ToolbarsManager.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.IsMainMenuBar = true;
            resources.ApplyResources(popupMenuTool1.SharedProps, "popupMenuTool1.SharedProps");
            popupMenuTool1.ForceApplyResources = "SharedProps";
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1});
            resources.ApplyResources(ultraToolbar1, "ultraToolbar1");
            this.ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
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
            buttonTool17.SharedProps.AppearancesSmall.Appearance = appearance3;
            buttonTool17.SharedProps.Caption = resources.GetString("resource.Caption1");
            buttonTool17.SharedProps.Category = resources.GetString("resource.Category1");
            buttonTool17.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            appearance4.Image = resources.GetObject("appearance4.Image");
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.ForceApplyResources = "FontData|";
            buttonTool24.SharedProps.AppearancesSmall.Appearance = appearance4;
            buttonTool24.SharedProps.Caption = resources.GetString("resource.Caption2");
            buttonTool24.SharedProps.Category = resources.GetString("resource.Category2");
            buttonTool24.SharedProps.Shortcut = System.Windows.Forms.Shortcut.Del;
            appearance5.Image = resources.GetObject("appearance5.Image");
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "FontData|";
            buttonTool26.SharedProps.AppearancesSmall.Appearance = appearance5;
            buttonTool26.SharedProps.Caption = resources.GetString("resource.Caption3");
            buttonTool26.SharedProps.Category = resources.GetString("resource.Category3");
            buttonTool28.SharedProps.Caption = resources.GetString("resource.Caption4");
            buttonTool28.SharedProps.Category = resources.GetString("resource.Category4");
            buttonTool28.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F2;
            buttonTool29.SharedProps.Caption = resources.GetString("resource.Caption5");
            buttonTool32.SharedProps.Caption = resources.GetString("resource.Caption6");
            buttonTool35.SharedProps.Caption = resources.GetString("resource.Caption7");
            buttonTool36.SharedProps.Caption = resources.GetString("resource.Caption8");
            this.ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool2,
            buttonTool17,
            buttonTool24,
            buttonTool26,
            buttonTool28,
            buttonTool29,
            buttonTool32,
            buttonTool35,
            buttonTool36});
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
            dockAreaPane1.DockedBefore = new System.Guid("e4b99b32-cb96-44d3-b7d4-5b012ab461de");
            dockAreaPane2.DockedBefore = new System.Guid("8dbba5f1-f685-48fe-b058-252a6e37fc33");
            dockAreaPane2.FloatingLocation = new System.Drawing.Point(298, 170);
            dockAreaPane2.Size = new System.Drawing.Size(100, 100);
            dockAreaPane3.FloatingLocation = new System.Drawing.Point(298, 170);
            this.dockableControlPane2.Control = this.pnlPlatformInfo;
            this.dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(112, 136, 200, 100);
            this.dockableControlPane2.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            this.dockableControlPane2.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(this.dockableControlPane2, "dockableControlPane2");
            dockAreaPane3.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            this.dockableControlPane2});
            dockAreaPane3.Size = new System.Drawing.Size(592, 517);
            dockAreaPane3.UnfilledSize = new System.Drawing.Size(105, 376);
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2,
            dockAreaPane3});
            this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.SolidOutline;
            this.DockManager.HostControl = this;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.Office2007;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.Flexible;
            this.DockManager.ShowDisabledButtons = false;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            this.DockManager.SplitterBarAppearance = appearance2;
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaLeft, "_FrameworkUserControlUnpinnedTabAreaLeft");
            this._FrameworkUserControlUnpinnedTabAreaLeft.Name = "_FrameworkUserControlUnpinnedTabAreaLeft";
            this._FrameworkUserControlUnpinnedTabAreaLeft.Owner = this.DockManager;
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaRight, "_FrameworkUserControlUnpinnedTabAreaRight");
            this._FrameworkUserControlUnpinnedTabAreaRight.Name = "_FrameworkUserControlUnpinnedTabAreaRight";
            this._FrameworkUserControlUnpinnedTabAreaRight.Owner = this.DockManager;
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaTop, "_FrameworkUserControlUnpinnedTabAreaTop");
            this._FrameworkUserControlUnpinnedTabAreaTop.Name = "_FrameworkUserControlUnpinnedTabAreaTop";
            this._FrameworkUserControlUnpinnedTabAreaTop.Owner = this.DockManager;
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaBottom, "_FrameworkUserControlUnpinnedTabAreaBottom");
            this._FrameworkUserControlUnpinnedTabAreaBottom.Name = "_FrameworkUserControlUnpinnedTabAreaBottom";
            this._FrameworkUserControlUnpinnedTabAreaBottom.Owner = this.DockManager;
            resources.ApplyResources(this._FrameworkUserControlAutoHideControl, "_FrameworkUserControlAutoHideControl");
            this._FrameworkUserControlAutoHideControl.Name = "_FrameworkUserControlAutoHideControl";
            this._FrameworkUserControlAutoHideControl.Owner = this.DockManager;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(this.pnlPlatformInfo);
            resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.DockManager;
            // 
            // windowDockingArea2
            // 
            resources.ApplyResources(this.windowDockingArea2, "windowDockingArea2");
            this.windowDockingArea2.Name = "windowDockingArea2";
            this.windowDockingArea2.Owner = this.DockManager;
            // 
            // windowDockingArea3
            // 
            this.windowDockingArea3.Controls.Add(this.dockableWindow2);
            resources.ApplyResources(this.windowDockingArea3, "windowDockingArea3");
            this.windowDockingArea3.Name = "windowDockingArea3";
            this.windowDockingArea3.Owner = this.DockManager;
            // 
            // UserControlPlatform
            // 
            this.Controls.Add(this._FrameworkUserControlAutoHideControl);
            this.Controls.Add(this.windowDockingArea3);
            this.Controls.Add(this.windowDockingArea2);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaTop);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaBottom);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaLeft);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaRight);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "UserControlPlatform";
            resources.ApplyResources(this, "$this");
            this.pnlPlatformInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            this.dockableWindow2.ResumeLayout(false);
            this.windowDockingArea3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
