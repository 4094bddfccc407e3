/*
 * Backs one camera tile with an image viewer opened in playback mode, and exposes its panel, size
 * and background for binding. The constructor builds and connects the viewer and subscribes to
 * application mode changes. Close undoes both, and after it the setters that depend on the viewer
 * only store values. Hover and click events from the viewer become MouseOverStateChangedEvent and
 * CameraClickedEvent for the owning list. Connect responses and mode changes refresh a notice
 * shown when the user lacks access to the camera.
 */
using VideoOS.UI.Common.WPF.Annotations;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Annotations;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.UserControls;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.Previews.Wpf
{
	public partial class CameraPreviewWpf
	{
		public CameraPreviewWpf()
		{
			InitializeComponent();
		}
	}

	internal class CameraPreviewWpfViewModel : ViewModelBase
	{
		#region private items

		[NotNull]
		private readonly IControllerManager _controllerManager;

		/// <summary>
		/// Starts hidden, so a new viewer is created hidden until the owning list sets visibility.
		/// </summary>
		private bool _hidden = true;

		[NotNull]
		private IPreviewViewImageViewerControl _previewImageViewerControl;

		[NotNull]
		private Panel _previewImageViewerControlPanel;

		private bool _mouseOverState;

		private int _frameRate;
		private int _imageQuality;
		private bool _maintainAspectRatio;

		private double _gridWidth;
		private double _gridHeight;
		private Brush _gridBackgroundColor;

		#endregion private items

		public CameraPreviewWpfViewModel([NotNull] IControllerManager controllerManager, [NotNull] Camera camera, int frameRate, int imageQuality, bool maintainAspectRatio)
		{
			_controllerManager = controllerManager;
			Camera = camera;
			_frameRate = frameRate;
			_imageQuality = imageQuality;
			_maintainAspectRatio = maintainAspectRatio;
			// Close removes this subscription again.
			_controllerManager.ApplicationController.ApplicationModeChangedEvent += ApplicationController_ApplicationModeChangedEvent;
			// Needs Camera and the three settings assigned above, because the view item is built
			// from them.
			InitializeImageViewer();
		}

		public event EventHandler MouseOverStateChangedEvent;

		private void FireMouseOverStateChangedEvent()
		{
			MouseOverStateChangedEvent?.Invoke(this, new EventArgs());
		}

		public event EventHandler CameraClickedEvent;

		private void FireCameraClickedEvent()
		{
			CameraClickedEvent?.Invoke(this, new EventArgs());
		}

		[NotNull]
		public Panel PreviewImageViewerControlPanel
		{
			get => _previewImageViewerControlPanel;
			set => SetProperty(ref _previewImageViewerControlPanel, value);
		}

		public double GridWidth
		{
			get => _gridWidth;
			set => SetProperty(ref _gridWidth, value);
		}

		public double GridHeight
		{
			get => _gridHeight;
			set => SetProperty(ref _gridHeight, value);
		}

		public Brush GridBackgroundColor
		{
			get => _gridBackgroundColor;
			set => SetProperty(ref _gridBackgroundColor, value);
		}

		[NotNull]
		public Camera Camera { get; set; }

		public bool Hidden
		{
			set
			{
				// Only a real change is forwarded to the viewer. After Close there is no viewer,
				// and only the field changes.
				if (value == _hidden) return;
				_hidden = value;

				if (_previewImageViewerControl != null)
					_previewImageViewerControl.Hidden = _hidden;
			}
		}

		public bool Highlight
		{
			// Red when highlighted, transparent otherwise.
			set => GridBackgroundColor = value ? Brushes.Red : Brushes.Transparent;
		}

		public bool MouseOverState
		{
			get => _mouseOverState;
			set
			{
				if (value == _mouseOverState) return;
				_mouseOverState = value;
				FireMouseOverStateChangedEvent();
			}
		}

		internal void SetPreviewParameters(int frameRate, int imageQuality, bool maintainAspectRatio)
		{
			_frameRate = frameRate;
			_imageQuality = imageQuality;
			_maintainAspectRatio = maintainAspectRatio;

			// Settings are stored even after Close, but they are pushed only while a viewer
			// exists. UpdateStates makes the viewer apply them.
			if (_previewImageViewerControl != null)
			{
				_previewImageViewerControl.ViewItem.FrameRate = _frameRate;
				_previewImageViewerControl.ViewItem.ImageQuality = _imageQuality;
				_previewImageViewerControl.ViewItem.MainTainImageAspectRatio = _maintainAspectRatio;
				_previewImageViewerControl.UpdateStates();
			}
		}

		internal void ChangeCamera([NotNull] Camera camera)
		{
			Camera = camera;
			// Without a viewer, only the Camera property changes.
			if (_previewImageViewerControl == null) return;

			_previewImageViewerControl.CameraDevice = camera;
			// Disconnecting and connecting again makes the viewer stream from the new
			// CameraDevice.
			_previewImageViewerControl.Disconnect(false);
			_previewImageViewerControl.Connect();

			_previewImageViewerControl.UpdateStates();
		}

		internal void Close()
		{
			// Pairs with the subscription made in the constructor.
			_controllerManager.ApplicationController.ApplicationModeChangedEvent -= ApplicationController_ApplicationModeChangedEvent;
			CloseImageViewer();
		}

		internal void SetWidth(double width)
		{
			GridWidth = width;

			// (3/4): Simple math for calculating a 4:3 image width/height relation. Currently all cameras are displayed like this.
			const float twoThirds = 0.75f;
			// The cast to int truncates, so a width of 283 gives 212.25, stored as 212.
			GridHeight = (int) (width * twoThirds);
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
			// The event is raised later through the application dispatcher, not inside the
			// viewer's click handler.
			System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(FireCameraClickedEvent));
		}

		private void _previewImageViewerControl_ImageViewerConnectResponseReceivedEvent(object sender, ConnectResponseReceivedEventArgs e)
		{
			UpdateImageViewerInfoText();
		}

		private void ApplicationController_ApplicationModeChangedEvent(object sender, ApplicationController.ApplicationModeChangedEventArgs e)
		{
			UpdateImageViewerInfoText();
		}

		private void InitializeImageViewer()
		{
			// The settings below turn off PTZ, setup, smart search, wheel and middle-button input,
			// leaving a browse-only preview.
			_previewImageViewerControl = new PreviewImageViewerControl(_controllerManager, false, false)
			{
				EnableBrowseMode = true,
				EnableSetupMode = false,
				EnableSmartSearch = false,
				EnableMouseControlledPtz = false,
				EnableScrollWheel = false,
				EnableMiddleButtonClick = false,
				EnableRecordedImageDisplayedEvent = true,
				ReceiveLiveInformationStatePackages = false,
				SuppressUpdateOnMotionOnly = false,
				SetEClientMode = true,
				Selected = false,
				Hidden = _hidden
			};

			// The tile's view binds to this panel.
			PreviewImageViewerControlPanel = _previewImageViewerControl.WpfPanel;
			_previewImageViewerControl.ShowImageViewer = true;

			// The view item carries the camera identity and this tile's quality, frame rate and
			// aspect setting.
			CameraContentType.CameraViewItem viewItem = new CameraContentType.CameraViewItem
			{
				DefaultCameraId = Camera.DeviceId,
				CameraId = Camera.DeviceId,
				LastKnownDefaultCameraDisplayName = Camera.Name,
				UseDefaultDisplaySettings = false,
				ShowTitlebar = true,
				ImageQuality = _imageQuality,
				FrameRate = _frameRate,
				MainTainImageAspectRatio = _maintainAspectRatio,
				UpdateOnMotionOnly = false
			};

			_previewImageViewerControl.CameraDevice = Camera;
			_previewImageViewerControl.ViewItem = viewItem;
			// Setup order is create as a playback viewer, initialize, connect, then register
			// events. The handlers below are attached last.
			_previewImageViewerControl.Create(ImageViewerType.Playback);
			_previewImageViewerControl.Initialize();
			_previewImageViewerControl.Connect();
			_previewImageViewerControl.RegisterEvents();

			_previewImageViewerControl.MouseHoverEvent += _previewImageViewerControl_MouseHoverEvent;
			_previewImageViewerControl.MouseLeaveEvent += _previewImageViewerControl_MouseLeaveEvent;
			_previewImageViewerControl.ClickEvent += _previewImageViewerControl_ClickEvent;
			_previewImageViewerControl.ImageViewerConnectResponseReceivedEvent += _previewImageViewerControl_ImageViewerConnectResponseReceivedEvent;
		}

		private void CloseImageViewer()
		{
			if (_previewImageViewerControl == null) return;

			// Clearing the bound panel first takes the viewer out of the tile before it is torn
			// down.
			PreviewImageViewerControlPanel = null;

			_previewImageViewerControl.MouseHoverEvent -= _previewImageViewerControl_MouseHoverEvent;
			_previewImageViewerControl.MouseLeaveEvent -= _previewImageViewerControl_MouseLeaveEvent;
			_previewImageViewerControl.ClickEvent -= _previewImageViewerControl_ClickEvent;
			_previewImageViewerControl.ImageViewerConnectResponseReceivedEvent -= _previewImageViewerControl_ImageViewerConnectResponseReceivedEvent;
			// Teardown reverses setup: unregister, disconnect, close, dispose, then drop the
			// reference so later calls find null.
			_previewImageViewerControl.UnregisterEvents();
			_previewImageViewerControl.Disconnect(true);
			_previewImageViewerControl.Close();
			_previewImageViewerControl.Dispose();
			_previewImageViewerControl = null;
		}

		private void UpdateImageViewerInfoText()
		{
			if (Camera == null)
				return;

			// Only Live and Playback modes have a notice. Other modes, and cameras with access,
			// leave InfoText unchanged.
			switch (_controllerManager.ApplicationController.ApplicationMode)
			{
				case ApplicationController.ApplicationModeType.Live:
					// The format string inserts the camera name into the message.
					if (!Camera.CameraAccess.Live)
						_previewImageViewerControl.InfoText = string.Format(CultureInfo.CurrentCulture, resources.Strings.LiveNotAllowed, Camera.Name);
					break;

				case ApplicationController.ApplicationModeType.Playback:
					if (!Camera.CameraAccess.Browse)
						_previewImageViewerControl.InfoText = string.Format(CultureInfo.CurrentCulture, resources.Strings.BrowseNotAllowed, Camera.Name);
					break;
			}
		}
	}
}
