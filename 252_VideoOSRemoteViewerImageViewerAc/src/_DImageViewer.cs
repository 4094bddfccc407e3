/*
 * Declares the late-bound surface of the ImageViewer ActiveX control that the managed wrappers
 * call. Because the interface is IDispatch-only and has no DispId attributes, the runtime looks up
 * each call's dispatch id from the member's name at call time and passes the arguments as
 * VARIANTs. The order of declarations therefore does not matter, but each name and parameter type
 * must match what the control accepts. Most members return a short status, some return a value
 * directly, and getters fill ref parameters.
 */
namespace VideoOS.RemoteViewer.ImageViewerActiveXDotNet
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// The dispatch interface of the ImageViewer ActiveX control, with the methods that the
	/// AxVideoOS wrappers call, in their signatures. The control's type library is not at hand, so
	/// the interface id is this project's own and the methods are bound by name.
	/// </summary>
	[ComImport]
	[Guid("549A5B3D-0C1D-4D98-B381-DD968A719029")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _DImageViewer
	{
		/// <summary>
		/// A C# short crosses IDispatch as a 16-bit VT_I2 VARIANT, both as a flag argument and as
		/// the returned status. The control alone decides what each value means.
		/// </summary>
		short SetSuppressLiveStatusIndicator(short bSuppress);

		short SetSuppressTitlebar(short bSuppress);

		short SetOnMouseLeaveEventStatus(short bEnable);

		short SetOnMouseHoverEventStatus(short bEnable);

		short SetXmlEncoding(string bstrXmlEncoding);

		short LiveStopMulticast();

		/// <summary>
		/// Name binding lets this three-argument form live beside ConnectMulticast2, which adds an
		/// int ssrc and a privacy mask; each call reaches whichever member its name selects.
		/// </summary>
		short ConnectMulticast(string adr, short p, string cfg);

		short SetOnMulticastStatsEvent(short bEnable);

		short LiveStartMulticast();

		short SetOnKeyUpEvent(short bEnable);

		short SetClientMode(short sClientMode);

		short StopBrowse();

		short StartBrowse();

		short SetGotoTime(double dGotoTime);

		short SetSpeed(float fSpeed);

		short SetPlaybackMode(short sPlaybackMode, double dPlayTime);

		short Playback(double nImageMilliseconds);

		short SetCameraConfigurationXml(string bstrCameraConfigurationXml);

		short ClearServerRunningOutOfDiskSpaceSignal();

		short ClearLiveFeedStoppedSignal();

		short ClearServerDatabaseFailSignal();

		short ClearServerLostConnectionToCameraSignal();

		short ClearEventOccurredSignal();

		short ClearMotionOccurredSignal();

		short ClearAllSignals();

		short SetShowServerRunningOutOfDiskSpaceSignalStatus(short bEnable);

		short SetShowLiveFeedStoppedSignalStatus(short bEnable);

		short SetShowServerDatabaseFailSignalStatus(short bEnable);

		short SetShowServerLostConnectionToCameraSignalStatus(short bEnable);

		/// <summary>
		/// The ref parameters are outputs that the control fills. pImageData comes back as a plain
		/// object that the caller must convert to whatever the control stored, and
		/// pllImageMilliseconds is a C# long, a 64-bit value.
		/// </summary>
		short GetCurrentDisplayedImageAsBitmap2(short nImageColorFormat, short bDigitalZoomAreaOnly, ref object pImageData, ref long pllImageMilliseconds, ref short pnImageWidth, ref short pnImageHeight, ref short pnImageStride);

		short SetExportDigitalZoomRectangle(short nRefWidth, short nRefHeight, short nLeft, short nTop, short nRight, short nBottom);

		short SetOnSetPresetResponseReceivedEventStatus(short bEnable);

		short SetOnPresetListReceivedEventStatus(short bEnable);

		short GetPresetList();

		short SetPreset(short iPresetNumber, string sPresetName);

		short SetOnLiveInformationStatePackageChangedEventStatus(short bEnable);

		short SetVideoStreamAttributes(string bstrAttributesString);

		short SetOnRightClickEventStatus(short bEnable);

		short PtzRectangleAbsolute(short nRefWidth, short nRefHeight, short nLeft, short nTop, short nRight, short nBottom);

		/// <summary>
		/// All six values come back through ref. C# requires every variable to be assigned before
		/// the call, even though the control may replace them.
		/// </summary>
		short GetPtzRectangleAbsolute(ref short pnRefWidth, ref short pnRefHeight, ref short pnLeft, ref short pnTop, ref short pnRight, ref short pnBottom);

		short SetDigitalZoomEnabledStatus(short bEnable);

		short SetImageAspectRatioScaleFactor(double dWidthScaleFactor, double dHeightScaleFactor);

		short SetMaintainImageAspectRatioStatus(short bEnable);

		short GetCurrentDisplayedImageAsBitmap(short nImageColorFormat, ref object pImageData, ref long pllImageMilliseconds, ref short pnImageWidth, ref short pnImageHeight, ref short pnImageStride);

		short SetOnLiveImageDisplayedEventStatus(short bEnable);

		short SetDisplayUpdateStatus(short bEnable);

		short SetShowEventOccurredSignalStatus(short bEnable);

		short SetShowMotionOccurredSignalStatus(short bEnable);

		short SetImageOverlay(short nWidth, short nHeight, string strMask, short bAutoDisableOnNavigation);

		short SetShowImageOverlayStatus(short bEnable);

		short SetOnGridMaskChangedEventStatus(short bEnable);

		short SetMouseControlledGridMaskSelectionSelectStatus(short bSelect);

		short InvertGridMask();

		/// <summary>
		/// This returns the mask itself as a string instead of a status short, so there is no
		/// status code to check on this call.
		/// </summary>
		string GetGridMask();

		short SetGridMask(string strMask);

		short SetAllowMouseControlledGridMaskSelectionStatus(short bEnable);

		short SetShowGridLinesStatus(short bEnable);

		short SetShowGridStatus(short bEnable);

		short GetGridSizeHeight();

		short GetGridSizeWidth();

		short SetGridSize(short nWidth, short nHeight);

		short SetOnRecordedImageDisplayedEventStatus(short bEnable);

		short SetOnMiddleButtonClickEventStatus(short bEnable);

		short SetOnScrollWheelEventStatus(short bEnable);

		short GetIpixSplitMode();

		short SetSendMouseControlledPtzCommandsToServerStatus(short bEnabled);

		short SetOnMouseControlledPtzEventStatus(short bEnabled);

		short ConnectUsingCameraConfigurationXml(string bstrUsername, string bstrPassword, string bstrCameraConfigurationXml);

		short SetImageSmoothingStatus(short bEnable);

		short SetAllowJoystickControlledPtzStatus(short bEnable, string bstrXmlSetup);

		string ShowJoystickSetupDialog(string bstrXmlSetup);

		/// <summary>
		/// The timestamp comes back directly as a double instead of through a ref parameter.
		/// </summary>
		double GetCurrentImageTimestamp();

		short SaveCurrentImage(string bstrPath, string bstrFilename);

		short PtzRectangle(short nRefWidth, short nRefHeight, short nLeft, short nTop, short nRight, short nBottom);

		short PtzCenter(short nRefWidth, short nRefHeight, short nCenterX, short nCenterY, short nZoom);

		short SetAllowMouseControlledPtzStatus(short bEnable);

		short SetIpixViewpoint(short nSpiltModeViewIndex, float fPan, float fTilt, float fZoom);

		/// <summary>
		/// The short argument picks which view of the split mode to read. The same index is passed
		/// to the tilt, pan and SetIpixViewpoint members.
		/// </summary>
		float GetIpixViewpointZoom(short nSpiltModeViewIndex);

		float GetIpixViewpointTilt(short nSpiltModeViewIndex);

		float GetIpixViewpointPan(short nSplitViewIndex);

		short SetIpixSplitMode(short nSplitMode);

		short SetImageQuality(short nImageQuality);

		short ReplaceTextString(short nTextId, string bstrTextString);

		short SetOnAlarmsReceivedEventStatus(short bEnable);

		short SetAutoReconnectStatus(short bEnable);

		short GetAlarmsAround(double nMilliseconds, short nNumAlarms, double nMilliSpan);

		short TriggerOutput(string bstrOutputName);

		short PtzPreset(string bstrPresetName);

		short PtzZoomOut();

		short PtzZoomIn();

		short PtzHome();

		short PtzDownRight();

		short PtzUpRight();

		short PtzDownLeft();

		short PtzUpLeft();

		short PtzDown();

		short PtzUp();

		short PtzRight();

		short PtzLeft();

		short GetAviInfo(double nStartMilliseconds, double nStopMilliseconds);

		short SetOnAviInfoReceivedEventStatus(short bEnable);

		string GetExportError();

		short GetAlarms(double nStartMilliseconds, double nStopMilliseconds);

		short ExportJpeg(double nStartTime, double nEndTime, string sOutPath, short bIncludeTimeStamp);

		/// <summary>
		/// Members declared void, such as this one, Close, Disconnect and AboutBox, return no
		/// status. A failing HRESULT from the control surfaces only as a COM exception thrown by
		/// the call.
		/// </summary>
		void SetAviFormat(short iWidth, short iHeight, short iDepth);

		string GetRelevantCodecName(short i);

		short GetRelevantCodecsCount();

		short ExportAvi(double nStartTime, double nEndTime, string bstrPath, string bstrFilename, string bstrCodecName, short nFrameRate, short bIncludeTimeStamp);

		short SetOnExportCompletedEventStatus(short bEnable);

		string GetCodecName(short nCodecIndex);

		short GetCodecCount();

		short SetOnConnectionLostEventStatus(short bEnable);

		short SetShowNoRecordedImageSignalStatus(short bEnable);

		short LiveStop();

		short LiveStart();

		short SetSelectedStatus(short bEnable);

		short SetOnConnectResponseReceivedEventStatus(short bEnable);

		short SetShowNewImageSignalStatus(short bEnable);

		short SetShowFrameRateStatus(short bEnable);

		short SetShowImageHeaderStatus(short bEnable, short bDisplayCameraName, short bDisplayImageTimestamp, short bDisplayLiveIndicator);

		void Close();

		short SetOnImageReceivedEventStatus(short bEnable);

		short SetOnDoubleClickEventStatus(short bEnable);

		short SetOnClickEventStatus(short bEnable);

		short End();

		short Begin();

		short PreviousSequence();

		short NextSequence();

		short Previous();

		short Next();

		string GetConnectError();

		short GoTo(double nImageMilliseconds);

		short GetConnectionStatus();

		void Disconnect();

		short Connect(string bstrUsername, string bstrPassword, string bstrEngineHostname, short nEnginePort, string bstrCameraName);

		short Init();

		void AboutBox();

		/// <summary>
		/// ssrc is a C# int, so it crosses as a 32-bit VT_I4 rather than the 16-bit shorts used
		/// elsewhere.
		/// </summary>
		short ConnectMulticast2(string adr, short p, int ssrc, string cfg, string privacyMask);

		short SetTimeZone(string timeZoneId);

		short SetBufferingParameters(string bstrBufferingParameters);

		short SetRenderingOptions(string bstrRenderingOptions);

		short SetBrowseFadeImageTime(int msBeforeFading);

		short SetHeaderShadeColors(short selectedRed, short selectedGreen, short selectedBlue, short unselectedRed, short unselectedGreen, short unselectedBlue, short fading);

		short EnableShadowOnTitlebar(short bEnable);

		short EnableAllOverlayedTexts(short bEnable);

		short EnableAllOverlayedTexts2(short bEnable, short bBlank);

		/// <summary>
		/// The OverlayedTextIds enum is marshalled as its underlying integer value, so the enum's
		/// numbers must match the ids the control expects.
		/// </summary>
		short EnableOverlayedText2(OverlayedTextIds sID, short bEnable, short bBlank);

		short Enable3DBorder(short bEnable);

		/// <summary>
		/// The overlay image travels as a VARIANT by reference through ref object. The ColorFormat
		/// and position enums go over as their integer values.
		/// </summary>
		short SetOverlay(short overlayId, ColorFormat colorFormat, ref object pImageData, short nWidth, short nHeight, short nStride, short bKeepAspectRatio, short bScaleWithDigitalZoom, short bScaleOverlay, double dScaleFactor, OverlayPositionVertical verticalPosition, OverlayPositionHorizontal horizontalPosition, double dAbsolutePosX, double dAbsolutePosY);
	}
}
