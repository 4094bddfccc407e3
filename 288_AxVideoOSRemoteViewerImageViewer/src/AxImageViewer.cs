/*
 * Hosts an ActiveX image viewer inside a Windows Forms AxHost so .NET code can call its methods
 * and handle its events. AxHost obtains the COM object, and AttachInterfaces stores it in ocx.
 * Each public method first checks ocx and throws InvalidActiveXStateException while it is null;
 * otherwise it forwards its arguments unchanged and returns the control's result. CreateSink
 * connects an event multicaster to the control's event interface through a connection-point
 * cookie, and DetachSink disconnects it. Events coming back from the control are passed to the
 * internal RaiseOnon methods, which invoke the matching public event when it has subscribers.
 */
namespace AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet
{
	#region AxImageViewer class

	/// <summary>
	/// ActiveX using Interop to VideoOS.RemoteViewer.ImageViewerActiveXDotNet.ImageViewer
	/// </summary>
	[System.Windows.Forms.AxHost.ClsidAttribute("{b86e5a61-3f0d-4efd-a040-a68a301a1bfa}")]
	[System.ComponentModel.DesignTimeVisibleAttribute(true)]
	[System.ComponentModel.DefaultEvent("onClick")]
	public class AxImageViewer : System.Windows.Forms.AxHost
	{
		/// <summary>
		/// Typed view of the hosted control, assigned only in AttachInterfaces. It stays null until
		/// then, or for good if that cast fails. While it is null, every wrapper below throws
		/// InvalidActiveXStateException instead of calling into COM.
		/// </summary>
		private  VideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewer ocx = null ;
		/// <summary>
		/// Sink object given to the connection point in CreateSink. It is built with this instance
		/// so that control events it receives can be passed on to the RaiseOnon methods further
		/// down.
		/// </summary>
		private AxImageViewerEventMulticaster eventMulticaster ;
		/// <summary>
		/// Connection between ocx and eventMulticaster, created in CreateSink and released by
		/// DetachSink. It stays null if CreateSink throws before assigning it.
		/// </summary>
		private System.Windows.Forms.AxHost.ConnectionPointCookie cookie ;


		/// <summary>
		/// Creates the ActiveX.
		/// </summary>
		public AxImageViewer() : base("b86e5a61-3f0d-4efd-a040-a68a301a1bfa")
		{
			// The base constructor receives the same class id as the ClsidAttribute on the class.
			// Registering AboutBox as the about-box delegate means AxHost's about-box request goes
			// through the same null-checked wrapper as a direct call.
			SetAboutBoxDelegate(new System.Windows.Forms.AxHost.AboutBoxDelegate(AboutBox));
		}

		#region Events

		// These calls/events must be wrapped in an EventMulticaster class since they belong
		// to the default interface - would not be seen by the bindings otherwise.
		public event System.EventHandler onMouseLeave;
		/// <summary>
		/// Each public event in this region is raised only by its RaiseOnon method further down.
		/// Notifications from the control reach those methods through eventMulticaster, so a
		/// subscription receives nothing until CreateSink has connected the sink.
		/// </summary>
		public event System.EventHandler onMouseHover;
		/// <summary>
		/// Events typed with a _DImageViewerEvents_...EventHandler carry an argument object holding
		/// the data the control sends. The events typed as System.EventHandler carry only a plain
		/// System.EventArgs.
		/// </summary>
		public event _DImageViewerEvents_onMulticastStatsEventEventHandler onMulticastStatsEvent;
		public event _DImageViewerEvents_onKeyUpEventEventHandler onKeyUpEvent;
		public event _DImageViewerEvents_onExportProgressEventHandler onExportProgress;
		public event _DImageViewerEvents_onSetPresetResponseReceivedEventHandler onSetPresetResponseReceived;
		public event _DImageViewerEvents_onPresetListReceivedEventHandler onPresetListReceived;
		/// <summary>
		/// Like the other data-carrying events, this one hands the argument object on untouched. No
		/// field of it is read or copied in this class.
		/// </summary>
		public event _DImageViewerEvents_onLiveInformationStatePackageChangedEventHandler onLiveInformationStatePackageChanged;
		public event System.EventHandler onRightClick;
		public event _DImageViewerEvents_onLiveImageDisplayedEventHandler onLiveImageDisplayed;
		public event System.EventHandler onGridMaskChanged;
		public event _DImageViewerEvents_onRecordedImageDisplayedEventHandler onRecordedImageDisplayed;
		public event _DImageViewerEvents_onMiddleButtonClickEventHandler onMiddleButtonClick;
		public event _DImageViewerEvents_onScrollWheelEventHandler onScrollWheel;
		/// <summary>
		/// The two mouse-controlled PTZ events share SetOnMouseControlledPtzEventStatus as their
		/// only status method here. Each still has its own RaiseOnon method and handler list.
		/// </summary>
		public event _DImageViewerEvents_onMouseControlledPtzRectangleEventHandler onMouseControlledPtzRectangle;
		public event _DImageViewerEvents_onMouseControlledPtzCenterEventHandler onMouseControlledPtzCenter;
		public event _DImageViewerEvents_onAviInfoReceivedEventHandler onAviInfoReceived;
		public event _DImageViewerEvents_onAlarmsReceivedEventHandler onAlarmsReceived;
		public event _DImageViewerEvents_onExportCompletedEventHandler onExportCompleted;
		public event System.EventHandler onConnectionLost;
		public event _DImageViewerEvents_onConnectResponseReceivedEventHandler onConnectResponseReceived;
		/// <summary>
		/// onImageReceived is declared next to the per-event status setters. Declaring the event
		/// does not turn that flag on; SetOnImageReceivedEventStatus is a separate forwarded call.
		/// </summary>
		public event _DImageViewerEvents_onImageReceivedEventHandler onImageReceived;
		public event System.EventHandler onDoubleClick;
		/// <summary>
		/// onClick is also the event named in the DefaultEvent attribute on the class, so the
		/// designer picks it by default.
		/// </summary>
		public event System.EventHandler onClick;
		#endregion


		#region Methods

		/// <summary>
		/// Every method in this region follows one pattern. It refuses with
		/// InvalidActiveXStateException while ocx is null, and otherwise forwards its arguments in
		/// order and returns the control's result. A short result is handed back as-is: a failure
		/// reported only through that value raises no exception here.
		/// </summary>
		public virtual short SetSuppressLiveStatusIndicator( short bSuppress)
		{
			if (ocx == null) 
			{ 
				// The exception names the method and the MethodInvoke kind, so a call made before
				// AttachInterfaces has stored the control can be traced to its source.
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetSuppressLiveStatusIndicator", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			// bSuppress is passed through as a short. This class neither turns it into a bool nor
			// checks its value, so any number from -32768 to 32767 reaches the control.
			return (short)(ocx.SetSuppressLiveStatusIndicator(bSuppress));
		}

		public virtual short SetSuppressTitlebar( short bSuppress)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetSuppressTitlebar", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			// Like the live status indicator setter above, this takes a single short flag and
			// performs no validation of its own.
			return (short)(ocx.SetSuppressTitlebar(bSuppress));
		}

		/// <summary>
		/// Mouse-leave and mouse-hover reporting are switched by separate calls. onMouseLeave and
		/// onMouseHover above fire only when a notification actually arrives through the sink.
		/// </summary>
		public virtual short SetOnMouseLeaveEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnMouseLeaveEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnMouseLeaveEventStatus(bEnable));
		}

		public virtual short SetOnMouseHoverEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnMouseHoverEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnMouseHoverEventStatus(bEnable));
		}

		/// <summary>
		/// The encoding string goes through without any argument check, so a null or empty string
		/// reaches the control exactly as given.
		/// </summary>
		public virtual short SetXmlEncoding( string bstrXmlEncoding)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetXmlEncoding", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetXmlEncoding(bstrXmlEncoding));
		}

		/// <summary>
		/// Takes no arguments. Its result comes from the control alone, and it does not affect the
		/// state of this wrapper, which keeps no record of live or multicast mode.
		/// </summary>
		public virtual short LiveStopMulticast()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LiveStopMulticast", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.LiveStopMulticast());
		}

		/// <summary>
		/// adr, p and cfg are forwarded in that order. p is a short, so only values from -32768 to
		/// 32767 can be expressed through this signature.
		/// </summary>
		public virtual short ConnectMulticast( string adr,  short p,  string cfg)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ConnectMulticast", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.ConnectMulticast(adr, p, cfg));
		}

		/// <summary>
		/// Only the enable flag is forwarded here. Any statistics the control sends arrive through
		/// RaiseOnonMulticastStatsEvent and then the onMulticastStatsEvent event.
		/// </summary>
		public virtual short SetOnMulticastStatsEvent( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnMulticastStatsEvent", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnMulticastStatsEvent(bEnable));
		}

		/// <summary>
		/// This is the counterpart call to LiveStopMulticast. The wrapper does not check whether
		/// ConnectMulticast was called first, so the order of calls is left entirely to the
		/// control.
		/// </summary>
		public virtual short LiveStartMulticast()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LiveStartMulticast", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.LiveStartMulticast());
		}

		/// <summary>
		/// This flag is the forwarded setting for key-up reporting. Key data, when sent, comes
		/// through onKeyUpEvent with its own argument object.
		/// </summary>
		public virtual short SetOnKeyUpEvent( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnKeyUpEvent", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnKeyUpEvent(bEnable));
		}

		/// <summary>
		/// sClientMode is an opaque number to this wrapper. No range or enum check is done before
		/// it is forwarded.
		/// </summary>
		public virtual short SetClientMode( short sClientMode)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetClientMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetClientMode(sClientMode));
		}

		/// <summary>
		/// StopBrowse and StartBrowse are separate control calls with no arguments. Calling either
		/// one twice in a row is simply forwarded twice.
		/// </summary>
		public virtual short StopBrowse()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StopBrowse", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.StopBrowse());
		}

		public virtual short StartBrowse()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StartBrowse", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.StartBrowse());
		}

		/// <summary>
		/// The goto time is a double and reaches the control unconverted. Fractional values such as
		/// 1500.5 are kept rather than rounded.
		/// </summary>
		public virtual short SetGotoTime( double dGotoTime)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetGotoTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetGotoTime(dGotoTime));
		}

		/// <summary>
		/// fSpeed is a float and is passed without clamping, so zero, negative or very large values
		/// all reach the control unchanged.
		/// </summary>
		public virtual short SetSpeed( float fSpeed)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetSpeed", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetSpeed(fSpeed));
		}

		/// <summary>
		/// Takes the mode first and the play time second. Both have different types, so swapping
		/// them would not compile, but the values are otherwise unchecked.
		/// </summary>
		public virtual short SetPlaybackMode( short sPlaybackMode,  double dPlayTime)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetPlaybackMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetPlaybackMode(sPlaybackMode, dPlayTime));
		}

		/// <summary>
		/// nImageMilliseconds is a double, which keeps whole-millisecond values exact far beyond
		/// the range of any short or int timestamp.
		/// </summary>
		public virtual short Playback( double nImageMilliseconds)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Playback", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.Playback(nImageMilliseconds));
		}

		/// <summary>
		/// The XML configuration is passed as one string. No parsing or validation happens here, so
		/// malformed XML is only detected, if at all, by the control.
		/// </summary>
		public virtual short SetCameraConfigurationXml( string bstrCameraConfigurationXml)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetCameraConfigurationXml", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetCameraConfigurationXml(bstrCameraConfigurationXml));
		}

		/// <summary>
		/// Each Clear...Signal method below sends a single reset request with no arguments.
		/// ClearAllSignals is its own control call, not a loop over these wrappers.
		/// </summary>
		public virtual short ClearServerRunningOutOfDiskSpaceSignal()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ClearServerRunningOutOfDiskSpaceSignal", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.ClearServerRunningOutOfDiskSpaceSignal());
		}

		public virtual short ClearLiveFeedStoppedSignal()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ClearLiveFeedStoppedSignal", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.ClearLiveFeedStoppedSignal());
		}

		public virtual short ClearServerDatabaseFailSignal()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ClearServerDatabaseFailSignal", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.ClearServerDatabaseFailSignal());
		}

		public virtual short ClearServerLostConnectionToCameraSignal()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ClearServerLostConnectionToCameraSignal", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.ClearServerLostConnectionToCameraSignal());
		}

		public virtual short ClearEventOccurredSignal()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ClearEventOccurredSignal", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.ClearEventOccurredSignal());
		}

		public virtual short ClearMotionOccurredSignal()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ClearMotionOccurredSignal", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.ClearMotionOccurredSignal());
		}

		/// <summary>
		/// Because ClearAllSignals is one forwarded call, its result is the control's single short.
		/// It is not an aggregate of the individual Clear... results.
		/// </summary>
		public virtual short ClearAllSignals()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ClearAllSignals", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.ClearAllSignals());
		}

		/// <summary>
		/// The SetShow...SignalStatus methods each take one short flag for one kind of signal. They
		/// are independent calls, and none of them changes another's setting within this class.
		/// </summary>
		public virtual short SetShowServerRunningOutOfDiskSpaceSignalStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetShowServerRunningOutOfDiskSpaceSignalStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetShowServerRunningOutOfDiskSpaceSignalStatus(bEnable));
		}

		public virtual short SetShowLiveFeedStoppedSignalStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetShowLiveFeedStoppedSignalStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetShowLiveFeedStoppedSignalStatus(bEnable));
		}

		public virtual short SetShowServerDatabaseFailSignalStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetShowServerDatabaseFailSignalStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetShowServerDatabaseFailSignalStatus(bEnable));
		}

		public virtual short SetShowServerLostConnectionToCameraSignalStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetShowServerLostConnectionToCameraSignalStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetShowServerLostConnectionToCameraSignalStatus(bEnable));
		}

		/// <summary>
		/// Results come back through the ref parameters, so the caller must supply variables, and
		/// their prior values may be overwritten. pImageData is an object and receives whatever the
		/// control stores there. This differs from GetCurrentDisplayedImageAsBitmap only by the
		/// extra bDigitalZoomAreaOnly, forwarded as the second argument.
		/// </summary>
		public virtual short GetCurrentDisplayedImageAsBitmap2( short nImageColorFormat,  short bDigitalZoomAreaOnly,  ref object pImageData,  ref long pllImageMilliseconds,  ref short pnImageWidth,  ref short pnImageHeight,  ref short pnImageStride)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetCurrentDisplayedImageAsBitmap2", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			// Argument order must match the interop signature exactly. The trailing width, height
			// and stride are all ref short, so a swap among them would still compile but would
			// deliver the values to the wrong places.
			return (short)(ocx.GetCurrentDisplayedImageAsBitmap2(nImageColorFormat, bDigitalZoomAreaOnly, ref pImageData, ref pllImageMilliseconds, ref pnImageWidth, ref pnImageHeight, ref pnImageStride));
		}

		/// <summary>
		/// Six shorts: a reference width and height, then left, top, right and bottom. For example,
		/// 640, 480, 100, 50, 300, 200 arrive at the control as exactly those numbers, because no
		/// scaling happens here.
		/// </summary>
		public virtual short SetExportDigitalZoomRectangle( short nRefWidth,  short nRefHeight,  short nLeft,  short nTop,  short nRight,  short nBottom)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetExportDigitalZoomRectangle", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetExportDigitalZoomRectangle(nRefWidth, nRefHeight, nLeft, nTop, nRight, nBottom));
		}

		/// <summary>
		/// Enables or disables one kind of preset notification. onSetPresetResponseReceived is
		/// raised only when the control actually sends one through the sink.
		/// </summary>
		public virtual short SetOnSetPresetResponseReceivedEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnSetPresetResponseReceivedEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnSetPresetResponseReceivedEventStatus(bEnable));
		}

		public virtual short SetOnPresetListReceivedEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnPresetListReceivedEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnPresetListReceivedEventStatus(bEnable));
		}

		/// <summary>
		/// Returns only a short, not the preset list itself. Any list data would have to reach the
		/// caller some other way, such as through the onPresetListReceived event.
		/// </summary>
		public virtual short GetPresetList()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPresetList", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.GetPresetList());
		}

		/// <summary>
		/// iPresetNumber and sPresetName are forwarded together. Neither is checked against the
		/// other or against any list, so a duplicate number or name is passed through unchanged.
		/// </summary>
		public virtual short SetPreset( short iPresetNumber,  string sPresetName)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetPreset", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetPreset(iPresetNumber, sPresetName));
		}

		public virtual short SetOnLiveInformationStatePackageChangedEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnLiveInformationStatePackageChangedEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnLiveInformationStatePackageChangedEventStatus(bEnable));
		}

		/// <summary>
		/// The attributes are one string, forwarded as-is. This class does not split or parse it.
		/// </summary>
		public virtual short SetVideoStreamAttributes( string bstrAttributesString)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetVideoStreamAttributes", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetVideoStreamAttributes(bstrAttributesString));
		}

		public virtual short SetOnRightClickEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnRightClickEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnRightClickEventStatus(bEnable));
		}

		/// <summary>
		/// Has the same six-short signature as PtzRectangle but is a distinct control call.
		/// Choosing between the two selects which method the control runs; the arguments themselves
		/// are treated identically here.
		/// </summary>
		public virtual short PtzRectangleAbsolute( short nRefWidth,  short nRefHeight,  short nLeft,  short nTop,  short nRight,  short nBottom)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PtzRectangleAbsolute", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PtzRectangleAbsolute(nRefWidth, nRefHeight, nLeft, nTop, nRight, nBottom));
		}

		/// <summary>
		/// All six outputs return through ref parameters in the same order and with the same types
		/// as PtzRectangleAbsolute's inputs. The caller's variables keep whatever values the
		/// control writes.
		/// </summary>
		public virtual short GetPtzRectangleAbsolute( ref short pnRefWidth,  ref short pnRefHeight,  ref short pnLeft,  ref short pnTop,  ref short pnRight,  ref short pnBottom)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPtzRectangleAbsolute", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.GetPtzRectangleAbsolute(ref pnRefWidth, ref pnRefHeight, ref pnLeft, ref pnTop, ref pnRight, ref pnBottom));
		}

		/// <summary>
		/// Digital zoom is switched by this flag alone. The export zoom rectangle is set separately
		/// through SetExportDigitalZoomRectangle.
		/// </summary>
		public virtual short SetDigitalZoomEnabledStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetDigitalZoomEnabledStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetDigitalZoomEnabledStatus(bEnable));
		}

		/// <summary>
		/// Width and height factors are separate doubles. For example, 1.0 and 0.75 are forwarded
		/// as given, with no normalisation or check for zero.
		/// </summary>
		public virtual short SetImageAspectRatioScaleFactor( double dWidthScaleFactor,  double dHeightScaleFactor)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetImageAspectRatioScaleFactor", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetImageAspectRatioScaleFactor(dWidthScaleFactor, dHeightScaleFactor));
		}

		/// <summary>
		/// Maintaining the aspect ratio is a separate flag from the scale factors above. Setting
		/// one here does not call or reset the other.
		/// </summary>
		public virtual short SetMaintainImageAspectRatioStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetMaintainImageAspectRatioStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetMaintainImageAspectRatioStatus(bEnable));
		}

		/// <summary>
		/// This is the older form of the snapshot call, without bDigitalZoomAreaOnly. The same five
		/// ref outputs are filled by the control, so callers must again pass variables.
		/// </summary>
		public virtual short GetCurrentDisplayedImageAsBitmap( short nImageColorFormat,  ref object pImageData,  ref long pllImageMilliseconds,  ref short pnImageWidth,  ref short pnImageHeight,  ref short pnImageStride)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetCurrentDisplayedImageAsBitmap", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.GetCurrentDisplayedImageAsBitmap(nImageColorFormat, ref pImageData, ref pllImageMilliseconds, ref pnImageWidth, ref pnImageHeight, ref pnImageStride));
		}

		public virtual short SetOnLiveImageDisplayedEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnLiveImageDisplayedEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnLiveImageDisplayedEventStatus(bEnable));
		}

		/// <summary>
		/// The display-update flag is forwarded only. The wrapper keeps no copy of it, so the
		/// current setting cannot be read back through this class.
		/// </summary>
		public virtual short SetDisplayUpdateStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetDisplayUpdateStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetDisplayUpdateStatus(bEnable));
		}

		public virtual short SetShowEventOccurredSignalStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetShowEventOccurredSignalStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetShowEventOccurredSignalStatus(bEnable));
		}

		public virtual short SetShowMotionOccurredSignalStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetShowMotionOccurredSignalStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetShowMotionOccurredSignalStatus(bEnable));
		}

		/// <summary>
		/// nWidth and nHeight are shorts, and strMask is a string passed without checking that its
		/// length fits those dimensions. bAutoDisableOnNavigation is the fourth argument.
		/// </summary>
		public virtual short SetImageOverlay( short nWidth,  short nHeight,  string strMask,  short bAutoDisableOnNavigation)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetImageOverlay", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetImageOverlay(nWidth, nHeight, strMask, bAutoDisableOnNavigation));
		}

		/// <summary>
		/// Showing the overlay is a separate switch from SetImageOverlay. Setting the overlay data
		/// does not enable its display through this wrapper.
		/// </summary>
		public virtual short SetShowImageOverlayStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetShowImageOverlayStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetShowImageOverlayStatus(bEnable));
		}

		/// <summary>
		/// Enables notifications for grid mask changes. onGridMaskChanged carries only EventArgs,
		/// so handlers must call GetGridMask to read the new mask.
		/// </summary>
		public virtual short SetOnGridMaskChangedEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnGridMaskChangedEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnGridMaskChangedEventStatus(bEnable));
		}

		/// <summary>
		/// bSelect is forwarded as a short. It sets the selection state used by mouse grid
		/// selection, which SetAllowMouseControlledGridMaskSelectionStatus switches on or off.
		/// </summary>
		public virtual short SetMouseControlledGridMaskSelectionSelectStatus( short bSelect)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetMouseControlledGridMaskSelectionSelectStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetMouseControlledGridMaskSelectionSelectStatus(bSelect));
		}

		/// <summary>
		/// Takes no arguments. The inverted mask is not returned here; it can be read afterwards
		/// with GetGridMask.
		/// </summary>
		public virtual short InvertGridMask()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("InvertGridMask", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.InvertGridMask());
		}

		/// <summary>
		/// Returns the control's result as a string. It pairs with SetGridMask, which takes its
		/// mask in the same string type.
		/// </summary>
		public virtual string GetGridMask()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetGridMask", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (string)(ocx.GetGridMask());
		}

		/// <summary>
		/// strMask is forwarded without validation, so an empty or null string reaches the control
		/// unchanged.
		/// </summary>
		public virtual short SetGridMask( string strMask)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetGridMask", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetGridMask(strMask));
		}

		public virtual short SetAllowMouseControlledGridMaskSelectionStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetAllowMouseControlledGridMaskSelectionStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetAllowMouseControlledGridMaskSelectionStatus(bEnable));
		}

		public virtual short SetShowGridLinesStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetShowGridLinesStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetShowGridLinesStatus(bEnable));
		}

		public virtual short SetShowGridStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetShowGridStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetShowGridStatus(bEnable));
		}

		/// <summary>
		/// GetGridSizeHeight and GetGridSizeWidth read back separately what SetGridSize sets in one
		/// call. Each returns a short.
		/// </summary>
		public virtual short GetGridSizeHeight()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetGridSizeHeight", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.GetGridSizeHeight());
		}

		public virtual short GetGridSizeWidth()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetGridSizeWidth", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.GetGridSizeWidth());
		}

		/// <summary>
		/// Width comes first, then height. Both are shorts, so a swap would compile silently.
		/// </summary>
		public virtual short SetGridSize( short nWidth,  short nHeight)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetGridSize", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetGridSize(nWidth, nHeight));
		}

		public virtual short SetOnRecordedImageDisplayedEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnRecordedImageDisplayedEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnRecordedImageDisplayedEventStatus(bEnable));
		}

		public virtual short SetOnMiddleButtonClickEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnMiddleButtonClickEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnMiddleButtonClickEventStatus(bEnable));
		}

		public virtual short SetOnScrollWheelEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnScrollWheelEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnScrollWheelEventStatus(bEnable));
		}

		/// <summary>
		/// GetIpixSplitMode returns the control's current value as a short, which SetIpixSplitMode
		/// below takes back in the same type.
		/// </summary>
		public virtual short GetIpixSplitMode()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetIpixSplitMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.GetIpixSplitMode());
		}

		/// <summary>
		/// Sending mouse PTZ commands to the server is switched independently of
		/// SetOnMouseControlledPtzEventStatus, which controls local event reporting.
		/// </summary>
		public virtual short SetSendMouseControlledPtzCommandsToServerStatus( short bEnabled)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetSendMouseControlledPtzCommandsToServerStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetSendMouseControlledPtzCommandsToServerStatus(bEnabled));
		}

		public virtual short SetOnMouseControlledPtzEventStatus( short bEnabled)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnMouseControlledPtzEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnMouseControlledPtzEventStatus(bEnabled));
		}

		/// <summary>
		/// Username, password and configuration XML are passed straight through as strings. Nothing
		/// is stored in this class, so a reconnect must supply them again.
		/// </summary>
		public virtual short ConnectUsingCameraConfigurationXml( string bstrUsername,  string bstrPassword,  string bstrCameraConfigurationXml)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ConnectUsingCameraConfigurationXml", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.ConnectUsingCameraConfigurationXml(bstrUsername, bstrPassword, bstrCameraConfigurationXml));
		}

		public virtual short SetImageSmoothingStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetImageSmoothingStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetImageSmoothingStatus(bEnable));
		}

		/// <summary>
		/// Takes both an enable flag and the same bstrXmlSetup string that ShowJoystickSetupDialog
		/// accepts.
		/// </summary>
		public virtual short SetAllowJoystickControlledPtzStatus( short bEnable,  string bstrXmlSetup)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetAllowJoystickControlledPtzStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetAllowJoystickControlledPtzStatus(bEnable, bstrXmlSetup));
		}

		/// <summary>
		/// Returns the control's string result and shows a dialog through the control. The call is
		/// blocking or not exactly as the control makes it, since nothing here adds threading.
		/// </summary>
		public virtual string ShowJoystickSetupDialog( string bstrXmlSetup)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowJoystickSetupDialog", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (string)(ocx.ShowJoystickSetupDialog(bstrXmlSetup));
		}

		/// <summary>
		/// Returns a double. It uses the same millisecond-style double type as GoTo and Playback
		/// take, so it can be passed to either directly.
		/// </summary>
		public virtual double GetCurrentImageTimestamp()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetCurrentImageTimestamp", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (double)(ocx.GetCurrentImageTimestamp());
		}

		/// <summary>
		/// Path and file name are separate strings, and this class does not join or check them.
		/// </summary>
		public virtual short SaveCurrentImage( string bstrPath,  string bstrFilename)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SaveCurrentImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SaveCurrentImage(bstrPath, bstrFilename));
		}

		/// <summary>
		/// Sends a rectangle in reference coordinates, just like PtzRectangleAbsolute. No clamping
		/// is done, so a right edge beyond nRefWidth reaches the control as given.
		/// </summary>
		public virtual short PtzRectangle( short nRefWidth,  short nRefHeight,  short nLeft,  short nTop,  short nRight,  short nBottom)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PtzRectangle", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PtzRectangle(nRefWidth, nRefHeight, nLeft, nTop, nRight, nBottom));
		}

		/// <summary>
		/// Center point and zoom are expressed against nRefWidth and nRefHeight. For example, 320,
		/// 240 on a 640x480 reference is the middle, and those values are forwarded unchanged.
		/// </summary>
		public virtual short PtzCenter( short nRefWidth,  short nRefHeight,  short nCenterX,  short nCenterY,  short nZoom)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PtzCenter", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PtzCenter(nRefWidth, nRefHeight, nCenterX, nCenterY, nZoom));
		}

		public virtual short SetAllowMouseControlledPtzStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetAllowMouseControlledPtzStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetAllowMouseControlledPtzStatus(bEnable));
		}

		/// <summary>
		/// The view index is named nSpiltModeViewIndex here and in two of the getters. Pan, tilt
		/// and zoom are floats forwarded in that order.
		/// </summary>
		public virtual short SetIpixViewpoint( short nSpiltModeViewIndex,  float fPan,  float fTilt,  float fZoom)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetIpixViewpoint", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetIpixViewpoint(nSpiltModeViewIndex, fPan, fTilt, fZoom));
		}

		/// <summary>
		/// The zoom, tilt and pan getters each take a view index short and return a float. Reading
		/// all three requires three separate control calls.
		/// </summary>
		public virtual float GetIpixViewpointZoom( short nSpiltModeViewIndex)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetIpixViewpointZoom", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (float)(ocx.GetIpixViewpointZoom(nSpiltModeViewIndex));
		}

		public virtual float GetIpixViewpointTilt( short nSpiltModeViewIndex)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetIpixViewpointTilt", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (float)(ocx.GetIpixViewpointTilt(nSpiltModeViewIndex));
		}

		/// <summary>
		/// Parameter named nSplitViewIndex, unlike the getters above. It is still a short view
		/// index forwarded unchanged.
		/// </summary>
		public virtual float GetIpixViewpointPan( short nSplitViewIndex)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetIpixViewpointPan", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (float)(ocx.GetIpixViewpointPan(nSplitViewIndex));
		}

		public virtual short SetIpixSplitMode( short nSplitMode)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetIpixSplitMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetIpixSplitMode(nSplitMode));
		}

		/// <summary>
		/// nImageQuality is forwarded without a range check.
		/// </summary>
		public virtual short SetImageQuality( short nImageQuality)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetImageQuality", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetImageQuality(nImageQuality));
		}

		/// <summary>
		/// nTextId selects the text and bstrTextString supplies its replacement. Both are forwarded
		/// without validation.
		/// </summary>
		public virtual short ReplaceTextString( short nTextId,  string bstrTextString)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ReplaceTextString", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.ReplaceTextString(nTextId, bstrTextString));
		}

		public virtual short SetOnAlarmsReceivedEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnAlarmsReceivedEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnAlarmsReceivedEventStatus(bEnable));
		}

		/// <summary>
		/// The auto-reconnect flag is forwarded only. This class does not itself reconnect after
		/// onConnectionLost.
		/// </summary>
		public virtual short SetAutoReconnectStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetAutoReconnectStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetAutoReconnectStatus(bEnable));
		}

		/// <summary>
		/// Three arguments in order: a double time, a short count and a double span. nNumAlarms is
		/// limited to at most 32767 by its type.
		/// </summary>
		public virtual short GetAlarmsAround( double nMilliseconds,  short nNumAlarms,  double nMilliSpan)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetAlarmsAround", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.GetAlarmsAround(nMilliseconds, nNumAlarms, nMilliSpan));
		}

		/// <summary>
		/// The output is addressed by name. An empty or unknown name is passed through as given.
		/// </summary>
		public virtual short TriggerOutput( string bstrOutputName)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TriggerOutput", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.TriggerOutput(bstrOutputName));
		}

		/// <summary>
		/// Moves by preset name, while SetPreset takes a number and a name. The two are separate
		/// control calls.
		/// </summary>
		public virtual short PtzPreset( string bstrPresetName)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PtzPreset", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PtzPreset(bstrPresetName));
		}

		/// <summary>
		/// The direction, zoom and home methods down to PtzLeft take no arguments and return the
		/// control's short result. There are eight directions plus zoom in, zoom out and home, and
		/// each is its own control call.
		/// </summary>
		public virtual short PtzZoomOut()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PtzZoomOut", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PtzZoomOut());
		}

		public virtual short PtzZoomIn()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PtzZoomIn", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PtzZoomIn());
		}

		public virtual short PtzHome()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PtzHome", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PtzHome());
		}

		public virtual short PtzDownRight()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PtzDownRight", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PtzDownRight());
		}

		public virtual short PtzUpRight()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PtzUpRight", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PtzUpRight());
		}

		public virtual short PtzDownLeft()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PtzDownLeft", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PtzDownLeft());
		}

		public virtual short PtzUpLeft()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PtzUpLeft", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PtzUpLeft());
		}

		public virtual short PtzDown()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PtzDown", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PtzDown());
		}

		public virtual short PtzUp()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PtzUp", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PtzUp());
		}

		public virtual short PtzRight()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PtzRight", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PtzRight());
		}

		public virtual short PtzLeft()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PtzLeft", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PtzLeft());
		}

		/// <summary>
		/// Start and stop times are doubles. The wrapper does not check that start is before stop.
		/// </summary>
		public virtual short GetAviInfo( double nStartMilliseconds,  double nStopMilliseconds)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetAviInfo", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.GetAviInfo(nStartMilliseconds, nStopMilliseconds));
		}

		/// <summary>
		/// Enables notifications for AVI information requested with GetAviInfo. Data arrives
		/// through onAviInfoReceived.
		/// </summary>
		public virtual short SetOnAviInfoReceivedEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnAviInfoReceivedEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnAviInfoReceivedEventStatus(bEnable));
		}

		/// <summary>
		/// Returns the control's export error text as a string, alongside onExportCompleted and
		/// onExportProgress.
		/// </summary>
		public virtual string GetExportError()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetExportError", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (string)(ocx.GetExportError());
		}

		/// <summary>
		/// The time range is sent as two doubles. Results are not returned by this short-returning
		/// call.
		/// </summary>
		public virtual short GetAlarms( double nStartMilliseconds,  double nStopMilliseconds)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetAlarms", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.GetAlarms(nStartMilliseconds, nStopMilliseconds));
		}

		/// <summary>
		/// Start and end times, an output path and a timestamp flag are forwarded in that order.
		/// The call returns as soon as the control's method returns.
		/// </summary>
		public virtual short ExportJpeg( double nStartTime,  double nEndTime,  string sOutPath,  short bIncludeTimeStamp)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ExportJpeg", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.ExportJpeg(nStartTime, nEndTime, sOutPath, bIncludeTimeStamp));
		}

		/// <summary>
		/// Returns nothing. Apart from exceptions raised by the COM call itself, the caller learns
		/// of problems only through the null check.
		/// </summary>
		public virtual void SetAviFormat( short iWidth,  short iHeight,  short iDepth)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetAviFormat", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			ocx.SetAviFormat(iWidth, iHeight, iDepth);
		}

		/// <summary>
		/// Takes an index as a short, which is not checked against GetRelevantCodecsCount here. An
		/// out-of-range index goes straight to the control.
		/// </summary>
		public virtual string GetRelevantCodecName( short i)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetRelevantCodecName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (string)(ocx.GetRelevantCodecName(i));
		}

		public virtual short GetRelevantCodecsCount()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetRelevantCodecsCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.GetRelevantCodecsCount());
		}

		/// <summary>
		/// Seven arguments. The codec is given by name, which may come from GetCodecName or
		/// GetRelevantCodecName. nFrameRate is a short, and the timestamp flag is last.
		/// </summary>
		public virtual short ExportAvi( double nStartTime,  double nEndTime,  string bstrPath,  string bstrFilename,  string bstrCodecName,  short nFrameRate,  short bIncludeTimeStamp)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ExportAvi", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.ExportAvi(nStartTime, nEndTime, bstrPath, bstrFilename, bstrCodecName, nFrameRate, bIncludeTimeStamp));
		}

		public virtual short SetOnExportCompletedEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnExportCompletedEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnExportCompletedEventStatus(bEnable));
		}

		/// <summary>
		/// GetCodecName and GetCodecCount are separate control calls from the relevant-codec pair
		/// above. The two lists are not combined or compared here.
		/// </summary>
		public virtual string GetCodecName( short nCodecIndex)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetCodecName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (string)(ocx.GetCodecName(nCodecIndex));
		}

		public virtual short GetCodecCount()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetCodecCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.GetCodecCount());
		}

		/// <summary>
		/// onConnectionLost carries only EventArgs. Handlers need GetConnectionStatus or
		/// GetConnectError for details.
		/// </summary>
		public virtual short SetOnConnectionLostEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnConnectionLostEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnConnectionLostEventStatus(bEnable));
		}

		public virtual short SetShowNoRecordedImageSignalStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetShowNoRecordedImageSignalStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetShowNoRecordedImageSignalStatus(bEnable));
		}

		/// <summary>
		/// LiveStop and LiveStart are separate argument-free control calls. This class does not
		/// track whether live mode is running.
		/// </summary>
		public virtual short LiveStop()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LiveStop", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.LiveStop());
		}

		public virtual short LiveStart()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LiveStart", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.LiveStart());
		}

		public virtual short SetSelectedStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetSelectedStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetSelectedStatus(bEnable));
		}

		public virtual short SetOnConnectResponseReceivedEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnConnectResponseReceivedEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnConnectResponseReceivedEventStatus(bEnable));
		}

		public virtual short SetShowNewImageSignalStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetShowNewImageSignalStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetShowNewImageSignalStatus(bEnable));
		}

		public virtual short SetShowFrameRateStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetShowFrameRateStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetShowFrameRateStatus(bEnable));
		}

		/// <summary>
		/// Four flags in order: the header as a whole, then camera name, timestamp and live
		/// indicator. All are shorts, so a misordered call still compiles.
		/// </summary>
		public virtual short SetShowImageHeaderStatus( short bEnable,  short bDisplayCameraName,  short bDisplayImageTimestamp,  short bDisplayLiveIndicator)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetShowImageHeaderStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetShowImageHeaderStatus(bEnable, bDisplayCameraName, bDisplayImageTimestamp, bDisplayLiveIndicator));
		}

		/// <summary>
		/// Returns nothing. The wrapper keeps ocx and the event cookie after Close, so later calls
		/// are still forwarded to the control.
		/// </summary>
		public virtual void Close()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Close", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			ocx.Close();
		}

		/// <summary>
		/// Controls reporting for onImageReceived, whose argument object is handed to handlers
		/// unchanged by RaiseOnonImageReceived.
		/// </summary>
		public virtual short SetOnImageReceivedEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnImageReceivedEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnImageReceivedEventStatus(bEnable));
		}

		public virtual short SetOnDoubleClickEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnDoubleClickEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnDoubleClickEventStatus(bEnable));
		}

		public virtual short SetOnClickEventStatus( short bEnable)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOnClickEventStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.SetOnClickEventStatus(bEnable));
		}

		/// <summary>
		/// Begin, End, Next, Previous and the sequence variants take no arguments. Each returns the
		/// control's short result and adds no state of its own.
		/// </summary>
		public virtual short End()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("End", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.End());
		}

		public virtual short Begin()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Begin", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.Begin());
		}

		public virtual short PreviousSequence()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PreviousSequence", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.PreviousSequence());
		}

		public virtual short NextSequence()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("NextSequence", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.NextSequence());
		}

		public virtual short Previous()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Previous", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.Previous());
		}

		public virtual short Next()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Next", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.Next());
		}

		/// <summary>
		/// Returns the connection error text as a string. The result of Connect itself is only a
		/// short status.
		/// </summary>
		public virtual string GetConnectError()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetConnectError", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (string)(ocx.GetConnectError());
		}

		/// <summary>
		/// The target time is a double of milliseconds by its parameter name. It is the same type
		/// GetCurrentImageTimestamp returns.
		/// </summary>
		public virtual short GoTo( double nImageMilliseconds)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GoTo", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.GoTo(nImageMilliseconds));
		}

		/// <summary>
		/// Returns the control's connection status as a short. This wrapper does not interpret the
		/// value.
		/// </summary>
		public virtual short GetConnectionStatus()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetConnectionStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.GetConnectionStatus());
		}

		/// <summary>
		/// Returns nothing. The event sink stays connected after Disconnect, so events still route
		/// through eventMulticaster.
		/// </summary>
		public virtual void Disconnect()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Disconnect", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			ocx.Disconnect();
		}

		/// <summary>
		/// Credentials, host name and camera name are passed as given. nEnginePort is a short, so
		/// the largest positive port it can express is 32767.
		/// </summary>
		public virtual short Connect( string bstrUsername,  string bstrPassword,  string bstrEngineHostname,  short nEnginePort,  string bstrCameraName)
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Connect", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.Connect(bstrUsername, bstrPassword, bstrEngineHostname, nEnginePort, bstrCameraName));
		}

		/// <summary>
		/// Init is another argument-free forwarded call. This wrapper does not enforce calling it
		/// before Connect.
		/// </summary>
		public virtual short Init()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Init", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return (short)(ocx.Init());
		}

		/// <summary>
		/// Reached both by direct calls and through the delegate registered in the constructor. If
		/// ocx is null at that moment, the exception comes out of AxHost's about-box call.
		/// </summary>
		public virtual void AboutBox()
		{
			if (ocx == null) 
			{ 
				throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AboutBox", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			ocx.AboutBox();
		}
		#endregion


		#region Connection point methods
		/// <summary>
		/// AxHost calls this when it is ready to hook up events. The multicaster is built first
		/// because the cookie needs the sink object; the cookie then connects ocx to it for
		/// _DImageViewerEvents. Any exception, including one from a null ocx, is caught and
		/// dropped, leaving the public events silent instead of failing control creation.
		/// </summary>
		protected override void CreateSink()
		{
			try 
			{
				eventMulticaster = new AxImageViewerEventMulticaster(this);
				cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(VideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents));
			}
			catch (System.Exception e)
			{
			}
		}

		/// <summary>
		/// Releases the event connection when AxHost detaches the sink. If cookie was never
		/// assigned, the resulting exception is caught, so teardown carries on.
		/// </summary>
		protected override void DetachSink()
		{
			try
			{
				cookie.Disconnect();
			}
			catch (System.Exception e) 
			{}
		}

		/// <summary>
		/// AxHost calls this after the underlying control exists. GetOcx returns the COM object,
		/// which is cast to _DImageViewer. If the cast throws, the exception is dropped and ocx
		/// stays null, so later wrapper calls throw InvalidActiveXStateException and CreateSink
		/// cannot connect.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try 
			{
				ocx = (VideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewer)GetOcx();
			}
			catch (System.Exception e)
			{}
		}
		#endregion

		#region raiseEvent methods
		//wrapper for calls/events tagged as default in the COM description.
		// Bindings see these events as belonging directly to this class.
		// (Multicast events are passed here from the eventMulticaster class in this file.)

		internal void RaiseOnonMouseLeave(object sender, System.EventArgs e)
		{
			// Each RaiseOnon method checks for subscribers first, because invoking a null delegate
			// throws NullReferenceException. With no handler attached, the event is dropped.
			if(onMouseLeave!=null) onMouseLeave(sender, e);
		}

		internal void RaiseOnonMouseHover(object sender, System.EventArgs e)
		{
			// sender is passed through from the caller rather than replaced with this, so handlers
			// see whatever object the caller supplies.
			if(onMouseHover!=null) onMouseHover(sender, e);
		}

		internal void RaiseOnonMulticastStatsEvent(object sender, _DImageViewerEvents_onMulticastStatsEventEvent e)
		{
			// The argument object e is handed on unchanged. Every handler attached to this event
			// receives the same instance.
			if(onMulticastStatsEvent!=null) onMulticastStatsEvent(sender, e);
		}

		internal void RaiseOnonKeyUpEvent(object sender, _DImageViewerEvents_onKeyUpEventEvent e)
		{
			if(onKeyUpEvent!=null) onKeyUpEvent(sender, e);
		}

		internal void RaiseOnonExportProgress(object sender, _DImageViewerEvents_onExportProgressEvent e)
		{
			if(onExportProgress!=null) onExportProgress(sender, e);
		}

		internal void RaiseOnonSetPresetResponseReceived(object sender, _DImageViewerEvents_onSetPresetResponseReceivedEvent e)
		{
			if(onSetPresetResponseReceived!=null) onSetPresetResponseReceived(sender, e);
		}

		internal void RaiseOnonPresetListReceived(object sender, _DImageViewerEvents_onPresetListReceivedEvent e)
		{
			if(onPresetListReceived!=null) onPresetListReceived(sender, e);
		}

		internal void RaiseOnonLiveInformationStatePackageChanged(object sender, _DImageViewerEvents_onLiveInformationStatePackageChangedEvent e)
		{
			if(onLiveInformationStatePackageChanged!=null) onLiveInformationStatePackageChanged(sender, e);
		}

		internal void RaiseOnonRightClick(object sender, System.EventArgs e)
		{
			if(onRightClick!=null) onRightClick(sender, e);
		}

		internal void RaiseOnonLiveImageDisplayed(object sender, _DImageViewerEvents_onLiveImageDisplayedEvent e)
		{
			if(onLiveImageDisplayed!=null) onLiveImageDisplayed(sender, e);
		}

		internal void RaiseOnonGridMaskChanged(object sender, System.EventArgs e)
		{
			if(onGridMaskChanged!=null) onGridMaskChanged(sender, e);
		}

		internal void RaiseOnonRecordedImageDisplayed(object sender, _DImageViewerEvents_onRecordedImageDisplayedEvent e)
		{
			if(onRecordedImageDisplayed!=null) onRecordedImageDisplayed(sender, e);
		}

		internal void RaiseOnonMiddleButtonClick(object sender, _DImageViewerEvents_onMiddleButtonClickEvent e)
		{
			if(onMiddleButtonClick!=null) onMiddleButtonClick(sender, e);
		}

		internal void RaiseOnonScrollWheel(object sender, _DImageViewerEvents_onScrollWheelEvent e)
		{
			if(onScrollWheel!=null) onScrollWheel(sender, e);
		}

		internal void RaiseOnonMouseControlledPtzRectangle(object sender, _DImageViewerEvents_onMouseControlledPtzRectangleEvent e)
		{
			if(onMouseControlledPtzRectangle!=null) onMouseControlledPtzRectangle(sender, e);
		}

		internal void RaiseOnonMouseControlledPtzCenter(object sender, _DImageViewerEvents_onMouseControlledPtzCenterEvent e)
		{
			if(onMouseControlledPtzCenter!=null) onMouseControlledPtzCenter(sender, e);
		}

		internal void RaiseOnonAviInfoReceived(object sender, _DImageViewerEvents_onAviInfoReceivedEvent e)
		{
			if(onAviInfoReceived!=null) onAviInfoReceived(sender, e);
		}

		internal void RaiseOnonAlarmsReceived(object sender, _DImageViewerEvents_onAlarmsReceivedEvent e)
		{
			if(onAlarmsReceived!=null) onAlarmsReceived(sender, e);
		}

		internal void RaiseOnonExportCompleted(object sender, _DImageViewerEvents_onExportCompletedEvent e)
		{
			if(onExportCompleted!=null) onExportCompleted(sender, e);
		}

		internal void RaiseOnonConnectionLost(object sender, System.EventArgs e)
		{
			// Like the click and mouse events, this passes plain EventArgs. The only information a
			// handler receives is that the control reported the condition.
			if(onConnectionLost!=null) onConnectionLost(sender, e);
		}

		internal void RaiseOnonConnectResponseReceived(object sender, _DImageViewerEvents_onConnectResponseReceivedEvent e)
		{
			if(onConnectResponseReceived!=null) onConnectResponseReceived(sender, e);
		}

		internal void RaiseOnonImageReceived(object sender, _DImageViewerEvents_onImageReceivedEvent e)
		{
			if(onImageReceived!=null) onImageReceived(sender, e);
		}

		internal void RaiseOnonDoubleClick(object sender, System.EventArgs e)
		{
			if(onDoubleClick!=null) onDoubleClick(sender, e);
		}

		internal void RaiseOnonClick(object sender, System.EventArgs e)
		{
			// onClick is raised here in the same way as the others. It is also the designer
			// default event for this control.
			if(onClick!=null) onClick(sender, e);
		}
		#endregion
	} // AxImageViewer
	#endregion



} // AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet
