using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.MP4Muxing.FMP4Parser;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Mp4MuxerCodecs;
using VideoOS.Mobile.Portable.VideoChannel;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation.Playback
{
    /// <summary>
    /// Makes one fMP4 segment from a GOP of playback frames on request; it has no source of its
    /// own to start or stop.
    /// </summary>
    internal class PlaybackSegmenter : SegmenterBase
    {
        private readonly IFmp4Fragmenter _fragmenter = new Fmp4FragmenterInstance(new IMp4MuxerCodecImpl[] { new H264Mp4MuxerCodec(), new H265Mp4MuxerCodec() });

        /// <summary>
        /// Null for an empty GOP, a codec the fragmenter does not write, or segment information
        /// that could not be built.
        /// </summary>
        public VirtualSegment CreatePlaybackSegment(IEnumerable<VideoData> gopList)
        {
            var frames = gopList?.Where(videoData => videoData?.Content != null).Select(GbdVideoData.FromVideoData).ToList();
            if (frames == null || frames.Count == 0)
                return null;

            var segmentInformation = SegmentInformation.FromVideoFrames(frames);
            if (segmentInformation == null)
                return null;

            var content = _fragmenter.Mux(frames, new Fmp4FragmentInfo
            {
                CodecType = frames[0].GbdHeader.CodecType,
                WholeSegmentDuration = System.TimeSpan.FromMilliseconds(segmentInformation.DurationMs)
            });
            return content == null ? null : VirtualSegment.Create(content, segmentInformation);
        }

        public override void Start()
        {
        }

        public override void Stop()
        {
        }

        public override VideoOS.Platform.Util.AdaptiveStreaming.IStreamSelectionParams StreamSelectionParams => null;
    }
}
