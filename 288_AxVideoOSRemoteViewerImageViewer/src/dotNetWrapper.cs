using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet
{
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onMulticastStatsEventEvent
	{
        #region Storage
        public int good_frames;
        public int bad_frames;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onMulticastStatsEventEvent(int good_frames, int bad_frames)
		{
			this.good_frames = good_frames;
			this.bad_frames = bad_frames;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onKeyUpEventEvent
	{
        #region Storage
        public Int16 nChar;
        public Int16 nRepCnt;
        public Int16 nFlags;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onKeyUpEventEvent(Int16 nChar, Int16 nRepCnt, Int16 nFlags)
		{
			this.nChar = nChar;
			this.nRepCnt = nRepCnt;
			this.nFlags = nFlags;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onExportProgressEvent
	{
        #region Storage
        public Int16 iProcentage;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onExportProgressEvent(Int16 iProcentage)
		{
			this.iProcentage = iProcentage;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onSetPresetResponseReceivedEvent
	{
        #region Storage
        public Int16 iResult;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onSetPresetResponseReceivedEvent(Int16 iResult)
		{
			this.iResult = iResult;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onPresetListReceivedEvent
	{
        #region Storage
        public Int16 iResult;
        public String sPresetListAsXml;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onPresetListReceivedEvent(Int16 iResult, String sPresetListAsXml)
		{
			this.iResult = iResult;
			this.sPresetListAsXml = sPresetListAsXml;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onLiveInformationStatePackageChangedEvent
	{
        #region Storage
        public String bstrLiveInformationPackage;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onLiveInformationStatePackageChangedEvent(String bstrLiveInformationPackage)
		{
			this.bstrLiveInformationPackage = bstrLiveInformationPackage;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onLiveImageDisplayedEvent
	{
        #region Storage
        public String bstrCurrentImageMilliseconds;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onLiveImageDisplayedEvent(String bstrCurrentImageMilliseconds)
		{
			this.bstrCurrentImageMilliseconds = bstrCurrentImageMilliseconds;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onRecordedImageDisplayedEvent
	{
        #region Storage
        public String bstrPreviousImageMilliseconds;
        public String bstrCurrentImageMilliseconds;
        public String bstrNextImageMilliseconds;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onRecordedImageDisplayedEvent(String bstrPreviousImageMilliseconds, String bstrCurrentImageMilliseconds, String bstrNextImageMilliseconds)
		{
			this.bstrPreviousImageMilliseconds = bstrPreviousImageMilliseconds;
			this.bstrCurrentImageMilliseconds = bstrCurrentImageMilliseconds;
			this.bstrNextImageMilliseconds = bstrNextImageMilliseconds;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onMiddleButtonClickEvent
	{
        #region Storage
        public Int16 bCtrlKeyDown;
        public Int16 bShiftKeyDown;
        public Int16 bLeftMouseButtonDown;
        public Int16 bMiddleMouseButtonDown;
        public Int16 bRightMouseButtonDown;
        public Int16 nCursorPosX;
        public Int16 nCursorPosY;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onMiddleButtonClickEvent(Int16 bCtrlKeyDown, Int16 bShiftKeyDown, Int16 bLeftMouseButtonDown, Int16 bMiddleMouseButtonDown, Int16 bRightMouseButtonDown, Int16 nCursorPosX, Int16 nCursorPosY)
		{
			this.bCtrlKeyDown = bCtrlKeyDown;
			this.bShiftKeyDown = bShiftKeyDown;
			this.bLeftMouseButtonDown = bLeftMouseButtonDown;
			this.bMiddleMouseButtonDown = bMiddleMouseButtonDown;
			this.bRightMouseButtonDown = bRightMouseButtonDown;
			this.nCursorPosX = nCursorPosX;
			this.nCursorPosY = nCursorPosY;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onScrollWheelEvent
	{
        #region Storage
        public Int16 nScrollValue;
        public Int16 bCtrlKeyDown;
        public Int16 bShiftKeyDown;
        public Int16 bLeftMouseButtonDown;
        public Int16 bMiddleMouseButtonDown;
        public Int16 bRightMouseButtonDown;
        public Int16 nCursorPosX;
        public Int16 nCursorPosY;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onScrollWheelEvent(Int16 nScrollValue, Int16 bCtrlKeyDown, Int16 bShiftKeyDown, Int16 bLeftMouseButtonDown, Int16 bMiddleMouseButtonDown, Int16 bRightMouseButtonDown, Int16 nCursorPosX, Int16 nCursorPosY)
		{
			this.nScrollValue = nScrollValue;
			this.bCtrlKeyDown = bCtrlKeyDown;
			this.bShiftKeyDown = bShiftKeyDown;
			this.bLeftMouseButtonDown = bLeftMouseButtonDown;
			this.bMiddleMouseButtonDown = bMiddleMouseButtonDown;
			this.bRightMouseButtonDown = bRightMouseButtonDown;
			this.nCursorPosX = nCursorPosX;
			this.nCursorPosY = nCursorPosY;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onMouseControlledPtzRectangleEvent
	{
        #region Storage
        public Int16 nRefWidth;
        public Int16 nRefHeight;
        public Int16 nLeft;
        public Int16 nTop;
        public Int16 nRight;
        public Int16 nBottom;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onMouseControlledPtzRectangleEvent(Int16 nRefWidth, Int16 nRefHeight, Int16 nLeft, Int16 nTop, Int16 nRight, Int16 nBottom)
		{
			this.nRefWidth = nRefWidth;
			this.nRefHeight = nRefHeight;
			this.nLeft = nLeft;
			this.nTop = nTop;
			this.nRight = nRight;
			this.nBottom = nBottom;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onMouseControlledPtzCenterEvent
	{
        #region Storage
        public Int16 nRefWidth;
        public Int16 nRefHeight;
        public Int16 nCenterX;
        public Int16 nCenterY;
        public Int16 nZoom;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onMouseControlledPtzCenterEvent(Int16 nRefWidth, Int16 nRefHeight, Int16 nCenterX, Int16 nCenterY, Int16 nZoom)
		{
			this.nRefWidth = nRefWidth;
			this.nRefHeight = nRefHeight;
			this.nCenterX = nCenterX;
			this.nCenterY = nCenterY;
			this.nZoom = nZoom;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onAviInfoReceivedEvent
	{
        #region Storage
        public Int16 nFrameRate;
        public Int16 nWidth;
        public Int16 nHeight;
        public Int16 nDepth;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onAviInfoReceivedEvent(Int16 nFrameRate, Int16 nWidth, Int16 nHeight, Int16 nDepth)
		{
			this.nFrameRate = nFrameRate;
			this.nWidth = nWidth;
			this.nHeight = nHeight;
			this.nDepth = nDepth;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onAlarmsReceivedEvent
	{
        #region Storage
        public String bstrAlarms;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onAlarmsReceivedEvent(String bstrAlarms)
		{
			this.bstrAlarms = bstrAlarms;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onExportCompletedEvent
	{
        #region Storage
        public Int16 bSuccess;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onExportCompletedEvent(Int16 bSuccess)
		{
			this.bSuccess = bSuccess;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onConnectResponseReceivedEvent
	{
        #region Storage
        public Int16 bConnectionGranted;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onConnectResponseReceivedEvent(Int16 bConnectionGranted)
		{
			this.bConnectionGranted = bConnectionGranted;
		}
		#endregion
	}
	
	[System.Runtime.InteropServices.ComVisible(false)] 
	public class _DImageViewerEvents_onImageReceivedEvent
	{
        #region Storage
        public String bstrImageMilliseconds;
        #endregion
        #region Public interface
        public _DImageViewerEvents_onImageReceivedEvent(String bstrImageMilliseconds)
		{
			this.bstrImageMilliseconds = bstrImageMilliseconds;
		}
		#endregion
	}
	
    /// <summary>
    /// Event Multicaster class for Active X Control 'ImageViewer'.    
    /// Raises the dotNet events for the delegates that have been added by the user to the dotNet Active X Client wrapper.
    /// Each supported event in the ActiveX Control has its mirrored event in the ActiveX Client dotNet wrapper.    
    /// Do Not Edit.
    /// </summary> 	
    [System.Runtime.InteropServices.ComVisible(false)]
	public class AxImageViewerEventMulticaster : VideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents
	{
		#region Construction

        private AxImageViewer parent;
        public AxImageViewerEventMulticaster (AxImageViewer parent) 
		{
			this.parent = parent;
		}
		#endregion

		#region _DImageViewerEvents Members

        public virtual void onMouseLeave ()
		{		
			EventArgs e = new EventArgs();
			parent.RaiseOnonMouseLeave( parent, e );
		}

		public virtual void onMouseHover ()
		{		
			EventArgs e = new EventArgs();
			parent.RaiseOnonMouseHover( parent, e );
		}

		public virtual void onMulticastStatsEvent (int good_frames, int bad_frames)
		{		
			_DImageViewerEvents_onMulticastStatsEventEvent e = new _DImageViewerEvents_onMulticastStatsEventEvent( good_frames,  bad_frames);
			parent.RaiseOnonMulticastStatsEvent( parent, e );
		}

		public virtual void onKeyUpEvent (Int16 nChar, Int16 nRepCnt, Int16 nFlags)
		{		
			_DImageViewerEvents_onKeyUpEventEvent e = new _DImageViewerEvents_onKeyUpEventEvent( nChar,  nRepCnt,  nFlags);
			parent.RaiseOnonKeyUpEvent( parent, e );
		}

		public virtual void onExportProgress (Int16 iProcentage)
		{		
			_DImageViewerEvents_onExportProgressEvent e = new _DImageViewerEvents_onExportProgressEvent( iProcentage);
			parent.RaiseOnonExportProgress( parent, e );
		}

		public virtual void onSetPresetResponseReceived (Int16 iResult)
		{		
			_DImageViewerEvents_onSetPresetResponseReceivedEvent e = new _DImageViewerEvents_onSetPresetResponseReceivedEvent( iResult);
			parent.RaiseOnonSetPresetResponseReceived( parent, e );
		}

		public virtual void onPresetListReceived (Int16 iResult, String sPresetListAsXml)
		{		
			_DImageViewerEvents_onPresetListReceivedEvent e = new _DImageViewerEvents_onPresetListReceivedEvent( iResult,  sPresetListAsXml);
			parent.RaiseOnonPresetListReceived( parent, e );
		}

		public virtual void onLiveInformationStatePackageChanged (String bstrLiveInformationPackage)
		{		
			_DImageViewerEvents_onLiveInformationStatePackageChangedEvent e = new _DImageViewerEvents_onLiveInformationStatePackageChangedEvent( bstrLiveInformationPackage);
			parent.RaiseOnonLiveInformationStatePackageChanged( parent, e );
		}

		public virtual void onRightClick ()
		{		
			EventArgs e = new EventArgs();
			parent.RaiseOnonRightClick( parent, e );
		}

		public virtual void onLiveImageDisplayed (String bstrCurrentImageMilliseconds)
		{		
			_DImageViewerEvents_onLiveImageDisplayedEvent e = new _DImageViewerEvents_onLiveImageDisplayedEvent( bstrCurrentImageMilliseconds);
			parent.RaiseOnonLiveImageDisplayed( parent, e );
		}

		public virtual void onGridMaskChanged ()
		{		
			EventArgs e = new EventArgs();
			parent.RaiseOnonGridMaskChanged( parent, e );
		}

		public virtual void onRecordedImageDisplayed (String bstrPreviousImageMilliseconds, String bstrCurrentImageMilliseconds, String bstrNextImageMilliseconds)
		{		
			_DImageViewerEvents_onRecordedImageDisplayedEvent e = new _DImageViewerEvents_onRecordedImageDisplayedEvent( bstrPreviousImageMilliseconds,  bstrCurrentImageMilliseconds,  bstrNextImageMilliseconds);
			parent.RaiseOnonRecordedImageDisplayed( parent, e );
		}

		public virtual void onMiddleButtonClick (Int16 bCtrlKeyDown, Int16 bShiftKeyDown, Int16 bLeftMouseButtonDown, Int16 bMiddleMouseButtonDown, Int16 bRightMouseButtonDown, Int16 nCursorPosX, Int16 nCursorPosY)
		{		
			_DImageViewerEvents_onMiddleButtonClickEvent e = new _DImageViewerEvents_onMiddleButtonClickEvent( bCtrlKeyDown,  bShiftKeyDown,  bLeftMouseButtonDown,  bMiddleMouseButtonDown,  bRightMouseButtonDown,  nCursorPosX,  nCursorPosY);
			parent.RaiseOnonMiddleButtonClick( parent, e );
		}

		public virtual void onScrollWheel (Int16 nScrollValue, Int16 bCtrlKeyDown, Int16 bShiftKeyDown, Int16 bLeftMouseButtonDown, Int16 bMiddleMouseButtonDown, Int16 bRightMouseButtonDown, Int16 nCursorPosX, Int16 nCursorPosY)
		{		
			_DImageViewerEvents_onScrollWheelEvent e = new _DImageViewerEvents_onScrollWheelEvent( nScrollValue,  bCtrlKeyDown,  bShiftKeyDown,  bLeftMouseButtonDown,  bMiddleMouseButtonDown,  bRightMouseButtonDown,  nCursorPosX,  nCursorPosY);
			parent.RaiseOnonScrollWheel( parent, e );
		}

		public virtual void onMouseControlledPtzRectangle (Int16 nRefWidth, Int16 nRefHeight, Int16 nLeft, Int16 nTop, Int16 nRight, Int16 nBottom)
		{		
			_DImageViewerEvents_onMouseControlledPtzRectangleEvent e = new _DImageViewerEvents_onMouseControlledPtzRectangleEvent( nRefWidth,  nRefHeight,  nLeft,  nTop,  nRight,  nBottom);
			parent.RaiseOnonMouseControlledPtzRectangle( parent, e );
		}

		public virtual void onMouseControlledPtzCenter (Int16 nRefWidth, Int16 nRefHeight, Int16 nCenterX, Int16 nCenterY, Int16 nZoom)
		{		
			_DImageViewerEvents_onMouseControlledPtzCenterEvent e = new _DImageViewerEvents_onMouseControlledPtzCenterEvent( nRefWidth,  nRefHeight,  nCenterX,  nCenterY,  nZoom);
			parent.RaiseOnonMouseControlledPtzCenter( parent, e );
		}

		public virtual void onAviInfoReceived (Int16 nFrameRate, Int16 nWidth, Int16 nHeight, Int16 nDepth)
		{		
			_DImageViewerEvents_onAviInfoReceivedEvent e = new _DImageViewerEvents_onAviInfoReceivedEvent( nFrameRate,  nWidth,  nHeight,  nDepth);
			parent.RaiseOnonAviInfoReceived( parent, e );
		}

		public virtual void onAlarmsReceived (String bstrAlarms)
		{		
			_DImageViewerEvents_onAlarmsReceivedEvent e = new _DImageViewerEvents_onAlarmsReceivedEvent( bstrAlarms);
			parent.RaiseOnonAlarmsReceived( parent, e );
		}

		public virtual void onExportCompleted (Int16 bSuccess)
		{		
			_DImageViewerEvents_onExportCompletedEvent e = new _DImageViewerEvents_onExportCompletedEvent( bSuccess);
			parent.RaiseOnonExportCompleted( parent, e );
		}

		public virtual void onConnectionLost ()
		{		
			EventArgs e = new EventArgs();
			parent.RaiseOnonConnectionLost( parent, e );
		}

		public virtual void onConnectResponseReceived (Int16 bConnectionGranted)
		{		
			_DImageViewerEvents_onConnectResponseReceivedEvent e = new _DImageViewerEvents_onConnectResponseReceivedEvent( bConnectionGranted);
			parent.RaiseOnonConnectResponseReceived( parent, e );
		}

		public virtual void onImageReceived (String bstrImageMilliseconds)
		{		
			_DImageViewerEvents_onImageReceivedEvent e = new _DImageViewerEvents_onImageReceivedEvent( bstrImageMilliseconds);
			parent.RaiseOnonImageReceived( parent, e );
		}

		public virtual void onDoubleClick ()
		{		
			EventArgs e = new EventArgs();
			parent.RaiseOnonDoubleClick( parent, e );
		}

		public virtual void onClick ()
		{		
			EventArgs e = new EventArgs();
			parent.RaiseOnonClick( parent, e );
		}
		#endregion
	}
}
namespace AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet
{

	#region delegates

	public delegate void _DImageViewerEvents_onAlarmsReceivedEventHandler(object sender, _DImageViewerEvents_onAlarmsReceivedEvent e);
	public delegate void _DImageViewerEvents_onAviInfoReceivedEventHandler(object sender, _DImageViewerEvents_onAviInfoReceivedEvent e);
	public delegate void _DImageViewerEvents_onConnectResponseReceivedEventHandler(object sender, _DImageViewerEvents_onConnectResponseReceivedEvent e);
	public delegate void _DImageViewerEvents_onExportCompletedEventHandler(object sender, _DImageViewerEvents_onExportCompletedEvent e);
	public delegate void _DImageViewerEvents_onExportProgressEventHandler(object sender, _DImageViewerEvents_onExportProgressEvent e);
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
	#endregion
}
