// VideoFrameInfo (VideoOS.Common.Media) stands in both 022 and 246: the recorder takes 022's, which its
// video analysis (SimpleVideoAnalysis.FindVideoFrameInfo) returns.
extern alias CommonMedia;
// The localized logger that files of this part import from VideoOS.Common.ServerLog stands in 085
// (VideoOS.Utilities.Telemetry), as for the management server (059).
global using ILocalizedLogger = VideoOS.Utilities.Telemetry.ILocalizedLogger;
global using ILocalizedLoggerFactory = VideoOS.Utilities.Telemetry.ILocalizedLoggerFactory;
global using VideoFrameInfo = CommonMedia::VideoOS.Common.Media.VideoFrameInfo;
