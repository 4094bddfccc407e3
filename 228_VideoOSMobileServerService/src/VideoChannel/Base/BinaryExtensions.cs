/*
 * Copies transcoded frame geometry into VideoParams: the output size, the source size as strides,
 * and a source rectangle taken from the optional crop.
 */
using System.Drawing;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.Server.Service.VideoChannel.Base
{
    internal static class BinaryExtensions
    {
        /// <summary>
        /// Initiating <see cref="VideoParams"/> from data.
        /// </summary>
        /// <param name="videoParams">To initiate.</param>
        /// <param name="data">From init.</param>
        public static void Initialize(this VideoParams videoParams, TranscodedVideoData data)
        {
            videoParams.DestWidth = data.Width;
            videoParams.DestHeight = data.Height;
            videoParams.SrcStrideX = data.SourceWidth;
            videoParams.SrcStrideY = data.SourceHeight;
            if (data.CroppingDefined)
            {
                // The crop is given as fractions of the source. For a 1920x1080 source and a crop
                // of 0.25, 0.5, 0.5, 0.5, the rectangle is 480, 540, 960, 540. The casts truncate
                // toward zero.
                videoParams.SrcRect = new Rectangle(
                    (int)(data.CroppingRectangle.X * videoParams.SrcStrideX),
                    (int)(data.CroppingRectangle.Y * videoParams.SrcStrideY),
                    (int)(data.CroppingRectangle.Width * videoParams.SrcStrideX),
                    (int)(data.CroppingRectangle.Height * videoParams.SrcStrideY));
            }
            else
            {
                // Without cropping, the whole source frame is used.
                videoParams.SrcRect = new Rectangle(0, 0, videoParams.SrcStrideX, videoParams.SrcStrideY);
            }
            videoParams.ResamplingTag = data.ResamplingTag;
        }
    }
}
