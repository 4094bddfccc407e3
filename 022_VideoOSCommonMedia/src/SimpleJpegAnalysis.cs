/*
 * Reads a frame's header to tell whether the frame can be served as JPEG without re-encoding. A
 * frame counts as JPEG when its codec is Jpeg or UncompressedCbYCrY8888. FindVideoFrameJpegInfo
 * also marks transcoding as needed when the frame is flipped, rotated or interlaced.
 */
using System;
using VideoOS.Common.Integration.Media;
using VideoOS.Platform.MediaProcessing;

namespace VideoOS.Common.Media
{
    internal class SimpleJpegAnalysis : ISimpleJpegAnalysis
    {
        /// <summary>
        /// Analyzes a frame and determines whether the frame is a jpeg frame.
        /// </summary>
        public bool IsJpeg(global::VideoOS.Common.Integration.Media.IFrame frame)
        {
            if (frame is null)
            {
                throw new ArgumentNullException(nameof(frame));
            }

            // Non-keyframes return false before the buffer is parsed. The frame must also
            // implement IFrameSimple, or the cast throws.
            if (!((IFrameSimple)frame).IsKeyframe)
            {
                return false;
            }
            using (var genericByteData = new GenericByteData(frame.FrameBuffer))
            {
                return (genericByteData.CodecType == (int)Integration.Media.Codec.Jpeg)
                || (genericByteData.CodecType == (int)Integration.Media.Codec.UncompressedCbYCrY8888);
            }
        }

        public VideoFrameJpegInfo FindVideoFrameJpegInfo(global::VideoOS.Common.Integration.Media.IFrame frame)
        {
            if (frame is null)
            {
                throw new ArgumentNullException(nameof(frame));
            }

            using (var genericByteData = new GenericByteData(frame.FrameBuffer))
            {
                return new VideoFrameJpegInfo((Integration.Media.Codec)genericByteData.CodecType, (genericByteData.FlippedVertically || genericByteData.FlippedHorizontally || genericByteData.Rotated90Right || genericByteData.Interlaced));
            }
        }
    }
}
