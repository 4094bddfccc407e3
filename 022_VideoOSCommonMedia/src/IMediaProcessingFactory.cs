using System;
using System.Drawing;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Factory for the GOB and the media processing objects. It is implemented in the platform so the exact
    /// implementation can be changed there as the needs changes. Use PlatformService.MediaProcessingFactory.
    /// </summary>
    public interface IMediaProcessingFactory
    {
        /// <summary>
        /// Creates GOB cache - per device handled
        /// </summary>
        /// <param name="nonVideoRecordingDevice">If <c>true</c> set up as a non-video recording device.</param>
        /// <returns>Object for building GOB</returns>
        IFrameCollector CreateFrameCollector(bool nonVideoRecordingDevice);

        /// <summary>
        /// These limits cap a GOP by bytes, frame count and time span. nonVideoGopTimeSpan groups
        /// data that carries no video.
        /// </summary>
        IFrameCollector CreateFrameCollector(bool nonVideoRecordingDevice,
            int gopByteCountLimit, int gopFrameCountLimit, int gopTimeSpanLimit, TimeSpan nonVideoGopTimeSpan);

        /// <summary>
        /// Creates object for motion detection.
        /// </summary>
        /// <param name="showMotion">If <c>true</c> overlay motion in motion object.</param>
        /// <param name="allowSearchDataGeneration">if set to <c>true</c> [allow search data generation].</param>
        /// <param name="logger">The logger.</param>
        /// <returns>Object for motion detection</returns>
        IMotionDetect CreateMotionDetect(bool showMotion, bool allowSearchDataGeneration, global::VideoOS.Common.Integration.Drivers.IDeviceLog logger);

        /// <summary>
        /// Get object for live streaming
        /// </summary>
        /// <param name="useNvidia">Use a transcoder.</param>
        /// <returns>ILiveTranscoder</returns>
        ILiveTranscoder CreateLiveTranscoder(bool useNvidia);

        /// <summary>
        /// Get object for browsing - has memory between calls.
        /// </summary>
        /// <param name="useNvidia">Use a transcoder.</param>
        /// <returns>Object for GOB transcoding</returns>
        IBrowseTranscoder CreateBrowseTranscoder(bool useNvidia);

        /// <summary>
        /// Create object for getting video info about a JPEG keyframe.
        /// </summary>
        /// <returns>ISimpleVideoAnalysis</returns>
        ISimpleVideoAnalysis CreateSimpleVideoAnalysis();

        /// <summary>
        /// Create object for getting JPEG size.
        /// </summary>
        /// <returns>ISimpleJpegAnalysis</returns>
        ISimpleJpegAnalysis CreateSimpleJpegAnalysis();

        /// <summary>
        /// Create object for query motion data for a applying a selectionMask
        /// </summary>
        /// <param name="selectionMask">The selection mask.</param>
        /// <param name="motionSensitivity">Percent threshold for motion in area.</param>
        /// <returns>IHasMotionQuery</returns>
        IHasMotionQuery CreateMotionQuery(bool[] selectionMask, int motionSensitivity);

        /// <summary>
        /// Create object for query motion data for a applying a selectionMask.
        /// </summary>
        /// <param name="selectionMask">The selection mask.</param>
        /// <param name="motionSensitivity">Percent threshold for motion in area.</param>
        /// <returns>IMotionAreasQuery.</returns>
        IMotionAreasQuery CreateMotionAreaQuery(bool[] selectionMask, int motionSensitivity);

        /// <summary>
        /// Creates a wrapper for a System.Drawing.Bitmap object.
        /// The caller assumes ownership of the bitmap and will dispose of it
        /// when it is no longer referenced.
        /// </summary>
        /// <param name="bitmap">A System.Drawing.Bitmap object. Must be in 32bppRgb format.</param>
        /// <returns>A wrapper for the bitmap which implements any necessary optimisations.</returns>
        IBitmapWrapper CreateBitmapWrapper(Bitmap bitmap);

        /// <summary>
        /// Creates a restricted media helper object that allows for creation of various restricted data packages
        /// suitable for use with device feeder.
        /// </summary>
        IRestrictedMediaHelper CreateRestrictedMedia();
    }
}
