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

		public virtual short SetBufferingParameters(string bstrBufferingParameters)
		{
			return Control("SetBufferingParameters").SetBufferingParameters(bstrBufferingParameters);
		}

		public virtual short SetRenderingOptions(string bstrRenderingOptions)
		{
			return Control("SetRenderingOptions").SetRenderingOptions(bstrRenderingOptions);
		}

		/// <summary>
		/// How long a playback image stays before the control fades it.
		/// </summary>
		public virtual short SetBrowseFadeImageTime(int msBeforeFading)
		{
			return Control("SetBrowseFadeImageTime").SetBrowseFadeImageTime(msBeforeFading);
		}

		/// <summary>
		/// The title bar's colours when selected and not, and the fading between its shades.
		/// </summary>
		public virtual short SetHeaderShadeColors(short selectedRed, short selectedGreen, short selectedBlue, short unselectedRed, short unselectedGreen, short unselectedBlue, short fading)
		{
			return Control("SetHeaderShadeColors").SetHeaderShadeColors(selectedRed, selectedGreen, selectedBlue, unselectedRed, unselectedGreen, unselectedBlue, fading);
		}

		public virtual short EnableShadowOnTitlebar(short bEnable)
		{
			return Control("EnableShadowOnTitlebar").EnableShadowOnTitlebar(bEnable);
		}

		public virtual short EnableAllOverlayedTexts(short bEnable)
		{
			return Control("EnableAllOverlayedTexts").EnableAllOverlayedTexts(bEnable);
		}

		/// <summary>
		/// Shows or hides all overlaid texts; bBlank blanks the image behind them.
		/// </summary>
		public virtual short EnableAllOverlayedTexts2(short bEnable, short bBlank)
		{
			return Control("EnableAllOverlayedTexts2").EnableAllOverlayedTexts2(bEnable, bBlank);
		}

		/// <summary>
		/// Shows or hides one overlaid text; bBlank blanks the image behind it.
		/// </summary>
		public virtual short EnableOverlayedText2(VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayedTextIds sID, short bEnable, short bBlank)
		{
			return Control("EnableOverlayedText2").EnableOverlayedText2(sID, bEnable, bBlank);
		}

		public virtual short Enable3DBorder(short bEnable)
		{
			return Control("Enable3DBorder").Enable3DBorder(bEnable);
		}

		/// <summary>
		/// Lays an image (its pixels in colorFormat, nStride bytes a row) over the video under overlayId.
		/// </summary>
		public virtual short SetOverlay(short overlayId, VideoOS.RemoteViewer.ImageViewerActiveXDotNet.ColorFormat colorFormat, ref object pImageData, short nWidth, short nHeight, short nStride, short bKeepAspectRatio, short bScaleWithDigitalZoom, short bScaleOverlay, double dScaleFactor, VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayPositionVertical verticalPosition, VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayPositionHorizontal horizontalPosition, double dAbsolutePosX, double dAbsolutePosY)
		{
			return Control("SetOverlay").SetOverlay(overlayId, colorFormat, ref pImageData, nWidth, nHeight, nStride, bKeepAspectRatio, bScaleWithDigitalZoom, bScaleOverlay, dScaleFactor, verticalPosition, horizontalPosition, dAbsolutePosX, dAbsolutePosY);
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
