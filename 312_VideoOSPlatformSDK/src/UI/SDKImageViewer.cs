using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Shapes;
using AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet;
using VideoOS.Platform.SDK.Environment;
using VideoOS.RemoteViewer.ImageViewerActiveXDotNet;
using VideoOS.UI.Common.WPF.VideoPlayer;

using AxImageViewerDotNet = AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet.AxImageViewerDotNet;

namespace VideoOS.Platform.SDK.UI
{
    /// <summary>
    /// This class extends the VideoOS.RemoteViewer.ImageViewerActiveXDotNet.AxImageViewerDotNet with events and properties
    /// used in live/playblack.
    /// </summary>
    public class SDKImageViewer : AxImageViewerDotNet, IImageViewer
    {
        /// <summary>
        /// Is ImageViewer connected (set when a connect response grants the connection).
        /// ImageViewer must be in connected state for e.g. mouse ptz control or Virtual joystick control to work.
        /// </summary>
        protected bool _connected = false;

        /// <summary>
        /// Returns this viewer as a Windows Forms control.
        /// </summary>
        /// <returns></returns>
        public Control GetWindowsFormsControl()
        {
            return this;
        }

        /// <summary>
        /// Tracks the granted state that Connected reports; it is subscribed in Initialize and
        /// removed in Close.
        /// </summary>
        private void ImageViewer_onConnectResponseReceived(object sender, _DImageViewerEvents_onConnectResponseReceivedEvent e)
        {
            // Zero means the connection was not granted. A denial leaves the flag unchanged; only
            // Disconnect or DisconnectMulticast clear it.
            if (e.bConnectionGranted == 0) 
                return;

            _connected = true;
        }
        /// <summary>
        /// Is ImageViewerActiveX connected.
        /// Set when a connect response grants the connection.
        /// ImageViewer must be in connected state for e.g. mouse ptz control or Virtual joystick control to work.
        /// </summary>
		public bool Connected	{ get	{ return _connected; }		}

        /// <summary>
        /// Connect to camera specified with camera configuration (CameraConfig XML)
        /// </summary>
        /// <param name="bstrUsername"></param>
        /// <param name="bstrPassword"></param>
        /// <param name="bstrCameraConfigurationXml"></param>
        /// <returns></returns>
        public override short ConnectUsingCameraConfigurationXml(string bstrUsername, string bstrPassword, string bstrCameraConfigurationXml)
        {
            // Subscribers are notified before the connection attempt starts, not after it
            // completes.
            FirePropertyChangedEvent();
            return base.ConnectUsingCameraConfigurationXml(bstrUsername, bstrPassword, bstrCameraConfigurationXml);
        }

        /// <summary>
        /// Connect to multicast stream.
        /// </summary>
        /// <param name="adr"></param>
        /// <param name="p"></param>
        /// <param name="cfg"></param>
        /// <returns></returns>
        public override short ConnectMulticast(string adr, short p, string cfg)
        {
            FirePropertyChangedEvent();
            return base.ConnectMulticast(adr, p, cfg);
        }

        /// <summary>
        /// Connect to multicast stream.
        /// </summary>
        /// <param name="adr"></param>
        /// <param name="p"></param>
        /// <param name="ssrc"></param>
        /// <param name="cfg"></param>
        /// <param name="privacyMask"></param>
        /// <returns></returns>
        public override short ConnectMulticast2(string adr, short p, int ssrc, string cfg, string privacyMask)
        {
            // This five-argument overload forwards with privacyMaskVersion 0, so every multicast
            // connect goes through the six-argument virtual overload.
            return ConnectMulticast2(adr, p, ssrc, cfg, privacyMask, 0);
        }

        /// <summary>
        /// Connect to multicast stream.
        /// </summary>
        /// <param name="adr"></param>
        /// <param name="p"></param>
        /// <param name="ssrc"></param>
        /// <param name="cfg"></param>
        /// <param name="privacyMask"></param>
        /// <param name="privacyMaskVersion"></param>
        /// <returns></returns>
        public virtual short ConnectMulticast2(string adr, short p, int ssrc, string cfg, string privacyMask, int privacyMaskVersion)
        {
            FirePropertyChangedEvent();
            return base.ConnectMulticast2(adr, p, ssrc, cfg, privacyMask);
        }

        /// <summary>
        /// Camera id used in e.g. digital zoom control (to be able to sync all digital zoom viewers).
        /// </summary>
        public Guid CameraId
        {
            get;
            set;
        }
        /// <summary>
        /// Camera address.
        /// </summary>
        public string CameraAddress
        {
            get;
            set;
        }

        /// <summary>
        /// Camera name. Can be used on titlebars. Not used elsewhere.
        /// </summary>
        public string CameraName
        {
            get;
            set;
        }

        /// <summary>
        /// Controls margin, e.g. space between border and text information when image is not present in the viewer.
        /// </summary>
        public Thickness ControlsMargin
        {
            get;
            set;
        }

        /// <summary>
        /// Initialize the component (create handle etc.).
        /// </summary>
        public void Initialize()
        {
            // Init runs before the initialization event, so static subscribers receive a viewer
            // whose component already exists.
            Init();
            FireInitializationEvent();

            // Replace the REC text string
            ReplaceTextString(27, "Rec");

            // Make it easy to connect/disconnect VirtualJoystickControl (and MouseControlledPtzControl).
            this.onConnectResponseReceived += new _DImageViewerEvents_onConnectResponseReceivedEventHandler(ImageViewer_onConnectResponseReceived);
        }

        /// <summary>
        /// Close component.
        /// </summary>
        public override void Close()
        {
            // Removing with a new delegate instance works because delegates with the same target
            // and method compare equal.
            this.onConnectResponseReceived -= new _DImageViewerEvents_onConnectResponseReceivedEventHandler(ImageViewer_onConnectResponseReceived);
            // Subscribers to CloseEvent are notified before the native control is closed.
            FireCloseEvent();
            base.Close();
        }

        public override void Disconnect()
        {
            // The flag is cleared before the native disconnect, so Connected already reads false
            // while the disconnect runs.
            _connected = false;
            base.Disconnect();
        }

        /// <summary>
        /// Disconnect the multicasting connection.
        /// </summary>
        public void DisconnectMulticast()
        {
            // Only the local connected flag is reset here.
            _connected = false;
        }

        /// <summary>
        /// Start live. Fires StartLiveEvent; the call is only passed to the ActiveX when e.PassToActiveX stays true.
        /// </summary>
        /// <returns></returns>
        public override short LiveStart()
        {
            // PassToActiveX starts true, so with no subscriber changing it the call goes to the
            // native control as usual.
            ImageViewerEventArgs args = new ImageViewerEventArgs() { PassToActiveX = true };
            FireStartLiveEvent(args);
            if (args.PassToActiveX)
                return base.LiveStart();
            // When a subscriber cleared PassToActiveX, the native control is skipped and 1 is
            // returned to the caller.
            return 1;
        }

        /// <summary>
        /// Stop live. Fires StopLiveEvent; the call is only passed to the ActiveX when e.PassToActiveX stays true.
        /// </summary>
        /// <returns></returns>
        public override short LiveStop()
        {
            // Same pattern as LiveStart: subscribers may set PassToActiveX to false to keep the
            // stop from reaching the native control.
            ImageViewerEventArgs args = new ImageViewerEventArgs() { PassToActiveX = true };
            FireStopLiveEvent(args);
            if (args.PassToActiveX)
                return base.LiveStop();
            return 1;
        }

		/// <summary>
		/// Firing in Initialize() method.
		/// </summary>
		public static event EventHandler InitializationEvent;

        /// <summary>
        /// Delegate type for ImageViewerEvents.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void ImageViewerEventHandler(object sender, ImageViewerEventArgs e);
        /// <summary>
        /// Fired when LiveStart() is called.
        /// Provides subscribers access through e.PassToActiveX (for multicasted media replace it with false).
        /// </summary>
        public event EventHandler<ImageViewerEventArgs> StartLiveEvent = ((sender, arg) => { });
        /// <summary>
        /// Fired when LiveStop() is called.
        /// Provides subscribers access through e.PassToActiveX (for multicasted media replace it with false).
        /// </summary>
        public event EventHandler<ImageViewerEventArgs> StopLiveEvent = ((sender, arg) => { });
        /// <summary>
        /// Firing after visualization properties changed.
        /// </summary>
        public event EventHandler PropertyChangedEvent;
        private void FirePropertyChangedEvent()
        {
            // PropertyChangedEvent has no default handler, so the null check is needed; the live
            // start and stop events start with an empty handler.
            if (PropertyChangedEvent != null)
                this.PropertyChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Firing in Initialize() method.
        /// </summary>
        private void FireInitializationEvent()
        {
            // InitializationEvent is static, so it is raised for every viewer instance, with the
            // instance as sender.
            if (InitializationEvent != null)
                InitializationEvent(this, new EventArgs());
        }

        /// <summary>
        /// Firing when windows form closes.
        /// </summary>
        public event EventHandler CloseEvent;

        /// <summary>
        /// Video image displayed event.
        /// </summary>
        public event VideoImageEventHandler VideoImageDisplayed = ((sender, arg) => { });

        private void FireCloseEvent()
        {
            if (CloseEvent != null)
                CloseEvent(this, new EventArgs());
        }
        private void FireStartLiveEvent(ImageViewerEventArgs args)
        {
            if (StartLiveEvent != null)
                StartLiveEvent(this, args);
        }

        private void FireStopLiveEvent(ImageViewerEventArgs args)
        {
            if (StopLiveEvent != null)
                StopLiveEvent(this, args);
        }
        /// <summary>
        /// State of titlebar.
        /// </summary>
        public bool IsTitlebarShown
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns AllowDrop of the control. Setting has no effect.
        /// </summary>
        public bool DoAllowDrop
        {
            get { return AllowDrop; }
            set { }
        }

        /// <summary>
        /// Show/hide titlebar.
        /// Makes it possible to catch titlebarstate and handle MeltaLio Smart Client logic for that.
        /// </summary>
        /// <param name="p1"></param>
        /// <returns></returns>
        public override short SetSuppressTitlebar(short p1)
        {
            // A value of 0 means the titlebar is not suppressed, so it is shown; any nonzero value
            // hides it.
            IsTitlebarShown = p1 == 0;
            return base.SetSuppressTitlebar(p1);
        }
        /// <summary>
        /// Sets the TimeZone of the ImageViewer.
        /// </summary>
        /// <param name="timeZone"></param>
        public void SetTimeZone(TimeZoneInfo timeZone)
        {
            // Only the zone Id is passed to the native control; a null timeZone throws a
            // NullReferenceException here.
            base.SetTimeZone(timeZone.Id);
            // Repaints so that displayed time stamps use the new zone.
            base.Invalidate();
        }

        /// <summary>
        /// Enabling Hardware acceleration 
        /// </summary>
        /// <param name="hardwareAcceleration"></param>
        /// <param name="bstrRenderingOptions"></param>
        /// <param name="bstrBufferingParameters"></param>
        public void PreConnectSetRenderingParameters(bool hardwareAcceleration, string bstrRenderingOptions, string bstrBufferingParameters)
        {
            // Not supported in simple viewer
        }

        /// <summary>
        /// Enabling/disabling Hardware acceleration (when CPU was to slow to realtime video with 3D)
        /// </summary>
        public void SetHardwareAcceleration(bool hardwareAcceleration)
        {
            // Not supported in simple viewer
        }

        /// <summary>
        /// Unused
        /// </summary>
        /// <param name="time"></param>
        /// <param name="speed"></param>
        public void SetPlaybackValues(DateTime time, double speed)
        {
            // not used in simple viewer where Playback is not supported
        }

        #region Shapes overlay
        /// <summary>Shapes overlays are not supported in this viewer; returns Guid.Empty.</summary>
        public Guid ShapesOverlayAdd(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            // Guid.Empty is the only id this method returns, so the update and remove calls never
            // match a real overlay.
            return Guid.Empty;
        }

        /// <summary>Shapes overlays are not supported in this viewer; always returns true.</summary>
        public bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes)
        {
            return true;
        }

        /// <summary>Shapes overlays are not supported in this viewer; always returns true.</summary>
        public bool ShapesOverlayUpdate(Guid id, ShapesOverlayRenderParameters renderParameters)
        {
            return true;
        }

        /// <summary>Shapes overlays are not supported in this viewer; always returns true.</summary>
        public bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return true;
        }

        /// <summary>Shapes overlays are not supported in this viewer.</summary>
        public void ShapesOverlayRemove(Guid id)
        {
        }
        #endregion

        /// <summary>
        /// onMulticastStatsEvent triggered
        /// </summary>
        /// <param name="enable"></param>
        public new void SetOnMulticastStatsEvent(short enable)
        {
            // activate to trigger onMulticastStatsEvent
            base.SetOnMulticastStatsEvent(enable);
        }

        /// <summary>Sets an updated token to be used on connect/renewal of token</summary>
        /// <param name="token"></param>
        public void SetUpdatedToken(string token)
        {
            // not supported
        }

        /// <summary>
        /// Method to use SDK.UI controls image overlay feature.
        /// Pass null bitmap to remove an earlier set overlay.
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="overlayId">0=Take screenshot with overlay. 1=Recorded image overlay.</param>
        /// <param name="keepAspectRatio">Keep aspect ratio set at the bitmap.</param>
        /// <param name="scaleWithDigitalZoom">Take overlay scaling in account with the other control overlays.</param>
        /// <param name="scaleOverlay">Scale overlay to fit the image resolution.</param>
        /// <param name="scaleFactor">Overlay bitmap scale factor.</param>
        /// <param name="verticalDock">Dock overlay on top or bottom edge. None sets it to absolute position.</param>
        /// <param name="horizontalDock">Dock overlay on left or right edge. None sets it to absolute position.</param>
        /// <param name="absolutePosX">Absolute position on the x axis.</param>
        /// <param name="absolutePosY">Absolute position on the y axis.</param>
        /// <param name="disposeBitmap">Should the bitmap be disposed after the call?</param>
        public void SetOverlay(Bitmap bitmap, short overlayId, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, DockStyle verticalDock, DockStyle horizontalDock, double absolutePosX, double absolutePosY, bool disposeBitmap)
        {
            // Returns silently on a disposed control or one without a window handle; the native
            // control cannot take overlay data then, and the bitmap is not disposed in this case
            // even when disposeBitmap is true.
            if (IsDisposed == true || IsHandleCreated == false)
                return;
            if (bitmap != null)
            {
                ColorFormat colorFormat = ColorFormat.PF32;
                OverlayPositionHorizontal overlayPositionHorizontal;
                switch (horizontalDock)
                {
                    case DockStyle.Left:
                        overlayPositionHorizontal = OverlayPositionHorizontal.OPH_Left;
                        break;
                    case DockStyle.Right:
                        overlayPositionHorizontal = OverlayPositionHorizontal.OPH_Right;
                        break;
                    default:
                        // With no left or right dock, an X position of exactly 0 means no
                        // positioning and any other value means absolute placement.
                        if (absolutePosX == 0)
                            overlayPositionHorizontal = OverlayPositionHorizontal.OPH_None;
                        else
                            overlayPositionHorizontal = OverlayPositionHorizontal.OPH_Absolute;
                        break;
                }
                OverlayPositionVertical overlayPositionVertical;
                switch (verticalDock)
                {
                    case DockStyle.Top:
                        overlayPositionVertical = OverlayPositionVertical.OPV_Top;
                        break;
                    case DockStyle.Bottom:
                        overlayPositionVertical = OverlayPositionVertical.OPV_Bottom;
                        break;
                    default:
                        // Same rule for the vertical axis: Y exactly 0 means no positioning, any
                        // other value means absolute placement.
                        if (absolutePosY == 0)
                            overlayPositionVertical = OverlayPositionVertical.OPV_None;
                        else
                            overlayPositionVertical = OverlayPositionVertical.OPV_Absolute;
                        break;
                }
                short width;
                short height;
                short rowWidth;
                // The overlay bytes are a copy, so the bitmap is no longer needed after this call.
                object overlayBytes = GenerateSetOverlayData(bitmap, out width, out height, out rowWidth);

                // Disposing here is safe only because the pixels were already copied; callers that
                // keep using the bitmap must pass false.
                if (disposeBitmap)
                    bitmap.Dispose();

                SetOverlay(overlayId, colorFormat, ref overlayBytes, width, height, rowWidth, ((keepAspectRatio) ? (short)1 : (short)0), ((scaleWithDigitalZoom == true) ? (short)1 : (short)0),
                    ((scaleOverlay) ? (short)1 : (short)0), scaleFactor, overlayPositionVertical, overlayPositionHorizontal, absolutePosX, absolutePosY);
            }
            else
            {
                // Without a bitmap, a zero-sized overlay with a minimal four-byte buffer is sent
                // for the same overlayId, which removes the overlay set earlier; positions are
                // reset to None.
                byte[] emptyBitmap = new byte[4] { 0x00, 0x00, 0x00, 0x00 };
                object overlayBytes = new VariantWrapper(emptyBitmap);
                SetOverlay(overlayId, ColorFormat.PF32, ref overlayBytes, 0, 0, 1, ((keepAspectRatio) ? (short)1 : (short)0), ((scaleWithDigitalZoom == true) ? (short)1 : (short)0),
                    ((scaleOverlay) ? (short)1 : (short)0), scaleFactor, OverlayPositionVertical.OPV_None, OverlayPositionHorizontal.OPH_None, 0, 0);
            }
            // Repaints so that the added or removed overlay shows without waiting for the next
            // frame.
            base.Invalidate();
        }

        private object GenerateSetOverlayData(Bitmap bitmap, out short width, out short height, out short rowWidth)
        {
            object overlayBytes;
            if (bitmap != null)
            {
                // Convert.ToInt16 throws an OverflowException for a bitmap wider or taller than
                // 32767 pixels, because the native call takes short dimensions.
                width = Convert.ToInt16(bitmap.Width);
                height = Convert.ToInt16(bitmap.Height);
                // Four bytes per pixel; for example, a 100 x 50 bitmap gives rowWidth 400 and a
                // buffer of 400 * 50 = 20000 bytes.
                rowWidth = (short)(width * 4);

                // Locking as 32bpp premultiplied ARGB makes GDI+ convert the pixels, so every row
                // is exactly width * 4 bytes and matches rowWidth whatever the source format was.
                BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppPArgb);
                // The buffer size is derived from the locked dimensions, so the copy below never
                // reads past the locked area.
                int length = rowWidth * height;
                byte[] rgbValues = new byte[length];
                // The pixels are copied into a managed array while the bits are still locked, so
                // the data outlives UnlockBits and the bitmap itself.
                Marshal.Copy(data.Scan0, rgbValues, 0, length);
                overlayBytes = new VariantWrapper(rgbValues);

                // Unlock only after the copy; Scan0 is not valid once the bits are released.
                bitmap.UnlockBits(data);
            }
            else
            {
                // Same placeholder as the null branch of SetOverlay: zero size, rowWidth 1 and a
                // four-byte array, so the native call still receives a valid array.
                width = 0;
                height = 0;
                rowWidth = 1;
                byte[] emptyBitmap = new byte[4] { 0x00, 0x00, 0x00, 0x00 };
                overlayBytes = new VariantWrapper(emptyBitmap);
            }
            return overlayBytes;
        }

        /// <summary>
        /// Return a Bitmap with the current displayed image.
        /// </summary>
        /// <param name="digitalZoomAreaOnly">When true only the currently zoomed area will be included.</param>
        /// <returns></returns>
        public Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomAreaOnly)
        {
            Bitmap returnValue = null;
            object imageBytes = null;
            long sizeBytes = 0;
            short bitmapWidth = 0;
            short bitmapHeight = 0;
            short bitmapBitsPerPixel = 0;
            // This value must agree with the Format24bppRgb used to wrap the returned bytes below.
            short colorFormat = 2; // 24bpp RGB
            // The native call fills imageBytes and the size values by reference; a zero return
            // leaves them unused and the method returns null.
            short activexReturn = GetCurrentDisplayedImageAsBitmap2(colorFormat, ((digitalZoomAreaOnly) ? (short)1 : (short)0), ref imageBytes, ref sizeBytes, ref bitmapWidth, ref bitmapHeight, ref bitmapBitsPerPixel);
            if(activexReturn != 0)
            {
                // The array is pinned so its address stays fixed while GDI+ reads from it.
                GCHandle handle = GCHandle.Alloc(imageBytes, GCHandleType.Pinned);
                Bitmap bmp = new Bitmap(bitmapWidth, bitmapHeight, bitmapBitsPerPixel, PixelFormat.Format24bppRgb, handle.AddrOfPinnedObject());
                // Copying into a new Bitmap detaches the result from the pinned buffer, so the
                // handle can be freed and the returned image stays valid.
                returnValue = new Bitmap(bmp);
                handle.Free();
            }
            return returnValue;
        }

        /// <summary>
        /// Fires when ImageViewerActiveX connects to playback/live-stream or downloads a recorded still image.
        /// Sender is ImageViewer instance.
        /// See bConnectionGranted for live/recorded server connection status.
        /// </summary>
        event _DImageViewerEvents_onConnectResponseReceivedEventHandler IImageViewer.onConnectResponseReceived
        {
            // Explicit interface events forward to the base control's events, so subscribing
            // through IImageViewer and subscribing directly attach to the same invocation list.
            add { base.onConnectResponseReceived += value; }
            remove { base.onConnectResponseReceived -= value; }
        }

        /// <summary>
        /// Fires when some properties set through the ImageViewerActiveX control effects the image resolution when stream is connected.
        /// This indicates that image resolution have changed or may changed after reconnecting to the stream.
        /// Sender is ImageViewer instance.
        /// </summary>
        event _DImageViewerEvents_onImageOrPaintSizeChangedEventHandler IImageViewer.onImageOrPaintSizeChanged
        {
            add { base.onImageOrPaintSizeChanged += value; }
            remove { base.onImageOrPaintSizeChanged -= value; }
        }

        /// <summary>
        /// Fires when ImageViewerActiveX receives and decodes a new image to display.
        /// Sender is ImageViewer instance.
        /// Use this to update time stamps for still images.
        /// </summary>
        event _DImageViewerEvents_onImageReceivedEventHandler IImageViewer.onImageReceived
        {
            add { base.onImageReceived += value; }
            remove { base.onImageReceived -= value; }
        }

        /// <summary>
        /// Fires when the camera/stream state is changed.
        /// Sender is ImageViewer instance.
        /// </summary>
        event _DImageViewerEvents_onLiveInformationStatePackageChangedEventHandler IImageViewer.onLiveInformationStatePackageChanged
        {
            add { base.onLiveInformationStatePackageChanged += value; }
            remove { base.onLiveInformationStatePackageChanged -= value; }
        }

        /// <summary>
        /// Fires when ImageViewerActiveX have decoded a still recorded image and all ImageViewer and overlay images are present.
        /// Sender is the ImageViewer instance.
        /// Use this event to add bitmaps to the ImageViewer overlay through AddLayer2.
        /// It is threadsafe to do AddLayer2 call within event handler, or through Control.Invoke.
        /// </summary>
        event _DImageViewerEvents_onRecordedImageDisplayedEventHandler IImageViewer.onRecordedImageDisplayed
        {
            add { base.onRecordedImageDisplayed += value; }
            remove { base.onRecordedImageDisplayed -= value; }
        }

        /// <summary>
        /// Fires when ImageViewerActiveX have received a mouse click on the image display area.
        /// Sender is ImageViewer instance.
        /// </summary>
        event _DImageViewerEvents_onMouseControlledPtzCenterEventHandler IImageViewer.onMouseControlledPtzCenter
        {
            add { base.onMouseControlledPtzCenter += value; }
            remove { base.onMouseControlledPtzCenter -= value; }
        }

        /// <summary>
        /// Fires when ImageViewerActiveX have received a mouse up event on the image display area after a mouse down event.
        /// Sender is ImageViewer instance.
        /// </summary>
        event _DImageViewerEvents_onMouseControlledPtzRectangleEventHandler IImageViewer.onMouseControlledPtzRectangle
        {
            add { base.onMouseControlledPtzRectangle += value; }
            remove { base.onMouseControlledPtzRectangle -= value; }
        }

        /// <summary>
        /// Fires when ImageViewerActiveX.VirtualJoystickMove function have been called.
        /// Sender is ImageViewer instance.
        /// </summary>
        event _DImageViewerEvents_onVirtualJoystickMoveEventHandler IImageViewer.onVirtualJoystickMove
        {
            add { base.onVirtualJoystickMove += value; }
            remove { base.onVirtualJoystickMove -= value; }
        }

        /// <summary>
        /// Notification event of mouse single click.
        /// </summary>
        event EventHandler IImageViewer.onClick
        {
            add { base.onClick += value; }
            remove { base.onClick -= value; }
        }

        /// <summary>
        /// Notification event of Mouse double click.
        /// </summary>
        event EventHandler IImageViewer.onDoubleClick
        {
            add { base.onDoubleClick += value; }
            remove { base.onDoubleClick -= value; }
        }

        /// <summary>
        /// Notification event of Mouse right click.
        /// </summary>
        event EventHandler IImageViewer.onRightClick
        {
            add { base.onRightClick += value; }
            remove { base.onRightClick -= value; }
        }

        /// <summary>
        /// Notification event of mouse move.
        /// </summary>
        event EventHandler IImageViewer.onMouseMove
        {
            add { base.onMouseMove += value; }
            remove { base.onMouseMove -= value; }
        }

        /// <summary>
        /// Notification event of mouse hover.
        /// </summary>
        event EventHandler IImageViewer.onMouseHover
        {
            add { base.onMouseHover += value; }
            remove { base.onMouseHover -= value; }
        }

        /// <summary>
        /// Notification event of mouse leave.
        /// </summary>
        event EventHandler IImageViewer.onMouseLeave
        {
            add { base.onMouseLeave += value; }
            remove { base.onMouseLeave -= value; }
        }

        /// <summary>
        /// Notification event of mouse single click within the header area.
        /// </summary>
        event EventHandler IImageViewer.onClickInHeader
        {
            add { base.onClickInHeader += value; }
            remove { base.onClickInHeader -= value; }
        }

        /// <summary>
        /// Fires when a key is released.
        /// </summary>
        event _DImageViewerEvents_onKeyUpEventEventHandler IImageViewer.onKeyUpEvent
        {
            add { base.onKeyUpEvent += value; }
            remove { base.onKeyUpEvent -= value; }
        }

        /// <summary>
        /// Fires when MulticastStats should be updated.
        /// </summary>
        event _DImageViewerEvents_onMulticastStatsEventEventHandler IImageViewer.onMulticastStatsEvent
        {
            add { base.onMulticastStatsEvent += value; }
            remove { base.onMulticastStatsEvent -= value; }
        }

        /// <summary>
        /// Fires when a scroll wheel event is registred.
        /// </summary>
        event _DImageViewerEvents_onScrollWheelEventHandler IImageViewer.onScrollWheel
        {
            add { base.onScrollWheel += value; }
            remove { base.onScrollWheel -= value; }
        }

        /// <summary>
        /// Fires when middle mouse button is pressed.
        /// </summary>
        event _DImageViewerEvents_onMiddleButtonClickEventHandler IImageViewer.onMiddleButtonClick
        {
            add { base.onMiddleButtonClick += value; }
            remove { base.onMiddleButtonClick -= value; }
        }

        /// <summary>
        /// Fires when dragdrop is being used.
        /// </summary>
        event System.Windows.Forms.DragEventHandler IImageViewer.DragDrop
        {
            // The Windows Forms control events are forwarded to this control's own events rather
            // than to the native control's events.
            add { this.DragDrop += value; }
            remove { this.DragDrop -= value; }
        }

        /// <summary>
        /// Fires when ImageViewerActiveX controls size have changed.
        /// </summary>
        event EventHandler IImageViewer.SizeChanged
        {
            add { this.SizeChanged += value; }
            remove { this.SizeChanged -= value; }
        }

        /// <summary>
        /// Fires when ImageViewerActiveX controls location have changed.
        /// </summary>
        event EventHandler IImageViewer.LocationChanged
        {
            add { this.LocationChanged += value; }
            remove { this.LocationChanged -= value; }
        }

        /// <summary>
        /// Wraps call to ImageViewerActiveX visible.
        /// </summary>
        bool IImageViewer.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        /// <summary>
        /// Wraps call to ImageViewerActiveX capture.
        /// </summary>
        bool IImageViewer.Capture
        {
            get { return Capture; }
            set { Capture = value; }
        }

        /// <summary>
        /// Wraps call to ImageViewerActiveX created.
        /// </summary>
        bool IImageViewer.Created
        {
            get { return Created; }
        }

        /// <summary>
        /// Wraps call to ImageViewerActiveX Location.
        /// </summary>
        System.Drawing.Point IImageViewer.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        /// <summary>
        /// Wraps call to ImageViewerActiveX Size.
        /// </summary>
        System.Drawing.Size IImageViewer.Size
        {
            get { return Size; }
            set { Size = value; }
        }

        /// <summary>
        /// Wraps calls to ImageViewerActiveX BeginInvoke.
        /// </summary>
        /// <param name="method"></param>
        /// <returns></returns>
        System.IAsyncResult IImageViewer.BeginInvoke(System.Delegate method)
        {
            return BeginInvoke(method);
        }

        /// <summary>
        /// Wraps calls to ImageViewerActiveX SuspendLayout.
        /// </summary>
        void IImageViewer.SuspendLayout()
        {
            SuspendLayout();
        }

        /// <summary>
        /// Wraps calls to ImageViewerActiveX ResumeLayout.
        /// </summary>
        /// <param name="performLayout"></param>
        void IImageViewer.ResumeLayout(bool performLayout)
        {
            ResumeLayout(performLayout);
        }

        /// <summary>
        /// Wraps calls to ImageViewerActiveX CreateControl.
        /// </summary>
        void IImageViewer.CreateControl()
        {
            CreateControl();
        }

        /// <summary>
        /// Wraps calls to ImageViewerActiveX PointToClient.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        System.Drawing.Point IImageViewer.PointToClient(System.Drawing.Point p)
        {
            return PointToClient(p);
        }
    }
}
