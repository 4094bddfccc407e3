/*
 * Hosts the reporting dashboard as a WPF user control. The constructor reads the current theme,
 * time zone and dialog service from the workroom's controller manager, then builds a
 * ReportViewerViewModel with callbacks for opening tile details and showing errors. Initialize
 * subscribes to theme, login-token, time-zone and window-state events and pushes a saved
 * ReportViewerState into the view model; Close detaches those same handlers and disposes the view
 * model, so the two must be called as a pair. Changes to the theme, the time zone or the selected
 * server's login token refresh the detail windows, and full-screen mode hides the details control.
 * BuildState reads the selection and filter back into a new state object for persistence.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.WPF.CustomControls;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Common.CommandApi;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType.resources;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard.List;
using VideoOS.Shared.ServerAPI;
using VideoOS.Common.FluentCommandApi;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.Common.State;
using VideoOS.Utilities;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType
{
    /// <summary>
    /// Interaction logic for ReportViewer.xaml
    /// </summary>
    public partial class ReportViewer : UserControl
    {
        /// <summary>
        /// Last theme seen, compared in the theme handler so that a refresh happens only when the
        /// theme really changes.
        /// </summary>
        private ThemeType _themeType;
        /// <summary>
        /// Last time zone seen, used the same way as _themeType by the time-zone handler.
        /// </summary>
        private TimeZoneInfo _timeZone;
        private readonly ReportViewerViewModel _reportViewerViewModel;
        private readonly IDialogController _dialogController;
        private readonly IControllerManager _controllerManager;
        private readonly IWorkroom _workroom;

        /// <summary>
        /// The state is handed to the view model here, but event subscriptions and site resolution
        /// wait until Initialize, which callers must invoke next.
        /// </summary>
        public ReportViewer([NotNull] IWorkroom workroom, ReportViewerState state)
        {

            workroom.NullCheck(nameof(workroom));

            _dialogController = NotRecommendedIoCUtils.ResolveDependency<IDialogController>(true);
            _controllerManager = workroom.WindowManager.ControllerManager;
            _workroom = workroom;
            _themeType = _controllerManager.ThemeController.Theme;
            _timeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
            _controllerManager.ThemeController.AddWpfControl(this, false);
            // Callbacks that let the view model reach back into this view: opening details for a
            // dashboard tile, and reporting an error message through the dialog controller.
            var functors = new FunctorCollectionBase
            {
                ShowDetailsList = new FunctionObject<IDashboardTileViewModel>(ShowDetailsList),
                ShowErrorDialog = new FunctionObject<string>(ShowErrorDialog)
            };
            // Loads the XAML first; the view model is created afterwards and assigned as
            // DataContext, so bindings resolve against it once it is set.
            InitializeComponent();

            _reportViewerViewModel = new ReportViewerViewModel(_controllerManager, functors, state, new StateHandlerFactory());
            DataContext = _reportViewerViewModel;
        }

        private void CommandBinding_ExecutedHelp(object sender, ExecutedRoutedEventArgs e)
        {
            ApplicationController.ShowHelp(HelpTopic.Reporting);
        }

        /// <summary>
        /// Token changes for servers other than the one currently selected in the view model are
        /// ignored.
        /// </summary>
        private void ServerCommandController_LoginTokenChangedWithServerIdEvent(object sender,
            ServerIdEventArgs e)
        {
            if (e.ServerId == _reportViewerViewModel.SelectedServer)
            {
                RefreshCurrentUi();
            }
        }

        /// <summary>
        /// An event that carries the theme already stored is ignored, so repeated notifications do
        /// not refresh the detail windows again.
        /// </summary>
        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            if (e.NewTheme != _themeType)
            {
                _themeType = e.NewTheme;
                RefreshCurrentUi();
            }
        }

        /// <summary>
        /// Uses Equals on the zone, so re-selecting the same time zone does not trigger a refresh.
        /// </summary>
        private void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
        {
            if (!e.NewTimeZone.Equals(_timeZone))
            {
                _timeZone = e.NewTimeZone;
                RefreshCurrentUi();
            }
        }

        /// <summary>
        /// All three refresh triggers funnel here; the refresh goes through the static
        /// DetailsWindowWrapper rather than through the view model.
        /// </summary>
        private void RefreshCurrentUi()
        {
            DetailsWindowWrapper.RefreshAllDetailWindows();
        }

        /// <summary>
        /// Adds four handlers that Close removes, so each Initialize needs a matching Close to
        /// avoid duplicate handlers. The site is resolved before the state is applied: an empty
        /// SiteId becomes the master server's id, and so does a SiteId for which GetServerInfo
        /// returns null, for example a site that is no longer known. The passed state object is
        /// changed in place.
        /// </summary>
        internal void Initialize(ReportViewerState state)
        {
            _controllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += ServerCommandController_LoginTokenChangedWithServerIdEvent;
            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged += TimeZoneManager_SelectedTimeZoneChanged;
            _workroom.WindowManager.WindowStateChangedEvent += WindowManager_WindowStateChangedEvent;
            if (state.SiteId == Guid.Empty)
            {
                state.SiteId = _controllerManager.ServerCommandController.MasterServerInfo.Id;
            }
            var serverInfo = _controllerManager.ServerCommandController.GetServerInfo(state.SiteId);
            if (serverInfo == null)
            {
                state.SiteId = _controllerManager.ServerCommandController.MasterServerInfo.Id;
            }
            ApplyStatesToUI(state);
        }

        /// <summary>
        /// Full screen hides the details control, and any other window state shows it again.
        /// </summary>
        private void WindowManager_WindowStateChangedEvent(object sender, EventArgs e)
        {
            if (_workroom.WindowManager.WindowState == Controllers.WindowManager.WindowStates.FullScreen)
            {
                _reportViewerViewModel.HideDetailsControl();
            }
            else
            {
                _reportViewerViewModel.ShowDetailsControl();
            }
        }

        /// <summary>
        /// The wait cursor is cleared in the finally block, so it is reset even if ShowDetails
        /// throws; assigning null lets the control fall back to its inherited cursor.
        /// </summary>
        private void ShowDetailsList(IDashboardTileViewModel viewModel)
        {
            if (viewModel == null || _reportViewerViewModel == null)
                return;
            try
            {
                Cursor = Cursors.Wait;
                if (_reportViewerViewModel == null)
                    return;
                _reportViewerViewModel.ShowDetails(viewModel);
            }
            finally
            {
                Cursor = null;
            }
        }

        /// <summary>
        /// The currently active window is used as the owner context of the error message.
        /// </summary>
        private void ShowErrorDialog(string errorMessage)
        {
            _dialogController.ShowMessageAsError(
                Strings.ErrorCaption,
                errorMessage,
                _dialogController.GetWindowContextFromActiveWindow());
        }

        /// <summary>
        /// Detail windows are closed first, then every handler added in Initialize is removed, and
        /// the view model is disposed last.
        /// </summary>
        internal void Close()
        {
            DetailsWindowWrapper.CloseAllDetailWindows();
            _controllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= ServerCommandController_LoginTokenChangedWithServerIdEvent;
            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged -= TimeZoneManager_SelectedTimeZoneChanged;
            _workroom.WindowManager.WindowStateChangedEvent -= WindowManager_WindowStateChangedEvent;
            _reportViewerViewModel.Dispose();
        }

        internal ReportViewerState BuildState()
        {
            var state = new ReportViewerState();
            ApplyStatesFromUI(state);
            return state;
        }

        /// <summary>
        /// Carried only so it can round-trip: ApplyStatesToUI stores it and ApplyStatesFromUI
        /// writes it back, without passing it to the view model.
        /// </summary>
        private string _homePath = String.Empty;

        private void ApplyStatesToUI(ReportViewerState state)
        {
            _homePath = state.HomePath;
            // An empty ServerId leaves the view model's current server selection unchanged.
            if (!state.ServerId.Equals(Guid.Empty))
            {
                _reportViewerViewModel.SelectedServer = state.ServerId;
            }

            _reportViewerViewModel.SetDetailsFilter(state.DetailsFilterType, state.DetailsFilterInstance, state.Name, state.TileType);
        }

        /// <summary>
        /// CurrentPath, SiteId and EnforceOldView are not written here, so BuildState returns them
        /// with whatever values a new ReportViewerState starts with.
        /// </summary>
        private void ApplyStatesFromUI(ReportViewerState state)
        {
            state.HomePath = _homePath;
            state.ServerId = _reportViewerViewModel.SelectedServer;
            // ShowNavigationBar and RefreshOnTokenChange are read from the view model here,
            // although SetDetailsFilter does not take them.
            _reportViewerViewModel.GetDetailsFilter(out Guid filterType, out Guid filterInstance, out string name, out int tileType, out bool showNavigationBar, out bool refreshOnTokenChange);
            state.DetailsFilterType = filterType;
            state.DetailsFilterInstance = filterInstance;
            state.Name = name;
            state.TileType = tileType;
            state.ShowNavigationBar = showNavigationBar;
            state.RefreshOnTokenChange = refreshOnTokenChange;
        }
    }
}
