/*
 * Creates the media-processing objects other code uses and returns each through its interface, so
 * callers never build the internal classes themselves. The single shared instance exposed by
 * Instance holds no state, and every Create method returns a newly constructed object to the
 * caller.
 */
using System;
using System.Drawing;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Platform.MediaProcessing;
using MlgHasMotionQuery = VideoOS.Platform.MediaProcessing.MlgHasMotionQuery;
using MlgMotionAreasQuery = VideoOS.Platform.MediaProcessing.MlgMotionAreasQuery;

namespace VideoOS.Common.Media
{
    /// <exclude />
    public class MediaProcessingFactory : IMediaProcessingFactory
    {
        /// <exclude />
        public static IMediaProcessingFactory Instance
        {
            get { return _mediaProcessingFactory; }
        }

        /// <summary>
        /// Built once when the class is first used, so Instance is never null.
        /// </summary>
        private static MediaProcessingFactory _mediaProcessingFactory = new MediaProcessingFactory();

        /// <exclude />
        public IFrameCollector CreateFrameCollector(bool nonVideoRecordingDevice)
        {
            return new FrameCollector(nonVideoRecordingDevice);
        }

        /// <exclude />
        public IFrameCollector CreateFrameCollector(bool nonVideoRecordingDevice, int gopByteCountLimit, int gopFrameCountLimit, int gopTimeSpanLimit, TimeSpan nonVideoGopTimeSpan)
        {
            // Declared outside the try so that the catch can dispose a collector whose limit
            // setter threw before it was returned. The exception is then rethrown unchanged.
            FrameCollector fc = null;
            try
            {
                fc = new FrameCollector(nonVideoRecordingDevice);
                fc.SetGOPByteCountLimit(gopByteCountLimit);
                fc.SetGOPFrameCountLimit(gopFrameCountLimit);
                fc.SetGOPTimeSpanLimit(gopTimeSpanLimit);
                fc.SetNonVideoGopTimeSpan(nonVideoGopTimeSpan);
                return fc;
            }
            catch
            {
                // Failed
                if (fc != null)
                {
                    fc.Dispose();
                }
                throw;
            }
        }

        /// <exclude />
        public IMotionDetect CreateMotionDetect(bool showMotion, bool allowSearchDataGeneration, IDeviceLog logger)
        {
            return new MotionDetect(showMotion, allowSearchDataGeneration, logger);
        }

        /// <exclude />
        public ILiveTranscoder CreateLiveTranscoder(bool useNvidia)
        {
            return new LiveTranscoder(useNvidia);
        }

        /// <exclude />
        public IBrowseTranscoder CreateBrowseTranscoder(bool useNvidia)
        {
            return new BrowseTranscoder(useNvidia);
        }

        /// <exclude />
        public ISimpleVideoAnalysis CreateSimpleVideoAnalysis()
        {
            return new SimpleVideoAnalysis();
        }

        /// <exclude />
        public ISimpleJpegAnalysis CreateSimpleJpegAnalysis()
        {
            return new SimpleJpegAnalysis();
        }

        /// <exclude />
        public IHasMotionQuery CreateMotionQuery(bool[] selectionMask, int motionSensitivity)
        {
            // The selection mask is passed as a 64 by 64 grid (4096 cells). The sensitivity is
            // converted to the query's motion level before use.
            return new HasMotionQueryWrapper(selectionMask, 64, 64, MotionLegacy.ConvertSmartSearchMotionLevel(motionSensitivity));
        }

        /// <exclude />
        public IMotionAreasQuery CreateMotionAreaQuery(bool[] selectionMask, int motionSensitivity)
        {
            // Uses the same 64 by 64 grid and sensitivity conversion as CreateMotionQuery, so the
            // same mask and sensitivity can be passed to both.
            return new MotionAreasQueryWrapper(selectionMask, 64, 64, MotionLegacy.ConvertSmartSearchMotionLevel(motionSensitivity));
        }

        /// <exclude />
        public IBitmapWrapper CreateBitmapWrapper(Bitmap bitmap)
        {
            // The wrapper disposes the given bitmap when it is disposed or when its reference
            // count drops back to zero.
            return new BitmapWrapper(bitmap);
        }

        /// <exclude />
        public IRestrictedMediaHelper CreateRestrictedMedia()
        {
            return new RestrictedMediaHelper();

        }

    }
}
