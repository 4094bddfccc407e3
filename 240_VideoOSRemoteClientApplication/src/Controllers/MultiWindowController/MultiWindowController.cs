/*
 * Keeps track of every window in the client and routes selection, view changes and saved state
 * across them. There is one main window manager, any number of embedded managers, and detached
 * windows, which are either floating or full screen and each pair a DetachedViewWindow with its
 * manager. Initialize must run before any manager is created, because it supplies the view
 * selection setter that every new manager receives; it also hooks the view group modified event,
 * which Dispose unhooks. An open method adds a detached window to _detachedWindowsList; the
 * window's CloseEvent handler, or a failing open method, takes it out again. Window and workroom
 * state is written to and restored from versioned XML, with workspace modes and states mapped to
 * fixed GUIDs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.resources;
using VideoOS.RemoteClient.Application.Controllers.TimelineState;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.MultiWindowController
{
    /// <summary>
    /// This is the main class for the multi window controller.
    /// </summary>
    public class MultiWindowController : IMultiWindowController, IDisposable
    {
        #region StartupPosition

        /// <summary>
        /// Name of 'StartupPosition' property.
        /// </summary>
        private const string StartupPositionPropertyName = "StartupPosition";

        /// <summary>
        /// Name of 'IsLocationSelectorVisible' property.
        /// </summary>
        private const string IsLocationSelectorVisiblePropertyName = "IsLocationSelectorVisible";

        /// <summary>
        /// Name of 'IsBackButtonVisible' property.
        /// </summary>
        private const string IsBackButtonVisiblePropertyName = "IsBackButtonVisible";

        /// <summary>
        /// Name of 'IsHomeButtonVisible' property.
        /// </summary>
        private const string IsHomeButtonVisiblePropertyName = "IsHomeButtonVisible";

        /// <summary>
        /// Name of 'IsReCenterButtonVisible' property.
        /// </summary>
        private const string IsReCenterButtonVisiblePropertyName = "IsReCenterButtonVisible";

        #endregion

        /// <summary>
        /// Logger instance
        /// In a more complex logging setup you would probably have more than one ILogger so that you can print to different categories.
        /// </summary>
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// Application-level controller manager. It is passed to every window manager built here,
        /// and it is the fallback result of GetGlobalSelectedWindowControllerManager when no window
        /// manager exists.
        /// </summary>
        [NotNull] private readonly IControllerManager _controllerManager;

        /// <summary>
        /// Assigned once by CreateMainUIWindowManager and set back to null by
        /// CloseMainUIWindowManager. A second create throws while it is set. Several public members
        /// use it without checking, such as GetWindowView(1), GetMainWindowStateInfo and the
        /// detached window constructors, so they need it to exist.
        /// </summary>
        [CanBeNull] private IMainWindowManager _mainUIWindowManager;

        /// <summary>
        /// Registered detached windows, in the order they were opened. CloseAllWindows depends on
        /// each close removing the head entry through detachedViewWindow_CloseEvent. The state
        /// writers and GetAllWindowIds list windows in this order.
        /// </summary>
        private List<IDetachedWindowInfo> _detachedWindowsList = new List<IDetachedWindowInfo>();

        /// <summary>
        /// Assigned by Initialize and handed to every main, embedded and detached window manager
        /// constructed here. A manager created before Initialize receives null.
        /// </summary>
        [NotNull] private ViewSelectionSetterBase _appControllerViewSelectionSetter;
        /// <summary>
        /// Embedded and export-embedded managers created here. CloseEmbeddedWindowManager raises
        /// the closing EmbeddedWindowChangedEvent only for managers found in this dictionary.
        /// </summary>
        private readonly Dictionary<IEmbeddedWindowManager, Guid> _embeddedViewWindowIdDictionary = new Dictionary<IEmbeddedWindowManager, Guid>();

        /// <summary>
        /// Holds a detached window's info only while the closing DetachedViewWindowChangedEvent
        /// runs. The window is already gone from _detachedWindowsList at that point, so GetWindowEx
        /// with lookupUnregisteredWindows set to true can still find it only through this
        /// dictionary.
        /// </summary>
        [NotNull] private readonly Dictionary<Guid, IDetachedWindowInfo> _closingDetachedWindowInfos = new Dictionary<Guid, IDetachedWindowInfo>();

        /// <summary>
        /// Written through the GlobalSelectedWindow setter. It is set to null when any detached
        /// window closes and when CloseAllWindows runs.
        /// </summary>
        private DetachedViewWindow _privateUseOnlyGlobalSelectedWindow;

        #region Window Change Event

        /// <summary>
        /// Delegate called when the detached window has been added or removed
        /// </summary>
        public event EventHandler<DetachedViewWindowChangedEventArgs> DetachedViewWindowChangedEvent;

        private void FireDetachedViewWindowChangedEvent(IDetachedWindowInfo detachedWindowInfo, bool closing)
        {
            // The null-conditional invoke does nothing when no handler is subscribed. closing is
            // true while a window is being removed and false after a window has been opened or
            // given a new view.
            DetachedViewWindowChangedEvent?.Invoke(this, new DetachedViewWindowChangedEventArgs(detachedWindowInfo, closing));
        }

        /// <summary>
        /// Delegate called when the window has changed
        /// </summary>
        public event EventHandler<SelectedWindowChangedEventArgs> SelectedWindowChangedEvent;

        private void FireSelectedWindowChangedEvent(IRegularWindowManager windowManager)
        {
            // Raised only at the end of a SelectWindow call that got past its early-return checks.
            SelectedWindowChangedEvent?.Invoke(this, new SelectedWindowChangedEventArgs(windowManager));
        }

        /// <summary>
        /// Delegate called when the Main UI Window Manager has been created
        /// </summary>
        public event EventHandler<MainUIWindowManagerCreatedEventArgs> MainUIWindowManagerCreatedEvent;

        private void FireMainUIWindowManagerCreatedEvent(IMainWindowManager mainWindowManager)
        {
            // Raised after the new main manager has been initialized, so handlers receive a
            // manager that is ready to use.
            MainUIWindowManagerCreatedEvent?.Invoke(this, new MainUIWindowManagerCreatedEventArgs(mainWindowManager));
        }

        /// <summary>
        /// Delegate called when the Main UI Window Manager has been destroyed
        /// </summary>
        public event EventHandler<MainUIWindowManagerDestroyedEventArgs> MainUIWindowManagerDestroyedEvent;

        private void FireMainUIWindowManagerDestroyedEvent(IMainWindowManager mainWindowManager)
        {
            // Raised before Close and Dispose run, so handlers still see a live manager.
            MainUIWindowManagerDestroyedEvent?.Invoke(this, new MainUIWindowManagerDestroyedEventArgs(mainWindowManager));
        }

        /// <summary>
        /// Delegate called when a Embedded Window has been created or destroyed
        /// </summary>
        public event EventHandler<EmbeddedWindowChangedEventArgs> EmbeddedWindowChangedEvent;

        private void FireEmbeddedWindowChangedEvent(IEmbeddedWindowManager embeddedWindowManager, bool closing)
        {
            // closing is false right after creation. It is true in CloseEmbeddedWindowManager,
            // before the manager leaves the dictionary and is disposed.
            EmbeddedWindowChangedEvent?.Invoke(this, new EmbeddedWindowChangedEventArgs(embeddedWindowManager, closing));
        }

        #endregion

        /// <summary>
        /// Gets the screen information for the primary display
        /// </summary>
        /// <value>The primary.</value>
        public ScreenInfo PrimaryScreen
        {
            // Built lazily from System.Windows.Forms.Screen.AllScreens on first read and then
            // cached. A display change is picked up only after
            // UpdatePrimaryAndSecondaryScreenInfo. If no screen reports Primary, the field stays
            // null and every read rescans.
            get
            {
                if (_primaryScreenInfo == null)
                {
                    UpdatePrimaryScreenInfo();
                }

                return _primaryScreenInfo;
            }
        }

        /// <summary>
        /// Gets the screen information for all of the available secondary displays
        /// </summary>
        /// <value>The secondary.</value>
        public ScreenInfo[] SecondaryScreens
        {
            // Cached like PrimaryScreen. Its length is the number of screens minus one, so it is
            // empty on a single-display system.
            get
            {
                if (_secondaryScreenInfoArray == null)
                {
                    UpdateSecondaryScreenInfo();
                }

                return _secondaryScreenInfoArray;
            }
        }

        /// <summary>
        /// Gets the window manager for the main application window
        /// </summary>
        /// <value>The main UI window manager.</value>
        /// <remarks>This will always be valid for the life of the <see cref="IApplicationController"/></remarks>
        [CanBeNull]
        public IMainWindowManager MainUIWindowManager => _mainUIWindowManager;

        /// <summary>
        /// Null until first read or an explicit update. The two caches are refreshed independently
        /// by the Update methods.
        /// </summary>
        private ScreenInfo _primaryScreenInfo;
        private ScreenInfo[] _secondaryScreenInfoArray;
        /// <summary>
        /// Id of the selected detached window, or Guid.Empty when the main window is selected. It
        /// is static, so all instances share it. Before the first selection it holds a fixed
        /// non-empty GUID. GetWindow then finds nothing, so GetGlobalSelectedWindowManager falls
        /// back to the main manager, and the first SelectWindow takes the detached branch and
        /// clears no previous window's selected flag.
        /// </summary>
        private static Guid _globalSelectedWindowId = new Guid("{0600674F-4453-49D5-A3B2-0D3E5DCD6169}");

        /// <summary>
        /// Gets or sets the global selected window, this property is semi private and supposed to be only used
        /// by MultiWindowController and DetachedViewWindow
        /// </summary>
        /// <value>The global selected window.</value>
        internal DetachedViewWindow GlobalSelectedWindow
        {
            // The setter is the only accessor. The field it writes is cleared again when detached
            // windows close.
            set => _privateUseOnlyGlobalSelectedWindow = value;
        }


        /// <summary>
        /// Workspace ids are hardcoded in Workspacecontroller
        /// </summary>
        static Guid WORKSPACE_MODE_LIVE = new Guid("2F9BA3B9-0E26-4CA5-87A6-26D19495F92F");
        /// <summary>
        /// These fixed ids are the values written to and read from the WorkSpaceMode attribute of
        /// saved workrooms. The live and playback ids also stand in for the view workspace id in
        /// the window-level WorkSpaceId attribute. Changing any of them makes earlier saved state
        /// read back as Unspecificed, through the ConvertToWorkSpaceMode default.
        /// </summary>
        static Guid WORKSPACE_MODE_PLAYBACK = new Guid("9C6A0D9E-3E45-46D2-9F92-919314AF67CA");
        static Guid WORKSPACE_MODE_UNSPECIFIED = new Guid("D52132B6-C6C8-42F2-B485-32079C6D602A");

        /// <summary>
        /// Modes state ids are hardcoded in Workspacecontroller
        /// </summary>
        static Guid WORKSPACE_STATE_NORMAL = new Guid("F7BB50E4-1DD2-4D4D-9751-2898F00F95C4");
        /// <summary>
        /// The normal and setup ids are written by ConvertFromWorkSpaceState and read by
        /// ConvertToWorkSpaceState. An id matching neither reads back as Normal.
        /// </summary>
        static Guid WORKSPACE_STATE_SETUP = new Guid("300D51C1-D6D4-4D33-8B2A-3691DB16D304");

        /// <summary>
        /// Returns the <see cref="IRegularWindowManager"/> that is currently selected
        /// </summary>
        /// <returns>The global selected window manager.</returns>
        [CanBeNull]
        public IRegularWindowManager GetGlobalSelectedWindowManager()
        {
            // GetWindow searches only registered detached windows. When the main window is
            // selected the id is Guid.Empty, no window matches, and the main manager is returned;
            // that result is null before the main manager is created.
            var window = GetWindow(_globalSelectedWindowId);
            if (window != null)
            {
                return window.WindowManager;
            }
            return _mainUIWindowManager;
        }

        /// <summary>
        /// Returns the controller manager of the window that is currently selected (the main window's when none is).
        /// </summary>
        public IControllerManager GetGlobalSelectedWindowControllerManager()
        {
            // Falls back twice. If there is no selected manager, for example because the main
            // manager does not exist yet, the application-level controller manager is returned.
            return GetGlobalSelectedWindowManager()?.ControllerManager ?? _controllerManager;
        }

        /// <summary>
        /// Gets all currently open windows that are using linked views
        /// </summary>
        /// <value>The linked windows.</value>
        public ReadOnlyCollection<DetachedViewWindow> LinkedWindows
        {
            get
            {
                // Builds a new list on each read and wraps it, so the returned collection is a
                // snapshot that later opens and closes do not change.
                List<DetachedViewWindow> linkedWindows = new List<DetachedViewWindow>();
                foreach (var windowInfo in _detachedWindowsList)
                {
                    // The linked flag belongs to the window manager. A restore sets it when any
                    // saved workroom of the window was linked.
                    if (windowInfo.WindowManager.IsLinkedWindow)
                        linkedWindows.Add(windowInfo.DetachedViewWindow);
                }

                return new ReadOnlyCollection<DetachedViewWindow>(linkedWindows);
            }
        }

        /// <summary>
        /// Always on top location which has been dragged over lastly. This property is semi private and supposed to be only used
        /// by MultiWindowController and DetachedViewWindow
        /// </summary>
        public DragOverInfo DragOverInfo { get; set; }

        /// <summary>
        /// The base size that LocationAndSizeFloatingWindow scales onto the screen of the current
        /// window, for floating windows opened without explicit geometry.
        /// </summary>
        public Size DefaultWindowSize { get; } = new Size(1280d, 768d);

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiWindowController"/> class.
        /// </summary>
        /// <param name="controllerManager">The controller manager.</param>
        public MultiWindowController([NotNull] IControllerManager controllerManager)
        {
            controllerManager.NullCheck();
            _controllerManager = controllerManager;

            // Set here so DragOverInfo is not null after construction. Callers may replace it
            // through the public setter.
            DragOverInfo = new DragOverInfo();
        }

        /// <summary>
        /// Must be called before any Create*WindowManager or Open*Window call, or those managers
        /// receive a null selection setter. Each call adds another subscription to
        /// ViewGroupModifiedEvent, so calling it twice makes the handler run twice per change.
        /// </summary>
        internal void Initialize([NotNull] ViewSelectionSetterBase applicationControllerViewSelectionSetter)
        {
            applicationControllerViewSelectionSetter.NullCheck();
            _appControllerViewSelectionSetter = applicationControllerViewSelectionSetter;

            _controllerManager.ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
        }

        #region Cleanup code - Dispose Pattern
        private bool _disposed;

        /// <param name="disposing">A value indicating whether the method has been called from within the object (true) or by finalize (false)</param>
        protected virtual void Dispose(bool disposing)
        {
            // A call with disposing set to false does nothing, and _disposed is set only inside
            // the disposing branch. Detached and embedded windows are not closed here; only the
            // view group subscription and the main manager are released.
            if (!_disposed)
            {
                if (disposing)
                {
                    _disposed = true;
                    _controllerManager.ApplicationController.ViewGroupModifiedEvent -= ApplicationController_ViewGroupModifiedEvent;

                    if (_mainUIWindowManager != null)
                    {
                        // Goes through CloseMainUIWindowManager, so
                        // MainUIWindowManagerDestroyedEvent is raised during disposal as well.
                        CloseMainUIWindowManager();
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        /// <summary>
        /// Creates a new  <see cref="IMainWindowManager"/> object
        /// </summary>
        /// <returns>The main UI window manager.</returns>
        /// <remarks>This method can only be called ONE time, the <see cref="MainUIWindowManager"/> will remain valid for 
        /// the life of the <see cref="IApplicationController"/></remarks>
        public IMainWindowManager CreateMainUIWindowManager()
        {
            // Enforces a single main manager. After CloseMainUIWindowManager clears the field, a
            // new one can be created again.
            if (_mainUIWindowManager != null)
            {
                throw new InvalidOperationException("This method is only suppose to be called once, only one main ui window manager is allowed.");
            }
            // Initialize runs before the created event, so subscribers get a manager that is
            // already initialized.
            _mainUIWindowManager = new MainWindowManager(_controllerManager, _appControllerViewSelectionSetter);
            _mainUIWindowManager.Initialize();
            FireMainUIWindowManagerCreatedEvent(_mainUIWindowManager);

            return _mainUIWindowManager;
        }

        /// <summary>
        /// Creates a new <see cref="IEmbeddedWindowManager"/> object
        /// </summary>
        /// <returns>The embedded window manager.</returns>
        public IEmbeddedWindowManager CreateEmbeddedWindowManager()
        {
            // Has no parent manager. Registering it makes a later CloseEmbeddedWindowManager raise
            // the closing event for it.
            var newWindowManager = new EmbeddedWindowManager(_controllerManager, _appControllerViewSelectionSetter);
            newWindowManager.Initialize();
            _embeddedViewWindowIdDictionary.Add(newWindowManager, newWindowManager.WindowId);
            FireEmbeddedWindowChangedEvent(newWindowManager, false);

            return newWindowManager;
        }
        /// <summary>
        /// Creates a new <see cref="IEmbeddedWindowManager"/> object
        /// </summary>
        /// <returns>The embedded window manager.</returns>
        public IEmbeddedWindowManager CreateEmbeddedWindowManager([NotNull] IWindowManager parent)
        {
            parent.NullCheck();
            // Same flow as the parameterless overload, but the new manager is linked to the given
            // parent.
            var newWindowManager = new EmbeddedWindowManager(_controllerManager, _appControllerViewSelectionSetter, parent);
            newWindowManager.Initialize();
            _embeddedViewWindowIdDictionary.Add(newWindowManager, newWindowManager.WindowId);
            FireEmbeddedWindowChangedEvent(newWindowManager, false);

            return newWindowManager;
        }
        /// <summary>
        /// Creates a new <see cref="IEmbeddedWindowManager"/> object
        /// </summary>
        /// <returns>The embedded window manager.</returns>
        public IExportEmbeddedWindowManager CreateExportEmbeddedWindowManager([NotNull] IWindowManager parent)
        {
            parent.NullCheck();
            // Registered in the same dictionary as plain embedded managers, so it is closed and
            // reported through CloseEmbeddedWindowManager in the same way.
            var newWindowManager = new ExportEmbeddedWindowManager(_controllerManager, _appControllerViewSelectionSetter, parent);
            newWindowManager.Initialize();
            _embeddedViewWindowIdDictionary.Add(newWindowManager, newWindowManager.WindowId);
            FireEmbeddedWindowChangedEvent(newWindowManager, false);

            return newWindowManager;
        }
        /// <summary>
        /// Closes the <see cref="MainUIWindowManager"/>
        /// </summary>
        /// <remarks>This method will only work during application shutdown and after the embedded window managers have been closed</remarks>
        public void CloseMainUIWindowManager()
        {
            // Throws when no main manager exists, so a second close without a new create fails.
            // Order matters: the event goes out first, then Close and Dispose, then the field is
            // cleared so CreateMainUIWindowManager can run again.
            if (_mainUIWindowManager == null)
            {
                throw new InvalidOperationException("MainUIWindowManager not created, unable to return AllWindowManagers");
            }
            FireMainUIWindowManagerDestroyedEvent(_mainUIWindowManager);

            _mainUIWindowManager.Close();
            _mainUIWindowManager.Dispose();
            _mainUIWindowManager = null;
        }
        /// <summary>
        /// Closes the embedded window manager
        /// </summary>
        /// <param name="windowManager">The window manager to close.</param>
        public void CloseEmbeddedWindowManager([NotNull] IEmbeddedWindowManager windowManager)
        {
            windowManager.NullCheck();
            // A manager not created here is still closed and disposed, but no
            // EmbeddedWindowChangedEvent is raised for it.
            if (_embeddedViewWindowIdDictionary.ContainsKey(windowManager))
            {
                FireEmbeddedWindowChangedEvent(windowManager, true);
                _embeddedViewWindowIdDictionary.Remove(windowManager);
            }
            windowManager.Close();
            windowManager.Dispose();
        }

        #region Detached Window
        /// <summary>
        /// Runs when a detached window closes, and is the only normal path that takes a window out
        /// of _detachedWindowsList. It unsubscribes first, so a second CloseEvent from the same
        /// window finds nothing to do. The break after the removal is required because removing
        /// from a List ends the foreach enumeration with an exception on the next MoveNext.
        /// </summary>
        private void detachedViewWindow_CloseEvent(object sender, EventArgs e)
        {
            if (sender is DetachedViewWindow detachedWindow)
            {
                detachedWindow.CloseEvent -= detachedViewWindow_CloseEvent;
                foreach (IDetachedWindowInfo windowInfo in _detachedWindowsList)
                {
                    if (windowInfo.DetachedViewWindow == detachedWindow)
                    {
                        // Parks the info so GetWindowEx(id, true) can still resolve the window
                        // while the closing event's handlers run.
                        _closingDetachedWindowInfos[windowInfo.WindowId] = windowInfo;
                        try
                        {
                            _detachedWindowsList.Remove(windowInfo);
                            _privateUseOnlyGlobalSelectedWindow = null;
                            FireDetachedViewWindowChangedEvent(windowInfo, true);
                        }
                        finally
                        {
                            // The finally removes the parked entry even if a handler throws. The
                            // manager is closed and disposed only after the event, so handlers can
                            // still read it. _globalSelectedWindowId is left unchanged here.
                            _closingDetachedWindowInfos.Remove(windowInfo.WindowId);
                        }
                        windowInfo.WindowManager.Close();
                        windowInfo.WindowManager.Dispose();

                        break;
                    }
                }
            }
        }
        #endregion

        #region View Modified With Display Views
        /// <summary>
        /// Keeps detached windows and the main window in step after a view group change. For each
        /// detached workroom with a selected view, the view is resolved again. If it is gone, the
        /// workroom is cleared unless the change is temporary. If it still exists, the workroom is
        /// either reselected for a monitor view change under global selection mode, or refreshed
        /// when this view is the one that changed. Windows whose workrooms have all lost their view
        /// are closed afterwards, and the main window is then checked.
        /// </summary>
        private void ApplicationController_ViewGroupModifiedEvent(object sender, ViewGroupEventArgs e)
        {
            // Captured before any window is closed or refreshed, because both can move the
            // selection. It is dereferenced at the end, so the main manager must exist.
            IRegularWindowManager initiatingRegularWindowManager = Application.ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager();
            // For each detached window, counts its view-workspace workrooms whose view vanished in
            // this change. Closing waits until after the loop.
            var emptyWindowCounts = new Dictionary<IDetachedWindowInfo, int>();

            foreach (var windowInfo in _detachedWindowsList)
            {
                foreach (var workroom in windowInfo.WindowManager.WorkroomController.Workrooms)
                {
                    if(workroom.ViewSelector.SelectedView !=null)
                    {
                        View currentlyDisplayedViewInWorkroom;

                        // CustomData may hold another type or nothing. The as cast then yields
                        // null and the monitor-view branch is not taken.
                        ViewGroupChangedInfo changedInfo = e.CustomData as ViewGroupChangedInfo;

                        // Looks the view up again by id in the view group manager, falling back to
                        // the workspace's attached view. Null here means the view no longer
                        // exists.
                        currentlyDisplayedViewInWorkroom = GetDisplayedView(workroom);

                        // Saved before any refresh, because reselecting the view can reset the
                        // selected item, which ForceViewRefresh then restores.
                        ViewItemBase origSelectedViewItem = workroom.ViewSelector.SelectedViewItem;
                        if (currentlyDisplayedViewInWorkroom == null)
                        {
                            // Temporary view groups leave workrooms untouched, so they neither
                            // clear views nor count toward closing a window.
                            if (!e.TemporaryViewGroup)
                            {
                                Guid workSpaceId = workroom.WorkSpaceController.WorkSpaceItem.Id;
                                if (workSpaceId == WorkSpace.WorkSpaceController.WsViewId)
                                {
                                    // Only view-workspace workrooms are counted. For example, a
                                    // window with two workrooms that both lose their view reaches
                                    // 2 of 2 and is closed; if one of them belongs to another
                                    // workspace, the count is 1 of 2 and the window stays open.
                                    emptyWindowCounts[windowInfo] = emptyWindowCounts.ContainsKey(windowInfo) ? emptyWindowCounts[windowInfo] + 1 : 1;
                                }

                                workroom.ViewSelector.SetSelectedView(null, true);
                            }
                        }
                        else
                        {
                            // In global view-item selection mode, a monitor view change reselects
                            // the changed view and then requests the changed item. The item
                            // request goes to the window's selected workroom, not necessarily the
                            // one being visited.
                            if (ClientApplicationConfiguration.GlobalViewItemSelectionMode && changedInfo != null && changedInfo.ChangeType == ApplicationController.ViewChangeType.MonitorViewChange)
                            {
                                if (changedInfo.IdOfChangedView == currentlyDisplayedViewInWorkroom.Id)
                                {
                                    workroom.ViewSelector.SetSelectedView(currentlyDisplayedViewInWorkroom);
                                    foreach (ViewItemBase viewItem in currentlyDisplayedViewInWorkroom.ViewItems)
                                    {
                                        if (viewItem.Id == changedInfo.IdOfChangedViewItem)
                                        {
                                            windowInfo.WindowManager.WorkroomController.SelectedWorkroom.ViewSelector.RequestViewItemSelectionChange(viewItem);
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Decides whether this workroom shows the view that changed. The
                                // flag starts true. It stays true when e.Views is empty or
                                // contains this view's id, unless CustomData names another view.
                                // It becomes false when this view's group differs from the event's
                                // group. Example: empty e.Views, no CustomData and the same group
                                // lead to a refresh. SingleOrDefault throws if e.Views holds two
                                // views with the same id.
                                ViewGroup vgContainingDisplayedView = currentlyDisplayedViewInWorkroom.GetViewGroup();
                                var isOnePotentialCurrentlyDisplayedViewThatChanged = true;
                                if (e.Views.Count() == 0 || e.Views.SingleOrDefault(x => x.Id == currentlyDisplayedViewInWorkroom.Id) != null)
                                {
                                    ViewGroupChangedInfo changedInfoCheck = e.CustomData as ViewGroupChangedInfo;
                                    if (changedInfoCheck != null && changedInfoCheck.IdOfChangedView != currentlyDisplayedViewInWorkroom.Id)
                                    {
                                        isOnePotentialCurrentlyDisplayedViewThatChanged = false;
                                    }
                                }
                                else
                                {
                                    isOnePotentialCurrentlyDisplayedViewThatChanged = false;
                                }

                                if (vgContainingDisplayedView != null &&
                                    e.ViewGroup != null &&
                                    vgContainingDisplayedView != e.ViewGroup)
                                {
                                    isOnePotentialCurrentlyDisplayedViewThatChanged = false;
                                }

                                if(isOnePotentialCurrentlyDisplayedViewThatChanged)
                                {
                                    // Reselects the current instance of the view, which may be a
                                    // new object after the change, and restores the previously
                                    // selected item.
                                    ForceViewRefresh(currentlyDisplayedViewInWorkroom, workroom, origSelectedViewItem);
                                }
                            }
                        }
                    }
                }
            }

            // Closing happens after the loop because Close raises CloseEvent, which removes the
            // entry from _detachedWindowsList; doing that during the enumeration above would
            // throw.
            foreach (var entry in emptyWindowCounts)
            {
                // Compares the window's empty count with the number of its workrooms, so only a
                // window whose every workroom was counted is closed.
                if (entry.Value >= entry.Key.WindowManager.WorkroomController.Workrooms.Count())
                {
                    entry.Key.DetachedViewWindow.Close();
                }
            }

            // Runs after detached windows are handled, so the main window also releases deleted
            // views and picks up changed instances.
            EnsureMainWindowViewIsUpToDate(e);

            // When global view-item selection mode is off, selection returns to the window that
            // was selected before the change. It is skipped when that window's manager was
            // disposed, for example because its window was just closed.
            if (!ClientApplicationConfiguration.GlobalViewItemSelectionMode &&
                !initiatingRegularWindowManager.IsDisposed)
            {
                SelectWindow(initiatingRegularWindowManager);
            }
        }

        /// <summary>
        /// To make sure a change is propagate when for example a property has changed that the view itself doesn't know about, the
        /// view needs to be refreshed by temporary setting it as not selected in a workroom and then set it as select for that
        /// workroom.
        /// </summary>
        /// <param name="view">The view to be refreshed</param>
        /// <param name="workroom">The workroom that the view should be refreshed in</param>
        /// <param name="selectedViewItem">The selected view item in the view if any</param>
        private static void ForceViewRefresh(View view, ITabWorkroom workroom, [CanBeNull] ViewItemBase selectedViewItem)
        {
            // Make sure view item is maximized if it was maximized, remember and restore afterwards
            bool origValue = view.KeepMaximizedViewItem;
            // KeepMaximizedViewItem is true only when the workroom currently holds a different
            // object than view, which happens when a changed instance replaces the old one. The
            // finally restores the caller's flag even when selection throws.
            try
            {
                view.KeepMaximizedViewItem = (workroom.ViewSelector.SelectedView != view);
                workroom.ViewSelector.SetSelectedView(view);
                if (selectedViewItem != null)
                {
                    // Requested after the view is set, because setting the view can change the
                    // selected item.
                    workroom.ViewSelector.RequestViewItemSelectionChange(selectedViewItem, true);
                }
            }
            finally
            {
                view.KeepMaximizedViewItem = origValue;
            }
        }

        /// <summary>
        /// Needs a non-null SelectedView, which both callers check. The lookup by id string returns
        /// the instance now held by the view group manager, which may differ from the selected
        /// object. If the id is not found, the workspace's attached view is used; null means
        /// neither exists.
        /// </summary>
        [CanBeNull]
        private View GetDisplayedView(ITabWorkroom workroom)
        {
            View mainViewDisplayedView = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(workroom.ViewSelector.SelectedView.Id.ToString());
            if (mainViewDisplayedView == null)
            {
                mainViewDisplayedView = workroom.WorkSpaceController.WorkSpaceItem.AttachedView;
            }

            return mainViewDisplayedView;
        }

        // Backup to make sure that view group manager and drag manager behave with the same view
        private void EnsureMainWindowViewIsUpToDate(ViewGroupEventArgs e)
        {
            // Returns early when the main manager is missing, disposed or has no workrooms, so the
            // SelectedWorkroom access below is reached only when workrooms exist.
            if (_mainUIWindowManager == null || _mainUIWindowManager.IsDisposed || !_mainUIWindowManager.WorkroomController.Workrooms.Any())
                return;

            foreach (var workroom in _mainUIWindowManager.WorkroomController.Workrooms)
            {
                IWorkroomViewSelector viewSelector = workroom.ViewSelector;
                // Only view-workspace workrooms with a selected view are checked. Other workspaces
                // keep their views.
                if (viewSelector?.SelectedView != null && workroom.WorkSpaceItem.Id == WorkSpace.WorkSpaceController.WsViewId)
                {
                    // A selected view that no group contains has been deleted, so the workroom's
                    // selection is cleared. The visible workroom and the others are cleared with
                    // different arguments.
                    var vgContainingSelectedView = _mainUIWindowManager.ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(viewSelector.SelectedView);
                    if (vgContainingSelectedView == null)
                    {
                        if (viewSelector == _mainUIWindowManager.WorkroomController.SelectedWorkroom.ViewSelector)
                        {
                            viewSelector.SetSelectedView(null, false);
                        }
                        else
                        {
                            viewSelector.SetSelectedView(null);
                        }
                        // Skips the refresh below, because a cleared workroom has no view left to
                        // refresh.
                        continue;
                    }

                    var viewThatIsStillAlive = e.Views.FirstOrDefault(i => i.Id == viewSelector.SelectedView.Id);
                    if (viewThatIsStillAlive != null)
                    {
                        ForceViewRefresh(viewThatIsStillAlive, workroom, viewSelector.SelectedViewItem);
                    }
                }
            }
        }
        #endregion

        #region ViewGroup Modified Helper Methods

        [CanBeNull]
        public View GetMainWindowDisplayedView()
        {
            // Returns null when the main manager is missing or has no workrooms. Only the selected
            // workroom's view is returned, not those of background tabs.
            return
                _mainUIWindowManager != null && _mainUIWindowManager.WorkroomController.Workrooms.Any()
                    ? _mainUIWindowManager.WorkroomController.SelectedWorkroom.ViewSelector.SelectedView
                    : null;
        }

        #endregion

        /// <summary>
        /// Closes all of the floating windows that are currently open
        /// </summary>
        public void CloseAllWindows()
        {
            // The loop ends only when the list is empty. It relies on each Close raising
            // CloseEvent, whose handler removes the head entry.
            _privateUseOnlyGlobalSelectedWindow = null;
            while (_detachedWindowsList.Count > 0)
            {
                _detachedWindowsList[0].DetachedViewWindow.Close();
            }
        }

        /// <summary>
        /// Closes the window identified by windowId, this can only be for detached windows.
        /// </summary>
        /// <param name="windowId">The window identifier.</param>
        public void CloseWindow(Guid windowId)
        {
            // Affects detached windows only. An unknown id, including the main window's
            // Guid.Empty, is ignored. The actual removal happens in the CloseEvent handler.
            IDetachedWindowInfo foundWindowInfo = GetDetachedWindowInfo(windowId);
            if (foundWindowInfo != null)
            {
                foundWindowInfo.DetachedViewWindow.Close();
            }
        }

        [CanBeNull]
        public DetachedViewWindow GetWindow(Guid windowId)
        {
            // Searches registered windows only. A window that is closing is not returned here.
            return GetWindowEx(windowId, false);
        }

        [CanBeNull]
        public DetachedViewWindow GetWindowEx(Guid windowId, bool lookupUnregisteredWindows)
        {
            // With lookupUnregisteredWindows set, it also finds a window during its closing
            // DetachedViewWindowChangedEvent, when it is held only in _closingDetachedWindowInfos.
            IDetachedWindowInfo foundWindowInfo = GetDetachedWindowInfo(windowId);
            if (foundWindowInfo == null && lookupUnregisteredWindows)
            {
                _closingDetachedWindowInfos.TryGetValue(windowId, out foundWindowInfo);
            }

            return foundWindowInfo?.DetachedViewWindow;
        }

        public Guid GetWindowId(int windowNumber)
        {
            // Returns Guid.Empty when no registered detached window has the number.
            // GetWindowManager(Guid) treats that same value as the main window.
            Guid retVal = Guid.Empty;
            foreach (IDetachedWindowInfo windowInfo in _detachedWindowsList)
            {
                if (windowInfo.WindowNumber == windowNumber)
                {
                    retVal = windowInfo.WindowId;
                    break;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Retrieves the <see cref="View"/> associated contained by the <see cref="IMainWindowManager"/> or <see cref="DetachedViewWindow"/>. 
        /// </summary>
        /// <param name="windowNumber">
        /// The unique identifier of the <see cref="DetachedViewWindow"/>
        /// </param>
        /// <returns>The <see cref="View"/> associated with the <see cref="DetachedViewWindow"/> or null if the view could not be found.</returns>
        [CanBeNull]
        public View GetWindowView(int windowNumber)
        {
            // Number 1 means the main window here, as in GetWindowManager and SelectNextWindow.
            // This branch needs the main manager to exist. For detached windows the window's
            // DisplayedView is returned, not a workroom selection.
            if (windowNumber == 1)
            {
                return _mainUIWindowManager.WindowViewSelection.SelectedView;
            }

            foreach (IDetachedWindowInfo windowInfo in _detachedWindowsList)
            {
                if (windowInfo.WindowNumber == windowNumber)
                {
                    return windowInfo.DetachedViewWindow.DisplayedView;
                }
            }
            return null;
        }

        /// <summary>
        /// Get information about the current display.
        /// </summary>
        /// <returns>The current screen info.</returns>
        public ScreenInfo GetCurrentScreenInfo()
        {
            // Uses the screen that holds the current window. A primary screen gives the cached
            // PrimaryScreen; any other screen is matched against the cached secondary screens by
            // WorkingArea. If a display appeared after the cache was built, the result is null.
            System.Windows.Window window = GetCurrentWindow();
            System.Windows.Forms.Screen screen = window.GetScreen();
            if (screen.Primary)
            {
                return PrimaryScreen;
            }

            return SecondaryScreens.FirstOrDefault((x) => { return x.Screen.WorkingArea == screen.WorkingArea; });
        }

        /// <summary>
        /// Updates the primary and secondary screen information.
        /// Useful when a display has been added, removed, or changed
        /// </summary>
        public void UpdatePrimaryAndSecondaryScreenInfo()
        {
            // Rebuilds both caches. Any ScreenInfo objects handed out earlier keep their old
            // values.
            UpdatePrimaryScreenInfo();
            UpdateSecondaryScreenInfo();
        }

        private void UpdatePrimaryScreenInfo()
        {
            // Screen index 0 is reserved for the primary display. If several screens report
            // Primary, the last one wins.
            foreach (System.Windows.Forms.Screen screenInfo in System.Windows.Forms.Screen.AllScreens)
            {
                if (screenInfo.Primary)
                {
                    _primaryScreenInfo = new ScreenInfo(screenInfo, Strings.PrimaryDisplayText, 0);
                }
            }
        }

        private void UpdateSecondaryScreenInfo()
        {
            // The array is sized for every screen except one primary. Secondary screens get
            // indexes 1, 2 and so on in AllScreens order, and display names use the same number.
            // For example, three screens with the primary in the middle give two entries, numbered
            // 1 and 2. A restore maps a saved ScreenIndex n to SecondaryScreens[n - 1].
            _secondaryScreenInfoArray = new ScreenInfo[System.Windows.Forms.Screen.AllScreens.Length - 1];

            int index = 0;
            foreach (System.Windows.Forms.Screen screenInfo in System.Windows.Forms.Screen.AllScreens)
            {
                if (!screenInfo.Primary)
                {
                    ScreenInfo newScreen = new ScreenInfo(screenInfo, string.Format(CultureInfo.CurrentCulture, Strings.SecondaryDisplayText, index + 1), index + 1);
                    _secondaryScreenInfoArray[index] = newScreen;
                    ++index;
                }
            }
        }

        /// <summary>
        /// Retrieves the window manager with the specified windowNumber
        /// </summary>
        /// <param name="windowNumber">The window number</param>
        /// <returns>The window with the specified windowNumber or null if the window could not be found</returns>
        [CanBeNull]
        public IRegularWindowManager GetWindowManager(int windowNumber)
        {
            // Number 1 is the main window. Other numbers are matched against each detached
            // manager's WindowNumber, and the result is null when none matches.
            if (windowNumber == 1)
                return _mainUIWindowManager;
            return _detachedWindowsList.FirstOrDefault(x => x.WindowManager.WindowNumber == windowNumber)?.WindowManager;
        }

        /// <summary>
        /// Retrieves the window manager with the specified windowId
        /// </summary>
        /// <param name="windowId">The window id</param>
        /// <returns>The window with the specified windowId or null if the window could not be found</returns>
        [CanBeNull]
        public IRegularWindowManager GetWindowManager(Guid windowId)
        {
            // Guid.Empty selects the main window, matching _globalSelectedWindowId being Empty
            // while the main window is selected.
            if(windowId == Guid.Empty) 
                return _mainUIWindowManager;
            else
                return _detachedWindowsList.FirstOrDefault(x => x.WindowManager.WindowId == windowId)?.WindowManager;
        }

        /// <summary>
        /// Finds and returns the <see cref="IRegularWindowManager"/> of all windows that are currently open
        /// </summary>
        /// <returns>A list of window managers</returns>
        public IEnumerable<IRegularWindowManager> GetAllWindowManagers()
        {
            // This is an iterator, so the exception for a missing main manager is thrown on the
            // first MoveNext, not when the method is called. The main manager comes first, then
            // detached managers in list order. Opening or closing a window during enumeration
            // makes the list enumerator throw.
            if (_mainUIWindowManager == null)
            {
                throw new InvalidOperationException("MainUIWindowManager not created, unable to return AllWindowManagers");
            }

            yield return _mainUIWindowManager;

            foreach (IDetachedWindowInfo windowInfo in _detachedWindowsList)
            {
                yield return windowInfo.WindowManager;
            }
        }

        /// <summary>
        /// Causes the window represented by the window manager to become selected and to be brought to the front
        /// </summary>
        /// <param name="windowManager">The window manager</param>
        /// <returns>true if the window was successfully selected</returns>
        public bool SelectWindow([NotNull] IRegularWindowManager windowManager)
        {
            // Returns false for a disposed manager, for the window that is already selected, and
            // for a manager with no workrooms, because the view item selection below needs a
            // selected workroom. Otherwise it clears the selected flag on the previous window,
            // activates and flags the new one, updates _globalSelectedWindowId and pushes the view
            // item selection.
            windowManager.NullCheck();
            if (windowManager.IsDisposed || _globalSelectedWindowId == windowManager.WindowId || !windowManager.WorkroomController.Workrooms.Any())
                return false;

            if (_globalSelectedWindowId == Guid.Empty)
            {
                // Guid.Empty means the main window was selected, and that window is WPF's
                // Application.Current.MainWindow.
                MultiWindow.SetIsWindowSelected(System.Windows.Application.Current.MainWindow, false);
            }
            else
            {
                var origSelectedDetachedViewWindow = GetWindow(_globalSelectedWindowId);
                if (origSelectedDetachedViewWindow != null)
                {
                    MultiWindow.SetIsWindowSelected(origSelectedDetachedViewWindow, false);
                }
            }

            if (windowManager is IMainWindowManager)
            {
                var mainWindow = System.Windows.Application.Current.MainWindow;
                mainWindow.Activate();
                MultiWindow.SetIsWindowSelected(mainWindow, true);
                _globalSelectedWindowId = Guid.Empty;
            }
            else
            {
                // For a non-main manager without a registered detached window, nothing is
                // activated and the selected id is left unchanged. The method still goes on to the
                // view item request and the event, and returns true.
                var newSelectedWindow = GetWindow(windowManager.WindowId);
                if (newSelectedWindow != null)
                {
                    newSelectedWindow.Activate();
                    MultiWindow.SetIsWindowSelected(newSelectedWindow, true);
                    _globalSelectedWindowId = windowManager.WindowId;
                }
            }

            // Searches the selected workroom and its hierarchy for the first workroom with a
            // selected view item and requests that item again, so item selection follows the newly
            // selected window.
            var (selectedWorkroom, viewItemToSelect) = FindSelectedViewItemInWindow(windowManager.WorkroomController.SelectedWorkroom);

            // If no workroom has a selected item, null is requested on the window's selected
            // workroom. Both paths cast to the concrete ViewSelector, so a selector of another
            // type throws InvalidCastException.
            if (selectedWorkroom != null && viewItemToSelect != null)
            {
                ((ViewSelector)selectedWorkroom.ViewSelector).RequestViewItemSelectionChange(viewItemToSelect, true, true, false);
            }
            else
            {
                ((ViewSelector)windowManager.WorkroomController.SelectedWorkroom.ViewSelector).RequestViewItemSelectionChange(null, true, true, false);
            }

            FireSelectedWindowChangedEvent(windowManager);
            return true;
        }

        /// <summary>
        /// Causes the window represented by the window number to become selected and to be brought to the front
        /// </summary>
        /// <param name="windowNumber">The window number</param>
        /// <returns>true if the window was successfully selected</returns>
        public bool SelectWindow(int windowNumber)
        {
            // Number 1 resolves to the main manager. An unknown number returns false without side
            // effects.
            var windowManager = GetWindowManager(windowNumber);
            return windowManager != null && SelectWindow(windowManager);
        }

        /// <summary>
        /// Causes the window represented by the windowId to become selected and to be brought to the front
        /// </summary>
        /// <param name="windowId">The window id</param>
        /// <returns>true if the window was successfully selected</returns>
        public bool SelectWindow(Guid windowId)
        {
            // GetWindow finds only detached windows, so passing the main window's Guid.Empty
            // returns false. Use the manager or number overload to select the main window.
            var window = GetWindow(windowId);
            return window?.WindowManager != null && SelectWindow(window.WindowManager);
        }

        /// <summary>
        /// Activates the window that follows the selected one in window-number order and wraps
        /// around. The main window takes slot 1 as a null value. It only activates the window;
        /// selection itself is left to whatever handles activation. Example with main 1 and
        /// detached windows 2 and 3: from 3 the search stops at 3, MoveNext fails, and it wraps to
        /// the main window; from 1 it stops at the null entry and moves to 2.
        /// </summary>
        public void SelectNextWindow()
        {
            // SortedList.Add throws on a duplicate key, so detached windows must have unique
            // numbers other than 1. The foreach cast also needs every entry to be a
            // DetachedWindowInfo.
            SortedList<int, DetachedWindowInfo> orderedDetachedWindows = new SortedList<int, DetachedWindowInfo>();
            foreach (DetachedWindowInfo windowInfo in _detachedWindowsList)
            {
                orderedDetachedWindows.Add(windowInfo.WindowNumber, windowInfo);
            }
            orderedDetachedWindows.Add(1, null); // For the main window.
            // Needs a selected or main manager; before the main manager exists this dereference
            // throws.
            int origSelectedWindowNumber = GetGlobalSelectedWindowManager().WindowNumber;

            var e = orderedDetachedWindows.Values.GetEnumerator();
            while (e.MoveNext())
            {
                // && binds tighter than ||, so the loop stops at the first detached entry numbered
                // at or above the current number, or at the main entry when the main window is
                // current.
                if (e.Current is DetachedWindowInfo detachedWindowInfo &&
                    detachedWindowInfo.WindowManager.WindowNumber >= origSelectedWindowNumber ||
                    e.Current == null && origSelectedWindowNumber == 1)
                {
                    break;
                }
            }

            // If the current entry is the last one, or the search ran off the end, Reset and one
            // MoveNext wrap to the first entry, which is the main window.
            if (!e.MoveNext())
            {
                e.Reset();
                e.MoveNext();
            }

            if (e.Current == null)
            {
                System.Windows.Application.Current.MainWindow.Activate();
            }
            else
            {
                ((DetachedWindowInfo)e.Current).DetachedViewWindow.Activate();
            }
        }

        /// <summary>
        /// Opens a full screen window.
        /// </summary>
        /// <param name="view">The view to display in the new window.</param>
        /// <param name="screenInfo">The screen into which to put the window, a value of null will have no effect</param>
        /// <returns>A unique identifier for the window that is being opened.</returns>
        public Guid OpenFullScreenWindow(View view, ScreenInfo screenInfo)
        {
            // Defaults: no workspace id, Unspecificed mode, default view item states, and both
            // navigation features enabled.
            return OpenFullScreenWindow(view, Guid.Empty, WorkSpaceMode.Unspecificed, screenInfo, null, false, false);
        }

        /// <summary>
        /// Opens a full screen window.
        /// </summary>
        /// <param name="view">The view to display in the new window.</param>
        /// <param name="workSpaceId">The id of the workspace to use, if Guid.Empty use the standard normal workspace</param>
        /// <param name="workSpaceMode">The mode the workspace should start with</param>
        /// <param name="screenInfo">The screen into which to put the window, a value of null will have no effect</param>
        /// <param name="viewItemStates">View item states to put the view into, null if to use default states.</param>
        /// <param name="isTabNavigationDisabled">Is tab navigation turned off or not?</param>
        /// <param name="isLivePlaybackNavigationDisabled">Is live playback navigation turned off or not?</param>
        /// <returns>A unique identifier for the window that is being opened.</returns>
        public Guid OpenFullScreenWindow(View view, Guid workSpaceId, WorkSpaceMode workSpaceMode, ScreenInfo screenInfo, IList<string> viewItemStates, bool isTabNavigationDisabled, bool isLivePlaybackNavigationDisabled)
        {
            // Generates a new workroom id. Only the internal overload lets a restore supply a
            // saved one.
            return OpenFullScreenWindow(view, workSpaceId, Guid.NewGuid(), workSpaceMode, screenInfo, viewItemStates, isTabNavigationDisabled, isLivePlaybackNavigationDisabled);
        }
        /// <summary>
        /// Before creating anything, it reuses an existing detached window that is full screen on
        /// the same screen index and whose selected workroom is in live or playback; only the view
        /// is swapped. A window without FullScreenScreenInfo gets -1, which no ScreenInfo built
        /// here uses, because the primary is 0 and secondaries start at 1. screenInfo is
        /// dereferenced, so it must not be null.
        /// </summary>
        internal Guid OpenFullScreenWindow(View view, Guid workSpaceId, Guid workroomId, WorkSpaceMode workSpaceMode, ScreenInfo screenInfo, IList<string> viewItemStates, bool isTabNavigationDisabled, bool isLivePlaybackNavigationDisabled)
        {
            DetachedWindowInfo windowInfo = null;
            foreach (DetachedWindowInfo detachedWindowInfo in _detachedWindowsList)
            {
                ScreenInfo wndScreenInfo = detachedWindowInfo.DetachedViewWindow.FullScreenScreenInfo;
                int wndScreenIndex = wndScreenInfo?.ScreenIndex ?? -1;
                var isLiveOrPlayback = detachedWindowInfo.WindowManager.WorkroomController.SelectedWorkroom.WorkSpaceController.IsLiveOrPlayback;
                if (screenInfo.ScreenIndex == wndScreenIndex && isLiveOrPlayback)
                {
                    windowInfo = detachedWindowInfo;
                    break;
                }
            }

            if (windowInfo == null)
            {
                IDetachedWindowManager windowManager = null;
                DetachedViewWindow detachedViewWindow = null;
                // Records whether the manager's Initialize succeeded, so the catch calls Close
                // only on an initialized manager but disposes it in every case.
                var wasInitialized = false;
                try
                {
                    windowManager = new DetachedWindowManager(_mainUIWindowManager, _appControllerViewSelectionSetter);
                    wasInitialized = windowManager.Initialize();
                    detachedViewWindow = new DetachedViewWindow(windowManager);
                    // Subscribing before registration means a window closed at any later point,
                    // even right after showing, removes its own entry.
                    detachedViewWindow.CloseEvent += detachedViewWindow_CloseEvent;
                    windowInfo = new DetachedWindowInfo(detachedViewWindow, windowManager);
                    // Registered before the window is initialized and shown. If either step
                    // throws, the catch removes the entry again.
                    _detachedWindowsList.Add(windowInfo);
                    bool noViewSelected = view == null;
                    detachedViewWindow.Initialize(workSpaceId, workroomId, workSpaceMode, isTabNavigationDisabled, isLivePlaybackNavigationDisabled, false, noViewSelected, viewItemStates);
                    
                    // If no workrooms were configured, throw exception
                    if (!windowManager.WorkroomController.Workrooms.Any())
                    {
                        // Thrown when the window's workspace produced no workrooms. The catch
                        // below undoes the partial setup and rethrows it to the caller.
                        throw new FloatingWindowNoWorkroomsException("No workrooms created, unable to show floating window");
                    }

                    detachedViewWindow.ShowAsFullScreen(screenInfo);
                }
                catch (Exception)
                {
                    // Cleanup runs in reverse order: unregister, unsubscribe and dispose the
                    // window, close the manager if it was initialized, dispose the manager, then
                    // throw; that rethrows the original exception with its stack.
                    if (windowInfo != null)
                    {
                        _detachedWindowsList.Remove(windowInfo);
                    }
                    if (detachedViewWindow != null)
                    {
                        detachedViewWindow.CloseEvent -= detachedViewWindow_CloseEvent;
                        detachedViewWindow.Dispose();
                    }
                    if (wasInitialized && windowManager != null)
                    {
                        windowManager.Close();
                    }

                    windowManager?.Dispose();
                    throw;
                }
            }

            // Runs for both new and reused windows, so a reused window gets the new view and the
            // changed event is raised again with closing false.
            windowInfo.DetachedViewWindow.SetDisplayedView(view, viewItemStates);
            FireDetachedViewWindowChangedEvent(windowInfo, false);
            return windowInfo.WindowId;
        }

        /// <summary>
        /// Places the scaled DefaultWindowSize on the screen that holds the current window, as
        /// found by GetCurrentScreenInfo.
        /// </summary>
        private Rect LocationAndSizeFloatingWindow()
        {
            ScreenInfo screenInfo = GetCurrentScreenInfo();
            return screenInfo.Screen.DetermineScaledWindowLocationAndSize(DefaultWindowSize);
        }

        public Guid OpenFloatingWindow(View view, Guid workSpaceId, WorkSpaceMode workSpaceMode)
        {
            // Defaults are no view item states, navigation enabled, no preview mode and not
            // maximized.
            var windowLocationAndSize = LocationAndSizeFloatingWindow();

            return OpenFloatingWindow(
                view,
                workSpaceId,
                workSpaceMode,
                windowLocationAndSize,
                null,
                false,
                false,
                false,
                false);
        }

        /// <summary>
        /// Returns the window that is currently in focus. If a detached window no longer exists the main window will be returned
        /// </summary>
        /// <returns>The current window.</returns>
        [NotNull]
        public Window GetCurrentWindow()
        {
            // Tries, in order: the detached window of the manager selected in the global view
            // selection; that manager's root manager's window, which covers embedded managers; the
            // globally selected detached window; and finally WPF's main window. A null selected
            // manager goes straight to the main window.
            IWindowManager windowManagerForCurrentlySelectedWindow = _controllerManager.ApplicationController.GlobalViewSelection.SelectedWindowManager;

            if (windowManagerForCurrentlySelectedWindow != null)
            {
                var currentWindowId = windowManagerForCurrentlySelectedWindow.WindowId;
                var currentWindow = GetWindow(currentWindowId);
                if (currentWindow != null)
                {
                    return currentWindow;
                }

                // Might be something else e.g Embedded window manager, try its root window
                if (windowManagerForCurrentlySelectedWindow.GetRootWindowManager is IRegularWindowManager)
                {
                    currentWindow = GetWindow(windowManagerForCurrentlySelectedWindow.GetRootWindowManager.WindowId);
                    if (currentWindow != null)
                    {
                        return currentWindow;
                    }
                }
                
                if (GetGlobalSelectedWindowManager() != null)
                {
                    // Reached when the selected manager and its root have no registered detached
                    // window. GetWindow returns null for the main window's Guid.Empty, which leads
                    // to the final fallback.
                    currentWindow = GetWindow(GetGlobalSelectedWindowManager().WindowId);
                    if (currentWindow != null)
                    {
                        return currentWindow;
                    }
                }
            }
            return System.Windows.Application.Current.MainWindow;
        }

        public Guid OpenFloatingWindow(View view, Guid workSpaceId, WorkSpaceMode workSpaceMode, Rect locationAndSize, bool openInPreviewMode)
        {
            // Passes no view item states, keeps both navigation features enabled, and does not
            // maximize.
            return OpenFloatingWindow(view, workSpaceId, workSpaceMode, locationAndSize, null, false, false, openInPreviewMode);
        }

        /// <summary>
        /// Opens a floating window.
        /// </summary>
        /// <param name="view">Contained view.</param>
        /// <param name="workSpaceId">Id of workspace</param>
        /// <param name="workSpaceMode">Workspace mode.</param>
        /// <param name="locationAndSize">Size and location.</param>
        /// <param name="viewItemStates">View item states.</param>
        /// <param name="isTabNavigationDisabled">Is tabnavigation disabled.</param>
        /// <param name="isLivePlaybackNavigationDisabled">Is live playback navigation disabled.</param>
        /// <param name="openInPreviewMode">Open in preview mode</param>
        /// <returns>Unique Id of opened floating window.</returns>
        public Guid OpenFloatingWindow(View view, Guid workSpaceId, WorkSpaceMode workSpaceMode, Rect locationAndSize, IList<string> viewItemStates, bool isTabNavigationDisabled, bool isLivePlaybackNavigationDisabled, bool openInPreviewMode)
        {
            // Adds maximize set to false; the next overload then generates the workroom id.
            return OpenFloatingWindow(view, workSpaceId, workSpaceMode, locationAndSize, viewItemStates, isTabNavigationDisabled, isLivePlaybackNavigationDisabled, openInPreviewMode, false);
        }

        /// <summary>
        /// Opens a floating window.
        /// </summary>
        /// <param name="view">Contained view.</param>
        /// <param name="workSpaceId">Id of workspace</param>
        /// <param name="workSpaceMode">Workspace mode.</param>
        /// <param name="locationAndSize">Size and location.</param>
        /// <param name="viewItemStates">View item states.</param>
        /// <param name="isTabNavigationDisabled">Is tabnavigation disabled.</param>
        /// <param name="isLivePlaybackNavigationDisabled">Is live playback navigation disabled.</param>
        /// <param name="openInPreviewMode">Open in preview mode</param>
        /// <param name="maximize">If true open window in maximized mode</param>
        /// <returns>Unique Id of opened floating window.</returns>
        public Guid OpenFloatingWindow(View view, Guid workSpaceId, WorkSpaceMode workSpaceMode, Rect locationAndSize, IList<string> viewItemStates, bool isTabNavigationDisabled, bool isLivePlaybackNavigationDisabled, bool openInPreviewMode, bool maximize)
        {
            // Generates a new workroom id. The restore path calls the internal overload with the
            // saved id instead.
            return OpenFloatingWindow(view, workSpaceId, Guid.NewGuid(), workSpaceMode, locationAndSize, viewItemStates, isTabNavigationDisabled, isLivePlaybackNavigationDisabled, openInPreviewMode, maximize);
        }

        /// <summary>
        /// Creates and registers a floating detached window in the same steps as the full screen
        /// path. The difference is that the geometry and maximized state are set on the window
        /// before it is initialized and shown. The view is applied only after showing, and the
        /// changed event is raised only on success. A null view leaves the window without a
        /// displayed view.
        /// </summary>
        internal Guid OpenFloatingWindow(View view, Guid workSpaceId, Guid workroomId, WorkSpaceMode workSpaceMode, Rect locationAndSize, IList<string> viewItemStates, bool isTabNavigationDisabled, bool isLivePlaybackNavigationDisabled, bool openInPreviewMode, bool maximize)
        {
            IDetachedWindowManager windowManager = null;
            DetachedViewWindow detachedViewWindow = null;
            DetachedWindowInfo windowInfo = null;
            var wasInitialized = false;
            try
            {
                windowManager = new DetachedWindowManager(_mainUIWindowManager, _appControllerViewSelectionSetter);
                wasInitialized = windowManager.Initialize();
                detachedViewWindow = new DetachedViewWindow(windowManager);
                detachedViewWindow.CloseEvent += detachedViewWindow_CloseEvent;
                // Top and Left come from the rectangle's Y and X. All four values are set before
                // showing, so the window opens at the requested place.
                detachedViewWindow.Top = locationAndSize.Y;
                detachedViewWindow.Left = locationAndSize.X;
                detachedViewWindow.Height = locationAndSize.Height;
                detachedViewWindow.Width = locationAndSize.Width;
                if (maximize)
                {
                    detachedViewWindow.WindowState = WindowState.Maximized;
                }
                windowInfo = new DetachedWindowInfo(detachedViewWindow, windowManager);
                _detachedWindowsList.Add(windowInfo);
                bool noViewSelected = view == null;
                detachedViewWindow.Initialize(workSpaceId, workroomId, workSpaceMode, isTabNavigationDisabled, isLivePlaybackNavigationDisabled, openInPreviewMode, noViewSelected, viewItemStates);
                // A workspace that produced no workrooms leaves the window with nothing to show.
                // The exception reaches the catch, which undoes the setup.
                if (!windowManager.WorkroomController.Workrooms.Any())
                {
                    throw new FloatingWindowNoWorkroomsException("No workrooms created, unable to show floating window");
                }
                else
                {
                    detachedViewWindow.ShowAsFloatingWindow();
                    
                    // If view was specified, then set it
                    if (view != null)
                    {
                        // Set Display View after floating window has been shown, so that view control has size
                        detachedViewWindow.SetDisplayedView(view, viewItemStates);
                    }
                    // Raised only after the window is shown and its view is set, so handlers see a
                    // working window.
                    FireDetachedViewWindowChangedEvent(windowInfo, false);
                }

                return windowInfo.WindowId;
            }
            catch (Exception e)
            {
                // Logged at debug level, then everything created so far is released and the
                // exception is rethrown.
                _logger.LogDebug(e, "Exception caught in OpenFloatingWindow. This was the exception message: {ExceptionMessage}", e.Message);
                if (windowInfo != null)
                {
                    _detachedWindowsList.Remove(windowInfo);
                }
                if (detachedViewWindow != null)
                {
                    detachedViewWindow.Dispose();
                }
                if (wasInitialized && windowManager != null)
                {
                    windowManager.Close();
                }
                windowManager?.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Opens a new floating window showing the specified camera
        /// </summary>
        /// <param name="cameraId">The camera</param>
        /// <param name="cameraViewItem"><see cref="ViewItemBase"/> for camera which may contain properties for the camera, if null then default properties will be used</param>
        /// <param name="workSpaceId">The id of the workspace to use, if Guid.Empty use the standard normal workspace</param>
        /// <param name="workSpaceMode">The mode the workspace should start with</param>
        /// <returns>The window id of the created window</returns>
        public Guid ShowCameraInFloatingWindow(Guid cameraId, ViewItemBase cameraViewItem, Guid workSpaceId, WorkSpaceMode workSpaceMode)
        {
            // create name
            string name = Strings.DynamicViewSingleCamera;
            // The window title falls back to a localized single-camera name when the server
            // configuration does not know the camera.
            Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
            if (camera != null)
            {
                name = camera.Name;
            }

            // create view layout and view
            ViewLayoutBase viewLayout = new DynamicViewLayout(1);
            // A one-slot dynamic layout, so the camera always lands in slot 0.
            VideoOS.RemoteClient.Application.Data.Configuration.View viewItemView = new VideoOS.RemoteClient.Application.Data.Configuration.View(name, viewLayout);

            // add camera to view
            if (cameraViewItem != null)
            {
                // Copies cameraViewItem by serializing it to an in-memory XML stream and building
                // a new CameraViewItem from the /viewitem node. The new view therefore holds its
                // own item, not the caller's object.
                using (MemoryStream mStream = new MemoryStream())
                {
                    XmlTextWriter writer = new XmlTextWriter(mStream, System.Text.Encoding.UTF8);
                    cameraViewItem.Serialize(writer, null);
                    writer.Flush();
                    // The writer leaves the stream at its end, so it is rewound before XmlDocument
                    // reads it.
                    mStream.Position = 0;
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(mStream);
                    XmlNode viewItemNode = xmlDoc.SelectSingleNode("/viewitem");
                    writer.Close();
                    if (viewItemView != null && viewItemView.ViewItems.Count > 0)
                    {
                        viewItemView.ViewItems[0] = new CameraViewItem(viewItemNode);
                    }
                }
            }

            // create view group
            var viewGroup = new Data.Configuration.Group(Strings.DynamicViewGroup);
            // The view goes into a hidden dynamic group that is registered with the view group
            // manager. Lookups by id, such as GetDisplayedView during a view group change, then
            // resolve it and do not treat it as deleted.
            viewGroup.Views.Add(viewItemView);
            var dynamicViews = new ViewGroup(Guid.NewGuid(), Strings.DynamicViews, ViewGroup.ViewGroupTypes.Normal, true, 0);
            dynamicViews.Visible = false;
            dynamicViews.Groups.Add(viewGroup);
            _controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(dynamicViews);
            // create new floating window
            Guid floatingWindow = OpenFloatingWindow(viewItemView, workSpaceId, workSpaceMode);
            // try to force the floating window to show the camera.
            // This will not work if there are a number of balloons etc in the floating window
            if (viewItemView.ViewItems[0] is ViewItemBase cvi)
            {
                // Find window manager of the floating window
                IWindowManager floatingWindowManager = GetWindowManager(floatingWindow);
                // Each early return still gives the id of the window that was opened; only the
                // temporary camera display is skipped.
                if (floatingWindowManager == null) return floatingWindow;

                ContentHolderBase contentHolder = cvi.GetContentHolder(floatingWindowManager.WorkroomController.SelectedWorkroom);
                if (contentHolder == null) return floatingWindow;

                ContentGrid grid = contentHolder.ContainingGrid;
                if (grid == null) return floatingWindow;

                // Slot 0 is the only slot of the one-slot layout built above.
                grid.ShowCameraTemporarily(0, cameraId);
            }
            return floatingWindow;
        }

        /// <summary>
        /// Shows the specified cameras in a floating window.
        /// </summary>
        /// <param name="cameraIds">The camera identifiers.</param>
        /// <param name="startupOptions">The startup options to be used, if null the windows will be opened in default way</param>
        /// <returns>The window id of the created window</returns>
        public Guid ShowCamerasInFloatingWindow(IEnumerable<Guid> cameraIds, DetachedWindowStartupOptions startupOptions = null)
        {
            // Opens the view in the view workspace at the default floating geometry; the options
            // decide only whether the window is maximized. Playback options then apply a browse
            // time to every workroom, and when an interval is given, the timeline mode and then
            // the interval to every workroom. Afterwards the first workroom switches to Playback.
            View view = global::VideoOS.RemoteClient.Application.Common.ViewHelper.CreateView(_controllerManager, cameraIds);

            Rect windowLocationAndSize = LocationAndSizeFloatingWindow();
            var floatingWindow = OpenFloatingWindow(view, WorkSpace.WorkSpaceController.WsViewId, WorkSpaceMode.Unspecificed, windowLocationAndSize, null, false, false, startupOptions == null ? false : startupOptions.Maximize);
            DetachedViewWindow window = GetWindow(floatingWindow);
            if (window != null && startupOptions is IPlaybackDetachedWindowStartupOptions playbackStartupOptions)
            {
                if (playbackStartupOptions.BrowseTime.HasValue)
                {
                    window.WindowManager.WorkroomController.Workrooms.ForEach(
                        (x) => { x.BrowseController.SetBrowseTime(playbackStartupOptions.BrowseTime.Value, true, true); });
                }
                if(playbackStartupOptions.TimeInterval != null)
                {
                    window.WindowManager.WorkroomController.Workrooms.ForEach(
                      (x) => { x.TimelineState.Mode = playbackStartupOptions.TimelineSelectionMode; });
                    
                    window.WindowManager.WorkroomController.Workrooms.ForEach(
                     (x) => { x.TimelineState.Interval = playbackStartupOptions.TimeInterval; });
                }
                // First does not throw here, because opening already failed for windows without
                // workrooms.
                IWorkroom wksp = window.WindowManager.WorkroomController.Workrooms.First();
                wksp.WorkSpaceItem.SwitchMode(WorkSpaceMode.Playback);
            }
            return floatingWindow;
        }

        /// <summary>
        /// Shows the specified GIS device as a tab with gis-configuration matching the imported config in floating window.
        /// </summary>
        /// <param name="device">The <see cref="Device"/></param>
        /// <returns>The window id of the created window</returns>
        [Obsolete("ShowDevicePositionOnSmartMap is no longer in use. Now it is opened in new tab using ShowDevicePositionOnSmartMapInNewTabAction", true)]
        public Guid ShowDevicePositionOnSmartMap(Device device)
        {
            // Marked obsolete with error set to true, so code calling it does not compile. The
            // body builds a one-slot view holding a GIS map view item whose StartupPosition
            // property is the device's GisPoint string, registers it in a hidden dynamic group and
            // opens it floating.
            ViewLayoutBase layout = new DynamicViewLayout(1);
            VideoOS.RemoteClient.Application.Data.Configuration.View view = new VideoOS.RemoteClient.Application.Data.Configuration.View(layout.DisplayName, layout);

            var properties = new Dictionary<string, string> {{StartupPositionPropertyName, device.GisPoint.ToString()}};

            // default supplies an empty id for the view item, and the device id is passed as the
            // activated map item, so the ActivatedMapItemId property is written.
            ViewItemBase viewItem = ViewItemBase.GenerateViewItem(BuildGisMapViewItem(default, VideoOS.RemoteClient.Common.SmartClientId.SmartClientApplicationId, device.DeviceId, properties));

            view.ViewItems.ReplaceAt(0, viewItem);

            var dynamicViews = new ViewGroup(Guid.NewGuid(), Strings.DynamicViews, ViewGroup.ViewGroupTypes.Normal, true, 0);
            dynamicViews.Visible = false;
            var viewGroup = new Data.Configuration.Group(Strings.DynamicViewGroup);
            viewGroup.Views.Add(view);
            dynamicViews.Groups.Add(viewGroup);
            Application.ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(dynamicViews);

            Guid floatingWindow = Application.ControllerManager.MultiWindowController.OpenFloatingWindow(view, Guid.Empty, WorkSpaceMode.Unspecificed);
            return floatingWindow;
        }

        /// <summary>
        /// This method creates a <see cref="View"/> with a single <see cref="CameraViewItem"/>
        /// object for each Guid in the <see cref="Guid"/> collection. The methods mimics the behavior
        /// of the automatic, evenly dividing, view types as provided in the <see cref="VideoOS.UI.Common.WPF.Data.ViewLayoutManager.ViewLayoutManager"/> class.
        /// </summary>
        /// <param name="cameraIDs">The list of cameras to put in the return view.</param>
        /// <param name="addToViewConfiguration">Whether the view is added to the view configuration</param>
        /// <returns>A <see cref="View"/> with a <see cref="CameraViewItem"/> for each of the <see cref="Guid"/>'s in the 
        /// <see cref="Guid"/> collection</returns>
        public View CreateView([NotNull] List<Guid> cameraIDs, bool addToViewConfiguration = true)
        {
            // The dynamic layout is sized to the number of cameras, and slot i receives a new
            // camera item whose default and current camera are cameraIDs[i]. An empty list gives a
            // zero-slot layout and adds no items. With addToViewConfiguration the view goes into a
            // hidden dynamic group, so id lookups find it.
            cameraIDs.NullCheck();

            ViewLayoutBase viewLayout = new DynamicViewLayout(cameraIDs.Count);
            VideoOS.RemoteClient.Application.Data.Configuration.View view = new VideoOS.RemoteClient.Application.Data.Configuration.View(viewLayout.DisplayName, viewLayout);
            for (int i = 0; i < cameraIDs.Count; ++i)
            {
                CameraViewItem viewItem = (CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem();
                viewItem.DefaultCameraId = cameraIDs[i];
                viewItem.CameraId = cameraIDs[i];
                view.ViewItems.ReplaceAt(i, viewItem);
            }

            if (addToViewConfiguration)
            {
                var dynamicViews = new ViewGroup(Guid.NewGuid(), Strings.DynamicViews, ViewGroup.ViewGroupTypes.Normal, true, 0);
                dynamicViews.Visible = false;
                var viewGroup = new Data.Configuration.Group(Strings.DynamicViewGroup);
                viewGroup.Views.Add(view);
                dynamicViews.Groups.Add(viewGroup);
                _controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(dynamicViews);
            }

            return view;
        }

        /// <summary>
        /// Creates a <see cref="View"/> with a <see cref="PlatformLayout"/> and a PlatformLayoutViewItem for each item on the ViewControlItem list.
        /// </summary>
        /// <param name="viewItems">The List of ViewControlItem items to add and their position</param>
        /// <param name="layout">The rectangles for the layout</param>
        /// <param name="existingView">If not null: an existing View with items, use as base (if an item in viewItems are on a position with an existing item, then the new item will replace it).</param>
        /// <returns>The created view</returns>
        public View CreateCustomView([NotNull] List<VideoOS.Platform.Client.ViewControlItem> viewItems, [NotNull] System.Drawing.Rectangle[] layout, [CanBeNull] View existingView)
        {
            // The rectangles become a PlatformLayout. Items are merged into the view, replacing
            // any item of existingView at the same position. Unlike CreateView, the view is not
            // added to the view configuration.
            viewItems.NullCheck();
            layout.NullCheck();

            ViewLayoutBase viewLayout = new PlatformLayout("Custom View", Guid.NewGuid(), layout);
            VideoOS.RemoteClient.Application.Data.Configuration.View view = new VideoOS.RemoteClient.Application.Data.Configuration.View(viewLayout.DisplayName, viewLayout);
            ViewConfiguration.InsertViewControlItemsIntoView(viewItems, view, existingView);

            return view;
        }

        public View GetDisplayedView(Guid windowId)
        {
            // Detached windows only. The main window's Guid.Empty and unknown ids return null.
            IDetachedWindowInfo foundWindowInfo = GetDetachedWindowInfo(windowId);
            return foundWindowInfo?.DetachedViewWindow.DisplayedView;
        }

        public bool SetDisplayedView(Guid windowId, View view)
        {
            // Keeps the cameras the view is currently showing, with no revert to its default
            // cameras.
            return SetDisplayedView(windowId, view, false);
        }

        public bool SetDisplayedView(Guid windowId, View view, bool revertToDefaultCameras)
        {
            // Returns false for the main window and for unknown ids. The window's SetDisplayedView
            // gets null as its last argument.
            IDetachedWindowInfo foundWindowInfo = GetDetachedWindowInfo(windowId);
            if (foundWindowInfo != null)
            {
                foundWindowInfo.DetachedViewWindow.SetDisplayedView(view, revertToDefaultCameras, null);
                return true;
            }
            return false;
        }

        public Guid[] GetAllWindowIds()
        {
            // Ids of all registered detached windows, floating and full screen, in opening order.
            // The main window is not included.
            List<Guid> idList = new List<Guid>();
            foreach (DetachedWindowInfo windowInfo in _detachedWindowsList)
            {
                idList.Add(windowInfo.WindowId);
            }

            return idList.ToArray();

        }

        public Guid[] GetFloatingWindowIds()
        {
            // The IsFullScreenWindow test splits the same list: floating windows here, full screen
            // windows in the next method.
            List<Guid> idList = new List<Guid>();
            foreach (DetachedWindowInfo windowInfo in _detachedWindowsList)
            {
                if (!windowInfo.DetachedViewWindow.IsFullScreenWindow)
                {
                    idList.Add(windowInfo.WindowId);
                }
            }

            return idList.ToArray();
        }

        public Guid[] GetFullScreenWindowIds()
        {
            List<Guid> idList = new List<Guid>();
            foreach (DetachedWindowInfo windowInfo in _detachedWindowsList)
            {
                if (windowInfo.DetachedViewWindow.IsFullScreenWindow)
                {
                    idList.Add(windowInfo.WindowId);
                }
            }

            return idList.ToArray();
        }

        public bool SetFloatingWindowLocation(Guid windowId, Point location)
        {
            // windowId must name a registered detached window, because the lookup result is used
            // without a check. Full screen windows keep their placement and return false.
            IDetachedWindowInfo foundWindowInfo = GetDetachedWindowInfo(windowId);
            if (!foundWindowInfo.DetachedViewWindow.IsFullScreenWindow)
            {
                foundWindowInfo.DetachedViewWindow.Location = location;
                return true;
            }
            return false;
        }

        public bool SetFloatingWindowSize(Guid windowId, Size size)
        {
            // Same precondition as SetFloatingWindowLocation. The size is applied only to floating
            // windows.
            IDetachedWindowInfo foundWindowInfo = GetDetachedWindowInfo(windowId);
            if (!foundWindowInfo.DetachedViewWindow.IsFullScreenWindow)
            {
                foundWindowInfo.DetachedViewWindow.Size = size;
                return true;
            }
            return false;
        }

        public bool MaximizeFloatingWindow(Guid windowId)
        {
            IDetachedWindowInfo foundWindowInfo = GetDetachedWindowInfo(windowId);
            // Returns false for full screen windows without calling Maximize; otherwise it returns
            // Maximize's own result.
            return !foundWindowInfo.DetachedViewWindow.IsFullScreenWindow && foundWindowInfo.DetachedViewWindow.Maximize();
        }

        public bool RestoreFloatingWindow(Guid windowId)
        {
            IDetachedWindowInfo foundWindowInfo = GetDetachedWindowInfo(windowId);
            // Returns false for full screen windows; otherwise it returns the window's Restore
            // result.
            return !foundWindowInfo.DetachedViewWindow.IsFullScreenWindow && foundWindowInfo.DetachedViewWindow.Restore();
        }

        public bool MinimizeFloatingWindow(Guid windowId)
        {
            IDetachedWindowInfo foundWindowInfo = GetDetachedWindowInfo(windowId);
            // Returns false for full screen windows; otherwise it returns the window's Minimize
            // result.
            return !foundWindowInfo.DetachedViewWindow.IsFullScreenWindow && foundWindowInfo.DetachedViewWindow.Minimize();
        }

        #region ShowCameraTemporarily
        internal class ShowCameraTemprorarilyRequestEventArgs : EventArgs
        {
            /// <summary>
            /// All three properties have private setters and are set only by the constructor, so
            /// the arguments cannot change after creation.
            /// </summary>
            public Guid WindowId { get; private set; }

            public int GridIndex { get; private set; }

            public Guid CameraId { get; private set; }

            internal ShowCameraTemprorarilyRequestEventArgs(Guid windowId, int gridIndex, Guid cameraId)
            {
                WindowId = windowId;
                GridIndex = gridIndex;
                CameraId = cameraId;
            }
        }
        #endregion

        /// <summary>
        /// Information about a display screen
        /// </summary>
        public class ScreenInfo
        {
            /// <summary>
            /// Fields are set only by the constructor. ScreenIndex is 0 for the primary display and
            /// 1 or more for secondaries, as assigned in the Update methods, and full screen state
            /// saves and restores it.
            /// </summary>
            private System.Windows.Forms.Screen _screen;
            private int _screenIndex;
            private string _displayName = "";

            public ScreenInfo(System.Windows.Forms.Screen screen, string displayName, int screenIndex)
            {
                _screen = screen;
                _displayName = displayName;
                _screenIndex = screenIndex;
            }

            public System.Windows.Forms.Screen Screen => _screen;

            public string DisplayName => _displayName;

            public int ScreenIndex => _screenIndex;
        }

        /// <summary>
        /// Checks if a camera is already been shown in a window.
        /// </summary>
        /// <param name="cameraId">Camera id</param>
        /// <returns>True if camera is used in any of the views.</returns>
        public bool VisibleCamera(Guid cameraId)
        {
            // windows with views
            Guid[] windowIds = GetAllWindowIds();
            // Checks each detached window's displayed view, then the main window's selected view.
            // Only top-level CameraViewItem entries are checked, by their current CameraId, not
            // DefaultCameraId. Background workrooms of the main window are not checked.
            foreach (Guid windowId in windowIds)
            {
                View view = GetDisplayedView(windowId);
                if (view != null)
                {
                    foreach (VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase item in view.ViewItems)
                    {
                        if (item is CameraViewItem camView && camView.CameraId == cameraId)
                        {
                            return true;
                        }
                    }
                }
            }

            // main window
            View mainView = GetMainWindowDisplayedView();
            if (mainView != null)
            {
                foreach (VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase item in mainView.ViewItems)
                {
                    if (item is CameraViewItem camView && camView.CameraId == cameraId)
                    {
                        return true;
                    }
                }

            }

            return false;
        }

        /// <summary>
        /// Reload currently showed view
        /// </summary>
        public void ReloadView()
        {
            // GetAllWindowManagers throws before the first iteration when the main manager is
            // missing. The main window reloads first, then detached windows in list order.
            foreach (IRegularWindowManager windowManager in GetAllWindowManagers())
            {
                windowManager.WorkroomController.ReloadView();
            }
        }

        #region private/internal code
        private IDetachedWindowInfo GetDetachedWindowInfo(Guid windowId)
        {
            // Searches registered windows only; null also for windows that are already closing.
            foreach (IDetachedWindowInfo windowInfo in _detachedWindowsList)
            {
                if (windowInfo.WindowId == windowId)
                {
                    return windowInfo;
                }
            }
            return null;
        }

        internal static XmlNode BuildGisMapViewItem(Guid id, Guid smartClientId, Dictionary<string, string> properties)
        {
            // Passing Guid.Empty means the ActivatedMapItemId property is left out.
            return BuildGisMapViewItem(id, smartClientId, Guid.Empty, properties);
        }

        /// <summary>
        /// Builds a viewitem element with id, type and smartClientId attributes, an empty iteminfo
        /// element and a properties element. Only the five known property names are written, in
        /// fixed order, and only when the dictionary has them; other keys are ignored. The result
        /// is the document element of a document built for this call.
        /// </summary>
        internal static XmlNode BuildGisMapViewItem(Guid id, Guid smartClientId, Guid activatedMapItemId, Dictionary<string, string> properties)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                XmlTextWriter writer = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
                // WriteStartDocument(true) writes standalone="yes" in the XML declaration.
                writer.WriteStartDocument(true);
                writer.WriteStartElement("viewitem");
                writer.WriteAttributeString("id", id.ToString());
                writer.WriteAttributeString("type", "VideoOS.RemoteClient.Plugin.GisMap.GisMapViewItem, VideoOS.RemoteClient.Plugin.GisMap");
                writer.WriteAttributeString("smartClientId", smartClientId.ToString());
                writer.WriteStartElement("iteminfo");
                writer.WriteEndElement();
                writer.WriteStartElement("properties");

                XmlWritePropertyElement(properties, StartupPositionPropertyName, writer);
                XmlWritePropertyElement(properties, IsLocationSelectorVisiblePropertyName, writer);
                XmlWritePropertyElement(properties, IsBackButtonVisiblePropertyName, writer);
                XmlWritePropertyElement(properties, IsHomeButtonVisiblePropertyName, writer);
                XmlWritePropertyElement(properties, IsReCenterButtonVisiblePropertyName, writer);
                if (activatedMapItemId != Guid.Empty)
                {
                    writer.WriteStartElement("property");
                    writer.WriteAttributeString("name", "ActivatedMapItemId");
                    writer.WriteAttributeString("value", activatedMapItemId.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();

                writer.Flush();
                // The stream is rewound after Flush so XmlDocument.Load reads from the start.
                ms.Position = 0;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(ms);
                writer.Close();

                return xmlDoc.DocumentElement;
            }
        }

        private static void XmlWritePropertyElement(Dictionary<string, string> properties, string StartupPosition, XmlTextWriter xmlTextWriter)
        {
            // Works for whichever property name it is given. A name missing from the dictionary
            // writes nothing, so the view item keeps its own default.
            if (properties.TryGetValue(StartupPosition, out var reCenterButtonString))
            {
                xmlTextWriter.WriteStartElement("property");
                xmlTextWriter.WriteAttributeString("name", StartupPosition);
                xmlTextWriter.WriteAttributeString("value", reCenterButtonString);
                xmlTextWriter.WriteEndElement();
            }
        }
        private (IWorkroom workroom, ViewItemBase viewItem) FindSelectedViewItemInWindow(IWorkroom workroom)
        {
            // Visits the workroom and its hierarchy in the order returned and stops at the first
            // workroom with a selected view item. If none has one, the original workroom comes
            // back with a null item.
            IEnumerable<IWorkroom> allWorkroomsForWindowForWindow = Workroom.WorkroomExtension.FindAllWorkroomsInHierarchy(workroom, true);
            foreach (IWorkroom currentWorkroomToFindSelectedViewIn in allWorkroomsForWindowForWindow)
            {
                if (currentWorkroomToFindSelectedViewIn.ViewSelector.SelectedViewItem != null)
                {
                    return (currentWorkroomToFindSelectedViewIn, currentWorkroomToFindSelectedViewIn.ViewSelector.SelectedViewItem);
                }
            }

            return (workroom, null);
        }

        internal static Dictionary<IWorkroom, View> GetWorkroomsAndViews(IWindowManager windowManager)
        {
            var workroomsAndViews = new Dictionary<IWorkroom, View>();
            // The result holds only workrooms that have a selected view. Dictionary.Add throws if
            // the same workroom is reached twice.
            FindWorkroomsAndViews(windowManager.WorkroomController.SelectedWorkroom, (workroom, view) => workroomsAndViews.Add(workroom, view));
            return workroomsAndViews;
        }

        private static void FindWorkroomsAndViews(IWorkroom workroom, Action<IWorkroom, View> addView)
        {
            // Depth-first through linked children. A workroom without a selected view is not
            // added, but its children are still visited.
            if (workroom != null)
            {
                if (workroom.ViewSelector.SelectedView != null)
                {
                    addView.Invoke(workroom, workroom.ViewSelector.SelectedView);
                }

                foreach (IWorkroom linkedChild in workroom.LinkedWorkroomChildren)
                {
                    FindWorkroomsAndViews(linkedChild, addView);
                }
            }
        }

        /// <summary>
        /// Writes a MainWindowStateInfo document, version 1.0, with the selected workroom id and
        /// every persistable workroom of the main window. RestoreFromMainWindowStateInfo reads it
        /// back. Needs the main manager.
        /// </summary>
        public XmlDocument GetMainWindowStateInfo()
        {
            XmlDocument stateInfoDocument = new XmlDocument();
            using (MemoryStream ms = new MemoryStream())
            {
                XmlTextWriter writer = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
                writer.WriteStartDocument(true);
                writer.WriteStartElement("MainWindowStateInfo");
                writer.WriteAttributeString("Version", "1.0");
                writer.WriteStartElement("MainWindow");
                writer.WriteAttributeString("SelectedWorkroomId", MainUIWindowManager.WorkroomController.SelectedWorkroom.Id.ToString());
                WriteWorkroomsStateInfo(writer, MainUIWindowManager);
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                ms.Position = 0;
                stateInfoDocument.Load(ms);
                writer.Close();
            }

            return stateInfoDocument;
        }

        /// <summary>
        /// Writes the FullScreenWindows section and then FloatingWindows, each taken from
        /// _detachedWindowsList by IsFullScreenWindow. Window attributes describe the first
        /// workroom; the nested Workrooms element then lists every persistable workroom.
        /// RestoreFromMultiWindowStateInfo reads this layout.
        /// </summary>
        public XmlDocument GetMultiWindowStateInfo()
        {
            XmlDocument stateInfoDocument = new XmlDocument();
            using (MemoryStream ms = new MemoryStream())
            {
                XmlTextWriter writer = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
                writer.WriteStartDocument(true);
                writer.WriteStartElement("MultiWindowStateInfo");
                writer.WriteAttributeString("Version", "1.0");
                writer.WriteStartElement("FullScreenWindows");
                foreach (IDetachedWindowInfo windowInfo in _detachedWindowsList)
                {
                    if (windowInfo.DetachedViewWindow.IsFullScreenWindow)
                    {
                        // The view workspace id is replaced by the live or playback mode GUID. Any
                        // other workspace keeps its id and forces IsSingleWorkspace to true.
                        // Example: a view-workspace window in Live gets WorkSpaceId set to the
                        // live GUID, and the flat-attribute branch of ReadFloatingWindowStateInfo
                        // maps that back to the view workspace in Live.
                        Guid workSpaceId = Guid.Empty;
                        var isSingleWorkspace = windowInfo.WindowManager.IsTabNavigationDisabled;
                        IDetachedWindowManager wndMgr = windowInfo.WindowManager;
                        // First throws if the window has no workrooms, but opening refuses such
                        // windows.
                        ITabWorkroom workroom = wndMgr.WorkroomController.Workrooms.First();
                        if (workroom.WorkSpaceItem != null) {
                            workSpaceId = workroom.WorkSpaceItem.Id;
                            if (workSpaceId == WorkSpace.WorkSpaceController.WsViewId)
                            {
                                workSpaceId = (workroom.WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Live ? WORKSPACE_MODE_LIVE : WORKSPACE_MODE_PLAYBACK);
                            }
                            else
                            {
                                isSingleWorkspace = true;
                            }
                        }

                        Guid viewId = workroom.ViewSelector.SelectedView?.Id ?? Guid.Empty;

                        writer.WriteStartElement("FullScreenWindow");
                        writer.WriteAttributeString("ViewId", viewId.ToString());
                        writer.WriteAttributeString("WorkSpaceId", workSpaceId.ToString());
                        writer.WriteAttributeString("IsSingleWorkspace", isSingleWorkspace.ToString());
                        // IsTabNavigationDisabled is written with the same value as
                        // IsSingleWorkspace. The restore path does not read either attribute.
                        writer.WriteAttributeString("IsTabNavigationDisabled", isSingleWorkspace.ToString());
                        writer.WriteAttributeString("IsLivePlaybackNavigationDisabled", windowInfo.WindowManager.IsLivePlaybackNavigationDisabled.ToString());
                        // A restore maps this index back with 0 as the primary screen and n as
                        // SecondaryScreens[n - 1].
                        writer.WriteAttributeString("ScreenIndex", Convert.ToString(windowInfo.DetachedViewWindow.FullScreenScreenInfo.ScreenIndex, CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("IsLinked", IsWorkroomLinked(wndMgr, workroom).ToString());
                        writer.WriteAttributeString("SelectedWorkroomId", wndMgr.WorkroomController.SelectedWorkroom.Id.ToString());

                        // Window-level states describe the first workroom. WriteWorkroomsStateInfo
                        // then repeats states for each persistable workroom.
                        WriteViewItemsStates(writer, workroom);

                        WriteWorkroomsStateInfo(writer, wndMgr);
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();

                writer.WriteStartElement("FloatingWindows");
                foreach (IDetachedWindowInfo windowInfo in _detachedWindowsList)
                {
                    if (!windowInfo.DetachedViewWindow.IsFullScreenWindow)
                    {
                        Guid workSpaceId = Guid.Empty;
                        var isSingleWorkspace = windowInfo.WindowManager.IsTabNavigationDisabled;
                        IRegularWindowManager wndMgr = windowInfo.WindowManager;
                        ITabWorkroom workroom = wndMgr.WorkroomController.Workrooms.First();
                        if (workroom.WorkSpaceItem != null) {
                            workSpaceId = workroom.WorkSpaceItem.Id;
                            if (workSpaceId == WorkSpace.WorkSpaceController.WsViewId)
                            {
                                workSpaceId = (workroom.WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Live ? WORKSPACE_MODE_LIVE : WORKSPACE_MODE_PLAYBACK);
                            }
                            else
                            {
                                isSingleWorkspace = true;
                            }
                        }

                        Guid viewId = workroom.ViewSelector.SelectedView?.Id ?? Guid.Empty;

                        writer.WriteStartElement("FloatingWindow");
                        writer.WriteAttributeString("ViewId", viewId.ToString());
                        writer.WriteAttributeString("WorkSpaceId", workSpaceId.ToString());
                        writer.WriteAttributeString("IsSingleWorkspace", isSingleWorkspace.ToString());
                        writer.WriteAttributeString("IsTabNavigationDisabled", isSingleWorkspace.ToString());
                        writer.WriteAttributeString("IsLivePlaybackNavigationDisabled", windowInfo.WindowManager.IsLivePlaybackNavigationDisabled.ToString());
                        // The position comes from the window's Location and the size from the
                        // rendered ActualWidth and ActualHeight. All are cut to whole numbers and
                        // written with the invariant culture, so restores read them with
                        // Convert.ToInt32.
                        writer.WriteAttributeString("X", Convert.ToString((Int32)windowInfo.DetachedViewWindow.Location.X, CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Y", Convert.ToString((Int32)windowInfo.DetachedViewWindow.Location.Y, CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Width", Convert.ToString((Int32)windowInfo.DetachedViewWindow.ActualWidth, CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Height", Convert.ToString((Int32)windowInfo.DetachedViewWindow.ActualHeight, CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("IsLinked", IsWorkroomLinked(wndMgr, workroom).ToString());
                        // Written in addition to the rectangle. A restore applies it after opening
                        // the window at the saved geometry.
                        writer.WriteAttributeString("IsMaximized", (windowInfo.DetachedViewWindow.WindowState == WindowState.Maximized).ToString());
                        writer.WriteAttributeString("SelectedWorkroomId", wndMgr.WorkroomController.SelectedWorkroom.Id.ToString());

                        WriteViewItemsStates(writer, workroom);

                        WriteWorkroomsStateInfo(writer, wndMgr);
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();

                writer.WriteEndElement();

                writer.WriteEndDocument();
                writer.Flush();
                ms.Position = 0;
                stateInfoDocument.Load(ms);
                writer.Close();
            }

            return stateInfoDocument;
        }

        /// <summary>
        /// Builds the main window state for offline use without any live window. It has one
        /// view-workspace workroom in Playback, in Setup state for a new project or Normal
        /// otherwise, and an empty state string for each item of the selected view. The selected
        /// workroom id equals that workroom's id.
        /// </summary>
        internal static XmlDocument GetOfflineMainWindowStateInfo([CanBeNull] View selectedView, bool newOfflineProject)
        {
            XmlDocument stateInfoDocument = new XmlDocument();
            using (MemoryStream ms = new MemoryStream())
            {
                XmlTextWriter writer = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
                writer.WriteStartDocument(true);
                writer.WriteStartElement("MainWindowStateInfo");
                writer.WriteAttributeString("Version", "1.0");
                writer.WriteStartElement("MainWindow");
                writer.WriteAttributeString("SelectedWorkroomId", WorkSpace.WorkSpaceController.WsViewId.ToString());
                writer.WriteStartElement("Workrooms");
                writer.WriteStartElement("Workroom");
                writer.WriteAttributeString("Id", WorkSpace.WorkSpaceController.WsViewId.ToString().ToString());
                writer.WriteAttributeString("ViewId", selectedView?.Id.ToString() ?? Guid.Empty.ToString());
                writer.WriteAttributeString("WorkSpaceId", WorkSpace.WorkSpaceController.WsViewId.ToString().ToString());
                writer.WriteAttributeString("WorkSpaceMode", WORKSPACE_MODE_PLAYBACK.ToString());
                writer.WriteAttributeString("WorkSpaceState", ConvertFromWorkSpaceState(newOfflineProject ? WorkSpaceState.Setup : WorkSpaceState.Normal).ToString());

                // A null view is written as Guid.Empty and gets no ViewItemStates element, so a
                // restore finds no states and reads them as empty strings.
                if (selectedView != null)
                {
                    writer.WriteStartElement("ViewItemStates");

                    for (int j = 0; j < selectedView.ViewItems.Count; ++j)
                    {
                        ViewItemBase viewItem = (ViewItemBase)selectedView.ViewItems[j];

                        writer.WriteStartElement("ViewItemState");
                        writer.WriteAttributeString("ViewItemIndex", j.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("ViewItemId", viewItem.Id.ToString());
                        // Writing an empty string produces an explicit empty element body, which
                        // ReadViewItemStates reads back as an empty state.
                        writer.WriteString(string.Empty);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                ms.Position = 0;
                stateInfoDocument.Load(ms);
                writer.Close();
            }

            return stateInfoDocument;
        }

        /// <summary>
        /// Both sections are empty, so restoring this document opens no detached windows and
        /// returns 0.
        /// </summary>
        internal static XmlDocument GetOfflineMultiWindowStateInfo()
        {
            XmlDocument stateInfoDocument = new XmlDocument();
            using (MemoryStream ms = new MemoryStream())
            {
                XmlTextWriter writer = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
                writer.WriteStartDocument(true);
                writer.WriteStartElement("MultiWindowStateInfo");
                writer.WriteAttributeString("Version", "1.0");
                writer.WriteStartElement("FullScreenWindows");
                writer.WriteEndElement();

                writer.WriteStartElement("FloatingWindows");
                writer.WriteEndElement();

                writer.WriteEndElement();

                writer.WriteEndDocument();
                writer.Flush();
                ms.Position = 0;
                stateInfoDocument.Load(ms);
            }

            return stateInfoDocument;
        }

        /// <summary>
        /// RestoreFromMainWindowStateInfo
        /// </summary>
        /// <param name="stateInfoDocument">State info document</param>
        /// <param name="simulate">Dry run</param>
        /// <returns>Number of restored windows and id of the selected workroom.</returns>
        public (int WorkroomsCount, Guid _selectedWorkroomId) RestoreFromMainWindowStateInfo(XmlDocument stateInfoDocument, bool simulate)
        {
            // Returns the number of workrooms counted and the saved selected workroom id.
            // Exceptions are logged at debug level and not rethrown. A failure part way returns
            // the count reached so far; a missing root node gives 0 and Guid.Empty. With simulate
            // set, nothing is created and only the count is computed.
            int workroomsCount = 0;
            Guid selectedWorkroomId = Guid.Empty;
            try
            {
                XmlNode mainWindowStateInfoNode = stateInfoDocument.SelectSingleNode("MainWindowStateInfo");
                // Only version 1.0 is understood. Any other version returns 0 and Guid.Empty.
                if (mainWindowStateInfoNode.Attributes["Version"].InnerText == "1.0")
                {
                    XmlNode mainWindowNode = stateInfoDocument.SelectSingleNode("MainWindowStateInfo/MainWindow");

                    if (mainWindowNode != null)
                    {
                        selectedWorkroomId = new Guid(mainWindowNode.Attributes["SelectedWorkroomId"].InnerText);
                        XmlNodeList workroomNodes = mainWindowNode.SelectNodes("Workrooms/Workroom");
                        foreach (XmlNode workroomNode in workroomNodes)
                        {
                            // isMainWindow is true, and the main manager receives the restored
                            // workrooms.
                            workroomsCount += ReadWorkroomStateInfo(workroomNode, selectedWorkroomId, true, MainUIWindowManager, _controllerManager, simulate);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogDebug("Exception caught in {MethodName}. This is the exception info: {Exception}", nameof(RestoreFromMainWindowStateInfo), e);
            }

            return (workroomsCount, selectedWorkroomId);
        }

        /// <summary>
        /// Restores full screen windows first, then floating ones, and returns the number of
        /// windows plus extra workrooms counted. Exceptions are logged at debug level and not
        /// rethrown, so windows opened before a failure stay open and counted.
        /// </summary>
        public int RestoreFromMultiWindowStateInfo(XmlDocument stateInfoDocument, bool simulate)
        {
            int numberOfRestoredWindows = 0;
            try
            {
                XmlNode multiWindowStateInfoNode = stateInfoDocument.SelectSingleNode("MultiWindowStateInfo");
                if (multiWindowStateInfoNode.Attributes["Version"].InnerText == "1.0")
                {
                    XmlNodeList fullScreenWindowNodes = stateInfoDocument.SelectNodes("MultiWindowStateInfo/FullScreenWindows/FullScreenWindow");
                    foreach (XmlNode fullScreenWindowNode in fullScreenWindowNodes)
                    {
                        // Index 0 is the primary screen and n maps to SecondaryScreens[n - 1]. A
                        // saved index above the current count skips the window; for example, index
                        // 2 with one secondary display gives 1 >= 2, which is false.
                        int screenIndex = Convert.ToInt32(fullScreenWindowNode.Attributes["ScreenIndex"].InnerText, CultureInfo.InvariantCulture);
                        ScreenInfo screenInfo = null;
                        if (screenIndex == 0)
                        {
                            screenInfo = PrimaryScreen;
                        }
                        else if (SecondaryScreens.Length >= screenIndex)
                        {
                            screenInfo = SecondaryScreens[screenIndex - 1];
                        }
                        if (screenInfo != null)
                        {
                            // Tab navigation is always enabled on restore. Live and playback
                            // navigation is disabled only when the saved attribute says so; older
                            // saves without it get false.
                            var isTabNavigationDisabled = false;
                            var isLivePlaybackNavigationDisabled = isTabNavigationDisabled;
                            if (fullScreenWindowNode.Attributes["IsLivePlaybackNavigationDisabled"] != null)
                            {
                                isLivePlaybackNavigationDisabled = Convert.ToBoolean(fullScreenWindowNode.Attributes["IsLivePlaybackNavigationDisabled"].InnerText, CultureInfo.InvariantCulture);
                            }

                            numberOfRestoredWindows += ReadFloatingWindowStateInfo(
                                fullScreenWindowNode,
                                _controllerManager,
                                simulate,
                                    (view, workSpaceId, workroomId, workSpaceMode, viewItemStates, browseTime, playbackSpeed, span, isLinked) =>
                                {
                                    // Called by ReadFloatingWindowStateInfo only when a view
                                    // resolved and simulate is false. It opens the window with the
                                    // saved workroom id, applies browse time when online, then
                                    // speed, span and the linked flag, and returns the manager so
                                    // any further saved workrooms can be added to it.
                                    var windowId = OpenFullScreenWindow(view, workSpaceId, workroomId, workSpaceMode, screenInfo, viewItemStates, isTabNavigationDisabled, isLivePlaybackNavigationDisabled);
                                    DetachedViewWindow dvw = GetWindow(windowId);
                                    IDetachedWindowManager wndMgr = dvw.WindowManager;
                                    ITabWorkroom workroom = wndMgr.WorkroomController.Workrooms.First();
                                    if (!_controllerManager.ApplicationController.IsOffline)
                                    {
                                        workroom.BrowseController.SetBrowseTime(browseTime, true, true);
                                    }
                                    workroom.TimelineState.PlaybackSpeed = playbackSpeed;
                                    workroom.TimelineState.Span = span;
                                    wndMgr.IsLinkedWindow = isLinked;

                                    return dvw.WindowManager;
                                });
                        }
                    }

                    XmlNodeList floatingWindowNodes = stateInfoDocument.SelectNodes("MultiWindowStateInfo/FloatingWindows/FloatingWindow");
                    foreach (XmlNode floatingWindowNode in floatingWindowNodes)
                    {
                        // The rectangle is rebuilt from the whole-number X, Y, Width and Height
                        // that GetMultiWindowStateInfo wrote.
                        Point locationPoint = new Point(Convert.ToInt32(floatingWindowNode.Attributes["X"].InnerText, CultureInfo.InvariantCulture), Convert.ToInt32(floatingWindowNode.Attributes["Y"].InnerText, CultureInfo.InvariantCulture));
                        Size size = new Size(Convert.ToInt32(floatingWindowNode.Attributes["Width"].InnerText, CultureInfo.InvariantCulture), Convert.ToInt32(floatingWindowNode.Attributes["Height"].InnerText, CultureInfo.InvariantCulture));
                        Rect locationAndSize = new Rect(locationPoint, size);
                        
                        var isTabNavigationDisabled = false;
                        var isLivePlaybackNavigationDisabled = isTabNavigationDisabled;
                        if (floatingWindowNode.Attributes["IsLivePlaybackNavigationDisabled"] != null)
                        {
                            isLivePlaybackNavigationDisabled = Convert.ToBoolean(floatingWindowNode.Attributes["IsLivePlaybackNavigationDisabled"].InnerText, CultureInfo.InvariantCulture);
                        }
                        var isMaximized = false;
                        if (floatingWindowNode.Attributes["IsMaximized"] != null)
                        {
                            // not available in older configs
                            isMaximized = Convert.ToBoolean(floatingWindowNode.Attributes["IsMaximized"].InnerText, CultureInfo.InvariantCulture);
                        }
                        numberOfRestoredWindows += ReadFloatingWindowStateInfo(
                            floatingWindowNode,
                            _controllerManager,
                            simulate,
                                (view, workSpaceId, workroomId, workSpaceMode, viewItemStates, browseTime, playbackSpeed, span, isLinked) =>
                            {
                                // Opens without preview mode and not maximized. The saved
                                // maximized state is applied after opening, so the window keeps
                                // its saved rectangle as its restore size.
                                var windowId = OpenFloatingWindow(view, workSpaceId, workroomId, workSpaceMode, locationAndSize, viewItemStates, isTabNavigationDisabled, isLivePlaybackNavigationDisabled, false, false);
                                DetachedViewWindow dvw = GetWindow(windowId);
                                IDetachedWindowManager wndMgr = dvw.WindowManager;
                                ITabWorkroom workroom = wndMgr.WorkroomController.Workrooms.First();
                                if (!_controllerManager.ApplicationController.IsOffline)
                                {
                                    workroom.BrowseController.SetBrowseTime(browseTime, true, true);
                                }
                                workroom.TimelineState.PlaybackSpeed = playbackSpeed;
                                workroom.TimelineState.Span = span;
                                wndMgr.IsLinkedWindow = isLinked;
                                if (isMaximized)
                                {
                                    dvw.WindowState = WindowState.Maximized;
                                }
                                return dvw.WindowManager;
                            });
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogDebug("Exception caught in {MethodName}. This is the exception info: {Exception}", nameof(RestoreFromMultiWindowStateInfo), e);
            }

            return numberOfRestoredWindows;
        }

        /// <summary>
        /// Writes one Workroom element per persistable workroom, with id, selected view id
        /// (Guid.Empty when none), workspace id, and mode and state GUIDs. IsLinked is written only
        /// for detached windows. BrowseTime, PlaybackSpeed and TimelineSpan are written only when
        /// online. Each element ends with the view item states.
        /// </summary>
        private static void WriteWorkroomsStateInfo(XmlTextWriter xmlTextWriter, IRegularWindowManager windowManager)
        {
            xmlTextWriter.WriteStartElement("Workrooms");
            foreach (ITabWorkroom workroom in PersistableWorkrooms(windowManager.WorkroomController))
            {
                var viewId = workroom.ViewSelector.SelectedView?.Id ?? Guid.Empty;
                bool isLinked = IsWorkroomLinked(windowManager, workroom);
                xmlTextWriter.WriteStartElement("Workroom");
                xmlTextWriter.WriteAttributeString("Id", workroom.Id.ToString());
                xmlTextWriter.WriteAttributeString("ViewId", viewId.ToString());
                xmlTextWriter.WriteAttributeString("WorkSpaceId", workroom.WorkSpaceItem.Id.ToString());
                xmlTextWriter.WriteAttributeString("WorkSpaceMode", ConvertFromWorkSpaceMode(workroom.WorkSpaceItem.WorkSpaceMode).ToString());
                xmlTextWriter.WriteAttributeString("WorkSpaceState", ConvertFromWorkSpaceState(workroom.WorkSpaceController.WorkSpaceState).ToString());

                if (windowManager is IDetachedWindowManager)
                {
                    xmlTextWriter.WriteAttributeString("IsLinked", isLinked.ToString());
                }
                if (!windowManager.ControllerManager.ApplicationController.IsOffline)
                {
                    // The "O" round-trip format keeps the time's kind. On read, DateTime.Parse
                    // turns a UTC value into local time, and ToUniversalTime converts it back.
                    xmlTextWriter.WriteAttributeString("BrowseTime", workroom.BrowseController.BrowseTime.ToString("O", CultureInfo.InvariantCulture));
                    xmlTextWriter.WriteAttributeString("PlaybackSpeed", workroom.TimelineState.PlaybackSpeed.ToString(CultureInfo.InvariantCulture));
                    // Stored as ticks and rebuilt on read with new TimeSpan(ticks), so the span
                    // comes back exactly.
                    xmlTextWriter.WriteAttributeString("TimelineSpan", workroom.TimelineState.Span.Ticks.ToString(CultureInfo.InvariantCulture));
                }
                WriteViewItemsStates(xmlTextWriter, workroom);
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();
        }

        private static void WriteViewItemsStates(XmlTextWriter xmlTextWriter, ITabWorkroom workroom)
        {
            // Nothing is written for a missing view or a SmartWall view, and a restore then reads
            // empty states for every item.
            View selectedView = workroom.ViewSelector.SelectedView;
            if (selectedView != null && selectedView.ViewType != View.ViewTypes.SmartWall)
            {
                xmlTextWriter.WriteStartElement("ViewItemStates");

                for (int j = 0; j < selectedView.ViewItems.Count; ++j)
                {
                    ViewItemBase viewItem = (ViewItemBase)selectedView.ViewItems[j];

                    // Items without a content holder in this workroom are left out.
                    // ReadViewItemStates then returns an empty string for them, by index or by id.
                    ContentHolderBase contentHolder = viewItem.GetContentHolder(workroom);
                    if (contentHolder != null)
                    {
                        xmlTextWriter.WriteStartElement("ViewItemState");
                        // Both the index and the id are written, so reads can match by position
                        // for attached views or by id for views found through the view group
                        // manager.
                        xmlTextWriter.WriteAttributeString("ViewItemIndex", j.ToString(CultureInfo.InvariantCulture));
                        xmlTextWriter.WriteAttributeString("ViewItemId", viewItem.Id.ToString());
                        xmlTextWriter.WriteString(contentHolder.BuildState(false));
                        xmlTextWriter.WriteEndElement();
                    }
                }
                xmlTextWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads one saved window in either of two layouts. With nested Workroom nodes, the first
        /// usable node defines the window, and the nodes after it are added through
        /// ReadWorkroomStateInfo. Without them, the window node's own WorkSpaceId and ViewId
        /// attributes are used, with the live and playback GUIDs mapped back to the view workspace.
        /// The result is 1 for the window plus one for each extra workroom restored, or 0 when no
        /// view resolves.
        /// </summary>
        private static int ReadFloatingWindowStateInfo(XmlNode floatingWindowNode, IControllerManager controllerManager, bool simulate, Func<View, Guid, Guid, WorkSpaceMode, IList<string>, DateTime, double, TimeSpan, bool, IDetachedWindowManager> createFloatingWindowFunc)
        {
            int numberOfRestoredWindows = 0;
            // A fresh id is used for the flat layout. In the nested layout it is replaced by the
            // saved workroom id.
            Guid windowWorkroomId = Guid.NewGuid();
            Guid workSpaceId = Guid.Empty;
            WorkSpaceMode workSpaceMode = WorkSpaceMode.Unspecificed;
            IWorkSpaceItem wsi = null;

            Guid selectedWorkroomId = Guid.Empty;
            if (floatingWindowNode.Attributes["SelectedWorkroomId"] != null)
            {
                selectedWorkroomId = new Guid(floatingWindowNode.Attributes["SelectedWorkroomId"].InnerText);
            }

            IList<string> viewItemStates = new List<string>();
            View view = null;
            
            DateTime browseTime = DateTime.UtcNow;
            double playbackSpeed = TimelineState.TimelineState.DefaultPlaybackSpeed;
            TimeSpan span = TimelineState.TimelineState.DefaultSpan;
            bool isLinked = false;

            bool useViewLookup = false;

            // Counts the nodes used up by the search, including skipped ones. Example: three nodes
            // where the first workspace is disabled and the second resolves a view give a count of
            // 2, so only the third node is passed to ReadWorkroomStateInfo. If no node resolves a
            // view, the loop runs out and view stays null.
            int workroomCount = 0;
            XmlNodeList workroomNodes = floatingWindowNode.SelectNodes("Workrooms/Workroom");
            if (workroomNodes.Count > 0)
            {
                foreach (XmlNode workroomNode in workroomNodes)
                {
                    ++workroomCount;
                    // Each node overwrites these values, so they describe the last node visited.
                    // That node is the one used when the loop breaks.
                    windowWorkroomId = new Guid(workroomNode.Attributes["Id"].InnerText);
                    workSpaceId = new Guid(workroomNode.Attributes["WorkSpaceId"].InnerText);
                    workSpaceMode = ConvertToWorkSpaceMode(new Guid(workroomNode.Attributes["WorkSpaceMode"].InnerText));

                    IEnumerable<IWorkSpaceItem> workSpaceForWindow = WorkSpace.WorkSpaceController.CreateWorkSpaceItems(controllerManager, workSpaceItemId => workSpaceItemId == workSpaceId);

                    if (workSpaceForWindow.Any())
                    {
                        wsi = workSpaceForWindow.First();
                        WorkSpace.WorkSpaceController.UpdateWorkspaceState(wsi, false, true, false, true, controllerManager);
                        if (wsi.Enabled)
                        {
                            // A workspace's attached view comes before the saved ViewId.
                            // useViewLookup becomes true only for a looked-up view, so states are
                            // matched by item id for such views and by index for attached ones.
                            if (wsi.AttachedView != null)
                            {
                                view = wsi.AttachedView;
                            }

                            if (view == null)
                            {
                                var id = workroomNode.Attributes["ViewId"].InnerText;
                                view = controllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(id);
                                useViewLookup = true;
                            }

                            if (view != null)
                            {
                                viewItemStates = ReadViewItemStates(workroomNode, view, useViewLookup);

                                // Browse time, speed, span and the linked flag are read only from
                                // the node that defines the window. Nodes that are skipped or
                                // added later bring their own values through
                                // ReadWorkroomStateInfo.
                                if (workroomNode.Attributes["BrowseTime"] != null)
                                {
                                    browseTime = DateTime.Parse(workroomNode.Attributes["BrowseTime"].InnerText, CultureInfo.InvariantCulture);
                                    browseTime = browseTime.ToUniversalTime();
                                }
                                if (workroomNode.Attributes["PlaybackSpeed"] != null)
                                {
                                    playbackSpeed = Double.Parse(workroomNode.Attributes["PlaybackSpeed"].InnerText, CultureInfo.InvariantCulture);
                                }
                                if (workroomNode.Attributes["TimelineSpan"] != null)
                                {
                                    span = new TimeSpan(Int64.Parse(workroomNode.Attributes["TimelineSpan"].InnerText, CultureInfo.InvariantCulture));
                                }
                                if (workroomNode.Attributes["IsLinked"] != null)
                                {
                                    isLinked = Convert.ToBoolean(workroomNode.Attributes["IsLinked"].InnerText, CultureInfo.InvariantCulture);
                                }
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // In the flat layout a missing WorkSpaceId skips the workspace step and leaves the
                // mode Unspecificed. A workspace that is unknown or disabled returns 0, so no
                // window opens.
                if (floatingWindowNode.Attributes["WorkSpaceId"] != null)
                {
                    workSpaceId = new Guid(floatingWindowNode.Attributes["WorkSpaceId"].InnerText);
                    // Maps the mode GUIDs that GetMultiWindowStateInfo writes in place of the view
                    // workspace id back to that workspace and its mode. Any other id is used as a
                    // workspace id as it stands.
                    if (workSpaceId == WORKSPACE_MODE_LIVE)
                    {
                        workSpaceId = WorkSpace.WorkSpaceController.WsViewId;
                        workSpaceMode = WorkSpaceMode.Live;
                    }
                    else if (workSpaceId == WORKSPACE_MODE_PLAYBACK)
                    {
                        workSpaceId = WorkSpace.WorkSpaceController.WsViewId;
                        workSpaceMode = WorkSpaceMode.Playback;
                    }
                    IEnumerable<IWorkSpaceItem> workSpaceForWindow = WorkSpace.WorkSpaceController.CreateWorkSpaceItems(controllerManager, workSpaceItemId => workSpaceItemId == workSpaceId);

                    if (!workSpaceForWindow.Any())
                    {
                        return numberOfRestoredWindows;
                    }

                    wsi = workSpaceForWindow.First();
                    WorkSpace.WorkSpaceController.UpdateWorkspaceState(wsi, false, true, false, true, controllerManager);

                    if (!wsi.Enabled)
                    {
                        return numberOfRestoredWindows;
                    }

                    if (wsi.AttachedView != null)
                    {
                        view = wsi.AttachedView;
                    }
                }

                // Falls back to the saved ViewId when no workspace supplied an attached view.
                // GetView returns null for an id that no longer exists, and then nothing opens.
                if (view == null)
                {
                    var id = floatingWindowNode.Attributes["ViewId"].InnerText;
                    view = controllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(id);
                    useViewLookup = true;
                }

                // Returns an empty list for a null view, so a window that is not opened never
                // needs states. The flat layout has no browse time, speed or span, so defaults are
                // used.
                viewItemStates = ReadViewItemStates(floatingWindowNode, view, useViewLookup);
                if (floatingWindowNode.Attributes["IsLinked"] != null)
                {
                    isLinked = Convert.ToBoolean(floatingWindowNode.Attributes["IsLinked"].InnerText, CultureInfo.InvariantCulture);
                }
            }

            // The window counts as restored only once a view has resolved. Simulation counts it
            // the same way without opening anything.
            if (view != null)
            {
                ++numberOfRestoredWindows;
                if (!simulate)
                {
                    IDetachedWindowManager windowManager = createFloatingWindowFunc(view, workSpaceId, windowWorkroomId, workSpaceMode, viewItemStates, browseTime, playbackSpeed, span, isLinked);
                    // Skip(workroomCount) passes over every node the search consumed, so the node
                    // that created the window is not added a second time.
                    foreach (XmlNode workroomNode in workroomNodes.Cast<XmlNode>().Skip(workroomCount))
                    {
                        numberOfRestoredWindows += ReadWorkroomStateInfo(workroomNode, selectedWorkroomId, false, windowManager, controllerManager, false);
                    }
                }
                else
                {
                    // With simulate set, extra workrooms are counted with a null manager.
                    // ReadWorkroomStateInfo does not touch the manager when simulating.
                    foreach (XmlNode workroomNode in workroomNodes.Cast<XmlNode>().Skip(workroomCount))
                    {
                        numberOfRestoredWindows += ReadWorkroomStateInfo(workroomNode, selectedWorkroomId, false, null, controllerManager, true);
                    }
                }
            }

            return numberOfRestoredWindows;
        }

        private static int ReadWorkroomStateInfo(XmlNode workroomNode, Guid selectedWorkroomId, bool isMainWindow, IRegularWindowManager windowManager, IControllerManager controllerManager, bool simulate)
        {
            int numberOfRestoredWindows = 0;
            // Returns 1 or 0. A node without Id counts nothing. WorkSpaceId, WorkSpaceMode and
            // WorkSpaceState must be present, because they are read without checks; a missing one
            // throws, and the caller's catch ends the whole restore.
            if (workroomNode.Attributes["Id"] != null)
            {
                Guid workroomId = new Guid(workroomNode.Attributes["Id"].InnerText);
                View view = null;
                bool useViewLookup = false;
                Guid workSpaceId = Guid.Empty;
                WorkSpaceMode workSpaceMode = WorkSpaceMode.Unspecificed;

                WorkSpaceState workSpaceState = WorkSpaceState.Normal;
                DateTime browseTime = DateTime.UtcNow;
                double playbackSpeed = TimelineState.TimelineState.DefaultPlaybackSpeed;
                TimeSpan span = TimelineState.TimelineState.DefaultSpan;
                bool isLinked = false;

                // Mode and state GUIDs that match no known id fall back to Unspecificed and
                // Normal.
                workSpaceId = new Guid(workroomNode.Attributes["WorkSpaceId"].InnerText);
                workSpaceMode = ConvertToWorkSpaceMode(new Guid(workroomNode.Attributes["WorkSpaceMode"].InnerText));
                workSpaceState = ConvertToWorkSpaceState(new Guid(workroomNode.Attributes["WorkSpaceState"].InnerText));
                if (workroomNode.Attributes["BrowseTime"] != null)
                {
                    browseTime = DateTime.Parse(workroomNode.Attributes["BrowseTime"].InnerText, CultureInfo.InvariantCulture);
                    browseTime = browseTime.ToUniversalTime();
                }
                if (workroomNode.Attributes["PlaybackSpeed"] != null)
                {
                    playbackSpeed = Double.Parse(workroomNode.Attributes["PlaybackSpeed"].InnerText, CultureInfo.InvariantCulture);
                }
                if (workroomNode.Attributes["TimelineSpan"] != null)
                {
                    span = new TimeSpan(Int64.Parse(workroomNode.Attributes["TimelineSpan"].InnerText, CultureInfo.InvariantCulture));
                }
                if (workroomNode.Attributes["IsLinked"] != null)
                {
                    isLinked = Convert.ToBoolean(workroomNode.Attributes["IsLinked"].InnerText, CultureInfo.InvariantCulture);
                }

                // A workspace that is unknown or disabled now skips the workroom and counts
                // nothing.
                IEnumerable<IWorkSpaceItem> wsiRes = WorkSpace.WorkSpaceController.CreateWorkSpaceItems(controllerManager, workSpaceItemId => workSpaceItemId == workSpaceId);
                if (!wsiRes.Any())
                {
                    return numberOfRestoredWindows;
                }

                IWorkSpaceItem wsi = wsiRes.First();
                WorkSpace.WorkSpaceController.UpdateWorkspaceState(wsi, isMainWindow, true, workSpaceId == workroomId ? true : false, workSpaceId == workroomId ? false : true, controllerManager);
                if (!wsi.Enabled)
                {
                    return numberOfRestoredWindows;
                }
                if (wsi.AttachedView != null)
                {
                    view = wsi.AttachedView;
                }

                // As in the window reader, an attached view comes before the saved ViewId, and
                // only a looked-up view switches state matching to item ids.
                if (view == null)
                {
                    var id = workroomNode.Attributes["ViewId"].InnerText;
                    view = controllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(id);
                    useViewLookup = true;
                }

                // A workroom whose id differs from its workspace id is created new and needs a
                // view. One whose id equals its workspace id already exists in the window and is
                // kept without a view.
                if (view == null && workSpaceId != workroomId)
                {
                    return numberOfRestoredWindows;
                }

                // Created workrooms always count. An existing workroom counts only when it is the
                // view workspace. Example: a disabled-view workroom of another workspace with
                // equal ids is restored but adds 0.
                if (workSpaceId != workroomId)
                {
                    ++numberOfRestoredWindows;
                }
                else if (workSpaceId == WorkSpace.WorkSpaceController.WsViewId)
                {
                    ++numberOfRestoredWindows;
                }

                // When simulating, the counting above is all that happens, so windowManager may be
                // null.
                if (!simulate)
                {
                    var viewItemStates = ReadViewItemStates(workroomNode, view, useViewLookup);

                    ITabWorkroom workroom = null;
                    // Equal ids mean the workroom already exists in the window, so it is looked up
                    // by id. If it is not found, the steps below are skipped but the count stays.
                    if (workSpaceId == workroomId)
                    {
                        workroom = windowManager.WorkroomController.Workrooms.FirstOrDefault(x => x.Id == workroomId);
                    }
                    else
                    {
                        // A second workspace item is created and updated with fixed flags, and
                        // that item is handed to CreateWorkroom. It returns 0 again if the
                        // workspace has disappeared or become disabled since the first check.
                        wsiRes = WorkSpace.WorkSpaceController.CreateWorkSpaceItems(controllerManager, workSpaceItemId => workSpaceItemId == workSpaceId);

                        if (!wsiRes.Any())
                        {
                            return numberOfRestoredWindows;
                        }
                        wsi = wsiRes.First();
                        WorkSpace.WorkSpaceController.UpdateWorkspaceState(wsi, isMainWindow, true, false, true, controllerManager);

                        if (!wsi.Enabled)
                        {
                            return numberOfRestoredWindows;
                        }

                        workroom = windowManager.WorkroomController.CreateWorkroom(wsi, workroomId, viewItemStates);
                    }

                    if (workroom != null)
                    {
                        // The saved view is applied only to workspaces that use a shared view. The
                        // saved selected workroom sets it at application level, every other
                        // workroom at window level.
                        if (workroom.WorkSpaceItem.UseSharedView && view != null)
                        {
                            SelectionSetterLevel level = SelectionSetterLevel.Window;

                            if (workroomId == selectedWorkroomId)
                                level = SelectionSetterLevel.Application;
                            workroom.ViewSelector.SetSelectedView(view, false, false, viewItemStates, level);
                        }

                        // Falls back to the other mode when the saved one is unavailable. A saved
                        // Live without live mode switches to Playback. A saved Unspecificed fails
                        // both tests, and because it is not Live it switches to Live.
                        if ((workSpaceMode == WorkSpaceMode.Live && WorkSpaceItem.IsLiveModeAvailable()) || (workSpaceMode == WorkSpaceMode.Playback && WorkSpaceItem.IsPlaybackModeAvailable()))
                        {
                            workroom.WorkSpaceItem.SwitchMode(workSpaceMode);
                        }
                        else
                        {
                            workroom.WorkSpaceItem.SwitchMode(workSpaceMode == WorkSpaceMode.Live ? WorkSpaceMode.Playback : WorkSpaceMode.Live);
                        }

                        // Browse time is restored only when online, matching the writer, which
                        // saves it only when online. Speed and span are restored either way.
                        if (!controllerManager.ApplicationController.IsOffline)
                        {
                            workroom.BrowseController.SetBrowseTime(browseTime, true, true);
                        }
                        workroom.TimelineState.PlaybackSpeed = playbackSpeed;
                        workroom.TimelineState.Span = span;

                        // Setup or normal state is restored only offline and only for workspaces
                        // that support setup. Online, the workroom keeps its current state.
                        if (controllerManager.ApplicationController.IsOffline)
                        {
                            if (wsi.IsSetupSupported)
                            {
                                workroom.WorkSpaceController.WorkSpaceState = workSpaceState;
                            }
                        }

                        // Only the workroom saved as selected is switched to, so the window ends
                        // on the same tab it was saved with.
                        if (workroomId == selectedWorkroomId)
                        {
                            windowManager.WorkroomController.SwitchWorkroom(workroom);
                        }

                        // One linked workroom marks the whole detached window as linked. Nothing
                        // here sets the flag back to false, and the main window is never marked.
                        if (isLinked)
                        {
                            if (windowManager is IDetachedWindowManager detachedWindowManager)
                            {
                                detachedWindowManager.IsLinkedWindow = true;
                            }
                        }
                    }
                }
            }
            return numberOfRestoredWindows;
        }

        private static IList<string> ReadViewItemStates(XmlNode workroomNode, View view, bool ensureSameId)
        {
            var viewItemStates = new List<string>();

            // Returns exactly one entry per view item, in view order, with an empty string where
            // no state was saved. A null view gives an empty list. Example: three items with saved
            // states for indexes 0 and 2 give the first state, an empty string and the third
            // state.
            if (view != null)
            {
                for (int j = 0; j < view.ViewItems.Count; ++j)
                {
                    XmlNode viewItemStateNode = null;
                    // Matching by id keeps states with their items when the view looked up by id
                    // has been rearranged since saving. Matching by index suits attached views.
                    if (ensureSameId)
                    {
                        ViewItemBase viewItemBase = (ViewItemBase)view.ViewItems[j];
                        viewItemStateNode = workroomNode.SelectSingleNode("ViewItemStates/ViewItemState[@ViewItemId=\"" + viewItemBase.Id.ToString() + "\"]");
                    }
                    else
                    {
                        viewItemStateNode = workroomNode.SelectSingleNode("ViewItemStates/ViewItemState[@ViewItemIndex=\"" + j.ToString() + "\"]");
                    }

                    if (viewItemStateNode != null)
                    {
                        viewItemStates.Add(viewItemStateNode.InnerText);
                    }
                    else
                    {
                        viewItemStates.Add(string.Empty);
                    }
                }
            }
            return viewItemStates;
        }

        private static Guid ConvertFromWorkSpaceMode(WorkSpaceMode workSpaceMode)
        {
            // Only Live and Playback have their own ids. Every other mode is written as the
            // unspecified id.
            switch (workSpaceMode)
            {
                case WorkSpaceMode.Live:
                    return WORKSPACE_MODE_LIVE;
                case WorkSpaceMode.Playback:
                    return WORKSPACE_MODE_PLAYBACK;
                default:
                    return WORKSPACE_MODE_UNSPECIFIED;
            }
        }

        private static Guid ConvertFromWorkSpaceState(WorkSpaceState workSpaceState)
        {
            // Only Setup has its own id. Every other state is written as the normal id.
            switch (workSpaceState)
            {
                case WorkSpaceState.Setup:
                    return WORKSPACE_STATE_SETUP;
                default:
                    return WORKSPACE_STATE_NORMAL;
            }
        }

        private static WorkSpaceMode ConvertToWorkSpaceMode(Guid mode)
        {
            // An unknown GUID, such as one from a newer or damaged save, reads as Unspecificed,
            // the same as the explicit unspecified id.
            if (mode == WORKSPACE_MODE_LIVE)
            {
                return WorkSpaceMode.Live;
            }
            if (mode == WORKSPACE_MODE_PLAYBACK)
            {
                return WorkSpaceMode.Playback;
            }
            if (mode == WORKSPACE_MODE_UNSPECIFIED)
            {
                return WorkSpaceMode.Unspecificed;
            }

            return WorkSpaceMode.Unspecificed;
        }

        private static WorkSpaceState ConvertToWorkSpaceState(Guid mode)
        {
            // An unknown GUID reads as Normal, so an unreadable state never leaves a workroom in
            // setup.
            if (mode == WORKSPACE_STATE_NORMAL)
            {
                return WorkSpaceState.Normal;
            }
            if (mode == WORKSPACE_STATE_SETUP)
            {
                return WorkSpaceState.Setup;
            }

            return WorkSpaceState.Normal;
        }

        private static bool IsWorkroomLinked(IRegularWindowManager windowManager, ITabWorkroom workroom)
        {
            // True only when all of these hold: the window is a detached window marked linked; the
            // workroom has a linked parent; it is in the view workspace; and its selected view is
            // missing or is not a SmartWall view. Main window workrooms always give false.
            bool isLinked = windowManager is IDetachedWindowManager wm && wm.IsLinkedWindow;

            return isLinked && workroom.LinkedWorkroomParent != null &&
                   workroom.WorkSpaceItem.Id == WorkSpace.WorkSpaceController.WsViewId &&
                   (workroom.ViewSelector.SelectedView == null || !(workroom.ViewSelector.SelectedView.ViewType == View.ViewTypes.SmartWall));
        }

        private static IEnumerable<ITabWorkroom> PersistableWorkrooms(ITabWorkroomController workroomController)
        {
            // The filter is lazy, so it is evaluated again on each enumeration. Workrooms of
            // disabled workspaces are never saved. View workspace workrooms always are. Other
            // workrooms are saved unless IsMasterWorkroom is true.
            return workroomController.Workrooms.Where(x =>
            {
                if (!x.WorkSpaceItem.Enabled)
                {
                    return false;
                }
                if (x.WorkSpaceItem.Id == WorkSpace.WorkSpaceController.WsViewId)
                {
                    return true;
                }
                return !x.IsMasterWorkroom();
            });
        }
        #endregion
    }
}
