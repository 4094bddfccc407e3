/*
 * Numeric error codes passed to playlist generation when segmentation fails.
 */
namespace VideoOS.Mobile.Server.Service.VideoSegmentation
{
    class SegmentationErrorConstants
    {
        public static readonly uint NonFatalError = 0x0001;
        public static readonly uint FatalError = 0x0002;
    }
}
