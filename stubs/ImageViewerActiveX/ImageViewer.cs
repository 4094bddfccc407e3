// Stand-in for the ImageViewer ActiveX control (CLSID b86e5a61-3f0d-4efd-a040-a68a301a1bfa), the
// native video viewer that AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet hosts, which cannot be
// had here. It is a plain, empty control: there is no recording server behind it, so every call
// reports failure (0, or an empty text), nothing is shown and no event is raised.
using System.Runtime.InteropServices;
using System.Windows.Forms;
using VideoOS.RemoteViewer.ImageViewerActiveXDotNet;

namespace ImageViewerActiveX
{
    [ComVisible(true)]
    [Guid("B86E5A61-3F0D-4EFD-A040-A68A301A1BFA")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(_DImageViewerEvents))]
    public class ImageViewer : UserControl, _DImageViewer
    {
        public short SetSuppressLiveStatusIndicator(short bSuppress) => 0;
        public short SetSuppressTitlebar(short bSuppress) => 0;
        public short SetOnMouseLeaveEventStatus(short bEnable) => 0;
        public short SetOnMouseHoverEventStatus(short bEnable) => 0;
        public short SetXmlEncoding(string bstrXmlEncoding) => 0;
        public short LiveStopMulticast() => 0;
        public short ConnectMulticast(string adr, short p, string cfg) => 0;
        public short SetOnMulticastStatsEvent(short bEnable) => 0;
        public short LiveStartMulticast() => 0;
        public short SetOnKeyUpEvent(short bEnable) => 0;
        public short SetClientMode(short sClientMode) => 0;
        public short StopBrowse() => 0;
        public short StartBrowse() => 0;
        public short SetGotoTime(double dGotoTime) => 0;
        public short SetSpeed(float fSpeed) => 0;
        public short SetPlaybackMode(short sPlaybackMode, double dPlayTime) => 0;
        public short Playback(double nImageMilliseconds) => 0;
        public short SetCameraConfigurationXml(string bstrCameraConfigurationXml) => 0;
        public short ClearServerRunningOutOfDiskSpaceSignal() => 0;
        public short ClearLiveFeedStoppedSignal() => 0;
        public short ClearServerDatabaseFailSignal() => 0;
        public short ClearServerLostConnectionToCameraSignal() => 0;
        public short ClearEventOccurredSignal() => 0;
        public short ClearMotionOccurredSignal() => 0;
        public short ClearAllSignals() => 0;
        public short SetShowServerRunningOutOfDiskSpaceSignalStatus(short bEnable) => 0;
        public short SetShowLiveFeedStoppedSignalStatus(short bEnable) => 0;
        public short SetShowServerDatabaseFailSignalStatus(short bEnable) => 0;
        public short SetShowServerLostConnectionToCameraSignalStatus(short bEnable) => 0;
        public short GetCurrentDisplayedImageAsBitmap2(short nImageColorFormat, short bDigitalZoomAreaOnly, ref object pImageData, ref long pllImageMilliseconds, ref short pnImageWidth, ref short pnImageHeight, ref short pnImageStride) => 0;
        public short SetExportDigitalZoomRectangle(short nRefWidth, short nRefHeight, short nLeft, short nTop, short nRight, short nBottom) => 0;
        public short SetOnSetPresetResponseReceivedEventStatus(short bEnable) => 0;
        public short SetOnPresetListReceivedEventStatus(short bEnable) => 0;
        public short GetPresetList() => 0;
        public short SetPreset(short iPresetNumber, string sPresetName) => 0;
        public short SetOnLiveInformationStatePackageChangedEventStatus(short bEnable) => 0;
        public short SetVideoStreamAttributes(string bstrAttributesString) => 0;
        public short SetOnRightClickEventStatus(short bEnable) => 0;
        public short PtzRectangleAbsolute(short nRefWidth, short nRefHeight, short nLeft, short nTop, short nRight, short nBottom) => 0;
        public short GetPtzRectangleAbsolute(ref short pnRefWidth, ref short pnRefHeight, ref short pnLeft, ref short pnTop, ref short pnRight, ref short pnBottom) => 0;
        public short SetDigitalZoomEnabledStatus(short bEnable) => 0;
        public short SetImageAspectRatioScaleFactor(double dWidthScaleFactor, double dHeightScaleFactor) => 0;
        public short SetMaintainImageAspectRatioStatus(short bEnable) => 0;
        public short GetCurrentDisplayedImageAsBitmap(short nImageColorFormat, ref object pImageData, ref long pllImageMilliseconds, ref short pnImageWidth, ref short pnImageHeight, ref short pnImageStride) => 0;
        public short SetOnLiveImageDisplayedEventStatus(short bEnable) => 0;
        public short SetDisplayUpdateStatus(short bEnable) => 0;
        public short SetShowEventOccurredSignalStatus(short bEnable) => 0;
        public short SetShowMotionOccurredSignalStatus(short bEnable) => 0;
        public short SetImageOverlay(short nWidth, short nHeight, string strMask, short bAutoDisableOnNavigation) => 0;
        public short SetShowImageOverlayStatus(short bEnable) => 0;
        public short SetOnGridMaskChangedEventStatus(short bEnable) => 0;
        public short SetMouseControlledGridMaskSelectionSelectStatus(short bSelect) => 0;
        public short InvertGridMask() => 0;
        public string GetGridMask() => string.Empty;
        public short SetGridMask(string strMask) => 0;
        public short SetAllowMouseControlledGridMaskSelectionStatus(short bEnable) => 0;
        public short SetShowGridLinesStatus(short bEnable) => 0;
        public short SetShowGridStatus(short bEnable) => 0;
        public short GetGridSizeHeight() => 0;
        public short GetGridSizeWidth() => 0;
        public short SetGridSize(short nWidth, short nHeight) => 0;
        public short SetOnRecordedImageDisplayedEventStatus(short bEnable) => 0;
        public short SetOnMiddleButtonClickEventStatus(short bEnable) => 0;
        public short SetOnScrollWheelEventStatus(short bEnable) => 0;
        public short GetIpixSplitMode() => 0;
        public short SetSendMouseControlledPtzCommandsToServerStatus(short bEnabled) => 0;
        public short SetOnMouseControlledPtzEventStatus(short bEnabled) => 0;
        public short ConnectUsingCameraConfigurationXml(string bstrUsername, string bstrPassword, string bstrCameraConfigurationXml) => 0;
        public short SetImageSmoothingStatus(short bEnable) => 0;
        public short SetAllowJoystickControlledPtzStatus(short bEnable, string bstrXmlSetup) => 0;
        public string ShowJoystickSetupDialog(string bstrXmlSetup) => string.Empty;
        public double GetCurrentImageTimestamp() => 0;
        public short SaveCurrentImage(string bstrPath, string bstrFilename) => 0;
        public short PtzRectangle(short nRefWidth, short nRefHeight, short nLeft, short nTop, short nRight, short nBottom) => 0;
        public short PtzCenter(short nRefWidth, short nRefHeight, short nCenterX, short nCenterY, short nZoom) => 0;
        public short SetAllowMouseControlledPtzStatus(short bEnable) => 0;
        public short SetIpixViewpoint(short nSpiltModeViewIndex, float fPan, float fTilt, float fZoom) => 0;
        public float GetIpixViewpointZoom(short nSpiltModeViewIndex) => 0;
        public float GetIpixViewpointTilt(short nSpiltModeViewIndex) => 0;
        public float GetIpixViewpointPan(short nSplitViewIndex) => 0;
        public short SetIpixSplitMode(short nSplitMode) => 0;
        public short SetImageQuality(short nImageQuality) => 0;
        public short ReplaceTextString(short nTextId, string bstrTextString) => 0;
        public short SetOnAlarmsReceivedEventStatus(short bEnable) => 0;
        public short SetAutoReconnectStatus(short bEnable) => 0;
        public short GetAlarmsAround(double nMilliseconds, short nNumAlarms, double nMilliSpan) => 0;
        public short TriggerOutput(string bstrOutputName) => 0;
        public short PtzPreset(string bstrPresetName) => 0;
        public short PtzZoomOut() => 0;
        public short PtzZoomIn() => 0;
        public short PtzHome() => 0;
        public short PtzDownRight() => 0;
        public short PtzUpRight() => 0;
        public short PtzDownLeft() => 0;
        public short PtzUpLeft() => 0;
        public short PtzDown() => 0;
        public short PtzUp() => 0;
        public short PtzRight() => 0;
        public short PtzLeft() => 0;
        public short GetAviInfo(double nStartMilliseconds, double nStopMilliseconds) => 0;
        public short SetOnAviInfoReceivedEventStatus(short bEnable) => 0;
        public string GetExportError() => string.Empty;
        public short GetAlarms(double nStartMilliseconds, double nStopMilliseconds) => 0;
        public short ExportJpeg(double nStartTime, double nEndTime, string sOutPath, short bIncludeTimeStamp) => 0;
        public void SetAviFormat(short iWidth, short iHeight, short iDepth) { }
        public string GetRelevantCodecName(short i) => string.Empty;
        public short GetRelevantCodecsCount() => 0;
        public short ExportAvi(double nStartTime, double nEndTime, string bstrPath, string bstrFilename, string bstrCodecName, short nFrameRate, short bIncludeTimeStamp) => 0;
        public short SetOnExportCompletedEventStatus(short bEnable) => 0;
        public string GetCodecName(short nCodecIndex) => string.Empty;
        public short GetCodecCount() => 0;
        public short SetOnConnectionLostEventStatus(short bEnable) => 0;
        public short SetShowNoRecordedImageSignalStatus(short bEnable) => 0;
        public short LiveStop() => 0;
        public short LiveStart() => 0;
        public short SetSelectedStatus(short bEnable) => 0;
        public short SetOnConnectResponseReceivedEventStatus(short bEnable) => 0;
        public short SetShowNewImageSignalStatus(short bEnable) => 0;
        public short SetShowFrameRateStatus(short bEnable) => 0;
        public short SetShowImageHeaderStatus(short bEnable, short bDisplayCameraName, short bDisplayImageTimestamp, short bDisplayLiveIndicator) => 0;
        public void Close() { }
        public short SetOnImageReceivedEventStatus(short bEnable) => 0;
        public short SetOnDoubleClickEventStatus(short bEnable) => 0;
        public short SetOnClickEventStatus(short bEnable) => 0;
        public short End() => 0;
        public short Begin() => 0;
        public short PreviousSequence() => 0;
        public short NextSequence() => 0;
        public short Previous() => 0;
        public short Next() => 0;
        public string GetConnectError() => string.Empty;
        public short GoTo(double nImageMilliseconds) => 0;
        public short GetConnectionStatus() => 0;
        public void Disconnect() { }
        public short Connect(string bstrUsername, string bstrPassword, string bstrEngineHostname, short nEnginePort, string bstrCameraName) => 0;
        public short Init() => 0;
        public void AboutBox() { }
        public short ConnectMulticast2(string adr, short p, int ssrc, string cfg, string privacyMask) => 0;
        public short SetTimeZone(string timeZoneId) => 0;
    }
}
