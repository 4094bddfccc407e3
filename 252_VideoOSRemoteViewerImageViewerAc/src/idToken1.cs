#pragma warning disable 1591

namespace VideoOS.RemoteViewer.ImageViewerActiveXDotNet
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComImport and the Guid tie this declaration to an interface defined on the COM side, and the
    /// Guid is the IID a connection point is found by. InterfaceIsIDispatch means calls arrive
    /// through IDispatch::Invoke, so they are matched by DispId, not by declaration order. A DispId
    /// or parameter type that differs from the control's own definition breaks that match.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("977457B5-0F3C-4D86-AB48-1816C8374513")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DImageViewerEvents
    {
        
        // Methods
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onClick();
        
        /// <summary>
        /// InternalCall means the runtime supplies the body, so these members have no managed code.
        /// PreserveSig keeps the signatures as written, with no HRESULT return mapped onto
        /// exceptions.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onDoubleClick();
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onImageReceived([In, MarshalAs(UnmanagedType.BStr)] string bstrImageMilliseconds);
        
        /// <summary>
        /// The granted flag comes as a short, not a bool, so a handler gets the raw 16-bit value
        /// and has to decide for itself which values count as granted.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onConnectResponseReceived([In] short bConnectionGranted);
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onConnectionLost();
        
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onExportCompleted([In] short bSuccess);
        
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onAlarmsReceived([In, MarshalAs(UnmanagedType.BStr)] string bstrAlarms);
        
        /// <summary>
        /// All four values are shorts, so each is limited to -32768..32767, and a width of 40000,
        /// for example, cannot pass through this signature.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onAviInfoReceived([In] short nFrameRate, [In] short nWidth, [In] short nHeight, [In] short nDepth);
        
        /// <summary>
        /// The reference width and height arrive in the same call as the center point and zoom, so
        /// a handler has all five values together without asking the control for them.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onMouseControlledPtzCenter([In] short nRefWidth, [In] short nRefHeight, [In] short nCenterX, [In] short nCenterY, [In] short nZoom);
        
        /// <summary>
        /// Left, top, right and bottom are separate shorts plus the same reference size as the
        /// center event, and nothing in this signature guarantees that left is less than right or
        /// top less than bottom.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onMouseControlledPtzRectangle([In] short nRefWidth, [In] short nRefHeight, [In] short nLeft, [In] short nTop, [In] short nRight, [In] short nBottom);
        
        /// <summary>
        /// One call carries the scroll amount, five key or button states and the cursor position,
        /// each as a short, so a handler learns which modifiers were held without asking the
        /// control again.
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onScrollWheel([In] short nScrollValue, [In] short bCtrlKeyDown, [In] short bShiftKeyDown, [In] short bLeftMouseButtonDown, [In] short bMiddleMouseButtonDown, [In] short bRightMouseButtonDown, [In] short nCursorPosX, [In] short nCursorPosY);
        
        
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onMiddleButtonClick([In] short bCtrlKeyDown, [In] short bShiftKeyDown, [In] short bLeftMouseButtonDown, [In] short bMiddleMouseButtonDown, [In] short bRightMouseButtonDown, [In] short nCursorPosX, [In] short nCursorPosY);
        
        /// <summary>
        /// The three timestamps come as separate BSTR strings in one call, and a handler must parse
        /// them itself because nothing here fixes their format.
        /// </summary>
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onRecordedImageDisplayed([In, MarshalAs(UnmanagedType.BStr)] string bstrPreviousImageMilliseconds, [In, MarshalAs(UnmanagedType.BStr)] string bstrCurrentImageMilliseconds, [In, MarshalAs(UnmanagedType.BStr)] string bstrNextImageMilliseconds);
        
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onGridMaskChanged();
        
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onLiveImageDisplayed([In, MarshalAs(UnmanagedType.BStr)] string bstrCurrentImageMilliseconds);
        
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onRightClick();
        
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onLiveInformationStatePackageChanged([In, MarshalAs(UnmanagedType.BStr)] string bstrLiveInformationPackage);
        
        /// <summary>
        /// The result code and the preset list arrive together, so a handler can check iResult
        /// before it tries to read the XML string.
        /// </summary>
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onPresetListReceived([In] short iResult, [In, MarshalAs(UnmanagedType.BStr)] string sPresetListAsXml);
        
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onSetPresetResponseReceived([In] short iResult);
        
        /// <summary>
        /// The progress value is a single short, and this signature does not limit it to any range.
        /// </summary>
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onExportProgress([In] short iProcentage);
        
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onKeyUpEvent([In] short nChar, [In] short nRepCnt, [In] short nFlags);
        
        /// <summary>
        /// Unlike every other numeric argument here, the two frame counts are 32-bit ints, so they
        /// can go past the short range of 32767.
        /// </summary>
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onMulticastStatsEvent([In] int good_frames, [In] int bad_frames);
        
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onMouseHover();
        
        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.PreserveSig()]
        void onMouseLeave();
    }
    
    /// <summary>
    /// ComVisible(false) keeps these delegates out of COM, so they exist only for the .NET side.
    /// Each one has exactly the parameters and marshaling attributes of the interface method with
    /// the same suffix, so a sink can pass its arguments straight through.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onAlarmsReceivedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string bstrAlarms);
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onAviInfoReceivedEventHandler([In] short nFrameRate, [In] short nWidth, [In] short nHeight, [In] short nDepth);
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onClickEventHandler();
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onConnectResponseReceivedEventHandler([In] short bConnectionGranted);
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onConnectionLostEventHandler();
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onDoubleClickEventHandler();
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onExportCompletedEventHandler([In] short bSuccess);
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onExportProgressEventHandler([In] short iProcentage);
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onGridMaskChangedEventHandler();
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onImageReceivedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string bstrImageMilliseconds);
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onKeyUpEventEventHandler([In] short nChar, [In] short nRepCnt, [In] short nFlags);
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onLiveImageDisplayedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string bstrCurrentImageMilliseconds);
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onLiveInformationStatePackageChangedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string bstrLiveInformationPackage);
    
    /// <summary>
    /// The parameters match onMiddleButtonClick, which is onScrollWheel without the leading scroll
    /// value.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onMiddleButtonClickEventHandler([In] short bCtrlKeyDown, [In] short bShiftKeyDown, [In] short bLeftMouseButtonDown, [In] short bMiddleMouseButtonDown, [In] short bRightMouseButtonDown, [In] short nCursorPosX, [In] short nCursorPosY);
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onMouseControlledPtzCenterEventHandler([In] short nRefWidth, [In] short nRefHeight, [In] short nCenterX, [In] short nCenterY, [In] short nZoom);
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onMouseControlledPtzRectangleEventHandler([In] short nRefWidth, [In] short nRefHeight, [In] short nLeft, [In] short nTop, [In] short nRight, [In] short nBottom);
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onMouseHoverEventHandler();
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onMouseLeaveEventHandler();
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onMulticastStatsEventEventHandler([In] int good_frames, [In] int bad_frames);
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onPresetListReceivedEventHandler([In] short iResult, [In, MarshalAs(UnmanagedType.BStr)] string sPresetListAsXml);
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onRecordedImageDisplayedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string bstrPreviousImageMilliseconds, [In, MarshalAs(UnmanagedType.BStr)] string bstrCurrentImageMilliseconds, [In, MarshalAs(UnmanagedType.BStr)] string bstrNextImageMilliseconds);
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onRightClickEventHandler();
    
    /// <summary>
    /// The parameter order has to stay identical to onScrollWheel, because a sink that forwards the
    /// arguments by position would otherwise mix up the key flags and the cursor coordinates.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onScrollWheelEventHandler([In] short nScrollValue, [In] short bCtrlKeyDown, [In] short bShiftKeyDown, [In] short bLeftMouseButtonDown, [In] short bMiddleMouseButtonDown, [In] short bRightMouseButtonDown, [In] short nCursorPosX, [In] short nCursorPosY);
    
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_onSetPresetResponseReceivedEventHandler([In] short iResult);
}
#pragma warning restore 1591
