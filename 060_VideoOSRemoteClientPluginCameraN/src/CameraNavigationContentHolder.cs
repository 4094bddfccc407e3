/*
 * Hosts a camera navigation view item. It shows one main camera from a map in an image viewer,
 * draws clickable indicators for nearby cameras over the video, and lists those cameras in a
 * preview panel. A map change runs as a chain of asynchronous steps. ChangeMap starts a comm
 * thread that looks up the map. Its reply starts a CameraLoader. The loaded cameras pick the main
 * camera and start a second request for related maps, which can fan out into one comm thread per
 * server; AddForeignMap merges those answers. The back, up, home and map-list handlers are
 * detached by DisableNavigation while a map loads and are reattached by EnableNavigation once an
 * answer or failure arrives. The toolbar update methods recompute button states whenever the
 * camera, application mode, workspace state or bookmark options change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using static VideoOS.RemoteClient.Application.Controllers.ServerCommandController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.UI.Bookmark;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.PtzPresets;
using VideoOS.RemoteClient.Application.Util;
using VideoOS.RemoteClient.Plugin.CameraNavigation.CameraLoading;
using VideoOS.RemoteClient.Plugin.CameraNavigation.CameraLocation;
using VideoOS.RemoteClient.Plugin.CameraNavigation.History;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommObjects;
using VideoOS.RemoteClient.Plugin.CameraNavigation.Previews;
using VideoOS.RemoteClient.Plugin.CameraNavigation.Resources;
using VideoOS.Shared.ServerAPI;
using Camera = VideoOS.Shared.ServerAPI.Camera;
using ContextMenu = System.Windows.Controls.ContextMenu;
using MenuItem = System.Windows.Controls.MenuItem;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    /// <summary>
    /// This class is the content holder class for the camera navigation content. It inherits from the ContentHolderBase class which is the
    /// base class for all content holder types. It holds the VideoClient spesific info needed in the user interface and contain the ActiveX
    /// </summary>
    public class CameraNavigationContentHolder : ContentHolderBase, IIndividualDigitalZoomContentHolder, 
        IBookmarkSupportContentHolder, IToolBarItemBookmarkProvider, IToolBarItemPtzControlProvider,
        IToolBarItemCopyToClipboardProvider, IToolBarItemToggleDigitalZoomProvider, IToolBarItemSnapshotProvider, 
        IToolBarItemStartRecordingXPCOProvider, IToolBarItemSearchProvider
    {
        /// <summary>
        /// </summary>
        private ImageViewerControlWithOverlay _imageViewer;

        /// <summary>
        /// </summary>
        private Camera _cameraDevice;

        /// <summary>
        /// </summary>
        private Guid _cameraId;

        /// <summary>
        /// </summary>
        private Guid _requestedCameraId;

        /// <summary>
        /// </summary>
        private CommThread _commThread;

        /// <summary>
        /// </summary>
        private bool _isNavigating = false;

        /// <summary>
        /// </summary>
        private bool _useDigitalZoom;

        /// <summary>
        /// </summary>
        private bool _mapNotOnServer = false;

        /// <summary>
        /// </summary>
        private string _mapId;

        /// <summary>
        /// </summary>
        private Guid _serverId;

        /// <summary>
        /// </summary>
        private string _mapName;

        /// <summary>
        /// </summary>
        private string _selectedMapId = null;

        /// <summary>
        /// </summary>
        private CameraNavigationState _cameraNavigationState;

        /// <summary>
        /// </summary>
        public bool UseDigitalZoom
        {
            // Per-holder digital zoom flag. It is only consulted when UseGlobalDigitalZoomSetting
            // is false. UpdateCameraIfNessesary derives it from the camera's PTZ and lens settings
            // on every camera change.
            get { return _useDigitalZoom; }
            set
            {
                // The viewer is refreshed only on a real change, so assigning the current value
                // again costs nothing.
                if (_useDigitalZoom != value)
                {
                    _useDigitalZoom = value;
                    // When the view item is not a CameraNavigationViewItem, the constructor never
                    // creates the viewer, so this setter must work without one.
                    if (_imageViewer != null)
                    {
                        _imageViewer.UpdateStates();
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the zoom toggle acts on the application-wide flag or on this holder's
        /// UseDigitalZoom. It returns false for Ipix or panoramic lens cameras, and for PTZ cameras
        /// with manual control while in live mode. For example, a PTZ camera with manual control
        /// returns false in live mode and true in browse mode. With no camera it returns true.
        /// </summary>
        public bool UseGlobalDigitalZoomSetting
        {
            get
            {
                if (_cameraDevice != null)
                {
                    if (_cameraDevice.IpixSettings.IpixEnabled || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                    {
                        return false;
                    }

                    // A PTZ camera the user may steer manually keeps its own zoom state in live
                    // mode; in other modes it falls through to the global setting.
                    if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode
                        && _cameraDevice.CameraAccess.PtzSecurity.ManualControl && _cameraDevice.PtzSettings.PtzEnabled)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// </summary>
        public override bool Selectable
        {
            // The checks run in order and the first failure wins. There must be a viewer; its own
            // Selectable must agree (outside setup mode); there must be a camera; and the user
            // needs the access right that matches the current mode.
            get
            {
                if (_imageViewer == null)
                {
                    return false;
                }

                // In setup mode the viewer's own Selectable is ignored, so the holder can still be
                // picked while arranging views.
                if (!_imageViewer.Selectable && _controllerManager.ApplicationController.ApplicationMode != ApplicationController.ApplicationModeType.SetupMode)
                {
                    return false;
                }

                if (_cameraDevice == null)
                {
                    return false;
                }

                // Without live rights the item cannot be selected in live mode. It can still be
                // selected in browse mode if browse rights exist.
                if (!_cameraDevice.CameraAccess.Live && _controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode)
                {
                    return false;
                }

                // The same rule for playback: browse rights are required only while in browse
                // mode.
                if (!_cameraDevice.CameraAccess.Browse && _controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// </summary>
        public override bool Maximized
        {
            // Only the setter is overridden, so reads use the base value. The viewer is told only
            // when the value really changes.
            set
            {
                if (base.Maximized != value)
                {
                    base.Maximized = value;
                    _imageViewer.Maximized = value;
                }
            }
        }

        /// <summary>
        /// </summary>
        public override bool Hidden
        {
            // Hiding also hides the preview control, so both parts of the holder stop together. No
            // change means no calls.
            set
            {
                if (Hidden != value)
                {
                    base.Hidden = value;
                    _imageViewer.Hidden = value;
                    _cameraPreviewControl.Hidden = value;
                }
            }
        }

        /// <summary>
        /// </summary>
        public override bool Selected
        {
            // Unlike Maximized and Hidden, selection is forwarded to the viewer on every
            // assignment, even when the value is unchanged.
            set
            {
                base.Selected = value;
                _imageViewer.Selected = value;
            }
        }

        /// <summary>
        /// </summary>
        private List<ForeignData> _expandedForeignMaps = new List<ForeignData>();

        /// <summary>
        /// Per-server comm threads for related-map lookups, keyed by the request number each was
        /// started with. The foreign-map reply and failure handlers use the request id to find the
        /// thread, remove it and shut it down.
        /// </summary>
        private Dictionary<int, CommThread> _alternateCommThreads = new Dictionary<int, CommThread>();

        /// <summary>
        /// Lock object held by AddForeignMap while it reads and replaces entries of
        /// _expandedForeignMaps, because per-server answers can arrive concurrently.
        /// </summary>
        private object _useForeignData = new object();

        /// <summary>
        /// </summary>
        private object _navigationEnablingLock = new object();

        /// <summary>
        /// </summary>
        private CameraLoader _cameraLoader;

        /// <summary>
        /// </summary>
        private CameraPreviewControl _cameraPreviewControl;
        
        /// <summary>
        /// </summary>
        private readonly Guid _objectTypeMap = new Guid(Constants.objectTypeMap);
                
        /// <summary>
        /// </summary>
        private readonly Guid _objectTypeHotzone = new Guid(Constants.objectTypeHotzone);

        /// <summary>
        /// </summary>
        private List<Camera> _allCamerasOnMap = new List<Camera>();
        
        /// <summary>
        /// </summary>
        private CameraLocationHandler _cameraLocationHandler = new CameraLocationHandler();

        /// <summary>
        /// </summary>
        private List<IOverlayedControl> _cameraLinkOverlayControls = new List<IOverlayedControl>();

        /// <summary>
        /// </summary>
        private bool _virtualJoystickActive;

        /// <summary>
        /// </summary>
        private ToolbarItemBase _toolBarItemBookmark;

        /// <summary>
        /// </summary>
        private ToolbarItemBase _toolBarItemToggleDigitalZoom;

        /// <summary>
        /// </summary>
        private ToolbarItemBase _toolBarItemPtzControl;

        /// <summary>
        /// </summary>
        private ToolbarItemBase _toolBarItemCopyToClipboard;

        /// <summary>
        /// </summary>
        private ToolbarItemBase _toolBarItemStartRecordingXPE;

        /// <summary>
        /// Start/stop recording toolbar button handed in by StartRecordingXPCOSetToolBarItem. Its
        /// icon is updated through _updateStartRecordingXPCOToolbarIconAction rather than through
        /// State.
        /// </summary>
        private ToolBarItemStartRecordingXPCO _toolBarItemStartRecordingXPCO;

        /// <summary>
        /// Callback supplied together with the XPCO button.
        /// ToolBarItemStartRecordingXPCOProviderUpdate calls it with the current camera, which may
        /// be null.
        /// </summary>
        private Action<Camera> _updateStartRecordingXPCOToolbarIconAction;

        /// <summary>
        /// Snapshot button. It is only handed on to CameraContentHolder.CreateSnapshot; this class
        /// assigns it no action.
        /// </summary>
        private ToolBarItemSnapshot _toolBarItemSnapshot;

        /// <summary>
        /// Search button. Its action and state are set here and refreshed by
        /// ToolBarItemSmartSearchProviderUpdate, which does nothing while it is null.
        /// </summary>
        private ToolBarItemSearch _toolBarItemSmartSearch;

        #region Constructor and Init

        /// <summary>
        /// </summary>
        /// <param name="viewItem"></param>
        /// <param name="controllerManager"></param>
        public CameraNavigationContentHolder(ViewItemBase viewItem, IWorkroom workroom)
            : base(viewItem, workroom, new CameraNavigationContentHolderForm())
        {
            // Every subscription made here has a matching unsubscription in Close. Any handler
            // added here must also be removed there, or the holder stays referenced by the
            // controllers after it closes.
            _controllerManager.ApplicationController.ApplicationModeChangedEvent += this.ApplicationController_ApplicationModeChangedEvent;

            _controllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;

            // Everything inside this block, including creating the image viewer, happens only for
            // a CameraNavigationViewItem. Other view items only get the mouse-over subscription at
            // the end.
            CameraNavigationViewItem cameraNavigationViewItem = viewItem as CameraNavigationViewItem;

            if (cameraNavigationViewItem != null)
            {
                // The preview control is owned by the form. This holder only subscribes to it and
                // feeds it cameras.
                _cameraPreviewControl = (_uiComponentForm as CameraNavigationContentHolderForm).GetPreviewControl();

                _cameraPreviewControl.CameraClickedEvent += this.CameraPreviewControl_CameraClickedEvent;
                _cameraPreviewControl.MouseOverCameraChangedEvent += this.CameraPreviewControl_MouseOverCameraChangedEvent;
                _cameraPreviewControl.PreviewControlViewItemSelectionEvent += this.CameraPreviewControl_PreviewControlViewItemSelectionEvent;
                _cameraPreviewControl.Init(_controllerManager, _workroom, cameraNavigationViewItem.PreviewFrameRate, cameraNavigationViewItem.PreviewImageQuality, cameraNavigationViewItem.PreviewMainTainImageAspectRatio);
                
                viewItem.PropertyChangedEvent += this.ViewItem_PropertyChangedEvent;
                cameraNavigationViewItem.HomeMapChangedEvent += this.CameraNavigationViewItem_HomeMapChangedEvent;

                // The main window works directly on the view item's temporary navigation state, so
                // history and panel sizes carry over when the holder is rebuilt. A detached
                // controller manager works on the object returned by Clone instead.
                if (!_controllerManager.IsDetachedControllerManager)
                {
                    _cameraNavigationState = cameraNavigationViewItem.MainWindowTemporaryCameraNavigationState;
                }
                else
                {
                    _cameraNavigationState = (CameraNavigationState)cameraNavigationViewItem.MainWindowTemporaryCameraNavigationState.Clone();
                }

                CameraNavigationContentHolderForm contentForm = (CameraNavigationContentHolderForm)_uiComponentForm;

                // Restores the saved splitter positions. The two changed-event handlers below
                // write later changes back into the same state object.
                contentForm.RightPanelWidth = _cameraNavigationState.RightPanelWidth;
                contentForm.MapsListPanelHeight = _cameraNavigationState.MapsListPanelHeight;

                _uiComponentForm.MouseClick += CameraNavigationContentHolder_MouseClick;
                _uiComponentForm.MouseDoubleClick += CameraNavigationContentHolder_MouseDoubleClick;

                contentForm.NavigationBackEvent += CameraNavigationContentHolder_NavigationBackEvent;
                contentForm.NavigationUpEvent += CameraNavigationContentHolder_NavigationUpEvent;
                contentForm.NavigationHomeEvent += CameraNavigationContentHolder_NavigationHomeEvent;
                contentForm.MapChangedEvent += CameraNavigationContentHolder_MapChangedEvent;

                // History button events update the form's back and up buttons. The handlers must
                // be attached before SetInitialButtonStatus so the form receives the initial
                // state.
                _cameraNavigationState.CameraHistory.BackButtonStatusEvent += CameraHistory_BackButtonStatusEvent;
                _cameraNavigationState.CameraHistory.UpButtonStatusEvent += CameraHistory_UpButtonStatusEvent;

                contentForm.RightPanelWidthChangedEvent += this.CameraNavigationContentHolder_RightPanelWidthChangedEvent;
                contentForm.MapsListPanelHeightChangedEvent += this.CameraNavigationContentHolder_MapsListPanelHeightChangedEvent;

                contentForm.ViewItemClickedEvent += CameraNavigationHolder_ViewItemClickedEvent;

                contentForm.TitlebarDoubleClickedEvent += CameraNavigationContentHolder_TitlebarDoubleClickedEvent;

                // Pushes the current history state to the buttons, so they reflect any history
                // that already exists in the shared state.
                _cameraNavigationState.CameraHistory.SetInitialButtonStatus();

                // The viewer must exist before the toolbar updates below run, because the bookmark
                // update may read its state once a camera is set.
                SetupImageViewer();

                // Registers the WPF title bar and hotzone list with the theme controller so they
                // follow the application theme.
                _controllerManager.ThemeController.AddWpfControl(contentForm.TitleBar, false);
                _controllerManager.ThemeController.AddWpfControl(contentForm.HotZoneList, false);
                
                // These updates dereference the bookmark, copy, zoom and PTZ toolbar items without
                // null checks, so those items must already have been handed in through their
                // SetToolBarItem methods. The XPE, XPCO and search updates check for null
                // themselves.
                ToolBarItemBookmarkProviderUpdate();
                ToolBarItemCopyToClipboardProviderUpdate();
                ToolBarItemStartRecordingXPEProviderUpdate();
                ToolBarItemStartRecordingXPCOProviderUpdate();
                ToolBarItemToggleDigitalZoomProviderUpdate();
                ToolBarItemPtzControlProviderUpdate();
                ToolBarItemSmartSearchProviderUpdate();

                // A workspace state change can enable or disable most buttons; a workspace item
                // change only touches the recording and search buttons.
                _controllerManager.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
                _controllerManager.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceChangedEvent;
            }

            // Registered for every view item type, so the viewer's mouse-over state follows the
            // holder even outside the block above.
            MouseOverContentChanged += ContentHolder_MouseOverContentChanged;
        }

        /// <summary>
        /// Changing the workspace item can switch between live and playback. Only the recording and
        /// search buttons depend on that, so only they are refreshed.
        /// </summary>
        private void WorkSpaceController_WorkSpaceChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            ToolBarItemStartRecordingXPEProviderUpdate();
            ToolBarItemStartRecordingXPCOProviderUpdate();
            ToolBarItemSmartSearchProviderUpdate();
        }

        /// <summary>
        /// A state change (for example, leaving Normal) affects every button whose update method
        /// tests WorkSpaceState, so all of them are recomputed.
        /// </summary>
        void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            ToolBarItemBookmarkProviderUpdate();
            ToolBarItemCopyToClipboardProviderUpdate();
            ToolBarItemStartRecordingXPEProviderUpdate();
            ToolBarItemStartRecordingXPCOProviderUpdate();
            ToolBarItemPtzControlProviderUpdate();
            ToolBarItemToggleDigitalZoomProviderUpdate();
            ToolBarItemSmartSearchProviderUpdate();
        }

        /// <summary>
        /// </summary>
        /// <param name="state"></param>
        public override void Init(string state)
        {
            // Restores the last position. The current history entry wins when history exists;
            // otherwise the view item's home map and default camera are used. Either way the map
            // is loaded without adding a history entry.
            CameraNavigationViewItem cameraNavigationViewItem = _viewItem as CameraNavigationViewItem;

            if (cameraNavigationViewItem != null)
            {
                Camera lastCamera = null;
                Guid lastCameraId;

                // A non-empty history means the holder was rebuilt within the session, so the
                // previous map and camera are resumed.
                if (!_cameraNavigationState.CameraHistory.IsEmpty)
                {
                    InternalNavigation lastNavigation = _cameraNavigationState.CameraHistory.CurrentNavigation;

                    //Take the in-program saved settings

                    lastCameraId = lastNavigation.CameraId;
                    _mapId = lastNavigation.MapId;
                    _serverId = lastNavigation.ServerId;
                    _mapName = lastNavigation.MapName;
                }
                else
                {
                    //Take the settings saved in the saved progile / workspace state

                    lastCameraId = cameraNavigationViewItem.DefaultCameraId;
                    _mapId = cameraNavigationViewItem.HomeMapId;
                    _serverId = cameraNavigationViewItem.HomeMapServerId;
                    _mapName = cameraNavigationViewItem.LastKnownHomeMapDisplayName;
                }

                // If the stored camera id is unknown to the server configuration, GetCamera gives
                // no camera and ChangeMap is asked for Guid.Empty.
                // CameraSelection_CamerasLoadedEvent then falls back to the camera nearest the map
                // center.
                lastCamera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(
                    lastCameraId);

                // Shows the stored map name right away. CommThread_GetAllObjectsOfTypeMainMap
                // replaces it with the server's current name when the lookup answers.
                SetTitle(_mapName);

                if (lastCamera != null)
                {
                    // addToHistory is false because restoring a position is not a user navigation
                    // step.
                    ChangeMap(_mapId, _mapName, _serverId, lastCamera.DeviceId, false);
                }
                else
                {
                    ChangeMap(_mapId, _mapName, _serverId, System.Guid.Empty, false);
                }
            }
        }

        /// <summary>
        /// Only the two bookmark options affect this holder; they decide whether the bookmark
        /// button is enabled.
        /// </summary>
        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            if (e.HasOptionChanged(OptionId.AllowIndividualBookmarksDuringPlayback) || e.HasOptionChanged(OptionId.AllowIndividualBookmarks))
            {
                ToolBarItemBookmarkProviderUpdate();
            }
        }

        /// <summary>
        /// A user navigated away from the map
        /// </summary>
        public override void Close()
        {
            // _commThread can be in either role: the main-map lookup started by ChangeMap, or the
            // related-map lookup started after cameras load. All four handlers are removed before
            // shutdown; removing a handler that is not attached does nothing.
            if (_commThread != null)
            {
                _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeEvent;
                _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeMainMap;
                _commThread.CommunicationFailureEvent -= CommThread_HotzoneCommunicationFailureEvent;
                _commThread.CommunicationFailureEvent -= CommThread_CommunicationFailureEvent;
                _commThread.ShutDown();
            }

            // Unsubscription mirrors the constructor so controllers and the form no longer call
            // into this closed holder.
            MouseOverContentChanged -= ContentHolder_MouseOverContentChanged;

            _controllerManager.ApplicationController.ApplicationModeChangedEvent -= this.ApplicationController_ApplicationModeChangedEvent;

            _controllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;

            CameraNavigationContentHolderForm contentForm = (CameraNavigationContentHolderForm)_uiComponentForm;

            _uiComponentForm.MouseClick -= CameraNavigationContentHolder_MouseClick;
            _uiComponentForm.MouseDoubleClick -= CameraNavigationContentHolder_MouseDoubleClick;

            contentForm.NavigationBackEvent -= CameraNavigationContentHolder_NavigationBackEvent;
            contentForm.NavigationUpEvent -= CameraNavigationContentHolder_NavigationUpEvent;
            contentForm.NavigationHomeEvent -= CameraNavigationContentHolder_NavigationHomeEvent;
            contentForm.MapChangedEvent -= CameraNavigationContentHolder_MapChangedEvent;

            contentForm.RightPanelWidthChangedEvent -= this.CameraNavigationContentHolder_RightPanelWidthChangedEvent;
            contentForm.MapsListPanelHeightChangedEvent -= this.CameraNavigationContentHolder_MapsListPanelHeightChangedEvent;

            contentForm.ViewItemClickedEvent -= CameraNavigationHolder_ViewItemClickedEvent;

            contentForm.TitlebarDoubleClickedEvent -= CameraNavigationContentHolder_TitlebarDoubleClickedEvent;

            ViewItem.PropertyChangedEvent -= this.ViewItem_PropertyChangedEvent;
            ((CameraNavigationViewItem)_viewItem).HomeMapChangedEvent -= this.CameraNavigationViewItem_HomeMapChangedEvent;

            _cameraNavigationState.CameraHistory.BackButtonStatusEvent -= CameraHistory_BackButtonStatusEvent;
            _cameraNavigationState.CameraHistory.UpButtonStatusEvent -= CameraHistory_UpButtonStatusEvent;
            
            // Overlays are removed before the viewer is closed and disposed, because removal calls
            // RemoveOverlayedControls on that viewer.
            RemoveCameraOverlays();

            if (_imageViewer != null)
            {
                _imageViewer.ClickEvent -= ImageViewer_ClickEvent;
                _imageViewer.DoubleClickEvent -= ImageViewer_DoubleClickEvent;
                _imageViewer.RightClickEvent -= ImageViewer_RightClickEvent;
                _imageViewer.ImageViewerConnectResponseReceivedEvent -= ImageViewer_ImageViewerConnectResponseReceivedEvent;
                _imageViewer.ImageViewerVirtualJoystickMoveEvent -= _imageViewer_ImageViewerVirtualJoystickMoveEvent;
            }

            // Disconnect first, then close with dispose set to true. The viewer is not reused
            // after Close, unlike the camera switch, which closes without disposing.
            ImageViewerDisconnect();
            ImageViewerClose(true);

            _cameraPreviewControl.CameraClickedEvent -= this.CameraPreviewControl_CameraClickedEvent;
            _cameraPreviewControl.MouseOverCameraChangedEvent -= this.CameraPreviewControl_MouseOverCameraChangedEvent;
            _cameraPreviewControl.PreviewControlViewItemSelectionEvent -= this.CameraPreviewControl_PreviewControlViewItemSelectionEvent;
            // An empty list clears the previews, so the preview control holds no cameras after the
            // holder closes.
            _cameraPreviewControl.SetCameras(new List<VideoOS.Shared.ServerAPI.Camera>());

            _controllerManager.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            _controllerManager.WorkSpaceController.WorkSpaceItemChangedEvent -= WorkSpaceController_WorkSpaceChangedEvent;

            // The base class is closed last, after this class's own handlers are gone.
            base.Close();
        }

        #endregion //Constructor and Init

        #region Public methods

        /// <summary>
        /// The client sends this message when the camera view item print is selected
        /// </summary>
        public override void Print()
        {
            // Print needs both a viewer and a camera; otherwise the call does nothing and shows no
            // message.
            if (_imageViewer != null && _cameraDevice != null)
            {
                // 240's image viewer hands the displayed image over as a bitmap (null when there is none).
                Bitmap newBitmap = _imageViewer.GetCurrentDisplayedImageAsBitmap(true);

                // A null bitmap means nothing is displayed. The user gets the no-image error
                // instead of an empty print dialog.
                if (newBitmap != null)
                {
                    // Any exception while building or showing the print dialog ends in the generic
                    // print error message.
                    try
                    {
                        PrintForm form = new PrintForm();

                        form.ProductNameText = OemResourceController.Instance.ProductNameWithVersionDisplayString;
                        form.CompanyNameText = OemResourceController.Instance.CompanyNameString;
                        form.FooterText = OemResourceController.Instance.CopyrightString;

                        form.ControllerManager = (VideoOS.RemoteClient.Application.Controllers.ControllerManager.ControllerManager)_controllerManager;
                        form.StartPosition = FormStartPosition.CenterParent;
                        // The printed timestamp is the time of the image currently shown, so it
                        // matches the bitmap taken above.
                        form.ImageDateTime = _imageViewer.CurrentImageTime;

                        form.Image = newBitmap;

                        form.CameraName = _cameraDevice.Name;
                        form.Camera = _cameraDevice;

                        form.ShowDialog();
                    }
                    catch
                    {
                        VideoOS.UI.Common.Forms.Utils.ShowMessageAsError(Resources.Strings.PrintErrorMessageBoxTitle, Resources.Strings.PrintErrorMessageBoxText);
                    }
                }
                else
                {
                    VideoOS.UI.Common.Forms.Utils.ShowMessageAsError(Resources.Strings.PrintErrorMessageBoxTitle, Resources.Strings.PrintErrorNoImageAvailableMessageBoxText);
                }
            }
        }

        /// <summary>
        /// Client send this message when snapshot of displayed image is taken
        /// </summary>
        protected override void CreateSnapshot(string snapshotPath)
        {
            // Shares the camera content holder's snapshot routine, passing this holder's viewer
            // and the snapshot toolbar item.
            CameraContentHolder.CreateSnapshot(snapshotPath, _imageViewer, _toolBarItemSnapshot);
        }

        /// <summary>
        /// The client tells the content holder that focus, from now on, should be on the client itself
        /// </summary>
        public override void ResetContentHolderFocus()
        {
            // Moves keyboard focus to the viewer when one exists; without a viewer the call does
            // nothing.
            if (_imageViewer != null)
            {
                _imageViewer.Focus();
            }
        }

        #endregion //Public methods

        #region Private methods

        /// <summary>
        /// </summary>
        private void ContentHolder_MouseOverContentChanged(object sender, VideoOS.UI.Common.WPF.Utils.EventArgs<bool> e)
        {
            // Forwards the holder's mouse-over state so the viewer can show or hide its hover
            // elements.
            if (_imageViewer != null)
            {
                _imageViewer.UpdateMouseOverState(e.Value);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplicationController_ApplicationModeChangedEvent(object sender,
            ApplicationController.ApplicationModeChangedEventArgs e)
        {
            // A non-null _selectedMapId means a map lookup succeeded and a camera may be shown. In
            // that case, leaving setup mode brings the video back. Otherwise only the setup info
            // text is switched.
            if (_selectedMapId != null)
            {
                if (e.ApplicationMode != ApplicationController.ApplicationModeType.SetupMode)
                {
                    CameraNavigationContentHolderForm contentForm = (CameraNavigationContentHolderForm)_uiComponentForm;

                    contentForm.SetInfoTextVisible(false, "");

                    // When the viewer is not connected (for example, the camera changed while in
                    // setup mode), it is created and connected here.
                    // ImageViewer_ImageViewerConnectResponseReceivedEvent then runs the matching
                    // Start method.
                    if (!_imageViewer.IsConnected)
                    {
                        ImageViewerInit();
                        ImageViewerConnect();
                    }
                    else
                    {
                        // The viewer is already connected, so only the per-mode checks run. They
                        // set an info text when the camera is missing or lacks the right for that
                        // mode.
                        switch (e.ApplicationMode)
                        {
                            case ApplicationController.ApplicationModeType.LiveMode:
                                StartLive();
                                break;
                            case ApplicationController.ApplicationModeType.BrowseMode:
                                StartBrowse();
                                break;
                            case ApplicationController.ApplicationModeType.SetupMode:
                                StartSetup();
                                break;
                        }
                    }
                }
                else
                {
                    // Entering setup mode with a loaded map covers the view with the
                    // not-active-in-setup text.
                    CameraNavigationContentHolderForm contentForm = (CameraNavigationContentHolderForm)_uiComponentForm;

                    contentForm.SetInfoTextVisible(true, Strings.CameraNavigationNotActiveInSetup);
                }
            }
            else
            {
                // No map is loaded. Outside setup mode the info text is just hidden; the viewer
                // keeps whatever message the failure path gave it.
                if (e.ApplicationMode != ApplicationController.ApplicationModeType.SetupMode)
                {
                    CameraNavigationContentHolderForm contentForm = (CameraNavigationContentHolderForm)_uiComponentForm;

                    contentForm.SetInfoTextVisible(false, "");
                }
                else
                {
                    // In setup mode the message depends on why no map is loaded: the map was
                    // missing on the server, or another reason.
                    if (_mapNotOnServer)
                    {
                        CameraNavigationContentHolderForm contentForm = (CameraNavigationContentHolderForm)_uiComponentForm;

                        contentForm.SetInfoTextVisible(true, Strings.MapDoesNotExist);
                    }
                    else
                    {
                        CameraNavigationContentHolderForm contentForm = (CameraNavigationContentHolderForm)_uiComponentForm;

                        contentForm.SetInfoTextVisible(true, Strings.CameraNavigationNotActiveInSetup);
                    }
                }
            }
                        
            // Runs for every mode change, whether or not a map is loaded. The viewer state and the
            // mode-dependent toolbar buttons must follow the new mode.
            UpdateImageViewerState();
            ToolBarItemBookmarkProviderUpdate();
            ToolBarItemToggleDigitalZoomProviderUpdate();
            ToolBarItemPtzControlProviderUpdate();
        }

        /// <summary>
        /// </summary>
        /// <param name="typesFound"></param>
        private void CommThread_GetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestId)
        {
            // Reply to the related-map request started in CameraSelection_CamerasLoadedEvent. The
            // request is one-shot, so the thread is released before the results are used; a later
            // ChangeMap then finds _commThread null.
            _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeEvent;
            _commThread.CommunicationFailureEvent -= CommThread_HotzoneCommunicationFailureEvent;
            _commThread.ShutDown();
            _commThread = null;

            //Divide the MapIds on the different Servers in different lists
            List<TypeForTree> sameServerList = new List<TypeForTree>();
            List<TypeForTree> diffServerList = new List<TypeForTree>();
            foreach (TypeForTree type in typesFound)
            {
                // Cyclic entries are dropped. Entries with a server id each need a query on their
                // own server. Entries without one are kept as they are and shown directly.
                if (!type.IsCyclic)
                {
                    if (type.ID.ServerID != Guid.Empty)
                    {
                        sameServerList.Add(type);
                    }
                    else
                    {
                        diffServerList.Add(type);
                    }
                }
            }
            
            // No entry needs another server, so the list is shown right away on the UI thread and
            // the navigation controls come back.
            if (sameServerList.Count == 0)
            {
                _uiComponentForm.Invoke((ThreadStart)delegate()
                    {
                        ((CameraNavigationContentHolderForm)_uiComponentForm).AddRelatedMaps(typesFound);

                        EnableNavigation();
                    });

                return;
            }

            // Records how many server answers are still awaited. For example, three entries where
            // two carry a server id give one item found and a count of 2. The first answer leaves
            // two items and count 1. The second adds the third item and shows the list.
            _expandedForeignMaps.Add(new ForeignData(diffServerList, sameServerList.Count));

            //Create a new localComm thread for each Server where a map exists
            CommunicationController _commController = new global::VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommunicationController(_controllerManager);

            foreach (TypeForTree type in sameServerList)
            {
                // One new comm thread per entry. Each entry is a separate query, even when several
                // entries share a server.
                CommThread alternateComm = _commController.CreateCommThread("CameraNavigationDifferentServerCommThread", type.ID.ServerID);
                // The request number is read before the request starts and is used both as the
                // dictionary key and as the request id, so the reply and failure handlers can find
                // this thread again.
                int alternateRequestId = alternateComm.RequestNumber;
                
                // A thread that failed to start cannot answer. Its slot is filled at once with an
                // error entry, so the awaited count still reaches its end.
                if (alternateComm.Running)
                {
                    alternateComm.GetAllObjectsOfTypeEvent += ForeignMapsServerComm_GetAllObjectsOfTypeEvent;
                    alternateComm.CommunicationFailureEvent += ForeignMapsServerComm_CommunicationFailureEvent;

                    _alternateCommThreads.Add(alternateRequestId, alternateComm);

                    // The map type and hotzone type are passed, together with the entry's map id
                    // on that server.
                    alternateComm.BeginGetAllObjectsOfType(alternateRequestId, this._objectTypeMap, this._objectTypeHotzone, type.ID.ID, 0, true);
                }
                else
                {
                    TypeForTree[] typesFoundDummy = new TypeForTree[] { new TypeForTree() };//Add Tree with error message
                    AddForeignMap(typesFoundDummy, type.ID.ServerID, true);
                }
            }            
        }

        /// <summary>
        /// </summary>
        /// <param name="faultType"></param>
        /// <param name="typeOfCall"></param>
        private void CommThread_HotzoneCommunicationFailureEvent(FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            // Navigation is re-enabled first, so a failed related-map lookup never leaves the
            // back, up, home and map-list controls detached.
            EnableNavigation();

            // The server name is read while _commThread is still set; it is shut down and cleared
            // at the end of this handler.
            string serverName = _controllerManager.ServerCommandController.GetServerName(_commThread.ServerID);
            string message = String.Format(Resources.Strings.SubMapEventServerUnavailable, serverName);

            // The failure is reported as a non-blocking warning with a fresh id. The related-maps
            // list is left as it was.
            this._controllerManager.ClientMessageController.AddMessage(message, ClientMessagePriority.Normal, Guid.NewGuid(), MessageType.Warning);

            _commThread.CommunicationFailureEvent -= CommThread_HotzoneCommunicationFailureEvent;
            _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeEvent;
            _commThread.ShutDown();
            _commThread = null;
        }

        /// <summary>
        /// </summary>
        /// <param name="typesFound"></param>
        private void CommThread_GetAllObjectsOfTypeMainMap(TypeForTree[] typesFound, int requestId)
        {
            // The server id is captured before the thread is cleared, because the camera loader
            // must query the same server.
            Guid serverId = _commThread.ServerID;

            _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeMainMap;
            _commThread.CommunicationFailureEvent -= CommThread_CommunicationFailureEvent;
            _commThread.ShutDown();
            _commThread = null;

            // The first returned entry is taken as the requested map. An empty or null answer
            // means the map does not exist on that server.
            if (typesFound != null && typesFound.Length > 0)
            {
                _mapNotOnServer = false;

                TypeForTree foundMap = typesFound[0];
                _selectedMapId = foundMap.ID.ID;

                _mapName = foundMap.Name;

                CameraNavigationViewItem cameraNavigationViewItem = (CameraNavigationViewItem)_viewItem;

                // When the answer is the home map, its current name is remembered, so Init and the
                // home button can show it before the next lookup.
                if (foundMap.ID.ID.Equals(cameraNavigationViewItem.HomeMapId))
                {
                    cameraNavigationViewItem.LastKnownHomeMapDisplayName = foundMap.Name;
                }

                SetTitle(foundMap.Name);

                // _requestedCameraId was set by ChangeMap. The loader reports it back as
                // OldCameraId so the camera can be kept when it is on this map.
                _cameraLoader = new CameraLoader();
                _cameraLoader.CamerasLoadedEvent += CameraSelection_CamerasLoadedEvent;
                _cameraLoader.StartLoading(_selectedMapId, foundMap.Name, serverId, _requestedCameraId);
            }
            else
            {
                // Viewer properties are set through the form's Invoke because this reply may
                // arrive off the UI thread.
                _uiComponentForm.Invoke((Action)delegate
                    {
                        _imageViewer.InfoText = Strings.MapDoesNotExist;
                        _imageViewer.ShowImageViewer = false;
                    });

                if (_controllerManager != null && _controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.SetupMode)
                {
                    CameraNavigationContentHolderForm contentForm = (CameraNavigationContentHolderForm)_uiComponentForm;
                    
                    contentForm.SetInfoTextVisible(true, Strings.MapDoesNotExist);
                }

                // These two flags drive the messages chosen in
                // ApplicationController_ApplicationModeChangedEvent: no selected map, because the
                // map is missing on the server.
                _selectedMapId = null;
                _mapNotOnServer = true;
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="typesFound"></param>
        /// <param name="requestId"></param>
        private void ForeignMapsServerComm_GetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestId)
        {
            // Answers whose request id is not in the dictionary are ignored, because their thread
            // was already handled or is unknown.
            CommThread comm;

            if (_alternateCommThreads.TryGetValue(requestId, out comm))
            {
                Guid serverId = comm.ServerID;

                // The answer is merged before the thread is removed and shut down; AddForeignMap
                // shows the list once the last awaited answer arrives.
                AddForeignMap(typesFound, serverId, false);

                _alternateCommThreads.Remove(requestId);

                comm.GetAllObjectsOfTypeEvent -= ForeignMapsServerComm_GetAllObjectsOfTypeEvent;
                comm.CommunicationFailureEvent -= ForeignMapsServerComm_CommunicationFailureEvent;
                comm.ShutDown();
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="faultType"></param>
        /// <param name="typeOfCall"></param>
        /// <param name="reqObj"></param>
        private void ForeignMapsServerComm_CommunicationFailureEvent(FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            // The request id comes from the failed request object, so the failing per-server
            // thread can be found among possibly several running ones.
            int requestId = reqObj.RequestID;
            Guid serverId = Guid.Empty;

            // Navigation is re-enabled no matter which fault occurred.
            EnableNavigation();

            CommThread comm;
            if (_alternateCommThreads.TryGetValue(requestId, out comm))
            {
                serverId = comm.ServerID;

                _alternateCommThreads.Remove(requestId);

                comm.GetAllObjectsOfTypeEvent -= ForeignMapsServerComm_GetAllObjectsOfTypeEvent;
                comm.CommunicationFailureEvent -= ForeignMapsServerComm_CommunicationFailureEvent;
                comm.ShutDown();
            }

            // Only an unreachable endpoint or a rejected login adds the server-not-available
            // entry. If the request id was unknown, serverId is still Guid.Empty and the name is
            // looked up for that.
            if (faultType == FaultType.EndpointNotFound || faultType == FaultType.InvalidAuthentication)
            {
                TypeForTree[] typesFoundDummy = new TypeForTree[] { new TypeForTree() };//Add Tree with error message

                AddForeignMap(typesFoundDummy, serverId, true);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="faultType"></param>
        /// <param name="typeOfCall"></param>
        private void CommThread_CommunicationFailureEvent(FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            // The main-map lookup failed, so the thread is released and all map state is reset: no
            // map id, server, camera, selected map or cameras.
            _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeMainMap;
            _commThread.CommunicationFailureEvent -= CommThread_CommunicationFailureEvent;
            _commThread.ShutDown();
            _commThread = null;

            EnableNavigation();

            _mapId = "";
            _serverId = Guid.Empty;
            _cameraId = Guid.Empty;
            _selectedMapId = null;

            _allCamerasOnMap.Clear();
            _cameraLocationHandler.RemoveAllCameras();

            // An empty title replaces the previous map name, which no longer describes what is
            // shown.
            SetTitle("");

            // Runs on the UI thread. It shows the unavailable text, empties the preview (the
            // camera list was just cleared) and clears the related-maps list.
            _uiComponentForm.Invoke((Action)delegate
                {
                    _imageViewer.InfoText = Strings.MainCameraEventServerUnavailable;
                    _imageViewer.ShowImageViewer = false;

                    SetCameraPreviewControlCameras();

                    ((CameraNavigationContentHolderForm)_uiComponentForm).AddRelatedMaps(new TypeForTree[0]);
                });

            // In setup mode the not-active text is shown on top, as for a loaded map.
            if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.SetupMode)
            {
                CameraNavigationContentHolderForm contentForm = (CameraNavigationContentHolderForm)_uiComponentForm;

                contentForm.SetInfoTextVisible(true, Strings.CameraNavigationNotActiveInSetup);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImageViewer_ImageViewerConnectResponseReceivedEvent(object sender, ConnectResponseReceivedEventArgs e)
        {
            // A non-zero ConnectionGranted counts as success; only then do the per-mode checks
            // run. The viewer state is refreshed in every case.
            if (e.ConnectionGranted != 0)
            {
                switch (_controllerManager.ApplicationController.ApplicationMode)
                {
                    case ApplicationController.ApplicationModeType.LiveMode:
                        StartLive();
                        break;
                    case ApplicationController.ApplicationModeType.BrowseMode:
                        StartBrowse();
                        break;
                    case ApplicationController.ApplicationModeType.SetupMode:
                        StartSetup();
                        break;
                }
            }

            UpdateImageViewerState();
        }

        private void _imageViewer_ImageViewerVirtualJoystickMoveEvent(object sender, VirtualJoystickMoveEventArgs e)
        {
            // Only transitions matter: the toolbar is hidden when the joystick starts and shown
            // again when it stops. Repeated move events with the same Running value change
            // nothing.
            if (e.Running == 1 && !_virtualJoystickActive)
            {
                _virtualJoystickActive = true;
                ShowToolBar(false);
            }
            else if (e.Running == 0 && _virtualJoystickActive)
            {
                _virtualJoystickActive = false;
                ShowToolBar(true);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CameraNavigationContentHolder_MouseClick(object sender, MouseEventArgs e)
        {
            // Left and right clicks both select the view item. Other buttons, such as the middle
            // button, are ignored here.
            if (e.Button == MouseButtons.Left)
            {
                FireClickEvent();
            }
            else if (e.Button == MouseButtons.Right)
            {
                FireClickEvent();
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CameraNavigationContentHolder_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only a left double-click is passed on; double-clicks with other buttons are ignored.
            if (e.Button == MouseButtons.Left)
            {
                FireDoubleClickEvent();
            }
        }

        /// <summary>
        /// </summary>
        private void ImageViewer_ClickEvent(object sender, EventArgs e)
        {
            // Clicks inside the viewer select the view item in the same way as clicks on the form.
            FireClickEvent();
        }

        /// <summary>
        /// </summary>
        private void ImageViewer_RightClickEvent(object sender, EventArgs e)
        {
            // A right click in the viewer also only selects the item; this holder builds no
            // context menu for it.
            FireClickEvent();
        }

        /// <summary>
        /// </summary>
        private void ImageViewer_DoubleClickEvent(object sender, EventArgs e)
        {
            FireDoubleClickEvent();
        }

        /// <summary>
        /// The doubleclick in the VideoClient content only works on
        /// the titlebar. In the browse case it doesn't really work - as expected - but
        /// in the setup case it gives problems when releaseing a view item container -
        /// windows are opening all over the place if it has a doubleclick function here
        /// </summary>
        private void CameraNavigationContentHolder_TitlebarDoubleClickedEvent()
        {
            // Forwards to the same double-click path as the viewer and the form.
            FireDoubleClickEvent();
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewItem_PropertyChangedEvent(object sender, EventArgs e)
        {
            // Runs when any view item property changes. The overlays are rebuilt so a new
            // indicator orientation or MaxCameraIndicators value takes effect.
            CameraNavigationViewItem cnvi = (CameraNavigationViewItem)_viewItem;

            RemoveCameraOverlays();
            DrawCameraOverlays();
            
            // For example, with MaxPreviewCameras 4, a preview holding 5 is rebuilt. With 6
            // cameras on the map, a preview holding 3 is rebuilt because 3 is less than 5. A
            // preview holding 4 is left alone.
            if (_cameraPreviewControl.CameraCount > cnvi.MaxPreviewCameras || _cameraPreviewControl.CameraCount < (_allCamerasOnMap.Count - 1))
            {
                //SetCameraPreviewControlCameras only if the amount of cameras to show differ from the amount of items shown
                SetCameraPreviewControlCameras();
            }

            // Frame rate, image quality and aspect ratio are pushed on every property change,
            // whether or not the camera list changed.
            _cameraPreviewControl.SetPreviewParameters(cnvi.PreviewFrameRate, cnvi.PreviewImageQuality, cnvi.PreviewMainTainImageAspectRatio);

            if (_imageViewer != null)
            {
                if (_uiComponentForm.InvokeRequired)
                {
                    // The event may be raised off the UI thread, so the viewer refresh is
                    // marshalled onto it.
                    _uiComponentForm.Invoke((System.Action)(IpixSplitModeUpdateStates));
                }
                else
                {
                    IpixSplitModeUpdateStates();
                }
            }
        }
        
        /// <summary>
        /// </summary>
        private void CameraNavigationViewItem_HomeMapChangedEvent()
        {
            // A new home map discards the whole history and loads that map with its default
            // camera, without recording a history step.
            CameraNavigationViewItem cameraNavigationViewItem = _viewItem as CameraNavigationViewItem;

            if (cameraNavigationViewItem != null)
            {
                _cameraNavigationState.CameraHistory.RemoveAllNavigations();

                ChangeMap(cameraNavigationViewItem.HomeMapId, cameraNavigationViewItem.LastKnownHomeMapDisplayName, cameraNavigationViewItem.HomeMapServerId, cameraNavigationViewItem.DefaultCameraId, false);
            }
        }

        /// <summary>
        /// </summary>
        private void CameraLinkOverlayControl_MouseLeave(object sender, EventArgs e)
        {
            // Leaving an indicator clears every highlight, in both the overlays and the preview
            // panel.
            UpdateCameraHighlight(null);
        }

        /// <summary>
        /// </summary>
        private void CameraLinkOverlayControl_MouseEnter(object sender, EventArgs e)
        {
            // The center indicator carries no camera, so hovering it highlights nothing.
            CameraLinkOverlayControl cloc = sender as CameraLinkOverlayControl;

            if (cloc != null)
            {
                UpdateCameraHighlight(cloc.Camera);
            }
        }

        /// <summary>
        /// </summary>
        private void CameraLinkOverlayControl_Click(object sender, EventArgs e)
        {
            CameraLinkOverlayControl cloc = sender as CameraLinkOverlayControl;

            if (cloc != null)
            {
                // Records the current camera before the switch. The null map id marks the step as
                // a camera change within the same map.
                AddNavigationHistory(null);
                ChangeMainCamera(cloc.Camera.DeviceId);

                SelectViewItem();
            }
        }
        
        /// <summary>
        /// </summary>
        private void CameraNavigationContentHolder_NavigationBackEvent()
        {
            // Pops the most recent step. A missing entry or an entry without a map id does
            // nothing.
            InternalNavigation lastNavigation = _cameraNavigationState.CameraHistory.GetAndRemoveLatestNavigation();

            if (lastNavigation != null && !String.IsNullOrEmpty(lastNavigation.MapId))
            {
                // A step back on the same map only switches camera. While ChangeMainCamera runs,
                // this handler is detached from the back button and then attached again.
                if (lastNavigation.MapId.Equals(_mapId))
                {
                    ((CameraNavigationContentHolderForm)_uiComponentForm).NavigationBackEvent -= CameraNavigationContentHolder_NavigationBackEvent;

                    ChangeMainCamera(lastNavigation.CameraId);

                    ((CameraNavigationContentHolderForm)_uiComponentForm).NavigationBackEvent += CameraNavigationContentHolder_NavigationBackEvent;
                }
                else
                {
                    // A step onto another map goes through the asynchronous map chain. The
                    // navigation controls stay detached until an answer or failure handler calls
                    // EnableNavigation.
                    DisableNavigation();

                    ChangeMap(lastNavigation.MapId, lastNavigation.MapName, lastNavigation.ServerId, lastNavigation.CameraId, false);
                }
            }
        }

        /// <summary>
        /// </summary>
        private void CameraNavigationContentHolder_NavigationUpEvent()
        {
            // Goes to the previous map from history, keeping its stored camera. Nothing happens
            // when there is none.
            InternalNavigation upNavigation = _cameraNavigationState.CameraHistory.GetPreviousMap();

            if (upNavigation != null)
            {                
                DisableNavigation();

                ChangeMap(upNavigation.MapId, upNavigation.MapName, upNavigation.ServerId, upNavigation.CameraId, false);
            }
        }

        /// <summary>
        /// </summary>
        private void CameraNavigationContentHolder_NavigationHomeEvent()
        {
            // Home always clears the history first, so back and up start fresh from the home map.
            CameraNavigationViewItem cameraNavigationViewItem = _viewItem as CameraNavigationViewItem;

            if (cameraNavigationViewItem != null)
            {
                _cameraNavigationState.CameraHistory.RemoveAllNavigations();

                // Already on the home map: only the default camera is selected, and only when the
                // map has cameras. Otherwise the home map is reloaded.
                if (_selectedMapId != null && cameraNavigationViewItem.HomeMapId.Equals(_selectedMapId))
                {
                    if (_allCamerasOnMap.Count > 0)
                    {
                        ChangeMainCamera(cameraNavigationViewItem.DefaultCameraId);
                    }
                }
                else
                {
                    DisableNavigation();

                    ChangeMap(cameraNavigationViewItem.HomeMapId, cameraNavigationViewItem.LastKnownHomeMapDisplayName, cameraNavigationViewItem.HomeMapServerId, cameraNavigationViewItem.DefaultCameraId, false);
                }
            }
        }

        /// <summary>
        /// </summary>
        private void CameraHistory_BackButtonStatusEvent(bool isButtonEnabled)
        {
            // Enables or disables the form's back button to match the history.
            CameraNavigationContentHolderForm contentForm = _uiComponentForm as CameraNavigationContentHolderForm;

            if (contentForm != null)
            {
                contentForm.SetBackButtonEnabled(isButtonEnabled);
            }
        }

        /// <summary>
        /// </summary>
        private void CameraHistory_UpButtonStatusEvent(bool isButtonEnabled)
        {
            CameraNavigationContentHolderForm contentForm = _uiComponentForm as CameraNavigationContentHolderForm;

            if (contentForm != null)
            {                
                // The up-button status can be raised off the UI thread, so it is marshalled when
                // required.
                if (contentForm.InvokeRequired)
                {
                    contentForm.Invoke((Action)delegate { contentForm.SetUpButtonEnabled(isButtonEnabled); });
                }
                else
                {
                    contentForm.SetUpButtonEnabled(isButtonEnabled);
                }
            }
        }

        /// <summary>
        /// </summary>
        private void CameraNavigationContentHolder_MapChangedEvent(VideoOS.EventServer.Communication.Map.Client.TypeForTree newMap)
        {
            // A map picked in the related-maps list. The view item is selected first, then
            // navigation is locked while the map loads.
            if (newMap != null)
            {
                SelectViewItem();

                DisableNavigation();

                // Entries without a server id belong to the current server. In both cases the
                // current camera is passed as the requested one and the step is recorded in
                // history.
                if (newMap.ID.ServerID != Guid.Empty)
                {
                    ChangeMap(newMap.ID.ID, newMap.Name, newMap.ID.ServerID, _cameraId, true);
                }
                else
                {
                    ChangeMap(newMap.ID.ID, newMap.Name, _serverId, _cameraId, true);
                }
            }
        }

        /// <summary>
        /// </summary>
        private void CameraNavigationContentHolder_RightPanelWidthChangedEvent(object sender, EventArgs e)
        {
            // Saves the splitter position in the navigation state, so a rebuilt holder restores it
            // in its constructor.
            CameraNavigationContentHolderForm camNavForm = (CameraNavigationContentHolderForm)_uiComponentForm;

            _cameraNavigationState.RightPanelWidth = camNavForm.RightPanelWidth;
        }

        /// <summary>
        /// </summary>
        private void CameraNavigationContentHolder_MapsListPanelHeightChangedEvent(object sender, EventArgs e)
        {
            // Same for the maps-list height.
            CameraNavigationContentHolderForm camNavForm = (CameraNavigationContentHolderForm)_uiComponentForm;

            _cameraNavigationState.MapsListPanelHeight = camNavForm.MapsListPanelHeight;
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CameraSelection_CamerasLoadedEvent(object sender, CamerasLoadedEventArgs args)
        {
            // Rebuilds both camera collections from scratch for the newly loaded map.
            _allCamerasOnMap.Clear();
            _cameraLocationHandler.RemoveAllCameras();

            // Map id and name come from the loader and the server from the event, so they describe
            // the map whose cameras were loaded.
            _mapId = _cameraLoader.MapLoadingId;
            _mapName = _cameraLoader.MapName;
            _serverId = args.MapServerId;

            if (args.Cameras != null && args.Cameras.Count > 0)
            {
                foreach (VisualElement camera in args.Cameras)
                {
                    // The element id is parsed as a Guid and used to find the camera in the server
                    // configuration.
                    Guid deviceId = new Guid(camera.ID.ID);

                    // Cameras unknown to the server configuration are skipped. They count neither
                    // as map cameras nor as locations.
                    if (_controllerManager != null &&
                        _controllerManager.ApplicationController != null &&
                        _controllerManager.ApplicationController.SystemInformation != null &&
                        _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null)
                    {
                        Camera cameraDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(deviceId);

                        if (cameraDevice != null)
                        {
                            _allCamerasOnMap.Add(cameraDevice);

                            CameraLocation.Camera newCamera = new CameraLocation.Camera();
                            // The point's X holds the latitude and Y the longitude. The map angle
                            // is turned by 180 degrees, so an element at 90 is stored as 270.
                            newCamera.Position = new System.Windows.Point(camera.Bounds.UpperLeftOrCenterPosition.Latitude, camera.Bounds.UpperLeftOrCenterPosition.Longitude);
                            newCamera.Id = cameraDevice.DeviceId;
                            newCamera.Angle = camera.Bounds.UpperLeftOrCenterPosition.Angle + 180;
                            _cameraLocationHandler.AddCamera(newCamera);
                        }
                    }
                }

                Guid newCameraId = Guid.Empty;

                // The previous camera is kept when it is on this map. The element id string must
                // equal Guid.ToString(), which is lowercase with hyphens, and the comparison is
                // case-sensitive.
                if (args.OldCameraId != Guid.Empty)
                {
                    foreach (VisualElement camera in args.Cameras)
                    {
                        if (camera.ID.ID.Equals(args.OldCameraId.ToString()))
                        {
                            newCameraId = args.OldCameraId;
                            break;
                        }
                    }
                }

                if (newCameraId == Guid.Empty)
                {
                    // Otherwise the location handler's center camera becomes the main camera.
                    CameraLocation.Camera centerCamera = _cameraLocationHandler.GetCenterCamera();

                    if (centerCamera != null)
                    {
                        newCameraId = centerCamera.Id;
                    }
                }

                if (newCameraId != Guid.Empty)
                {
                    // The camera switch touches the viewer and form, so it runs on the UI thread
                    // through Invoke.
                    _uiComponentForm.Invoke((Action)(() => { ChangeMainCamera(newCameraId); }));
                }
                else
                {
                    // No usable camera: history records the map with an empty camera, and the
                    // viewer shows that none of the map's cameras can be accessed.
                    _cameraNavigationState.CameraHistory.CurrentNavigation = new InternalNavigation(Guid.Empty, _selectedMapId, _mapName, _serverId);
                    HideCameras(Strings.MainCameraNoAccessToCamerasOnMap);
                }
            }
            else
            {
                _cameraNavigationState.CameraHistory.CurrentNavigation = new InternalNavigation(Guid.Empty, _selectedMapId, _mapName, _serverId);
                HideCameras(Strings.MainCameraNoCamerasOnMap);

                // With no cameras at all, navigation is re-enabled here. In the other branches it
                // is re-enabled by the related-map reply or failure handler.
                EnableNavigation();
            }

            CommunicationController _commController = new global::VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommunicationController(_controllerManager);
            
            // _commThread is reused for the related-map lookup. Its handlers differ from those of
            // the main-map lookup, which is why Close and ChangeMap remove both pairs.
            _commThread = _commController.CreateCommThread("CameraNavigationMapRetrivalCommThread", _serverId);
            _commThread.CommunicationFailureEvent += new CommThread.CommunicationFailureHandler(CommThread_HotzoneCommunicationFailureEvent);
            _commThread.GetAllObjectsOfTypeEvent += CommThread_GetAllObjectsOfTypeEvent;

            _commThread.BeginGetAllObjectsOfType(_commThread.RequestNumber, this._objectTypeMap, this._objectTypeHotzone, _mapId, 1, false);

            // The loader is one-shot; it is released once its result is used.
            _cameraLoader.CamerasLoadedEvent -= CameraSelection_CamerasLoadedEvent;
            _cameraLoader.Close();
            _cameraLoader = null;

            // With a loaded map in setup mode, the not-active text is shown above the freshly
            // loaded camera.
            if (_selectedMapId != null)
            {
                if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.SetupMode)
                {
                    CameraNavigationContentHolderForm contentForm = (CameraNavigationContentHolderForm)_uiComponentForm;

                    contentForm.SetInfoTextVisible(true, Strings.CameraNavigationNotActiveInSetup);
                }
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="camera"></param>
        private void CameraPreviewControl_CameraClickedEvent(object sender, VideoOS.Shared.ServerAPI.Camera camera)
        {
            // The current camera is recorded in history before switching to the clicked preview,
            // so back returns to it.
            AddNavigationHistory(null);
            ChangeMainCamera(camera.DeviceId);

            SelectViewItem();
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CameraPreviewControl_MouseOverCameraChangedEvent(object sender, EventArgs e)
        {
            // Highlights the camera under the mouse in both the preview and the overlays; null
            // clears the highlight.
            UpdateCameraHighlight(_cameraPreviewControl.MouseOverCamera);
        }

        /// <summary>
        /// Content holder was clicked, update it's selected / hidden state accordingly
        /// </summary>
        private void CameraNavigationHolder_ViewItemClickedEvent()
        {
            // Clicking the form area selects the view item through the normal click path.
            SelectViewItem();
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CameraPreviewControl_PreviewControlViewItemSelectionEvent(object sender, EventArgs args)
        {
            // A selection request from the preview control also goes through the click path.
            SelectViewItem();
        }

        /// <summary>
        /// Live viewer state reads the live bookmark option; any other state reads the playback
        /// one. A missing or non-enum option gives Unavailable, which disables the bookmark button.
        /// </summary>
        private OptionBookmarkMode GetOptionBookmarkMode()
        {
            EnumOption option = null;

            if (_imageViewer.ImageViewerState == ImageViewerEnums.ImageViewerState.Live)
            {
                option = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.AllowIndividualBookmarks) as EnumOption;
            }
            else
            {
                option = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.AllowIndividualBookmarksDuringPlayback) as EnumOption;
            }

            if (option != null)
            {
                return (OptionBookmarkMode)option.Value;
            }

            return OptionBookmarkMode.Unavailable;
        }

        /// <summary>
        /// Live and setup modes leave imageTime at DateTime.MinValue, which creates a live
        /// bookmark. Browse mode uses the time of the displayed image.
        /// </summary>
        public void CreateBookmark(bool quickBookmark)
        {
            if (_imageViewer != null && _cameraDevice != null)
            {
                DateTime imageTime = DateTime.MinValue;
              
                if (this._controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
                {
                    imageTime = _imageViewer.CurrentImageTime;
                }

                // No bookmark is made when the time equals the Unix epoch in UTC.
                // DateTime.MinValue does not equal it, so live bookmarks pass this check.
                if (imageTime.ToUniversalTime() != TimeConverter.UnixEpochTime)
                {
                    BookmarkEdit bookmarkEdit = new BookmarkEdit();
                    bookmarkEdit.Initialize(_workroom);
                    // Enables keyboard input for the WPF bookmark dialog when it is opened from
                    // this WinForms-hosted content.
                    System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(bookmarkEdit);

                    if (imageTime == DateTime.MinValue)
                    {
                        bookmarkEdit.AddLiveBookmark(_cameraDevice.DeviceId, quickBookmark);
                    }
                    else
                    {
                        bookmarkEdit.AddBrowseBookmark(_cameraDevice.DeviceId, quickBookmark, imageTime);
                    }
                }
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="message"></param>
        private void HideCameras(string message)
        {
            // Runs on the UI thread. It replaces the video with the message and rebuilds the
            // preview. With _cameraDevice still null from ChangeMap, the preview list ends up
            // empty.
            _uiComponentForm.Invoke((ThreadStart)delegate()
                {
                    _imageViewer.InfoText = message;
                    _imageViewer.ShowImageViewer = false;

                    SetCameraPreviewControlCameras();
                });
        }

        /// <summary>
        /// </summary>
        private void SelectViewItem()
        {
            // Selecting the view item is done by raising the click event, as a user click would.
            FireClickEvent();
        }

        /// <summary>
        /// </summary>
        /// <param name="newMapId"></param>
        /// <param name="newCameraId"></param>
        private void ChangeMap(string newMapId, string newMapName, Guid serverId, Guid newCameraId, bool addToHistory)
        {
            // Only a pick from the related-maps list records history here. The back, up, home and
            // restore paths pass false, so replaying history does not add to it.
            if (addToHistory)
            {
                AddNavigationHistory(newMapId);
            }

            // The history entry is updated before the lookup starts. The failure path leaves it
            // pointing at the requested map.
            _cameraNavigationState.CameraHistory.CurrentNavigation = new InternalNavigation(newCameraId, newMapId, newMapName, serverId);

            // Clearing the camera first disables the camera-bound toolbar buttons while the new
            // map loads.
            _cameraDevice = null;

            ToolBarItemBookmarkProviderUpdate();
            ToolBarItemStartRecordingXPEProviderUpdate();
            ToolBarItemStartRecordingXPCOProviderUpdate();
            ToolBarItemToggleDigitalZoomProviderUpdate();
            ToolBarItemPtzControlProviderUpdate();
            ToolBarItemSmartSearchProviderUpdate();

            // Kept so the main-map reply can ask the camera loader to keep this camera.
            _requestedCameraId = newCameraId;

            // A request or camera load still pending for the previous map is released, so its
            // late reply neither shuts down the thread below nor shows the previous map.
            if (_commThread != null)
            {
                _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeEvent;
                _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeMainMap;
                _commThread.CommunicationFailureEvent -= CommThread_HotzoneCommunicationFailureEvent;
                _commThread.CommunicationFailureEvent -= CommThread_CommunicationFailureEvent;
                _commThread.ShutDown();
            }

            if (_cameraLoader != null)
            {
                _cameraLoader.CamerasLoadedEvent -= CameraSelection_CamerasLoadedEvent;
                _cameraLoader.Close();
            }

            CommunicationController _commController = new global::VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommunicationController(_controllerManager);

            // A fresh thread for the new server. Its reply goes to
            // CommThread_GetAllObjectsOfTypeMainMap and its failure to
            // CommThread_CommunicationFailureEvent.
            _commThread = _commController.CreateCommThread("CameraNavigationHolderCommThread", serverId);
            _commThread.CommunicationFailureEvent += new CommThread.CommunicationFailureHandler(CommThread_CommunicationFailureEvent);
            _commThread.GetAllObjectsOfTypeEvent += new CommThread.GetAllObjectsOfTypeHandler(CommThread_GetAllObjectsOfTypeMainMap);

            _commThread.BeginGetAllObjectsOfType(_commThread.RequestNumber, this._objectTypeMap, this._objectTypeHotzone, newMapId, 0, true);
        }

        /// <summary>
        /// </summary>
        /// <param name="camera"></param>
        private void UpdateCameraHighlight(VideoOS.Shared.ServerAPI.Camera camera)
        {
            // Every indicator with this camera is highlighted and all others are cleared. The
            // center indicator has no camera, so it is never highlighted.
            if (camera != null)
            {
                _cameraPreviewControl.SetHighlightedCameras(new List<VideoOS.Shared.ServerAPI.Camera>() { camera });
            }
            else
            {
                _cameraPreviewControl.SetHighlightedCameras(new List<VideoOS.Shared.ServerAPI.Camera>());
            }

            foreach (CameraLinkOverlayControl cloc in _cameraLinkOverlayControls)
            {
                if (camera != null && cloc.Camera == camera)
                {
                    cloc.Highlight = true;
                }
                else
                {
                    cloc.Highlight = false;
                }
            }
        }

        /// <summary>
        /// </summary>
        private void SetCameraPreviewControlCameras()
        {
            // The preview follows the order of the relative locations, capped at
            // MaxPreviewCameras. For example, with a cap of 3 and five locations whose second
            // camera is unknown, the first, third and fourth are shown. Without a current camera
            // the list stays empty.
            List<VideoOS.Shared.ServerAPI.Camera> cameras = new List<VideoOS.Shared.ServerAPI.Camera>();

            if (_cameraDevice != null)
            {
                CameraLocation.Camera currentCamera = _cameraLocationHandler.GetCamera(_cameraDevice.DeviceId);

                if (currentCamera != null)
                {
                    List<RelativeLocation> relativeLocations = _cameraLocationHandler.GetRelativeLocations(currentCamera, false);

                    foreach (RelativeLocation location in relativeLocations)
                    {
                        VideoOS.Shared.ServerAPI.Camera newCamera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(location.Camera.Id);

                        if (newCamera != null)
                        {
                            cameras.Add(newCamera);
                        }

                        // The cap is checked after each add, so unknown cameras do not use up
                        // slots.
                        if (cameras.Count >= ((CameraNavigationViewItem)_viewItem).MaxPreviewCameras)
                        {
                            break;
                        }
                    }
                }
            }

            // Setting new cameras also clears any highlight, since the highlighted camera may no
            // longer be listed.
            _cameraPreviewControl.SetCameras(cameras);
            _cameraPreviewControl.SetHighlightedCameras(new List<VideoOS.Shared.ServerAPI.Camera>());
        }

        /// <summary>
        /// </summary>
        private void UpdateImageViewerState()
        {
            // Maps the application mode onto the viewer state: live, synchronized playback or
            // setup.
            if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode)
            {
                _imageViewer.SetImageViewerStateLive();
            }
            else if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
            {
                _imageViewer.SetImageViewerStateSyncPlayback();
            }
            else if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.SetupMode)
            {
                _imageViewer.SetImageViewerStateSetup();
            }
        }

        /// <summary>
        /// </summary>
        private void DrawCameraOverlays()
        {
            // A CameraIndicatorOrientation of "map" draws indicators with their map angles; any
            // other value draws them relative to the main camera.
            bool showRelativeAngle = true;

            if (((CameraNavigationViewItem)_viewItem).CameraIndicatorOrientation == "map")
            {
                showRelativeAngle = false;
            }

            if (_cameraDevice != null)
            {
                CameraLocation.Camera currentCamera = _cameraLocationHandler.GetCamera(_cameraDevice.DeviceId);

                if (currentCamera != null)
                {
                    List<RelativeLocation> relativeLocations = _cameraLocationHandler.GetRelativeLocations(currentCamera, showRelativeAngle);

                    foreach (RelativeLocation location in relativeLocations)
                    {
                        // The cap counts indicators already in the list. Callers run
                        // RemoveCameraOverlays first, so the list starts empty and at most
                        // MaxCameraIndicators neighbour indicators are drawn before the center one
                        // is added.
                        if (_cameraLinkOverlayControls.Count >= ((CameraNavigationViewItem)_viewItem).MaxCameraIndicators)
                        {
                            break;
                        }

                        Camera cameraDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(location.Camera.Id);

                        // Converts a normalized coordinate, where 0 is the center, into a fraction
                        // of the overlay: -1 gives 0, 0 gives 0.5, and 0.6 gives 0.8.
                        double x = (location.PositionNormalized.X + 1) / 2;
                        double y = (location.PositionNormalized.Y + 1) / 2;
                        double angle = showRelativeAngle ? location.RelativeCameraAngle : location.Camera.Angle;
                        double dist = location.Distance;

                        // Distance is passed on so the indicator can reflect how far away the
                        // neighbour is.
                        CameraLinkOverlayControl newCloc = new CameraLinkOverlayControl(x, y, angle, dist);
                        newCloc.Camera = cameraDevice;
                        newCloc.ToolTip = cameraDevice.Name;
                        newCloc.Click += CameraLinkOverlayControl_Click;
                        newCloc.MouseEnter += CameraLinkOverlayControl_MouseEnter;
                        newCloc.MouseLeave += CameraLinkOverlayControl_MouseLeave;

                        _cameraLinkOverlayControls.Add(newCloc);
                    }

                    {
                        // The current camera is always marked at the center. Its angle is 0 when
                        // angles are relative, and its own map angle otherwise.
                        double centerAngle = showRelativeAngle ? 0 : currentCamera.Angle;
                        CameraLinkOverlayControl newCenterCloc = new CameraLinkOverlayControl(0.5, 0.5, centerAngle, 0);

                        newCenterCloc.CenterCamera = true;
                        newCenterCloc.ToolTip = Strings.CurrentCameraOverlayTooltip;
                        _cameraLinkOverlayControls.Add(newCenterCloc);
                    }
                }

                // The list is handed to the viewer even when the current camera had no location,
                // in which case it is empty.
                _imageViewer.SetOverlayedControls(_cameraLinkOverlayControls);
            }
        }

        /// <summary>
        /// </summary>
        private void RemoveCameraOverlays()
        {
            // Each indicator's handlers are detached and the indicator is closed before the list
            // is emptied, so closed controls no longer call back.
            foreach (CameraLinkOverlayControl cloc in _cameraLinkOverlayControls)
            {
                cloc.Click -= CameraLinkOverlayControl_Click;
                cloc.MouseEnter -= CameraLinkOverlayControl_MouseEnter;
                cloc.MouseLeave -= CameraLinkOverlayControl_MouseLeave;
                cloc.Close();
            }

            // The viewer also gets the full list to drop; the list is cleared after that.
            _imageViewer.RemoveOverlayedControls(_cameraLinkOverlayControls, false);
            _cameraLinkOverlayControls.Clear();
        }

        /// <summary>
        /// </summary>
        private void SetupImageViewer()
        {
            // Creates the viewer with browse, setup, smart search, mouse PTZ, scroll wheel, middle
            // button and overlay PTZ enabled. Motion-only updates and live status packages are
            // switched off.
            bool useImageTransformation = true;

            _imageViewer = new ImageViewerControlWithOverlay(_workroom, true, true, useImageTransformation);
            _imageViewer.EnableBrowseMode = true;
            _imageViewer.EnableSetupMode = true;
            _imageViewer.ReceiveLiveInformationStatePackages = false;
            _imageViewer.SuppressUpdateOnMotionOnly = true;
            _imageViewer.EnableRecordedImageDisplayedEvent = true;
            _imageViewer.EnableSmartSearch = true;
            _imageViewer.EnableMouseControlledPtz = true;
            _imageViewer.EnableScrollWheel = true;
            _imageViewer.EnableMiddleButtonClick = true;
            _imageViewer.EnableOverlayPtzControl = true;

            // 240's image viewer is a WPF panel: the form hosts it.
            (_uiComponentForm as CameraNavigationContentHolderForm).SetImageViewerControl(new System.Windows.Forms.Integration.ElementHost { Child = _imageViewer.WpfPanel });
            // The viewer starts with the holder's current selected and hidden state, because the
            // property setters only forward later changes.
            _imageViewer.Selected = _selected;
            _imageViewer.Hidden = Hidden;
            // The viewer receives the view item as a camera view item; if that cast fails it
            // receives null.
            _imageViewer.ViewItem = _viewItem as VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem;
            _imageViewer.ClickEvent += this.ImageViewer_ClickEvent;
            _imageViewer.DoubleClickEvent += this.ImageViewer_DoubleClickEvent;
            _imageViewer.RightClickEvent += this.ImageViewer_RightClickEvent;
            _imageViewer.ImageViewerConnectResponseReceivedEvent += this.ImageViewer_ImageViewerConnectResponseReceivedEvent;
            _imageViewer.ImageViewerVirtualJoystickMoveEvent += _imageViewer_ImageViewerVirtualJoystickMoveEvent;
        }

        /// <summary>
        /// </summary>
        private void UpdateCameraIfNessesary(Camera newCamera)
        {
            // Runs in full on every call, also when the same camera is passed again. The viewer is
            // disconnected and closed without disposing so it can be created and connected again
            // below.
            ImageViewerDisconnect();
            ImageViewerClose(false);

            _cameraDevice = newCamera;

            if (_cameraDevice != null)
            {
                _cameraId = _cameraDevice.DeviceId;
            }

            if (_imageViewer != null)
            {
                _imageViewer.CameraDevice = _cameraDevice;
            }

            ToolBarItemBookmarkProviderUpdate();
            ToolBarItemStartRecordingXPEProviderUpdate();
            ToolBarItemStartRecordingXPCOProviderUpdate();
            ToolBarItemToggleDigitalZoomProviderUpdate();
            ToolBarItemPtzControlProviderUpdate();
            ToolBarItemSmartSearchProviderUpdate();

            if (_cameraDevice != null)
            {
                // Digital zoom is off for PTZ cameras with manual control and for Ipix or
                // panoramic lens cameras, and on otherwise. With no camera it is on.
                if ((_cameraDevice.CameraAccess.PtzSecurity.ManualControl && _cameraDevice.PtzSettings.PtzEnabled) || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled ||
                    _cameraDevice.IpixSettings.IpixEnabled)
                {
                    UseDigitalZoom = false;
                }
                else
                {
                    UseDigitalZoom = true;
                }
            }
            else
            {
                UseDigitalZoom = true;
            }

            if (_cameraDevice != null)
            {
                ((CameraNavigationViewItem)ViewItem).CameraId = _cameraDevice.DeviceId;
            }
            else
            {
                ((CameraNavigationViewItem)_viewItem).CameraId = Guid.Empty;
            }

            // Reset digital zoom on camera change. (split mode - because there can be more then 1 view item...)
            _workroom.DigitalZoomController.SetCurrentDigitalZoomRectangle((VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem)_viewItem, new VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomRectangle());

            // In setup mode the viewer stays disconnected;
            // ApplicationController_ApplicationModeChangedEvent connects it when setup mode ends.
            if (_controllerManager.ApplicationController.ApplicationMode != ApplicationController.ApplicationModeType.SetupMode)
            {
                ImageViewerInit();
                ImageViewerConnect();
            }

            if (_cameraDevice != null && _imageViewer != null)
            {
                _imageViewer.UpdateStates();
            }

            // A null camera replaces the video with a not-available message that names the view
            // item's current camera.
            if (_cameraDevice == null && _imageViewer != null)
            {
                _imageViewer.InfoText = System.String.Format(Resources.Strings.CameraNotAvailable, ((CameraNavigationViewItem)_viewItem).CurrentCameraDisplayName);
                _imageViewer.ShowImageViewer = false;
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="newCameraId"></param>
        private void ChangeMainCamera(Guid newCameraId)
        {
            // An id unknown to the server configuration (including Guid.Empty) changes nothing.
            // The old camera, overlays and history stay as they were.
            if (_controllerManager != null &&
                _controllerManager.ApplicationController != null &&
                _controllerManager.ApplicationController.SystemInformation != null &&
                _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null)
            {
                Camera newCamera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(newCameraId);

                if (newCamera != null)
                {
                    // The order matters: the old overlays go first, the new camera is set, and
                    // then overlays and previews are computed around it. Finally the history entry
                    // is updated to this camera.
                    RemoveCameraOverlays();

                    UpdateCameraIfNessesary(newCamera);

                    DrawCameraOverlays();

                    SetCameraPreviewControlCameras();

                    _cameraNavigationState.CameraHistory.CurrentNavigation = new InternalNavigation(_cameraId, _selectedMapId, _mapName, _serverId);
                }
            }
        }

        /// <summary>
        /// </summary>
        private void IpixSplitModeUpdateStates()
        {
            // 240's image viewer and view items show a 360 lens through one viewpoint (there are no split modes to
            // reconnect for), so refreshing the states is enough.
            _imageViewer.UpdateStates();
        }

        /// <summary>
        /// </summary>
        /// <param name="typeFound"></param>
        private void AddForeignMap(TypeForTree[] typeFound, Guid serverId, bool isServerUnavailable)
        {
            // Called once per awaited server answer or error, possibly from several threads. The
            // lock serializes updates of the pending entry.
            if (typeFound != null && typeFound.Length > 0)
            {
                lock (_useForeignData)
                {
                    if (_expandedForeignMaps != null && _expandedForeignMaps.Count > 0)
                    {
                        // Only the first pending entry is updated. Its count says how many answers
                        // are still outstanding, including this one.
                        ForeignData data = _expandedForeignMaps[0];
                        List<TypeForTree> items = data.FoundItems;

                        // This is the last awaited answer. The list, now complete, is shown on the
                        // UI thread and navigation is re-enabled.
                        if (data.Count == 1)
                        {
                            if (!isServerUnavailable)
                            {
                                // Only the first returned root is used. It is stamped with the
                                // answering server's id, so picking it later loads the map from
                                // that server.
                                TypeForTree root = typeFound[0];
                                root.ID.ServerID = serverId;
                                items.Add(root);

                                _uiComponentForm.Invoke((ThreadStart)delegate()
                                    {
                                        ((CameraNavigationContentHolderForm)_uiComponentForm).AddRelatedMaps(items.ToArray());

                                        EnableNavigation();
                                    });
                            }
                            else
                            {
                                if (_controllerManager != null && _controllerManager.ServerCommandController != null)
                                {
                                    string serverName = _controllerManager.ServerCommandController.GetServerName(serverId);
                                    // An unavailable server is shown as a list entry whose name
                                    // says the server cannot be reached.
                                    TypeForTree RootNotFoundError = new TypeForTree();
                                    RootNotFoundError.Name = String.Format(Strings.MapTrees_ServerNotAvailable, serverName);
                                    items.Add(RootNotFoundError);

                                    _uiComponentForm.Invoke((ThreadStart)delegate()
                                        {
                                            ((CameraNavigationContentHolderForm)_uiComponentForm).AddRelatedMaps(items.ToArray());

                                            EnableNavigation();
                                        });
                                }
                            }

                            // The finished entry is removed so the next related-map lookup starts
                            // with its own entry.
                            _expandedForeignMaps.Remove(data);
                        }
                        else
                        {
                            if (!isServerUnavailable)
                            {
                                TypeForTree root = typeFound[0];
                                root.ID.ServerID = serverId;
                                items.Add(root);
                            }
                            else
                            {
                                string serverName = _controllerManager.ServerCommandController.GetServerName(serverId);
                                TypeForTree RootNotFoundError = new TypeForTree();
                                RootNotFoundError.Name = String.Format(Strings.MapTrees_ServerNotAvailable, serverName);
                                items.Add(RootNotFoundError);
                            }

                            // More answers are still awaited. The entry is replaced by one with
                            // the same item list and a count lowered by one; for example, 3
                            // becomes 2.
                            ForeignData newData = new ForeignData(items, data.Count - 1);

                            _expandedForeignMaps.Remove(data);
                            _expandedForeignMaps.Add(newData);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// </summary>
        private void AddNavigationHistory(string mapIdToNavigateTo)
        {
            // Snapshots the current camera, selected map, map name and server. The target map id
            // is null for camera switches and the new map id for map-list picks.
            InternalNavigation newNavigation = new InternalNavigation(_cameraId, _selectedMapId, _mapName, _serverId);

            _cameraNavigationState.CameraHistory.AddNavigation(newNavigation, mapIdToNavigateTo);
        }

        /// <summary>
        /// </summary>
        private void DisableNavigation()
        {
            lock (_navigationEnablingLock)
            {
                if (!_isNavigating)
                {
                    _isNavigating = true;

                    CameraNavigationContentHolderForm contentForm = (CameraNavigationContentHolderForm)_uiComponentForm;

                    contentForm.NavigationBackEvent -= CameraNavigationContentHolder_NavigationBackEvent;
                    contentForm.NavigationUpEvent -= CameraNavigationContentHolder_NavigationUpEvent;
                    contentForm.NavigationHomeEvent -= CameraNavigationContentHolder_NavigationHomeEvent;
                    contentForm.MapChangedEvent -= CameraNavigationContentHolder_MapChangedEvent;

                    _cameraPreviewControl.CameraClickedEvent -= this.CameraPreviewControl_CameraClickedEvent;

                    RemoveCameraOverlays();
                }
            }
        }

        /// <summary>
        /// </summary>
        private void EnableNavigation()
        {
            lock (_navigationEnablingLock)
            {
                if (_isNavigating)
                {
                    _isNavigating = false;

                    CameraNavigationContentHolderForm contentForm = (CameraNavigationContentHolderForm)_uiComponentForm;

                    contentForm.NavigationBackEvent += CameraNavigationContentHolder_NavigationBackEvent;
                    contentForm.NavigationUpEvent += CameraNavigationContentHolder_NavigationUpEvent;
                    contentForm.NavigationHomeEvent += CameraNavigationContentHolder_NavigationHomeEvent;
                    contentForm.MapChangedEvent += CameraNavigationContentHolder_MapChangedEvent;

                    _cameraPreviewControl.CameraClickedEvent += this.CameraPreviewControl_CameraClickedEvent;
                }
            }
        }

        /// <summary>
        /// </summary>
        private new void ImageViewerInit()
        {
            if (_imageViewer != null)
            {
                _imageViewer.Create(ImageViewerType.CameraViewItem);
                _imageViewer.Initialize();
            }
        }

        /// <summary>
        /// </summary>
        private void ImageViewerClose(bool dispose)
        {
            if (_imageViewer != null)
            {
                _imageViewer.Close();
                
                if (dispose)
                {
                    _imageViewer.Dispose();
                }
            }
        }

        /// <summary>
        /// </summary>
        private void ImageViewerConnect()
        {
            if (_imageViewer != null)
            {
                _imageViewer.Connect();
            }
        }

        /// <summary>
        /// </summary>
        private void ImageViewerDisconnect()
        {
            if (_imageViewer != null)
            {
                _imageViewer.Disconnect(false);
            }
        }

        /// <summary>
        /// </summary>
        private void StartLive()
        {
            if (_cameraDevice != null)
            {
                if (!_cameraDevice.CameraAccess.Live)
                {
                    _imageViewer.InfoText = System.String.Format(Resources.Strings.LiveNotAllowed, ((CameraNavigationViewItem)_viewItem).CurrentCameraDisplayName);
                }
            }
            else
            {
                _imageViewer.InfoText = System.String.Format(Resources.Strings.CameraNotAvailable, ((CameraNavigationViewItem)_viewItem).CurrentCameraDisplayName);
            }
        }

        /// <summary>
        /// </summary>
        private void StartBrowse()
        {
            if (_cameraDevice != null)
            {
                if (!_cameraDevice.CameraAccess.Browse)
                {
                    _imageViewer.InfoText = System.String.Format(Resources.Strings.BrowseNotAllowed, ((CameraNavigationViewItem)_viewItem).CurrentCameraDisplayName);
                }
            }
            else
            {
                _imageViewer.InfoText = System.String.Format(Resources.Strings.CameraNotAvailable, ((CameraNavigationViewItem)_viewItem).CurrentCameraDisplayName);
            }
        }

        /// <summary>
        /// </summary>
        private void StartSetup()
        {
            if (_cameraDevice == null)
            {
                _cameraPreviewControl.Hidden = true;

                _imageViewer.InfoText = System.String.Format(Resources.Strings.CameraNotAvailable, ((CameraNavigationViewItem)_viewItem).CurrentCameraDisplayName);
            }
        }

        /// <summary>
        /// </summary>
        private void SetTitle(string mapName)
        {
            if (_uiComponentForm != null && mapName != null)
            {
                (_uiComponentForm as CameraNavigationContentHolderForm).SetTitle(mapName);
            }
        }

        #endregion //Private methods

        #region CameraViewItemContentHolder implementation

        #region IToolBarItemBookmarkProvider implementation

		/// <summary>
		/// Always true: bookmark support does not depend on the camera; the button's State carries
		/// that instead.
		/// </summary>
		public bool BookmarkSupportEnabled
		{
			get { return true; }
		}

 		public void BookmarkSetToolBarItem(ToolbarItemBase toolBarItem)
		{
			// Stores the button and wires its action; ToolBarItemBookmarkProviderUpdate sets its
			// state.
			_toolBarItemBookmark = toolBarItem;
			_toolBarItemBookmark.Action = ToolBarItemBookmarkProviderAction;
		}

        private void ToolBarItemBookmarkProviderUpdate()
        {
            // Enabled only with a camera, a bookmark mode other than Unavailable for the viewer's
            // current state, and a Normal workspace.
            if (_cameraDevice != null && GetOptionBookmarkMode() != OptionBookmarkMode.Unavailable &&
                _controllerManager.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
            {
                _toolBarItemBookmark.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Enabled;
            }
            else
            {
                _toolBarItemBookmark.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Disabled;
            }
        }

	    public void ToolBarItemBookmarkProviderAction()
		{
            bool quick = false;

            // The Quick option creates a quick bookmark; the other available modes open the full
            // bookmark editor.
            if (GetOptionBookmarkMode() == OptionBookmarkMode.Quick)
            {
                quick = true;
            }

            CreateBookmark(quick);
        }

        #endregion //IToolBarItemBookmarkProvider implementation

        #region IToolBarItemToggleDigitalZoomProvider implementation

        public void ToggleDigitalZoomSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            // Stores the zoom toggle button and wires its action; the update method decides its
            // state.
            _toolBarItemToggleDigitalZoom = toolBarItem;
            _toolBarItemToggleDigitalZoom.Action = ToolBarItemToggleDigitalZoomProviderAction;
        }

        private void ToolBarItemToggleDigitalZoomProviderUpdate()
        {
            // Starts as disabled. It becomes enabled only when every nested check passes: a camera
            // without a 360 lens, a Normal workspace, the view item's EnableDigitalZoom flag, and
            // no detached controller manager.
            State newState = State.Disabled;

            if (_cameraDevice != null)
            {
                if (!_cameraDevice.IpixSettings.IpixEnabled && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    if (_controllerManager.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                    {
                        if ((((VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem)_viewItem).Options & CameraViewItem.ViewItemOptions.EnableDigitalZoom) ==
                            CameraViewItem.ViewItemOptions.EnableDigitalZoom)
                        {
                            if (_controllerManager.IsDetachedControllerManager == false)
                            {
                                newState = State.Enabled;
                            }
                        }
                    }
                }
            }

            _toolBarItemToggleDigitalZoom.State = newState;
            ToolBarItemToggleDigitalZoomProviderUpdateIcon();
        }

        /// <summary>
        /// The icon is refreshed on every state update and every toggle. This assumes the handed-in
        /// item is a ToolBarItemToggleDigitalZoom.
        /// </summary>
        private void ToolBarItemToggleDigitalZoomProviderUpdateIcon()
        {
            (_toolBarItemToggleDigitalZoom as VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.ToolBarItemToggleDigitalZoom).UpdateIcon();
        }

        /// <summary>
        /// Flips either the application-wide flag or this holder's own flag, as
        /// UseGlobalDigitalZoomSetting decides, and then refreshes the icon.
        /// </summary>
        public void ToolBarItemToggleDigitalZoomProviderAction()
        {
            if (this.UseGlobalDigitalZoomSetting)
            {
                bool globalDigitalZoomEnabled = _controllerManager.GlobalDigitalZoomController.GlobalDigitalZoomEnabled;
                _controllerManager.GlobalDigitalZoomController.GlobalDigitalZoomEnabled = !globalDigitalZoomEnabled;
            }
            else
            {
                bool useDigitalZoom = this.UseDigitalZoom;
                this.UseDigitalZoom = !useDigitalZoom;
            }
            
            ToolBarItemToggleDigitalZoomProviderUpdateIcon();
        }

        #endregion //IToolBarItemToggleDigitalZoomProvider implementation

        #region IToolBarItemPtzControlProvider implementation

        public void PtzControlSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            // Stores the PTZ button; its action builds and opens the preset menu on each click.
            _toolBarItemPtzControl = toolBarItem;
            _toolBarItemPtzControl.Action = ToolBarItemPtzControlProviderAction;
        }

        public void ToolBarItemPtzControlProviderAction()
        {
            // The menu is built fresh on every click from the current camera and mode. Preset and
            // lens entries come first, and the manage entry follows after a separator.
            ContextMenu cm = new ContextMenu();

            // Extra menu items that goes below the "presets" / line separator
            List<MenuItem> extraMenuItems = new List<MenuItem>();

            if (_cameraDevice != null && _controllerManager != null)
            {
                // Preset menu items
                if (_cameraDevice.PtzSettings.PtzEnabled)
                {
                    // Presets are offered for a PTZ camera in live mode with preset rights, or for
                    // a PTZ Ipix camera in live or browse mode.
                    if ((_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode && _cameraDevice.CameraAccess.PtzSecurity.PresetControl) ||
                        ((_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode || _controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
                         && _cameraDevice.IpixSettings.IpixEnabled))
                    {
                        if (_cameraDevice.CameraAccess.PtzSecurity.ManualControl)
                        {
                            // The home and preset entries address the single viewpoint (index 0) that 240's viewer shows.
                            {
                                // The home entry requires manual PTZ rights. Its tag carries no
                                // preset, which presetMenuItem_Click reads as go home.
                                MenuItem homeItem2 = new MenuItem();
                                homeItem2.Header = Resources.Strings.PtzPresetHomeToolbarItemText;
                                homeItem2.Click += new RoutedEventHandler(presetMenuItem_Click);
                                homeItem2.Tag = new MenuItemTagInfo(0, null);
                                cm.Items.Add(homeItem2);
                            }
                        }
                        // Every preset of the camera gets an entry whose tag carries the preset
                        // itself.
                        foreach (VideoOS.Shared.ServerAPI.Preset preset in _cameraDevice.PtzSettings.Presets)
                        {
                            {
                                MenuItem mi = new MenuItem();
                                mi.Header = preset.Name;
                                mi.Click += new RoutedEventHandler(presetMenuItem_Click);
                                mi.Tag = new MenuItemTagInfo(0, preset);
                                cm.Items.Add(mi);
                            }
                        }

                        // Manage presets menu item
                        if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode && _cameraDevice.CameraAccess.ManagePresets && _cameraDevice.CameraAccess.PtzSecurity.PresetControl && _cameraDevice.CameraAccess.PtzSecurity.ManualControl && _cameraDevice.PtzSettings.EditPreset && !_cameraDevice.IpixSettings.IpixEnabled && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                        {
                            // Managing presets needs live mode, manage-preset rights, preset and
                            // manual PTZ rights, an editable preset setting, and a camera without
                            // a 360 lens.
                            MenuItem managePTZPresetsMenuItem = new MenuItem();
                            managePTZPresetsMenuItem.Header = Resources.Strings.PtzManagePresetsToolbarItemText;
                            managePTZPresetsMenuItem.Icon = null;
                            managePTZPresetsMenuItem.Click += new RoutedEventHandler(managePTZPresetsMenuItem_Click);
                            managePTZPresetsMenuItem.IsEnabled = true;
                            extraMenuItems.Add(managePTZPresetsMenuItem);
                        }
                    }
                }

                // Ipix Save / Load all 360 Views
                MenuItem load360LensPosMenuItem = new MenuItem();
                // The load and save entries are built for every camera but only added to the menu
                // for Ipix or panoramic lens cameras.
                load360LensPosMenuItem.Header = Resources.Strings.PtzLoad360LensPosToolbarItemText;
                load360LensPosMenuItem.Icon = null;
                load360LensPosMenuItem.Click += new RoutedEventHandler(load360LensPositionsMenuItem_Click);
                load360LensPosMenuItem.IsEnabled = false;
                if (_cameraDevice.IpixSettings.IpixEnabled || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    load360LensPosMenuItem.IsEnabled = true;
                    cm.Items.Add(load360LensPosMenuItem);
                }

                MenuItem save360LensPosMenuItem = new MenuItem();
                save360LensPosMenuItem.Header = Resources.Strings.PtzSave360LensPosToolbarItemText;
                save360LensPosMenuItem.Icon = null;
                save360LensPosMenuItem.Click += new RoutedEventHandler(save360LensPositionsMenuItem_Click);
                save360LensPosMenuItem.IsEnabled = false;
                if (_cameraDevice.IpixSettings.IpixEnabled || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    save360LensPosMenuItem.IsEnabled = true;
                    cm.Items.Add(save360LensPosMenuItem);
                }
            }

            // The separator is added only when there are entries above it and entries to follow.
            if (extraMenuItems.Count > 0)
            {
                if (cm.Items.Count > 0)
                {
                    cm.Items.Add(new Separator());
                }

                foreach (MenuItem mi in extraMenuItems)
                {
                    cm.Items.Add(mi);
                }
            }

            // The menu opens immediately and is then registered with the theme controller.
            cm.IsOpen = true;
            Application.Application.ControllerManager.ThemeController.AddWpfControl(cm, true);
        }

        /// <summary>
        /// The first matching rule enables the button. PTZ with preset rights in live mode wins
        /// first. Next comes PTZ Ipix in live or browse mode, then any 360 lens camera in a Normal
        /// workspace. For example, a PTZ camera without preset rights in browse mode ends disabled.
        /// </summary>
        private void ToolBarItemPtzControlProviderUpdate()
        {
            if (_cameraDevice != null)
            {
                if (_cameraDevice.PtzSettings.PtzEnabled && _cameraDevice.CameraAccess.PtzSecurity.PresetControl &&
                    _controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode)
                {
                    _toolBarItemPtzControl.State = State.Enabled;
                    return;
                }
                else if (_cameraDevice.PtzSettings.PtzEnabled && _cameraDevice.IpixSettings.IpixEnabled)
                {
                    if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode ||
                        _controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
                    {
                        _toolBarItemPtzControl.State = State.Enabled;
                        return;
                    }
                }

                if (_controllerManager.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    if (_cameraDevice.IpixSettings.IpixEnabled || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                    {
                        _toolBarItemPtzControl.State = State.Enabled;
                        return;
                    }
                }
            }

            _toolBarItemPtzControl.State = State.Disabled;
        }

        private void presetMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // A click that arrives after the camera or viewer is gone does nothing.
            if (_cameraDevice == null || _imageViewer == null || _controllerManager == null)
            {
                return;
            }
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                MenuItemTagInfo tagInfo = mi.Tag as MenuItemTagInfo;
                if (tagInfo != null)
                {
                    // A null tag is the home entry. Home is handled per camera type, and the
                    // method returns without looking for a preset.
                    if (tagInfo.Tag == null)
                    {
                        if (this._cameraDevice.IpixSettings.IpixEnabled)
                        {
                            double pan;
                            double tilt;
                            double zoom;
                            _imageViewer.GetIpixViewPointHomePosition(tagInfo.Index, out pan, out tilt, out zoom);
                            // 240's (DirectX) image viewer takes no Ipix viewpoint, as its own home positions show.
                        }
                        else if (_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                        {
                            // A panoramic lens camera goes home through digital zoom PTZ instead
                            // of a server command.
                            _workroom.DigitalZoomController.DigitalZoomPtz(VideoOS.Platform.SDK.Config.PtzMoveRelativeTypes.Home);
                        }
                        else
                        {
                            // A regular PTZ camera is sent an asynchronous move-home command for
                            // its device.
                            _controllerManager.ServerCommandController.AsyncPtzMoveHome(_cameraDevice.DeviceId, null, true);
                        }

                        return;
                    }
                    else if (tagInfo.Tag is VideoOS.Shared.ServerAPI.Preset)
                    {
                        VideoOS.Shared.ServerAPI.Preset preset = (VideoOS.Shared.ServerAPI.Preset)tagInfo.Tag;
                        if (this._cameraDevice.IpixSettings.IpixEnabled)
                        {
                            // 240's (DirectX) image viewer takes no Ipix viewpoint to move to.
                        }
                        else if (_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                        {
                            //Panomaric Devices has no Preset support
                        }
                        else
                        {
                            // Presets are addressed by name in the server command; Ipix and
                            // panoramic cameras take no preset move here.
                            _controllerManager.ServerCommandController.AsyncPtzPresetMoveTo(_cameraDevice.DeviceId, preset.Name, null, true);
                        }
                    }
                }
            }
        }

        private void save360LensPositionsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Saving and loading work through the viewer, so nothing happens without one.
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.Save360LensViewpoint();
        }

        private void load360LensPositionsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.Load360LensViewpoint();
        }

        private void managePTZPresetsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (_cameraDevice == null)
            {
                return;
            }
            // Opens the modal preset manager owned by the WPF main window, for the current
            // camera's device.
            ManagePresetDialog dialog = new ManagePresetDialog();
            dialog.Owner = System.Windows.Application.Current.MainWindow;
            dialog.Init(_workroom, this._cameraDevice.DeviceId);
            dialog.ShowDialog();
        }

        #endregion //IToolBarItemPtzControlProvider implementation

        #region ToolBarItemCopyToClipboardProvider implementation

        public void CopyToClipboardSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemCopyToClipboard = toolBarItem;
            // Stores the copy button and wires its action; only the workspace state drives its
            // enabled state.
            _toolBarItemCopyToClipboard.Action = () => ToolBarItemCopyToClipboardProviderAction();
        }

        private void ToolBarItemCopyToClipboardProviderAction()
        {
            if (_imageViewer != null)
            {
                bool error = false;

                // 240's image viewer hands the displayed image over as a bitmap (null when there is none).
                Bitmap newBitmap = _imageViewer.GetCurrentDisplayedImageAsBitmap(true);

                // Clipboard failures are caught and turned into the same error message as a
                // missing image.
                if (newBitmap != null)
                {
                    try
                    {
                        System.Windows.Forms.Clipboard.SetImage(newBitmap);
                    }
                    catch (Exception)
                    {
                        error = true;
                    }
                }

                // One message covers both cases: no displayed image, or the clipboard refused it.
                if (newBitmap == null || error)
                {
                    VideoOS.UI.Common.Forms.Utils.ShowMessageAsError(Resources.Strings.FailedToCopyImageFromActiveXHeadline, Resources.Strings.FailedToCopyImageFromActiveXText);
                }
            }
        }

        private void ToolBarItemCopyToClipboardProviderUpdate()
        {
            // Copying is allowed in any mode as long as the workspace is Normal.
            if (_controllerManager.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
            {
                _toolBarItemCopyToClipboard.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Enabled;
            }
            else
            {
                _toolBarItemCopyToClipboard.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Disabled;
            }
        }

        #endregion //ToolBarItemCopyToClipboardProvider implementation

        #region ToolBarItemStarRecordingXPEProvider implementation

        public void StartRecordingXPESetToolBarItem(ToolbarItemBase toolBarItem)
        {
            // Stores the one-shot recording button; its state is set in
            // ToolBarItemStartRecordingXPEProviderUpdate.
            _toolBarItemStartRecordingXPE = toolBarItem;
            _toolBarItemStartRecordingXPE.Action = () => ToolBarItemStartRecordingXPEProviderAction();
        }

        private void ToolBarItemStartRecordingXPEProviderAction()
        {
            if (_cameraDevice == null)
            {
                return;
            }

            Trace.WriteLine("Start recording on device " + _cameraDevice.Name);

            //Convert to us
            long recordingTime = _cameraDevice.Recorder.DefaultRecordingTimeSeconds * 1000000L; 

            // The duration is sent in microseconds, as converted above: a default of 30 seconds
            // sends 30,000,000.
            _controllerManager.ServerCommandController.AsyncStartRecording(_cameraDevice.DeviceId, recordingTime, true);
        }

        private void ToolBarItemStartRecordingXPEProviderUpdate()
        {
            // 240's view item toolbar has no such button (its start recording button is the XPCO one above), so
            // none may have been handed in.
            if (_toolBarItemStartRecordingXPE == null)
            {
                return;
            }

            // Enabled only with a camera that has start-recording rights and a positive default
            // duration, in live, with a Normal workspace.
            if (_cameraDevice != null && _cameraDevice.CameraAccess.StartRecording && _cameraDevice.Recorder.DefaultRecordingTimeSeconds > 0
                && _controllerManager.WorkSpaceController.IsLive
                && _controllerManager.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
            {
                _toolBarItemStartRecordingXPE.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Enabled;
                // Title and tooltip both take the XPCO button's off-state text.
                _toolBarItemStartRecordingXPE.Title = VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.resources.Strings.ToolBarItemStartRecordingXpcoOffTooltip;
                _toolBarItemStartRecordingXPE.Tooltip = VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.resources.Strings.ToolBarItemStartRecordingXpcoOffTooltip;
            }
            else
            {
                _toolBarItemStartRecordingXPE.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Disabled;
            }
        }

        #endregion //ToolBarItemStarRecordingXPEProvider implementation

        #region  ToolBarItemStartRecordingXPCOProvider

        public void StartRecordingXPCOSetToolBarItem(ToolBarItemStartRecordingXPCO toolBarItem, Action<Camera> updateToolBarItemAction)
        {
            // The callback is stored together with the button, so the update method can call it
            // whenever the button exists.
            _toolBarItemStartRecordingXPCO = toolBarItem;
            _updateStartRecordingXPCOToolbarIconAction = updateToolBarItemAction;
            _toolBarItemStartRecordingXPCO.Action = () => ToolBarItemStartRecordingXPCOProviderAction();
        }

        private void ToolBarItemStartRecordingXPCOProviderAction()
        {
            if (_cameraDevice == null)
            {
                return;
            }

            Trace.WriteLine("Toggle recording on device " + _cameraDevice.Name);

            // Recording is toggled through the application action for the selected camera, not
            // through this holder's own _cameraDevice.
            ActionsManager.Invoke(typeof(ToggleRecordingOnSelectedCameraAction), new object[0]);
        }

        private void ToolBarItemStartRecordingXPCOProviderUpdate()
        {
            if (_toolBarItemStartRecordingXPCO != null)
            {
                // Passes the current camera, which may be null while a map loads, so the button
                // icon can follow it.
                _updateStartRecordingXPCOToolbarIconAction(_cameraDevice);
            }
        }

        #endregion //ToolBarItemStartRecordingXPCOProvider

        #region  ToolBarItemSnapshotProvider

        public void SnapshotSetToolBarItem(ToolBarItemSnapshot toolBarItem)
        {
            // Only stored; CreateSnapshot passes it on to the shared snapshot routine.
            _toolBarItemSnapshot = toolBarItem;
        }

        #endregion //ToolBarItemSnapshotProvider

        #region ToolBarItemSmartSearchProvider implementation

        public void SearchSetToolBarItem(ToolBarItemSearch toolBarItem)
        {
            _toolBarItemSmartSearch = toolBarItem;
            // 240's search button leaves its action to the content holder: search from the shown time (live is
            // DateTime.MaxValue), as 240's camera holder does.
            _toolBarItemSmartSearch.Action = () => _toolBarItemSmartSearch.SearchAction(_workroom.WorkSpaceController.IsLive ? DateTime.MaxValue : _workroom.BrowseController.BrowseTime);
        }

        private void ToolBarItemSmartSearchProviderUpdate()
        {
            if (_toolBarItemSmartSearch != null)
            {
                // The search item resolves its own state from the workroom and the view item
                // viewed as a camera view item.
                _toolBarItemSmartSearch.State = _toolBarItemSmartSearch.ResolveItemState(_workroom, _viewItem as ICameraViewItem);
            }
        }

        #endregion //ToolBarItemSmartSearchProvider implementation

        #endregion CameraViewItemContentHolder implementation

        /// <summary>
        /// Maps found on other servers, and how many server answers are still awaited
        /// </summary>
        private class ForeignData
        {
            /// <summary>
            /// Entries gathered so far for one related-map lookup, starting with those that needed
            /// no server query.
            /// </summary>
            public List<TypeForTree> FoundItems { get; set; }

            /// <summary>
            /// Server answers still awaited. AddForeignMap lowers it by one per answer and shows
            /// the list when the answer at 1 arrives.
            /// </summary>
            public int Count { get; set; }

            public ForeignData(List<TypeForTree> foundItems, int count)
            {
                FoundItems = foundItems;
                Count = count;
            }
        }

        /// <summary>
        /// Tag of a PTZ preset menu item
        /// </summary>
        private class MenuItemTagInfo
        {
            /// <summary>
            /// Viewpoint index; every menu entry built here uses 0.
            /// </summary>
            private int _index;
            /// <summary>
            /// Null for the home entry, otherwise the preset the entry moves to.
            /// </summary>
            private object _tag;

            public MenuItemTagInfo(int index, object tag)
            {
                _index = index;
                _tag = tag;
            }

            public int Index
            {
                get { return _index; }
            }

            public object Tag
            {
                get { return _tag; }
            }
        }
    }
}
