/*
 * Extension methods that convert a parsed GBD frame into the generic VideoData form. RawDataType
 * maps the header's numeric codec type to a RawDataType. ToVideoData copies the timestamps and
 * payload bytes into a new VideoData, then sets its raw video type from the header.
 */
namespace VideoOS.Mobile.Portable.VideoChannel
{
    public static class GbdExtension
    {
        public static RawDataType RawDataType(this GbdHeader header)
        {
            // Any codec value without a case below falls to Unsupported; for example GbdCodecMxpeg
            // (128) is reported as Unsupported.
            switch (header.CodecType)
            {
                case GbdVideoData.GbdCodecH264:
                    return Portable.VideoChannel.RawDataType.H264;
                case GbdVideoData.GbdCodecJpeg:
                    return Portable.VideoChannel.RawDataType.Jpeg;
                case GbdVideoData.GbdCodecH265:
                    return Portable.VideoChannel.RawDataType.H265;
                default:
                    return Portable.VideoChannel.RawDataType.Unsupported;
            }
        }

        public static VideoData ToVideoData(this GbdVideoData gbdVideoData, Params.StreamParamsHelper.StreamType streamType)
        {
            var vd = new VideoData
            {
                RawVideo = gbdVideoData.RawVideo,
                StreamType = streamType,
                BeginTimeUtc = gbdVideoData.PicTimeUtc,
                EndTimeUtc = gbdVideoData.NextFrameTimeUtc,
                PrevTimeUtc = gbdVideoData.PrevTimeUtc
            };

            if (gbdVideoData.ByteBuffer == null)
            {
                // A null buffer, as left by GbdVideoData for a null or too-short frame, gives
                // empty content rather than null.
                vd.Content = new byte[0];
            }
            else
            {
                vd.Content = new byte[gbdVideoData.ByteBuffer.lenWritten];
                // Copies exactly lenWritten bytes starting at offset begin into a fresh array.
                System.Array.Copy(gbdVideoData.ByteBuffer.data, gbdVideoData.ByteBuffer.begin, vd.Content, 0, gbdVideoData.ByteBuffer.lenWritten);
            }

            // The type is taken from the header's codec field and replaces whatever RawDataType
            // the raw video already carried.
            vd.RawVideo.RawDataType = gbdVideoData.GbdHeader.RawDataType();

            return vd;
        }
    }
}
