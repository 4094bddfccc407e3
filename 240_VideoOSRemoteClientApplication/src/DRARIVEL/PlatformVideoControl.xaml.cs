/*
 * Hosts an embedded workroom inside a platform video control so that a list of camera ids is shown
 * as a generated view with an optional playback timeline. The constructor creates an embedded
 * window manager, initializes its workrooms for the workspace view id and wires the first one.
 * Wiring hooks view-item and browse-time events and places a content grid and a timeline into the
 * XAML grids. Setting Cameras rebuilds and selects a view, and view-item changes update
 * SelectedCamera and the timeline. Overlay calls map a camera index to a content holder of the
 * selected view. Dispose unhooks and closes everything once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using Application = VideoOS.RemoteClient.Application.Application;
using DockStyle = System.Windows.Forms.DockStyle;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// Interaction logic for PlatformVideoControl.xaml
    /// </summary>
    public sealed partial class PlatformVideoControl : VideoOS.Platform.Client.VideoControl, IPlatformVideoControl, IDisposable
    {
        /// <summary>
        /// Created in the constructor and closed in Dispose; SelectedWorkroom reads through it, so
        /// every member that touches the workroom relies on it being set.
        /// </summary>
        private VideoOS.RemoteClient.Application.Controllers.WindowManager.IEmbeddedWindowManager WindowManager
        {
            get;
            set;
        }

        /// <summary>
        /// Read from the workroom controller on every access rather than cached in a field.
        /// </summary>
        private VideoOS.RemoteClient.Application.Controllers.Workroom.IEmbeddedWorkroom SelectedWorkroom
        {
            get
            {
                return WindowManager.WorkroomController.SelectedWorkroom;
            }
        }

        /// <summary>
        /// Assigned in InitializeWorkroom and closed and disposed in CloseWorkroom.
        /// </summary>
        private VideoOS.RemoteClient.Application.UI.Content.Grid.ContentGrid _contentGrid;

        /// <summary>
        /// Assigned in InitializeWorkroom; PlaybackSpeed, TimelineMode, TimelineSpan and
        /// SetTimelineSelection use it directly, so they need the constructor to have completed.
        /// </summary>
        private VideoOS.RemoteClient.Application.UI.Timeline.EmbeddedViewTimeline _embeddedViewTimeline;

        public PlatformVideoControl()
        {
            InitializeComponent();
            // The window manager must exist before its workroom controller can be initialized, and
            // InitializeWorkroom must run before anything reads the timeline or content grid
            // fields.
            WindowManager = Application.ControllerManager.MultiWindowController.CreateEmbeddedWindowManager();
            WindowManager.WorkroomController.InitializeWorkrooms(new HashSet<Guid>{VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceController.WsViewId}, Guid.Empty, null);
            VideoOS.RemoteClient.Application.Controllers.Workroom.IEmbeddedWorkroom workroom = WindowManager.WorkroomController.GetWorkrooms(VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceController.WsViewId).First();
            InitializeWorkroom(workroom);
            WindowId = WindowManager.WindowId;

            // SetViewSelection later passes this flag to RequestViewItemSelectionChange when a new
            // view is built.
            AutoSelectFirstCamera = true;
        }

        /// <summary>
        /// Both events start with an empty handler, so they can be invoked without a null check
        /// even when nobody has subscribed.
        /// </summary>
        public override event EventHandler SelectedCameraChanged = (a, b) => { };
        public override event EventHandler PlaybackTimeChanged = (a, b) => { };

        public override bool AutoSelectFirstCamera { get; set; }

        public override bool Live
        {
            get
            {
                return SelectedWorkroom.WorkSpaceController.IsLive;
            }
            set
            {
                // Switching mode does not by itself refresh the timeline, so UpdateTimeline
                // follows to show it in playback mode or collapse it in live mode.
                if (value)
                {
                    SelectedWorkroom.WorkSpaceItem.SwitchMode(VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceMode.Live, true);
                }
                else
                {
                    SelectedWorkroom.WorkSpaceItem.SwitchMode(VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceMode.Playback, true);
                }
                UpdateTimeline();
            }
        }

        public double PlaybackSpeed
        {
            get
            {
                return _embeddedViewTimeline.PlaybackSpeed;
            }
            set
            {
                _embeddedViewTimeline.PlaybackSpeed = value;
            }
        }

        public override DateTime PlaybackTime
        {
            get
            {
                return SelectedWorkroom.BrowseController.BrowseTime;
            }
            set
            {
                SelectedWorkroom.BrowseController.SetBrowseTime(value, true, true);
            }
        }

        private FQID _selectedCameraId;

        public override FQID SelectedCamera
        {
            get
            {
                return _selectedCameraId;
            }
            set
            {
                // Raises SelectedCameraChanged only when the new value differs under FQID's !=
                // operator; assigning the same value again raises nothing.
                if (_selectedCameraId != value)
                {
                    _selectedCameraId = value;
                    SelectedCameraChanged(this, new EventArgs());
                }
            }
        }

        private List<FQID> _cameraIds = new List<FQID>();

        public override List<FQID> Cameras
        {
            get
            {
                // Returns the internal list itself, so changes a caller makes to it, and later
                // changes made by ViewSelector_SelectedViewItemChanged, are shared.
                return _cameraIds;
            }
            set
            {
                // After Dispose the workroom is closed, so assignments are ignored.
                if (_disposed)
                {
                    return;
                }
                if (value == null)
                {
                    value = new List<FQID>();
                }
                bool differ = false;
                // Lists are compared by ObjectId in order: [A,B] against [B,A] differs, while
                // [A,B] against new FQID instances with the same ids [A,B] does not, and then the
                // view is kept.
                if (_cameraIds.Count != value.Count)
                {
                    differ = true;
                }
                else
                {
                    for (int n = 0; n < value.Count; n++)
                    {
                        if (value[n].ObjectId != _cameraIds[n].ObjectId)
                        {
                            differ = true;
                            break;
                        }
                    }
                }
                // Runs on every assignment, including unchanged lists, and acts on the holders of
                // the view that is selected before any rebuild.
                SetAllCameraContentHoldersAsyncBrowseMode(false);
                if (differ)
                {
                    // Keeps the caller's list reference, then refreshes the timeline and builds a
                    // new view from it.
                    _cameraIds = value;
                    UpdateTimeline();
                    SetViewSelection();
                }
            }
        }

        public override VideoOS.Platform.Client.TimelineMode TimelineMode
        {
            get
            {
                return _embeddedViewTimeline.TimelineMode;
            }
            set
            {
                _embeddedViewTimeline.TimelineMode = value;
            }
        }

        public override TimeSpan TimelineSpan
        {
            get
            {
                return _embeddedViewTimeline.TimelineSpan;
            }
            set
            {
                _embeddedViewTimeline.TimelineSpan = value;
            }
        }

        /// <summary>
        /// Set Async Browse Mode setting for all CameraContentHolders of the selected view.
        /// </summary>
        private void SetAllCameraContentHoldersAsyncBrowseMode(bool valueToSet)
        {
            // When no view is selected, or the view has no item list, nothing is changed.
            if (SelectedWorkroom.ViewSelector.SelectedView?.ViewItems != null)
            {
                foreach (var viewItem in SelectedWorkroom.ViewSelector.SelectedView.ViewItems)
                {
                    // Non-camera items cast to null, and the lookup then returns null, so they are
                    // skipped.
                    var holder = LookupCameraContentHolder(viewItem as VideoOS.RemoteClient.Application.Data.ContentTypes.
                        CameraContentType.CameraViewItem);
                    if (holder != null)
                    {
                        holder.SetAsyncBrowseMode(valueToSet, null);
                    }
                }
            }
        }

        public override System.Drawing.Size GetPaintSize(int cameraIndex)
        {
            var holder = LookupCameraContentHolder(cameraIndex);
            // Returns Size.Empty when the index is out of range or the item has no camera content
            // holder.
            return holder?.PaintSize ?? System.Drawing.Size.Empty;
        }

        public override void SetOverlay(int cameraIndex, Bitmap bitmap, int id, bool keepAspectRatio, bool scaleWithDigitalZoom,
            bool scaleOverlay, double scaleFactor, DockStyle verticalDock, DockStyle horizontalDock,
            double absolutePosX, double absolutePosY)
        {
            var holder = LookupCameraContentHolder(cameraIndex);
            // Does nothing when no holder is found for the index.
            holder?.SetOverlay(bitmap, id, keepAspectRatio, scaleWithDigitalZoom, scaleOverlay, scaleFactor,
                verticalDock, horizontalDock, absolutePosX, absolutePosY);
        }

        public override Guid ShapesOverlayAdd(int cameraIndex, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            var holder = LookupCameraContentHolder(cameraIndex);
            // Returns Guid.Empty when no holder exists for the index, so callers cannot tell that
            // case from an empty id.
            return holder?.ShapesOverlayAdd(overlayShapes, ConvertRenderParameters(renderParameters)) ?? Guid.Empty;
        }

        public override void ShapesOverlayRemove(int cameraIndex, Guid id)
        {
            var holder = LookupCameraContentHolder(cameraIndex);
            holder?.ShapesOverlayRemove(id);
        }

        public override bool ShapesOverlayUpdate(int cameraIndex, Guid id, List<Shape> overlayShapes,
            ShapesOverlayRenderParameters renderParameters)
        {
            var holder = LookupCameraContentHolder(cameraIndex);
            // Returns false when no holder exists for the index.
            return holder?.ShapesOverlayUpdate(id, overlayShapes, ConvertRenderParameters(renderParameters)) ?? false;
        }

        public VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType PlaybackMode
        {
            get
            {
                return SelectedWorkroom.BrowseController.PlaybackMode;
            }
            set
            {
                SelectedWorkroom.BrowseController.SetPlaybackMode(value, true);
            }
        }

        /// <summary>
        /// Copies only FollowDigitalZoom and ZOrder into the player's own parameter type.
        /// </summary>
        private static VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters ConvertRenderParameters(ShapesOverlayRenderParameters renderParameters)
        {
            return new VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters
            {
                FollowDigitalZoom = renderParameters.FollowDigitalZoom,
                ZOrder = renderParameters.ZOrder
            };
        }

        private VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraContentHolder LookupCameraContentHolder(VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem cameraViewItem)
        {
            // Returns null for a null item or when the item's content holder in the selected
            // workroom is not a camera content holder.
            return cameraViewItem?.GetContentHolder(SelectedWorkroom) as VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraContentHolder;
        }

        private VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraContentHolder LookupCameraContentHolder(int cameraIndex)
        {
            // If no view is selected, the count is a null int? and the comparison is false, so
            // null is returned; with three items, index 3 or -1 also yields null.
            if (cameraIndex >= 0 && cameraIndex < SelectedWorkroom.ViewSelector.SelectedView?.ViewItems.Count)
            {
                return LookupCameraContentHolder(SelectedWorkroom.ViewSelector.SelectedView.ViewItems[cameraIndex] as VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem);
            }

            return null;
        }

        public override void Close()
        {
            Dispose();
        }

        private void ViewSelector_SelectedViewItemChanged(object sender, VideoOS.RemoteClient.Application.Controllers.ViewSelection.SelectedViewItemChangedEventArgs e)
        {
            // Items that are not camera items clear SelectedCamera below.
            var cameraViewItem = e.ViewItem as VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem;
            if (cameraViewItem != null)
            {
                // A camera already in the list becomes the selected camera.
                var qualifyingCameraId = _cameraIds.FirstOrDefault(c => c.ObjectId == cameraViewItem.CameraId);
                if (qualifyingCameraId != null)
                {
                    SelectedCamera = qualifyingCameraId;
                }
                else
                {
                    // Otherwise the camera is looked up in the configuration; if it is found and
                    // its FQID is not already listed, it replaces the currently selected camera in
                    // the list. Remove does nothing if that camera is not listed. SelectedCamera
                    // itself is not changed on this path.
                    var item = VideoOS.Platform.Configuration.Instance.GetItem(cameraViewItem.CameraId, VideoOS.Platform.Kind.Camera);
                    if (item != null && !_cameraIds.Contains(item.FQID))
                    {
                        _cameraIds.Remove(SelectedCamera);
                        _cameraIds.Add(item.FQID);
                    }
                }
            }
            else
            {
                SelectedCamera = null;
            }
            // Runs for every kind of item so the timeline follows the new selection.
            UpdateTimeline();
        }

        private void BrowseController_BrowseTimeChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BrowseController.TimeEventArgs e)
        {
            // Forwards each browse-time change as PlaybackTimeChanged with null event arguments.
            PlaybackTimeChanged(this, null);
        }

        private void InitializeWorkroom(VideoOS.RemoteClient.Application.Controllers.Workroom.IEmbeddedWorkroom workroom)
        {
            // The view is cleared before the handlers are attached, so events from this reset do
            // not reach this control.
            workroom.ViewSelector.SetSelectedView(null, false, VideoOS.RemoteClient.Application.Controllers.SelectionSetterLevel.Window);

            workroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;
            workroom.BrowseController.BrowseTimeChangedEvent += BrowseController_BrowseTimeChangedEvent;

            _contentGrid = new VideoOS.RemoteClient.Application.UI.Content.Grid.ContentGrid(workroom);
            // _viewGrid and _timelineGrid come from the XAML part of this class.
            _viewGrid.Children.Add(_contentGrid.WpfControl);
            _embeddedViewTimeline = new VideoOS.RemoteClient.Application.UI.Timeline.EmbeddedViewTimeline();
            _embeddedViewTimeline.Init(workroom);
            _timelineGrid.Children.Add(_embeddedViewTimeline);
        }

        private void CloseWorkroom(VideoOS.RemoteClient.Application.Controllers.Workroom.IEmbeddedWorkroom workroom)
        {
            // Handlers are removed first, so clearing the view below does not call back into
            // UpdateTimeline or SelectedCamera while the components are being closed.
            workroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
            workroom.BrowseController.BrowseTimeChangedEvent -= BrowseController_BrowseTimeChangedEvent;

            workroom.ViewSelector.SetSelectedView(null, false, VideoOS.RemoteClient.Application.Controllers.SelectionSetterLevel.Window);
            _viewGrid.Children.Clear();
            _timelineGrid.Children.Clear();

            _contentGrid.Close();
            _contentGrid.Dispose();
            // The timeline's camera set is emptied before it is closed.
            _embeddedViewTimeline.SetCameras(Guid.Empty, new Guid[0]);
            _embeddedViewTimeline.Close();
        }

        private void SetViewSelection()
        {
            VideoOS.RemoteClient.Application.Data.Configuration.View newView = null;
            // An empty camera list leaves newView null, which clears the workroom's selected view.
            if (_cameraIds.Any())
            {
                // The view is created from the ObjectIds only, in list order, so its items follow
                // the order of Cameras.
                newView = Application.ControllerManager.MultiWindowController.CreateView(_cameraIds.Select(c => c.ObjectId).ToList(), false);
            }

            SelectedWorkroom.ViewSelector.SetSelectedView(newView, false, VideoOS.RemoteClient.Application.Controllers.SelectionSetterLevel.Window);
            // The first item is requested, and AutoSelectFirstCamera is passed along with it.
            if (newView?.ViewItems.Count > 0)
            {
                SelectedWorkroom.ViewSelector.RequestViewItemSelectionChange(newView.ViewItems[0] as VideoOS.RemoteClient.Application.Data.Configuration.ViewItemBase, true,
                    AutoSelectFirstCamera, true);
            }
        }

        private void UpdateTimeline()
        {
            // In playback the timeline is given every listed camera plus the selected item's
            // camera, or Guid.Empty if the selected item is not a camera; otherwise it is emptied
            // and collapsed.
            if (SelectedWorkroom.WorkSpaceController.IsPlayback)
            {
                Guid selectedCameraId = Guid.Empty;
                var selectedViewItem = SelectedWorkroom.ViewSelector.SelectedViewItem as VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem;
                if(selectedViewItem != null)
                {
                    selectedCameraId = selectedViewItem.CameraId;
                }
                _embeddedViewTimeline.SetCameras(selectedCameraId, _cameraIds.Select(c => c.ObjectId).ToList());
                _embeddedViewTimeline.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                _embeddedViewTimeline.SetCameras(Guid.Empty, new Guid[0]);
                _embeddedViewTimeline.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        public override void SetTimelineSelection(DateTime from, DateTime to)
        {
            _embeddedViewTimeline.SetTimeSelection(from, to);
        }

        private void Dispose(bool disposing)
        {
            // _disposed is set before the workroom is closed, so a second call does nothing and
            // later Cameras assignments are ignored.
            if (!_disposed && disposing)
            {
                _disposed = true;
                // The workroom is closed before its window manager, because SelectedWorkroom is
                // reached through WindowManager.
                CloseWorkroom(SelectedWorkroom);
                Application.ControllerManager.MultiWindowController.CloseEmbeddedWindowManager(WindowManager);
            }
        }

        private bool _disposed = false;

        public void Dispose()
        {
            // Close also routes here.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
