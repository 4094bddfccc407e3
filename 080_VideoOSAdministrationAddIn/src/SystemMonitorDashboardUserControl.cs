/*
 * Hosts the system monitor dashboard inside an Infragistics docking layout, building a tiles view
 * model whose credential and server lambdas read the current log-on connection each time they run.
 * The constructor checks permissions, lays out the designer controls, then wires the view model's
 * tile provider, data provider and state handler. Activate refreshes all tiles and starts the
 * state handler, and Deactivate stops it, so the two calls are meant to alternate. The picker
 * helpers turn a configurable entity's stored choice XML into a new picker choice with a display
 * string, choosing the camera, camera-group or server picker from the entity's type and instance
 * id. Dispose releases the detail model and the view model and unhooks the pane-caption handler.
 */
using System;
using System.Xml.XPath;
using VideoOS.Common.Integration.Rule;
using VideoOS.Administration.WpfControls;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration.Configuration;
using System.Windows.Forms;
using System.ComponentModel;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.State;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.UI.Common.WPF.Dashboard.List;
using VideoOS.UI.Common.WPF.Dashboard.Types;
using VideoOS.Utilities.Validation;
using static VideoOS.Administration.Client.StaticApp;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// --- Class: SystemMonitorDashboardUserControl  ---
    /// ---------------------------------------------------------------
    /// 
    /// Class to manage the system monitor dashboard
    /// </summary>
    public partial class SystemMonitorDashboardUserControl : SystemMonitorDialogBase
    {
        readonly System.Windows.Forms.Integration.ElementHost _elementHost;
        /// <summary>
        /// Null when the factory returns null; the provider, data provider and state handler fields
        /// below then stay unset as well, and Activate and Deactivate skip them.
        /// </summary>
        readonly VideoOS.UI.Common.WPF.Dashboard.Tiles.DashboardTilesViewModel _viewModel;
        readonly VideoOS.UI.Common.WPF.Dashboard.IDashboardTilesProviderExtended _dashboardTilesProvider;
        readonly VideoOS.UI.Common.WPF.Dashboard.IDashboardDataProviderExtended _dashboardDataProvider;
        readonly ListServersAndCamerasModel _detailModel;
        /// <summary>
        /// Started in Activate and stopped in Deactivate; both calls use null-conditional access
        /// because this stays unset when no view model was created.
        /// </summary>
        private readonly IStateHandler _dashboardTileStateHandler;

        private static IConfigurableEntitySet _configurableEntitySet;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created in InitializeComponent and returned by DockMan; each pane it initializes gets
        /// its caption from DockManager_InitializePane.
        /// </summary>
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private System.Windows.Forms.Panel panel1;
        private Infragistics.Win.UltraWinDock.AutoHideControl _SystemMonitorDashboardUserControlAutoHideControl;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SystemMonitorDashboardUserControlUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SystemMonitorDashboardUserControlUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SystemMonitorDashboardUserControlUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SystemMonitorDashboardUserControlUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;

        /// <summary>
        /// The constructor.
        /// </summary>
        public SystemMonitorDashboardUserControl()
        {
            // The wait cursor covers every step below, including the permission lookups and view
            // model creation, and is restored when the using block ends, also when an exception
            // escapes.
            using (new WaitCursor())
            {
                // Only the validity of this Actions permission lookup matters: its value is
                // discarded, and an invalid result aborts construction with an
                // ApplicationException before InitializeComponent runs.
                HandledVmoAccess.Instance.VmoAccess(() => HandledVmoAccess.Instance.HasPermission(App.VmoClient.ManagementServer.SecuritySection.HasPermissionByActionList, App.LogOnUserIdentity, PermissionType.Actions))
                    .OnInvalidResult(_ => throw new ApplicationException("Unable to determine security rights"));

                InitializeComponent();

                // Unlike the check above, the ShowDashboard permission value is read through
                // Result and is passed to UpdateControl once the view model fields are assigned.
                var userRights = HandledVmoAccess.Instance.VmoAccess(() => HandledVmoAccess.Instance.HasPermission(App.VmoClient.ManagementServer.SecuritySection.HasPermissionByActionList, App.LogOnUserIdentity, PermissionType.ShowDashboard)).Result;
                _elementHost = new System.Windows.Forms.Integration.ElementHost
                {
                    Dock = System.Windows.Forms.DockStyle.Fill,
                    Location = new System.Drawing.Point(0, 0),
                    Name = "_elementHost",
                    Size = new System.Drawing.Size(535, 272)
                };

                // Passing lambdas instead of values means the view model reads ServerManager's
                // ConnectionInfo whenever it invokes them, so a later change of credentials, user,
                // password, domain or address is seen without rebuilding it.
                _viewModel = SystemMonitorViewModel.CreateDashboardTilesViewModel(() => ((IServerLogOn)App.ServerManager).ConnectionInfo.Credentials, () => ((IServerLogOn)App.ServerManager).ConnectionInfo.UserName, () => ((IServerLogOn)App.ServerManager).ConnectionInfo.Password, () => ((IServerLogOn)App.ServerManager).ConnectionInfo.DomainName, () => ((IServerLogOn)App.ServerManager).ConnectionInfo.ServerAddress);
                if (_viewModel != null)
                {
                    _dashboardTilesProvider = _viewModel.DashboardTileProvider as IDashboardTilesProviderExtended;
                    _dashboardDataProvider = _viewModel.DataProvider;
                    // The state handler is obtained from the tile provider rather than built here;
                    // Activate starts it and Deactivate stops it.
                    _dashboardTileStateHandler = _dashboardTilesProvider.CreateStateHandler();
                }

                UpdateControl(userRights);

                // Created last, after UpdateControl; ShowDetailsList updates it and Dispose
                // disposes it.
                _detailModel = new ListServersAndCamerasModel();
            }
        }

        /// <summary>
        /// Add dictionary to wpf detail window
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">The event data.</param>
        private void AddDictionaryToDetailsWindow(object sender, OpenedWindow e)
        {
            // Pack URI to a XAML resource dictionary in the WpfControls assembly; merging it into
            // the opened window's resources lets that window resolve the shared styles. Each call
            // adds a new dictionary, so handling the same window twice merges it twice.
            var themeUri = new Uri("pack://application:,,,/VideoOS.Administration.WpfControls;component/Themes/DefaultStyleDictionary.xaml", UriKind.Absolute);
            System.Windows.ResourceDictionary themeDictionary = new System.Windows.ResourceDictionary { Source = themeUri };
            e.Window.Resources.MergedDictionaries.Add(themeDictionary);
        }

        /// <summary>
        /// Returns the ToolbarManager (override)
        /// </summary>
        /// <value>The toolbar manager.</value>
        public override object ToolbarManager => null;

        /// <summary>
        /// Returns the docking manager
        /// </summary>
        /// <value>The dock man.</value>
        public override object DockMan => DockManager;

        /// <summary>
        /// Gets the help topic (override)
        /// </summary>
        /// <value>The help topic.</value>
        public override string HelpTopic => "NAV_SystemMonitor";

        /// <summary>
        /// Show a particular customization help topic
        /// </summary>
        /// <param name="topic">The specific topic</param>
        private void ShowCustomizeHelp(string topic)
        {
            // A null or empty topic returns without opening help.
            if (String.IsNullOrEmpty(topic)) return;
            CorporateHelp.Instance.ShowHelpTopic(topic);
        }

        private void ShowDetailsList(VideoOS.UI.Common.WPF.IDashboardTileViewModel viewModel)
        {
            using (new WaitCursor())
            {
                // The update runs under a wait cursor, on the model created in the constructor and
                // disposed in Dispose.
                _detailModel.Update(viewModel);
            }
        }

        /// <summary>
        /// The method for showing the picker.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>the picked choice</returns>
        private VideoOS.UI.Common.WPF.IPickerChoice ShowPicker(IConfigurableEntity entity)
        {
            // The entity is validated before any of its members are read.
            entity.NullCheck("");

            VideoOS.UI.Common.WPF.IPickerChoice picked = null;

            // Order matters: the single-camera type is tested first, then the single-camera-group
            // type, and only then does an entity with a non-empty instance id get the server
            // picker. An entity of neither type whose InstanceId is Guid.Empty falls through, and
            // the method returns null.
            if (entity.TypeId.Equals(SystemsDashboardExtensions.SingleCameraType))
            {
                picked = ShowCameraPicker(entity);
                // The camera pickers leave SelectionType unset, so it is filled in here; the
                // server picker sets its own from the picker's selection types.
                picked.SelectionType = CameraGroupings.SingleCamera;
            }
            else if (entity.TypeId.Equals(SystemsDashboardExtensions.SingleCameraGroupType))
            {
                picked = ShowCameraGroupPicker(entity);
                picked.SelectionType = CameraGroupings.SingleCameraGroup;
            }
            else if (!entity.InstanceId.Equals(Guid.Empty))
            {
                picked = ShowServerPicker(entity);
            }

            return picked;
        }

        /// <summary>
        /// Shows the server picker.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        private static VideoOS.UI.Common.WPF.IPickerChoice ShowServerPicker(IConfigurableEntity entity)
        {
            var picker = new PickerServer(SystemsDashboardExtensions.SupportedServerTypes());
            // The entity's stored choice XML seeds the picker, which returns the new choice
            // string.
            var choice = picker.GetChoice(entity.PickerChoice.ChoiceXml, true, false, false);
            choice.NullCheck("");

            // An empty choice gets an empty display string without asking the picker to format it.
            var value = string.IsNullOrEmpty(choice) ? String.Empty : picker.GetDisplayString(choice);
            var dict = picker.GetSelectionTypes(choice);
            dict.NullCheck("");
            // SelectionType takes the Value of the first entry the dictionary enumerates, or
            // Guid.Empty when it has none; for example, a dictionary whose first entry maps to
            // guid G gives G.
            var newId = new VideoOS.UI.Common.WPF.PickerChoice { ChoiceXml = choice, DisplayString = value, SelectionType = dict.Count == 0 ? Guid.Empty : System.Linq.Enumerable.First(dict).Value };

            return newId;
        }

        /// <summary>
        /// Shows the camera picker.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        private VideoOS.UI.Common.WPF.IPickerChoice ShowCameraPicker(IConfigurableEntity entity)
        {
            // Single-device selection over camera device types; the configuration manager is read
            // directly here, while ShowCameraGroupPicker reads it through VmoAccess.
            var picker = new PickerDevices(((IServerConfiguration)App.ServerManager).OfflineConfigurationManager, ImageList,
                PickerParameterDevices.CameraDevices.DeviceTypes, false, false, SelectionType.SingleDevice,
                false);
            var choice = picker.GetChoice(entity.PickerChoice.ChoiceXml);
            choice.NullCheck("");

            var value = string.IsNullOrEmpty(choice) ? String.Empty : picker.GetDisplayString(choice);

            var newId = new VideoOS.UI.Common.WPF.PickerChoice { ChoiceXml = choice, DisplayString = value };

            return newId;
        }

        /// <summary>
        /// Shows the camera group picker.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        private VideoOS.UI.Common.WPF.IPickerChoice ShowCameraGroupPicker(IConfigurableEntity entity)
        {
            var configManager = HandledVmoAccess.Instance.VmoAccess(() => ((IServerConfiguration)App.ServerManager).OfflineConfigurationManager);

            // Same picker as in ShowCameraPicker except for SingleGroup selection;
            // configManager.Result is the value obtained through the VmoAccess wrapper.
            var picker = new PickerDevices(configManager.Result, ImageList, PickerParameterDevices.CameraDevices.DeviceTypes, false, false, SelectionType.SingleGroup, false);

            var choice = picker.GetChoice(entity.PickerChoice.ChoiceXml);
            choice.NullCheck("");

            var value = string.IsNullOrEmpty(choice) ? String.Empty : picker.GetDisplayString(choice);

            var newId = new VideoOS.UI.Common.WPF.PickerChoice { ChoiceXml = choice, DisplayString = value };

            return newId;
        }

        public override void Activate(NavigationItem item)
        {
            // The base activation runs before the tiles are refreshed and state tracking starts.
            base.Activate(item);

            if (_dashboardTilesProvider != null)
            {
                // UpdateCategory.All asks for every category to be refreshed each time the page is
                // activated.
                _dashboardTilesProvider.Refresh(VideoOS.UI.Common.WPF.Dashboard.UpdateCategory.All);
            }

            // Started only after the refresh; Deactivate stops it.
            _dashboardTileStateHandler?.Start();
        }

        public override void Deactivate()
        {
            base.Deactivate();

            using (new WaitCursor())
            {
                // Stopping runs under a wait cursor, after the base deactivation, as the
                // counterpart to Start in Activate.
                _dashboardTileStateHandler?.Stop();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Managed members are released only when disposing is true; the designer container
                // goes first, then the detail model and the view model.
                components?.Dispose();
                _detailModel?.Dispose();
                _viewModel?.Dispose();
            }
            base.Dispose(disposing);
            // The handler is removed after base disposal; DockManager is null when the
            // constructor threw before InitializeComponent, so it is checked first.
            if (DockManager != null)
            {
                DockManager.InitializePane -= DockManager_InitializePane;
            }
        }

        /// <summary>
        /// Raised by DockManager for each pane it initializes; subscribed in InitializeComponent
        /// and removed in Dispose.
        /// </summary>
        private void DockManager_InitializePane(object sender, Infragistics.Win.UltraWinDock.InitializePaneEventArgs e)
        {
            // The caption comes from DashboardResources, so the pane shows the resource text
            // rather than the designer literal.
            e.Pane.Text = DashboardResources.SystemMonitorDashboardPaneCaption;
        }

        #region Windows Form Designer generated code

        #pragma warning disable CS0168
   /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane((Infragistics.Win.UltraWinDock.DockedLocation)1, new System.Guid("41bd6927-a404-4756-9c24-e8f0ed5ac4df"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("6ea9e1a0-dd42-47b3-94db-fa63e2c1400d"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("41bd6927-a404-4756-9c24-e8f0ed5ac4df"), -1);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            panel1 = new System.Windows.Forms.Panel();
            DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            DockManager.InitializePane += new Infragistics.Win.UltraWinDock.InitializePaneEventHandler(this.DockManager_InitializePane);
            _SystemMonitorDashboardUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _SystemMonitorDashboardUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _SystemMonitorDashboardUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _SystemMonitorDashboardUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _SystemMonitorDashboardUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.SuspendLayout();
            //
            // panel1
            //
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 18);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(480, 365);
            this.panel1.TabIndex = 0;
            //
            // DockManager
            //
            dockableControlPane1.Control = this.panel1;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(91, 3, 326, 262);
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            dockableControlPane1.Text = "System monitor dashboard";
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(480, 383);
            dockAreaPane1.UnfilledSize = new System.Drawing.Size(100, 100);
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1});
            this.DockManager.DragWindowStyle = (Infragistics.Win.UltraWinDock.DragWindowStyle)3;
            this.DockManager.HostControl = this;
            this.DockManager.WindowStyle = (Infragistics.Win.UltraWinDock.WindowStyle)7;
            this.DockManager.LayoutStyle = (Infragistics.Win.UltraWinDock.DockAreaLayoutStyle)1;
            this.DockManager.ShowCloseButton = false;
            this.DockManager.ShowDisabledButtons = false;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackGradientStyle = (Infragistics.Win.GradientStyle)3;
            this.DockManager.SplitterBarAppearance = appearance2;
            //
            // _SystemMonitorDashboardUserControlUnpinnedTabAreaLeft
            //
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaLeft.Name = "_SystemMonitorDashboardUserControlUnpinnedTabAreaLeft";
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaLeft.Owner = this.DockManager;
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 383);
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaLeft.TabIndex = 0;
            //
            // _SystemMonitorDashboardUserControlUnpinnedTabAreaRight
            //
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaRight.Location = new System.Drawing.Point(480, 0);
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaRight.Name = "_SystemMonitorDashboardUserControlUnpinnedTabAreaRight";
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaRight.Owner = this.DockManager;
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 383);
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaRight.TabIndex = 1;
            //
            // _SystemMonitorDashboardUserControlUnpinnedTabAreaTop
            //
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaTop.Name = "_SystemMonitorDashboardUserControlUnpinnedTabAreaTop";
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaTop.Owner = this.DockManager;
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaTop.Size = new System.Drawing.Size(480, 0);
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaTop.TabIndex = 2;
            //
            // _SystemMonitorDashboardUserControlUnpinnedTabAreaBottom
            //
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 383);
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaBottom.Name = "_SystemMonitorDashboardUserControlUnpinnedTabAreaBottom";
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaBottom.Owner = this.DockManager;
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaBottom.Size = new System.Drawing.Size(480, 0);
            this._SystemMonitorDashboardUserControlUnpinnedTabAreaBottom.TabIndex = 3;
            //
            // _SystemMonitorDashboardUserControlAutoHideControl
            //
            this._SystemMonitorDashboardUserControlAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SystemMonitorDashboardUserControlAutoHideControl.Location = new System.Drawing.Point(0, 0);
            this._SystemMonitorDashboardUserControlAutoHideControl.Name = "_SystemMonitorDashboardUserControlAutoHideControl";
            this._SystemMonitorDashboardUserControlAutoHideControl.Owner = this.DockManager;
            this._SystemMonitorDashboardUserControlAutoHideControl.Size = new System.Drawing.Size(0, 0);
            this._SystemMonitorDashboardUserControlAutoHideControl.TabIndex = 4;
            //
            // windowDockingArea1
            //
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea1.Location = new System.Drawing.Point(0, 0);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.DockManager;
            this.windowDockingArea1.Size = new System.Drawing.Size(480, 383);
            this.windowDockingArea1.TabIndex = 5;
            //
            // dockableWindow1
            //
            this.dockableWindow1.Controls.Add(this.panel1);
            this.dockableWindow1.Location = new System.Drawing.Point(0, 0);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.DockManager;
            this.dockableWindow1.Size = new System.Drawing.Size(480, 383);
            this.dockableWindow1.TabIndex = 6;
            //
            // SystemMonitorDashboardUserControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._SystemMonitorDashboardUserControlAutoHideControl);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._SystemMonitorDashboardUserControlUnpinnedTabAreaTop);
            this.Controls.Add(this._SystemMonitorDashboardUserControlUnpinnedTabAreaBottom);
            this.Controls.Add(this._SystemMonitorDashboardUserControlUnpinnedTabAreaLeft);
            this.Controls.Add(this._SystemMonitorDashboardUserControlUnpinnedTabAreaRight);
            this.Name = "SystemMonitorDashboardUserControl";
            this.Size = new System.Drawing.Size(480, 383);
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
#pragma warning restore CS0168

        #endregion
    }
}
