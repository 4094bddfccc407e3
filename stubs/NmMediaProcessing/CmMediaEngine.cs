// Stand-in for the work of the native media-processing engine behind VideoOS.Platform.MediaProcessing:
// decoding, JPEG encoding, motion detection and the motion grid queries. That engine cannot be had,
// so nothing is decoded, encoded or detected: each call gives the result the engine gives when it
// fails, and the managed half handles that result as it would the engine's.
namespace NmMediaProcessing
{
    public static unsafe class CmMediaEngine
    {
        /// <summary>
        /// Decodes one coded frame with the given decoder implementation; no image comes out.
        /// </summary>
        public static bool Decode(byte* data, ulong length, int implementation, bool lowDelay, out CmImage* image)
        {
            image = null;
            return false;
        }

        /// <summary>
        /// Hands out the images that a decoder still holds at the end of a stream; none are held.
        /// </summary>
        public static bool Flush(out CmImage* image)
        {
            image = null;
            return false;
        }

        /// <summary>
        /// Encodes an image as a JPEG of the given quality; no JPEG comes out.
        /// </summary>
        public static bool EncodeJpeg(CmImage* image, int quality, out byte* jpeg, out ulong length)
        {
            jpeg = null;
            length = 0;
            return false;
        }

        /// <summary>
        /// Decodes a frame and measures its motion; no image is decoded, so no motion is measured.
        /// </summary>
        public static bool DetectMotion(byte* data, ulong length, int decoderMode, out double motionLevel)
        {
            motionLevel = 0;
            return false;
        }

        /// <summary>
        /// Reads a motion level grid from its engine-format data; none can be read.
        /// </summary>
        public static bool ReadMotionLevelGrid(byte* data, ulong length)
        {
            return false;
        }
    }
}
