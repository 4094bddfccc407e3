/*
 * Hosts a map view item in a workroom grid. It wraps a MapUserControl, and at construction decides
 * whether to load the item's saved map, load an existing map picked in a create popup, or open
 * setup for a new map. Map-set events from the control make the first loaded or changed map the
 * navigation home and the item's MapGuid. A DispatcherTimer drives auto-maximize:
 * CheckAutoMaximize arms it outside setup mode, idle-state changes pause and resume it, and its
 * tick maximizes the item and listens for Escape to restore it. Close removes these subscriptions,
 * unregisters the cameras in RegisteredCameras, and shuts the control down.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Controllers.PtzSessionController;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.RemoteClient.Plugin.Map.Windows;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared.ServerAPI;
using System.Globalization;
using static VideoOS.RemoteClient.Application.Controllers.ServerCommandController;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// Content holder for MapViewItem; it also serves the smart-wall toolbar item and reports that
    /// digital zoom is off.
    /// </summary>
    class MapContentHolder : ContentHolderBase, IToolBarItemSendCameraToSmartWallProvider, VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.IIndividualDigitalZoomContentHolder
    {
        /// <summary>
        /// Compared with the parent view's Id in BuildAlarmManagementMessageRetrieverId to tell
        /// whether this item sits in that workspace.
        /// </summary>
        internal static Guid AlarmManagementWorkSpaceId = new Guid("5A77E227-1A5E-4D7B-B345-46A7BB993037");

        private MapUserControl _mapUserControl;
        /// <summary>
        /// True until the first OnMapSetEvent, which then makes the loaded map the home map.
        /// </summary>
        private bool _firstmap;
        /// <summary>
        /// Created only for map view items, so handlers null-check it; its interval comes from the
        /// item's TimeoutSeconds.
        /// </summary>
        private DispatcherTimer _maximizeMapViewItemTimer;
        /// <summary>
        /// Tracks the idle-state subscription so CheckAutoMaximize never adds it twice and Close
        /// removes it only when present.
        /// </summary>
        private bool _idleChangedEventUsed;
        /// <summary>
        /// Tracks the Escape key subscription added once the item is maximized, so it can be
        /// removed exactly once.
        /// </summary>
        private bool _keyPressedEventUsed;
        /// <summary>
        /// Static, so one value is shared by every map content holder; the device error handler
        /// compares it with the failing device and then clears it.
        /// </summary>
        public static Camera Camera { get; set; }

        /// <summary>
        /// Created in Initialize; Close unregisters each id from the PTZ session controller.
        /// </summary>
        public List<Guid> RegisteredCameras { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="viewItem"></param>
        /// <param name="workroom"></param>
        public MapContentHolder(ViewItemBase viewItem, IWorkroom workroom)
            : base(viewItem, workroom)
        {
            // Set before any load so the first map-set notification is treated as the home map.
            _firstmap = true;
            // The map control uses its own cursors while items are dragged.
            _uiComponentControl.UseDefaultDraggingCursors = false;

            MapViewItem mapViewItem = viewItem as MapViewItem;

            if (mapViewItem != null)
            {
                // The timer exists only for map view items; every later use is reached through a
                // non-null MapViewItem or a null check.
                _maximizeMapViewItemTimer = new DispatcherTimer();
                _maximizeMapViewItemTimer.Tick += _maximizeMapViewItemTimer_Tick;
                // General Initialization
                Initialize();
                // Subscribed after Initialize, which is where _mapUserControl is created.
                _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            
                // Moved here in order to correctly position and resize preview map when maximized.
                if (_mapUserControl != null)
                {
                    // Subscribed before any LoadMap call below, so the notification from that load
                    // sets the home map and the item's MapGuid.
                    _mapUserControl.OnMapSetEvent += _mapUserControl_OnMapSetEvent;
                    // The home map starts empty; _mapUserControl_OnMapSetEvent fills it in once a
                    // map has loaded.
                    _mapUserControl.NavigationHome = Guid.Empty;
                    _mapUserControl.NavigationHomeServerID = Guid.Empty;

                    // Check if Guid is empty, then it is a "New: Create map" Or we already have it opened the map create by this popup
                    if (mapViewItem.MapGuid == Guid.Empty)
                    {
                        // With no map stored there is nothing to navigate, so back, forward and
                        // home stay disabled until a map is set.
                        _mapUserControl.SetButtonBackEnabled(false);
                        _mapUserControl.SetButtonForwardEnabled(false);
                        _mapUserControl.SetButtonHomeEnabled(false);

                        // A new item seen for the first time in setup mode opens the new-map setup
                        // with the popup's data and selects the background element.
                        if (!mapViewItem.HasBeenInitialized && _workroom.WorkSpaceController.WorkSpaceState == Application.Controllers.WorkSpace.WorkSpaceState.Setup)
                        {
                            _mapUserControl.SetupWindowHasInformation(mapViewItem.CreateMapPopup, true, MapChange.NewMap);
                            MapToolBox.Instance.RegisterMapUserControl(_mapUserControl, true);
                            mapUserControl_OnSelected(@"Background");
                        }
                        else // Case when we asked to create a map for another window manager context and the window manager action was redo, where this is the result
                        {
                            // The popup is null or belongs to another workroom; in that case only
                            // an existing-map choice leads to a load here.
                            if (mapViewItem.CreateMapPopup?.Workroom != _workroom)
                            {
                                var createMapPopup = mapViewItem.CreateMapPopup;
                                // IsChecked is a nullable bool, so both HasValue and Value must
                                // hold before the popup's selected map is used.
                                if (createMapPopup != null && createMapPopup._checkBoxExistingMap.IsChecked.HasValue &&
                                    createMapPopup._checkBoxExistingMap.IsChecked.Value)
                                {
                                    var selectedMap = createMapPopup.SelectedExistingMap;
                                    if (selectedMap != null)
                                    {
                                        // The selected map's string ID becomes a Guid; no server
                                        // id is passed, so the load uses Guid.Empty for it.
                                        Guid id = Constants.ConvertStringToGuid(selectedMap.ID.ID);
                                        LoadMap(id, Guid.Empty);
                                        MapToolBox.Instance.RegisterMapUserControl(_mapUserControl, true);
                                    }
                                }
                            }
                            else if (_workroom.WorkSpaceController.WorkSpaceItem != null && _workroom.WorkSpaceController.WorkSpaceItem.Id != Application.Controllers.WorkSpace.WorkSpaceController.WsViewId)
                            {
                                MapToolBox.Instance.RegisterMapUserControl(_mapUserControl, true);
                            }
                        }
                    }
                    else
                    {
                        // A stored map: it is loaded from its own server, and the resulting
                        // map-set event makes it the home map.
                        LoadMap(mapViewItem.MapGuid, mapViewItem.MapServerId);
                        MapToolBox.Instance.RegisterMapUserControl(_mapUserControl, true);
                    }

                    // Allowed only when the overview is not already shown.
                    if (!_mapUserControl.IsMapOverviewShown())
                    {
                        _mapUserControl.AllowShowMapOverview();
                    }

                    // Automatic maximize 
                    CheckAutoMaximize(mapViewItem);

                    // The popup is dropped only by the workroom it belongs to; an item built for
                    // another workroom keeps it for its own holder.
                    if (mapViewItem.CreateMapPopup?.Workroom == _workroom)
                    {
                        mapViewItem.CreateMapPopup = null;
                    }
                }

                // Only map items listen for device errors; Close removes the handler when the
                // server command controller is still present.
                _controllerManager.ServerCommandController.DeviceSpecificError += ServerCommandController_DeviceSpecificError;
            }

            // Runs for every view item, map or not.
            ToolbarItemSendCameraToSmartWallProviderUpdate();
        }

        /// <summary>
        /// Properties
        /// </summary>
        internal MapUserControl MapUserControl => _mapUserControl;

        private void ServerCommandController_DeviceSpecificError(object sender, DeviceSpecificErrorEventArgs e)
        { 
            // The work goes into an action passed to the application dispatcher, because it reads
            // UI selection and shows a message on the content holder control.
            Action action = () =>
            {
                // A null Camera becomes Guid.Empty, which the next check rejects, so errors are
                // ignored while no camera is set.
                Guid camera = Camera == null ? Guid.Empty : Camera.DeviceId;
                if (camera != Guid.Empty && camera == e.DeviceId)
                {
                    // Only the selected view item shows the message, but Camera is still cleared
                    // for a matching device in any case.
                    if (_controllerManager.ApplicationController.GlobalViewSelection.SelectedViewItem == ViewItem)
                    {
                        string username = null;
                        PtzSessionControllerInfo info = null;
                        // A reference count of zero means no local PTZ session data for the
                        // camera, so the session info is fetched from the server.
                        if (_controllerManager.PtzSessionController.GetReferenceCount(camera) == 0)
                        {
                            info = GetPtzInfoFromServer(camera);
                        }
                        else
                        {
                            info = _controllerManager.PtzSessionController.GetPtzSessionInfo(camera);
                        }

                        // The name shown is a patrolling text, an anonymous-user text, or the
                        // session's user name, checked in that order.
                        if (info.SessionUserType == PtzSessionUserType.Patrolling)
                        {
                            username = MapResources.CameraPtzSessionStatusPatrolling;
                        }
                        else if (info.IsAnonymous)
                        {
                            username = MapResources.CameraPtzSessionStatusAnonymousUser;
                        }
                        else
                        {
                            username = info.UserName;
                        }

                        ContentHolderControl.ShowErrorMessage(string.Format(CultureInfo.CurrentCulture,
                            MapResources.CameraPtzSessionControlledByErrorMessage, username));
                    }

                    // Cleared so a later error for the same device is not reported again until
                    // Camera is set anew.
                    MapContentHolder.Camera = null;
                }
            };
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(action);
        }

        private PtzSessionControllerInfo GetPtzInfoFromServer(Guid cameraId)
        {
            // Server session info is combined with the current login settings to build the
            // controller-side info object.
            IPtzSessionInfo info = _controllerManager.ServerCommandController.PTZGetSessionInfo(cameraId);
            return new PtzSessionControllerInfo(info, _controllerManager.ApplicationController.SystemInformation.LoginSettings);
        }

        /// <summary>
        /// Initialize this content holder
        /// </summary>
        private void Initialize()
        {
            // Builds the map control and wires its events; the constructor depends on
            // _mapUserControl being set after this call for map items.
            MapViewItem mapViewItem = ViewItem as MapViewItem;
            RegisteredCameras = new List<Guid>();

            if (mapViewItem != null)
            {
                // The retriever id suffix is empty except inside the alarm management workspace.
                _mapUserControl = new MapUserControl(_workroom, mapViewItem, BuildAlarmManagementMessageRetrieverId(), this);
                _mapUserControl.OnSelected += mapUserControl_OnSelected;
                _mapUserControl.OnDoubleClickEvent += mapUserControl_OnDoubleClick;
                _mapUserControl.OnDraggedViewItemDroppedEvent += mapUserControl_OnDraggedViewItemDroppedEvent;

                // A delegate rather than an event: the control calls it to ask the grid whether a
                // dragged view item may be dropped here.
                _mapUserControl.DraggedViewItemEnteredHandler = mapUserControl_HandleDraggedViewItemEntered;

                mapViewItem.OnViewSettingChanged += mapViewItem_OnViewSettingChanged;
                // The view item keeps a reference to the control; Close sets it back to null.
                mapViewItem.MapUserControl = _mapUserControl;
                // The map control becomes the content of the UI component under the key
                // "MapViewItem".
                _uiComponentControl.SetContent(_mapUserControl, @"MapViewItem");

                // Clear Map User control focus visual so the map user control does not display an dotted border
                _mapUserControl.FocusVisualStyle = null;
            }
        }

        /// <summary>
        /// Returns "-" followed by a layout Guid when the parent view is the alarm management
        /// workspace, and an empty string otherwise.
        /// </summary>
        string BuildAlarmManagementMessageRetrieverId()
        {
            Guid alarmLayoutID = Guid.Empty;
            if (ViewItem.Parent is View view &&
                view.Id == AlarmManagementWorkSpaceId)
            {
                // The window manager's id is used, and Kind.Window when that id is empty; for
                // window id W the result is "-" plus W's default string form.
                alarmLayoutID = _workroom.WindowManager.WindowId;
                if (alarmLayoutID == Guid.Empty)
                    alarmLayoutID = Kind.Window;
            }

            if (alarmLayoutID != Guid.Empty)
                return $"-{alarmLayoutID}";

            return string.Empty;
        }

        /// <summary>
        /// Close this content holder
        /// </summary>
        public override void Close()
        {

            // The tick handler is detached and the timer stopped before it is dropped, so a
            // pending tick cannot fire on a closed holder.
            if (_maximizeMapViewItemTimer != null)
            {
                _maximizeMapViewItemTimer.Tick -= _maximizeMapViewItemTimer_Tick;
                if (_maximizeMapViewItemTimer.IsEnabled)
                {
                    _maximizeMapViewItemTimer.Stop();
                }
                _maximizeMapViewItemTimer = null;
            }

            if (_mapUserControl != null)
            {
                // Events are detached before ShutDown so that the control's own teardown cannot
                // call back into this holder.
                _mapUserControl.OnSelected -= mapUserControl_OnSelected;
                _mapUserControl.OnDoubleClickEvent -= mapUserControl_OnDoubleClick;
                _mapUserControl.OnMapSetEvent -= _mapUserControl_OnMapSetEvent;
                _mapUserControl.OnDraggedViewItemDroppedEvent -= mapUserControl_OnDraggedViewItemDroppedEvent;

                _mapUserControl.ShutDown();
                _mapUserControl = null;
            }

            MapViewItem mapViewItem = ViewItem as MapViewItem;
            if (mapViewItem != null)
            {
                mapViewItem.OnViewSettingChanged -= mapViewItem_OnViewSettingChanged;
                mapViewItem.MapUserControl = null;
                mapViewItem = null;
            }

            // Each registered camera is unregistered once; an empty or missing list is skipped.
            if (_controllerManager != null && _controllerManager.PtzSessionController != null && RegisteredCameras != null && RegisteredCameras.Count > 0)
            {
                foreach (Guid id in RegisteredCameras)
                {
                    _controllerManager.PtzSessionController.UnregisterCamera(id);
                }
            }

            // The flags show whether the idle and key subscriptions are live, so only
            // subscriptions that were actually made are removed.
            if (_controllerManager != null && _controllerManager.ApplicationController != null) 
            {
                if (_idleChangedEventUsed && _controllerManager.ApplicationController.IdleController != null)
                {
                    _idleChangedEventUsed = false;
                    _controllerManager.ApplicationController.IdleController.OnIdleStateChanged -= IdleController_OnIdleStateChanged;
                }
                if (_keyPressedEventUsed)
                {
                    _keyPressedEventUsed = false;
                    _controllerManager.ApplicationController.KeyboardEvents.KeyPressEvent -= ApplicationController_KeyPressEvent;
                }
                if (_controllerManager.ServerCommandController != null)
                {
                    _controllerManager.ServerCommandController.DeviceSpecificError -= ServerCommandController_DeviceSpecificError;
                }
            }

            // Removes the subscription added in the constructor.
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;

            // Base cleanup runs last, after the map-specific resources are released.
            base.Close();
        }

        /// <summary>
        /// Reset the focus to this content holder
        /// </summary>
        public override void ResetContentHolderFocus()
        {
            // Does nothing after Close, because _mapUserControl is null by then.
            if (_mapUserControl != null)
            {
                _mapUserControl.ResetFocus();
            }
        }

        /// <summary>
        /// _mapUserControl on load/unload map event is being fired - so do the following
        /// </summary>
        /// <param name="mapGuid">Guid of the map being loaded</param>
        /// <param name="mapName">Name of map being loaded</param>
        /// <param name="mapServerID">Server Guid of where the map resides at</param>
        /// <param name="mapTimestamp">Timestamp of map - to determine if new map need to be downloaded or not</param>
        void _mapUserControl_OnMapSetEvent(Guid mapGuid, string mapName, DateTime mapTimestamp, Guid mapServerID)
        {
            // Check whether we have managed to load a map
            MapViewItem mapViewItem = ViewItem as MapViewItem;
            // Skipped after Close or for non-map items; CheckAutoMaximize below handles a null
            // item itself.
            if (mapViewItem != null && _mapUserControl != null)
            {
                // The first map loaded, or the map chosen during a map change, becomes the home
                // map that GoHome returns to.
                if (_firstmap || _mapUserControl.MapChanging) // load homemap first time IF no map loaded already
                {
                    // Keep the newly loaded map as the home map (GoHome())
                    mapViewItem.HasBeenInitialized = true;
                    _mapUserControl.NavigationHome = mapGuid;
                    _mapUserControl.NavigationHomeServerID = mapServerID;
                    _mapUserControl.NavigationHomeName = mapName;
                    _mapUserControl.NavigationHomeTimestamp = mapTimestamp;
                    _mapUserControl.SetButtonHomeEnabled(true);
                    mapViewItem.MapGuid = mapGuid;

                    // Runs only once; later loads update the home map only while MapChanging is
                    // set.
                    if (_firstmap)
                    {
                        mapViewItem.MapUserControl = _mapUserControl;
                        _firstmap = false;
                    }

                    // Both flags are reset so ordinary navigation afterwards does not replace the
                    // home map.
                    _mapUserControl.MapChanging = false;
                    _mapUserControl.LoadingMap = false;
                }
            }

            // Re-checked after each map set, so auto-maximize follows the item's current settings.
            CheckAutoMaximize(mapViewItem);
        }

        /// <summary>
        /// Event that fires when the _mapUserControl must know
        /// if the viewItem has changed <br />
        /// In this case, we just notify the parent that something
        /// has changed in the viewItem.
        /// </summary>
        void mapViewItem_OnViewSettingChanged(object sender, EventArgs ev)
        {
            // Passes the change on to the parent so the view knows it has been modified.
            ViewItem.NotifyModified();
        }

        /// <summary>
        /// Event that fires when the _mapUserControl must know
        /// if the viewItem is selected<br />
        /// </summary>
        void mapUserControl_OnSelected(object sender)
        {
            MapViewItem mapViewItem = ViewItem as MapViewItem;

            if (mapViewItem != null)
            {
                // The click is raised before SelectedPlugin is set; the sender's string form names
                // the selected element, such as "Background" from the constructor.
                FireClickEvent();

                mapViewItem.SelectedPlugin = sender.ToString();
            }
        }

        void LoadMap(Guid mapID, Guid serverID)
        {
            // A thin wrapper; _mapUserControl must already exist, which the constructor ensures
            // before calling it.
            _mapUserControl.LoadMap(mapID, serverID);
        }

        // Support for auto maximize
        void CheckAutoMaximize(MapViewItem mapViewItem)
        {
            // Does nothing in setup mode or for a null item, so editing a view never starts the
            // maximize countdown.
            if (_workroom.WorkSpaceController.WorkSpaceState != Application.Controllers.WorkSpace.WorkSpaceState.Setup &&  mapViewItem != null)
            {
                if (mapViewItem.AutoMaximizeMap)
                {
                    // The timeout is read as whole seconds: TimeoutSeconds 30 gives an interval of
                    // 30 seconds.
                    _maximizeMapViewItemTimer.Interval = new TimeSpan(0, 0, mapViewItem.TimeoutSeconds);
                    // The timer starts only while the user is active; otherwise
                    // IdleController_OnIdleStateChanged starts it when activity resumes.
                    if (_controllerManager.ApplicationController.IdleController.CurrentIdleState == Application.Controllers.IdleController.IdleState.Active)
                    {
                        _maximizeMapViewItemTimer.Start();
                    }
                    if (!_idleChangedEventUsed)
                    {
                        _idleChangedEventUsed = true;
                        _controllerManager.ApplicationController.IdleController.OnIdleStateChanged += IdleController_OnIdleStateChanged;
                    }
                }
                else
                {
                    // With auto-maximize off, the timer stops and the idle subscription is
                    // removed, so idle changes no longer restart it.
                    if (_maximizeMapViewItemTimer != null)
                    {
                        _maximizeMapViewItemTimer.Stop();
                    }
                    if (_idleChangedEventUsed)
                    {
                        _idleChangedEventUsed = false;
                        _controllerManager.ApplicationController.IdleController.OnIdleStateChanged -= IdleController_OnIdleStateChanged;
                    }
                }
            }
        }

        void IdleController_OnIdleStateChanged(object sender, Application.Controllers.IdleStateEventArgs e)
        {
            // Entering Idle pauses the countdown; any other state starts it again if it is not
            // already running.
            if (e.IdleState == Application.Controllers.IdleController.IdleState.Idle)
            {
                if (_maximizeMapViewItemTimer != null)
                {
                    _maximizeMapViewItemTimer.Stop();
                }
            }
            else
            {
                if (_maximizeMapViewItemTimer != null && !_maximizeMapViewItemTimer.IsEnabled)
                {
                    _maximizeMapViewItemTimer.Start();
                }
            }
        }

        void ApplicationController_KeyPressEvent(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Escape is matched by its character code, 27; on Escape the listener removes itself
            // and asks for the maximized item to be restored.
            if (e.KeyChar == Convert.ToChar(System.Windows.Forms.Keys.Escape))
            {
                _controllerManager.ApplicationController.KeyboardEvents.KeyPressEvent -= ApplicationController_KeyPressEvent;
                _keyPressedEventUsed = false;
                FireRestoreRequestEvent();
            }
        }

        void _maximizeMapViewItemTimer_Tick(object sender, EventArgs e)
        {
            // Ticks in setup mode are ignored; the workspace state handler stops the timer when
            // setup begins.
            if (_workroom.WorkSpaceController.WorkSpaceState != Application.Controllers.WorkSpace.WorkSpaceState.Setup)
            {
                if (!Maximized)
                {
                    // Selecting and then double-clicking maximizes the item, after which Escape is
                    // watched to restore it.
                    FireSelectRequestEvent();
                    FireDoubleClickEvent();
                    _keyPressedEventUsed = true;
                    _controllerManager.ApplicationController.KeyboardEvents.KeyPressEvent += ApplicationController_KeyPressEvent;
                }
                // The timer is one-shot: it stops after maximizing and is re-armed only through
                // CheckAutoMaximize or an idle-state change.
                _maximizeMapViewItemTimer.Stop();
            }
        }

        void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, Application.Controllers.WorkSpace.WorkSpaceStateEventArgs e)
        {
            // Leaving setup re-reads the auto-maximize settings; entering setup stops any running
            // countdown.
            if (_workroom.WorkSpaceController.WorkSpaceState != Application.Controllers.WorkSpace.WorkSpaceState.Setup)
            {
                MapViewItem mapViewItem = ViewItem as MapViewItem;
                CheckAutoMaximize(mapViewItem);
            }
            else
            {
                if (_maximizeMapViewItemTimer != null)
                {
                    _maximizeMapViewItemTimer.Stop();
                }
            }
        }

        void mapUserControl_OnDoubleClick(object sender)
        {
            // Maximized is read after FireDoubleClickEvent has run, so the branch follows the
            // state that the double click left behind.
            FireDoubleClickEvent();
            if (!Maximized)
            { 
                // After a restore the countdown is re-armed and the Escape listener is removed,
                // since Escape has nothing to restore.
                MapViewItem mapViewItem = ViewItem as MapViewItem;
                CheckAutoMaximize(mapViewItem);

                if (_keyPressedEventUsed)
                {
                    _keyPressedEventUsed = false;
                    _controllerManager.ApplicationController.KeyboardEvents.KeyPressEvent -= ApplicationController_KeyPressEvent;
                }
            }
            else
            {
                // While maximized, Escape is watched so the user can restore the item.
                _keyPressedEventUsed = true;
                _controllerManager.ApplicationController.KeyboardEvents.KeyPressEvent += ApplicationController_KeyPressEvent;
            }
        }

        bool mapUserControl_HandleDraggedViewItemEntered()
        {
            // The containing grid decides the drop effect for this content holder's control.
            return this.ContainingGrid.ComputeDropEffectForDraggedViewItem(this.ContentHolderControl);
        }

        void mapUserControl_OnDraggedViewItemDroppedEvent(Application.DragDrop.DraggedViewItem viewItem)
        {
            // A dropped view item is swapped into this cell by the containing grid.
            this.ContainingGrid.DropSwappedViewItemFromWpfPlugin(viewItem, this.ContentHolderControl);
        }

        // Digital zoom is not supported by the Map content type
        public bool UseDigitalZoom
        {
            get
            {
                // Digital zoom always reads as off, and the setter ignores every value.
                return false;
            }
            set
            {
            }
        }

        public bool UseGlobalDigitalZoomSetting => false;
        // End of Digital zoom for Map content type

        #region IToolBarItemSendCameraToSmartWallProvider Members

        private ToolBarItemSendCameraToSmartWall _toolBarItemSendCameraToSmartWall;

        public void SendCameraToSmartWallSetToolBarItem(ToolBarItemSendCameraToSmartWall toolBarItem)
        {
            // Stores the toolbar item used by the two methods below; both dereference it without a
            // null check.
            _toolBarItemSendCameraToSmartWall = toolBarItem;
        }

        private void ToolbarItemSendCameraToSmartWallProviderUpdate()
        {
            // The item is enabled only when a video wall with monitors exists; otherwise its state
            // is left unchanged.
            if (_controllerManager.ApplicationController.VideoWallManager.HasVideoWallAndMonitors)
            {
                _toolBarItemSendCameraToSmartWall.State = Application.Data.ToolbarItem.State.Enabled;
            }
        }

        public void SendCameraToSmartWallSubitemsRootShown()
        {
            // Sub-items are built for this view item, with null passed as the first argument.
            _toolBarItemSendCameraToSmartWall.BuildSubItems(null, _viewItem);
        }

        #endregion
    }
}
