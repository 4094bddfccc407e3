using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.MP4Muxing.FMP4Parser;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation
{
    /// <summary>
    /// Turns a group of H.264/H.265 frames into one MP4 segment, with the Media Foundation muxer
    /// where one is given (and started), else with the fMP4 fragmenter.
    /// </summary>
    internal class Segmenter : ISegmenter
    {
        public enum SegmentType
        {
            Gop,
            MinimalDelay
        }

        private readonly IMp4Muxer _mfMuxer;
        private readonly IFmp4Fragmenter _fragmenter;
        private readonly OnSegmentationError _onError;
        private IMp4Muxer _muxer;

        /// <param name="mfMuxer">The Media Foundation muxer, or null where it is not enabled.</param>
        /// <param name="fragmentsOnly">Set (by a negative fragment duration) to use the fragmenter even where the muxer is given.</param>
        public Segmenter(IMp4Muxer mfMuxer, IFmp4Fragmenter fragmenter, OnSegmentationError onError, bool fragmentsOnly)
        {
            _mfMuxer = fragmentsOnly ? null : mfMuxer;
            _fragmenter = fragmenter;
            _onError = onError;
            _muxer = _mfMuxer ?? _fragmenter;
        }

        public void Start()
        {
            try
            {
                (_mfMuxer as IControl)?.Start();
            }
            catch (Exception)
            {
                // Without Media Foundation the fragmenter writes the segments.
                _onError?.Invoke(SegmenterErrorCode.FailedToStartMF);
                _muxer = _fragmenter;
            }
        }

        public void Stop()
        {
            if (_muxer == _mfMuxer)
                (_mfMuxer as IControl)?.Stop();
        }

        public SegmenterErrorCode ValidateFrame(GbdVideoData frame)
        {
            if (frame?.ByteBuffer == null)
                return SegmenterErrorCode.FrameContentEmpty;
            var codec = frame.GbdHeader.CodecType;
            return codec == GbdVideoData.GbdCodecH264 || codec == GbdVideoData.GbdCodecH265 ? SegmenterErrorCode.NoError : SegmenterErrorCode.UnsupportedCodec;
        }

        public VideoData CreateSegment(IReadOnlyList<GbdVideoData> listFrames)
        {
            if (listFrames == null || listFrames.Count == 0)
                return null;

            var first = listFrames[0];
            var info = new Fmp4FragmentInfo
            {
                CodecType = first.GbdHeader.CodecType,
                WholeSegmentDuration = TimeSpan.FromMilliseconds(listFrames.Sum(frame => (long)frame.Duration))
            };
            byte[] content;
            try
            {
                content = _muxer.Mux(listFrames, info);
            }
            catch (Exception)
            {
                _onError?.Invoke(SegmenterErrorCode.InternalError);
                return null;
            }
            if (content == null)
            {
                _onError?.Invoke(SegmenterErrorCode.UnsupportedCodec);
                return null;
            }

            return new VideoData
            {
                StreamType = StreamParamsHelper.StreamType.Main,
                Content = content,
                RawVideo = first.RawVideo,
                BeginTimeUtc = first.PicTimeUtc,
                EndTimeUtc = listFrames[listFrames.Count - 1].NextFrameTimeUtc,
                SourceWidth = (int)info.CodecOutputParams.Width,
                SourceHeight = (int)info.CodecOutputParams.Height,
                ContainsKeyFrame = listFrames.Any(frame => frame.IsSyncFrame)
            };
        }

        /// <summary>
        /// The frames hold managed buffers only: nothing is released beyond dropping them.
        /// </summary>
        public void DisposeBufferedFrames(IReadOnlyList<GbdVideoData> frameBuffer)
        {
        }
    }
}
