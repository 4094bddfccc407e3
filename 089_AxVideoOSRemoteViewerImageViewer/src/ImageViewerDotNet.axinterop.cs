/*
 * Adapts the ActiveX image viewer's COM event callbacks into .NET events on an AxImageViewerDotNet
 * control. The multicaster implements _DImageViewerEvents. When the native control fires a
 * callback, the matching method packs the arguments into a fresh argument object, or a plain
 * System.EventArgs when there are none, and hands it to the parent's RaiseOn method with the
 * parent as sender. The delegates declare the handler shapes for the callbacks that carry data,
 * and the argument classes are field holders filled once by their constructors. The only shared
 * state is the parent reference, which must be supplied at construction before any callback
 * arrives.
 */
namespace AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM reaches this sink only
    /// through the _DImageViewerEvents interface it implements. Every method is virtual and does
    /// the same two steps: build an argument object from the callback's parameters, then call the
    /// parent's matching Raise method. A subclass can therefore override one callback to change or
    /// suppress its forwarding without touching the others.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxImageViewerDotNetEventMulticaster : VideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents {
        
        // VARIABLES --------------------------------------------------------------------
        /// <summary>
        /// The Parent ActiveX Control.        
        /// </summary>
        private AxImageViewerDotNet parent;

        /// <summary>
        /// Keeps the control whose events are raised. The reference is not checked, and every
        /// callback dereferences it, so a null parent makes each incoming callback throw a
        /// NullReferenceException instead of doing nothing.
        /// </summary>
        public AxImageViewerDotNetEventMulticaster(AxImageViewerDotNet parent) {
            this.parent = parent;
        }

        /// <summary>
        /// Parameterless callbacks allocate a new System.EventArgs on each call. The sender passed
        /// on is the parent control, not this multicaster, so handlers receive the same object they
        /// subscribed to.
        /// </summary>
        public virtual void onClick() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonClick(parent ,e);
        }
        
        /// <summary>
        /// Forwarded on its own, like every callback here: this code does not merge it with onClick
        /// or suppress either one.
        /// </summary>
        public virtual void onDoubleClick() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonDoubleClick(parent ,e);
        }
        
        /// <summary>
        /// The timestamp arrives as a string and is stored unparsed, so any conversion to a number
        /// or date is left to the handler; a null string reaches handlers as null.
        /// </summary>
        public virtual void onImageReceived(string bstrImageMilliseconds) {
            _DImageViewerEvents_onImageReceivedEvent e = new _DImageViewerEvents_onImageReceivedEvent(bstrImageMilliseconds);
            parent.RaiseOnonImageReceived(parent ,e);
        }

        /// <summary>
        /// bConnectionGranted stays a short exactly as COM delivered it. The wrapper does not map
        /// it to bool, so handlers must apply their own test.
        /// </summary>
        public virtual void onConnectResponseReceived(short bConnectionGranted) {
            _DImageViewerEvents_onConnectResponseReceivedEvent e = new _DImageViewerEvents_onConnectResponseReceivedEvent(bConnectionGranted);
            parent.RaiseOnonConnectResponseReceived(parent ,e);
        }

        /// <summary>
        /// Carries no detail beyond the event itself; handlers get only the parent as sender and an
        /// empty EventArgs.
        /// </summary>
        public virtual void onConnectionLost() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonConnectionLost(parent ,e);
        }

        /// <summary>
        /// Like bConnectionGranted, bSuccess is forwarded as a raw short with no conversion.
        /// </summary>
        public virtual void onExportCompleted(short bSuccess) {
            _DImageViewerEvents_onExportCompletedEvent e = new _DImageViewerEvents_onExportCompletedEvent(bSuccess);
            parent.RaiseOnonExportCompleted(parent ,e);
        }
        
        /// <summary>
        /// The alarms payload is kept as one opaque string; no splitting or parsing happens here.
        /// </summary>
        public virtual void onAlarmsReceived(string bstrAlarms) {
            _DImageViewerEvents_onAlarmsReceivedEvent e = new _DImageViewerEvents_onAlarmsReceivedEvent(bstrAlarms);
            parent.RaiseOnonAlarmsReceived(parent ,e);
        }
        
        /// <summary>
        /// The four shorts go into the argument object in the order they arrive, so the
        /// constructor's parameter order must match this call. A swap would still compile, because
        /// every parameter has the same type.
        /// </summary>
        public virtual void onAviInfoReceived(short nFrameRate, short nWidth, 
                                              short nHeight, short nDepth) {
            _DImageViewerEvents_onAviInfoReceivedEvent e = new _DImageViewerEvents_onAviInfoReceivedEvent(nFrameRate, nWidth, nHeight, nDepth);
            parent.RaiseOnonAviInfoReceived(parent ,e);
        }

        /// <summary>
        /// Five values are copied unchanged. The reference size is forwarded alongside the point,
        /// and no scaling or range check is applied here.
        /// </summary>
        public virtual void onMouseControlledPtzCenter(short nRefWidth, 
                                                       short nRefHeight, 
                                                       short nCenterX, 
                                                       short nCenterY, 
                                                       short nZoom) {
            _DImageViewerEvents_onMouseControlledPtzCenterEvent e = new _DImageViewerEvents_onMouseControlledPtzCenterEvent(nRefWidth, nRefHeight, nCenterX, nCenterY, nZoom);
            parent.RaiseOnonMouseControlledPtzCenter(parent ,e);
        }

        /// <summary>
        /// The rectangle is not normalised. If nLeft exceeds nRight or nTop exceeds nBottom, the
        /// values still reach handlers exactly as given.
        /// </summary>
        public virtual void onMouseControlledPtzRectangle(short nRefWidth, 
                                                          short nRefHeight, 
                                                          short nLeft, short nTop,
                                                          short nRight, 
                                                          short nBottom) {
            _DImageViewerEvents_onMouseControlledPtzRectangleEvent e = new _DImageViewerEvents_onMouseControlledPtzRectangleEvent(nRefWidth, nRefHeight, nLeft, nTop, nRight, nBottom);
            parent.RaiseOnonMouseControlledPtzRectangle(parent ,e);
        }

        /// <summary>
        /// Eight shorts are copied by position. The modifier and button values stay shorts rather
        /// than bools, and the cursor coordinates are limited to the short range of -32768 to
        /// 32767.
        /// </summary>
        public virtual void onScrollWheel(short nScrollValue, 
                                          short bCtrlKeyDown, 
                                          short bShiftKeyDown,
                                          short bLeftMouseButtonDown,
                                          short bMiddleMouseButtonDown,
                                          short bRightMouseButtonDown,
                                          short nCursorPosX,
                                          short nCursorPosY ) {
            _DImageViewerEvents_onScrollWheelEvent e = new _DImageViewerEvents_onScrollWheelEvent(nScrollValue, bCtrlKeyDown, bShiftKeyDown, bLeftMouseButtonDown, bMiddleMouseButtonDown, bRightMouseButtonDown, nCursorPosX, nCursorPosY);
            parent.RaiseOnonScrollWheel(parent ,e);
        }

        /// <summary>
        /// Takes the same modifier, button and cursor values as onScrollWheel, without the scroll
        /// amount and in the same order, and forwards them the same way.
        /// </summary>
        public virtual void onMiddleButtonClick(short bCtrlKeyDown, 
                                                short bShiftKeyDown,
                                                short bLeftMouseButtonDown,
                                                short bMiddleMouseButtonDown,
                                                short bRightMouseButtonDown,
                                                short nCursorPosX,
                                                short nCursorPosY ) {
            _DImageViewerEvents_onMiddleButtonClickEvent e = new _DImageViewerEvents_onMiddleButtonClickEvent(bCtrlKeyDown, bShiftKeyDown, bLeftMouseButtonDown, bMiddleMouseButtonDown, bRightMouseButtonDown, nCursorPosX, nCursorPosY);
            parent.RaiseOnonMiddleButtonClick(parent ,e);
        }

        /// <summary>
        /// All three timestamps are kept as strings. The wrapper does not check that they are
        /// present or ordered.
        /// </summary>
        public virtual void onRecordedImageDisplayed(string bstrPreviousImageMilliseconds, 
                                                     string bstrCurrentImageMilliseconds, 
                                                     string bstrNextImageMilliseconds) {
            _DImageViewerEvents_onRecordedImageDisplayedEvent e = new _DImageViewerEvents_onRecordedImageDisplayedEvent(bstrPreviousImageMilliseconds, bstrCurrentImageMilliseconds, bstrNextImageMilliseconds);
            parent.RaiseOnonRecordedImageDisplayed(parent ,e);
        }

        /// <summary>
        /// Signals only that a change happened; the new mask itself is not carried in the
        /// arguments.
        /// </summary>
        public virtual void onGridMaskChanged() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonGridMaskChanged(parent ,e);
        }

        /// <summary>
        /// Carries just the current timestamp, again as an unparsed string.
        /// </summary>
        public virtual void onLiveImageDisplayed(string bstrCurrentImageMilliseconds) {
            _DImageViewerEvents_onLiveImageDisplayedEvent e = new _DImageViewerEvents_onLiveImageDisplayedEvent(bstrCurrentImageMilliseconds);
            parent.RaiseOnonLiveImageDisplayed(parent ,e);
        }

        /// <summary>
        /// Follows the same parameterless pattern as onClick, with its own Raise method on the
        /// parent.
        /// </summary>
        public virtual void onRightClick() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonRightClick(parent ,e);
        }

        /// <summary>
        /// The package string is forwarded whole, and its format is not interpreted here.
        /// </summary>
        public virtual void onLiveInformationStatePackageChanged(string bstrLiveInformationPackage) {
            _DImageViewerEvents_onLiveInformationStatePackageChangedEvent e = new _DImageViewerEvents_onLiveInformationStatePackageChangedEvent(bstrLiveInformationPackage);
            parent.RaiseOnonLiveInformationStatePackageChanged(parent ,e);
        }

        /// <summary>
        /// Both values travel together in one argument object: iResult as a raw short, and the
        /// preset list as an XML string that is neither parsed nor validated here.
        /// </summary>
        public virtual void onPresetListReceived(short iResult, string sPresetListAsXml) {
            _DImageViewerEvents_onPresetListReceivedEvent e = new _DImageViewerEvents_onPresetListReceivedEvent(iResult, sPresetListAsXml);
            parent.RaiseOnonPresetListReceived(parent ,e);
        }

        /// <summary>
        /// Only the result code is forwarded; no preset list accompanies this response.
        /// </summary>
        public virtual void onSetPresetResponseReceived(short iResult) {
            _DImageViewerEvents_onSetPresetResponseReceivedEvent e = new _DImageViewerEvents_onSetPresetResponseReceivedEvent(iResult);
            parent.RaiseOnonSetPresetResponseReceived(parent ,e);
        }

        /// <summary>
        /// The value is not clamped. For example, a callback with 42 yields an argument object
        /// whose iProcentage is 42, raised with the parent as sender; a callback with 150 would
        /// pass through as 150 just the same.
        /// </summary>
        public virtual void onExportProgress(short iProcentage) {
            _DImageViewerEvents_onExportProgressEvent e = new _DImageViewerEvents_onExportProgressEvent(iProcentage);
            parent.RaiseOnonExportProgress(parent ,e);
        }

        /// <summary>
        /// nChar, nRepCnt and nFlags are each forwarded as shorts. The wrapper does not translate
        /// them into a Keys value or any other .NET key type.
        /// </summary>
        public virtual void onKeyUpEvent(short nChar, short nRepCnt, short nFlags) {
            _DImageViewerEvents_onKeyUpEventEvent e = new _DImageViewerEvents_onKeyUpEventEvent(nChar, nRepCnt, nFlags);
            parent.RaiseOnonKeyUpEvent(parent ,e);
        }
        
        /// <summary>
        /// Unlike most callbacks here, these counts are int, so they are not limited to the short
        /// range. Both are copied as separate values, with no sum or ratio computed.
        /// </summary>
        public virtual void onMulticastStatsEvent(int good_frames, 
                                                  int bad_frames) {
            _DImageViewerEvents_onMulticastStatsEventEvent e = new _DImageViewerEvents_onMulticastStatsEventEvent(good_frames, bad_frames);
            parent.RaiseOnonMulticastStatsEvent(parent ,e);
        }
    
        /// <summary>
        /// Hover, leave and move carry no coordinates. A handler that needs the cursor position
        /// cannot get it from these arguments.
        /// </summary>
        public virtual void onMouseHover() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonMouseHover(parent ,e);
        }

        public virtual void onMouseLeave() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonMouseLeave(parent ,e);
        }

        public virtual void onMouseMove() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonMouseMove(parent ,e);
        }

        /// <summary>
        /// The coordinates arrive as doubles and bRunning as a short, and all three are copied
        /// unchanged.
        /// </summary>
        public virtual void onVirtualJoystickMove(double xCoordinate, double yCoordinate, 
                                             short bRunning) {
            _DImageViewerEvents_onVirtualJoystickMoveEvent e = new _DImageViewerEvents_onVirtualJoystickMoveEvent(xCoordinate, yCoordinate, bRunning);
            parent.RaiseOnonVirtualJoystickMove(parent ,e);
        }

        /// <summary>
        /// Raised through its own callback, separate from onClick. Nothing in this code decides
        /// which of the two a given click produces.
        /// </summary>
        public virtual void onClickInHeader() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonClickInHeader(parent ,e);
        }
        /// <summary>
        /// All four sizes are int and always arrive together in one object. The arguments alone
        /// therefore do not say whether the paint size, the image size or both changed.
        /// </summary>
        public virtual void onImageOrPaintSizeChanged(int paintWidth, int paintHeight, int imageWidth, int imageHeight) {
            _DImageViewerEvents_onImageOrPaintSizeChangedEvent e =
                new _DImageViewerEvents_onImageOrPaintSizeChangedEvent(paintWidth, paintHeight, imageWidth, imageHeight);
            parent.RaiseOnonImageOrPaintSizeChanged(parent, e);
        }
    }
    
    /// <summary>
    /// Each delegate takes the sending control and one of the argument classes below. Callbacks
    /// without data use System.EventArgs, so none of these delegate types applies to them.
    /// </summary>
    public delegate void _DImageViewerEvents_onAlarmsReceivedEventHandler(object sender, _DImageViewerEvents_onAlarmsReceivedEvent e);

    public delegate void _DImageViewerEvents_onAviInfoReceivedEventHandler(object sender, _DImageViewerEvents_onAviInfoReceivedEvent e);

    public delegate void _DImageViewerEvents_onConnectResponseReceivedEventHandler(object sender, _DImageViewerEvents_onConnectResponseReceivedEvent e);

    public delegate void _DImageViewerEvents_onExportCompletedEventHandler(object sender, _DImageViewerEvents_onExportCompletedEvent e);

    public delegate void _DImageViewerEvents_onExportProgressEventHandler(object sender, _DImageViewerEvents_onExportProgressEvent e);

    public delegate void _DImageViewerEvents_onImageOrPaintSizeChangedEventHandler(object sender, _DImageViewerEvents_onImageOrPaintSizeChangedEvent e);
    
    public delegate void _DImageViewerEvents_onImageReceivedEventHandler(object sender, _DImageViewerEvents_onImageReceivedEvent e);

    public delegate void _DImageViewerEvents_onKeyUpEventEventHandler(object sender, _DImageViewerEvents_onKeyUpEventEvent e);

    public delegate void _DImageViewerEvents_onLiveImageDisplayedEventHandler(object sender, _DImageViewerEvents_onLiveImageDisplayedEvent e);

    public delegate void _DImageViewerEvents_onLiveInformationStatePackageChangedEventHandler(object sender, _DImageViewerEvents_onLiveInformationStatePackageChangedEvent e);

    public delegate void _DImageViewerEvents_onMiddleButtonClickEventHandler(object sender, _DImageViewerEvents_onMiddleButtonClickEvent e);

    public delegate void _DImageViewerEvents_onMouseControlledPtzCenterEventHandler(object sender, _DImageViewerEvents_onMouseControlledPtzCenterEvent e);

    public delegate void _DImageViewerEvents_onMouseControlledPtzRectangleEventHandler(object sender, _DImageViewerEvents_onMouseControlledPtzRectangleEvent e);

    public delegate void _DImageViewerEvents_onMulticastStatsEventEventHandler(object sender, _DImageViewerEvents_onMulticastStatsEventEvent e);

    public delegate void _DImageViewerEvents_onPresetListReceivedEventHandler(object sender, _DImageViewerEvents_onPresetListReceivedEvent e);

    public delegate void _DImageViewerEvents_onRecordedImageDisplayedEventHandler(object sender, _DImageViewerEvents_onRecordedImageDisplayedEvent e);

    public delegate void _DImageViewerEvents_onScrollWheelEventHandler(object sender, _DImageViewerEvents_onScrollWheelEvent e);

    public delegate void _DImageViewerEvents_onSetPresetResponseReceivedEventHandler(object sender, _DImageViewerEvents_onSetPresetResponseReceivedEvent e);

    public delegate void _DImageViewerEvents_onVirtualJoystickMoveEventHandler(object sender, _DImageViewerEvents_onVirtualJoystickMoveEvent e); 
    
    /// <summary>
    /// The argument classes do not derive from System.EventArgs. Each holds public mutable fields
    /// set once by its constructor, and a new instance is built for every callback, so no values
    /// carry over between events.
    /// </summary>
    public class _DImageViewerEvents_onImageReceivedEvent {
        
        public string bstrImageMilliseconds;

        public _DImageViewerEvents_onImageReceivedEvent(string bstrImageMilliseconds) {
            this.bstrImageMilliseconds = bstrImageMilliseconds;
        }
    }
    
    /// <summary>
    /// bConnectionGranted is a short field, matching the callback's parameter, so handlers compare
    /// it numerically.
    /// </summary>
    public class _DImageViewerEvents_onConnectResponseReceivedEvent {
        
        public short bConnectionGranted;

        public _DImageViewerEvents_onConnectResponseReceivedEvent(short bConnectionGranted) {
            this.bConnectionGranted = bConnectionGranted;
        }
    }

    /// <summary>
    /// bSuccess is a short field like bConnectionGranted and gets the same raw-value treatment.
    /// </summary>
    public class _DImageViewerEvents_onExportCompletedEvent {

        public short bSuccess;

        public _DImageViewerEvents_onExportCompletedEvent(short bSuccess) {
            this.bSuccess = bSuccess;
        }
    }

    public class _DImageViewerEvents_onAlarmsReceivedEvent {
        
        public string bstrAlarms;

        public _DImageViewerEvents_onAlarmsReceivedEvent(string bstrAlarms) {
            this.bstrAlarms = bstrAlarms;
        }
    }

    /// <summary>
    /// The fields are assigned in parameter order, and nothing is validated, so zero or negative
    /// values pass through.
    /// </summary>
    public class _DImageViewerEvents_onAviInfoReceivedEvent {
        
        public short nFrameRate;

        public short nWidth;

        public short nHeight;

        public short nDepth;

        public _DImageViewerEvents_onAviInfoReceivedEvent(short nFrameRate, short nWidth, short nHeight, short nDepth) {
            this.nFrameRate = nFrameRate;
            this.nWidth = nWidth;
            this.nHeight = nHeight;
            this.nDepth = nDepth;
        }
    }

    /// <summary>
    /// Stores the reference size together with the point, so handlers always receive one consistent
    /// set from a single callback.
    /// </summary>
    public class _DImageViewerEvents_onMouseControlledPtzCenterEvent {
        
        public short nRefWidth;

        public short nRefHeight;

        public short nCenterX;

        public short nCenterY;

        public short nZoom;

        public _DImageViewerEvents_onMouseControlledPtzCenterEvent(short nRefWidth, short nRefHeight, short nCenterX, short nCenterY, short nZoom) {
            this.nRefWidth = nRefWidth;
            this.nRefHeight = nRefHeight;
            this.nCenterX = nCenterX;
            this.nCenterY = nCenterY;
            this.nZoom = nZoom;
        }
    }

    /// <summary>
    /// Holds the four edges with the reference size, and the edges are not reordered.
    /// </summary>
    public class _DImageViewerEvents_onMouseControlledPtzRectangleEvent {
        
        public short nRefWidth;

        public short nRefHeight;

        public short nLeft;

        public short nTop;

        public short nRight;

        public short nBottom;

        public _DImageViewerEvents_onMouseControlledPtzRectangleEvent(short nRefWidth, short nRefHeight, short nLeft, short nTop, short nRight, short nBottom) {
            this.nRefWidth = nRefWidth;
            this.nRefHeight = nRefHeight;
            this.nLeft = nLeft;
            this.nTop = nTop;
            this.nRight = nRight;
            this.nBottom = nBottom;
        }
    }

    /// <summary>
    /// Shares its field layout with the middle-button event, apart from nScrollValue.
    /// </summary>
    public class _DImageViewerEvents_onScrollWheelEvent {
        
        public short nScrollValue;

        public short bCtrlKeyDown;

        public short bShiftKeyDown;

        public short bLeftMouseButtonDown;

        public short bMiddleMouseButtonDown;

        public short bRightMouseButtonDown;

        public short nCursorPosX;

        public short nCursorPosY;
        
        public _DImageViewerEvents_onScrollWheelEvent(short nScrollValue, 
                                                      short bCtrlKeyDown, 
                                                      short bShiftKeyDown,
                                                      short bLeftMouseButtonDown,
                                                      short bMiddleMouseButtonDown,
                                                      short bRightMouseButtonDown,
                                                      short nCursorPosX,
                                                      short nCursorPosY) {
            this.nScrollValue = nScrollValue;
            this.bCtrlKeyDown = bCtrlKeyDown;
            this.bShiftKeyDown = bShiftKeyDown;
            this.bLeftMouseButtonDown = bLeftMouseButtonDown;
            this.bMiddleMouseButtonDown = bMiddleMouseButtonDown;
            this.bRightMouseButtonDown = bRightMouseButtonDown;
            this.nCursorPosX = nCursorPosX;
            this.nCursorPosY = nCursorPosY;
        }
    }

    /// <summary>
    /// Same modifier, button and cursor fields as the scroll-wheel event, all stored as shorts.
    /// </summary>
    public class _DImageViewerEvents_onMiddleButtonClickEvent {
        
        public short bCtrlKeyDown;

        public short bShiftKeyDown;

        public short bLeftMouseButtonDown;

        public short bMiddleMouseButtonDown;

        public short bRightMouseButtonDown;

        public short nCursorPosX;

        public short nCursorPosY;

        public _DImageViewerEvents_onMiddleButtonClickEvent(short bCtrlKeyDown, 
                                                            short bShiftKeyDown, 
                                                            short bLeftMouseButtonDown,
                                                            short bMiddleMouseButtonDown,
                                                            short bRightMouseButtonDown,
                                                            short nCursorPosX,
                                                            short nCursorPosY) {
            this.bCtrlKeyDown = bCtrlKeyDown;
            this.bShiftKeyDown = bShiftKeyDown;
            this.bLeftMouseButtonDown = bLeftMouseButtonDown;
            this.bMiddleMouseButtonDown = bMiddleMouseButtonDown;
            this.bRightMouseButtonDown = bRightMouseButtonDown;
            this.nCursorPosX = nCursorPosX;
            this.nCursorPosY = nCursorPosY;
        }
    }

    /// <summary>
    /// Any of the three strings may be null, because the constructor stores them without checks.
    /// </summary>
    public class _DImageViewerEvents_onRecordedImageDisplayedEvent {
        
        public string bstrPreviousImageMilliseconds;

        public string bstrCurrentImageMilliseconds;

        public string bstrNextImageMilliseconds;

        public _DImageViewerEvents_onRecordedImageDisplayedEvent(string bstrPreviousImageMilliseconds, string bstrCurrentImageMilliseconds, string bstrNextImageMilliseconds) {
            this.bstrPreviousImageMilliseconds = bstrPreviousImageMilliseconds;
            this.bstrCurrentImageMilliseconds = bstrCurrentImageMilliseconds;
            this.bstrNextImageMilliseconds = bstrNextImageMilliseconds;
        }
    }

    public class _DImageViewerEvents_onLiveImageDisplayedEvent {
        
        public string bstrCurrentImageMilliseconds;

        public _DImageViewerEvents_onLiveImageDisplayedEvent(string bstrCurrentImageMilliseconds) {
            this.bstrCurrentImageMilliseconds = bstrCurrentImageMilliseconds;
        }
    }

    public class _DImageViewerEvents_onLiveInformationStatePackageChangedEvent {
        
        public string bstrLiveInformationPackage;

        public _DImageViewerEvents_onLiveInformationStatePackageChangedEvent(string bstrLiveInformationPackage) {
            this.bstrLiveInformationPackage = bstrLiveInformationPackage;
        }
    }

    /// <summary>
    /// Keeps the result code and the XML text side by side. The XML is held as a plain string, not
    /// a parsed document.
    /// </summary>
    public class _DImageViewerEvents_onPresetListReceivedEvent {
        
        public short iResult;

        public string sPresetListAsXml;

        public _DImageViewerEvents_onPresetListReceivedEvent(short iResult, string sPresetListAsXml) {
            this.iResult = iResult;
            this.sPresetListAsXml = sPresetListAsXml;
        }
    }

    public class _DImageViewerEvents_onSetPresetResponseReceivedEvent {
        
        public short iResult;

        public _DImageViewerEvents_onSetPresetResponseReceivedEvent(short iResult) {
            this.iResult = iResult;
        }
    }

    public class _DImageViewerEvents_onExportProgressEvent {
        
        public short iProcentage;

        public _DImageViewerEvents_onExportProgressEvent(short iProcentage) {
            this.iProcentage = iProcentage;
        }
    }

    /// <summary>
    /// The three key values are stored as shorts with no conversion or validation.
    /// </summary>
    public class _DImageViewerEvents_onKeyUpEventEvent {
        
        public short nChar;

        public short nRepCnt;

        public short nFlags;

        public _DImageViewerEvents_onKeyUpEventEvent(short nChar, 
                                                     short nRepCnt, 
                                                     short nFlags) {
            this.nChar = nChar;
            this.nRepCnt = nRepCnt;
            this.nFlags = nFlags;
        }
    }

    /// <summary>
    /// The two counts are int fields stored separately, and no derived value is kept.
    /// </summary>
    public class _DImageViewerEvents_onMulticastStatsEventEvent {
        
        public int good_frames;

        public int bad_frames;
        
        public _DImageViewerEvents_onMulticastStatsEventEvent(int good_frames, 
                                                              int bad_frames) {
            this.good_frames = good_frames;
            this.bad_frames = bad_frames;
        }
    }
    
    /// <summary>
    /// The double coordinates allow fractional positions, unlike the short-based mouse and PTZ
    /// events.
    /// </summary>
    public class _DImageViewerEvents_onVirtualJoystickMoveEvent {
        
        public double xCoordinate;

        public double yCoordinate;

        public short bRunning;

        public _DImageViewerEvents_onVirtualJoystickMoveEvent(double xCoordinate, 
                                                              double yCoordinate, 
                                                              short bRunning) {
            this.xCoordinate = xCoordinate;
            this.yCoordinate = yCoordinate;
            this.bRunning = bRunning;
        }
    }

    /// <summary>
    /// The paint and image dimensions are stored as four independent ints, with no ratio or scale
    /// factor precomputed.
    /// </summary>
    public class _DImageViewerEvents_onImageOrPaintSizeChangedEvent {
        
        public int paintWidth;

        public int paintHeight;

        public int imageWidth;

        public int imageHeight;

        public _DImageViewerEvents_onImageOrPaintSizeChangedEvent(int paintWidth, int paintHeight, int imageWidth, int imageHeight) {
            this.paintWidth = paintWidth;
            this.paintHeight = paintHeight;
            this.imageWidth = imageWidth;
            this.imageHeight = imageHeight;
        }
    }
}
