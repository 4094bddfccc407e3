/*
 * Shows the camera that is routed to one matrix window as a display-only image viewer inside a
 * view item, and keeps that viewer in step with the workspace and the view item. The camera id
 * flows from the MatrixViewItem into _cameraId. UpdateImageViewerConnection resolves it against
 * the server configuration, assigns it through the CameraDevice setter (which pushes it to the
 * viewer and refreshes the clipboard toolbar item) and calls Connect to re-create and connect the
 * viewer. Workspace state and mode events route to StartSetup, StartLive or StartBrowse, and the
 * holder on matrix window 1 also starts listening with the matrix manager. The class also drives
 * the copy-to-clipboard, send-to-smart-wall and open-smart-map toolbar items and exposes the
 * camera's related audio devices. Close must undo every event subscription made by the
 * constructor, SetUpApplicationEventListeners and Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.WorkroomManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.RemoteClient.Application.Interfaces;
using VideoOS.RemoteClient.Application.Internal.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Timeline;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.UI.Common.WPF.UIComponentControls;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.Windows;
using State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State;

namespace VideoOS.RemoteClient.Plugin.Matrix
{
    public class MatrixContentHolder : ContentHolderBase, IToolBarItemCopyToClipboardProvider, IToolBarItemSendCameraToSmartWallProvider, IRelatedToAudioDevices, IToolBarItemOpenSmartMap
    {
        /// <summary>
        /// Type icon in both WinForms and WPF form, loaded once for the whole class by the static
        /// constructor and shared by every instance through TypeImage.
        /// </summary>
        private static readonly System.Drawing.Image _imageTypeForms;
        private static readonly System.Windows.Media.Imaging.BitmapImage _imageTypeWpf;

        private IImageViewerControlWithOverlay _imageViewer;

        /// <summary>
        /// Camera the view item currently asks for; Connect and the Start* methods resolve it
        /// against the server configuration.
        /// </summary>
        protected Guid _cameraId = Guid.Empty;
        /// <summary>
        /// Camera the viewer was last connected for; UpdateImageViewerConnection compares it with
        /// _cameraId so that an unchanged, still-connected camera is not reconnected.
        /// </summary>
        protected Guid _currentCameraId = Guid.Empty;
        protected Camera _cameraDevice;

        /// <summary>
        /// Set to the formatted camera title each time a new camera is connected.
        /// </summary>
        protected string _lastKnownCameraDisplayName = "";
        /// <summary>
        /// Per-instance id handed to the matrix manager in ListenStart and Disconnect so that its
        /// subscription can be matched to this holder.
        /// </summary>
        protected Guid _subscriberID = Guid.NewGuid();

        static MatrixContentHolder()
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string resourceName = assembly.GetName().Name + ".resources.icn_Matrix_ViewItem_9x9.png";
            // Two separate manifest streams are opened for the same resource, because each image
            // type reads its own stream.
            _imageTypeForms = System.Drawing.Image.FromStream(assembly.GetManifestResourceStream(resourceName));
            _imageTypeWpf = new System.Windows.Media.Imaging.BitmapImage();
            _imageTypeWpf.BeginInit();
            _imageTypeWpf.StreamSource = assembly.GetManifestResourceStream(resourceName);
            _imageTypeWpf.EndInit();
            // Freezing makes the shared WPF bitmap read-only, so every instance and thread can use
            // it.
            _imageTypeWpf.Freeze();
        }

        /// <summary>
        /// Wires listeners first, then builds a viewer with browsing but no setup, PTZ, scroll
        /// wheel, middle click or smart search, attaches it to the overlay, and only then resolves
        /// the camera.
        /// </summary>
        public MatrixContentHolder(ViewItemBase viewItem, VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom workroom)
            : base(viewItem, workroom, new ImageViewerOverlayContentHolderWpf())
        {
            SetUpApplicationEventListeners();

            //force use of the new video renderer since legacy renderer will not refresh the image when CameraId is changed
            CameraViewItem cameraViewItem = _viewItem as CameraViewItem;
            if (cameraViewItem != null)
            {
                cameraViewItem.UseImprovedVideoRendererOption = true;
            }

            _uiComponentControl.Control.MouseDown += _uiComponentControl_MouseDown;

            // All mouse-driven interaction is switched off below, so a mouse press reaches
            // _uiComponentControl_MouseDown only as a click or double click.
            _imageViewer = new ImageViewerControlWithOverlay(_workroom, false, false, true);
            _imageViewer.EnableBrowseMode = true;
            _imageViewer.EnableSetupMode = false;
            _imageViewer.ReceiveLiveInformationStatePackages = false;
            _imageViewer.SuppressUpdateOnMotionOnly = true;
            _imageViewer.EnableRecordedImageDisplayedEvent = false;
            _imageViewer.EnableSmartSearch = false;
            _imageViewer.EnableMouseControlledPtz = false;
            _imageViewer.EnableScrollWheel = false;
            _imageViewer.EnableMiddleButtonClick = false;

            _uiComponentControl.SetContent(_imageViewer.WpfPanel, "MatrixViewItem");
            ((ImageViewerOverlayContentHolderWpf)ContentHolderControl).SetOverlayImageViewerControl(_imageViewer);
            // The property setters on this class forward only later changes, so the current state
            // is copied onto the new viewer here.
            _imageViewer.Selected = _selected;
            _imageViewer.Hidden = Hidden;
            _imageViewer.CameraDevice = _cameraDevice;
            _imageViewer.ViewItem = _viewItem as CameraViewItem;

            // Subscribes only when the workspace is in normal live or playback and this item uses
            // matrix window 1.
            if (IsActiveMode && (_viewItem as MatrixViewItem).MatrixWindow == 1)
            {
                MatrixManager.GetMatrixManager().ListenStart(_subscriberID, _workroom);
            }

            // Reads the camera id from the view item, connects if the camera exists, then sets the
            // initial toolbar states.
            UpdateCameraId();
            ToolBarItemCopyToClipboardProviderUpdate();
            ToolbarItemOpenSmartMapProviderUpdate();

            // Removed again in RemoveApplicationEventListeners, which Close calls.
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            _workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;

            ShowType(CameraContentHolder.ResolveShowTypeIcon((CameraViewItem)_viewItem));

            // When there is no video wall with monitors, the send-to-smart-wall state is left
            // unchanged here.
            if (_controllerManager.ApplicationController.VideoWallManager.HasVideoWallAndMonitors)
            {
                _toolBarItemSendCameraToSmartWall.State = State.Enabled;
            }

            TypeImage(_imageTypeForms, _imageTypeWpf);
        }

        public override bool Selectable => true;

        /// <summary>
        /// Selected always forwards to the viewer, while Maximized and Hidden forward only when the
        /// value actually changes.
        /// </summary>
        public override bool Selected
        {
            set
            {
                base.Selected = value;
                _imageViewer.Selected = value;
            }
        }

        public override bool Maximized
        {
            set
            {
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
                if (Hidden != value)
                {
                    base.Hidden = value;
                    _imageViewer.Hidden = value;
                }
            }
        }

        /// <summary>
        /// The setter keeps the viewer's camera and the clipboard item's state in step; assigning
        /// null also refreshes the item, which then becomes disabled.
        /// </summary>
        protected Camera CameraDevice
        {
            get
            {
                return _cameraDevice;
            }
            set
            {
                _cameraDevice = value;
                _imageViewer.CameraDevice = value;
                ToolBarItemCopyToClipboardProviderUpdate();
            }
        }

        /// <summary>
        /// True only in the normal workspace state while live or playback; setup mode always gives
        /// false.
        /// </summary>
        private bool IsActiveMode => _workroom.WorkSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Normal &&
                                     (_workroom.WorkSpaceController.IsLive || _workroom.WorkSpaceController.IsPlayback);

        /// <summary>
        /// Guid.Empty when no camera is resolved, for example after StartSetup or when the camera
        /// id is unknown to the server.
        /// </summary>
        public override Guid ActiveCameraId
        {
            get
            {
                if (CameraDevice != null)
                {
                    return CameraDevice.DeviceId;
                }
                else
                {
                    return Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Passes modeChange true to StartLive and StartBrowse, so window 1 re-subscribes and the
        /// camera id is read again from the view item.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceStateEventArgs e)
        {
            if (_workroom.WorkSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup)
            {
                StartSetup();
            }
            else if (_workroom.WorkSpaceController.IsLive)
            {
                StartLive(true);
            }
            else if (_workroom.WorkSpaceController.IsPlayback)
            {
                StartBrowse(true);
            }

            ToolBarItemCopyToClipboardProviderUpdate();
            ToolbarItemOpenSmartMapProviderUpdate();
        }

        /// <summary>
        /// Acts only in the normal state, and of the toolbar items it refreshes only the
        /// copy-to-clipboard one.
        /// </summary>
        private void WorkSpaceController_WorkSpaceModeChanged(object sender, VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceModeChangeEventArgs e)
        {
            if (_workroom.WorkSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Normal)
            {
                if (_workroom.WorkSpaceController.IsLive)
                {
                    StartLive(true);
                }
                else if (_workroom.WorkSpaceController.IsPlayback)
                {
                    StartBrowse(true);
                }
            }
            ToolBarItemCopyToClipboardProviderUpdate();
        }

        /// <summary>
        /// A ConnectionGranted of 0 returns at once. Otherwise the current mode is re-applied with
        /// modeChange false, which updates only whether video is shown and the info text, without
        /// re-subscribing or re-reading the camera id.
        /// </summary>
        private void _imageViewer_ImageViewerConnectResponseReceivedEvent(object sender, ConnectResponseReceivedEventArgs e)
        {
            if (e.ConnectionGranted == 0)
            {
                return;
            }

            if (_workroom.WorkSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup)
            {
                StartSetup();
            }
            else if (_workroom.WorkSpaceController.IsLive)
            {
                StartLive(false);
            }
            else if (_workroom.WorkSpaceController.IsPlayback)
            {
                StartBrowse(false);
            }
        }

        private void CameraContentHolder_ContextChangedEvent(object sender, EventArgs e)
        {
            ShowType(CameraContentHolder.ResolveShowTypeIcon((CameraViewItem)_viewItem));
        }

        private void viewItem_PropertyChangedEvent(object sender, EventArgs e)
        {
            // Placeholder text is the localized "not available" string formatted with the product
            // name, followed by ":" and the window number; for window 3 it ends in ":3".
            _imageViewer.InfoText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Plugin.Matrix.resources.Strings.CameraNotAvailable, OemResourceController.Instance.MatrixProductNameString) + ":" + ((MatrixViewItem)_viewItem).MatrixWindow.ToString();
            // The new camera id is taken from the sender only in an active mode; in setup the
            // placeholder text stays.
            if (IsActiveMode && sender is MatrixViewItem)
            {
                _cameraId = ((MatrixViewItem)sender).CameraId;
                UpdateImageViewerConnection();
            }
            if (_imageViewer != null)
            {
                _imageViewer.UpdateStates();
            }
            ToolBarItemCopyToClipboardProviderUpdate();
            ToolbarItemOpenSmartMapProviderUpdate();
        }

        /// <summary>
        /// Any change to the view group makes the matrix manager check its configuration again for
        /// this workroom.
        /// </summary>
        private void ViewGroupModified(object sender, EventArgs e)
        {
            MatrixManager.GetMatrixManager().CheckMatrixConfiguration(_workroom);
        }

        private void OptionManager_OptionChanged(object sender, Application.Data.Options.OptionChangedEventArgs e)
        {
            if (e.HasOptionChanged(VideoOS.Common.SharedComponent.Options.OptionId.ShowTitlebars))
            {
                ShowType(CameraContentHolder.ResolveShowTypeIcon((CameraViewItem)_viewItem));
            }
        }
        /// <summary>
        /// ClickCount 1 raises a click; 2 or more raises a double click, so a rapid third press
        /// (ClickCount 3) raises another double click.
        /// </summary>
        private void _uiComponentControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1)
            {
                FireClickEvent();
            }
            else if (e.ClickCount > 1)
            {
                FireDoubleClickEvent();
            }
        }

        /// <summary>
        /// A matrix window of 0 counts as unassigned and is replaced with the next unused window
        /// from the matrix manager. Video stays hidden until Connect finds a camera.
        /// </summary>
        public override void Init(string state)
        {
            if (((MatrixViewItem)_viewItem).MatrixWindow == 0)
            {
                ((MatrixViewItem)_viewItem).MatrixWindow = MatrixManager.GetMatrixManager().NextUnusedWindow(_workroom);
            }
            _imageViewer.InfoText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Plugin.Matrix.resources.Strings.CameraNotAvailable, OemResourceController.Instance.MatrixProductNameString) + ":" + ((MatrixViewItem)_viewItem).MatrixWindow.ToString();
            SetVideoShown(false);

            // Unsubscribed in Close.
            _imageViewer.ImageViewerConnectResponseReceivedEvent += _imageViewer_ImageViewerConnectResponseReceivedEvent;
        }

        /// <summary>
        /// Stops the viewer before releasing the matrix subscription for window 1, unhooks every
        /// handler, and detaches the viewer from the overlay before disposing it, with base.Close
        /// last.
        /// </summary>
        public override void Close()
        {
            ImageViewerDisconnect();
            ImageViewerClose();
            if (((MatrixViewItem)_viewItem).MatrixWindow == 1)
            {
                MatrixManager.GetMatrixManager().Disconnect(_subscriberID, (MatrixViewItem)_viewItem);
            }

            RemoveApplicationEventListeners();

            _uiComponentControl.Control.MouseDown -= _uiComponentControl_MouseDown;
            _imageViewer.ImageViewerConnectResponseReceivedEvent -= _imageViewer_ImageViewerConnectResponseReceivedEvent;
            ((ImageViewerOverlayContentHolderWpf)ContentHolderControl).SetOverlayImageViewerControl(null);
            _imageViewer.Dispose();

            base.Close();
        }

        private void SetVideoShown(bool show)
        {
            ((ImageViewerOverlayContentHolderWpf)ContentHolderControl).SetVideoShown(show);
        }

        private void SetUpApplicationEventListeners()
        {
            _viewItem.PropertyChangedEvent += viewItem_PropertyChangedEvent;
            ((CameraViewItem)_viewItem).ContextChangedEvent += CameraContentHolder_ContextChangedEvent;
            _controllerManager.ApplicationController.ViewGroupModifiedEvent += ViewGroupModified;
            _controllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
        }

        private void RemoveApplicationEventListeners()
        {
            _viewItem.PropertyChangedEvent -= viewItem_PropertyChangedEvent;
            ((CameraViewItem)_viewItem).ContextChangedEvent -= CameraContentHolder_ContextChangedEvent;
            _controllerManager.ApplicationController.ViewGroupModifiedEvent -= ViewGroupModified;
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            _workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
            _controllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
        }

        /// <summary>
        /// Shows the placeholder first, so it stays up when the mode is inactive or the camera is
        /// not found. The camera is cleared and resolved again from _cameraId, and the viewer is
        /// initialized and connected only when that succeeds.
        /// </summary>
        protected void Connect()
        {
            SetVideoShown(false);
            _imageViewer.InfoText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Plugin.Matrix.resources.Strings.CameraNotAvailable, OemResourceController.Instance.MatrixProductNameString) + ":" + ((MatrixViewItem)_viewItem).MatrixWindow.ToString();
            if (IsActiveMode)
            {
                CameraDevice = null;
                if (_controllerManager.ApplicationController.SystemInformation != null)
                {
                    Guid cameraId = _cameraId;
                    CameraDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
                }
                if (CameraDevice != null)
                {
                    SetVideoShown(true);
                    ImageViewerInit();
                    ImageViewerConnect();
                }
            }
        }

        /// <summary>
        /// When the mode changes, window 1 starts listening and the camera id is re-read. Video is
        /// then shown only if the camera exists and has live access; without live access the
        /// LiveNotAllowed text replaces the video.
        /// </summary>
        protected void StartLive(bool modeChange)
        {
            if (modeChange)
            {
                if ((_viewItem as MatrixViewItem).MatrixWindow == 1)
                {
                    MatrixManager.GetMatrixManager().ListenStart(_subscriberID, _workroom);
                }
                UpdateCameraId();
            }

            // The check looks the camera up by _cameraId, while the access check below uses
            // CameraDevice.
            if (_controllerManager.ApplicationController.SystemInformation != null && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId) != null)
            {
                if (!CameraDevice.CameraAccess.Live)
                {
                    SetVideoShown(false);
                    _imageViewer.InfoText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Plugin.Matrix.resources.Strings.LiveNotAllowed, string.Empty);
                }
                else
                {
                    SetVideoShown(true);
                }
            }
            else
            {
                SetVideoShown(false);
                _imageViewer.InfoText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Plugin.Matrix.resources.Strings.CameraNotAvailable, OemResourceController.Instance.MatrixProductNameString) + ":" + ((MatrixViewItem)_viewItem).MatrixWindow.ToString();
            }
        }

        /// <summary>
        /// When the mode changes, window 1 starts listening and also stops live for this item.
        /// Video is shown exactly when the camera exists in the configuration; no access right is
        /// checked here.
        /// </summary>
        protected void StartBrowse(bool modeChange)
        {
            if (modeChange)
            {
                if (((MatrixViewItem)_viewItem).MatrixWindow == 1)
                {
                    MatrixManager.GetMatrixManager().ListenStart(_subscriberID, _workroom);
                    MatrixManager.GetMatrixManager().LiveStop((MatrixViewItem)_viewItem);
                }
                UpdateCameraId();
            }

            bool cameraAvailable = _controllerManager.ApplicationController.SystemInformation != null &&
                 _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId) != null;

            SetVideoShown(cameraAvailable);
        }

        /// <summary>
        /// Stops live for the item, disconnects and closes the viewer, and clears both ids so the
        /// next UpdateImageViewerConnection treats any camera as new. An unassigned window gets
        /// one, and both toolbar items are refreshed.
        /// </summary>
        protected void StartSetup()
        {
            MatrixManager.GetMatrixManager().LiveStop((MatrixViewItem)_viewItem);
            if (_imageViewer != null)
            {
                ImageViewerDisconnect();
                ImageViewerClose();
                _currentCameraId = Guid.Empty;
                _cameraId = Guid.Empty;
            }
            SetVideoShown(false);
            if (((MatrixViewItem)_viewItem).MatrixWindow == 0)
            {
                ((MatrixViewItem)_viewItem).MatrixWindow = MatrixManager.GetMatrixManager().NextUnusedWindow(_workroom);
            }
            _imageViewer.InfoText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Plugin.Matrix.resources.Strings.CameraNotAvailable, OemResourceController.Instance.MatrixProductNameString) + ":" + ((MatrixViewItem)_viewItem).MatrixWindow.ToString();
            ToolBarItemCopyToClipboardProviderUpdate();
            ToolbarItemOpenSmartMapProviderUpdate();
        }

        /// <summary>
        /// Copies the view item's camera id, (re)connects if needed, refreshes the viewer's state
        /// display and both toolbar items.
        /// </summary>
        protected void UpdateCameraId()
        {
            _cameraId = ((MatrixViewItem)_viewItem).CameraId;
            UpdateImageViewerConnection();
            if (_imageViewer != null)
            {
                _imageViewer.UpdateStates();
            }
            ToolBarItemCopyToClipboardProviderUpdate();
            ToolbarItemOpenSmartMapProviderUpdate();
        }

        /// <summary>
        /// An empty id tears the viewer down and forgets the current camera. Otherwise the camera
        /// is resolved, and a null SystemInformation or an unknown id leaves everything unchanged.
        /// </summary>
        protected void UpdateImageViewerConnection()
        {
            if (_imageViewer != null && _cameraId == Guid.Empty)
            {
                ImageViewerDisconnect();
                ImageViewerClose();
                _currentCameraId = Guid.Empty;
            }
            else
            {
                Camera camera = _controllerManager.ApplicationController.SystemInformation?.ServerConfiguration.GetCamera(_cameraId);
                if (camera != null)
                {
                    // Reconnects when the camera differs or the viewer has dropped its connection;
                    // for example, the same id on a connected viewer does nothing.
                    if (!_cameraId.Equals(_currentCameraId) || !_imageViewer.IsConnected)
                    {
                        _currentCameraId = _cameraId;
                        if (_imageViewer != null)
                        {
                            ImageViewerDisconnect();
                            ImageViewerClose();
                        }
                        // Set before Connect so that the title below can use the camera name;
                        // Connect then resolves the camera again from _cameraId.
                        CameraDevice = camera;
                        // Uses the invariant culture, while the info text uses the current
                        // culture.
                        _lastKnownCameraDisplayName = string.Format(System.Globalization.CultureInfo.InvariantCulture, Plugin.Matrix.resources.Strings.CameraTitle, OemResourceController.Instance.MatrixProductNameString, CameraDevice.Name);
                        Connect();
                    }
                }
            }
        }

        /// <summary>
        /// Creates the viewer as the matrix type, initializes it, then attaches it to the overlay
        /// again; called by Connect only after a camera was found.
        /// </summary>
        protected void ImageViewerInit()
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.Create(ImageViewerType.MatrixViewItem);
            _imageViewer.Initialize();
            ((ImageViewerOverlayContentHolderWpf)ContentHolderControl).SetOverlayImageViewerControl(_imageViewer);
        }

        /// <summary>
        /// Close, Connect and Disconnect wrappers do nothing when the viewer is null.
        /// </summary>
        protected void ImageViewerClose()
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.Close();
        }

        protected void ImageViewerConnect()
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.Connect();
        }

        protected void ImageViewerDisconnect()
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.Disconnect(false);
        }

        private ToolbarItemBase _toolBarItemCopyToClipboard;

        /// <summary>
        /// Assigns Action rather than adding to it, so calling this again replaces the previous
        /// handler.
        /// </summary>
        public void CopyToClipboardSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemCopyToClipboard = toolBarItem;
            _toolBarItemCopyToClipboard.Action = () =>
            {
                ToolBarItemCopyToClipboardProviderAction();
            };
        }

        /// <summary>
        /// Does nothing without a viewer. A null bitmap, or any exception from the clipboard,
        /// leaves the flag set and shows the error box; the bitmap is disposed when the using block
        /// ends, after SetImage.
        /// </summary>
        private void ToolBarItemCopyToClipboardProviderAction()
        {
            if(_imageViewer != null)
            {
                bool noClipboardDataWasSet = true;

                using (System.Drawing.Bitmap bitmap = _imageViewer.GetCurrentDisplayedImageAsBitmap(true))
                {
                    if (bitmap != null)
                    {
                        try
                        {
                            System.Windows.Forms.Clipboard.SetImage(bitmap);
                            noClipboardDataWasSet = false;
                        }
                        catch (Exception)
                        {
                            //Intentionally empty
                        }

                    }
                }

                if (noClipboardDataWasSet)
                {
                    WpfMessageBox.Show(WpfControl, Plugin.Matrix.resources.Strings.FailedToCopyImageFromImageViewerText,
                            Plugin.Matrix.resources.Strings.FailedToCopyImageFromImageViewerTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Outside the normal workspace state the item is disabled. With no camera it is only shown
        /// (disabled). In playback it needs browse rights; in live it is always enabled.
        /// </summary>
        private void ToolBarItemCopyToClipboardProviderUpdate()
        {
            if (_workroom.WorkSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Normal)
            {
                if (_cameraDevice != null)
                {
                    if (_workroom.WorkSpaceController.IsPlayback)
                    {
                        if (!_cameraDevice.CameraAccess.Browse)
                        {
                            _toolBarItemCopyToClipboard.State = State.Disabled;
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
                    _toolBarItemCopyToClipboard.State = State.Disabled;
                }
            }
            else
            {
                _toolBarItemCopyToClipboard.State = State.Disabled;
            }
        }

        /// <summary>
        /// Set by SendCameraToSmartWallSetToolBarItem; the constructor enables it when a video wall
        /// with monitors exists.
        /// </summary>
        private ToolBarItemSendCameraToSmartWall _toolBarItemSendCameraToSmartWall;

        public void SendCameraToSmartWallSetToolBarItem(ToolBarItemSendCameraToSmartWall toolBarItem)
        {
            _toolBarItemSendCameraToSmartWall = toolBarItem;
        }

        /// <summary>
        /// Builds the submenu only when its root is shown, passing null and this view item.
        /// </summary>
        public void SendCameraToSmartWallSubitemsRootShown()
        {
            _toolBarItemSendCameraToSmartWall.BuildSubItems(null, _viewItem);
        }

        private ToolbarItemBase _toolBarItemOpenSmartMap;
        /// <summary>
        /// Adds with +=, so each call on the same item adds another handler.
        /// </summary>
        public void OpenSmartMapSetToolBarItem(ToolbarItemBase toolBarItem)
        {
            _toolBarItemOpenSmartMap = toolBarItem;
            _toolBarItemOpenSmartMap.Action += ToolBarItemOpenSmartMapProviderAction;
        }

        /// <summary>
        /// Skipped until a toolbar item is set. Enabled only in the normal state with a camera
        /// whose map point is not empty.
        /// </summary>
        private void ToolbarItemOpenSmartMapProviderUpdate()
        {
            if (_toolBarItemOpenSmartMap != null)
            {
                _toolBarItemOpenSmartMap.State = _cameraDevice != null && !_cameraDevice.GisPoint.IsPointEmpty && _workroom.WorkSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Normal ? State.Enabled : State.Disabled;
            }
        }

        private void ToolBarItemOpenSmartMapProviderAction()
        {
            // Passes the current camera and this class's name to the action manager.
            ActionsManager.Invoke(typeof(ShowDevicePositionOnSmartMapInNewTabAction), _cameraDevice, nameof(MatrixContentHolder));
        }

        /// <summary>
        /// Recomputed from the current camera on each read; the Active* properties return the same
        /// lists.
        /// </summary>
        public IReadOnlyCollection<Microphone> RelatedMicrophones => GetCameraRelatedMicrophones();
        public IReadOnlyCollection<Speaker> RelatedSpeakers => GetCameraRelatedSpeakers();

        public IReadOnlyCollection<Microphone> ActiveRelatedMicrophones => RelatedMicrophones;
        public IReadOnlyCollection<Speaker> ActiveRelatedSpeakers => RelatedSpeakers;

        /// <summary>
        /// Without a camera this gives an empty read-only list, so callers never get null. ToList
        /// takes a snapshot of the related devices.
        /// </summary>
        private IReadOnlyCollection<Microphone> GetCameraRelatedMicrophones()
        {
            return _cameraDevice
                    ?.RelatedDevices
                    .OfType<Microphone>()
                    .ToList()
                    .AsReadOnly()
                     ?? new List<Microphone>().AsReadOnly();
        }

        private IReadOnlyCollection<Speaker> GetCameraRelatedSpeakers()
        {
            return _cameraDevice
                    ?.RelatedDevices
                    .OfType<Speaker>()
                    .ToList()
                    .AsReadOnly()
                     ?? new List<Speaker>().AsReadOnly();
        }
    }
}
