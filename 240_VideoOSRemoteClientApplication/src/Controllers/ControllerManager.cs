/*
 * Builds the set of controllers that serve one client window and keeps Smart Wall monitor state in
 * step with what the user does in that window. The constructor always creates the application,
 * workspace, live, browse, audio, digital zoom and smart search controllers. Only on the
 * non-detached path does it also create the theme, server command, multi-window, client message
 * and PTZ session controllers. The Build methods create detached, embedded and export managers
 * that share those controllers, and the application controller's managers, with this one. Event
 * handlers forward workspace, playback mode and playback time changes to the monitor view state
 * while a Smart Wall view is selected, and they keep the smart search grid and digital zoom from
 * both staying active on the selected camera. Close unhooks the handlers and closes the
 * controllers, and Dispose releases the PTZ session controller if this manager created it.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Xml.Serialization;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.Helpers;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Items;
using VideoOS.RemoteClient.Application.UserSetup;
using VideoOS.RemoteClient.Application.UserSetup.Setup;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.UI.Common.Forms;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// The debugger shows the per-instance id together with the window number and role flags, which
    /// tells apart the main, detached and embedded managers that exist at the same time.
    /// </summary>
    [DebuggerDisplay("ControllerManager:{_instanceId} wnd#:{WindowNumber} isMain:{IsMainControllerManager} isDetached:{IsDetachedControllerManager}")]
    public class ControllerManager : IControllerManager, IDisposable
    {
        /// <summary>
        /// Created first in the constructor for every manager, because several controllers are
        /// built with a reference to it or to this manager.
        /// </summary>
        protected IApplicationController _applicationController;
        protected LiveController _liveController;
        protected BrowseController _browseController;
        protected AudioController _audioController;
        protected WorkSpaceController _workSpaceController;
        protected ThemeController _themeController;
        protected DigitalZoomController _digitalZoomController;
        protected ServerCommandController _serverCommandController;
        protected SmartSearchController _smartSearchController;
        protected MultiWindowController _multiWindowController;
        protected ServiceChannelController _serviceChannelController;
        protected ClientMessageController _clientMessageController;
        protected PtzSessionController _ptzSessionController;
        /// <summary>
        /// Not set by the constructor; DetachedControllerManager sets it to true, and the export
        /// and embedded builders set it back to false.
        /// </summary>
        protected bool _isDetachedControllerManager;
        /// <summary>
        /// Set only in the non-detached constructor branch, where this manager creates the PTZ
        /// session controller; Dispose checks it.
        /// </summary>
        private readonly bool _ownsPtzSessionController;

        /// <summary>
        /// Set to true only by BuildControllerManagerForEmbeddedView; it feeds
        /// IsEmbeddedViewControllerManager and IsMainControllerManager.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Keep current coding style")]
        protected bool _isEmbeddedViewControllerManager;

        /// <summary>
        /// Set to true only by BuildControllerManagerForExportDialog.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Keep current coding style")]
        protected bool _isExportControllerManager;

        /// <summary>
        /// Manage ViewState
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkSpaceControllerOnWorkSpaceChangeCompletedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            // The sender is cast to the concrete WorkSpaceController to read the workspace that
            // just became active; the event args supply only the IsFromLocalSource flag.
            WorkSpaceController workSpaceController = (WorkSpaceController)sender;
            View currentView = GetCurrentView();
            if (currentView.ViewType == View.ViewTypes.SmartWall)
            {
                // The monitor is looked up from the selected view's id. The target carries the
                // monitor's parent id, the monitor id and the local-source flag, so the workspace
                // is stored for that one monitor.
                Monitor monitor = ApplicationController.VideoWallManager.GetMonitorByViewId(currentView.Id);
                MonitorViewState.SetWorkspace(new MonitorViewStateTarget(this, monitor.Parent.Id, monitor.Id, e.IsFromLocalSource), workSpaceController.WorkSpace.Id);
            }
        }

        /// <summary>
        /// Manage ViewState
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowseControllerOnPlaybackModeChangedEvent(object sender, BrowseController.PlaybackModeEventArgs e)
        {
            // Same pattern as the workspace handler: only for a Smart Wall view, the playback mode
            // from the event is stored for the view's monitor.
            View currentView = GetCurrentView();
            if (currentView.ViewType == View.ViewTypes.SmartWall)
            {
                Monitor monitor = ApplicationController.VideoWallManager.GetMonitorByViewId(currentView.Id);
                MonitorViewState.SetPlaybackMode(new MonitorViewStateTarget(this, monitor.Parent.Id, monitor.Id, e.IsFromLocalSource), e.PlaybackMode);
            }
        }

        /// <summary>
        /// Manage ViewState
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowseControllerOnBrowseSeekEvent(object sender, EventArgs e)
        {
            View currentView = GetCurrentView();
            if (currentView.ViewType != View.ViewTypes.SmartWall)
            {
                return;
            }

            // Several browse events share this handler. Args that are not SitedEventArgs carry no
            // source flag, so the change counts as local by default.
            bool isFromLocalSource = true;
            if (e is BrowseController.SitedEventArgs eventArgs)
            {
                isFromLocalSource = eventArgs.IsFromLocalSource;
            }

            // PlaybackNavigate gets BrowseTime and PlaybackSpeed read from the browse controller
            // when the event is handled, not values carried by the event.
            Monitor monitor = ApplicationController.VideoWallManager.GetMonitorByViewId(currentView.Id);
            MonitorViewStateTarget monitorViewStateTarget = new MonitorViewStateTarget(this, monitor.Parent.Id, monitor.Id, isFromLocalSource);
            MonitorViewState.PlaybackNavigate(monitorViewStateTarget, BrowseController.BrowseTime, BrowseController.PlaybackSpeed);
        }

        /// <summary>
        /// Manage ViewState
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowseControllerOnHighFrequencyBrowseTimeChangedEvent(object sender, BrowseController.TimeEventArgs e)
        {
            View currentView = GetCurrentView();
            if (currentView.ViewType != View.ViewTypes.SmartWall)
            {
                return;
            }

            // TimeEventArgs is assigned straight to a SitedEventArgs variable, so it derives from
            // that type. The null check covers a raise with null args, which is then treated as
            // local.
            bool isFromLocalSource = true;
            BrowseController.SitedEventArgs eventArgs = e;
            if (eventArgs != null)
            {
                isFromLocalSource = eventArgs.IsFromLocalSource;
            }

            Monitor monitor = ApplicationController.VideoWallManager.GetMonitorByViewId(currentView.Id);
            MonitorViewStateTarget monitorViewStateTarget = new MonitorViewStateTarget(this, monitor.Parent.Id, monitor.Id, isFromLocalSource);
            MonitorViewState.PlaybackNavigate(monitorViewStateTarget, BrowseController.BrowseTime, BrowseController.PlaybackSpeed);
        }

        /// <summary>
        /// Manage ViewState
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowseControllerOnTimeSelection(object sender, EventArgs e)
        {
            View currentView = GetCurrentView();
            if (currentView.ViewType != View.ViewTypes.SmartWall)
            {
                return;
            }

            Monitor monitor = ApplicationController.VideoWallManager.GetMonitorByViewId(currentView.Id);
            // The local-source flag is always true here; the plain EventArgs are not inspected.
            MonitorViewStateTarget monitorViewStateTarget = new MonitorViewStateTarget(this, monitor.Parent.Id, monitor.Id, true);
            MonitorViewState.PlaybackNavigate(monitorViewStateTarget, BrowseController.BrowseTime, BrowseController.PlaybackSpeed);
        }

        /// <summary>
        /// Manage ViewState
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="selectedViewChangedEventArgs"></param>
        private void ApplicationControllerOnSelectedViewChangedEvent(object sender, ApplicationController.SelectedViewChangedEventArgs selectedViewChangedEventArgs)
        {
            // A null view is replaced with View.NotAnObject so ViewType can be read without a null
            // check; the old view gets the same treatment below.
            View selectedView = selectedViewChangedEventArgs.View ?? View.NotAnObject;
            // For a Smart Wall view, the browse controllers are first arranged for the new and
            // previous views, and then the monitor's stored state is applied to this manager. Both
            // calls need the concrete ApplicationController type, so the interface reference is
            // cast.
            if (selectedView.ViewType == View.ViewTypes.SmartWall)
            {
                ((ApplicationController)ApplicationController).OrchestrateBrowseControllers(selectedView, selectedViewChangedEventArgs.OldView ?? View.NotAnObject);

                Monitor monitor = ApplicationController.VideoWallManager.GetMonitorByViewId(selectedView.Id);
                ((ApplicationController)ApplicationController).ApplySmartWallMonitorStateFrom(monitor, this);
            }
        }

        private View GetCurrentView()
        {
            // Returns View.NotAnObject instead of null, so the view state handlers can read
            // ViewType directly.
            View currentView = ApplicationController.SelectedView ?? View.NotAnObject;
            return currentView;
        }

        public Guid ViewStateUID
        {
            // The id depends on WindowNumber passed to the multi-window controller; export and
            // embedded managers pass -1.
            get => MultiWindowController.GetWindowId(WindowNumber);
        }

        /// <summary>
        /// Only used for debugging purposes
        /// </summary>
        public string _instanceId =  DebugHelper.InstanceId(typeof(ControllerManager));

        /// <summary>
        /// The isDetachedControllerManager argument only decides which controllers are created
        /// here; it does not set _isDetachedControllerManager. With true, the theme, server
        /// command, multi-window, client message and PTZ session controllers stay null until
        /// DetachedControllerManager assigns the parent's instances.
        /// </summary>
        public ControllerManager(bool isDetachedControllerManager)
        {
            // These are defaults: the export and embedded builders later set WindowNumber to -1
            // and reset IsSingleWorkspaceController.
            WindowNumber = 1;
            IsSingleWorkspaceController = false;

            _applicationController = new ApplicationController(this);
            if (!isDetachedControllerManager)
            {
                // These controllers are created once per non-detached manager; the Build methods
                // hand these same instances to the managers they create.
                _themeController = new ThemeController();
                _serverCommandController = new ServerCommandController(this);
                _multiWindowController = new MultiWindowController(this);
                _clientMessageController = new ClientMessageController(this);
                // The PTZ session controller needs the server command controller, so it is created
                // after it, and ownership is recorded for Dispose.
                _ptzSessionController = new PtzSessionController(_applicationController, _serverCommandController);
                _ownsPtzSessionController = true;
            }
            _workSpaceController = new WorkSpaceController(this);
            _liveController = new LiveController(this);
            _browseController = new BrowseController(this);
            // Must run after the workspace and browse controllers exist, because
            // SubscribeForViewStateEvents returns without subscribing anything if either is null.
            SubscribeForViewStateEvents();
            _audioController = new AudioController(_applicationController);
            _digitalZoomController = new DigitalZoomController(this);
            _smartSearchController = new SmartSearchController();

            // Close removes these four subscriptions; it removes WorkspaceChanging only if the
            // workspace controller is still set.
            _workSpaceController.WorkspaceChanging += _workSpaceController_WorkspaceChanging;
            _applicationController.SelectedViewItemChangedEvent += _applicationController_SelectedViewItemChangedEvent;
            _digitalZoomController.CurrentDigitalZoomRectangleChangedEvent += _digitalZoomController_CurrentDigitalZoomRectangleChangedEvent;
            _smartSearchController.ShowGridChangedEvent += _smartSearchController_ShowGridChangedEvent;
        }

        /// <summary>
        /// Stops the PTZ session when the workspace being switched to is the playback workspace. It
        /// starts the session for any other workspace, and also when the args carry no workspace
        /// item. The cancel args are never used to cancel.
        /// </summary>
        private void _workSpaceController_WorkspaceChanging(object sender, WorkSpaceItemCancelEventArgs e)
        {
            // don't do this for playback workspace
            if (e.WorkSpaceItem != null && (e.WorkSpaceItem.Id == WorkSpaceController.WsPlaybackId))
            {
                _ptzSessionController.Stop();
            }
            else
            {
                _ptzSessionController.Start();
            }
        }

        private void _applicationController_SelectedViewItemChangedEvent(object sender, ApplicationController.SelectedViewItemChangedEventArgs e)
        {
            // Selecting a camera that already has an active digital zoom hides the smart search
            // grid, so the grid does not stay shown over a zoomed camera.
            if (IsBothSmartSearchAndDigitalZoomEnabledForSelectedCamera())
                _smartSearchController.ShowGrid = false;
        }

        private void _smartSearchController_ShowGridChangedEvent(object sender, EventArgs e)
        {
            // Showing the grid on a zoomed camera replaces that camera's zoom rectangle with a
            // newly constructed DigitalZoomRectangle. The cast holds because the check has just
            // confirmed that the selected item is a CameraViewItem.
            if (IsBothSmartSearchAndDigitalZoomEnabledForSelectedCamera())
                _digitalZoomController.SetCurrentDigitalZoomRectangle((CameraViewItem)_applicationController.SelectedViewItem, new DigitalZoomController.DigitalZoomRectangle());
        }

        private void _digitalZoomController_CurrentDigitalZoomRectangleChangedEvent(object sender, DigitalZoomController.CurrentDigitalZoomRectangleChangedEventArgs e)
        {
            // Zooming the selected camera while the grid is shown hides the grid. Once ShowGrid is
            // false the check returns false, so the three handlers stop reacting to each other.
            if (IsBothSmartSearchAndDigitalZoomEnabledForSelectedCamera())
                _smartSearchController.ShowGrid = false;
        }

        /// <summary>
        /// Pairs with UnsubscribeFromViewStateEvents, which removes exactly these handlers. Calling
        /// it twice without unsubscribing adds each handler twice, so each event then writes the
        /// Smart Wall state twice.
        /// </summary>
        internal void SubscribeForViewStateEvents()
        {
            // subscribe to controller events and update view state
            if (_workSpaceController == null || _browseController == null)
            {
                return;
            }

            _workSpaceController.WorkspaceChangeCompleted += WorkSpaceControllerOnWorkSpaceChangeCompletedEvent;
            _browseController.PlaybackModeChangedEvent += BrowseControllerOnPlaybackModeChangedEvent;
            // All seek-type events, including speed changes, share one handler that records the
            // browse controller's current time and speed.
            _browseController.BrowseBeginEvent += BrowseControllerOnBrowseSeekEvent;
            _browseController.BrowseEndEvent += BrowseControllerOnBrowseSeekEvent;
            _browseController.BrowseGotoEvent += BrowseControllerOnBrowseSeekEvent;
            _browseController.BrowseNextEvent += BrowseControllerOnBrowseSeekEvent;
            _browseController.BrowseNextSequenceEvent += BrowseControllerOnBrowseSeekEvent;
            _browseController.BrowsePreviousEvent += BrowseControllerOnBrowseSeekEvent;
            _browseController.BrowsePreviousSequenceEvent += BrowseControllerOnBrowseSeekEvent;
            _browseController.PlaybackSpeedChangedEvent += BrowseControllerOnBrowseSeekEvent;
            _browseController.HighFrequencyBrowseTimeChangedEvent += BrowseControllerOnHighFrequencyBrowseTimeChangedEvent;
            _browseController.TimeSelection += BrowseControllerOnTimeSelection;
            _applicationController.SelectedViewChangedEvent += ApplicationControllerOnSelectedViewChangedEvent;
        }

        public void Close()
        {
            // Handlers are removed before the controllers are closed, so events raised while
            // closing do not reach this manager. The multi-window controller can be the instance
            // shared with the parent or with other managers, so Stop acts on that shared object.
            // Close does not dispose the PTZ session controller; Dispose does that.
            UnsubscribeFromViewStateEvents();
            _applicationController.SelectedViewItemChangedEvent -= _applicationController_SelectedViewItemChangedEvent;
            _digitalZoomController.CurrentDigitalZoomRectangleChangedEvent -= _digitalZoomController_CurrentDigitalZoomRectangleChangedEvent;
            _smartSearchController.ShowGridChangedEvent -= _smartSearchController_ShowGridChangedEvent;
            this.MultiWindowController.Stop();
            if (_workSpaceController != null)
            {
                _workSpaceController.WorkspaceChanging -= _workSpaceController_WorkspaceChanging;
                _workSpaceController.Close();
            }

            if (_browseController != null)
            {
                _browseController.Close();
            }

            if (_applicationController != null)
            {
                // Clears only this application controller's reference; detached managers were
                // given the same configuration object and keep their own reference.
                _applicationController.Configuration = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the PTZ session controller is disposed here. Detached managers hold the same
        /// instance, so only the manager that created it disposes it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path does work. The field is set to null whether or not this
            // manager owns the controller, so later calls skip the block.
            if (disposing)
            {
                if (_ptzSessionController != null)
                {
                    if (_ownsPtzSessionController)
                        _ptzSessionController.Dispose();
                    _ptzSessionController = null;
                }
            }
        }

        internal void UnsubscribeFromViewStateEvents()
        {
            // Each group is null-checked, so this also runs on a partly built manager; removing a
            // handler that was never added has no effect.
            if (_workSpaceController != null)
            {
                _workSpaceController.WorkspaceChangeCompleted -= WorkSpaceControllerOnWorkSpaceChangeCompletedEvent;
            }

            if (_browseController != null)
            {
                _browseController.PlaybackModeChangedEvent -= BrowseControllerOnPlaybackModeChangedEvent;
                _browseController.BrowseBeginEvent -= BrowseControllerOnBrowseSeekEvent;
                _browseController.BrowseEndEvent -= BrowseControllerOnBrowseSeekEvent;
                _browseController.BrowseGotoEvent -= BrowseControllerOnBrowseSeekEvent;
                _browseController.BrowseNextEvent -= BrowseControllerOnBrowseSeekEvent;
                _browseController.BrowseNextSequenceEvent -= BrowseControllerOnBrowseSeekEvent;
                _browseController.BrowsePreviousEvent -= BrowseControllerOnBrowseSeekEvent;
                _browseController.BrowsePreviousSequenceEvent -= BrowseControllerOnBrowseSeekEvent;
                _browseController.PlaybackSpeedChangedEvent -= BrowseControllerOnBrowseSeekEvent;
                _browseController.HighFrequencyBrowseTimeChangedEvent -= BrowseControllerOnHighFrequencyBrowseTimeChangedEvent;
                _browseController.TimeSelection -= BrowseControllerOnTimeSelection;
            }

            if (_applicationController != null)
            {
                _applicationController.SelectedViewChangedEvent -= ApplicationControllerOnSelectedViewChangedEvent;
            }
        }

        /// <summary>
        /// Returns an instance of an IApplicationController.
        /// </summary>
        public IApplicationController ApplicationController
        {
            get { return _applicationController; }
        }

        /// <summary>
        /// Returns an instance of a LiveController.
        /// </summary>
        public LiveController LiveController
        {
            get { return _liveController; }
        }

        /// <summary>
        /// Returns an instance of a BrowseController.
        /// </summary>
        public BrowseController BrowseController
        {
            get { return _browseController; }
        }

        /// <summary>
        /// Returns an instance of a AudioController.
        /// </summary>
        public AudioController AudioController
        {
            get { return _audioController; }
        }

        /// <summary>
        /// Returns an instance of a WorkSpaceController.
        /// </summary>
        public WorkSpaceController WorkSpaceController
        {
            get { return _workSpaceController; }
        }

        /// <summary>
        /// Returns an instance of a ThemeController.
        /// </summary>
        public ThemeController ThemeController
        {
            get
            {
                return _themeController;
            }

            private set
            {
                _themeController = value;
                // Besides the field, the setter publishes the theme controller to the static
                // PreConfigureHandler hooks of Utils and DialogException. Every manager that
                // assigns through this setter overwrites those shared statics.
                Utils.PreConfigureHandler = value;
                DialogException.PreConfigureHandler = value;
            }
        }

        /// <summary>
        /// Returns an instance of a DigitalZoomController.
        /// </summary>
        public DigitalZoomController DigitalZoomController
        {
            get { return _digitalZoomController; }
        }

        /// <summary>
        /// Returns an instance of a ServerCommandController.
        /// </summary>
        public ServerCommandController ServerCommandController
        {
            get { return _serverCommandController; }
        }

        /// <summary>
        /// Returns an instance of a SmartSearchController.
        /// </summary>
        public SmartSearchController SmartSearchController
        {
            get { return _smartSearchController; }
        }

        /// <summary>
        /// Returns an instance of a MultiWindowController.
        /// </summary>
        public MultiWindowController MultiWindowController
        {
            get { return _multiWindowController; }
        }

        public ServiceChannelController ServiceChannelController
        {
            // Not created by this class; it is assigned from outside and copied by reference into
            // managers built by DetachedControllerManager.
            get { return _serviceChannelController; }
            set { _serviceChannelController = value; }
        }

        /// <summary>
        /// Returns an instance of a ClientMessageController.
        /// </summary>
        public ClientMessageController ClientMessageController
        {
            get { return _clientMessageController; }
        }

        public PtzSessionController PtzSessionController
        {
            get { return _ptzSessionController; }
            // The private setter is used by DetachedControllerManager to share the parent's PTZ
            // session controller.
            private set { _ptzSessionController = value; }
        }

        /// <summary>
        /// Returns true if this this ControllerManager is the detached controller and is associated with a detached view.
        /// </summary>
        public bool IsDetachedControllerManager
        {
            get { return _isDetachedControllerManager; }
        }

        /// <summary>
        /// Returns true if instantiated to create a view to display in another application.
        /// </summary>
        public bool IsEmbeddedViewControllerManager
        {
            get { return _isEmbeddedViewControllerManager; }
        }

        /// <summary>
        /// ControllerManager created to display view in an export application, thus should not store configuration information.
        /// </summary>
        public bool IsExportControllerManager
        {
            get { return _isExportControllerManager; }
        }

        /// <summary>
        /// Returns true if this ControllerManager is not associated with a detached view or embedded view thus is the Main ControllerManager.
        /// </summary>
        public bool IsMainControllerManager
        {
            // Checks only the detached and embedded flags.
            get { return !IsDetachedControllerManager && !IsEmbeddedViewControllerManager; }
        }

        /// <summary>
        /// Returns the zero-based window number.  Window 0 is the main window.  -1 windows not associated with the main client window.
        /// </summary>
        public int WindowNumber { get; set; }

        /// <summary>
        /// Returns if this ControllerManager has only one workspace
        /// </summary>
        public bool IsSingleWorkspaceController { get; set; }

        /// <summary>
        /// Returns the monitor view state which is used for Smart Wall monitor view.
        /// </summary>
        public IMonitorViewState MonitorViewState
        {
            get
            {
                // Reads through the multi-window controller, which detached, embedded and export
                // managers share with the manager that built them. On a manager constructed with
                // isDetachedControllerManager true it stays null until DetachedControllerManager
                // assigns it.
                return _multiWindowController.MonitorViewState;
            }
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the public ViewStateUID.
        /// </summary>
        Guid IControllerManager.ViewStateUID => this.ViewStateUID;

        /// <summary>
        /// Returns a new instance of IControllerManager used for Export.   The newly created IControllerManager must keep all visible instance data initialized properly,
        /// so that Export works as expected.   Any data initialized or changed for this ControllerManager needs to do the same for the detached
        /// ControllerManager.
        /// </summary>
        /// <returns></returns>
        public IControllerManager BuildControllerManagerForExportDialog()
        {
            // Starts from a fully wired detached manager, clears the detached and embedded flags,
            // marks it as export and sets window number -1. Unlike detached and embedded managers,
            // it then gets its own client message controller instead of the parent's.
            ControllerManager controllerManager = DetachedControllerManager();
            controllerManager._isDetachedControllerManager = false;
            controllerManager._isEmbeddedViewControllerManager = false;
            controllerManager.IsSingleWorkspaceController = false;
            controllerManager._isExportControllerManager = true;
            controllerManager.WindowNumber = -1;

            // ensure client messages are lined up for export window
            controllerManager._clientMessageController = new ClientMessageController(controllerManager);

            return controllerManager;
        }

        /// <summary>
        /// Returns a new instance of IControllerManager used for Embedded View.   The newly created IControllerManager must keep all visible instance data initialized properly,
        /// so that Embedded View works as expected.   Any data initialized or changed for this ControllerManager needs to do the same for the detached
        /// ControllerManager.
        /// </summary>
        /// <returns></returns>
        public IControllerManager BuildControllerManagerForEmbeddedView()
        {
            // Same starting point as the export builder, but it keeps the parent's client message
            // controller and leaves the export flag false.
            ControllerManager controllerManager = DetachedControllerManager();
            controllerManager._isDetachedControllerManager = false;
            controllerManager._isEmbeddedViewControllerManager = true;
            controllerManager.IsSingleWorkspaceController = false;
            controllerManager.WindowNumber = -1;
            return controllerManager;
        }

        /// <summary>
        /// Returns a new instance of IControllerManager used for detached views.   The newly created IControllerManager must keep all visible instance data initialized properly,
        /// so that the detached window works as expected.   Any data initialized or changed for this ControllerManager needs to do the same for the detached
        /// ControllerManager.
        /// </summary>
        /// <returns></returns>
        public IControllerManager BuildControllerManagerForDetachedView()
        {
            // A plain detached manager keeps the detached flag, WindowNumber 1 from the
            // constructor and the shared client message controller.
            return DetachedControllerManager();
        }

        private ControllerManager DetachedControllerManager()
        {
            // The true argument skips the controllers that are filled in from this manager below;
            // the new manager's workspace, live, browse, audio, digital zoom and smart search
            // controllers are its own.
            ControllerManager detachedControllerManager = new ControllerManager(isDetachedControllerManager: true);
            detachedControllerManager._isDetachedControllerManager = true;

            ApplicationController detachedApplicationController = (ApplicationController)detachedControllerManager.ApplicationController;
            // The new application controller starts logged in and in live mode, then receives this
            // manager's configuration and managers by reference.
            detachedApplicationController.LoggedIn = true;
            detachedApplicationController.ApplicationMode = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationModeType.LiveMode;
            detachedApplicationController.Configuration = ApplicationController.Configuration; // picks up changed configuration
            detachedApplicationController.VideoWallManager = ApplicationController.VideoWallManager;
            detachedApplicationController.SystemInformation = ApplicationController.SystemInformation;
            // The hotspot camera goes through UpdateHotspotCamera with null as the first argument,
            // not through a property assignment.
            detachedApplicationController.UpdateHotspotCamera(null, ApplicationController.HotspotCamera);
            detachedApplicationController.ControlOnUiThread = ApplicationController.ControlOnUiThread;
            detachedApplicationController.LogServiceManager = ApplicationController.LogServiceManager;
            detachedApplicationController.TimeZoneManager = ApplicationController.TimeZoneManager;
            detachedApplicationController.OptionManager = ApplicationController.OptionManager;
            detachedApplicationController.PrivacyMaskManager = ApplicationController.PrivacyMaskManager;
            detachedApplicationController.StateManager = ApplicationController.StateManager;
            detachedApplicationController.OfflineManager = ApplicationController.OfflineManager;
            detachedApplicationController.IsOffline = ApplicationController.IsOffline;
            detachedApplicationController.PtzManager = ApplicationController.PtzManager;
            // JobManager, EdgeRetrievalTaskManager and LPRManager are read through a cast to the
            // concrete ApplicationController; the other values come through
            // IApplicationController.
            detachedApplicationController.JobManager = ((ApplicationController)ApplicationController).JobManager;
            detachedApplicationController.EdgeRetrievalTaskManager = ((ApplicationController)ApplicationController).EdgeRetrievalTaskManager;
            detachedApplicationController.ManualRecordingManager = ApplicationController.ManualRecordingManager;
            detachedApplicationController.LPRManager = ((ApplicationController)ApplicationController).LPRManager;

            // Goes through the private setter; the new manager's _ownsPtzSessionController stays
            // false, so its Dispose only clears the reference.
            detachedControllerManager.PtzSessionController = PtzSessionController;
            detachedControllerManager._serverCommandController = ServerCommandController;
            detachedControllerManager._clientMessageController = _clientMessageController;
            detachedControllerManager._multiWindowController = MultiWindowController;
            // Assigned through the property setter, which also points the static
            // PreConfigureHandler hooks at this same theme controller.
            detachedControllerManager.ThemeController = ThemeController;

            detachedControllerManager.ServiceChannelController = ServiceChannelController;
            // Start is called on the shared multi-window controller for each manager built here,
            // and Close on any of them calls Stop on it.
            detachedControllerManager.MultiWindowController.Start();
            return detachedControllerManager;
        }


        /// <summary>
        /// Return true if this controller manager is for an EmbeddedView controlled by the passed in controller manager.
        /// </summary>
        /// <param name="controllerManager"></param>
        /// <returns></returns>
        public bool IsEmbeddedIn(IControllerManager controllerManager)
        {
            // Compares with the parent recorded on this manager's application controller. It
            // returns false whenever no parent is recorded, even if null is passed in.
            return ApplicationController.ParentControllerManagerOfEmbeddedView != null &&
                   ApplicationController.ParentControllerManagerOfEmbeddedView == controllerManager;
        }

        /// <summary>
        /// True only when the grid is shown, the selected view item is a camera, and that camera
        /// has a zoom rectangle that is not zoomed all out. Example: grid on, camera selected and
        /// ZoomedAllOut false gives true; a non-camera item, grid off or a fully zoomed-out
        /// rectangle gives false.
        /// </summary>
        private bool IsBothSmartSearchAndDigitalZoomEnabledForSelectedCamera()
        {
            if (_smartSearchController.ShowGrid)
            {
                CameraViewItem cameraViewItem = _applicationController.SelectedViewItem as CameraViewItem;
                if (cameraViewItem != null)
                {
                    DigitalZoomController.DigitalZoomRectangle digitalZoomRectangle = _digitalZoomController.GetCurrentDigitalZoomRectangle(cameraViewItem);
                    if (digitalZoomRectangle != null && !digitalZoomRectangle.ZoomedAllOut)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
