using AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet;
using System;
using System.Drawing;
using System.Windows;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Xml;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteViewer.ImageViewerActiveXDotNet;
using VideoOS.UI.Common.WPF.VideoPlayer;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Platform.Client;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Forms
{
    /// <summary>
    /// The ImageViewer ActiveX originally designed to be used via the Interop.ActiveX wrapper.
    /// As this complicated things when adding/removing controls it was created to derive from the axImageViewerDotNet to get around those problems.
    /// </summary>
    public class ImageViewerActiveX : AxImageViewerDotNet, IImageViewer
    {
        /// <summary>
        /// Whether the imageviewer has been initialized.
        /// </summary>
        protected bool _initialized;
        /// <summary>
        /// Whether the imageviewer has received a successful ConnectResponse.
        /// </summary>
        protected bool _connected;
        /// <summary>
        /// The ImageViewer type.
        /// </summary>
        protected ImageViewerType _imageViewerType;

        /// <summary>
        /// An event which occurs when the live display is asked to be started.
        /// </summary>
        public event EventHandler<ImageViewerEventArgs> StartLiveEvent;

        /// <summary>
        /// An event which occurs when the live display is requested to be stopped.
        /// </summary>
        public event EventHandler<ImageViewerEventArgs> StopLiveEvent;

        /// <summary>
        /// An event which occurs when any property is updated as opposed to the between playback/live switches.
        /// For example during live display when the display is first started, the imageviewers camera id will be set along with the camera configuration information.
        /// </summary>
        public event EventHandler PropertyChangedEvent;

        /// <summary>
        /// An event which occurs when the ImageViewer closes.
        /// </summary>
        public event EventHandler CloseEvent;

        /// <summary>
        /// Create an ImageViewerActiveX of the specific type.
        /// </summary>
        /// <param name="imageViewerType">the type to set it as</param>
        public ImageViewerActiveX(ImageViewerType imageViewerType)
        {
            _imageViewerType = imageViewerType;
        }

        void ImageViewer_onConnectResponseReceived(object sender, _DImageViewerEvents_onConnectResponseReceivedEvent e)
        {
            // Any non-zero grant value counts as connected; a refusal leaves the flag unchanged
            // rather than clearing it, so only Disconnect or DisconnectMulticast reset it.
            if (e.bConnectionGranted == 0) return;
            _connected = true;
        }

        #region Location/Size

        void ImageViewerActiveX_SizeChanged(object sender, EventArgs e)
        {
            FireLocationOrSizeChangedEvent(e);
        }

        void ImageViewerActiveX_LocationChanged(object sender, EventArgs e)
        {
            FireLocationOrSizeChangedEvent(e);
        }

        /// <summary>
        /// Event which is triggered when the location or size of the control changes.
        /// </summary>
        public event EventHandler LocationOrSizeChanged;

        /// <summary>
        /// Fire the LocationOrSizeChanged event.
        /// </summary>
        /// <param name="e">the event arguments to pass to the callee</param>
        protected virtual void FireLocationOrSizeChangedEvent(EventArgs e)
        {
            // The check avoids a NullReferenceException when no one has subscribed; the same
            // pattern is used by the other Fire helpers below.
            if (LocationOrSizeChanged != null)
                LocationOrSizeChanged(this, e);
        }

        #endregion

        #region Basic Connectivity
        /// <summary>
        /// Whether this imageviewer currently has been sent a successful connect request.
        /// </summary>
        public bool Connected
        {
            get
            {
                return _connected;
            }
        }

        /// <summary>
        /// Connect using the specified camera configuration.
        /// </summary>
        /// <param name="bstrUsername">the username</param>
        /// <param name="bstrPassword">the password</param>
        /// <param name="cameraConfigurationXml">the camera configuration xml</param>
        /// <returns>a result, typically 1 for success other values for warnings or errors</returns>
        public new short ConnectUsingCameraConfigurationXml(string bstrUsername, string bstrPassword, System.Xml.XmlDocument cameraConfigurationXml)
        {
            // Listeners are told before the connect call so they see the change even when the
            // connect fails; a null document throws before connecting but after the event.
            FirePropertyChangedEvent();
            return ConnectUsingCameraConfigurationXml(bstrUsername, bstrPassword, cameraConfigurationXml.OuterXml);
        }
        /// <summary>
        /// Connect using the specified multicast parameters.
        /// </summary>
        /// <param name="adr">the multicast ip address</param>
        /// <param name="p">the multicast port</param>
        /// <param name="cfg">the multicast camera configuration xml</param>
        /// <returns>a result, typically 1 for success other values for warnings or errors</returns>
        public new short ConnectMulticast(string adr, short p, System.Xml.XmlDocument cfg)
        {
            FirePropertyChangedEvent();
            return base.ConnectMulticast(adr, p, cfg.OuterXml);
        }
        /// <summary>
        /// Connect using the specified multicast parameters.
        /// </summary>
        /// <param name="adr">the multicast ip address</param>
        /// <param name="p">the multicast port</param>
        /// <param name="ssrc">the ssrc number</param>
        /// <param name="cfg">the multicast camera configuration xml</param>
        /// <param name="privacyMask">the privacymask</param>
        /// <returns>a result, typically 1 for success other values for warnings or errors</returns>
        public override short ConnectMulticast2(string adr, short p, int ssrc, string cfg, string privacyMask)
        {
            // Routes the string overload through the virtual six-argument one so a subclass
            // overriding that overload also handles this path; the privacy mask version is 0 here.
            return ConnectMulticast2(adr, p, ssrc, cfg, privacyMask, 0);
        }
        /// <summary>
        /// Connect using the specified multicast parameters.
        /// </summary>
        /// <param name="adr">the multicast ip address</param>
        /// <param name="p">the multicast port</param>
        /// <param name="ssrc">the ssrc number</param>
        /// <param name="cfg">the multicast camera configuration xml</param>
        /// <param name="privacyMask">the privacymask</param>
        /// <param name="privacyMaskVersion">the privacymask version</param>
        /// <returns>a result, typically 1 for success other values for warnings or errors</returns>
        public virtual short ConnectMulticast2(string adr, short p, int ssrc, string cfg, string privacyMask, int privacyMaskVersion)
        {
            // The privacy mask version is accepted but not forwarded, since the base call takes no
            // version argument.
            FirePropertyChangedEvent();
            return base.ConnectMulticast2(adr, p, ssrc, cfg, privacyMask);
        }
        /// <summary>
        /// Connect using the specified multicast parameters.
        /// </summary>
        /// <param name="adr">the multicast ip address</param>
        /// <param name="p">the multicast port</param>
        /// <param name="ssrc">the ssrc number</param>
        /// <param name="cfg">the multicast camera configuration xml</param>
        /// <param name="privacyMask">the privacymask</param>
        /// <param name="privacyMaskVersion">the privacymask version</param>
        /// <returns>a result, typically 1 for success other values for warnings or errors</returns>
        public virtual short ConnectMulticast2(string adr, short p, int ssrc, System.Xml.XmlDocument cfg, string privacyMask, int privacyMaskVersion)
        {
            FirePropertyChangedEvent();
            return base.ConnectMulticast2(adr, p, ssrc, cfg.OuterXml, privacyMask);
        }
        #endregion

        #region IImageViewer interface implementation
        /// <summary>
        /// Gets or sets the cameraid of this imageviewer.
        /// </summary>
        public Guid CameraId { get; set; }
        /// <summary>
        /// Gets or sets the camera name of this imageviewer.
        /// </summary>
        public string CameraName { get; set; }
        /// <summary>
        /// Gets the ImageViewer type of this imageviewer.
        /// </summary>
        public ImageViewerType ImageViewerType
        {
            get
            {
                return _imageViewerType;
            }
        }

        /// <summary>
        /// Gets whether the titlebar is currently showing.
        /// </summary>
        public bool IsTitlebarShown { get; private set; }

        /// <summary>
        /// Suppress the titlebar.
        /// </summary>
        /// <param name="p1">1 to hide. 0 to show.</param>
        /// <returns>a result, typically 1 for success other values for warnings or errors</returns>
        public override short SetSuppressTitlebar(short p1)
        {
            // The parameter suppresses the title bar, so the shown state is its inverse: 0 means
            // shown, any other value hidden.
            IsTitlebarShown = p1 == 0;
            return base.SetSuppressTitlebar(p1);
        }

        /// <summary>
        /// Gets or sets the controller manager.
        /// </summary>
        public IControllerManager ControllerManager { get; set; }
        /// <summary>
        /// Gets or sets whether bounding box layers are drawn. Used when print preview is displayed.
        /// </summary>
        public bool HideBoundingBoxLayersTemp { get; set; }

        /// <summary>
        /// Gets or sets whether this view is currently selected.
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Set whether this view is currently selected.
        /// </summary>
        /// <param name="bEnable">1 if it is selected, 0 if it's not</param>
        /// <returns></returns>
        public override short SetSelectedStatus(short bEnable)
        {
            // Any non-zero value counts as selected; the local flag is set before the native call
            // whatever that call returns.
            IsSelected = bEnable != 0;
            return base.SetSelectedStatus(bEnable);
        }

        /// <summary>
        /// Initialize the imageviewer now that it is created. This only applies if the parent is known to contain an activex imageviewer.
        /// </summary>
        public void Initialize()
        {
            // Init runs on every call, but the factory notice and the handler wiring below happen
            // only once, so calling Initialize again does not double-subscribe.
            Init();

            if (!_initialized)
            {
                ImageViewerFactory.ImageViewerInitialized(this);

                this.onConnectResponseReceived += ImageViewer_onConnectResponseReceived;

                // Size and location change events
                this.SizeChanged += new EventHandler(ImageViewerActiveX_SizeChanged);
                this.LocationChanged += new EventHandler(ImageViewerActiveX_LocationChanged);
            }

            _initialized = true;
        }

        /// <summary>
        /// Close down the imageviewer.
        /// </summary>
        public override void Close()
        {
            // Handlers are only detached and CloseEvent only raised if Initialize ran; the base
            // Close always runs, and clearing the flag afterwards lets a later Initialize wire
            // everything up again.
            if (_initialized)
            {
                this.onConnectResponseReceived -= ImageViewer_onConnectResponseReceived;
                // Size and location change events
                this.SizeChanged -= new EventHandler(ImageViewerActiveX_SizeChanged);
                this.LocationChanged -= new EventHandler(ImageViewerActiveX_LocationChanged);
                FireCloseEvent();
            }
            base.Close();
            _initialized = false;
        }

        /// <summary>
        /// Disconnect the client - this will cause the ImageViewer to connected = false.
        /// Generally, this isn't needed to be called by implementors as the release of the imageviewer will call close or disconnect on it.
        /// </summary>
        public override void Disconnect()
        {
            // The flag is cleared before the native disconnect so it reads false even if that call
            // throws.
            _connected = false;
            base.Disconnect();
        }

        /// <summary>
        /// Disconnect the multicast connection - this will cause the ImageViewer to connected = false.
        /// Generally, this isn't needed to be called by implementors as the release of the imageviewer will call close or disconnect on it.
        /// </summary>
        public void DisconnectMulticast()
        {
            // Only the local flag is cleared; nothing is sent to the native control for multicast.
            _connected = false;
        }

        /// <summary>
        /// Start the live display (start getting images from the server/multicast).
        /// </summary>
        /// <returns>the result, 1 for success, negative values for errors</returns>
        public override short LiveStart()
        {
            // PassToActiveX starts true, so with no handlers or handlers that leave it alone the
            // native control starts live as usual; a handler sets it false to take over, and the
            // method then reports success (1) without touching the control.
            ImageViewerEventArgs args = new ImageViewerEventArgs() { PassToActiveX = true };
            FireStartLiveEvent(args);

            if (args.PassToActiveX)
                return base.LiveStart();

            return 1;
        }

        /// <summary>
        /// Stop the live display (stop getting images from the server/multicast).
        /// </summary>
        /// <returns>the result, 1 for success, negative values for errors</returns>
        public override short LiveStop()
        {
            // Mirrors LiveStart: a StopLiveEvent handler can clear PassToActiveX to keep the
            // native control from stopping, and 1 is returned in that case.
            ImageViewerEventArgs args = new ImageViewerEventArgs() { PassToActiveX = true };
            FireStopLiveEvent(args);

            if (args.PassToActiveX)
                return base.LiveStop();

            return 1;
        }

        /// <summary>
        /// Gets the current displayed image as a bitmap.
        /// </summary>
        /// <param name="digitalZoomAreaOnly">whether to only include the zoom area</param>
        /// <returns>a bitmap representing the current displayed image</returns>
        public Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomAreaOnly)
        {
            Bitmap ret = null;

            object pData = null;
            long pulDataLength = 0;
            short psWidth = 0;
            short psHeight = 0;
            short psRowWidth = 0;
            // Despite the name, 1 here means only the digital zoom area is captured and 0 means
            // the whole image.
            short bigImage = digitalZoomAreaOnly ? (short)1 : (short)0;

            // The format passed is 2 (the value the native format list gives for clfBGRA), and the
            // call fills data, size and row stride through the ref arguments; a zero result means
            // no image, and the method then returns null.
            short result = GetCurrentDisplayedImageAsBitmap2((short)2 /*clfBGRA*/, bigImage, ref pData, ref pulDataLength,
                                                                ref psWidth, ref psHeight, ref psRowWidth);
            if (result != 0)
            {
                // The native buffer is pinned so its address stays fixed while the wrapping bitmap
                // reads it; the handle must be freed after the copy or the array stays pinned for
                // the control's lifetime.
                GCHandle handle = GCHandle.Alloc(pData, GCHandleType.Pinned);
                Bitmap img = new Bitmap(psWidth, psHeight, psRowWidth, PixelFormat.Format24bppRgb, handle.AddrOfPinnedObject());
                // The first bitmap only wraps the pinned memory, so this copy is what outlives the
                // unpinning; returning img itself would point at memory the collector can move
                // once the handle is freed.
                ret = new Bitmap(img);
                handle.Free();
            }

            return ret;
        }
        #endregion

        #region Bitmap functionality
        void SetOverlay(object pData, short overlayId, short width, short height, short rowWidth, bool keepAspectRatio,
                                bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor,
                                System.Windows.Forms.DockStyle verticalDock,
                                System.Windows.Forms.DockStyle horizontalDock,
                                double absolutePosX, double absolutePosY)
        {

            // The same guard is repeated because this overload can be reached on its own, and the
            // native control needs a live handle.
            if (this.IsDisposed || !this.IsHandleCreated)
            {
                return;
            }

            if (pData != null)
            {
                // Overlay data is always sent as premultiplied BGRA, which is the layout
                // GenerateSetOverlayData produces.
                ColorFormat cFormat = ColorFormat.clfBGRAPf;

                OverlayPositionHorizontal opHorizontal;
                switch (horizontalDock)
                {
                    case System.Windows.Forms.DockStyle.Left:
                        opHorizontal = OverlayPositionHorizontal.ophLeft;
                        break;
                    case System.Windows.Forms.DockStyle.Right:
                        opHorizontal = OverlayPositionHorizontal.ophRight;
                        break;
                    default:
                        // With no left or right dock, an X of exactly 0 means centre; any other
                        // value, even a negative one, selects absolute positioning, so an overlay
                        // cannot be placed absolutely at X = 0.
                        if (absolutePosX == 0)
                            opHorizontal = OverlayPositionHorizontal.ophCenter;
                        else
                            opHorizontal = OverlayPositionHorizontal.ophAbsolutePosX;
                        break;
                }

                OverlayPositionVertical opVertical;
                switch (verticalDock)
                {
                    case System.Windows.Forms.DockStyle.Top:
                        opVertical = OverlayPositionVertical.opvTop;
                        break;
                    case System.Windows.Forms.DockStyle.Bottom:
                        opVertical = OverlayPositionVertical.opvBottom;
                        break;
                    default:
                        // Same rule as the horizontal case: Y of exactly 0 centres the overlay
                        // vertically, any other value is used as an absolute position.
                        if (absolutePosY == 0)
                            opVertical = OverlayPositionVertical.opvCenter;
                        else
                            opVertical = OverlayPositionVertical.opvAbsolutePosY;
                        break;
                }

                SetOverlay(overlayId, //int sOverlayID
                            cFormat, //ColorFormat cFormat,  (clfBGRA = 2, clfRGBA = 3, clfBGRAPf = 354, clfRGBAPf = 355, clfYUY2 = 356, clfUYVY = 357, clfYV12 = 358, clfNV12 = 359)
                            ref pData, //ref object pData,
                            width, //short width,
                            height, //short height,
                            rowWidth, //short rowWidth,
                            (keepAspectRatio) ? (short)1 : (short)0, //short keepAspectRatio,
                            (scaleWithDigitalZoom) ? (short)1 : (short)0,
                            (scaleOverlay) ? (short)1 : (short)0, //short scaleOverlay,
                            scaleFactor,
                            opVertical,  //OverlayPositionVertical opVertical,
                            opHorizontal,  //OverlayPositionHorizontal opHorizontal,
                            absolutePosX, //double absolutePosX,
                            absolutePosY); //double absolutePosY
            }
            else // remove a overlay from the imageviewer
            {
                // Removing an overlay still goes through the same native call: a four-byte
                // placeholder with zero width and height and a row width of 1 stands in for image
                // data, with centred position and no offset.
                byte[] dummy = new byte[4];
                object pDataDummy = new VariantWrapper(dummy);
                SetOverlay(overlayId,
                            ColorFormat.clfBGRAPf, //ColorFormat cFormat,
                            ref pDataDummy, //ref object pData,
                            0, //short width,
                            0, //short height,
                            1, //short rowWidth,
                            (keepAspectRatio) ? (short)1 : (short)0, //short keepAspectRatio,
                            (scaleWithDigitalZoom) ? (short)1 : (short)0,
                            (scaleOverlay) ? (short)1 : (short)0, //short scaleOverlay,
                            scaleFactor,
                            OverlayPositionVertical.opvCenter,  //OverlayPositionVertical opVertical,
                            OverlayPositionHorizontal.ophCenter,  //OverlayPositionHorizontal opHorizontal,
                            0, //double absolutePosX,
                            0); //double absolutePosY
            }

            // Repaints so an added, moved or removed overlay shows without waiting for the next
            // frame.
            Invalidate();
        }

        private object GenerateSetOverlayData(Bitmap bitmap, out short width, out short height, out short rowWidth)
        {
            object pData;
            if (bitmap != null)
            {
                // Convert.ToInt16 throws an OverflowException for a bitmap wider or taller than
                // 32767 pixels, and rowWidth wraps once width exceeds 8191 because width * 4 no
                // longer fits a short.
                width = Convert.ToInt16(bitmap.Width);
                height = Convert.ToInt16(bitmap.Height);
                // Four bytes per pixel, because the bitmap is locked as 32bpp premultiplied ARGB
                // below; for example a 200 by 50 bitmap gives a row width of 800 and a buffer of
                // 40000 bytes.
                rowWidth = (short)(width * 4);

                // Locking in premultiplied ARGB makes GDI+ convert the pixels into the layout that
                // matches the clfBGRAPf format later passed to the native overlay call, whatever
                // the bitmap's own format is.
                BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppPArgb);

                // The copy assumes the locked stride equals width * 4, which holds for a 32bpp
                // lock since every row is already a multiple of four bytes.
                int Length = rowWidth * height;
                byte[] rgbValues = new byte[Length];

                // Copy the RGB values into the array.
                System.Runtime.InteropServices.Marshal.Copy(data.Scan0, rgbValues, 0, Length);
                // The VariantWrapper makes the byte array marshal as a VARIANT holding an array,
                // which is the form the native ref object parameter is given in both the set and
                // remove paths.
                pData = new VariantWrapper(rgbValues);
                // Unlocking after the copy is required before the caller may dispose the bitmap;
                // the copied array no longer depends on the bitmap.
                bitmap.UnlockBits(data);
            }
            else
            {
                // A null bitmap produces the same placeholder the remove path uses, so the later
                // null check on pData never sees null from here and the set path runs with
                // zero-sized data.
                width = 0;
                height = 0;
                rowWidth = 1;
                byte[] dummy = new byte[4];
                pData = new VariantWrapper(dummy);
            }
            return pData;
        }
        /// <summary>
        /// Set the specified overlay with the specified parameters.
        /// </summary>
        /// <param name="bitmap">the bitmap image to set/remove</param>
        /// <param name="overlayId">the id of the overlay image to set</param>
        /// <param name="keepAspectRatio">whether to keep the aspect ratio of the image when scaling</param>
        /// <param name="scaleWithDigitalZoom">whether to scale the bitmap with the imageviewer digital zoom</param>
        /// <param name="scaleOverlay">whether to scale the bitmap based on the scale factor or to use the bitmaps native size</param>
        /// <param name="scaleFactor">the scale factor to use if scaling</param>
        /// <param name="verticalDock">where to dock the overlay image (top, bottom, none)</param>
        /// <param name="horizontalDock">where to dock the overlay image (left, right, none)</param>
        /// <param name="absolutePosX">the absolute x position to set the overlay with 0 to use horizontal dock setting</param>
        /// <param name="absolutePosY">the absolute y position to set the overlay with 0 to use vertical dock setting</param>
        /// <param name="disposeBitmap">dispose the used bitmap</param>
        public void SetOverlay(Bitmap bitmap, short overlayId, bool keepAspectRatio,
                                bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor,
                                System.Windows.Forms.DockStyle verticalDock,
                                System.Windows.Forms.DockStyle horizontalDock,
                                double absolutePosX, double absolutePosY, bool disposeBitmap)
        {
            // Calls made before the window handle exists or after disposal are dropped silently
            // rather than reaching the native control.
            if (this.IsDisposed || !this.IsHandleCreated)
            {
                return;
            }
            short width;
            short height;
            short rowWidth;
            object pData = GenerateSetOverlayData(bitmap, out width, out height, out rowWidth);
            // The bitmap may be disposed here because its pixels were already copied into pData;
            // with disposeBitmap false the caller keeps ownership.
            if (bitmap != null && disposeBitmap) bitmap.Dispose();
            SetOverlay(pData, overlayId, width, height, rowWidth, keepAspectRatio, scaleWithDigitalZoom, scaleOverlay, scaleFactor, verticalDock, horizontalDock, absolutePosX, absolutePosY);
        }

        #endregion

        #region Other methods


        /// <summary>
        /// Set the time zone for the embedded time in exported video.
        /// </summary>
        /// <param name="timeZone">the time zone to set</param>
        public void SetTimeZone(TimeZoneInfo timeZone)
        {
            // TimeZoneInfo.Id is passed as the name; a null zone throws before anything is set.
            SetTimeZone(timeZone.Id);
            Invalidate();
        }
        #endregion

        #region Event helpers

        void FirePropertyChangedEvent()
        {
            if (PropertyChangedEvent != null)
                PropertyChangedEvent(this, new EventArgs());
        }

        void FireCloseEvent()
        {
            if (CloseEvent != null)
                CloseEvent(this, new EventArgs());
        }

        void FireStartLiveEvent(ImageViewerEventArgs args)
        {
            if (StartLiveEvent != null)
                StartLiveEvent(this, args);
        }

        void FireStopLiveEvent(ImageViewerEventArgs args)
        {
            if (StopLiveEvent != null)
                StopLiveEvent(this, args);
        }
        #endregion

        #region Obsolete/Unrelevant members

        [Obsolete("Will be removed in version 11.0")]
        public short SetCameraConfigurationXml(XmlDocument cameraConfigurationXml)
        {
            return SetCameraConfigurationXml(cameraConfigurationXml.OuterXml);
        }

        /// <summary>
        /// Parameters to be passed to IImageViewer.SetRenderingParameters() before connecting
        /// </summary>
        /// <param name="hardwareAcceleration">enable/disable use of hardware acceleartion</param>
        /// <param name="bstrRenderingOptions">string containing rendering options</param>
        /// <param name="bstrBufferingParameters">string containing buffering parameters</param>
        [Obsolete("No longer used in ActiveX version", false)]
        public void PreConnectSetRenderingParameters(bool hardwareAcceleration, string bstrRenderingOptions, string bstrBufferingParameters)
        {
        }

        /// <summary>
        /// Set whether hardware acceleration should be used.
        /// </summary>
        /// <param name="hardwareAcceleration">enable/disable hardware acceleration</param>
        [Obsolete("No longer used in ActiveX version", false)]
        public void SetHardwareAcceleration(bool hardwareAcceleration)
        {
        }

        #endregion

        #region Removed members

        /// <summary>Removed</summary>
        public event EventHandler<DropEventArgs> ImageViewerDrop;

        /// <summary>Removed</summary>
        public event VideoImageEventHandler VideoImageDisplayed;

        /// <summary>Removed</summary>
        public event EventHandler<PtzMoveEventArgs> onMouseControlledPtzMoveStep;

        /// <summary>Removed</summary>
        public event EventHandler<PtzMoveEventArgs> onMouseControlledPtzMoveStart;

        /// <summary>Removed</summary>
        public event EventHandler<PtzMoveEventArgs> onMouseControlledPtzMoveStop;

        /// <summary>Removed</summary>
        public System.Windows.Forms.Control GetWindowsFormsControl()
        {
            return this;
        }
        /// <summary>Removed</summary>
        public string CameraAddress { get; set; }
        /// <summary>Removed</summary>
        public void SetPlaybackValues(DateTime time, double speed)
        {
        }
        /// <summary>Removed</summary>
        public System.Windows.Thickness ControlsMargin { get; set; }
        /// <summary>Removed</summary>
        public Guid ShapesOverlayAdd(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return Guid.Empty;
        }
        /// <summary>Removed</summary>
        public bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes)
        {
            return true;
        }
        /// <summary>Removed</summary>
        public bool ShapesOverlayUpdate(Guid id, ShapesOverlayRenderParameters renderParameters)
        {
            return true;
        }
        /// <summary>Removed</summary>
        public bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return true;
        }
        /// <summary>Removed</summary>
        public void ShapesOverlayRemove(Guid id)
        {
        }
        /// <summary>Removed</summary>
        public Guid FrameworkElementsOverlayAdd(IEnumerable<FrameworkElement> frameworkElements, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            return Guid.Empty;
        }
        /// <summary>Removed</summary>
        public bool FrameworkElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> frameworkElements, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            return false;
        }
        /// <summary>Removed</summary>
        public bool FrameworkElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> frameworkElements)
        {
            return false;
        }
        /// <summary>Removed</summary>
        public bool FrameworkElementsOverlayUpdate(Guid id, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            return false;
        }
        /// <summary>Removed</summary>
        public void FrameworkElementsOverlayRemove(Guid id)
        {
        }
        /// <summary>Resets the browse cache and goes to the current time when it lies within the given range.</summary>
        public void ResetBrowseCache(DateTime fromTime, DateTime toTime, DateTime currentTime)
        {
            // Both bounds are inclusive; a current time outside the range leaves the cache and
            // position as they are.
            if ((currentTime >= fromTime) && (currentTime <= toTime))
            {
                Reset(ResetOptions.roAutomatic);
                // The native control takes times as doubles, so the DateTime is converted by
                // TimeConverter first.
                GoTo(TimeConverter.ToDouble(currentTime));
            }
        }
        /// <summary>Removed</summary>
        public PtzButtonsMode PtzPanButtonsMode { get; set; }
        /// <summary>Removed</summary>
        public PtzButtonsMode PtzTiltButtonsMode { get; set; }
        /// <summary>Removed</summary>
        public PtzButtonsMode PtzZoomButtonsMode { get; set; }


        #endregion

        #region Event Handling

        /// <summary>Forwards</summary>
        event _DImageViewerEvents_onConnectResponseReceivedEventHandler IImageViewer.onConnectResponseReceived
        {
            // The explicit interface events forward to the control's own events, so subscribing
            // through IImageViewer and directly on the control reaches the same handler list.
            add { this.onConnectResponseReceived += value; }
            remove { this.onConnectResponseReceived -= value; }
        }
        /// <summary>Forwards</summary>
        event _DImageViewerEvents_onImageOrPaintSizeChangedEventHandler IImageViewer.onImageOrPaintSizeChanged
        {
            add { this.onImageOrPaintSizeChanged += value; }
            remove { this.onImageOrPaintSizeChanged -= value; }
        }
        /// <summary>Forwards</summary>
        event _DImageViewerEvents_onImageReceivedEventHandler IImageViewer.onImageReceived
        {
            add { this.onImageReceived += value; }
            remove { this.onImageReceived -= value; }
        }
        /// <summary>Forwards</summary>
        event _DImageViewerEvents_onLiveInformationStatePackageChangedEventHandler IImageViewer.onLiveInformationStatePackageChanged
        {
            add { this.onLiveInformationStatePackageChanged += value; }
            remove { this.onLiveInformationStatePackageChanged -= value; }
        }
        /// <summary>Forwards</summary>
        event _DImageViewerEvents_onRecordedImageDisplayedEventHandler IImageViewer.onRecordedImageDisplayed
        {
            add { this.onRecordedImageDisplayed += value; }
            remove { this.onRecordedImageDisplayed -= value; }
        }
        /// <summary>Forwards</summary>
        event _DImageViewerEvents_onMouseControlledPtzCenterEventHandler IImageViewer.onMouseControlledPtzCenter
        {
            add { this.onMouseControlledPtzCenter += value; }
            remove { this.onMouseControlledPtzCenter -= value; }
        }
        /// <summary>Forwards</summary>
        event _DImageViewerEvents_onMouseControlledPtzRectangleEventHandler IImageViewer.onMouseControlledPtzRectangle
        {
            add { this.onMouseControlledPtzRectangle += value; }
            remove { this.onMouseControlledPtzRectangle -= value; }
        }
        /// <summary>Forwards</summary>
        event _DImageViewerEvents_onVirtualJoystickMoveEventHandler IImageViewer.onVirtualJoystickMove
        {
            add { this.onVirtualJoystickMove += value; }
            remove { this.onVirtualJoystickMove -= value; }
        }
        /// <summary>Forwards</summary>
        event EventHandler IImageViewer.onGridMaskChanged
        {
            add { this.onGridMaskChanged += value; }
            remove { this.onGridMaskChanged -= value; }
        }
        /// <summary>Forwards</summary>
        event EventHandler IImageViewer.onClick
        {
            add { this.onClick += value; }
            remove { this.onClick -= value; }
        }
        /// <summary>Forwards</summary>
        event EventHandler IImageViewer.onDoubleClick
        {
            add { this.onDoubleClick += value; }
            remove { this.onDoubleClick -= value; }
        }
        /// <summary>Forwards</summary>
        event EventHandler IImageViewer.onRightClick
        {
            add { this.onRightClick += value; }
            remove { this.onRightClick -= value; }
        }
        /// <summary>Forwards</summary>
        event EventHandler IImageViewer.onMouseMove
        {
            add { this.onMouseMove += value; }
            remove { this.onMouseMove -= value; }
        }
        /// <summary>Forwards</summary>
        event EventHandler IImageViewer.onMouseHover
        {
            add { this.onMouseHover += value; }
            remove { this.onMouseHover -= value; }
        }
        /// <summary>Forwards</summary>
        event EventHandler IImageViewer.onMouseLeave
        {
            add { this.onMouseLeave += value; }
            remove { this.onMouseLeave -= value; }
        }
        /// <summary>Forwards</summary>
        event EventHandler IImageViewer.onClickInHeader
        {
            add { this.onClickInHeader += value; }
            remove { this.onClickInHeader -= value; }
        }
        /// <summary>Forwards</summary>
        event _DImageViewerEvents_onScrollWheelEventHandler IImageViewer.onScrollWheel
        {
            add { this.onScrollWheel += value; }
            remove { this.onScrollWheel -= value; }
        }
        /// <summary>Forwards</summary>
        event _DImageViewerEvents_onMiddleButtonClickEventHandler IImageViewer.onMiddleButtonClick
        {
            add { this.onMiddleButtonClick += value; }
            remove { this.onMiddleButtonClick -= value; }
        }
        /// <summary>Forwards</summary>
        System.Drawing.Point IImageViewer.Location
        {
            get { return this.Location; }
        }
        /// <summary>Forwards</summary>
        System.Drawing.Size IImageViewer.Size
        {
            get { return this.Size; }
        }


        #endregion
    }
}
