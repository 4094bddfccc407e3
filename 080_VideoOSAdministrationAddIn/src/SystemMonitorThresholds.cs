/*
 * Hosts a WPF editor for system monitor event thresholds inside a docked WinForms pane, with the
 * view sitting in an ElementHost that fills panel1. Init first checks that the management server
 * returns any performance state rule configurations. It then builds server, camera, disk and
 * storage category view models from the same configurations, wraps them in one view model and
 * binds it as the DataContext of the WPF control. Callbacks in DialogActions let the WPF side
 * report edits, which marks this dialog dirty. RefreshData, ValidateAndSave and
 * ConfigurationChanged all act on the shared _viewModel and do nothing while it is still null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using VideoOS.Management.VmoClient;
using VideoOS.Administration.Client;
using VideoOS.Administration.WpfControls;
using VideoOS.Administration.WpfControls.SystemMonitorEventThresholds;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;

namespace VideoOS.Administration.AddIn
{
    public class SystemMonitorThresholds : SystemMonitorDialogBase, IDisposable
    {
        /// <summary>
        /// Stays null when Init returns early on the permission check, and is never set anywhere
        /// else, so every action method tests it first.
        /// </summary>
        private SystemMonitorEventThresholdsViewModel _viewModel;
        private bool _disposed;
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private System.Windows.Forms.Panel panel1;
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinDock.AutoHideControl _SystemMonitorThresholdsAutoHideControl;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SystemMonitorThresholdsUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SystemMonitorThresholdsUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SystemMonitorThresholdsUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SystemMonitorThresholdsUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        /// <summary>
        /// Owned by this dialog: Deinitialize detaches its child, disposes it and sets the field to
        /// null.
        /// </summary>
        private ElementHost _elementHost = new ElementHost();
        
        public SystemMonitorThresholds()
        {
            InitializeComponent();
            
            // Must run after InitializeComponent, because panel1 only exists from that point;
            // filling the panel lets the WPF view take the whole dock pane.
            _elementHost.Dock = DockStyle.Fill;
            panel1.Controls.Add(_elementHost);
        }

        #region Properties
        /// <summary>
        /// No toolbar manager is supplied for this dialog.
        /// </summary>
        public override object ToolbarManager
        {
            get
            {
                return null;
            }
        }

        public override object DockMan
        {
            get
            {
                return DockManager;
            }
        }

        public override string HelpTopic
        {
            get { return "NAV_SystemMonitorThreshold"; }
        }
        #endregion

        #region Action Methods
        /// <summary>
        /// Discards unsaved edits through the view model's Undo; it does not reload anything from
        /// the server here.
        /// </summary>
        public override void RefreshData()
        {
            if (_viewModel != null)
                _viewModel.Undo();
        }

        /// <summary>
        /// Always reports success, even when saving failed for lack of rights; that case only shows
        /// the permission dialog, and any other exception from Save propagates to the caller.
        /// </summary>
        public override bool ValidateAndSave()
        {
            if (_viewModel != null)
            {
                try
                {
                    _viewModel.Save();
                }
                catch (VmoUnauthorizedAccessException)
                {
                    ShowUnauthorizedAccessExceptionDialog();
                }
            }
            return true;
        }

        /// <summary>
        /// Handed to the view models as a callback through DialogActions. It only ever sets the
        /// dirty flag, never clears it, and only when the view model reports pending changes.
        /// </summary>
        private void ConfigurationChanged()
        {
            if (_viewModel != null)
                if (_viewModel.IsDirty())
                    SetDirty();
        }
        
        private DialogResult ShowUnauthorizedAccessExceptionDialog()
        {
            return SystemThresholdsCommon.ShowUnauthorizedAccessException(this);
        }
        #endregion

        /// <summary>
        /// The WPF child is detached before the host is disposed. Nulling the field makes a second
        /// call do nothing.
        /// </summary>
        public override void Deinitialize()
        {
            if (_elementHost != null)
            {
                if (_elementHost.Child != null)
                    _elementHost.Child = null;

                _elementHost.Dispose();
                _elementHost = null;
            }
        }       

        private void SetupViewModel(
            IMultipleThresholdViewModel serverCategory,
            IMultipleThresholdViewModel cameraCategory,
            IMultipleThresholdViewModel diskCategory,
            IMultipleThresholdViewModel storageCategory,
            IDialogActions dialogActions)
        {
            // The list order fixes the category order given to the view model: server, camera,
            // disk, storage.
            _viewModel = new SystemMonitorEventThresholdsViewModel(
                new List<IMultipleThresholdViewModel>
                {
                    serverCategory,
                    cameraCategory,
                    diskCategory,
                    storageCategory,
                }, dialogActions);
        }
        public override void Init(App app, Form form, ImageList imageList)
        {
            base.Init(app, form, imageList);

            // An empty configuration list is taken as missing permission. The error is shown and
            // Init stops, leaving _viewModel null and the host without a child.
            if (HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer.PerformanceStateRuleConfigurations.Count == 0).Result)
            {
                ShowErrorDialog(SystemMonitorEventThresholdsResources.PermissionMessage);
                return;
            }
                     
            // One set of dialog callbacks is shared by the scale threshold factory and the top
            // view model.
            IDialogActions dialogActions = new DialogActions(ShowWindow, ShowErrorDialog, ShowRuleDialog, ConfigurationChanged, ShowSaveDialog, ShowAfterSaveWarningDialog);

            IPerformanceStateRuleConfigurationHelper helper = new PerformanceStateRuleConfigurationHelper();

            IScaleThresholdViewModelFactory scaleThresholdFactory = new ScaleThresholdViewModelFactory(dialogActions);

            ThresholdTabViewModelFactory viewmodelFactory = new ThresholdTabViewModelFactory();

            // Each category is built from the same configurations, management server and image
            // list, each fetched through VmoAccess and blocking on Result.
            IMultipleThresholdViewModel serverCategoryViewModel = viewmodelFactory.CreateServerThresholdViewModel(
                HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer.PerformanceStateRuleConfigurations).Result,
                HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer).Result,
                scaleThresholdFactory,
                HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.ImageList).Result,
                helper);

            IMultipleThresholdViewModel cameraCategoryViewModel = viewmodelFactory.CreateCameraThresholdViewModel(
                HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer.PerformanceStateRuleConfigurations).Result,
                HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer).Result,
                scaleThresholdFactory,
                HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.ImageList).Result,
                helper);

            IMultipleThresholdViewModel diskCategoryViewModel = viewmodelFactory.CreateDiskThresholdViewModel(
                HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer.PerformanceStateRuleConfigurations).Result,
                HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer).Result,
                scaleThresholdFactory,
                HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.ImageList).Result,
                helper);

            IMultipleThresholdViewModel storageCategoryViewModel = viewmodelFactory.CreateStorageThresholdViewModel(
                HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer.PerformanceStateRuleConfigurations).Result,
                HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer).Result,
                scaleThresholdFactory,
                HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.ImageList).Result,
                helper);

            SetupViewModel(serverCategoryViewModel, cameraCategoryViewModel, diskCategoryViewModel, storageCategoryViewModel, dialogActions);

            // Bindings in the WPF control resolve against the combined view model built just
            // above.
            SystemMonitorEventThresholdsUserControl view = new SystemMonitorEventThresholdsUserControl {DataContext = _viewModel};
            
            _elementHost.Child = view; 
        }

        public override void Activate(NavigationItem item)
        {
            // Asks for the rule configurations to be refreshed from the server each time the item
            // is activated, before the base activation runs.
            HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer.PerformanceStateRuleConfigurations.Refresh(true));
            base.Activate(item);
        }

        private void DockManager_InitializePane(object sender, Infragistics.Win.UltraWinDock.InitializePaneEventArgs e)
        {
            // The caption from resources replaces the design-time pane text.
            e.Pane.Text = SystemMonitorThresholdsResources.SystemMonitorThresholdsPaneCaption;
        }
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// base.Dispose runs on every call. The _disposed guard only keeps the pane handler from
        /// being unhooked, and components from being disposed, more than once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (_disposed)
                return;

            DockManager.InitializePane -= DockManager_InitializePane;
            components.Dispose();

            _disposed = true;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds one left dock area holding a single pane. That pane hosts panel1 and has no close
        /// button, and the InitializePane handler is hooked up here.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("25ff4106-6fcc-4d3c-b6bd-cf07571c44ac"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("8d5677c6-e217-4dff-8055-4935d4aa07d6"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("25ff4106-6fcc-4d3c-b6bd-cf07571c44ac"), -1);
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.panel1 = new System.Windows.Forms.Panel();
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this.DockManager.InitializePane += new Infragistics.Win.UltraWinDock.InitializePaneEventHandler(this.DockManager_InitializePane);
            this._SystemMonitorThresholdsUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._SystemMonitorThresholdsUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._SystemMonitorThresholdsUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._SystemMonitorThresholdsUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._SystemMonitorThresholdsAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 18);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(150, 132);
            this.panel1.TabIndex = 0;
            // 
            // DockManager
            // 
            dockableControlPane1.Control = this.panel1;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(91, 3, 326, 262);
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            dockableControlPane1.Text = "System monitor thresholds";
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(940, 489);
            dockAreaPane1.UnfilledSize = new System.Drawing.Size(100, 100);
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1});
            this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
            this.DockManager.HostControl = this;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2008;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
            this.DockManager.ShowCloseButton = false;
            this.DockManager.ShowDisabledButtons = false;
            appearance1.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance1.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            this.DockManager.SplitterBarAppearance = appearance1;
            // 
            // _SystemMonitorThresholdsUnpinnedTabAreaLeft
            // 
            this._SystemMonitorThresholdsUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._SystemMonitorThresholdsUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SystemMonitorThresholdsUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
            this._SystemMonitorThresholdsUnpinnedTabAreaLeft.Name = "_SystemMonitorThresholdsUnpinnedTabAreaLeft";
            this._SystemMonitorThresholdsUnpinnedTabAreaLeft.Owner = this.DockManager;
            this._SystemMonitorThresholdsUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 150);
            this._SystemMonitorThresholdsUnpinnedTabAreaLeft.TabIndex = 0;
            // 
            // _SystemMonitorThresholdsUnpinnedTabAreaRight
            // 
            this._SystemMonitorThresholdsUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._SystemMonitorThresholdsUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SystemMonitorThresholdsUnpinnedTabAreaRight.Location = new System.Drawing.Point(150, 0);
            this._SystemMonitorThresholdsUnpinnedTabAreaRight.Name = "_SystemMonitorThresholdsUnpinnedTabAreaRight";
            this._SystemMonitorThresholdsUnpinnedTabAreaRight.Owner = this.DockManager;
            this._SystemMonitorThresholdsUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 150);
            this._SystemMonitorThresholdsUnpinnedTabAreaRight.TabIndex = 1;
            // 
            // _SystemMonitorThresholdsUnpinnedTabAreaTop
            // 
            this._SystemMonitorThresholdsUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._SystemMonitorThresholdsUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SystemMonitorThresholdsUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
            this._SystemMonitorThresholdsUnpinnedTabAreaTop.Name = "_SystemMonitorThresholdsUnpinnedTabAreaTop";
            this._SystemMonitorThresholdsUnpinnedTabAreaTop.Owner = this.DockManager;
            this._SystemMonitorThresholdsUnpinnedTabAreaTop.Size = new System.Drawing.Size(150, 0);
            this._SystemMonitorThresholdsUnpinnedTabAreaTop.TabIndex = 2;
            // 
            // _SystemMonitorThresholdsUnpinnedTabAreaBottom
            // 
            this._SystemMonitorThresholdsUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._SystemMonitorThresholdsUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SystemMonitorThresholdsUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 150);
            this._SystemMonitorThresholdsUnpinnedTabAreaBottom.Name = "_SystemMonitorThresholdsUnpinnedTabAreaBottom";
            this._SystemMonitorThresholdsUnpinnedTabAreaBottom.Owner = this.DockManager;
            this._SystemMonitorThresholdsUnpinnedTabAreaBottom.Size = new System.Drawing.Size(150, 0);
            this._SystemMonitorThresholdsUnpinnedTabAreaBottom.TabIndex = 3;
            // 
            // _SystemMonitorThresholdsAutoHideControl
            // 
            this._SystemMonitorThresholdsAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SystemMonitorThresholdsAutoHideControl.Location = new System.Drawing.Point(0, 0);
            this._SystemMonitorThresholdsAutoHideControl.Name = "_SystemMonitorThresholdsAutoHideControl";
            this._SystemMonitorThresholdsAutoHideControl.Owner = this.DockManager;
            this._SystemMonitorThresholdsAutoHideControl.Size = new System.Drawing.Size(0, 0);
            this._SystemMonitorThresholdsAutoHideControl.TabIndex = 4;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea1.Location = new System.Drawing.Point(0, 0);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.DockManager;
            this.windowDockingArea1.Size = new System.Drawing.Size(150, 150);
            this.windowDockingArea1.TabIndex = 5;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.panel1);
            this.dockableWindow1.Location = new System.Drawing.Point(0, 0);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.DockManager;
            this.dockableWindow1.Size = new System.Drawing.Size(150, 150);
            this.dockableWindow1.TabIndex = 6;
            // 
            // SystemMonitorThresholds
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._SystemMonitorThresholdsAutoHideControl);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._SystemMonitorThresholdsUnpinnedTabAreaTop);
            this.Controls.Add(this._SystemMonitorThresholdsUnpinnedTabAreaBottom);
            this.Controls.Add(this._SystemMonitorThresholdsUnpinnedTabAreaLeft);
            this.Controls.Add(this._SystemMonitorThresholdsUnpinnedTabAreaRight);
            this.Name = "SystemMonitorThresholds";
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
