/*
 * Holds default QoS tracker tuning values and exposes two minimum thresholds, JPEG quality and
 * frame rate, which are read once from the internal configuration. If reading either configuration
 * value throws, that threshold falls back to its default of 1.0. The resampling levels run from
 * eighth size up to original size and are numbered 1 to 4.
 */
using VideoOS.Mobile.Server.Service.Configuration;

namespace VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker
{
    public class Constants
    {
        protected const ResamplingLevel DEFAULT_RESAMPLING_LEVEL = ResamplingLevel.rlOriginal;
        public const double DEFAULT_RESAMPLING_FACTOR = 1.0;
        public const int DEFAULT_RESAMPLING_TAG = 1;
        public const int DEFAULT_WARNING_FRAME_RATE = 2;
        public const int DEFAULT_ERROR_FRAME_RATE = 4;
        public const int DEFAULT_SUCCESS_FRAME_COUNT = 20;
        public const int DEFAULT_UPGRADE_DELAY_SECONDS = 10;
        public const double DEFAULT_LOWEST_JPEG_QUALITY = 1.0;
        public const double DEFAULT_LOWEST_FPS = 1.0;
        public const ResamplingLevel DEFAULT_LOWEST_RESAMPLING_LEVEL = ResamplingLevel.rlQuarter;
        /// <summary>
        /// The numbering grows with image size, so a higher level means a larger image.
        /// </summary>
        public enum ResamplingLevel
        {
            rlEighth = 1,
            rlQuarter = 2,
            rlHalf = 3,
            rlOriginal = 4
        }

        private static double _lowestJPEGQuality;
        private static double _lowestFPS;

        /// <summary>
        /// Runs once, before MinJpegQuality or MinFPS is first read. Each setting is read in its
        /// own try block, so a failure reading one does not reset the other.
        /// </summary>
        static Constants()
        {
            try
            {
                _lowestJPEGQuality = InternalConfig.Config.QoSTracker.General.LowestJPEGQuality;
            }
            catch
            {
                _lowestJPEGQuality = DEFAULT_LOWEST_JPEG_QUALITY;
            }
            try
            {
                _lowestFPS = InternalConfig.Config.QoSTracker.General.LowestFPS;
            }
            catch
            {
                _lowestFPS = DEFAULT_LOWEST_FPS;
            }
        }

        public static double MinJpegQuality
        {
            get
            {
                return _lowestJPEGQuality;
            }
        }

        public static double MinFPS
        {
            get
            {
                return _lowestFPS;
            }
        }
    }
}
