using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using VideoOS.LPR.Common.Domain;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
	/// <summary>
	/// This UserControl connects to a live camera feed. It contains functionality to visually look through the
	/// image cache to get exact the right image the user is looking for.
	/// </summary>
	public partial class SelectSnapshotUserControl
	{
		/// <summary>
		/// Upper bound on frames available for stepping in select mode. Integer division gives 11 /
		/// 2 + 1 = 6 frames kept before pausing, leaving room for 5 more frames after the pause.
		/// </summary>
		private const int SNAPSHOT_IMAGE_COUNT = 11;

		/// <summary>
		/// Starts with an empty delegate so the event can be raised without a null check, even when
		/// nobody has subscribed.
		/// </summary>
		private EventHandler __currentSnapshotChanged = delegate
		{ };

		/// <summary>Raised when the <see cref="CurrentSnapshot" /> property value changed.</summary>
		public event EventHandler CurrentSnapshotChanged
		{
			add { __currentSnapshotChanged += value; }
			remove { __currentSnapshotChanged -= value; }
		}

		private EventHandler __isCaptureModeChanged = delegate { };

		public event EventHandler IsCaptureModeChanged
		{
			add { __isCaptureModeChanged += value; }
			remove { __isCaptureModeChanged -= value; }
		}

		private readonly Item _cameraItem;
		private LiveVideoUserControl _liveVideoUserControl;

		private JpegImageData __currentSnapshot;

		/// <summary>
		/// Raises CurrentSnapshotChanged only on an actual reference change, so setting the same
		/// frame twice is silent.
		/// </summary>
		internal JpegImageData CurrentSnapshot
		{
			get { return __currentSnapshot; }
			private set
			{
				if (value != __currentSnapshot)
				{
					__currentSnapshot = value;
					__currentSnapshotChanged(this, EventArgs.Empty);
				}
			}
		}

		private readonly List<JpegImageData> _imageCache = new List<JpegImageData>();
		private List<JpegImageData> _snapShotImages = new List<JpegImageData>();

		/// <summary>
		/// Gets and sets the maximum width for the preview and snapshot image.
		/// </summary>
		public double ImageMaxWidth { get; set; }

		/// <summary>
		/// Gets and sets the maximum height for the preview and snapshot image.
		/// </summary>
		public double ImageMaxHeight { get; set; }

		private bool __isCaptureMode = true;

		/// <summary>
		/// True in connecting and capture mode, false in select mode; the change event fires only
		/// when the value flips.
		/// </summary>
		public bool IsCaptureMode
		{
			get { return __isCaptureMode; }
			set
			{
				if (__isCaptureMode != value)
				{
					__isCaptureMode = value;
					__isCaptureModeChanged(this, new EventArgs());
				}
			}
		}

		public SelectSnapshotUserControl(Item cameraItem)
			: base()
		{
			InitializeComponent();

			_cameraItem = cameraItem;
		}

		/// <summary>
		/// Configures the state of the UserControl to select a snapshot from the cached frames.
		/// </summary>
		public void SetSelectMode()
		{
			EnterSelectMode(true);
		}

		private void SelectSnapshotUserControl_OnLoaded(object sender, RoutedEventArgs e)
		{
			// We start in connecting mode. When we receive the first frame we leave the connecting mode and enter capture mode.
			_buttonGrid.IsEnabled = false;

			// A camera whose "Enabled" property is "No" never gets a live video control, so the
			// control stays in connecting mode showing the disabled message and the buttons stay
			// disabled.
			if (_cameraItem.Properties != null && _cameraItem.Properties.ContainsKey("Enabled"))
			{
				var isCameraEnabled = _cameraItem.Properties["Enabled"];
				if (isCameraEnabled != null && isCameraEnabled == "No")
				{
					_connectingTextBlock.Text = string.Format(CultureInfo.InvariantCulture, Strings.SelectSnapshotUserControl_CameraDisabled, _cameraItem.Name);
					return;
				}
			}

			_liveVideoUserControl = new LiveVideoUserControl();
			_liveVideoUserControl.FrameReceivedEvent += _liveVideoUserControl_FrameReceivedEvent;
			_liveVideoUserControl.ConnectionLostEvent += _liveVideoUserControl_ConnectionLostEvent;

			_liveVideoUserControl.BackColor = System.Drawing.Color.Black;
			_liveVideoUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
			_previewWindowsFormsHost.Child = _liveVideoUserControl;

			_liveVideoUserControl.Connect(_cameraItem);

			_connectingTextBlock.Text = string.Format(CultureInfo.InvariantCulture, Strings.SelectSnapshotUserControl_CameraConnecting, _cameraItem.Name);
		}

		/// <summary>
		/// Unhooks the handlers before disconnecting so that no frame or connection-lost callback
		/// reaches a disposed host. The host is disposed here, so this instance cannot be loaded
		/// again.
		/// </summary>
		private void SelectSnapshotUserControl_OnUnloaded(object sender, RoutedEventArgs e)
		{
			if (_liveVideoUserControl != null)
			{
				_liveVideoUserControl.FrameReceivedEvent -= _liveVideoUserControl_FrameReceivedEvent;
				_liveVideoUserControl.ConnectionLostEvent -= _liveVideoUserControl_ConnectionLostEvent;

				_liveVideoUserControl.Disconnect();
				_liveVideoUserControl.Dispose();
				_liveVideoUserControl = null;
			}

			_previewWindowsFormsHost.Child = null;
			_previewWindowsFormsHost.Dispose();
			_previewWindowsFormsHost = null;

			_imageCache.Clear();
			_snapShotImages.Clear();
			CurrentSnapshot = null;
		}

		private void _liveVideoUserControl_FrameReceivedEvent(object sender, JpegImageData jpegImageData)
		{
			// The first frame is what moves the control out of connecting mode, so navigation
			// becomes usable only once video actually arrives.
			_buttonGrid.IsEnabled = true;

			// Sizes the host and the snapshot image once, from the first frame's dimensions, while
			// the host has not been laid out yet. Both are given the same size so that paused
			// frames line up with the live view.
			if (_previewWindowsFormsHost.ActualHeight == 0)
			{
				var imageSize = CalculateImageSize(new Size(jpegImageData.Size.Width, jpegImageData.Size.Height));

				_previewWindowsFormsHost.Width = imageSize.Width;
				_previewWindowsFormsHost.Height = imageSize.Height;

				_snapshotImage.Width = imageSize.Width;
				_snapshotImage.Height = imageSize.Height;
			}

			// Leaves connecting mode on the first frame, and again after a connection loss. It
			// does not leave select mode, because IsCaptureMode is false there.
			if (IsCaptureMode && _captureModeGrid.Visibility != Visibility.Visible)
			{
				EnterCaptureMode();
			}

			if (_liveVideoUserControl != null)
			{
				_previewWindowsFormsHost.Visibility = Visibility.Visible;

				_imageCache.Add(jpegImageData);
				// Rolling buffer of the 6 most recent frames; the oldest is dropped first.
				if (_imageCache.Count > SNAPSHOT_IMAGE_COUNT / 2 + 1)
					_imageCache.RemoveAt(0);

				// A non-empty list means select mode is active, since entering capture or
				// connecting mode resets it. Frames keep arriving after a pause until the list
				// holds 11, so the user can step forward past the paused frame.
				if (_snapShotImages.Count > 0)
				{
					// We got a new frame during select mode. Add them to the list.
					if (_snapShotImages.Count < SNAPSHOT_IMAGE_COUNT)
					{
						_snapShotImages.Add(jpegImageData);
						UpdateSnapshotImageNavigationButtons();
					}
				}

				if (_captureModeGrid.Visibility == Visibility.Visible)
				{
					// Keep the latest frame as snapshot in capture mode.
					SetSnapshotImage(jpegImageData);
				}
			}
		}

		/// <summary>
		/// The connection to the live camera fails.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _liveVideoUserControl_ConnectionLostEvent(object sender, EventArgs e)
		{
			// Any cached frames belong to the lost stream and must not be offered for selection.
			_imageCache.Clear();
			_snapShotImages.Clear();
			SetSnapshotImage(null);
			EnterConnectingMode();
		}

		private void _pauseButton_OnClick(object sender, RoutedEventArgs e)
		{
			EnterSelectMode(true);
		}

		private void _liveButton_OnClick(object sender, RoutedEventArgs e)
		{
			EnterCaptureMode();
		}

		private void _selectPreviousImageButton_OnClick(object sender, RoutedEventArgs e)
		{
			// Only reachable while the button is enabled, which requires an index above 0, so
			// index - 1 stays in range.
			SetSnapshotImage(_snapShotImages[_snapShotImages.IndexOf(CurrentSnapshot) - 1]);
		}

		private void _selectNextImageButton_OnClick(object sender, RoutedEventArgs e)
		{
			// Only reachable while the button is enabled, which requires an index below Count - 1.
			SetSnapshotImage(_snapShotImages[_snapShotImages.IndexOf(CurrentSnapshot) + 1]);
		}

		/// <summary>
		/// Updates the UI to show the connection mode to the camera. Used to communicate to the user that a connection is being established.
		/// </summary>
		private void EnterConnectingMode()
		{
			_snapShotImages = new List<JpegImageData>();

			_connectingModeGrid.Visibility = Visibility.Visible;
			_captureModeGrid.Visibility = Visibility.Collapsed;
			_selectModeGrid.Visibility = Visibility.Collapsed;
			_liveButton.Visibility = Visibility.Hidden;
			_pauseButton.Visibility = Visibility.Visible;
			_buttonGrid.IsEnabled = false;

			IsCaptureMode = true;
		}

		/// <summary>
		/// Updates the UI to show the capturing/continuous mode of the UserControl. The user cannot navigate through the frame cache to get to specifc point in time.
		/// </summary>
		private void EnterCaptureMode()
		{
			// Replacing the list ends select mode's collection of frames, because the frame
			// handler checks whether Count is above 0.
			_snapShotImages = new List<JpegImageData>();

			_connectingModeGrid.Visibility = Visibility.Collapsed;
			_captureModeGrid.Visibility = Visibility.Visible;
			_selectModeGrid.Visibility = Visibility.Collapsed;
			_liveButton.Visibility = Visibility.Hidden;
			_pauseButton.Visibility = Visibility.Visible;

			IsCaptureMode = true;
		}

		/// <summary>
		/// Updates the UI to show the snapshot mode in which the user can navigate through the frame cache to see a spefic frame it wants to capture.
		/// </summary>
		private void EnterSelectMode(bool updateSnapShotImage)
		{
			_connectingModeGrid.Visibility = Visibility.Collapsed;
			_captureModeGrid.Visibility = Visibility.Collapsed;
			_selectModeGrid.Visibility = Visibility.Visible;
			_liveButton.Visibility = Visibility.Visible;
			_pauseButton.Visibility = Visibility.Hidden;

			if (updateSnapShotImage)
			{
				// Save all frames in cache.
				_snapShotImages = new List<JpegImageData>(_imageCache); // works no matter how many frames are in cache.
				// Shows the newest cached frame, at index 5 when the cache is full or at Count - 1
				// otherwise. An empty cache leaves the previous snapshot in place.
				if (_snapShotImages.Count > 0)
					SetSnapshotImage(_snapShotImages[_snapShotImages.Count > SNAPSHOT_IMAGE_COUNT / 2 ? SNAPSHOT_IMAGE_COUNT / 2 : _snapShotImages.Count - 1]); // Show most recent.
			}
			else
				_snapShotImages = new List<JpegImageData>();

			// Set last, so that subscribers see the select-mode UI already in place.
			IsCaptureMode = false;
		}

		private void SetSnapshotImage(JpegImageData jpeg)
		{
			CurrentSnapshot = jpeg;
			if (jpeg == null)
				_snapshotImage.Source = null;
			else
				_snapshotImage.Source = jpeg.ImageSource;

			// Must run after CurrentSnapshot is set, because the enablement of both buttons
			// depends on its index in the list.
			UpdateSnapshotImageNavigationButtons();
		}

		private void UpdateSnapshotImageNavigationButtons()
		{
			if ((CurrentSnapshot != null) && (_snapShotImages.IndexOf(CurrentSnapshot) > 0))
			{
				_selectPreviousImageButton.IsEnabled = true;
			}
			else
			{
				_selectPreviousImageButton.IsEnabled = false;
			}

			// When CurrentSnapshot is not in the list, IndexOf returns -1, so Next is enabled
			// while Previous is not.
			if ((CurrentSnapshot != null) && (_snapShotImages.IndexOf(CurrentSnapshot) < _snapShotImages.Count - 1))
			{
				_selectNextImageButton.IsEnabled = true;
			}
			else
			{
				_selectNextImageButton.IsEnabled = false;
			}
		}

		// Calculates the size of an image that best fits the aspect ratio and will generate the best fit. Limits the size by checking against the vars.
		private Size CalculateImageSize(Size actualImageSize)
		{
			// Compares the box aspect ratio with the frame aspect ratio to decide which edge
			// limits the size. For example, a 400x300 box (1.33) and a 1920x1080 frame (1.78) give
			// a fitted size of 400x225.
			var actualImageRatio = ImageMaxWidth / ImageMaxHeight;
			var newImageRatio = actualImageSize.Width / actualImageSize.Height;

			var newSize = new Size();
			if (actualImageRatio < newImageRatio)
			{
				// Fit horizontally.
				newSize.Width = ImageMaxWidth;
				newSize.Height = ImageMaxWidth / newImageRatio;
			}
			else if (actualImageRatio > newImageRatio)
			{
				// Fit Vertically.
				newSize.Width = ImageMaxHeight * newImageRatio;
				newSize.Height = ImageMaxHeight;
			}
			else
			{
				newSize.Width = ImageMaxWidth;
				newSize.Height = ImageMaxHeight;
			}

			return newSize;
		}
	}
}
