namespace AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet
{
	/// <summary>
	/// The wrapper of the ImageViewer ActiveX control under the name its callers derive from: the
	/// AxImageViewer wrapper with the members of the later control that callers use besides. The
	/// later control's four extra events are not in _DImageViewerEvents, so nothing raises them.
	/// </summary>
	public class AxImageViewerDotNet : AxImageViewer
	{
		public event System.EventHandler onMouseMove;
		public event System.EventHandler onClickInHeader;
		public event _DImageViewerEvents_onVirtualJoystickMoveEventHandler onVirtualJoystickMove;
		public event _DImageViewerEvents_onImageOrPaintSizeChangedEventHandler onImageOrPaintSizeChanged;

		/// <summary>
		/// ConnectMulticast with the stream's synchronisation source and a privacy mask.
		/// </summary>
		public virtual short ConnectMulticast2(string adr, short p, int ssrc, string cfg, string privacyMask)
		{
			return Control("ConnectMulticast2").ConnectMulticast2(adr, p, ssrc, cfg, privacyMask);
		}

		/// <summary>
		/// The time zone (a TimeZoneInfo id) in which the control shows times.
		/// </summary>
		public virtual short SetTimeZone(string timeZoneId)
		{
			return Control("SetTimeZone").SetTimeZone(timeZoneId);
		}

		/// <summary>
		/// The control, as AxImageViewer's methods reach it; throws like them before it is attached.
		/// </summary>
		private VideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewer Control(string method)
		{
			VideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewer control = GetOcx() as VideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewer;
			if (control == null)
			{
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException(method, System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return control;
		}
	}

	// The arguments of the two later events, as 089 (the later version of this assembly) has them.

	public delegate void _DImageViewerEvents_onImageOrPaintSizeChangedEventHandler(object sender, _DImageViewerEvents_onImageOrPaintSizeChangedEvent e);
	public delegate void _DImageViewerEvents_onVirtualJoystickMoveEventHandler(object sender, _DImageViewerEvents_onVirtualJoystickMoveEvent e);

	public class _DImageViewerEvents_onVirtualJoystickMoveEvent
	{
		public double xCoordinate;
		public double yCoordinate;
		public short bRunning;

		public _DImageViewerEvents_onVirtualJoystickMoveEvent(double xCoordinate, double yCoordinate, short bRunning)
		{
			this.xCoordinate = xCoordinate;
			this.yCoordinate = yCoordinate;
			this.bRunning = bRunning;
		}
	}

	public class _DImageViewerEvents_onImageOrPaintSizeChangedEvent
	{
		public int paintWidth;
		public int paintHeight;
		public int imageWidth;
		public int imageHeight;

		public _DImageViewerEvents_onImageOrPaintSizeChangedEvent(int paintWidth, int paintHeight, int imageWidth, int imageHeight)
		{
			this.paintWidth = paintWidth;
			this.paintHeight = paintHeight;
			this.imageWidth = imageWidth;
			this.imageHeight = imageHeight;
		}
	}
}
