using System;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Live
{
	/// <summary>
	/// Base of the live sources that deliver decoded video frames from a camera. The size, frame
	/// rate, cropping and quality can be changed while the source runs; the changes are sent to
	/// the session from the poll thread.
	/// </summary>
	public abstract class VideoLiveSource : BaseLiveSource<LiveSourceContent, LiveContentEventArgs>
	{
		private readonly object _settingsLock = new object();
		private bool _sizeChanged;
		private bool _fpsChanged;
		private bool _cropChanged;
		private bool _qualityChanged;
		private bool _settingsSuspended;
		private double _fps;
		private int _compression;
		private double _cropX, _cropY, _cropWidth, _cropHeight;

		/// <summary>
		/// Creates a live source for the given camera.
		/// </summary>
		protected VideoLiveSource(Item item) : base(item, new[] { Kind.Camera }, false)
		{
			KeepAspectRatio = true;
			FillWithBlack = true;
		}

		/// <summary>
		/// Requested width of the frames; applied at connect or by <see cref="SetWidthHeight"/>.
		/// </summary>
		public int Width { get; set; }

		/// <summary>
		/// Requested height of the frames; applied at connect or by <see cref="SetWidthHeight"/>.
		/// </summary>
		public int Height { get; set; }

		/// <summary>
		/// Whether frames keep the aspect ratio of the camera.
		/// </summary>
		public bool KeepAspectRatio { get; private set; }

		/// <summary>
		/// Whether space left over by keeping the aspect ratio is filled with black.
		/// </summary>
		public bool FillWithBlack { get; private set; }

		/// <summary>
		/// Whether only key frames are delivered.
		/// </summary>
		public bool KeyFramesOnly { get; set; }

		/// <summary>
		/// Whether frames may be scaled up beyond the size of the camera.
		/// </summary>
		public bool AllowUpscaling { get; set; }

		/// <summary>
		/// Data handed on with each frame in <see cref="LiveSourceContent.CustomData"/>.
		/// </summary>
		public object CustomData { get; set; }

		/// <summary>
		/// Requested frames per second, 0 for all.
		/// </summary>
		public double FPS
		{
			get { return _fps; }
			set { lock (_settingsLock) { _fps = value; _fpsChanged = true; } }
		}

		/// <summary>
		/// Requested JPEG quality of the frames.
		/// </summary>
		public int Compression
		{
			get { return _compression; }
			set { lock (_settingsLock) { _compression = value; _qualityChanged = true; } }
		}

		/// <summary>
		/// Sets how frames keep the aspect ratio; applied at the next connect.
		/// </summary>
		public void SetKeepAspectRatio(bool keepAspectRatio, bool fillWithBlack)
		{
			KeepAspectRatio = keepAspectRatio;
			FillWithBlack = fillWithBlack;
		}

		/// <summary>
		/// Sends <see cref="Width"/> and <see cref="Height"/> to the running session.
		/// </summary>
		public void SetWidthHeight()
		{
			lock (_settingsLock) { _sizeChanged = true; }
		}

		/// <summary>
		/// Shows only a part of the image; coordinates are relative to the image (0 to 1).
		/// </summary>
		public void SetCropRectangle(double x, double y, double width, double height)
		{
			lock (_settingsLock)
			{
				_cropX = x;
				_cropY = y;
				_cropWidth = width;
				_cropHeight = height;
				_cropChanged = true;
			}
		}

		/// <summary>
		/// Holds back changed settings until <see cref="ResumeSettingsUpdate"/>, so several changes
		/// reach the session together.
		/// </summary>
		public void SuspendSettingsUpdate()
		{
			lock (_settingsLock) { _settingsSuspended = true; }
		}

		/// <summary>
		/// Lets the changed settings reach the session again.
		/// </summary>
		public void ResumeSettingsUpdate()
		{
			lock (_settingsLock) { _settingsSuspended = false; }
		}

		protected override void OnUpdateLiveStart()
		{
		}

		protected override void OnUpdateSettings()
		{
			lock (_settingsLock)
			{
				if (_settingsSuspended || SessionId == null)
					return;
				if (_sizeChanged)
				{
					_sizeChanged = false;
					InternalMediaService.Instance.SetWidthHeight(SessionId, Width, Height, AllowUpscaling);
				}
				if (_fpsChanged)
				{
					_fpsChanged = false;
					InternalMediaService.Instance.SetFps(SessionId, _fps);
				}
				if (_cropChanged)
				{
					_cropChanged = false;
					InternalMediaService.Instance.SetCropRectangle(SessionId, _cropX, _cropY, _cropWidth, _cropHeight);
				}
				if (_qualityChanged)
				{
					_qualityChanged = false;
					InternalMediaService.Instance.SetQuality(SessionId, _compression);
				}
			}
		}

		protected override void HandleLiveDataContent(LiveSourceContent data)
		{
			if (data == null)
				return;
			// With SingleFrameQueue set, a frame that arrives while the previous one is still in
			// use is dropped.
			if (!ProcessNextFrame())
			{
				data.Dispose();
				return;
			}
			ProcessingNewFrame();
			data.Source = this;
			data.CustomData = CustomData;
			if (!OnLiveContentEvent(new LiveContentEventArgs { LiveContent = data }))
				data.Dispose();
		}
	}
}
