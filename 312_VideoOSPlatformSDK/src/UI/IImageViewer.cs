/*
 * Declares the contract for an image viewer control and the delegate behind its video image event.
 * It covers connecting by camera configuration XML or by multicast, live and recorded viewing,
 * browsing, Ptz commands, header and overlay appearance, and mouse and key events. It also covers
 * the layout and threading members of a Windows Forms control. Most operations return a short, and
 * most on/off arguments are shorts rather than bools. Many events have a Set...EventStatus method
 * with a matching name, so an event and its switch can be found by name.
 */
using System;
using VideoOS.Platform.Client;
using System.Windows.Forms;
using System.Windows.Input;

using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows.Shapes;
using System.Drawing;
using VideoOS.UI.Common.WPF.VideoPlayer;
using ShapesOverlayRenderParameters = VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters;

namespace VideoOS.Platform.SDK.UI
{
    internal interface IImageViewer
    {
        /// <summary>
        /// Paired by name with SetOnConnectResponseReceivedEventStatus, which takes a short switch
        /// for this event.
        /// </summary>
        event EventHandler<OnConnectResponseReceivedEventArgs> onConnectResponseReceived;

        short SetClientMode(short sClientMode);
        short SetOnConnectResponseReceivedEventStatus(short bEnable);
        /// <summary>
        /// Credentials are separate strings, and the camera configuration is one XML string;
        /// SetCameraConfigurationXml takes the same kind of XML without credentials.
        /// </summary>
        short ConnectUsingCameraConfigurationXml( string bstrUsername, string bstrPassword, string bstrCameraConfigurationXml );

        short SetCameraConfigurationXml(string bstrCameraConfigurationXml);
        short GetConnectionStatus();
        void Disconnect();

        void Close();

        short SetXmlEncoding( string bstrXmlEncoding );
        short ReplaceTextString( short nTextId, string bstrTextString);

        /// <summary>
        /// Each colour channel is a byte, so it runs 0 to 255. The first three arguments give the
        /// selected shade, the next three the unselected shade, and sFading is a separate short.
        /// </summary>
        short SetHeaderShadeColors(
            byte sRedSelected,
            byte sGreenSelected,
            byte sBlueSelected,
            byte sRedUnselected,
            byte sGreenUnselected,
            byte sBlueUnselected,
            short sFading);
        /// <summary>
        /// Fourteen arguments in fixed order: selected RGB, selected shadow RGB, a short shadow
        /// switch, then the same three groups for the unselected state.
        /// </summary>
        short SetHeaderFontColors(
            byte sRedSelected, 
            byte sGreenSelected, 
            byte sBlueSelected, 
            byte sRedSelectedShadow, 
            byte sGreenSelectedShadow, 
            byte sBlueSelectedShadow, 
            short bEnableSelectedShadow, 
            byte sRedUnselected, 
            byte sGreenUnselected, 
            byte sBlueUnselected, 
            byte sRedUnselectedShadow, 
            byte sGreenUnselectedShadow, 
            byte sBlueUnselectedShadow, 
            short bEnableUnselectedShadow );
        /// <summary>
        /// The label text comes with its own RGB colour, each channel a byte.
        /// </summary>
        short SetIndicatorPrefixLabel(
            string bstrIndicatorPrefixLabel, 
            byte sLabelColorRed, 
            byte sLabelColorGreen, 
            byte sLabelColorBlue);

        short EnableOverlayedBorder(short bEnable);
        short SetTitleBarTextOffset( short sTextPixelOffset );
        short EnableShadowOnTitlebar( short bEnable );

        short EnableAllOverlayedTexts(short bEnable);
        /// <summary>
        /// The 2 variants of this method and of EnableOverlayedText add a bBlank short after the
        /// enable switch, with the rest of the signature unchanged.
        /// </summary>
        short EnableAllOverlayedTexts2(short bEnable, short bBlank);
        /// <summary>
        /// Selects one text at a time by an OverlayTextId value from VideoOS.Platform.Client.
        /// </summary>
        short EnableOverlayedText(VideoOS.Platform.Client.OverlayTextId sID, short bEnable);
        short EnableOverlayedText2(VideoOS.Platform.Client.OverlayTextId sID, short bEnable, short bBlank);
        short Enable3DBorder(
            short bEnable);
        /// <summary>
        /// Sets the header switch and three display choices in one call: camera name, image
        /// timestamp and live indicator, all shorts.
        /// </summary>
        short SetShowImageHeaderStatus(
            short bEnable, 
            short bDisplayCameraName, 
            short bDisplayImageTimestamp, 
            short bDisplayLiveIndicator);
        short SetShowNewImageSignalStatus(
            short bEnable);
        short SetSuppressTitlebar(
            short bSuppress);
        short SetSelectedStatus(
            short bEnable);
        bool IsTitlebarShown { get; }

        event EventHandler<OnImageOrPaintSizeChangedEventArgs> onImageOrPaintSizeChanged;

        short SetOnImageOrPaintSizeChangedEventStatus(
            short bEnable);
        short SetMaintainImageAspectRatioStatus(
            short bEnable);
        short SetImageSmoothingStatus(
            short bEnable);
        short SetImageQuality(
            short nImageQuality);
        short SetRenderingOptions(
            string bstrRenderingOptions);

        void SetTimeZone(TimeZoneInfo timeZone);

        event EventHandler<OnImageReceivedEventArgs> onImageReceived;
        event EventHandler<OnLiveInformationStatePackageChangedEventArgs> onLiveInformationStatePackageChanged;

        /// <summary>
        /// Live start and stop come in plain and multicast pairs; the start and stop calls return a
        /// short, while DisconnectMulticast returns nothing.
        /// </summary>
        void DisconnectMulticast();
        short LiveStartMulticast();
        short LiveStart();
        short LiveStopMulticast();
        short LiveStop();

        short SetOnLiveInformationStatePackageChangedEventStatus(
            short bEnable);
        short SetOnImageReceivedEventStatus(
            short bEnable);
        short SetVideoStreamAttributes(
            string bstrAttributesString);

        event EventHandler<OnRecordedImageDisplayedEventArgs> onRecordedImageDisplayed;

        /// <summary>
        /// Speed is a float here, while SetPlaybackValues takes the speed as a double together with
        /// a DateTime.
        /// </summary>
        short SetSpeed(
            float fSpeed);
        /// <summary>
        /// Times in this group are doubles, so a DateTime must be converted before it can be
        /// passed.
        /// </summary>
        short SetPlaybackMode(
            short sPlaybackMode,
            double dPlayTime);
        short SetGotoTime(
            double dGotoTime);
        /// <summary>
        /// Returns a double, the same type SetGotoTime and GoTo accept, so by type a value read
        /// here can be passed straight back.
        /// </summary>
        double GetCurrentImageTimestamp();
        short SetOnRecordedImageDisplayedEventStatus(
            short bEnable);

        short StopBrowse();
        short StartBrowse();

        /// <summary>
        /// GoTo and Playback take a position as a double, while Next, Previous, their Sequence
        /// forms, Begin and End take no argument.
        /// </summary>
        short GoTo(
            double nImageMilliseconds);
        short Playback( double nImageMilliseconds );
        short Next();
        short Previous();
        short NextSequence();
        short PreviousSequence();
        short Begin();
        short End();

        short SetBrowseFadeImageTime(int timeBeforeFading);
        /// <summary>
        /// Buffering parameters travel as one string, which PreConnectSetRenderingParameters also
        /// accepts; the fade delay above is an int, not a short.
        /// </summary>
        short SetBufferingParameters(
            string bstrBufferingParameters);

        /// <summary>
        /// These three events have no switch each; the one switch with a matching name is
        /// SetOnMouseControlledPtzEventStatus.
        /// </summary>
        event EventHandler<OnMouseControlledPtzCenterEventArgs> onMouseControlledPtzCenter;
        event EventHandler<OnMouseControlledPtzRectangleEventArgs> onMouseControlledPtzRectangle;
        event EventHandler<OnVirtualJoystickMoveEventArgs> onVirtualJoystickMove;

        short SetMouseControlledPtzAutoUpdatesDigitalPtzStatus(
            short bEnabled);
        short SetSendMouseControlledPtzCommandsToServerStatus(
            short bEnabled);
        short SetOnMouseControlledPtzEventStatus(
            short bEnabled);

        /// <summary>
        /// Eleven argument-free Ptz calls: eight directions plus Home and two zoom calls.
        /// </summary>
        short PtzDown();
        short PtzDownLeft();
        short PtzDownRight();
        short PtzHome();
        short PtzLeft();
        short PtzRight();
        short PtzUp();
        short PtzUpLeft();
        short PtzUpRight();
        short PtzZoomIn();
        short PtzZoomOut();

        /// <summary>
        /// All six values come back through ref parameters, so the caller must declare and assign
        /// six short variables first, as C# requires for ref arguments, and read them after the
        /// call.
        /// </summary>
        short GetPtzRectangleAbsolute(
            ref short pnRefWidth, 
            ref short pnRefHeight, 
            ref short pnLeft, 
            ref short pnTop, 
            ref short pnRight, 
            ref short pnBottom);
        /// <summary>
        /// Every value is a short, so sizes and coordinates must lie within -32768 to 32767; a
        /// width of 3840 fits, but int or float values need an explicit cast.
        /// </summary>
        short PtzRectangleAbsolute(
            short nRefWidth, 
            short nRefHeight, 
            short nLeft, 
            short nTop, 
            short nRight, 
            short nBottom);
        /// <summary>
        /// Has the same argument list as PtzRectangleAbsolute; here the two differ only by name.
        /// </summary>
        short PtzRectangle(
            short nRefWidth, 
            short nRefHeight, 
            short nLeft, 
            short nTop, 
            short nRight, 
            short nBottom);

        /// <summary>
        /// Takes a centre point and a zoom value next to the same reference width and height that
        /// the rectangle calls take.
        /// </summary>
        short PtzCenter(
            short nRefWidth,
            short nRefHeight,
            short nCenterX,
            short nCenterY,
            short nZoom);       
        short SetAllowMouseControlledPtzStatus(short bEnable);

        short EnableVirtualJoystickPTZ(
            short bEnable);
        short SetDigitalZoomEnabledStatus(
            short bEnable);

        short ClearMotionOccurredSignal();
        short ClearEventOccurredSignal();
        short ClearAllSignals();

        // Multicast object
        short ConnectMulticast(
            string adr,
            int p,
            string cfg);
        /// <summary>
        /// Adds to ConnectMulticast's address, port and configuration an int ssrc and a privacy
        /// mask string with its int version.
        /// </summary>
        short ConnectMulticast2(
            string adr, 
            int p,
            int ssrc,
            string cfg,
            string privacyMask, 
            int privacyMaskVersion);

        // IPIX image object
        short GetIpixSplitMode();
        /// <summary>
        /// A short index picks the view, which is set by float pan, tilt and zoom; the three
        /// getters below read each value back per index.
        /// </summary>
        short SetIpixViewpoint(
            short nSpiltModeViewIndex,
            float fPan,
            float fTilt,
            float fZoom);
        short SetIpixSplitMode(
            short nSplitMode);
        float GetIpixViewpointPan(
            short nSplitViewIndex);
        float GetIpixViewpointTilt(
            short nSpiltModeViewIndex);
        float GetIpixViewpointZoom(
            short nSpiltModeViewIndex);

        /// <summary>
        /// Each of these mouse and key events has a Set...EventStatus switch with a matching name
        /// further down, except onKeyUpEvent, whose switch is SetOnKeyUpEvent.
        /// </summary>
        event EventHandler onClick;
        event EventHandler onDoubleClick;
        event EventHandler onRightClick;
        event EventHandler onMouseMove;
        event EventHandler onMouseHover;
        event EventHandler onMouseLeave;
        event EventHandler onClickInHeader;
        /// <summary>
        /// Written with its full namespace because both System.Windows.Forms and
        /// System.Windows.Input are imported and each defines KeyEventArgs; this is the WPF type.
        /// </summary>
        event EventHandler<System.Windows.Input.KeyEventArgs> onKeyUpEvent;
        event EventHandler<PtzScrollWheelEventArgs> onScrollWheel;
        event EventHandler onMiddleButtonClick;

        short SetOnMouseHoverEventStatus(
            short bEnable);
        short SetOnMouseLeaveEventStatus(
            short bEnable);
        short SetOnClickEventStatus(
            short bEnable);
        short SetOnDoubleClickEventStatus(
            short bEnable);
        short SetOnRightClickEventStatus(
            short bEnable);
        short SetOnScrollWheelEventStatus(
            short bEnable);
        short SetOnMiddleButtonClickEventStatus(
                short bEnable);
        short SetOnClickInHeaderEventStatus(
            short bEnable);
        short SetOnMouseMoveEventStatus(
            short bEnable);
        short SetOnKeyUpEvent(
            short bEnable);

        /// <summary>
        /// The drop flag and the DragDrop event go together; DragEventHandler is the Windows Forms
        /// delegate.
        /// </summary>
        bool DoAllowDrop { get; set; }
        event DragEventHandler DragDrop;

        void SetUpdatedToken(string token);

        event EventHandler<ImageViewerEventArgs> StartLiveEvent;
        event EventHandler<ImageViewerEventArgs> StopLiveEvent;

        event EventHandler PropertyChangedEvent;

        event EventHandler CloseEvent;
        string CameraName { get; set; }
        Guid CameraId { get; set; }
        bool Connected { get; }

        void Initialize();

        /// <summary>
        /// Eleven arguments: the bitmap, a short id, three bool scaling switches, a double scale
        /// factor, two Windows Forms DockStyle values, an absolute position as two doubles, and a
        /// disposeBitmap bool.
        /// </summary>
        void SetOverlay(Bitmap bitmap, short overlayId, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay,
            double scaleFactor, DockStyle verticalDock, DockStyle horizontalDock, double absolutePosX, double absolutePosY, bool disposeBitmap);

        Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomAreaOnly);

        void SetOnMulticastStatsEvent(short enable);

        /// <summary>
        /// From here to Dispose, the members match System.Windows.Forms.Control by name and
        /// signature, so a class deriving from Control meets them with its inherited members.
        /// InvokeRequired and BeginInvoke are the usual way to move work onto the control's UI
        /// thread.
        /// </summary>
        event EventHandler SizeChanged;
        event EventHandler LocationChanged;
        bool InvokeRequired { get; }
        bool Visible { get; set; }
        bool Capture { get; set; }
        DockStyle Dock { get; set; }
        bool Created { get; }
        System.Drawing.Point Location { get; set; }
        System.Drawing.Size Size { get; set; }
        IAsyncResult BeginInvoke(Delegate method);
        void SuspendLayout();
        void ResumeLayout(bool performLayout);
        void CreateControl();
        System.Drawing.Point PointToClient(System.Drawing.Point point);
        void Dispose();

        /// <summary>
        /// Hardware acceleration appears twice: as a bool in this call and as an int in
        /// SetHardwareAcceleration.
        /// </summary>
        void PreConnectSetRenderingParameters(bool hardwareAcceleration, string bstrRenderingOptions, string bstrBufferingParameters);
        void SetHardwareAcceleration(int hardwareAcceleration);
        Control GetWindowsFormsControl();
        string CameraAddress { get; set; }
        /// <summary>
        /// Unlike SetGotoTime and SetSpeed, this takes the time as a DateTime and the speed as a
        /// double in one call.
        /// </summary>
        void SetPlaybackValues(DateTime time, double speed);

        /// <summary>
        /// Uses the VideoImageEventHandler delegate declared after the interface rather than
        /// EventHandler&lt;T&gt;.
        /// </summary>
        event VideoImageEventHandler VideoImageDisplayed;

        /// <summary>
        /// Add returns a Guid, and the Update overloads and Remove take a Guid id. The Update
        /// overloads take the shapes, the render parameters or both, each returning bool. Shape is
        /// the WPF type from System.Windows.Shapes.
        /// </summary>
        Guid ShapesOverlayAdd(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters);
        bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes);
        bool ShapesOverlayUpdate(Guid id, ShapesOverlayRenderParameters renderParameters);
        bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters);
        void ShapesOverlayRemove(Guid id);
        void SetPrivacyMaskLifted(bool lift);
        bool AdaptiveStreaming { get; set; }
        bool ShowInitialImage { get; set; }
    }

    /// <summary>
    /// Declared at namespace level next to the interface; handlers receive the sender and a
    /// VideoImageEventArgs.
    /// </summary>
    internal delegate void VideoImageEventHandler(object sender, VideoImageEventArgs e);
}
