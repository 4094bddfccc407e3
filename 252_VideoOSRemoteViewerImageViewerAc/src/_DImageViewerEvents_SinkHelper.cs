/*
 * Receives events raised by an image viewer control through the _DImageViewerEvents interface and
 * hands each one to a managed delegate. The sink holds one public delegate field per event method.
 * Each interface method checks its field and, when a handler is set, calls it with the same
 * arguments in the same order, returning nothing to the caller. Handlers are attached by assigning
 * or combining delegates into these fields, and an event whose field is null is dropped without
 * error. Instances can only be created from within this assembly, and each starts with no handlers
 * and a cookie of zero.
 */
using System.Runtime.InteropServices;
namespace VideoOS.RemoteViewer.ImageViewerActiveXDotNet {
    /// <summary>
    /// ClassInterfaceType.None stops the runtime from generating a class interface, so COM callers
    /// reach this object only through the interfaces it implements, here _DImageViewerEvents.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DImageViewerEvents_SinkHelper : _DImageViewerEvents
    {
        /// <summary>
        /// Each delegate field stands for one event. Because the fields are public, any holder of
        /// the sink can replace a handler outright or combine several with +=, and a combined
        /// delegate runs every attached handler in the order they were attached.
        /// </summary>
        public _DImageViewerEvents_onMouseLeaveEventHandler m_onMouseLeaveDelegate ;
        public _DImageViewerEvents_onMouseHoverEventHandler m_onMouseHoverDelegate ;
        public _DImageViewerEvents_onMulticastStatsEventEventHandler m_onMulticastStatsEventDelegate ;
        public _DImageViewerEvents_onKeyUpEventEventHandler m_onKeyUpEventDelegate ;
        public _DImageViewerEvents_onExportProgressEventHandler m_onExportProgressDelegate ;
        public _DImageViewerEvents_onSetPresetResponseReceivedEventHandler m_onSetPresetResponseReceivedDelegate ;
        public _DImageViewerEvents_onPresetListReceivedEventHandler m_onPresetListReceivedDelegate ;
        public _DImageViewerEvents_onLiveInformationStatePackageChangedEventHandler m_onLiveInformationStatePackageChangedDelegate ;
        public _DImageViewerEvents_onRightClickEventHandler m_onRightClickDelegate ;
        public _DImageViewerEvents_onLiveImageDisplayedEventHandler m_onLiveImageDisplayedDelegate ;
        public _DImageViewerEvents_onGridMaskChangedEventHandler m_onGridMaskChangedDelegate ;
        public _DImageViewerEvents_onRecordedImageDisplayedEventHandler m_onRecordedImageDisplayedDelegate ;
        public _DImageViewerEvents_onMiddleButtonClickEventHandler m_onMiddleButtonClickDelegate ;
        public _DImageViewerEvents_onScrollWheelEventHandler m_onScrollWheelDelegate ;
        public _DImageViewerEvents_onMouseControlledPtzRectangleEventHandler m_onMouseControlledPtzRectangleDelegate ;
        public _DImageViewerEvents_onMouseControlledPtzCenterEventHandler m_onMouseControlledPtzCenterDelegate ;
        public _DImageViewerEvents_onAviInfoReceivedEventHandler m_onAviInfoReceivedDelegate ;
        public _DImageViewerEvents_onAlarmsReceivedEventHandler m_onAlarmsReceivedDelegate ;
        public _DImageViewerEvents_onExportCompletedEventHandler m_onExportCompletedDelegate ;
        public _DImageViewerEvents_onConnectionLostEventHandler m_onConnectionLostDelegate ;
        public _DImageViewerEvents_onConnectResponseReceivedEventHandler m_onConnectResponseReceivedDelegate ;
        public _DImageViewerEvents_onImageReceivedEventHandler m_onImageReceivedDelegate ;
        public _DImageViewerEvents_onDoubleClickEventHandler m_onDoubleClickDelegate ;
        public _DImageViewerEvents_onClickEventHandler m_onClickDelegate ;
        /// <summary>
        /// A cookie value kept alongside the handlers. This class only sets it to zero and never
        /// reads it, so its meaning comes from whatever code stores into it.
        /// </summary>
        public int m_dwCookie ;
        /// <summary>
        /// Every method below follows the same pattern: with no handler the call returns at once;
        /// otherwise the handler runs synchronously on the calling thread, and any exception it
        /// throws propagates back to the caller of the interface method.
        /// </summary>
        public void onMouseLeave() { if ( m_onMouseLeaveDelegate != null) m_onMouseLeaveDelegate() ; }
        public void onMouseHover() { if ( m_onMouseHoverDelegate != null) m_onMouseHoverDelegate() ; }
        public void onMulticastStatsEvent(int a, int b) { if ( m_onMulticastStatsEventDelegate != null) m_onMulticastStatsEventDelegate(a, b) ; }
        public void onKeyUpEvent(short a, short b, short c) { if ( m_onKeyUpEventDelegate != null) m_onKeyUpEventDelegate(a, b, c) ; }
        public void onExportProgress(short a) { if ( m_onExportProgressDelegate != null) m_onExportProgressDelegate(a) ; }
        public void onSetPresetResponseReceived(short a) { if ( m_onSetPresetResponseReceivedDelegate != null) m_onSetPresetResponseReceivedDelegate(a) ; }
        public void onPresetListReceived(short a, string b) { if ( m_onPresetListReceivedDelegate != null) m_onPresetListReceivedDelegate(a, b) ; }
        public void onLiveInformationStatePackageChanged(string a) { if ( m_onLiveInformationStatePackageChangedDelegate != null) m_onLiveInformationStatePackageChangedDelegate(a) ; }
        public void onRightClick() { if ( m_onRightClickDelegate != null) m_onRightClickDelegate() ; }
        public void onLiveImageDisplayed(string a) { if ( m_onLiveImageDisplayedDelegate != null) m_onLiveImageDisplayedDelegate(a) ; }
        public void onGridMaskChanged() { if ( m_onGridMaskChangedDelegate != null) m_onGridMaskChangedDelegate() ; }
        public void onRecordedImageDisplayed(string a, string b, string c) { if ( m_onRecordedImageDisplayedDelegate != null) m_onRecordedImageDisplayedDelegate(a, b, c) ; }
        /// <summary>
        /// Arguments are forwarded positionally without checks or conversion, so a handler here
        /// receives the seven short values exactly as they arrived; the scroll-wheel method below
        /// does the same with eight.
        /// </summary>
        public void onMiddleButtonClick(short a, short b, short c, short d, short e, short f, short g) { if ( m_onMiddleButtonClickDelegate != null) m_onMiddleButtonClickDelegate(a, b, c, d, e, f, g) ; }
        public void onScrollWheel(short a, short b, short c, short d, short e, short f, short g, short h) { if ( m_onScrollWheelDelegate != null) m_onScrollWheelDelegate(a, b, c, d, e, f, g, h) ; }
        public void onMouseControlledPtzRectangle(short a, short b, short c, short d, short e, short f) { if ( m_onMouseControlledPtzRectangleDelegate != null) m_onMouseControlledPtzRectangleDelegate(a, b, c, d, e, f) ; }
        public void onMouseControlledPtzCenter(short a, short b, short c, short d, short e) { if ( m_onMouseControlledPtzCenterDelegate != null) m_onMouseControlledPtzCenterDelegate(a, b, c, d, e) ; }
        public void onAviInfoReceived(short a, short b, short c, short d) { if ( m_onAviInfoReceivedDelegate != null) m_onAviInfoReceivedDelegate(a, b, c, d) ; }
        public void onAlarmsReceived(string a) { if ( m_onAlarmsReceivedDelegate != null) m_onAlarmsReceivedDelegate(a) ; }
        public void onExportCompleted(short a) { if ( m_onExportCompletedDelegate != null) m_onExportCompletedDelegate(a) ; }
        /// <summary>
        /// Events with no arguments give the handler nothing beyond the fact that the event
        /// occurred, so any further detail must be fetched elsewhere.
        /// </summary>
        public void onConnectionLost() { if ( m_onConnectionLostDelegate != null) m_onConnectionLostDelegate() ; }
        public void onConnectResponseReceived(short a) { if ( m_onConnectResponseReceivedDelegate != null) m_onConnectResponseReceivedDelegate(a) ; }
        /// <summary>
        /// String arguments reach the handler unchanged; nothing here checks them for null or
        /// empty, so handlers must do that themselves if it matters.
        /// </summary>
        public void onImageReceived(string a) { if ( m_onImageReceivedDelegate != null) m_onImageReceivedDelegate(a) ; }
        public void onDoubleClick() { if ( m_onDoubleClickDelegate != null) m_onDoubleClickDelegate() ; }
        public void onClick() { if ( m_onClickDelegate != null) m_onClickDelegate() ; }
        /// <summary>
        /// The constructor is internal, so only code in this assembly creates sinks. Clearing every
        /// field leaves a new sink inert until handlers are assigned, so events that arrive before
        /// then are ignored.
        /// </summary>
        internal _DImageViewerEvents_SinkHelper() { m_dwCookie = 0; m_onMouseLeaveDelegate = null; m_onMouseHoverDelegate = null; m_onMulticastStatsEventDelegate = null; m_onKeyUpEventDelegate = null; m_onExportProgressDelegate = null; m_onSetPresetResponseReceivedDelegate = null; m_onPresetListReceivedDelegate = null; m_onLiveInformationStatePackageChangedDelegate = null; m_onRightClickDelegate = null; m_onLiveImageDisplayedDelegate = null; m_onGridMaskChangedDelegate = null; m_onRecordedImageDisplayedDelegate = null; m_onMiddleButtonClickDelegate = null; m_onScrollWheelDelegate = null; m_onMouseControlledPtzRectangleDelegate = null; m_onMouseControlledPtzCenterDelegate = null; m_onAviInfoReceivedDelegate = null; m_onAlarmsReceivedDelegate = null; m_onExportCompletedDelegate = null; m_onConnectionLostDelegate = null; m_onConnectResponseReceivedDelegate = null; m_onImageReceivedDelegate = null; m_onDoubleClickDelegate = null; m_onClickDelegate = null; }
    }
}
