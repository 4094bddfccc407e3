/*
 * A WinForms control that shows one camera's live preview through a WPF image viewer, hosted in an
 * ElementHost inside a docked inner panel. Init must run before the control's Load event, because
 * the Load handler builds the viewer from the camera, workroom and settings that Init stored.
 * Close undoes Init's subscription and tears the viewer down. Hover, leave and click from the
 * viewer become MouseOverStateChangedEvent and CameraClickedEvent for the owner. Connect responses
 * and application mode changes refresh the text shown when the camera lacks live or browse access.
 */
using System;
using System.Windows.Forms;
using AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Plugin.CameraNavigation.Previews.Wpf;
using VideoOS.RemoteClient.Plugin.CameraNavigation.Resources;
using VideoOS.Shared.ServerAPI;
using System.Drawing;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.Previews
{
    /// <summary>
    /// Camera image controlled by a imageviewer control.
    /// </summary>
    public class CameraPreview : UserControl
    {
        /// <summary>
        /// Raised only from the MouseOverState setter, and only when the value actually flips, so
        /// repeated hover notifications produce one event.
        /// </summary>
        public event EventHandler MouseOverStateChangedEvent;
        private void FireMouseOverStateChangedEvent()
        {
            if (MouseOverStateChangedEvent != null)
                MouseOverStateChangedEvent(this, new EventArgs());
        }
        /// <summary>
        /// Raised through BeginInvoke from the viewer's click handler, so subscribers run later on
        /// the control's thread, after that handler has returned.
        /// </summary>
        public event EventHandler CameraClickedEvent;
        private void FireCameraClickedEvent()
        {
            if (CameraClickedEvent != null)
                CameraClickedEvent(this, new EventArgs());
        }
        /// <summary>
        /// Starts as true, so a viewer created before Hidden is ever set comes up hidden;
        /// InitializeImageViewer copies this value into it.
        /// </summary>
        private bool _hidden = true;
        private int _imageQuality = 100;
        /// <summary>
        /// Copied into the view item's MainTainImageAspectRatio when the viewer is built and
        /// whenever SetPreviewParameters runs.
        /// </summary>
        private bool _maintainAspectRatio = true;
        private bool _mouseOverState;
        /// <summary>
        /// Null until the Load event runs InitializeImageViewer, and null again after
        /// CloseImageViewer. The members that use it check for null first.
        /// </summary>
        private PreviewImageViewerControl _previewImageViewerControl;
        private Camera _camera;
        /// <summary>
        /// Set only by Init. Close and UpdateImageViewerInfoText dereference it without a check, so
        /// Init must come first.
        /// </summary>
        private IControllerManager _controllerManager;
        private IWorkroom _workroom;
        // 240's preview image viewer is a WPF panel, hosted here.
        private System.Windows.Forms.Integration.ElementHost _previewImageViewerHost;
        private int _frameRate;
        private System.ComponentModel.IContainer components = null;
        private Panel _imageViewerPanel;

        /// <summary>
        /// Builds only the inner panel and hooks Load. The image viewer does not exist until the
        /// control loads.
        /// </summary>
        public CameraPreview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read-only here. The bound camera changes only through Init or ChangeCamera.
        /// </summary>
        public Camera Camera 
        {
            get { return _camera; }
        }

        /// <summary>
        /// Sets whether the image should be hidden or not.
        /// </summary>
        public bool Hidden
        {
            set
            {
                // Skips work when the value is unchanged. Without a viewer, the value is only
                // stored, and InitializeImageViewer applies it later.
                if (value != _hidden)
                {
                    _hidden = value;
                    if (_previewImageViewerControl != null)
                        _previewImageViewerControl.Hidden = _hidden;
                }
            }
        }

        /// <summary>
        /// The highlight shows because the control's 2-pixel padding leaves a frame of BackColor
        /// around the docked panel.
        /// </summary>
        public bool Highlight
        {
            set
            {
                if (value)
                    BackColor = Color.Red;
                else
                    BackColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Gets wether the mouse is hovering over the camera.
        /// </summary>
        public bool MouseOverState
        {
            get { return _mouseOverState; }
            private set
            {
                if (value != _mouseOverState)
                {
                    _mouseOverState = value;
                    FireMouseOverStateChangedEvent();
                }
            }
        }

        /// <summary>
        /// Initializes the control, binds it to a camera.
        /// </summary>
        internal void Init(IControllerManager controllerManager, IWorkroom workroom, Camera camera, int frameRate, int imageQuality, bool maintainAspectRatio)
        {
            _controllerManager = controllerManager;
            _workroom = workroom;
            _camera = camera;
            _frameRate = frameRate;
            _imageQuality = imageQuality;
            _maintainAspectRatio = maintainAspectRatio;
            // Each Init call adds one subscription to the application mode event. Close removes
            // one.
            _controllerManager.ApplicationController.ApplicationModeChangedEvent += new ApplicationController.ApplicationModeChangedEventHandler(ApplicationController_ApplicationModeChangedEvent);
        }

        /// <summary>
        /// Sets all the preview parameters that can be set in the configuration tool.
        /// </summary>
        /// <param name="frameRate">The frame rate to use</param>
        /// <param name="imageQuality">The image quality to use</param>
        /// <param name="maintainAspectRatio">Whether to maintain aspect ratio or not</param>
        internal void SetPreviewParameters(int frameRate, int imageQuality, bool maintainAspectRatio)
        {
            _frameRate = frameRate;
            _imageQuality = imageQuality;
            _maintainAspectRatio = maintainAspectRatio;
            // Without a viewer the values are only stored. InitializeImageViewer reads
            // _maintainAspectRatio when it builds the view item.
            if (_previewImageViewerControl != null)
            {
                // 240's camera view items and image viewer take no image quality or frame rate of their own.
                _previewImageViewerControl.ViewItem.MainTainImageAspectRatio = _maintainAspectRatio;
                _previewImageViewerControl.UpdateStates();
            }
        }


        /// <summary>
        /// Changes the camera that is binded to this control.
        /// </summary>
        /// <param name="camera">Camera to bind to</param>
        internal void ChangeCamera(Camera camera)
        {
            _camera = camera;
            if (_previewImageViewerControl != null)
            {
                // The device is replaced before the Disconnect and Connect pair, so the reconnect
                // uses the new camera.
                _previewImageViewerControl.CameraDevice = camera;
                _previewImageViewerControl.Disconnect(false);
                _previewImageViewerControl.Connect();
                _previewImageViewerControl.UpdateStates();
            }
        }

        /// <summary>
        /// Closes down image viewer and releases resources.
        /// </summary>
        internal void Close()
        {
            // A new delegate instance still removes Init's handler, because delegates compare
            // equal when they have the same target and method.
            _controllerManager.ApplicationController.ApplicationModeChangedEvent -= new ApplicationController.ApplicationModeChangedEventHandler(ApplicationController_ApplicationModeChangedEvent);
            CloseImageViewer();
        }

        /// <summary>
        /// Sets the size of the control
        /// </summary>
        /// <param name="width">The new width of the control</param>
        internal void SetWidth(int width)
        {
            // The height is 75% of the width, truncated by the int cast. For example, 200 gives
            // 150, and 101 gives 75.75, which becomes 75.
            Size = new Size(width, (int)(width * 0.75));
            if (_previewImageViewerControl != null)
            {
                // The host is not docked, so it is resized by hand to match the panel. For a 200
                // by 150 control, after layout the panel, and therefore the host, is 196 by 146
                // inside the 2-pixel padding.
                _previewImageViewerHost.Size = _imageViewerPanel.Size;
            }
        }

        private void _previewImageViewerControl_MouseHoverEvent(object sender, EventArgs e)
        {
            MouseOverState = true;
        }

        private void _previewImageViewerControl_MouseLeaveEvent(object sender, EventArgs e)
        {
            MouseOverState = false;
        }

        private void _previewImageViewerControl_ClickEvent(object sender, EventArgs e)
        {
            // Do the async call
            BeginInvoke(new Action(() => FireCameraClickedEvent()));
        }

        /// <summary>
        /// A connect response can change the viewer's state, so the access text is recomputed for
        /// the current mode.
        /// </summary>
        private void _previewImageViewerControl_ImageViewerConnectResponseReceivedEvent(object sender, ConnectResponseReceivedEventArgs e)
        {
            UpdateImageViewerInfoText();
        }

        private void ApplicationController_ApplicationModeChangedEvent(object sender, ApplicationController.ApplicationModeChangedEventArgs e)
        {
            UpdateImageViewerInfoText();
        }

        /// <summary>
        /// Creates the image viewer when the control loads.
        /// </summary>
        private void CameraPreview_Load(object sender, EventArgs e)
        {
            // Requires Init to have run already: the viewer needs the workroom, and the view item
            // reads _camera.DeviceId.
            InitializeImageViewer();
        }

        /// <summary>
        /// Creates and initializes the image viewer data.
        /// </summary>
        private void InitializeImageViewer()
        {
            _previewImageViewerControl = new PreviewImageViewerControl(_workroom, false, false);
            // Turns off setup mode, smart search, mouse PTZ, the scroll wheel and middle click, so
            // the preview reacts to the mouse only through hover, leave and click.
            _previewImageViewerControl.EnableBrowseMode = true;
            _previewImageViewerControl.EnableSetupMode = false;
            _previewImageViewerControl.EnableSmartSearch = false;
            _previewImageViewerControl.EnableMouseControlledPtz = false;
            _previewImageViewerControl.EnableScrollWheel = false;
            _previewImageViewerControl.EnableMiddleButtonClick = false;
            _previewImageViewerControl.EnableRecordedImageDisplayedEvent = true;
            _previewImageViewerControl.ReceiveLiveInformationStatePackages = false;
            _previewImageViewerControl.SuppressUpdateOnMotionOnly = false;
            _previewImageViewerControl.Selected = false;
            _previewImageViewerControl.Hidden = _hidden;
            // The viewer's WPF panel is placed in an ElementHost so it can sit inside the WinForms
            // panel. Its size is copied here once and again in SetWidth.
            _previewImageViewerHost = new System.Windows.Forms.Integration.ElementHost { Child = _previewImageViewerControl.WpfPanel };
            _previewImageViewerHost.Size = _imageViewerPanel.Size;
            _imageViewerPanel.Controls.Add(_previewImageViewerHost);
            _previewImageViewerControl.ShowImageViewer = true;

            // Both the default and current camera ids are the bound camera's DeviceId, and its
            // name is recorded as the last known display name.
            VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem viewItem = new VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem();
            viewItem.DefaultCameraId = _camera.DeviceId;
            viewItem.CameraId = _camera.DeviceId;
            viewItem.LastKnownDefaultCameraDisplayName = _camera.Name;
            viewItem.UseDefaultDisplaySettings = false;
            viewItem.ShowTitlebar = true;
            // The live indicator is the viewer's in 240; its camera view items and image viewer take no image quality
            // or frame rate of their own.
            _previewImageViewerControl.EnableImageHeaderLiveIndicator = false;
            viewItem.MainTainImageAspectRatio = _maintainAspectRatio;
            viewItem.UpdateOnMotionOnly = false;

            // The device and view item must be set before Create, Initialize and Connect, which
            // run in that order.
            _previewImageViewerControl.CameraDevice = _camera;
            _previewImageViewerControl.ViewItem = viewItem;
            _previewImageViewerControl.Create(ImageViewerType.Unspecified);

            _previewImageViewerControl.Initialize();
            _previewImageViewerControl.Connect();

            // Wire up interesting events later. Initially, too much junk is happening.
            _previewImageViewerControl.RegisterEvents();
            // Each handler attached here is removed in CloseImageViewer with an equal delegate.
            _previewImageViewerControl.MouseHoverEvent += new EventHandler(_previewImageViewerControl_MouseHoverEvent);
            _previewImageViewerControl.MouseLeaveEvent += new EventHandler(_previewImageViewerControl_MouseLeaveEvent);
            _previewImageViewerControl.ClickEvent += new EventHandler(_previewImageViewerControl_ClickEvent);
            _previewImageViewerControl.ImageViewerConnectResponseReceivedEvent += _previewImageViewerControl_ImageViewerConnectResponseReceivedEvent;
        }
        
        /// <summary>
        /// Close down image viewer and release resources.
        /// </summary>
        private void CloseImageViewer()
        {
            if (_previewImageViewerControl != null)
            {
                // Teardown order: the host leaves the panel, the handlers and viewer events are
                // detached, and only then is the viewer disconnected, closed and disposed.
                _imageViewerPanel.Controls.Clear();
                _previewImageViewerControl.MouseHoverEvent -= new EventHandler(_previewImageViewerControl_MouseHoverEvent);
                _previewImageViewerControl.MouseLeaveEvent -= new EventHandler(_previewImageViewerControl_MouseLeaveEvent);
                _previewImageViewerControl.ClickEvent -= new EventHandler(_previewImageViewerControl_ClickEvent);
                _previewImageViewerControl.ImageViewerConnectResponseReceivedEvent -= _previewImageViewerControl_ImageViewerConnectResponseReceivedEvent;
                _previewImageViewerControl.UnregisterEvents();
                _previewImageViewerControl.Disconnect(true);
                _previewImageViewerControl.Close();
                _previewImageViewerControl.Dispose();
                // Clearing the field makes repeat calls here do nothing, and makes Hidden,
                // SetWidth, ChangeCamera and SetPreviewParameters skip the viewer.
                _previewImageViewerControl = null;
            }
        }

        /// <summary>
        /// Change text shown in imageviewer to visualize different states (mode)
        /// </summary>
        private void UpdateImageViewerInfoText()
        {
            // Can run before the viewer exists or after it is closed, in which case nothing
            // happens.
            if (_camera != null && _previewImageViewerControl != null)
            {
                switch (_controllerManager.ApplicationController.ApplicationMode)
                {
                    // In setup mode, and whenever the camera's access allows the current mode, the
                    // existing InfoText is left unchanged.
                    case ApplicationController.ApplicationModeType.SetupMode:
                        break;
                    case ApplicationController.ApplicationModeType.LiveMode:
                        if (!_camera.CameraAccess.Live)
                        {
                            // The camera name fills the format placeholder of the localized
                            // message.
                            _previewImageViewerControl.InfoText = string.Format(Strings.LiveNotAllowed, _camera.Name);
                        }
                        break;
                    case ApplicationController.ApplicationModeType.BrowseMode:
                        if (!_camera.CameraAccess.Browse)
                        {
                            _previewImageViewerControl.InfoText = string.Format(Strings.BrowseNotAllowed, _camera.Name);
                            break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Disposes only the components container. The image viewer and the mode subscription are
        /// released through Close.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docks the panel to fill the control inside its 2-pixel padding, and hooks Load so the
        /// viewer is built on first load.
        /// </summary>
        private void InitializeComponent()
        {
            _imageViewerPanel = new Panel();
            SuspendLayout();
            // 
            // _imageViewerPanel
            // 
            _imageViewerPanel.BackColor = Color.LightGray;
            _imageViewerPanel.Dock = DockStyle.Fill;
            _imageViewerPanel.Location = new Point(2, 2);
            _imageViewerPanel.Name = "_imageViewerPanel";
            _imageViewerPanel.Size = new Size(146, 146);
            _imageViewerPanel.TabIndex = 0;
            // 
            // CameraPreview
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_imageViewerPanel);
            Margin = new Padding(0);
            Name = "CameraPreview";
            Padding = new Padding(2);
            Load += new EventHandler(CameraPreview_Load);
            ResumeLayout(false);
        }
    }
}
