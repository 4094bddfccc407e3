/*
 * Shows a live preview of one camera in the administration UI, fitted to this control's size.
 * OpenVideo looks up the device and subscribes to the shared live stream's data and status events.
 * It then registers a camera stream and a status registration and starts the preview. CloseVideo
 * detaches the handlers and replaces both registrations with empty ones. Incoming frames set State
 * to Available and resize the inner preview to the frame's aspect ratio, centred horizontally.
 * Setting Image or setting Pause to true stops live video, and setting Pause to false reopens the
 * last camera while State is still Transition.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using VideoOS.Platform.Admin;
using VideoOS.Platform;
using VideoOS.Platform.UI;
using VideoOS.Administration.AddIn.PlatformAddIn;
using VideoOS.Administration.AddIn.PlatformAddIn.UI;
using VideoOS.Administration.Client;

namespace VideoOS.Administrator.Platform.UI
{
	public class AdminImageViewerControl : VideoOS.Platform.Admin.AdminImageViewerControl
	{
		/// <summary>
		/// Remembers which status message was last shown, so the same message is written only once
		/// until the status changes.
		/// </summary>
		private enum ShowedErrorText
		{
			None, Disabled, Error, NotConnected
		}

		private LiveStream _liveStream = null;
		/// <summary>
		/// Result of the previous BatchRegister, passed back into the next call together with the
		/// new registration list.
		/// </summary>
		private BatchResult[] _liveStreamRegistrations = null;
		private List<LiveStreamRegistration> registrations = new List<LiveStreamRegistration>();
		private VideoPreviewControl _videoControl;
		private int _width;
		private int _height;
		/// <summary>
		/// These bounds are taken from the control size in OpenVideo and OnSizeChanged, and
		/// _centerPos is half the width; they limit the preview layout.
		/// </summary>
		private int _maxHeight;
		private int _centerPos;
		private int _maxWidth;
		private System.Guid _cameraId = System.Guid.Empty;

		private VideoOS.Common.Integration.Configuration.Device _device;
		private VideoInfoArgs _args;

		private ShowedErrorText _showedErrorText = ShowedErrorText.None;


		public AdminImageViewerControl()
		{
			InitializeComponent();
			_videoControl.FrameReceivedHandler += new FrameReceivedHandler(PreviewPanel_FrameReceivedHandler);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		public override bool OpenVideo(System.Guid cameraId)
		{
			// Closing first detaches any earlier handlers and registrations, so reopening does not
			// handle events twice.
			CloseVideo();

			_maxWidth = this.Width;
			_maxHeight = this.Height;
			_centerPos = _maxWidth / 2;

			try
			{
				State = AdminImageState.Transition;

				_cameraId = cameraId;

				_liveStream = VideoOS.Administration.Client.StaticApp.App.LiveStream;

				_liveStream.StatusReceivedUI += new EventHandler<LiveStreamStatusEventArgs>(LiveStream_StatusReceivedUI);
				_liveStream.DataReceivedUI += new EventHandler<LiveStreamEventArgs>(_liveStream_DataReceivedUI);

				_device = VideoOS.Administration.Client.StaticApp.App.ServerManager.OfflineConfigurationManager.FindDeviceByDeviceId(cameraId);
				// If no device matches the id, the method returns false and State stays at
				// Transition.
				if (_device != null)
				{
					_videoControl.Tag = _device.ID;
					_videoControl.SetText(_device.Name);
					_videoControl.SetLiveStream(_liveStream, _device);
					
					// The stream is requested at the current control size, captured above.
					registrations.Add(LiveStreamRegistration.GetCameraRegistration(_device, true, true, _maxWidth, _maxHeight, true));
					_liveStreamRegistrations = _liveStream.BatchRegister(registrations.ToArray(), _liveStreamRegistrations);
					_liveStream.Register(LiveStatusRegistration.GetRegistration(new VideoOS.Common.Integration.Configuration.Device[] { _device }));
					_videoControl.Start(200);

					return true;
				}
			}
			catch (Exception e)
			{
				EnvironmentManager.Instance.ExceptionDialog("AdminImageViewControl:OpenVideo", e);
			}
			return false;
		}

		public override void CloseVideo()
		{
			State = AdminImageState.Transition;

			if (_liveStream != null)
			{
				_liveStream.StatusReceivedUI -= new EventHandler<LiveStreamStatusEventArgs>(LiveStream_StatusReceivedUI);
				_liveStream.DataReceivedUI -= new EventHandler<LiveStreamEventArgs>(_liveStream_DataReceivedUI);

				// Batch-registering an empty list replaces the previous camera registration, and
				// the empty device array does the same for status.
				registrations = new List<LiveStreamRegistration>();
				_liveStreamRegistrations = _liveStream.BatchRegister(registrations.ToArray(), _liveStreamRegistrations);
				_liveStream.Register(LiveStatusRegistration.GetRegistration(new VideoOS.Common.Integration.Configuration.Device[0]));
			}
		}

		public override UserControl ImageUserControl				// Used to make Image viewer control transparent.
		{
			get { return _videoControl; }
		}

		public override Image Image
		{
			get
			{
				Image img = _videoControl.Image;
				// Returns a new bitmap built from the preview image rather than the preview's own
				// image object.
				if (img != null)
					return new Bitmap(img);
				else
					return null;
			}
			set
			{
				_videoControl.Stop();

				_videoControl.ErrorText = null;

                // Pause set to true also calls CloseVideo, so showing a still image ends the live
                // stream.
                Pause = true;

				if (value == null)
				{
					_videoControl.Clear();
					_videoControl.Image = _videoControl.Image; // update the size of the control itself
				   	_videoControl.Clear();
					return;
				}

				_videoControl.Image = value;
			}
		}

		public override bool Pause
		{
			get { return base.Pause; }
            set
			{
				base.Pause = value;

				if (value)
				{
					_videoControl.Stop();
					CloseVideo();
				}
				else
				{
					// Reopens only if a camera was opened before and State is still Transition,
					// which CloseVideo sets.
					if ((_cameraId != System.Guid.Empty) && (State == AdminImageState.Transition))
					{
						OpenVideo(_cameraId);
					}
				}
			}
		}

		public string OverlayText
		{
			set { _videoControl.ErrorText = value; }
		}

		private void _liveStream_DataReceivedUI(object sender, LiveStreamEventArgs e)
		{
			try
			{
				// The live stream is shared, so events for other devices are ignored.
				if (e.DeviceID == _device.ID)
				{
					_videoControl.DriverEvents(sender, e);
				}
			}
			catch (Exception)
			{
			}
		}

		private void LiveStream_StatusReceivedUI(object sender, LiveStreamStatusEventArgs e)
		{
			try
			{
				if (e.DeviceID == _device.ID)
				{
					// A null value leaves the overlay unchanged, and an empty string clears it
					// once the camera is started and healthy. For example, two Disabled statuses
					// in a row write "Name - Disabled" once, then null.
					string errorText = null;
					if (e.Status != null)
					{
						errorText = "";
						if (!e.Status.IsEnabled)
						{
							errorText = _showedErrorText != ShowedErrorText.Disabled ? _device.Name + " - Disabled" : null;
							_showedErrorText = ShowedErrorText.Disabled;
						}
						else if (e.Status.Error)
						{
							errorText = _showedErrorText != ShowedErrorText.Error ? _device.Name + " - Error" : null;
							_showedErrorText = ShowedErrorText.Error;
						}
						else if (!e.Status.IsStarted)
						{
							errorText = _showedErrorText != ShowedErrorText.NotConnected ? _device.Name + " - Connecting" : null;
							_showedErrorText = ShowedErrorText.NotConnected;
						}
						else
						{
							_showedErrorText = ShowedErrorText.None;
						}
					}
					if (errorText != null)
					{
						_videoControl.ErrorText = errorText;
					}
				}
			}
			catch
			{
			}
		}

		private void PreviewPanel_FrameReceivedHandler(object sender, VideoInfoArgs args)
		{
			// Frames that report zero width are ignored.
			if (args.Width > 0)
			{
				State = AdminImageState.Available;

				// Layout is recalculated only when the frame dimensions change.
				if ((_width != args.Width) || (_height != args.Height))
				{
					_videoControl.SuspendLayout();
					RecalculateImageViewerSizeAndPos(args);

					_videoControl.Invalidate();
					_videoControl.ResumeLayout();
				}

				FireFrameReceivedEvent(args.Width, args.Height, args.DataSize, args.Count);
			}
		}

		private void RecalculateImageViewerSizeAndPos(VideoInfoArgs args)
		{
			_args = args;

			_width = args.Width;
			_height = args.Height;
			// For a 1920x1080 frame in a 400x180 control, the ratio is 0.5625 and the height is
			// 225. That exceeds 180, so the height becomes 180, the width 320, and the left edge
			// 200-160=40.
			double aspectRatio = (double)args.Height / (double)args.Width;

			int newHeight = (int)(aspectRatio * _maxWidth);
			int newWidth = _maxWidth;

			if (newHeight > _maxHeight)
			{
				newHeight = _maxHeight;
				newWidth = (int)((double)1 / aspectRatio * (double)newHeight);
			}

			int newLeft = _centerPos - (int)((double)newWidth / (double)2);
			// The top is kept as it is, so centring happens only horizontally.
			int newTop = _videoControl.Top;

			_videoControl.SetBounds(newLeft, newTop, newWidth, newHeight);
		}

		#region Private methods

		/// <summary>
		/// Both controls start at 320x180, and the resize handler keeps the preview's limits in
		/// step with this control.
		/// </summary>
		private void InitializeComponent()
		{
			this._videoControl = new VideoOS.Administration.AddIn.PlatformAddIn.UI.VideoPreviewControl();
			this.SuspendLayout();
			// 
			// _videoControl
			// 
			this._videoControl.BackColor = System.Drawing.SystemColors.Window;
			this._videoControl.Location = new System.Drawing.Point(0, 0);
			this._videoControl.Name = "_videoControl";
			this._videoControl.Size = new System.Drawing.Size(320, 180);
			this._videoControl.TabIndex = 0;
			// 
			// AdminImageViewerControl
			// 
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Controls.Add(this._videoControl);
			this.Name = "AdminImageViewerControl";
			this.Size = new System.Drawing.Size(320, 180);
			this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
			this.ResumeLayout(false);
		}

		private void OnSizeChanged(object sender, EventArgs e)
		{
			// The preview first fills the control, then is fitted again to the last frame's aspect
			// ratio if a frame has arrived.
			_videoControl.Size = Size;
			_maxWidth = this.Width;
			_maxHeight = this.Height;
			_centerPos = _maxWidth / 2;

			if (_args != null)
				RecalculateImageViewerSizeAndPos(_args);
		}
		#endregion
	}
}
