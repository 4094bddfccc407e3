/*
 * Hosts one camera tile in a view: it wraps an image viewer with overlays, keeps that viewer in
 * the live, synchronised playback, independent playback or setup state that the workspace asks
 * for, and drives every camera-related toolbar item of the tile. The constructor builds the
 * viewer, resolves the Camera from the server configuration by the view item's camera id, and
 * subscribes to the view item, options, system information, workspace, PTZ session and server
 * command events. Init then creates and connects the viewer. Later events flow through StartLive,
 * StartBrowse or StartSetup, then UpdateImageViewerState, then a set of *ProviderUpdate methods
 * that each recompute one toolbar item's State. Assigning CameraDevice re-registers the PTZ
 * session, resets digital zoom and refreshes the toolbar, and Close undoes every subscription
 * before disposing the viewer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Components;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Controllers.LiveController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using static VideoOS.RemoteClient.Application.Controllers.ServerCommandController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.Wpf;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.OverlayButtons;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.Services;
using VideoOS.RemoteClient.Application.UI;
using VideoOS.RemoteClient.Application.UI.Bookmark;
using VideoOS.RemoteClient.Application.UI.ContextMenuBuilder;
using VideoOS.RemoteClient.Application.UI.Timeline;
using VideoOS.RemoteClient.Application.Views;
using VideoOS.RemoteClient.Application.Views.Controls;
using VideoOS.Common.Definition;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Universal.Utilities.Comparison;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.PtzSessionController;
using VideoOS.RemoteClient.Application.Common.Plugin;
using Application = VideoOS.RemoteClient.Application.Application;
using Image = System.Drawing.Image;
using Timer = System.Windows.Forms.Timer;
using State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    /// <summary>
    /// A camera tile implements many small toolbar provider interfaces. For each one, a
    /// *SetToolBarItem method stores the item and often wires its Action, and a matching
    /// *ProviderUpdate method recomputes its visibility from the camera, the user's rights and the
    /// workspace state.
    /// </summary>
    public class CameraContentHolder : ContentHolderBase, IIndividualDigitalZoomContentHolder, IBookmarkSupportContentHolder,
        IToolBarItemCopyToClipboardProvider, IToolBarItemToggleIndependentPlaybackProvider, IToolBarItemBookmarkProvider,
        IToolBarItemGoSyncBrowseProvider, IToolBarItemSendCameraToViewProvider, IToolBarItemSendCameraToSmartWallProvider,
        IToolBarItemPtzControlProvider, IToolBarItemSelectCameraProvider, IToolBarItemSelectLiveStreamProvider, IToolBarItemMatrixProvider,
        IToolBarItemSoundNotificationProvider, IToolBarItemToggleDigitalZoomProvider, IToolBarItemPrintProvider, IToolBarItemSnapshotProvider,
        IToolBarItemStartRecordingXPCOProvider, IToolBarItemSearchProvider, IToolBarItemOpenSmartMap, IRelatedToAudioDevices
    {
        /// <summary>
        /// The type icon is loaded once by the static constructor and shared by all instances. This
        /// copy is the System.Drawing one and is passed to TypeImage together with the WPF copy.
        /// </summary>
        private static readonly Image _imageTypeForms;
        /// <summary>
        /// The WPF copy of the same icon. It is frozen so that one instance can be shared by every
        /// tile.
        /// </summary>
        private static readonly BitmapImage _imageTypeWpf;

        /// <summary>
        /// Set to null by ImageViewerClose, so members that can run after Close test it before use.
        /// </summary>
        protected IImageViewerControlWithOverlay _imageViewer;
        /// <summary>
        /// Becomes true only inside ImageViewerClose and is never cleared. From then on
        /// UpdateImageViewerState does nothing, including during the SetAsyncBrowseMode(false) call
        /// that ImageViewerClose itself makes.
        /// </summary>
        private bool _imageViewerClosing;
        [CanBeNull]
        private Camera _cameraDevice;
        private SoundNotificationHandler _soundNotificationHandler;
        /// <summary>
        /// Set when the view item's camera id becomes empty. The next ReconnectImageViewer then
        /// re-creates and re-initialises the viewer before connecting, and clears this flag.
        /// </summary>
        private bool _cameraViewItemIsBlanked;
        private OverlayButtonsHandler _overlayButtonsHandler;
        /// <summary>
        /// Per-tile digital zoom flag. The toggle action changes it only when
        /// UseGlobalDigitalZoomSetting is false; otherwise the global controller's flag is toggled
        /// instead.
        /// </summary>
        private bool _useDigitalZoom;
        /// <summary>
        /// Exists only while AsyncBrowseMode is true. It is created and added as a slide-up control
        /// on entry, and closed, removed and nulled on exit.
        /// </summary>
        private IndependentPlaybackTimeline _independentPlaybackTimeline;
        /// <summary>
        /// Remembers whether the virtual joystick is running, so that the toolbar is hidden or
        /// shown once per transition and not on every move event.
        /// </summary>
        private bool _virtualJoystickActive;
        /// <summary>
        /// Guid.Empty stands for the default stream. viewItem_PropertyChangedEvent compares this
        /// with ViewItem.LiveStreamId to detect a stream switch, and the stream menu uses it to
        /// choose which entry is checked.
        /// </summary>
        private Guid _liveStreamId = Guid.Empty;

        /// <summary>
        /// Toolbar items stay null until their *SetToolBarItem method runs, and most update methods
        /// skip a null item.
        /// </summary>
        private ToolbarItemBase _toolBarItemCopyToClipboard;
        private ToolBarItemStartRecordingXPCO _toolBarItemStartRecordingXPCO;
        /// <summary>
        /// Supplied together with the recording item. When the item is not hidden, it is called
        /// with the current camera, which may be null, so that the caller can refresh the icon.
        /// </summary>
        private Action<Camera> _updateStartRecordingXPCOToolbarIconAction;
        private bool _hideToolBarItemStartRecordingXPCO;
        private ToolbarItemBase _toolBarItemToggleIndependentPlayback;
        private ToolbarItemBase _toolBarItemBookmark;
        private ToolbarItemBase _toolBarItemGoSyncBrowse;
        private ToolbarItemBase _toolBarItemSendCameraToView;
        private ToolbarItemBase _toolBarItemSelectCamera;
        private ToolbarItemBase _toolBarItemSelectLiveStream;
        private ToolbarItemBase _toolBarItemMatrix;
        private ToolbarItemBase _toolBarItemSoundNotification;
        private ToolBarItemSendCameraToSmartWall _toolBarItemSendCameraToSmartWall;
        private ToolbarItemBase _toolBarItemToggleDigitalZoom;
        private ToolbarItemBase _toolBarItemPtzControl;
        /// <summary>
        /// Holds the PTZ menu helper from the latest PTZ toolbar click. The previous helper is
        /// closed before a new one replaces it, session changes are forwarded to it, and Close
        /// closes it.
        /// </summary>
        private PtzMenuHelper _menuHelper;
        /// <summary>
        /// The print and snapshot update methods call UpdateState with no null check, so these two
        /// items must be assigned before any toolbar update runs, including the ones made by the
        /// constructor.
        /// </summary>
        private ToolbarItemPrint _toolBarItemPrint;
        private ToolBarItemSnapshot _toolBarItemSnapshot;
        private ToolBarItemSearch _toolBarItemSearch;
        private ToolbarItemBase _toolBarItemOpenSmartMap;

        /// <summary>
        /// Reads the same embedded PNG resource twice: once into a System.Drawing Image, and once
        /// into a BitmapImage through BeginInit and EndInit. Freezing the BitmapImage makes it
        /// immutable, so the single static instance can be used by every tile.
        /// </summary>
        static CameraContentHolder()
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var path = assembly.GetName().Name + ".Data.ContentTypes.CameraContentType.resources.icn_Camera_ViewItem_9x9.png";
            _imageTypeForms = Image.FromStream(assembly.GetManifestResourceStream(path));
            _imageTypeWpf = new BitmapImage();
            _imageTypeWpf.BeginInit();
            _imageTypeWpf.StreamSource = assembly.GetManifestResourceStream(path);
            _imageTypeWpf.EndInit();
            _imageTypeWpf.Freeze();
        }

        /// <summary>
        /// The Timer object used to issue clear_asynchronous_ptz_move when we run into the situation where a mouse up event
        /// does not occur in the extremely rare case where the mouse moves above the control and then switches to different screen
        /// before the mouse up event has occurred.
        /// </summary>
        protected Timer _ptzStopPatrollingTimer = new Timer();

        /// <summary>
        /// Makes sure that a burst of view item property changes queues only one dispatcher
        /// reconnect. Close clears it, so a callback that is still queued does nothing.
        /// </summary>
        private bool _reconnectPending;
        /// <summary>
        /// Uses the default WPF control. The internal overload lets a caller supply another
        /// ICameraContentHolderControl.
        /// </summary>
        public CameraContentHolder(ViewItemBase viewItem, IWorkroom workroom)
            : this(viewItem, workroom, new CameraContentHolderWpf())
        {}

        /// <summary>
        /// The order matters here. The viewer must exist before CameraDevice is assigned, because
        /// the setter writes _imageViewer.CameraDevice and UseDigitalZoom calls
        /// _imageViewer.UpdateStates. The overlay handler also receives _imageViewer, so it is
        /// created after the viewer too.
        /// </summary>
        internal CameraContentHolder(ViewItemBase viewItem, IWorkroom workroom, ICameraContentHolderControl cameraContentHolderControl)
            : base(viewItem, workroom, cameraContentHolderControl)
        {
            // These listeners are attached before the viewer exists. viewItem_PropertyChangedEvent
            // dereferences _imageViewer, so the view item must not raise a change during the rest
            // of construction.
            SetUpApplicationEventListeners();

            // Set the new video renderer to be used for this instance.
            var cameraViewItem = _viewItem as CameraViewItem;
            if (cameraViewItem != null)
            {
                cameraViewItem.UseImprovedVideoRendererOption = true;
            }

            // The base class stores the control that this constructor passed in, so the cast
            // always matches here. Close repeats the same cast to unsubscribe.
            ICameraContentHolderControl castedContentHolderControl = (ICameraContentHolderControl)ContentHolderControl;
            // Right clicks and middle clicks are routed to the same FireClickEvent as left clicks,
            // so any mouse button selects the tile.
            castedContentHolderControl.ClickEvent += CameraContentHolder_ClickEvent;
            castedContentHolderControl.DoubleClickEvent += CameraContentHolder_DoubleClickEvent;
            castedContentHolderControl.RightClickEvent += CameraContentHolder_RightClickEvent;
            castedContentHolderControl.MiddleClickEvent += CameraContentHolder_MiddleClickEvent;

            // A named constant only to label the fourth constructor argument.
            const bool enableExportVideo = true;
            _imageViewer = new ImageViewerControlWithOverlay(_workroom, true, true, enableExportVideo);
            _imageViewer.ShowAsyncShadingInHeader = true;
            _imageViewer.EnableBrowseMode = true;
            _imageViewer.EnableSetupMode = true;
            _imageViewer.ReceiveLiveInformationStatePackages = true;
            _imageViewer.SuppressUpdateOnMotionOnly = false;
            _imageViewer.EnableRecordedImageDisplayedEvent = true;
            _imageViewer.EnableSmartSearch = true;
            _imageViewer.EnableMouseControlledPtz = true;
            _imageViewer.EnableScrollWheel = true;
            _imageViewer.EnableMiddleButtonClick = true;
            _imageViewer.EnableOverlayPtzControl = true;
            _imageViewer.ImageViewerDropEvent += _imageViewer_ImageViewerDropEvent;
            castedContentHolderControl.SetImageViewerControl(_imageViewer);

            // Taken before CameraDevice is resolved, so that the first property change compares
            // against the stream the view item started with.
            _liveStreamId = ViewItem.LiveStreamId;

            InitOverlayButtonsHandler();

            _soundNotificationHandler = new SoundNotificationHandler(ViewItem);

            // The PTZ session icon below is queried with the view item's id, even when no camera
            // resolves from it.
            Guid cameraId = ViewItem.CameraId;
            var controllerManager = workroom.WindowManager.ControllerManager;
            // Without system information the holder starts with a null camera. The setter still
            // runs, so digital zoom is set to true and every toolbar item is computed for the
            // no-camera case.
            if (controllerManager.ApplicationController.SystemInformation != null)
            {
                CameraDevice = controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
            }
            else
            {
                CameraDevice = null;
            }

            // Pushes the base class's current selection and hidden state into the new viewer,
            // because the overridden setters only mirror later changes.
            _imageViewer.Selected = _selected;
            _imageViewer.Hidden = Hidden;
            _imageViewer.CameraDevice = _cameraDevice;

            _imageViewer.ViewItem = _viewItem as CameraViewItem;

            // The interval is in milliseconds, so 5 seconds. Tick does not stop the timer, so
            // while it is enabled a PTZ move stop is sent every 5 seconds.
            _ptzStopPatrollingTimer.Interval = 5000;
            _ptzStopPatrollingTimer.Tick += _ptzStopPatrollingTimer_Tick;

            // The initial pass over the toolbar. Items that are not yet assigned are skipped by
            // the null checks, apart from print and snapshot, which must already be present.
            ToolBarItemCopyToClipboardProviderUpdate();
            ToolBarItemToggleIndependentPlaybackProviderUpdate();
            ToolBarItemStartRecordingXPCOProviderUpdate();
            ToolBarItemGoSyncBrowseProviderUpdate();
            ToolBarItemBookmarkProviderUpdate();
            ToolBarItemSendCameraToViewProviderUpdate();
            ToolBarItemSelectCameraProviderUpdate();
            ToolBarItemSelectLiveStreamProviderUpdate();
            ToolBarItemMatrixProviderUpdate();
            ToolBarItemSoundNotificationProviderUpdate();
            ToolBarItemToggleDigitalZoomProviderUpdate();
            ToolBarItemPtzControlProviderUpdate();
            ToolbarItemSearchProviderUpdate();
            ToolbarItemOpenSmartMapProviderUpdate();
            ToolBarItemPrintProviderUpdate();
            ToolBarItemSnapshotProviderUpdate();

            SetupWorkspaceControllerEventHandlers();

            MouseOverContentChanged += CameraContentHolder_MouseOverContentChanged;

            var ptzSessionController = controllerManager.PtzSessionController;
            // The handler is subscribed first and the current session info is then read directly,
            // so the icon is right from the start and not only after the next session change.
            ptzSessionController.PtzSessionUserChangedEvent += PtzSessionController_PtzSessionUserChangedEvent;
            UpdatePtzSessionToolbarIcon(ptzSessionController.GetPtzSessionInfo(cameraId));

            UpdateTypeIconVisibility();

            TypeImage(_imageTypeForms, _imageTypeWpf);

            // This subscription is undone at the end of Close.
            controllerManager.ServerCommandController.DeviceSpecificError += ServerCommandController_DeviceSpecificError;
        }

        /// <summary>
        /// Shows a "controlled by" message for a server command error on this tile's camera, but
        /// only while this tile is the globally selected view item. The holder name is the
        /// patrolling text, the anonymous-user text, or the session's user name, and it is
        /// formatted into the resource message with the current culture.
        /// </summary>
        private void ServerCommandController_DeviceSpecificError(
            object sender,
            ServerCommandController.DeviceSpecificErrorEventArgs e)
        {
            // With no camera the id is Guid.Empty, which the next test rejects, so errors are
            // never matched to a blank tile.
            var cameraId = CameraDevice == null ? Guid.Empty : CameraDevice.DeviceId;
            if (cameraId != Guid.Empty && cameraId == e.DeviceId)
            {
                if (ControllerManager.ApplicationController.GlobalViewSelection.SelectedViewItem == ViewItem)
                {
                    if (_imageViewer != null)
                    {
                        // only show if we are the selected tile. Prevents message from appearing in non-visible tiles and world context
                        string patrolUser = null;
                        var ptzSessionControllerInfo =
                            _workroom.WindowManager.ControllerManager.PtzSessionController.GetPtzSessionInfo(cameraId);
                        if (ptzSessionControllerInfo.SessionUserType == VideoOS.RemoteClient.Application.Controllers.PtzSessionController.PtzSessionUserType.Patrolling)
                        {
                            patrolUser = resources.Strings.CameraPtzSessionStatusPatrolling;
                        }
                        else if (ptzSessionControllerInfo.IsAnonymous)
                        {
                            patrolUser = resources.Strings.CameraPtzSessionStatusAnonymousUser;
                        }
                        else
                        {
                            patrolUser = ptzSessionControllerInfo.UserName;
                        }
                        ContentHolderControl.ShowErrorMessage(string.Format(CultureInfo.CurrentCulture,
                            resources.Strings.CameraPtzSessionControlledByErrorMessage, patrolUser));
                    }
                }
            }
        }

        /// <summary>
        /// The tile's own icon changes only for its own camera. Every session change, for any
        /// camera, is still passed to the open PTZ menu helper, tagged with that camera's id, as
        /// long as this tile has a camera at all.
        /// </summary>
        private void PtzSessionController_PtzSessionUserChangedEvent(object sender, EventArgs<PtzSessionControllerInfo> e)
        {
            var cameraId = _cameraDevice == null ? Guid.Empty : _cameraDevice.DeviceId;
            if (cameraId != Guid.Empty)
            {
                if (e.Value.CameraId == cameraId)
                {
                    UpdatePtzSessionToolbarIcon(e.Value);
                }
                if (_menuHelper != null)
                {
                    _menuHelper.UpdateSessionInfo(e.Value.CameraId, e.Value);
                }
            }
        }

        /// <summary>
        /// Only a ToolbarItemPtzControl can show the session state. Any other item type stored in
        /// the field is left unchanged.
        /// </summary>
        private void UpdatePtzSessionToolbarIcon(PtzSessionControllerInfo ptzSessionControllerInfo)
        {
            if (_toolBarItemPtzControl is ToolbarItemPtzControl ptzToolbarItem)
            {
                ptzToolbarItem.UpdateIcon(ptzSessionControllerInfo.SessionUserType);
            }
        }

        /// <summary>
        /// Shows or hides the type icon by the titlebar rules in ResolveShowTypeIcon. It is virtual
        /// so that subclasses can apply different rules.
        /// </summary>
        protected virtual void UpdateTypeIconVisibility()
        {
            ShowType(ResolveShowTypeIcon(ViewItem));
        }

        private bool _maximizable = true;
        public override bool Maximizable => _maximizable;

        private void CameraContentHolder_MouseOverContentChanged(object sender, EventArgs<bool> e)
        {
            if (_imageViewer != null)
            {
                _imageViewer.UpdateMouseOverState(e.Value);
            }
        }

        /// <summary>
        /// A press on an overlay button counts as a click on the tile, so pressing it also selects
        /// the tile.
        /// </summary>
        private void _overlayButtonsHandler_OverlayButtonMouseDown(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        /// <summary>
        /// Event fired when asynchronous browse mode changes state.
        /// </summary>
        public event EventHandler AsyncBrowseModeChangedEvent;

        protected virtual void FireAsyncBrowseModeChangedEvent()
        {
            AsyncBrowseModeChangedEvent?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Event fired when asynchronous browse control time changes
        /// </summary>
        public event EventHandler AsyncBrowseTimeChangedEvent;

        /// <summary>
        /// Raised by the AsyncBrowseTime setter, which includes every time-change event relayed
        /// from the viewer's async controller.
        /// </summary>
        private void FireAsyncBrowseTimeChangedEvent()
        {
            if (AsyncBrowseTimeChangedEvent != null)
            {
                AsyncBrowseTimeChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event fired when the camera device has been set on this content holder.
        /// </summary>
        protected event EventHandler CameraDeviceSetEvent;

        /// <summary>
        /// Raised at the very end of the CameraDevice setter, after the PTZ registration, the
        /// digital zoom reset and all toolbar refreshes.
        /// </summary>
        private void FireCameraDeviceSetEvent()
        {
            if (CameraDeviceSetEvent != null)
            {
                CameraDeviceSetEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Evaluated again on every read, so it follows changes in rights and workspace state
        /// without any cached value.
        /// </summary>
        public override bool Selectable
        {
            get { return IsSelectable(); }
        }

        public override bool Selected
        {
            // The base class is updated first, then the viewer mirrors the same value. The getter
            // is inherited unchanged.
            set
            {
                base.Selected = value;
                if (_imageViewer != null)
                {
                    _imageViewer.Selected = value;
                }
            }
        }

        public override bool Maximized
        {
            set
            {
                // The viewer is updated only on a real change, so setting the same value twice
                // does nothing.
                if (Maximized != value)
                {
                    base.Maximized = value;
                    _imageViewer.Maximized = value;
                }
            }
        }

        public override bool Hidden
        {
            set
            {
                // The viewer and the sound handler react only on a real change. The reset below
                // runs only when the tile becomes visible, because of the !Hidden test.
                if (Hidden != value)
                {
                    base.Hidden = value;

                    if (_imageViewer != null)
                    {
                        _imageViewer.Hidden = value;
                    }

                    // If we are live, try send out the sound notification state information (mute) to make sure we
                    // have a bookmark (if enabled)
                    if (_workroom.WorkSpaceController.IsLive && !Hidden && _cameraDevice != null
                        && _cameraDevice.CameraAccess.Live) // just in case someone has manipulated the access based on their local rules
                    {
                        _soundNotificationHandler.Reset();
                    }
                }
            }
        }

        #region IDigitalZoomProvider

        public bool UseDigitalZoom
        {
            get { return _useDigitalZoom; }
            set
            {
                // Only a real change refreshes the toggle item and forces the viewer to re-read
                // its state at once.
                if (_useDigitalZoom != value)
                {
                    _useDigitalZoom = value;
                    ToolBarItemToggleDigitalZoomProviderUpdate();
                    // Call updateStates on imageViewer to do the requested change immediately instead of waiting
                    // for update.
                    if (_imageViewer != null)
                    {
                        _imageViewer.UpdateStates();
                    }
                }
            }
        }

        /// <summary>
        /// Check if this individual digital zoom content holder is effected by the global digital zoom setting, or if it has settings of its own that
        /// has higher priority.
        /// </summary>
        /// <see cref="GlobalDigitalZoomController.GlobalDigitalZoomEnabled"/>
        public bool UseGlobalDigitalZoomSetting
        {
            get
            {
                if (_cameraDevice != null)
                {
                    if (_cameraDevice.IpixSettings.IpixEnabled)
                    {
                        return false;
                    }

                    if (_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                    {
                        return false;
                    }

                    // If PTZ is enabled, users can control any PyT/Zoom from the UI, and we use global digital zoom
                    if (_workroom.WorkSpaceController.IsLive && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal &&
                        _cameraDevice.CameraAccess.PtzSecurity.ManualControl && _cameraDevice.PtzSettings.PtzEnabled)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        #endregion

        public Camera CameraDevice
        {
            get { return _cameraDevice; }
            // The PTZ registration for the old camera is removed before the new one is added, so
            // assigning the same camera again leaves exactly one registration. Nothing compares
            // the old and new values, so every assignment reruns the whole refresh.
            protected set
            {
                if (_cameraDevice != null)
                {
                    _controllerManager.PtzSessionController.UnregisterCamera(_cameraDevice.DeviceId);
                }
                if (value != null)
                {
                    _controllerManager.PtzSessionController.RegisterCamera(value.DeviceId);
                }

                _cameraDevice = value;
                _imageViewer.CameraDevice = value;

                // Special case, reset to use digital zoom if camera cannot be ptzed
                if (_cameraDevice != null &&
                    (_cameraDevice.CameraAccess.PtzSecurity.ManualControl && _cameraDevice.PtzSettings.PtzEnabled ||
                     _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled || _cameraDevice.IpixSettings.IpixEnabled))
                {
                    UseDigitalZoom = false;
                }
                else
                {
                    UseDigitalZoom = true;
                }

                UpdateIncludeButton();

                ToolBarItemStartRecordingXPCOProviderUpdate();
                ToolBarItemGoSyncBrowseProviderUpdate();
                ToolBarItemToggleIndependentPlaybackProviderUpdate();
                ToolBarItemSelectCameraProviderUpdate();
                ToolBarItemSelectLiveStreamProviderUpdate();
                ToolBarItemSendCameraToViewProviderUpdate();
                ToolBarItemPtzControlProviderUpdate();
                ToolBarItemMatrixProviderUpdate();
                ToolBarItemSoundNotificationProviderUpdate();
                ToolBarItemToggleDigitalZoomProviderUpdate();
                ToolBarItemBookmarkProviderUpdate();
                ToolbarItemSearchProviderUpdate();
                ToolBarItemSendCameraToSmartWallProviderUpdate();
                ToolbarItemOpenSmartMapProviderUpdate();
                ToolBarItemPrintProviderUpdate();
                ToolBarItemCopyToClipboardProviderUpdate();
                ToolBarItemSnapshotProviderUpdate();

                FireCameraDeviceSetEvent();
            }
        }

        /// <summary>
        /// Whether this contentholder is browsing async or not
        /// </summary>
        public virtual bool AsyncBrowseMode { get; private set; }

        /// <summary>
        /// Computes the target time first. When disabled it is DateTime.MinValue. When enabled it
        /// is the explicit time if given, otherwise the current UTC time in live or the
        /// synchronised browse time in playback. A change of mode rebuilds the viewer state, the
        /// timeline, the permission text and the toolbar, then raises the event. If the mode stays
        /// on, only the async controller is moved to the new time. If it stays off, nothing
        /// happens.
        /// </summary>
        internal virtual void SetAsyncBrowseMode(bool enabled, DateTime? asyncBrowseTime = null)
        {
            // MinValue is only a placeholder when disabling, because UpdateImageViewerState reads
            // the time only in async mode.
            var browseTime = DateTime.MinValue;
            if (enabled)
            {
                if (asyncBrowseTime.HasValue)
                    browseTime = asyncBrowseTime.Value;
                else
                    browseTime = _workroom.WorkSpaceController.IsLive ? DateTime.UtcNow : _workroom.BrowseController.BrowseTime;
            }

            if (AsyncBrowseMode != enabled)
            {
                AsyncBrowseMode = enabled;
                UpdateImageViewerState(browseTime);
                UpdateIncludeButton();
                if (AsyncBrowseMode)
                {
                    Guid cameraId = Guid.Empty;
                    if (_cameraDevice != null)
                        cameraId = _cameraDevice.DeviceId;

                    // A new timeline is made on every entry. Without a camera it is initialised
                    // with Guid.Empty, and it is bound to the viewer's async controller.
                    _independentPlaybackTimeline = new IndependentPlaybackTimeline();
                    _independentPlaybackTimeline.Init(_workroom, cameraId, _imageViewer.AsyncBrowseController);
                    AddSlideUpControl(_independentPlaybackTimeline);
                }
                else
                {
                    if (_independentPlaybackTimeline != null)
                    {
                        _independentPlaybackTimeline.Close();
                        RemoveSlideUpControl(_independentPlaybackTimeline);
                        _independentPlaybackTimeline = null;
                    }
                }
                ShowDevicePermissionText();
                ToolBarItemGoSyncBrowseProviderUpdate();
                ToolBarItemPtzControlProviderUpdate();
                ToolBarItemPrintProviderUpdate();
                ToolBarItemToggleIndependentPlaybackProviderUpdate();
                ToolBarItemCopyToClipboardProviderUpdate();
                ToolbarItemSearchProviderUpdate();
                ToolBarItemSnapshotProviderUpdate();

                FireAsyncBrowseModeChangedEvent();
            }
            else
            {
                // For example, calling with enabled true and a time 30 seconds earlier, while
                // already independent, only seeks the async controller, without resetting the
                // toolbar or raising the mode event.
                if (AsyncBrowseMode)
                {
                    _imageViewer.AsyncBrowseController.SetBrowseTime(browseTime, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the async browse time. Remember to call SetAsyncBrowseMode to make the assign take place if this
        /// content holder isn't in asynchronous browse mode already.
        /// </summary>
        internal virtual DateTime AsyncBrowseTime
        {
            get
            {
                if (_imageViewer != null && _imageViewer.AsyncBrowseController != null)
                {
                    return _imageViewer.AsyncBrowseController.BrowseTime;
                }
                return DateTime.UtcNow;
            }
            set
            {
                _imageViewer.SetAsyncBrowseTime(value.ToUniversalTime());
                FireAsyncBrowseTimeChangedEvent();
            }
        }

        public bool BookmarkSupportEnabled
        {
            // Always true for camera tiles. Whether the bookmark button is visible is decided
            // separately by ToolBarItemBookmarkProviderUpdate.
            get { return true; }
        }

        /// <summary>
        /// The viewer's current width and height are truncated to whole pixels. An empty size is
        /// returned once the viewer has been closed.
        /// </summary>
        internal System.Drawing.Size ImageViewerSize
        {
            get
            {
                if (_imageViewer == null)
                {
                    return System.Drawing.Size.Empty;
                }
                return new System.Drawing.Size((int)_imageViewer.CurrentWidth, (int)_imageViewer.CurrentHeight);
            }
        }

        internal IImageViewer ImageViewer
        {
            get
            {
                if (_imageViewer != null)
                {
                    return _imageViewer.ImageViewer;
                }
                return null;
            }
        }

        internal IImageViewerControlWithOverlay ImageViewerWithOverlay
        {
            get { return _imageViewer; }
        }

        public System.Drawing.Size PaintSize
        {
            // Gives an empty size when the viewer is gone or reports no paint size.
            get { return _imageViewer?.PaintSize ?? System.Drawing.Size.Empty; }
        }

        /// <summary>
        /// In live the time stays at DateTime.MinValue, which selects a live bookmark. In any
        /// playback state, synchronised or independent, the current image time is used. A time
        /// equal to the Unix epoch in UTC is skipped. The camera is dereferenced without a check,
        /// so callers must only reach this with a camera, as the bookmark toolbar item ensures.
        /// </summary>
        public void CreateBookmark(bool quickBookmark)
        {
            DateTime bookmarkTime = DateTime.MinValue;
            
            // Set the bookmark time to the current time of Async or Sync Playback
            if (_imageViewer.ImageViewerState != ImageViewerEnums.ImageViewerState.Live)
            {
                bookmarkTime = _imageViewer.CurrentImageTime;
            }

            if (bookmarkTime.ToUniversalTime() != TimeConverter.UnixEpochTime) // Don't create with 1970 date, un-initialized
            {
                // Now, create the bookmark edit window
                var bookmarkEdit = new BookmarkEdit();
                bookmarkEdit.Initialize(_workroom);
                // Lets the WPF window receive keyboard input when it runs modeless next to a
                // Windows Forms message loop.
                System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(bookmarkEdit);

                if (bookmarkTime == DateTime.MinValue)
                {
                    bookmarkEdit.AddLiveBookmark(_cameraDevice.DeviceId, quickBookmark);
                }
                else
                {
                    bookmarkEdit.AddBrowseBookmark(_cameraDevice.DeviceId, quickBookmark, bookmarkTime);
                }
            }
        }

        /// <summary>
        /// The <see cref="ViewItem"/> cast as <see cref="CameraViewItem"/>.
        /// </summary>
        public CameraViewItem ViewItem
        {
            // A hard cast, so a view item of another type throws InvalidCastException here, while
            // the constructor's "as" cast merely yields null.
            get { return (CameraViewItem)_viewItem; }
        }

        /// <summary>
        /// Gets an id for the active camera this ICameraReferenceProvider belongs to.
        /// </summary>
        public override Guid ActiveCameraId
        {
            get
            {
                // Guid.Empty means no camera, which matches the convention used by the PTZ and
                // error handlers.
                return CameraDevice != null ? CameraDevice.DeviceId : Guid.Empty;
            }
        }

        private void CameraContentHolder_ClickEvent(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        private void CameraContentHolder_DoubleClickEvent(object sender, EventArgs e)
        {
            FireDoubleClickEvent();
        }

        private void CameraContentHolder_RightClickEvent(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        private void CameraContentHolder_MiddleClickEvent(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        /// <summary>
        /// A drag that starts inside the viewer is reported as a drag from the header bar.
        /// </summary>
        private void _imageViewer_DragStartedEvent(object sender, EventArgs e)
        {
            StartDragDrop(ViewItemDragStartLocation.ViewItemHeaderBar);
        }

        /// <summary>
        /// Goes through the AsyncBrowseTime setter, so that this holder's own
        /// AsyncBrowseTimeChangedEvent fires for time changes made inside the viewer.
        /// </summary>
        private void _imageViewer_AsyncBrowseTimeChangedEvent(object sender, EventArgs e)
        {
            if (_imageViewer.AsyncBrowseController != null)
            {
                AsyncBrowseTime = _imageViewer.AsyncBrowseController.BrowseTime;
            }
        }

        private void _imageViewer_LiveInformationStatePackageChangedEvent(object sender, LiveInformationStatePackageChangedEventArgs e)
        {
            // Live information packages only feed the sound notifications while the workspace is
            // live; in playback they are dropped.
            if (_workroom.WorkSpaceController.IsLive)
            {
                _soundNotificationHandler.SetLiveInformationPackage(e.LiveInformationPackage);
            }
        }

        private void _imageViewer_ImageViewerConnectResponseReceivedEvent(object sender, ConnectResponseReceivedEventArgs e)
        {
            // A refused connection leaves the tile as it is, with no start method run and no
            // viewer state pushed.
            if (e.ConnectionGranted == 0)
            {
                //No permission to view the camera
                return;
            }

            // Setup is tested first, so it takes precedence over live or playback.
            // DateTime.MaxValue is passed below because the time only matters in async mode, where
            // the viewer keeps its own controller time.
            if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                StartSetup();
            }
            else if (_workroom.WorkSpaceController.IsLive)
            {
                StartLive();
            }
            else if (_workroom.WorkSpaceController.IsPlayback)
            {
                StartBrowse();
            }
            UpdateImageViewerState(DateTime.MaxValue);
        }

        private void _imageViewer_ImageViewerVirtualJoystickMoveEvent(object sender, VirtualJoystickMoveEventArgs e)
        {
            // Running values other than 0 and 1, and repeats of the current state, are ignored, so
            // the toolbar is toggled only on a real start or stop.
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
        /// Reacts to live/playback switches outside setup. Independent playback is stopped first if
        /// it is no longer allowed, so that UpdateImageViewerState falls back to the synchronised
        /// state. Only the toolbar items that depend on the mode are refreshed.
        /// </summary>
        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            // Swallow the Live to Playback or Playback to Live events
            if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                return;
            }
            
            // If suddenly this particular view item is not allowed to use independent playback, make sure any possibly ongoing independent
            // playback is stopped before switching live / playback.
            if (GetOptionIndependentPlaybackAvailable() == OptionAvailable.Unavailable)
            {
                SetAsyncBrowseMode(false);
            }

            if (_workroom.WorkSpaceController.IsLive)
            {
                StartLive();
            }
            else if (_workroom.WorkSpaceController.IsPlayback)
            {
                StartBrowse();
            }
            
            UpdateImageViewerState(DateTime.MaxValue);

            ToolBarItemBookmarkProviderUpdate();
            ToolBarItemToggleIndependentPlaybackProviderUpdate();
            ToolBarItemToggleDigitalZoomProviderUpdate();
            ToolBarItemPtzControlProviderUpdate();
            ToolBarItemCopyToClipboardProviderUpdate();
            ToolBarItemSelectLiveStreamProviderUpdate();
            ToolBarItemSoundNotificationProviderUpdate();
            ToolBarItemStartRecordingXPCOProviderUpdate();
        }

        /// <summary>
        /// Same sequence as the mode handler, but Setup is also handled and a wider set of toolbar
        /// items is refreshed. Entering Setup makes GetOptionIndependentPlaybackAvailable return
        /// Unavailable, so any independent playback is always ended there.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            // If suddenly this particular view item is not allowed to use independent playback, make sure any possibly ongoing independent
            // playback is stopped before switching live / playback.
            if (GetOptionIndependentPlaybackAvailable() == OptionAvailable.Unavailable)
            {
                SetAsyncBrowseMode(false);
            }

            if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                StartSetup();
            }
            else if (_workroom.WorkSpaceController.IsLive)
            {
                StartLive();
            }
            else if (_workroom.WorkSpaceController.IsPlayback)
            {
                StartBrowse();
            }

            UpdateImageViewerState(DateTime.MaxValue);

            ToolBarItemToggleIndependentPlaybackProviderUpdate();
            ToolBarItemCopyToClipboardProviderUpdate();
            ToolBarItemStartRecordingXPCOProviderUpdate();
            ToolBarItemSelectCameraProviderUpdate();
            ToolBarItemSelectLiveStreamProviderUpdate();
            ToolBarItemMatrixProviderUpdate();
            ToolBarItemSoundNotificationProviderUpdate();
            ToolBarItemSendCameraToViewProviderUpdate();
            ToolBarItemToggleDigitalZoomProviderUpdate();
            ToolBarItemPtzControlProviderUpdate();
            ToolBarItemBookmarkProviderUpdate();
            ToolbarItemSearchProviderUpdate();
            ToolBarItemSendCameraToSmartWallProviderUpdate();
            ToolbarItemOpenSmartMapProviderUpdate();
        }

        private void ApplicationController_SystemInformationChangedEvent(object sender, SystemInformationChangeEventArgs e)
        {
            if (_imageViewer != null)
            {
                var prevCameraDevice = CameraDevice;
                // Acts only when this tile's camera is among the changed ids. The same Camera
                // object is handed to the viewer again before the viewer is told that the
                // configuration changed.
                if (prevCameraDevice != null && e.ChangedIds.Contains(prevCameraDevice.DeviceId))
                {
                    _imageViewer.CameraDevice = prevCameraDevice;
                    _imageViewer.CameraConfigurationChanged();
                }
            }
        }

        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            // Changing either overlay option rebuilds the overlay button handler from scratch, so
            // the new combination of flags takes effect.
            if (e.HasOptionChanged(OptionId.EnableOverlayButtons) || e.HasOptionChanged(OptionId.EnableOverlayPtzControl))
            {
                CloseOverlayButtonsHandler();
                InitOverlayButtonsHandler();
            }

            if (e.HasOptionChanged(OptionId.AllowIndividualBookmarks) ||
                e.HasOptionChanged(OptionId.AllowIndividualBookmarksDuringPlayback))
            {
                ToolBarItemBookmarkProviderUpdate();
            }

            if (e.HasOptionChanged(OptionId.AllowLiveIndependentPlayback) ||
                e.HasOptionChanged(OptionId.AllowPlaybackIndependentPlayback))
            {
                ToolBarItemToggleIndependentPlaybackProviderUpdate();
            }

            // Titlebar options
            if (e.HasOptionChanged(OptionId.ShowTitlebars))
            {
                UpdateTypeIconVisibility();
            }
        }

        /// <summary>
        /// Ignored without a camera, for cameras without PTZ, and outside live. The event applies
        /// when it names this camera, or when it names no camera and this tile is selected. If the
        /// timer is running it is stopped without sending anything. Otherwise one stop is sent at
        /// once and the timer starts, repeating the stop every 5 seconds until the next toggle.
        /// </summary>
        private void LiveController_PtzTogglePatrollingStateEvent(object sender, PtzTogglePatrollingStateEventArgs e)
        {
            if (_cameraDevice == null)
            {
                return;
            }

            // Check that PTZ is even enabled on the camera
            if (!_cameraDevice.PtzSettings.PtzEnabled)
            {
                return;
            }

            // If that camera is not in live mode, always let it handle this
            if (!_workroom.WorkSpaceController.IsLive)
            {
                return;
            }

            if (e.CameraDevice == _cameraDevice || (e.CameraDevice == null && _selected))
            {
                if (_ptzStopPatrollingTimer.Enabled)
                {
                    _ptzStopPatrollingTimer.Stop();
                }
                else
                {
                    SendAsyncPtzMoveStop();
                    _ptzStopPatrollingTimer.Start();
                }
            }
        }

        private void CameraContentHolder_ContextChangedEvent(object sender, EventArgs e)
        {
            // The viewer refreshes its context first, then the type icon is re-evaluated, because
            // ResolveShowTypeIcon depends on the view item's context.
            _imageViewer.UpdateContext();
            UpdateTypeIconVisibility();
        }

        /// <summary>
        /// Clearing the camera id blanks the tile and returns at once. A new camera or stream
        /// reloads the Camera from the server configuration, which must be available here, and
        /// resets the digital zoom rectangle. Any of the reconnect reasons sets changeView.
        /// Otherwise the viewer only re-reads its state.
        /// </summary>
        private void viewItem_PropertyChangedEvent(object sender, EventArgs e)
        {
            bool changeView = false;
            if (ViewItem.CameraId == Guid.Empty)
            {
                // Blanking disconnects and hides the viewer but keeps it alive. The flag set below
                // makes the next reconnect re-create it before connecting.
                ImageViewerDisconnect(false);
                _imageViewer.ShowImageViewer = false;
                CameraDevice = null;
                HideCameraNotAvailable();
                _cameraViewItemIsBlanked = true;
                return;
            }
            else
            {
                if (_cameraDevice == null || _cameraDevice.DeviceId != ViewItem.CameraId ||
                    _liveStreamId != ViewItem.LiveStreamId)
                {
                    _liveStreamId = ViewItem.LiveStreamId;
                    CameraDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(ViewItem.CameraId);
                    // We need to reset the current digital zoom to not use old representation of live streams
                    _workroom.DigitalZoomController.SetCurrentDigitalZoomRectangle(ViewItem, new DigitalZoomRectangle());
                    changeView = true;
                }
            }
            // Only the metadata and bounding box properties need the camera re-applied to the
            // viewer. Other property names fall through to the checks below.
            if (e is System.ComponentModel.PropertyChangedEventArgs eventargs)
            {
                if (eventargs.PropertyName.Equals("DisabledMetadataDeviceIds") ||
                    eventargs.PropertyName.Equals("ShowBoundingBoxLayers"))
                {
                    _imageViewer.CameraDevice = CameraDevice;
                }

            }

            // This section was added because UpdateOnMotion information
            // was not set for old client configurations that did not persist the 
            // new feature.
            // Please note that this code now only does calculations for live
            // visible non-smartwall or live hidden live smartwall cases. The if
            // also detects motion occurrences without knowing if motion should 
            // alter anything because the change in value may be intended for
            // a non-live context.
            if (_workroom.WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Live && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal &&
                _imageViewer.CurrentUpdateOnMotionValue != ViewItem.UpdateOnMotionOnly)
            {
                changeView = true;
            }
            // A disconnected viewer always takes the reconnect path, even when nothing else
            // changed.
            if (!_imageViewer.IsConnected)
            {
                changeView = true;
            }

            if (changeView)
            {
                if (!_reconnectPending)
                {
                    _reconnectPending = true;
                    // Queued on the UI dispatcher, so the reconnect runs after the current handler
                    // returns. Changes that arrive in the meantime are folded into this one
                    // reconnect by the _reconnectPending test.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            if (_reconnectPending)
                            {
                                ReconnectImageViewer();
                                _reconnectPending = false;
                            }
                        }));
                }
            }
            else
            {
                _imageViewer.UpdateStates();
            }
        }

        private void viewItem_ClearViewerSignalsEvent(object sender, CameraViewItem.ViewerSignalsEventArgs e)
        {
            // Requires every bit of All to be set. Otherwise only the motion-occurred bit is
            // tested, and other signals are ignored.
            if ((e.Signals & CameraViewItem.ViewerSignalType.All) == CameraViewItem.ViewerSignalType.All)
            {
                _imageViewer.ImageViewerClearAllSignals();
            }
            else if ((e.Signals & CameraViewItem.ViewerSignalType.MotionOccurred) == CameraViewItem.ViewerSignalType.MotionOccurred)
            {
                _imageViewer.ImageViewerClearMotionOccurredSignal();
            }
        }

        /// <summary>
        /// Tick event for control patrolling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _ptzStopPatrollingTimer_Tick(object sender, EventArgs e)
        {
            // Keeps sending a stop while the timer is enabled, because a Windows Forms timer keeps
            // firing until it is stopped.
            SendAsyncPtzMoveStop();
        }

        /// <summary>
        /// A drop of a SwappableViewItem object on top of the image viewer control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="dropEventArgs"></param>
        private void _imageViewer_ImageViewerDropEvent(object sender, DropEventArgs dropEventArgs)
        {
            // Only a dragged view item is handled, and it is swapped into this position in the
            // grid. Other drop data is ignored.
            if (dropEventArgs.DropData is DraggedViewItem viewItemData)
            {
                ContainingGrid.DropSwappedViewItemFromWpfPlugin(viewItemData, ContentHolderControl);
            }
        }

        /// <summary>
        /// The state string is not used. The viewer is created and initialised first, then
        /// connected.
        /// </summary>
        public override void Init(string state)
        {
            ImageViewerInit();
            ImageViewerConnect();
        }

        /// <summary>
        /// Pending reconnects are cancelled first. The viewer is disconnected before
        /// ImageViewerClose because that method sets _imageViewer to null, after which
        /// ImageViewerDisconnect would return early. base.Close runs last, after every local
        /// subscription has been removed.
        /// </summary>
        public override void Close()
        {
            _reconnectPending = false;

            _imageViewer.ImageViewerDropEvent -= _imageViewer_ImageViewerDropEvent;
            RemoveWorkspaceControllerEventHandlers();
            CloseOverlayButtonsHandler();

            ICameraContentHolderControl castedContentHolderControl = (ICameraContentHolderControl)ContentHolderControl;

            castedContentHolderControl.ClickEvent -= CameraContentHolder_ClickEvent;
            castedContentHolderControl.DoubleClickEvent -= CameraContentHolder_DoubleClickEvent;
            castedContentHolderControl.RightClickEvent -= CameraContentHolder_RightClickEvent;
            castedContentHolderControl.MiddleClickEvent -= CameraContentHolder_MiddleClickEvent;

            if (_cameraDevice != null)
            {
                _controllerManager.PtzSessionController.UnregisterCamera(_cameraDevice.DeviceId);
            }
            _controllerManager.PtzSessionController.PtzSessionUserChangedEvent -= PtzSessionController_PtzSessionUserChangedEvent;

            if (_menuHelper != null)
            {
                _menuHelper.Close();
            }
            RemoveApplicationEventListeners();
            ImageViewerDisconnect(true);
            ImageViewerClose();

            // The Tick handler is detached before Dispose, so no further stop is sent after Close.
            _ptzStopPatrollingTimer.Tick -= _ptzStopPatrollingTimer_Tick;
            _ptzStopPatrollingTimer.Dispose();

            MouseOverContentChanged -= CameraContentHolder_MouseOverContentChanged;

            _controllerManager.ServerCommandController.DeviceSpecificError -= ServerCommandController_DeviceSpecificError;

            base.Close();
        }

        public override void Print()
        {
            // Without a viewer or a camera nothing happens and no message is shown. A null bitmap
            // gives the no-image message.
            if (_imageViewer != null && _cameraDevice != null)
            {
                Bitmap bitmap = _imageViewer.GetCurrentDisplayedImageAsBitmap(true);
                if (bitmap != null)
                {
                    try
                    {
                        // The overlay is drawn onto the captured bitmap before it becomes the
                        // dialog's image source, so the printout carries the same time and name
                        // stamps as snapshots do.
                        AddTimeStampAndCameraNameOverlay(bitmap, _imageViewer);

                        var smartClientPrintDialogViewModel = new SmartClientPrintDialogViewModel(_controllerManager)
                        {
                            CameraName = _cameraDevice.Name,
                            CompanyNameText = OemResourceController.Instance.CompanyNameString,
                            ProductNameText = OemResourceController.Instance.ProductNameWithVersionDisplayString,
                            FooterText = OemResourceController.Instance.CopyrightString,
                            ImageSource = BitmapConverter.ConvertImageToBitmapSource(bitmap),
                            ImageDateTime = _imageViewer.CurrentImageTime,
                            Camera = _cameraDevice
                        };


                        // Show the dialog in smart client
                        var printDialog = new SmartClientPrintDialog(smartClientPrintDialogViewModel, System.Windows.Application.Current.MainWindow);
                        printDialog.ShowDialog();
                        SendTelemetryForImage("Print image");
                    }
                    catch
                    {
                        // no extended error reporting is made for now.
                        WpfMessageBox.Show(
                            WpfControl,
                            resources.Strings.PrintErrorMessageBoxText,
                            resources.Strings.PrintErrorMessageBoxTitle,
                            WpfMessageBoxButton.OK,
                            WpfMessageBoxImage.Information);
                    }
                    finally
                    {
                        bitmap.Dispose();
                    }
                }
                else
                {
                    WpfMessageBox.Show(
                        WpfControl,
                        resources.Strings.PrintErrorNoImageAvailableMessageBoxText,
                        resources.Strings.PrintErrorMessageBoxTitle,
                        WpfMessageBoxButton.OK,
                        WpfMessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// The instance version passes this tile's viewer and snapshot item to the shared static
        /// routine.
        /// </summary>
        protected override void CreateSnapshot(string snapshotPath)
        {
            CreateSnapshot(snapshotPath, _imageViewer, _toolBarItemSnapshot);
        }

        /// <summary>
        /// Returns true only after the PNG has been written. An invalid path, a missing image and
        /// every caught exception show a message box and return false. The viewer's camera is
        /// dereferenced for the file name and the log entries, so a null camera ends in the generic
        /// exception branch.
        /// </summary>
        public static bool CreateSnapshot(string snapshotPath, IImageViewerControl imageViewer, ToolBarItemSnapshot toolBarItemSnapshot)
        {
            if (imageViewer != null)
            {
                Bitmap bitmap = imageViewer.GetCurrentDisplayedImageAsBitmap(true);
                if (bitmap != null)
                {
                    try
                    {
                        var time = imageViewer.CurrentImageTime;
                        if (FilePathValidator.IsFilePathValid(snapshotPath))
                        {
                            AddTimeStampAndCameraNameOverlay(bitmap, imageViewer);

                            // Creating a directory that already exists does nothing, so repeated
                            // snapshots into the same folder are fine.
                            Directory.CreateDirectory(snapshotPath);
                            // Both parts are formatted in the client's configured time zone. The
                            // time part contains colons, which Windows file names do not allow, so
                            // both parts go through ReplaceInvalidChars first.
                            var datePart = FilePathValidator.ReplaceInvalidChars(
                                Application.ControllerManager.ApplicationController.TimeZoneManager.ConvertAndFormat("yyyy-MM-dd", time));
                            var timeOfDayPart = FilePathValidator.ReplaceInvalidChars(
                                Application.ControllerManager.ApplicationController.TimeZoneManager.ConvertAndFormat("HH:mm:ss.fff", time));
                            string fullPath = CreateFullSnapshotPath(snapshotPath, datePart, timeOfDayPart, imageViewer.CameraDevice.Name);
                            bitmap.Save(fullPath, ImageFormat.Png);

                            // The icon glows only after a successful save. The static call from
                            // other places may pass a null item.
                            toolBarItemSnapshot?.GlowIcon();
                            var camera = imageViewer.CameraDevice;
                            var serverId = camera.ServerId;
                            string token = Application.ControllerManager.ServerCommandController.GetLoginToken(camera.ServerId);
                            string cameraId = camera.DeviceId.ToString();
                            string cameraName = camera.Name;
                            string recorderId = camera.Recorder.RecorderId.ToString();
                            string recorderName = camera.Recorder.Name;
                            string storedDateTimeCaptureText = LogServiceManager.DateTimeToLogText(time);

                            // Without a logger for that server, the snapshot is only recorded
                            // through the audit log below.
                            var logger = Application.ControllerManager.ApplicationController.LogServiceManager.GetCameraSnapshotLogger(serverId);
                            logger?.CameraSnapshot(
                                token,
                                cameraId,
                                cameraName,
                                recorderId,
                                recorderName,
                                DateTime.Now,
                                storedDateTimeCaptureText);

                            //Clean up resource.
                            bitmap.Dispose();

                            AuditServerLogsBodyCameraSnapshot body = new AuditServerLogsBodyCameraSnapshot(cameraId, cameraName,
                                recorderName, storedDateTimeCaptureText, serverId);
                            Application.ControllerManager.ApplicationController.AuditLogServiceManager.LogMessage(body);

                            SendTelemetryForImage("Create snapshot");
                            return true;
                        }

                        // Reached only when the path check fails; the caught exceptions below use
                        // their own messages.
                        Microsoft.Extensions.Logging.LoggerExtensions.LogError(VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client"),"Camera snapshot: Invalid path while taking a snapshot");
                        WpfMessageBox.Show(
                            System.Windows.Application.Current.MainWindow,
                            resources.Strings.SnapshotErrorDialogInvalidPath,
                            resources.Strings.SnapshotErrorDialogTitle,
                            WpfMessageBoxButton.OK,
                            WpfMessageBoxImage.Information);
                    }
                    catch (UnauthorizedAccessException uae)
                    {
                        Microsoft.Extensions.Logging.LoggerExtensions.LogError(VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client"),uae,"Camera snapshot: UnauthorizedAccess - {ExceptionMessage}", uae.Message);
                        WpfMessageBox.Show(
                            System.Windows.Application.Current.MainWindow,
                            resources.Strings.SnapshotErrorDialogAccessRight,
                            resources.Strings.SnapshotErrorDialogTitle,
                            WpfMessageBoxButton.OK,
                            WpfMessageBoxImage.Information);
                    }
                    catch (PathTooLongException ptlex)
                    {
                        Microsoft.Extensions.Logging.LoggerExtensions.LogError(VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client"),ptlex,"Camera snapshot: PathTooLong - {ExceptionMessage}", ptlex.Message);
                        WpfMessageBox.Show(
                            System.Windows.Application.Current.MainWindow,
                            resources.Strings.SnapshotErrorDialogPathTooLong,
                            resources.Strings.SnapshotErrorDialogTitle,
                            WpfMessageBoxButton.OK,
                            WpfMessageBoxImage.Information);
                    }
                    catch (DirectoryNotFoundException dnfex)
                    {
                        Microsoft.Extensions.Logging.LoggerExtensions.LogError(VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client"),dnfex,"Camera snapshot: DirectoryNotFound - {ExceptionMessage}", dnfex.Message);
                        WpfMessageBox.Show(
                            System.Windows.Application.Current.MainWindow,
                            resources.Strings.SnapshotErrorDialogInvalidPath,
                            resources.Strings.SnapshotErrorDialogTitle,
                            WpfMessageBoxButton.OK,
                            WpfMessageBoxImage.Information);
                    }
                    catch (Exception ex)
                    {
                        Microsoft.Extensions.Logging.LoggerExtensions.LogError(VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client"),ex,"Camera snapshot: Other exception - {ExceptionMessage}", ex.Message);
                        WpfMessageBox.Show(
                            System.Windows.Application.Current.MainWindow,
                            resources.Strings.SnapshotErrorDialogOtherException,
                            resources.Strings.SnapshotErrorDialogTitle,
                            WpfMessageBoxButton.OK,
                            WpfMessageBoxImage.Information);
                    }
                }
                else
                {
                    Microsoft.Extensions.Logging.LoggerExtensions.LogError(VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client"),"Camera snapshot: No Image retrieved from imageviewer.");
                    WpfMessageBox.Show(
                        System.Windows.Application.Current.MainWindow,
                        resources.Strings.SnapshotErrorDialogNoImage,
                        resources.Strings.SnapshotErrorDialogTitle,
                        WpfMessageBoxButton.OK,
                        WpfMessageBoxImage.Information);
                }
            }
            return false;
        }

        /// <summary>
        /// Draws onto the bitmap in place. The capture time goes at the top left, and the camera
        /// name at the bottom left. Each text sits on a black box with alpha 150 of 255 that is
        /// exactly the measured text size. A missing option manager draws nothing, and a missing
        /// camera skips only the name.
        /// </summary>
        private static void AddTimeStampAndCameraNameOverlay(Bitmap bitmap, IImageViewerControl imageViewer)
        {
            if (bitmap != null && imageViewer != null)
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    int fontSize = CalculateFontSize(imageViewer);
                    // Create font and brush.
                    using (FontFamily fontFamily = new FontFamily(System.Drawing.Text.GenericFontFamilies.SansSerif))
                    {
                        using (Font drawFont = new Font(fontFamily, fontSize, System.Drawing.FontStyle.Bold))
                        {
                            using (SolidBrush whiteBrush = new SolidBrush(Color.White))
                            {
                                using (SolidBrush blackBrush = new SolidBrush(Color.FromArgb(150, Color.Black))) // Semi-transparent black
                                {
                                    var optionManager = Application.ControllerManager.ApplicationController.OptionManager;
                                    if (optionManager == null) return;

                                    // The date is drawn when this option's value is Available.
                                    // SendTelemetryForImage uses the same test, so its reported
                                    // flags match what was drawn.
                                    if (optionManager.GetOption(OptionId.DisablePreviewDateOverlay) is EnumOption disablePreviewDateOverlay &&
                                        disablePreviewDateOverlay.Value is OptionAvailable valueDisablePreviewDateOverlay &&
                                        valueDisablePreviewDateOverlay == OptionAvailable.Available)
                                    {
                                        var text = Application.ControllerManager.ApplicationController.TimeZoneManager.ConvertAndFormat("G", imageViewer.CurrentImageTime);
                                        var textSize = graphics.MeasureString(text, drawFont);
                                        // Set the position at the top-left corner
                                        PointF position = new PointF(0, 0);
                                        // Draw the semi-transparent background
                                        graphics.FillRectangle(blackBrush, new RectangleF(position, textSize));

                                        // Draw the text.
                                        graphics.DrawString(
                                            text,
                                            drawFont,
                                            whiteBrush,
                                            position);
                                    }

                                    if (optionManager.GetOption(OptionId.DisableCameraNameOverlay) is EnumOption disableCameraNameOverlay &&
                                        disableCameraNameOverlay.Value is OptionAvailable valueDisableCameraNameOverlay &&
                                        valueDisableCameraNameOverlay == OptionAvailable.Available)
                                    {
                                        // Draw the camera name text
                                        var camera = imageViewer.CameraDevice;
                                        if (camera == null) return;

                                        var text = camera.Name;
                                        var textSize = graphics.MeasureString(text, drawFont);
                                        // The text box is placed so that its bottom edge touches
                                        // the bitmap's bottom edge.
                                        PointF position = new PointF(0, bitmap.Height - textSize.Height);
                                        graphics.FillRectangle(blackBrush, new RectangleF(position, textSize));
                                        graphics.DrawString(
                                            text,
                                            drawFont,
                                            whiteBrush,
                                            position);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scales a 24-point base size by the ratio of the image diagonal to the 1920x1080
        /// diagonal, which is about 2202.9 pixels. For example, a 3840x2160 image gives 48, a
        /// 1280x720 image gives 16, and a 640x480 image gives 8.7, which truncates to 8 and is
        /// raised to the minimum of 10.
        /// </summary>
        private static int CalculateFontSize(IImageViewerControl imageViewerControl)
        {
            var pixelCountIn1080HdImage = Math.Sqrt(1920 * 1920 + 1080 * 1080);
            var pixelCountImage = Math.Sqrt(imageViewerControl.ImageSize.Width * imageViewerControl.ImageSize.Width + imageViewerControl.ImageSize.Height * imageViewerControl.ImageSize.Height);
            var resolutionFactor = pixelCountImage / pixelCountIn1080HdImage;
            var fontSize = (int)(24 * resolutionFactor);
            return Math.Max(fontSize, 10);
        }

        /// <summary>
        /// ImageFormat.Png formats as "Png". Camera "Lobby" with date part D and time part T
        /// therefore becomes "Lobby D T.Png", which is made into a valid file name and then into a
        /// name that does not clash with an existing file.
        /// </summary>
        public static string CreateFullSnapshotPath(string snapshotPath, string datePart, string timeOfDayPart, string cameraName)
        {
            var fileName = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}.{3}", cameraName, datePart, timeOfDayPart, ImageFormat.Png);
            var pathName = System.IO.Path.Combine(snapshotPath, FilePathValidator.ConvertToValidFileName(fileName));
            return UniqueFileCreator.GetUniqueFileName(pathName);
        }

        /// <summary>
        /// SmartWall tiles follow their own titlebar flag. All other tiles follow the global
        /// ShowTitlebars option, where a missing option counts as hidden.
        /// </summary>
        public static bool ResolveShowTypeIcon(CameraViewItem cameraViewItem)
        {
            if (cameraViewItem.Context == CameraViewItem.ViewItemContext.SmartWall)
            {
                return cameraViewItem.ShowTitlebarSmartWall;
            }

            var showTitlebars = Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.ShowTitlebars) as EnumOption;
            if (showTitlebars == null || (OptionShowHide)showTitlebars.Value == OptionShowHide.Hide)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Overlay button dropped
        /// </summary>
        /// <param name="droppedOverlayButton"></param>
        /// <param name="dropPoint"></param>
        public void OverlayButtonDropped(IOverlayButtonCapability droppedOverlayButton, System.Drawing.Point dropPoint)
        {
            if (_overlayButtonsHandler != null)
            {
                _overlayButtonsHandler.OverlayButtonDropped(droppedOverlayButton, dropPoint);
            }
        }

        /// <summary>
        /// Calls the viewer directly, so these two are only valid while the viewer is open.
        /// </summary>
        internal DigitalZoomRectangle GetPanoramicViewpoint()
        {
            return _imageViewer.ImageViewerGetDigitalZoomRectangle();
        }

        internal string GetPanoramicLensPosition()
        {
            return _imageViewer.ImageViewerGetPanoramicLensPosition();
        }

        /// <summary>
        /// Clearing means setting a null bitmap for the id. The int id is cast to short without a
        /// range check, so for example 70000 wraps to 4464, and ids have to stay within the short
        /// range.
        /// </summary>
        internal void ClearOverlay(int id)
        {
            if (_imageViewer != null)
            {
                _imageViewer.SetOverlay(null, (short)id, true, true, true, 0, System.Windows.Forms.DockStyle.None, System.Windows.Forms.DockStyle.None, 0, 0);
            }
        }

        /// <summary>
        /// Forwards all arguments unchanged apart from the same int-to-short cast of the id.
        /// Nothing happens after the viewer is closed.
        /// </summary>
        internal void SetOverlay(
                        Bitmap bitmap,
                        int id,
                        bool keepAspectRatio,
                        bool scaleWithDigitalZoom,
                        bool scaleOverlay,
                        double scaleFactor,
                        System.Windows.Forms.DockStyle verticalDock,
                        System.Windows.Forms.DockStyle horizontalDock,
                        double absolutePosX,
                        double absolutePosY)
        {
            if (_imageViewer != null)
            {
                _imageViewer.SetOverlay(bitmap, (short)id, keepAspectRatio, scaleWithDigitalZoom, scaleOverlay, scaleFactor, verticalDock, horizontalDock, absolutePosX, absolutePosY);
            }
        }

        /// <summary>
        /// Add an overlay with shapes to this contentHolder.
        /// </summary>
        /// <param name="overlayShapes">The shapes to include in the overlay.</param>
        /// <param name="renderParameters">The rendering parameters.</param>
        /// <returns>Id of the added shapes overlay.</returns>
        internal Guid ShapesOverlayAdd(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            // Guid.Empty signals that no overlay was added because the viewer is gone; the update
            // call below returns false in the same case.
            return _imageViewer?.ShapesOverlayAdd(overlayShapes, renderParameters) ?? Guid.Empty;
        }

        /// <summary>
        /// Remove the overly that has the specified id.
        /// </summary>
        /// <param name="id">The id of the overlay.</param>
        internal void ShapesOverlayRemove(Guid id)
        {
            _imageViewer?.ShapesOverlayRemove(id);
        }

        /// <summary>
        /// Update the overlay that has the specified id.
        /// </summary>
        /// <param name="id">The id of the overlay.</param>
        /// <param name="overlayShapes">The shapes to include in the overlay.</param>
        /// <param name="renderParameters">The rendering parameters.</param>
        internal bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return _imageViewer?.ShapesOverlayUpdate(id, overlayShapes, renderParameters) ?? false;
        }

        public override void ResetContentHolderFocus()
        {
            if (_imageViewer != null)
            {
                _imageViewer.Focus();
            }
        }

        #region Option helpers

        /// <summary>
        /// Unavailable without a viewer, without a camera, or without the bookmark-add right.
        /// Otherwise the live option applies while the viewer is live, and the playback option
        /// applies in every other viewer state, independent playback included. A missing option
        /// also gives Unavailable.
        /// </summary>
        private OptionBookmarkMode GetOptionBookmarkMode()
        {
            EnumOption enumOption = null;
            if (_imageViewer != null)
            {
                if (_cameraDevice != null && _cameraDevice.CameraAccess.BookmarkAdd)
                {
                    if (_imageViewer.ImageViewerState == ImageViewerEnums.ImageViewerState.Live)
                    {
                        enumOption = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.AllowIndividualBookmarks) as EnumOption;
                    }
                    else
                    {
                        enumOption = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.AllowIndividualBookmarksDuringPlayback) as EnumOption;
                    }
                }
            }
            if (enumOption != null)
            {
                return (OptionBookmarkMode)enumOption.Value;
            }
            return OptionBookmarkMode.Unavailable;
        }

        /// <summary>
        /// Only the Normal state with a camera that has the browse right can allow it. The live or
        /// playback option then decides, and a missing option counts as Unavailable. Setup
        /// therefore always yields Unavailable.
        /// </summary>
        private OptionAvailable GetOptionIndependentPlaybackAvailable()
        {
            EnumOption enumOption = null;
            if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal && _cameraDevice != null && _cameraDevice.CameraAccess.Browse)
            {
                if (_workroom.WorkSpaceController.IsLive)
                {
                    enumOption = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.AllowLiveIndependentPlayback) as EnumOption;
                }
                else if (_workroom.WorkSpaceController.IsPlayback)
                {
                    enumOption = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.AllowPlaybackIndependentPlayback) as EnumOption;
                }

                if (enumOption != null)
                {
                    return (OptionAvailable)enumOption.Value;
                }
            }
            return OptionAvailable.Unavailable;
        }
        /// <summary>
        /// A missing or non-OptionAvailable option counts as allowed, but the server's client
        /// security must also allow browsing. System information is dereferenced without a check.
        /// </summary>
        private bool GetPlaybackTabAvailable()
        {
            var systemInformation = _controllerManager.ApplicationController.SystemInformation;
            var smartClientSecurity = systemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity;
            bool allowPlaybackTabAvailable = true;
            EnumOption playbackTabAvailable = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.AllowPlaybackTab) as EnumOption;
            if (playbackTabAvailable != null && playbackTabAvailable.Value is OptionAvailable)
            {
                allowPlaybackTabAvailable = (OptionAvailable)playbackTabAvailable.Value == OptionAvailable.Available;
            }
            return allowPlaybackTabAvailable && smartClientSecurity.SmartClientBrowse;
        }

        #endregion Option helpers

        /// <summary>
        /// Independent playback wins over the workspace state, then Setup, then live or
        /// synchronised playback. When none of these applies the viewer is left unchanged. The time
        /// argument is used only for the async state.
        /// </summary>
        protected virtual void UpdateImageViewerState(DateTime asyncBrowseTime)
        {
            if (_imageViewerClosing)
            {
                return;
            }

            if (AsyncBrowseMode)
            {
                _imageViewer.SetImageViewerStateAsyncPlayback(asyncBrowseTime);
            }
            else
            {
                if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                {
                    _imageViewer.SetImageViewerStateSetup();
                }
                else
                {
                    if (_workroom.WorkSpaceController.IsLive)
                    {
                        _imageViewer.SetImageViewerStateLive();
                    }
                    else if (_workroom.WorkSpaceController.IsPlayback)
                    {
                        _imageViewer.SetImageViewerStateSyncPlayback();
                    }
                }
            }
        }

        /// <summary>
        /// Each subscription here has a matching removal in RemoveApplicationEventListeners, and
        /// the two lists must stay in step.
        /// </summary>
        private void SetUpApplicationEventListeners()
        {
            ViewItem.PropertyChangedEvent += viewItem_PropertyChangedEvent;
            ViewItem.ClearViewerSignalsEvent += viewItem_ClearViewerSignalsEvent;
            ViewItem.ContextChangedEvent += CameraContentHolder_ContextChangedEvent;
            _controllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            _workroom.LiveController.PtzTogglePatrollingStateEvent += LiveController_PtzTogglePatrollingStateEvent;
        }

        private void RemoveApplicationEventListeners()
        {
            ViewItem.PropertyChangedEvent -= viewItem_PropertyChangedEvent;
            ViewItem.ClearViewerSignalsEvent -= viewItem_ClearViewerSignalsEvent;
            ViewItem.ContextChangedEvent -= CameraContentHolder_ContextChangedEvent;
            _controllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
            _controllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
            _workroom.LiveController.PtzTogglePatrollingStateEvent -= LiveController_PtzTogglePatrollingStateEvent;
        }

        /// <summary>
        /// Paired with RemoveWorkspaceControllerEventHandlers, which Close calls first of all the
        /// unsubscriptions.
        /// </summary>
        private void SetupWorkspaceControllerEventHandlers()
        {
            _workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
        }

        private void RemoveWorkspaceControllerEventHandlers()
        {
            _workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
        }

        /// <summary>
        /// Always disconnects first. A tile that was blanked gets its viewer listeners re-attached
        /// and the viewer re-created and initialised, and then the blank flag is cleared. Every
        /// path finishes with ImageViewerConnect, which may instead show a not-available message.
        /// </summary>
        private void ReconnectImageViewer()
        {
            if (_imageViewer != null)
            {
                ImageViewerDisconnect(false);

                if (_cameraViewItemIsBlanked)
                {
                    _imageViewer.ReconnectApplicationEventListeners();
                    ImageViewerInit();
                    _cameraViewItemIsBlanked = false;
                }

                ImageViewerConnect();
            }
        }

        /// <summary>
        /// Creates and initialises the viewer, then attaches its five event handlers.
        /// ImageViewerClose detaches the same five.
        /// </summary>
        protected void ImageViewerInit()
        {
            if (_imageViewer == null)
            {
                return;
            }

            _imageViewer.Create(ImageViewerType.CameraViewItem);
            _imageViewer.Initialize();
            _imageViewer.LiveInformationStatePackageChangedEvent += _imageViewer_LiveInformationStatePackageChangedEvent;
            _imageViewer.ImageViewerConnectResponseReceivedEvent += _imageViewer_ImageViewerConnectResponseReceivedEvent;
            _imageViewer.AsyncBrowseTimeChangedEvent += _imageViewer_AsyncBrowseTimeChangedEvent;
            _imageViewer.ImageViewerVirtualJoystickMoveEvent += _imageViewer_ImageViewerVirtualJoystickMoveEvent;
            _imageViewer.DragStartedEvent += _imageViewer_DragStartedEvent;
        }

        protected void ImageViewerClose()
        {
            if (_imageViewer == null)
            {
                return;
            }

            // Set before SetAsyncBrowseMode(false) below, so leaving independent playback during
            // close does not push a new state into a viewer that is about to be disposed.
            _imageViewerClosing = true;

            _imageViewer.LiveInformationStatePackageChangedEvent -= _imageViewer_LiveInformationStatePackageChangedEvent;
            _imageViewer.ImageViewerConnectResponseReceivedEvent -= _imageViewer_ImageViewerConnectResponseReceivedEvent;
            _imageViewer.AsyncBrowseTimeChangedEvent -= _imageViewer_AsyncBrowseTimeChangedEvent;
            _imageViewer.ImageViewerVirtualJoystickMoveEvent -= _imageViewer_ImageViewerVirtualJoystickMoveEvent;
            _imageViewer.DragStartedEvent -= _imageViewer_DragStartedEvent;

            // Need to reverse what we do when going into independent playback mode, because the viewitem is still available in the workspace
            SetAsyncBrowseMode(false);
            // The setter hands the current time to the viewer and raises
            // AsyncBrowseTimeChangedEvent, so listeners see the reset before the viewer goes away.
            AsyncBrowseTime = DateTime.UtcNow;

            _imageViewer.Close();
            _imageViewer.Dispose();
            _imageViewer = null;
        }

        /// <summary>
        /// With no camera, a blank view item hides the message, while a camera id that did not
        /// resolve shows "not available" with the display name. In offline mode, an offline camera
        /// whose source is not ready shows the offline message instead. Only when neither applies
        /// is the viewer connected.
        /// </summary>
        protected void ImageViewerConnect()
        {
            UpdateTypeIconVisibility();

            if (_cameraDevice == null)
            {
                if (ViewItem.CameraId == Guid.Empty)
                {
                    HideCameraNotAvailable();
                }
                else
                {
                    ShowCameraNotAvailable(ViewItem.CurrentCameraDisplayName);
                }
                return;
            }

            if (_controllerManager.ApplicationController.IsOffline)
            {
                if (_cameraDevice is OfflineCamera offlineCamera)
                {
                    var offlineSource = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetOfflineSource(offlineCamera.SourceId);
                    if (offlineSource != null && offlineSource.SourceIsReady == false)
                    {
                        ShowOfflineCameraNotAvilable(ViewItem.CurrentCameraDisplayName);
                        return;
                    }
                }
            }
            HideCameraNotAvailable();

            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.Connect();
        }

        /// <summary>
        /// Each of the three message helpers also sets _maximizable, so a tile showing a
        /// not-available message cannot be maximised.
        /// </summary>
        private void ShowOfflineCameraNotAvilable(string cameraName)
        {
            var content = (ICameraContentHolderControl)ContentHolderControl;
            content.ShowCameraNotAvailable(string.Format(CultureInfo.CurrentCulture, resources.Strings.OfflineCameraNotAvilable, cameraName));
            _maximizable = false;
        }

        private void ShowCameraNotAvailable(string cameraName)
        {
            var content = (ICameraContentHolderControl)ContentHolderControl;
            content.ShowCameraNotAvailable(string.Format(CultureInfo.CurrentCulture, resources.Strings.CameraNotAvailable, cameraName));
            _maximizable = false;
        }

        private void HideCameraNotAvailable()
        {
            var content = (ICameraContentHolderControl)ContentHolderControl;
            content.HideCameraNotAvailable();
            _maximizable = true;
        }

        /// <summary>
        /// isClose is true only when called from Close; reconnects and blanking pass false.
        /// </summary>
        public void ImageViewerDisconnect(bool isClose)
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.Disconnect(isClose);
        }

        /// <summary>
        /// Resets sound notifications when the user has the live right, and otherwise shows the
        /// live permission text. Unlike browse and setup, there is no offline source check here.
        /// </summary>
        protected virtual void StartLive()
        {
            if (_cameraDevice != null)
            {
                HideCameraNotAvailable();
                if (_cameraDevice.CameraAccess.Live)
                {
                    _soundNotificationHandler.Reset();
                }
                else
                {
                    ShowDevicePermissionText();
                }
            }
            else
            {
                ShowCameraNotAvailable(ViewItem.CurrentCameraDisplayName);
            }
        }

        /// <summary>
        /// The offline source check mirrors ImageViewerConnect, but it shows the general
        /// not-available message rather than the offline one.
        /// </summary>
        protected virtual void StartBrowse()
        {
            if (_cameraDevice != null)
            {
                if (_controllerManager.ApplicationController.IsOffline)
                {
                    if (_cameraDevice is OfflineCamera offlineCamera)
                    {
                        var offlineSource = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetOfflineSource(offlineCamera.SourceId);
                        if (offlineSource != null && offlineSource.SourceIsReady == false)
                        {
                            ShowCameraNotAvailable(ViewItem.CurrentCameraDisplayName);
                            return;
                        }
                    }
                }
                HideCameraNotAvailable();
                ShowDevicePermissionText();
                // Browse or not browse, setbrowsetime will check navigation, and ignore
                // if not possible. If browse, then to the follow action/
            }
            else
            {
                ShowCameraNotAvailable(ViewItem.CurrentCameraDisplayName);
            }
        }

        /// <summary>
        /// Same checks as StartBrowse. ShowDevicePermissionText then reports a missing browse right
        /// with the setup-specific text.
        /// </summary>
        protected virtual void StartSetup()
        {
            if (_cameraDevice != null)
            {
                if (_controllerManager.ApplicationController.IsOffline)
                {
                    if (_cameraDevice is OfflineCamera offlineCamera)
                    {
                        var offlineSource = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetOfflineSource(offlineCamera.SourceId);
                        if (offlineSource != null && offlineSource.SourceIsReady == false)
                        {
                            ShowCameraNotAvailable(ViewItem.CurrentCameraDisplayName);
                            return;
                        }
                    }
                }
                HideCameraNotAvailable();
                ShowDevicePermissionText();
            }
            else
            {
                ShowCameraNotAvailable(ViewItem.CurrentCameraDisplayName);
            }
        }

        /// <summary>
        /// Checks run in order: a closed viewer, a viewer that is not selectable outside Setup, no
        /// camera, no live right while live, and no browse right while in playback. For example, a
        /// camera with only the live right is selectable in live but not in playback.
        /// </summary>
        protected bool IsSelectable()
        {
            if (_imageViewer == null)
            {
                return false;
            }
            if (!_imageViewer.Selectable && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
            {
                return false;
            }

            if (_cameraDevice == null)
            {
                return false;
            }

            if (!_cameraDevice.CameraAccess.Live && _workroom.WorkSpaceController.IsLive)
            {
                return false;
            }

            if (!_cameraDevice.CameraAccess.Browse && _workroom.WorkSpaceController.IsPlayback)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the view item's camera id rather than the resolved camera, so a stop is sent even
        /// when no Camera object was found.
        /// </summary>
        private void SendAsyncPtzMoveStop()
        {
            _controllerManager.ServerCommandController.AsyncPtzMoveStop(ViewItem.CameraId);
        }

        /// <summary>
        /// The old handler is closed first, so calling this again never leaves two handlers
        /// attached. A new one is created only if either overlay option is Available, and both
        /// flags are passed to it.
        /// </summary>
        private void InitOverlayButtonsHandler()
        {
            CloseOverlayButtonsHandler();

            bool enableOverlayButtons = false;
            bool enableFishEyeOverlayButtons = false;
            if (_controllerManager.ApplicationController.OptionManager.GetOption(OptionId.EnableOverlayButtons) is EnumOption optionEnableOverlayButtons &&
                optionEnableOverlayButtons.Value is OptionAvailable valueOptionEnableOverlayButtons &&
                valueOptionEnableOverlayButtons == OptionAvailable.Available)
            {
                enableOverlayButtons = true;
            }
            if (_controllerManager.ApplicationController.OptionManager.GetOption(OptionId.EnableOverlayPtzControl) is EnumOption optionEnableFishEyeOverlayButtons &&
                optionEnableFishEyeOverlayButtons.Value is OptionAvailable valueOptionEnableFishEyeOverlayButtons &&
                valueOptionEnableFishEyeOverlayButtons == OptionAvailable.Available)
            {
                enableFishEyeOverlayButtons = true;
            }

            if (enableOverlayButtons || enableFishEyeOverlayButtons)
            {
                _overlayButtonsHandler = new OverlayButtonsHandler();
                _overlayButtonsHandler.OverlayButtonMouseDown += _overlayButtonsHandler_OverlayButtonMouseDown;
                _overlayButtonsHandler.Init(_workroom, _viewItem, _imageViewer, enableOverlayButtons, enableFishEyeOverlayButtons);
            }
        }

        private void CloseOverlayButtonsHandler()
        {
            if (_overlayButtonsHandler != null)
            {
                _overlayButtonsHandler.OverlayButtonMouseDown -= _overlayButtonsHandler_OverlayButtonMouseDown;
                _overlayButtonsHandler.Close();
                _overlayButtonsHandler = null;
            }
        }

        protected override bool EnableIncludeButton()
        {
            return true; // CameraContentTypes enable the include button
        }

        /// <summary>
        /// Clears the text first, so a right that has been granted removes an earlier warning. In
        /// Normal state, playback or independent playback without the browse right shows the browse
        /// text, and synchronised live without the live right shows the live text. For example, a
        /// live-only camera in independent playback gets the browse text. Setup only checks the
        /// browse right.
        /// </summary>
        private void ShowDevicePermissionText()
        {
            if (_imageViewer == null)
            {
                return;
            }

            _imageViewer.InfoText = string.Empty;
            if (_viewItem == null || _cameraDevice == null || _cameraDevice.CameraAccess == null)
            {
                return;
            }

            var cameraViewItem = ViewItem;

            // Only check when in Setup or Normal Workspace state
            if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
            {
                if (_workroom.WorkSpaceController.IsPlayback || AsyncBrowseMode)
                {
                    if (!_cameraDevice.CameraAccess.Browse)
                    {
                        _imageViewer.InfoText = string.Format(CultureInfo.CurrentCulture, resources.Strings.BrowseNotAllowed,
                            cameraViewItem.CurrentCameraDisplayName);
                        return;
                    }
                }
                if (_workroom.WorkSpaceController.IsLive && !AsyncBrowseMode)
                {
                    if (!_cameraDevice.CameraAccess.Live)
                    {
                        _imageViewer.InfoText = string.Format(CultureInfo.CurrentCulture, resources.Strings.LiveNotAllowed,
                            cameraViewItem.CurrentCameraDisplayName);
                        return;
                    }
                }
            }
            else if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                if (!_cameraDevice.CameraAccess.Browse) // Cannot Setup in Live
                {
                    _imageViewer.InfoText = string.Format(CultureInfo.CurrentCulture, resources.Strings.BrowseNotAllowedInSetup,
                        cameraViewItem.CurrentCameraDisplayName);
                }
            }
        }

        #region ToolBar

        /// <summary>
        /// Refreshes every toolbar item that this holder provides, for subclasses that need a full
        /// refresh.
        /// </summary>
        protected void UpdateToolBarButtons()
        {
            ToolBarItemCopyToClipboardProviderUpdate();

            ToolBarItemStartRecordingXPCOProviderUpdate();
            ToolBarItemToggleIndependentPlaybackProviderUpdate();
            ToolBarItemBookmarkProviderUpdate();
            ToolBarItemGoSyncBrowseProviderUpdate();
            ToolBarItemSendCameraToViewProviderUpdate();
            ToolBarItemSelectCameraProviderUpdate();
            ToolBarItemSelectLiveStreamProviderUpdate();
            ToolBarItemMatrixProviderUpdate();
            ToolBarItemSoundNotificationProviderUpdate();
            ToolBarItemSendCameraToSmartWallProviderUpdate();
            ToolBarItemToggleDigitalZoomProviderUpdate();
            ToolBarItemPtzControlProviderUpdate();
            ToolBarItemPrintProviderUpdate();
            ToolbarItemSearchProviderUpdate();
            ToolbarItemOpenSmartMapProviderUpdate();
            ToolBarItemSnapshotProviderUpdate();
        }

        #region IToolBarItemCopyToClipboardProvider members

        public void CopyToClipboardSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemCopyToClipboard = toolBarItem;
            // Clicks go to the copy action, which reads the currently displayed frame.
            _toolBarItemCopyToClipboard.Action = () => ToolBarItemCopyToClipboardProviderAction();
        }

        /// <summary>
        /// bFailure stays true when no bitmap is captured or when anything throws, so both cases
        /// show the same message. The bitmap is disposed either way.
        /// </summary>
        private void ToolBarItemCopyToClipboardProviderAction()
        {
            if (_imageViewer != null)
            {
                bool bFailure = true;
                Bitmap bitmap = _imageViewer.GetCurrentDisplayedImageAsBitmap(true);
                if (bitmap != null)
                {
                    try
                    {
                        AddTimeStampAndCameraNameOverlay(bitmap, _imageViewer);

                        System.Windows.Forms.Clipboard.SetImage(bitmap);
                        SendTelemetryForImage("Copy image to clipboard");
                        bFailure = false;
                    }
                    catch (Exception)
                    {
                        // Do nothing here as failure is handled below
                    }
                    finally
                    {
                        bitmap.Dispose();
                    }
                }

                if (bFailure)
                {
                    WpfMessageBox.Show(
                        WpfControl,
                        resources.Strings.FailedToCopyImageFromImageViewerText,
                        resources.Strings.FailedToCopyImageFromImageViewerTitle,
                        WpfMessageBoxButton.OK,
                        WpfMessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// Reports whether each overlay option is Available, which is the same test that decides
        /// whether the overlay is drawn. If any link of the controller, option manager or telemetry
        /// client chain is null, nothing is sent or the flag reads false.
        /// </summary>
        private static void SendTelemetryForImage(string telemetryAction)
        {
            var cameraNameOverlay = Application.ControllerManager?.ApplicationController?.OptionManager?.GetOption(OptionId.DisableCameraNameOverlay) as EnumOption;
            var timeOverlay = Application.ControllerManager?.ApplicationController?.OptionManager?.GetOption(OptionId.DisablePreviewDateOverlay) as EnumOption;
            bool cameraName = cameraNameOverlay !=null && (OptionAvailable) cameraNameOverlay.Value == OptionAvailable.Available;
            bool time = timeOverlay != null && (OptionAvailable) timeOverlay.Value == OptionAvailable.Available;
            VideoOS.Platform.ClientControl.Instance?.TelemetryClient?.TrackEvent(telemetryAction, new Dictionary<string, string>
            {
                {"Time overlay", time.ToString()},
                {"Camera name overlay", cameraName.ToString()},
            });
        }

        /// <summary>
        /// Hidden outside the Normal state. In playback or independent playback it is hidden only
        /// when a known camera lacks the browse right, so a tile with no camera still shows it
        /// enabled.
        /// </summary>
        private void ToolBarItemCopyToClipboardProviderUpdate()
        {
            if (_toolBarItemCopyToClipboard != null)
            {
                if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    if (_workroom.WorkSpaceController.IsPlayback || AsyncBrowseMode)
                    {
                        // If this is connected, we only show this if Browse is possible
                        if (_cameraDevice != null && !_cameraDevice.CameraAccess.Browse)
                        {
                            _toolBarItemCopyToClipboard.State = State.Hidden;
                        }
                        else
                        {
                            _toolBarItemCopyToClipboard.State = State.Enabled;
                        }
                    }
                    else
                    {
                        _toolBarItemCopyToClipboard.State = State.Enabled;
                    }
                }
                else
                {
                    _toolBarItemCopyToClipboard.State = State.Hidden;
                }
            }
        }

        #endregion

        /// <summary>
        /// The setter writes straight to the item's Hide, so the recording item must already be
        /// assigned before subclasses set this.
        /// </summary>
        protected bool HideToolBarItemStartRecordingXPCO
        {
            get { return _hideToolBarItemStartRecordingXPCO; }
            set
            {
                _hideToolBarItemStartRecordingXPCO = value;
                _toolBarItemStartRecordingXPCO.Hide = value;
            }
        }

        #region IToolBarItemStartRecordingXPCOProvider members

        public void StartRecordingXPCOSetToolBarItem(ToolBarItemStartRecordingXPCO toolBarItem,
            Action<Camera> updateToolBarItemAction)
        {
            _toolBarItemStartRecordingXPCO = toolBarItem;
            _updateStartRecordingXPCOToolbarIconAction = updateToolBarItemAction;
            _toolBarItemStartRecordingXPCO.Action = () => ToolBarItemStartRecordingXPCOProviderAction();
        }

        /// <summary>
        /// The action is invoked with no arguments, so which camera it toggles is decided by the
        /// action itself. This holder only blocks the call when it has no camera.
        /// </summary>
        private void ToolBarItemStartRecordingXPCOProviderAction()
        {
            if (_cameraDevice == null)
            {
                return;
            }

            Trace.WriteLine("Toggle recording on device " + _cameraDevice.Name);
            ActionsManager.Invoke(typeof(ToggleRecordingOnSelectedCameraAction), Array.Empty<object>());
        }

        /// <summary>
        /// When not hidden, the caller-supplied callback decides the item's state and icon from the
        /// camera, which may be null.
        /// </summary>
        private void ToolBarItemStartRecordingXPCOProviderUpdate()
        {
            if (_toolBarItemStartRecordingXPCO != null)
            {
                if (HideToolBarItemStartRecordingXPCO)
                {
                    _toolBarItemStartRecordingXPCO.State = State.Hidden;
                }
                else
                {
                    _updateStartRecordingXPCOToolbarIconAction(_cameraDevice);
                }
            }
        }

        #endregion

        #region IToolBarItemToggleIndependentPlaybackProvider members

        public void ToggleIndependentPlaybackSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemToggleIndependentPlayback = toolBarItem;
            // A second click leaves independent playback. Otherwise the start time leads or trails
            // by 10 seconds. In live it starts 10 seconds ago and plays forward. In playback it
            // copies the shared direction: forward starts 10 seconds earlier and reverse starts 10
            // seconds later, while stop keeps the same time paused. Custom uses the default time,
            // which is the synchronised browse time. Any other mode throws.
            _toolBarItemToggleIndependentPlayback.Action = () =>
            {
                if (AsyncBrowseMode)
                {
                    SetAsyncBrowseMode(false);
                }
                else
                {

                    TimeSpan fastForwardAmount = TimeSpan.FromSeconds(10);
                    if (_workroom.WorkSpaceController.IsLive)
                    {
                        SetAsyncBrowseMode(true,  DateTime.UtcNow.Subtract(fastForwardAmount));
                        _imageViewer.AsyncBrowseController.SetPlaybackMode(PlaybackModeType.Forward);
                    }
                    else if (_workroom.WorkSpaceController.IsPlayback)
                    {
                        DateTime browseTime;
                        switch (_workroom.BrowseController.PlaybackMode)
                        {
                            case PlaybackModeType.Forward:
                                browseTime = _workroom.BrowseController.BrowseTime.Subtract(fastForwardAmount);
                                SetAsyncBrowseMode(true, browseTime);
                                _imageViewer.AsyncBrowseController.SetPlaybackMode(PlaybackModeType.Forward);
                                break;
                            case PlaybackModeType.Reverse:
                                // Reverse playback moves backwards, so starting 10 seconds later
                                // gives the same 10-second lead in the direction of travel.
                                browseTime = _workroom.BrowseController.BrowseTime.Add(fastForwardAmount);
                                SetAsyncBrowseMode(true, browseTime);
                                _imageViewer.AsyncBrowseController.SetPlaybackMode(PlaybackModeType.Reverse);
                                break;
                            case PlaybackModeType.Stop:
                                SetAsyncBrowseMode(true, _workroom.BrowseController.BrowseTime);
                                break;
                            case PlaybackModeType.Custom:
                                SetAsyncBrowseMode(true);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                }
            };
        }

        private void ToolBarItemToggleIndependentPlaybackProviderUpdate()
        {
            if (_toolBarItemToggleIndependentPlayback != null)
            {
                // Shown whenever independent playback is not Unavailable for this camera. The
                // checked state always mirrors the current mode, even when the item is hidden.
                if (_cameraDevice != null && GetOptionIndependentPlaybackAvailable() != OptionAvailable.Unavailable)
                {
                    _toolBarItemToggleIndependentPlayback.State = State.Enabled;
                }
                else
                {
                    _toolBarItemToggleIndependentPlayback.State = State.Hidden;
                }

                _toolBarItemToggleIndependentPlayback.IsChecked = AsyncBrowseMode;
            }
        }

        #endregion

        #region IToolBarItemBookmarkProvider members

        protected bool HideToolBarItemBookmark { get; set; }

        public void BookmarkSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemBookmark = toolBarItem;
            _toolBarItemBookmark.Action = ToolBarItemBookmarkProviderAction;
        }

        private void ToolBarItemBookmarkProviderUpdate()
        {
            if (_toolBarItemBookmark != null)
            {
                // Hidden by the subclass flag, without a camera, when bookmarking is not available
                // for the current viewer state, or outside the Normal state.
                if (!HideToolBarItemBookmark && _cameraDevice != null && GetOptionBookmarkMode() != OptionBookmarkMode.Unavailable &&
                    _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    _toolBarItemBookmark.State = State.Enabled;
                }
                else
                {
                    _toolBarItemBookmark.State = State.Hidden;
                }
            }
        }

        /// <summary>
        /// A Quick bookmark mode makes a quick bookmark, and every other available mode opens the
        /// full edit window.
        /// </summary>
        public void ToolBarItemBookmarkProviderAction()
        {
            bool quickBookmark = false;
            if (GetOptionBookmarkMode() == OptionBookmarkMode.Quick)
            {
                quickBookmark = true;
            }
            CreateBookmark(quickBookmark);
        }

        #endregion

        #region IToolBarItemGoSyncBrowseProvider members

        public void GoSyncBrowseSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemGoSyncBrowse = toolBarItem;
            _toolBarItemGoSyncBrowse.Action = ToolBarItemGoSyncBrowseProviderAction;
        }

        private void ToolBarItemGoSyncBrowseProviderUpdate()
        {
            if (_toolBarItemGoSyncBrowse != null)
            {
                // Shown only during independent playback, and only when the user may use the
                // playback tab.
                if (_cameraDevice != null && AsyncBrowseMode && GetPlaybackTabAvailable())
                {
                    _toolBarItemGoSyncBrowse.State = State.Enabled;
                }
                else
                {
                    _toolBarItemGoSyncBrowse.State = State.Hidden;
                }
            }
        }

        /// <summary>
        /// The async time is read before leaving independent playback, copied into the shared
        /// browse time, and the workspace switches to playback. The tile therefore rejoins the
        /// others at the frame it was showing.
        /// </summary>
        public void ToolBarItemGoSyncBrowseProviderAction()
        {
            var time = _imageViewer.AsyncBrowseController.BrowseTime;
            Workroom.BrowseController.SetBrowseTime(time, false, true);
            Workroom.WorkSpaceItem.SwitchMode(WorkSpaceMode.Playback, true);
            SetAsyncBrowseMode(false);
        }

        #endregion

        #region IToolBarItemSendCameraToViewProvider members

        protected bool HideToolBarItemSendCameraToView { get; set; }

        public void SendCameraToViewSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemSendCameraToView = toolBarItem;
        }

        /// <summary>
        /// The submenu is rebuilt each time it opens. Without a camera the item gets an empty list.
        /// </summary>
        public void SendCameraToViewSubitemsRootShown()
        {
            IList<MenuItem> items = new List<MenuItem>();
            if (CameraDevice != null)
            {
                MenuItemSendCameraToView menuItemSendCameraToView = new MenuItemSendCameraToView(CameraDevice, _viewItem);
                items = menuItemSendCameraToView.BuildSendCameraToMenuItems(_controllerManager);
            }
            _toolBarItemSendCameraToView.Subitems = items;
        }

        private void ToolBarItemSendCameraToViewProviderUpdate()
        {
            if (_toolBarItemSendCameraToView != null)
            {
                if (!HideToolBarItemSendCameraToView && _cameraDevice != null && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    _toolBarItemSendCameraToView.State = State.Enabled;
                }
                else
                {
                    _toolBarItemSendCameraToView.State = State.Hidden;
                }
            }
        }

        #endregion

        #region IToolBarItemSelectCameraProvider members

        protected bool HideToolBarItemSelectCamera { get; set; }

        public void SelectCameraSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemSelectCamera = toolBarItem;
        }

        /// <summary>
        /// Built from the view item and window manager each time it opens; it stays empty while
        /// there is no system information.
        /// </summary>
        public void SelectCameraSubitemsRootShown()
        {
            IList<MenuItem> items = new List<MenuItem>();
            if (_controllerManager.ApplicationController.SystemInformation != null)
            {
                MenuItemSelectCamera menuItemSelectCamera = new MenuItemSelectCamera(ViewItem);
                items = menuItemSelectCamera.BuildSelectCameraMenuItems(_windowManager);
            }
            _toolBarItemSelectCamera.Subitems = items;
        }

        private void ToolBarItemSelectCameraProviderUpdate()
        {
            if (_toolBarItemSelectCamera != null)
            {
                // This item needs no camera, only system information, so it is also available on a
                // blank tile.
                if (!HideToolBarItemSelectCamera && _controllerManager.ApplicationController.SystemInformation != null &&
                    _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    _toolBarItemSelectCamera.State = State.Enabled;
                }
                else
                {
                    _toolBarItemSelectCamera.State = State.Hidden;
                }
            }
        }

        #endregion

        #region IToolBarItemSelectLiveStreamProvider members

        protected bool HideToolBarItemSelectLiveStream { get; set; }

        public void SelectLiveStreamSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemSelectLiveStream = toolBarItem;
        }

        /// <summary>
        /// The first entry is the default stream, labelled by the adaptive streaming option and
        /// tagged Guid.Empty. Each of the camera's streams follows, tagged with its id. The entry
        /// whose tag equals _liveStreamId is checked.
        /// </summary>
        public void SelectLiveStreamSubitemsRootShown()
        {
            List<MenuItem> select = new List<MenuItem>();
            if (_controllerManager.ApplicationController.SystemInformation != null && _cameraDevice != null)
            {
                MenuItem mi = MenuItemSendCameraToView.CreateMenuItem();
                if (Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.AdaptiveStreamingEnabled) is EnumOption option &&
                    option.Value is OptionEnabled optionEnabled &&
                    optionEnabled == OptionEnabled.Enabled)
                {
                    mi.Header = resources.Strings.AdaptiveStreamingStreamName;
                }
                else
                {
                    mi.Header = resources.Strings.DefaultStreamName;
                }
                mi.IsChecked = _liveStreamId == Guid.Empty;
                mi.Click += ToolBarItemSelectLiveStreamLiveStreamMenuItem_Click;
                mi.Tag = Guid.Empty;
                select.Add(mi);
                foreach (var stream in _cameraDevice.Streams)
                {
                    mi = MenuItemSendCameraToView.CreateMenuItem();
                    mi.Header = stream.Name;
                    mi.IsChecked = stream.StreamId == _liveStreamId;
                    mi.Click += ToolBarItemSelectLiveStreamLiveStreamMenuItem_Click;
                    mi.Tag = stream.StreamId;
                    select.Add(mi);
                }
            }
            _toolBarItemSelectLiveStream.Subitems = select;
        }

        /// <summary>
        /// Only writes the tag to the view item. viewItem_PropertyChangedEvent then sees the stream
        /// id mismatch on the next property change and reconnects the viewer.
        /// </summary>
        private void ToolBarItemSelectLiveStreamLiveStreamMenuItem_Click(object sender, RoutedEventArgs e)
        {
            ViewItem.LiveStreamId = (Guid)((MenuItem)sender).Tag;
        }

        private void ToolBarItemSelectLiveStreamProviderUpdate()
        {
            if (_toolBarItemSelectLiveStream != null)
            {
                // Only shown in the view workspace while it is live and in the Normal state. A
                // camera with no extra streams shows the item disabled.
                if (!HideToolBarItemSelectLiveStream && _controllerManager.ApplicationController.SystemInformation != null && _cameraDevice != null
                    && _workroom.WorkSpaceItem != null && _workroom.WorkSpaceItem.Id == WorkSpaceController.WsViewId
                    && _workroom.WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Live
                    && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    if (_cameraDevice.Streams.Count > 0)
                    {
                        _toolBarItemSelectLiveStream.State = State.Enabled;
                    }
                    else
                    {
                        _toolBarItemSelectLiveStream.State = State.Disabled;
                    }
                }
                else
                {
                    _toolBarItemSelectLiveStream.State = State.Hidden;
                }
            }
        }

        #endregion

        #region IToolBarItemMatrixProvider members

        protected bool HideToolBarItemMatrix { get; set; }

        public void MatrixSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemMatrix = toolBarItem;
        }

        /// <summary>
        /// One entry per matrix monitor, tagged with the monitor itself and sorted by header text
        /// with StringLogicalComparer.
        /// </summary>
        public void MatrixSubitemsRootShown()
        {
            List<MenuItem> matrix = new List<MenuItem>();
            if (_controllerManager.ApplicationController.SystemInformation != null)
            {
                foreach (var matrixMonitor in _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllMatrixMonitors)
                {
                    MenuItem mi = MenuItemSendCameraToView.CreateMenuItem();
                    mi.Header = matrixMonitor.Name;
                    mi.Click += ToolBarItemMatrixMenuItem_Click;
                    mi.Tag = matrixMonitor;
                    matrix.Add(mi);
                }
                matrix.Sort((menuItemA, menuItemB) => StringLogicalComparer.Compare(menuItemA.Header.ToString(), menuItemB.Header.ToString()));
            }
            _toolBarItemMatrix.Subitems = matrix;
        }

        private void ToolBarItemMatrixProviderUpdate()
        {
            if (_toolBarItemMatrix != null)
            {
                // Disabled rather than hidden when no matrix monitors exist.
                if (!HideToolBarItemMatrix && _controllerManager.ApplicationController.SystemInformation != null &&
                    _cameraDevice != null && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    if (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllMatrixMonitors.Count > 0)
                    {
                        _toolBarItemMatrix.State = State.Enabled;
                    }
                    else
                    {
                        _toolBarItemMatrix.State = State.Disabled;
                    }
                }
                else
                {
                    _toolBarItemMatrix.State = State.Hidden;
                }
            }
        }

        private void ToolBarItemMatrixMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The click sends this camera's device id to the monitor stored in the entry's tag.
            if (_cameraDevice == null)
            {
                return;
            }
            MatrixMonitor mi = (MatrixMonitor)((MenuItem)sender).Tag;
            Trace.WriteLine("Sending " + _cameraDevice.Name + " to " + mi.Name);

            _controllerManager.ServerCommandController.AsyncMatrixMonitorActivateCamera(mi.MatrixMonitorId,
                _cameraDevice.DeviceId);
        }

        #endregion

        #region IToolBarItemSoundNotificationProvider members

        protected bool HideToolBarItemSoundNotification { get; set; }

        public void SoundNotificationSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemSoundNotification = toolBarItem;
        }

        /// <summary>
        /// A single mute entry whose checked state reflects the handler. Each click flips it.
        /// </summary>
        public void SoundNotificationSubitemsRootShown()
        {
            IList<MenuItem> items = new List<MenuItem>();
            if (_controllerManager.ApplicationController.SystemInformation != null)
            {
                MenuItem mi = MenuItemSendCameraToView.CreateMenuItem();
                mi.Header = resources.Strings.SoundNotificationToolbarItemMuteItemText;
                mi.IsChecked = _soundNotificationHandler.Mute;
                mi.Click += ToolBarItemSoundNotificationMuteMenuItem_Click;
                items.Add(mi);
            }
            _toolBarItemSoundNotification.Subitems = items;
        }

        private void ToolBarItemSoundNotificationProviderUpdate()
        {
            if (_toolBarItemSoundNotification != null)
            {
                // Visible only in the live view workspace in the Normal state. It is enabled when
                // the view item plays a sound on motion or on events, and disabled otherwise,
                // including when there is no camera.
                if (!HideToolBarItemSoundNotification && _workroom.WorkSpaceItem != null &&
                    _workroom.WorkSpaceItem.Id == WorkSpaceController.WsViewId &&
                    _workroom.WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Live && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    if (_controllerManager.ApplicationController.SystemInformation != null && _cameraDevice != null)
                    {
                        if (ViewItem.SoundOnMotion != 0 ||
                            ViewItem.SoundOnEvent != 0)
                        {
                            _toolBarItemSoundNotification.State = State.Enabled;
                            return;
                        }
                    }
                    _toolBarItemSoundNotification.State = State.Disabled;
                }
                else
                {
                    _toolBarItemSoundNotification.State = State.Hidden;
                }
            }
        }

        private void ToolBarItemSoundNotificationMuteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            _soundNotificationHandler.Mute = !_soundNotificationHandler.Mute;
        }

        #endregion

        #region IToolBarItemSendCameraToSmartWallProvider members

        public void SendCameraToSmartWallSetToolBarItem(ToolBarItemSendCameraToSmartWall toolBarItem)
        {
            _toolBarItemSendCameraToSmartWall = toolBarItem;
        }

        /// <summary>
        /// The state is set again from the built menu, so a camera with no smart wall targets hides
        /// the item when the menu opens, whatever the last update decided.
        /// </summary>
        public void SendCameraToSmartWallSubitemsRootShown()
        {
            IList<MenuItem> sendCameraMenuItems = new List<MenuItem>();
            if (CameraDevice != null)
            {
                MenuItemSendCameraToView menuItemSendCameraToView = new MenuItemSendCameraToView(CameraDevice, _viewItem);
                sendCameraMenuItems = menuItemSendCameraToView.BuildSendToSmartWallMenuItems();
            }

            if (sendCameraMenuItems.Count != 0)
            {
                _toolBarItemSendCameraToSmartWall.State = State.Enabled;
            }
            else
            {
                _toolBarItemSendCameraToSmartWall.State = State.Hidden;
            }
            _toolBarItemSendCameraToSmartWall.Subitems = sendCameraMenuItems;
        }

        private void ToolBarItemSendCameraToSmartWallProviderUpdate()
        {
            if (_toolBarItemSendCameraToSmartWall != null)
            {
                // Needs a camera and a video wall that has monitors.
                if (_cameraDevice != null && _controllerManager.ApplicationController.VideoWallManager.HasVideoWallAndMonitors)
                {
                    _toolBarItemSendCameraToSmartWall.State = State.Enabled;
                }
                else
                {
                    _toolBarItemSendCameraToSmartWall.State = State.Hidden;
                }
            }
        }

        #endregion

        #region IToolBarItemToggleDigitalZoomProvider members

        public void ToggleDigitalZoomSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemToggleDigitalZoom = toolBarItem;
            _toolBarItemToggleDigitalZoom.Action = ToolBarItemToggleDigitalZoomProviderAction;
        }

        #region internal update
        private void ToolBarItemToggleDigitalZoomProviderUpdate()
        {
            if (_toolBarItemToggleDigitalZoom != null)
            {
                State newState = State.Hidden;
                // Hidden for Ipix and panoramic cameras, outside the Normal state, and when the
                // view item's options lack EnableDigitalZoom.
                if (_cameraDevice != null && !_cameraDevice.IpixSettings.IpixEnabled && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled &&
                    _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal &&
                    (ViewItem.Options & CameraViewItem.ViewItemOptions.EnableDigitalZoom) ==
                    CameraViewItem.ViewItemOptions.EnableDigitalZoom)
                {
                    newState = State.Enabled;
                }
                _toolBarItemToggleDigitalZoom.State = newState;
                ToolBarItemToggleDigitalZoomProviderUpdateIcon();
            }
        }

        /// <summary>
        /// A hard cast, so the stored item must be a ToolBarItemToggleDigitalZoom.
        /// </summary>
        private void ToolBarItemToggleDigitalZoomProviderUpdateIcon()
        {
            ((ToolBarItemToggleDigitalZoom)_toolBarItemToggleDigitalZoom).UpdateIcon();
        }

        #endregion
        /// <summary>
        /// Toggles the global setting when this tile follows it, and the tile's own flag otherwise,
        /// then redraws the icon to show the new value.
        /// </summary>
        public void ToolBarItemToggleDigitalZoomProviderAction()
        {
            if (UseGlobalDigitalZoomSetting)
            {
                bool originalState = _controllerManager.GlobalDigitalZoomController.GlobalDigitalZoomEnabled;
                _controllerManager.GlobalDigitalZoomController.GlobalDigitalZoomEnabled = !originalState;
            }
            else
            {
                bool originalState = UseDigitalZoom;
                UseDigitalZoom = !originalState;
            }
            ToolBarItemToggleDigitalZoomProviderUpdateIcon();
        }

        #endregion

        #region IToolBarItemPtzControlProvider members

        protected bool HideToolBarItemPtzControl { get; set; }

        /// <summary>
        /// ToolBar Ptz
        /// </summary>
        /// <param name="toolBarItem"></param>
        public void PtzControlSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemPtzControl = toolBarItem;
            _toolBarItemPtzControl.Action = ToolBarItemPtzControlProviderAction;
        }

        /// <summary>
        /// A fresh helper is made on every click. It receives whether the stop-patrolling timer is
        /// running, so the menu can reflect that state.
        /// </summary>
        public void ToolBarItemPtzControlProviderAction()
        {
            // close the previous menu helper instance
            if (_menuHelper != null)
            {
                _menuHelper.Close();
            }

            _menuHelper = new PtzMenuHelper(_workroom, _cameraDevice, _viewItem, _imageViewer, string.Empty);
            _menuHelper.ToolBarItemPtzControlProviderAction(_ptzStopPatrollingTimer.Enabled);
        }

        private void ToolBarItemPtzControlProviderUpdate()
        {
            if (_toolBarItemPtzControl != null)
            {
                if (!HideToolBarItemPtzControl && _cameraDevice != null && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    var ptzSessionControllerInfo =
                        _controllerManager.PtzSessionController.GetPtzSessionInfo(_cameraDevice.DeviceId);
                    // While live, a PTZ camera shows the item when the user has any of preset,
                    // patrol-profile or reserve rights, or when the session is not idle.
                    if (_cameraDevice.PtzSettings.PtzEnabled && _workroom.WorkSpaceController.IsLive)
                    {
                        if (!_cameraDevice.CameraAccess.PtzSecurity.PresetControl && !_cameraDevice.CameraAccess.ManagePatrollingProfiles &&
                            !_cameraDevice.CameraAccess.PtzSecurity.ReserveControl && ptzSessionControllerInfo.SessionUserType == VideoOS.RemoteClient.Application.Controllers.PtzSessionController.PtzSessionUserType.Idle)
                        {
                            _toolBarItemPtzControl.State = State.Hidden;
                        }
                        else
                        {
                            _toolBarItemPtzControl.State = State.Enabled;
                        }
                    }
                    else if (_cameraDevice.PtzSettings.PtzEnabled && _cameraDevice.IpixSettings.IpixEnabled && _workroom.WorkSpaceController.IsLiveOrPlayback)
                    {
                        _toolBarItemPtzControl.State = State.Enabled;
                    }
                    else if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal &&
                             (_cameraDevice.IpixSettings.IpixEnabled || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled))
                    {
                        _toolBarItemPtzControl.State = State.Enabled;
                    }
                    else
                    {
                        _toolBarItemPtzControl.State = State.Hidden;
                    }
                }
                else
                {
                    _toolBarItemPtzControl.State = State.Hidden;
                }
            }
        }

        #endregion

        #region IToolBarItemPrintProvider members

        public void PrintSetToolBarItem(ToolbarItemPrint toolBarItem)
        {
            _toolBarItemPrint = toolBarItem;
        }


        /// <summary>
        /// UpdateState is called directly, so the print item must be assigned before any update;
        /// snapshots below follow the same rule.
        /// </summary>
        private void ToolBarItemPrintProviderUpdate()
        {
            _toolBarItemPrint.UpdateState();
        }

        #endregion

        #region IToolBarItemSnapshotProvider members

        public void SnapshotSetToolBarItem(ToolBarItemSnapshot toolBarItem)
        {
            _toolBarItemSnapshot = toolBarItem;
        }

        private void ToolBarItemSnapshotProviderUpdate()
        {
            _toolBarItemSnapshot.UpdateState();
        }
        #endregion

        #region IToolBarItemSearchProvider members

        protected bool HideToolBarItemSearch { get; set; }

        /// <summary>
        /// ToolBar Search
        /// </summary>
        /// <param name="toolBarItem"></param>
        public void SearchSetToolBarItem(ToolBarItemSearch toolBarItem)
        {
            _toolBarItemSearch = toolBarItem;
            _toolBarItemSearch.Action = ToolbarItemSearchProviderAction;
        }

        private void ToolbarItemSearchProviderUpdate()
        {
            if (_toolBarItemSearch != null)
            {
                // The subclass flag forces Hidden. Otherwise the search item decides from the
                // workspace and the view item.
                _toolBarItemSearch.State = HideToolBarItemSearch
                    ? State.Hidden
                    : _toolBarItemSearch.ResolveItemState(_workroom, _viewItem as ICameraViewItem);
            }
        }

        /// <summary>
        /// DateTime.MaxValue is passed in synchronised live. Independent playback passes the async
        /// time, and synchronised playback passes the shared browse time.
        /// </summary>
        private void ToolbarItemSearchProviderAction()
        {
            if (_imageViewer != null)
            {
                var navigateTime = DateTime.MaxValue;
                if (_imageViewer.ImageViewerState == ImageViewerEnums.ImageViewerState.AsyncPlayback)
                {
                    navigateTime = _imageViewer.AsyncBrowseController.BrowseTime;
                }
                else if (!_workroom.WorkSpaceController.IsLive)
                {
                    navigateTime = _workroom.BrowseController.BrowseTime;
                }

                _toolBarItemSearch.SearchAction(navigateTime);
            }
        }
        #endregion

        #region IToolBarItemOpenSmartMap members
        public void OpenSmartMapSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemOpenSmartMap = toolBarItem;
            // Uses += rather than the plain assignment that the other items use, so each call adds
            // this handler to whatever Action already holds.
            _toolBarItemOpenSmartMap.Action += ToolBarItemOpenSmartMapProviderAction;
        }

        private void ToolbarItemOpenSmartMapProviderUpdate()
        {
            if (_toolBarItemOpenSmartMap != null)
            {
                // Enabled only for a camera with a non-empty GIS point, in the Normal state.
                _toolBarItemOpenSmartMap.State =
                    _cameraDevice != null && !_cameraDevice.GisPoint.IsPointEmpty &&
                    _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal
                        ? State.Enabled
                        : State.Hidden;
            }
        }

        private void ToolBarItemOpenSmartMapProviderAction()
        {
            // The camera and a source name string are passed to the action, which opens the map in
            // a new tab.
            ActionsManager.Invoke(typeof(ShowDevicePositionOnSmartMapInNewTabAction), _cameraDevice, "CameraContentHolder");
        }

        #endregion

        /// <summary>
        /// Each read builds a new list from the camera's related devices. The "active" variants
        /// return the same lists.
        /// </summary>
        public IReadOnlyCollection<Microphone> RelatedMicrophones => GetCameraRelatedMicrophones();
        public IReadOnlyCollection<Speaker> RelatedSpeakers => GetCameraRelatedSpeakers();
        public IReadOnlyCollection<Microphone> ActiveRelatedMicrophones => RelatedMicrophones;
        public IReadOnlyCollection<Speaker> ActiveRelatedSpeakers => RelatedSpeakers;

        private IReadOnlyCollection<Microphone> GetCameraRelatedMicrophones()
        {
            // An empty read-only list stands in for a missing camera, so callers never receive
            // null.
            return _cameraDevice?.RelatedDevices.OfType<Microphone>().ToList().AsReadOnly() ?? new List<Microphone>().AsReadOnly();
        }

        private IReadOnlyCollection<Speaker> GetCameraRelatedSpeakers()
        {
            return _cameraDevice?.RelatedDevices.OfType<Speaker>().ToList().AsReadOnly() ?? new List<Speaker>().AsReadOnly();
        }
    }
        #endregion
}
