/*
 * Bridges events from the image viewer control to .NET delegates. The class implements
 * _DImageViewerEvents, so any holder of that interface can call its on... methods. Each method
 * passes its arguments unchanged, in the same order, to the matching public delegate field. Only
 * code in the same assembly can create the sink, because the constructor is internal, and that
 * code fills in the delegate fields it needs. A field left null turns its event into a no-op, and
 * m_dwCookie is the only other state.
 */
namespace VideoOS.RemoteViewer.ImageViewerActiveXDotNet
{
    /// <summary>
    /// ClassInterfaceType.None stops COM from generating a class interface, so COM clients reach
    /// this object only through the interfaces it implements. FHidden marks the type as hidden in
    /// the type library, so type browsers do not list it.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _DImageViewerEvents_SinkHelper : _DImageViewerEvents
    {
        /// <summary>
        /// The delegate fields are public so the owning code can assign them directly. Each starts
        /// null. A delegate may be multicast, so combining handlers into one field lets several
        /// listeners receive the same event.
        /// </summary>
        public _DImageViewerEvents_onClickEventHandler
            m_onClickDelegate;

        public _DImageViewerEvents_onDoubleClickEventHandler
            m_onDoubleClickDelegate;

        /// <summary>
        /// The string is forwarded as received. This class neither parses it nor checks it for null
        /// or empty.
        /// </summary>
        public _DImageViewerEvents_onImageReceivedEventHandler
            m_onImageReceivedDelegate;

        public _DImageViewerEvents_onConnectResponseReceivedEventHandler
            m_onConnectResponseReceivedDelegate;

        public _DImageViewerEvents_onConnectionLostEventHandler
            m_onConnectionLostDelegate;

        public _DImageViewerEvents_onExportCompletedEventHandler
            m_onExportCompletedDelegate;

        public _DImageViewerEvents_onAlarmsReceivedEventHandler
            m_onAlarmsReceivedDelegate;

        public _DImageViewerEvents_onAviInfoReceivedEventHandler
            m_onAviInfoReceivedDelegate;

        public _DImageViewerEvents_onMouseControlledPtzCenterEventHandler
            m_onMouseControlledPtzCenterDelegate;

        public _DImageViewerEvents_onMouseControlledPtzRectangleEventHandler
            m_onMouseControlledPtzRectangleDelegate;

        public _DImageViewerEvents_onScrollWheelEventHandler
            m_onScrollWheelDelegate;

        public _DImageViewerEvents_onMiddleButtonClickEventHandler
            m_onMiddleButtonClickDelegate;

        public _DImageViewerEvents_onRecordedImageDisplayedEventHandler
            m_onRecordedImageDisplayedDelegate;

        public _DImageViewerEvents_onGridMaskChangedEventHandler
            m_onGridMaskChangedDelegate;

        public _DImageViewerEvents_onLiveImageDisplayedEventHandler
            m_onLiveImageDisplayedDelegate;

        public _DImageViewerEvents_onRightClickEventHandler
            m_onRightClickDelegate;

        public _DImageViewerEvents_onLiveInformationStatePackageChangedEventHandler
            m_onLiveInformationStatePackageChangedDelegate;

        public _DImageViewerEvents_onPresetListReceivedEventHandler
            m_onPresetListReceivedDelegate;

        public _DImageViewerEvents_onSetPresetResponseReceivedEventHandler
            m_onSetPresetResponseReceivedDelegate;

        public _DImageViewerEvents_onExportProgressEventHandler
            m_onExportProgressDelegate;

        public _DImageViewerEvents_onKeyUpEventEventHandler
            m_onKeyUpEventDelegate;

        public _DImageViewerEvents_onMulticastStatsEventEventHandler
            m_onMulticastStatsEventDelegate;

        public _DImageViewerEvents_onMouseHoverEventHandler
            m_onMouseHoverDelegate;

        public _DImageViewerEvents_onMouseLeaveEventHandler
            m_onMouseLeaveDelegate;

        public _DImageViewerEvents_onMouseMoveEventHandler
            m_onMouseMoveDelegate;

        public _DImageViewerEvents_onVirtualJoystickMoveEventHandler
            m_onVirtualJoystickMoveDelegate;

        public _DImageViewerEvents_onClickInHeaderEventHandler
            m_onClickInHeaderDelegate;

        public _DImageViewerEvents_onImageOrPaintSizeChangedEventHandler
            m_onImageOrPaintSizeChangedDelegate;

        /// <summary>
        /// This value is public so other code can store and read it. Nothing in this class reads or
        /// changes it after construction.
        /// </summary>
        public int m_dwCookie;

        internal _DImageViewerEvents_SinkHelper()
        {
            // Setting zero explicitly matches the default value an int field already has, so the
            // cookie holds zero until something outside assigns it.
            m_dwCookie = 0;
        }

        /// <summary>
        /// Every handler method follows this pattern: test the field, then invoke it. Nothing is
        /// caught here, so an exception thrown by a handler goes back to whoever called onClick.
        /// </summary>
        public void onClick()
        {
            if (m_onClickDelegate != null)
                m_onClickDelegate();
        }
        public void onDoubleClick()
        {
            if (m_onDoubleClickDelegate != null)
                m_onDoubleClickDelegate();
        }
        /// <summary>
        /// Each invocation runs synchronously on the caller's thread, so a slow handler delays the
        /// return to the event source.
        /// </summary>
        public void onImageReceived(string a)
        {
            if (m_onImageReceivedDelegate != null)
                m_onImageReceivedDelegate(a);
        }
        public void onConnectResponseReceived(short a)
        {
            if (m_onConnectResponseReceivedDelegate != null)
                m_onConnectResponseReceivedDelegate(a);
        }
        public void onConnectionLost()
        {
            if (m_onConnectionLostDelegate != null)
                m_onConnectionLostDelegate();
        }
        /// <summary>
        /// The short result code is passed through without interpretation, so any meaning is set by
        /// the raiser and the handler.
        /// </summary>
        public void onExportCompleted(short a)
        {
            if (m_onExportCompletedDelegate != null)
                m_onExportCompletedDelegate(a);
        }
        public void onAlarmsReceived(string a)
        {
            if (m_onAlarmsReceivedDelegate != null)
                m_onAlarmsReceivedDelegate(a);
        }
        /// <summary>
        /// All four shorts are positional. Swapping the argument order here would silently hand the
        /// handler mismatched values, because all the parameters share one type.
        /// </summary>
        public void onAviInfoReceived(short a, short b, short c, short d)
        {
            if (m_onAviInfoReceivedDelegate != null)
                m_onAviInfoReceivedDelegate(a, b, c, d);
        }
        public void onMouseControlledPtzCenter(short a, short b, short c, short d,
            short e)
        {
            if (m_onMouseControlledPtzCenterDelegate != null)
                m_onMouseControlledPtzCenterDelegate(a, b, c, d, e);
        }
        /// <summary>
        /// Six shorts arrive and leave in the same sequence, a to f, with no range checks or
        /// conversion.
        /// </summary>
        public void onMouseControlledPtzRectangle(short a, short b, short c, short d,
            short e, short f)
        {
            if (m_onMouseControlledPtzRectangleDelegate != null)
                m_onMouseControlledPtzRectangleDelegate(a, b, c, d, e, f);
        }
        /// <summary>
        /// This is the widest signature in the class: eight shorts forwarded one for one. Adding or
        /// removing a parameter requires the delegate type and the interface method to change
        /// together.
        /// </summary>
        public void onScrollWheel(short a, short b, short c, short d, short e, short f,
            short g, short h)
        {
            if (m_onScrollWheelDelegate != null)
                m_onScrollWheelDelegate(a, b, c, d, e, f, g, h);
        }
        public void onMiddleButtonClick(short a, short b, short c, short d, short e, short f,
            short g)
        {
            if (m_onMiddleButtonClickDelegate != null)
                m_onMiddleButtonClickDelegate(a, b, c, d, e, f, g);
        }

        /// <summary>
        /// Three strings are relayed unchanged. Null values reach the handler as null.
        /// </summary>
        public void onRecordedImageDisplayed(string a, string b, string c)
        {
            if (m_onRecordedImageDisplayedDelegate != null)
                m_onRecordedImageDisplayedDelegate(a, b, c);
        }

        /// <summary>
        /// Parameterless notifications like this carry no data. The handler learns only that the
        /// event happened.
        /// </summary>
        public void onGridMaskChanged()
        {
            if (m_onGridMaskChangedDelegate != null)
                m_onGridMaskChangedDelegate();
        }

        public void onLiveImageDisplayed(string a)
        {
            if (m_onLiveImageDisplayedDelegate != null)
                m_onLiveImageDisplayedDelegate(a);
        }

        public void onRightClick()
        {
            if (m_onRightClickDelegate != null)
                m_onRightClickDelegate();
        }

        public void onLiveInformationStatePackageChanged(string a)
        {
            if (m_onLiveInformationStatePackageChangedDelegate != null)
                m_onLiveInformationStatePackageChangedDelegate(a);
        }

        /// <summary>
        /// A short and a string are forwarded together in one call, so the handler receives both
        /// values at once.
        /// </summary>
        public void onPresetListReceived(short a, string b)
        {
            if (m_onPresetListReceivedDelegate != null)
                m_onPresetListReceivedDelegate(a, b);
        }

        public void onSetPresetResponseReceived(short a)
        {
            if (m_onSetPresetResponseReceivedDelegate != null)
                m_onSetPresetResponseReceivedDelegate(a);
        }

        public void onExportProgress(short a)
        {
            if (m_onExportProgressDelegate != null)
                m_onExportProgressDelegate(a);
        }

        /// <summary>
        /// The three key values are relayed as shorts in their original order.
        /// </summary>
        public void onKeyUpEvent(short a, short b, short c)
        {
            if (m_onKeyUpEventDelegate != null)
                m_onKeyUpEventDelegate(a, b, c);
        }

        /// <summary>
        /// This method uses int instead of short, so values larger than 32767 can pass through
        /// intact.
        /// </summary>
        public void onMulticastStatsEvent(int a, int b)
        {
            if (m_onMulticastStatsEventDelegate != null)
                m_onMulticastStatsEventDelegate(a, b);
        }

        public void onMouseHover()
        {
            if (m_onMouseHoverDelegate != null)
                m_onMouseHoverDelegate();
        }

        public void onMouseLeave()
        {
            if (m_onMouseLeaveDelegate != null)
                m_onMouseLeaveDelegate();
        }

        public void onMouseMove()
        {
            if (m_onMouseMoveDelegate != null)
                m_onMouseMoveDelegate();
        }

        /// <summary>
        /// The two doubles and one short reach the handler exactly as given, with no scaling or
        /// rounding.
        /// </summary>
        public void onVirtualJoystickMove(double a, double b, short c)
        {
            if (m_onVirtualJoystickMoveDelegate != null)
                m_onVirtualJoystickMoveDelegate(a, b, c);
        }

        public void onClickInHeader()
        {
            if (m_onClickInHeaderDelegate != null)
                m_onClickInHeaderDelegate();
        }

        /// <summary>
        /// This is the last forwarding method. Its four ints are handed to the delegate in the
        /// order a, b, c, d.
        /// </summary>
        public void onImageOrPaintSizeChanged(int a, int b, int c, int d)
        {
            if (m_onImageOrPaintSizeChangedDelegate != null)
                m_onImageOrPaintSizeChangedDelegate(a, b, c, d);
        }
    }
}
