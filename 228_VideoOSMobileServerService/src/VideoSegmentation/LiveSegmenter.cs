/*
 * Turns a camera's raw live feed into segments for the adaptive-streaming pipeline. Raw frames
 * from RawLiveVideoSource are converted to GbdVideoData, filtered and validated, then queued in a
 * FramesAggregator that groups them by GOP or by timeout. Each group is turned into a segment by
 * the Segmenter, and the segment is pushed through OnSegmentReady with any pending live status
 * attached. Privacy-masked and unsupported-codec frames bypass aggregation and are answered with
 * substitute segments, and lost camera connections are signalled with a null segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.MP4Muxing.FMP4Parser;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Mp4MuxerCodecs;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.VideoSegmentation.Live;
using VideoOS.Mobile.VideoChannel.Muxing;
using VideoOS.Mobile.VideoSource;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using LiveStatusFlags = VideoOS.Platform.Live.StatusFlags;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation
{
    /// <summary>
    /// Acts as IControl and produces live stream segments
    /// </summary>
    internal partial class LiveSegmenter : SegmenterBase
    {
        private readonly RawLiveVideoSource _rawLiveSource;

        #region live status
        /// <summary>
        /// The last status actually sent, used as the base for the changed-flags XOR; _liveStatus
        /// holds a received status not yet sent.
        /// </summary>
        private LiveStatusEventArgs _lastSentLiveStatus;
        private LiveStatusEventArgs _liveStatus;
        #endregion

        private readonly ISegmenter _segmenter;
        private readonly FramesAggregator<GbdVideoData> _framesAggregator;

        /// <summary>
        /// The same codec set is shared by the optional muxer and the fragmenter.
        /// </summary>
        private readonly IMp4MuxerCodecImpl[] _codecImpls = {
            new H264Mp4MuxerCodec(),
            new H265Mp4MuxerCodec()
        };

        private readonly Segmenter.SegmentType _segmentType;
        private VideoParams _videoParams;

        /// <summary>
        /// Handlers return true when the error should still be reported through
        /// OnSegmentationError.
        /// </summary>
        private Dictionary<SegmenterErrorCode, Func<GbdVideoData, bool>> _segmenterErrorHandlers;

        public LiveSegmenter(Item camera, Segmenter.SegmentType segmentType, VideoParams videoParams)
        {
            InitErrorHandlers();
            _lastSentLiveStatus = new LiveStatusEventArgs();
            _videoParams = videoParams;

            _rawLiveSource = new RawLiveVideoSource(camera, false, false)
            {
                OnData = OnRawData,
                OnEvent = OnEventData
            };

            _segmentType = segmentType;
            // A negative FragmentDuration sets the Segmenter's last flag; the timeout aggregator
            // below uses its absolute value, so -2s gives a 2s timeout.
            _segmenter = new Segmenter(CreateMp4Muxer(), CreateFmp4Fragmenter(), ReportSegmentationError, videoParams.FragmentDuration < TimeSpan.Zero);

            Func<IList<GbdVideoData>, TimeSpan, IReadOnlyList<GbdVideoData>> aggregator = FramesAggregationGop.Process;
            if (_segmentType == Segmenter.SegmentType.MinimalDelay)
                aggregator = new FramesAggregationTimeout(videoParams.FragmentDuration.Duration()).Process;

            _framesAggregator = new FramesAggregator<GbdVideoData>(aggregator, TimeSpan.FromSeconds(1));
            _framesAggregator.OnFramesGroup += FramesAggregatorOnFramesGroup;
            // The aggregator asks the corrector about each consecutive frame pair, which adds or
            // skips the later frame and adjusts the earlier frame's next-frame time.
            _framesAggregator.OnPrevNextFrame += FrameNextTimeCorrector.OnPrevNextFrame;
        }

        private void InitErrorHandlers()
        {
            _segmenterErrorHandlers = new Dictionary<SegmenterErrorCode, Func<GbdVideoData, bool>>
            {
                {SegmenterErrorCode.UnsupportedCodec, UnsupportedCodecHandler}
            };
        }

        private IMp4Muxer CreateMp4Muxer()
        {
            // With the setting off, the Segmenter receives a null muxer.
            return InternalConfig.Instance.GeneralSettings.MediaProcessing.MfMp4MuxerEnabled ? new MfMp4Muxer(true, true, _codecImpls) : null;
        }

        private IFmp4Fragmenter CreateFmp4Fragmenter()
        {
            return new Fmp4FragmenterInstance(_codecImpls);
        }

        private void OnRawData(IEnumerable<VideoData> videoDatas)
        {
            if (videoDatas == null || !videoDatas.Any())
                return;
            videoDatas.Foreach(OnRawData);
        }

        private void OnRawData(VideoData videoData)
        {
            if (videoData?.Content == null)
                return;

            var gbdFrame = GbdVideoData.FromVideoData(videoData);

            var errors = ValidFrame(gbdFrame);

            // Frames with any error code, including HasPrivacyMask, never reach the aggregator.
            if (errors == SegmenterErrorCode.NoError && FrameToProcess(gbdFrame))
                _framesAggregator.AddFrame(gbdFrame);
        }

        private bool FrameToProcess(GbdVideoData frameData)
        {
            // With KeyFramesOnly set, only sync frames pass.
            return !_videoParams.KeyFramesOnly || frameData.IsSyncFrame;
        }

        private SegmenterErrorCode ValidFrame(GbdVideoData frameData)
        {
            // A privacy-masked frame is answered with an empty segment right away and reported as
            // HasPrivacyMask instead of being segmented.
            if ((frameData as VideoDataRaw)?.RawVideo != null
                && !string.IsNullOrEmpty((frameData as VideoDataRaw).RawVideo.PrivacyMask))
            {
                PrivacyMaskingHandler(frameData);
                return SegmenterErrorCode.HasPrivacyMask;
            }

            var err = _segmenter.ValidateFrame(frameData);
            if (err != SegmenterErrorCode.NoError)
            {
                // Errors without a handler are always reported; UnsupportedCodecHandler returns
                // false, so that code is sent as a substitute segment and not as an error.
                if (!_segmenterErrorHandlers.ContainsKey(err) || _segmenterErrorHandlers[err](frameData))
                {
                    ReportSegmentationError(err);
                }
            }
            return err;
        }

        private void OnEventData(object args)
        {
            if (!(args is LiveStatusEventArgs liveStatus))
                return;

            _liveStatus = liveStatus;
            // A lost connection, whether just changed or still current, is pushed at once as a
            // segment-less notification carrying the status.
            if ((_liveStatus.ChangedStatusFlags & LiveStatusFlags.CameraConnectionLost) != 0
                || (_liveStatus.CurrentStatusFlags & LiveStatusFlags.CameraConnectionLost) != 0)
            {
                NotifyNewSegment(null);
            }
        }

        private void FramesAggregatorOnFramesGroup(IReadOnlyList<GbdVideoData> listFrames)
        {
            var mp4Frag = _segmenter.CreateSegment(listFrames);
            if (mp4Frag != null)
                NotifyNewSegment(mp4Frag);

            // Buffered frames of the group are released whether or not a segment was produced.
            _segmenter.DisposeBufferedFrames(listFrames);
        }

        private void NotifyNewSegment(VideoData vs)
        {
            OnSegmentReady(vs, GetLiveStatus());
        }

        private LiveStatusEventArgs GetLiveStatus()
        {
            LiveStatusEventArgs resultLiveStatus = null;
            if (_liveStatus != null)
            {
                // ChangedStatusFlags is the XOR against the last sent status, e.g. last sent had
                // CameraConnectionLost and now none, so only that bit is set.
                resultLiveStatus = new LiveStatusEventArgs {
                    CurrentStatusFlags = _liveStatus.CurrentStatusFlags,
                    ChangedStatusFlags = _lastSentLiveStatus.CurrentStatusFlags ^ _liveStatus.CurrentStatusFlags
                };
                _lastSentLiveStatus = resultLiveStatus;
                // Clearing the pending status means each received status is attached to one
                // segment only; later segments get null.
                _liveStatus = null;
            }

            return resultLiveStatus;
        }

        private void PrivacyMaskingHandler(GbdVideoData gbdVideoData)
        {
            // If the video has privacy masking, we return a empty FMP4VidioSegment.
            var fmp4VideoData = EmptyFmp4VideoData();
            NotifyNewSegment(fmp4VideoData);
        }

        private bool UnsupportedCodecHandler(GbdVideoData gbdVideoData)
        {
            // Codec types 1 and 128 are passed on as the frame's own Main-stream data; other
            // codecs get an empty segment.
            var fmp4VideoData = gbdVideoData.GbdHeader.CodecType == 1 || gbdVideoData.GbdHeader.CodecType == 128 ? gbdVideoData.ToVideoData(StreamParamsHelper.StreamType.Main) : EmptyFmp4VideoData();

            // Width and height fall back to 0 when no JPEG dimensions can be read.
            var dimensions = VideoOS.Mobile.Portable.Utilities.JpegHelper.GetJpegDimensions(fmp4VideoData.Content);
            fmp4VideoData.SourceWidth = dimensions?.Item1 ?? 0;
            fmp4VideoData.SourceHeight = dimensions?.Item2 ?? 0;

            NotifyNewSegment(fmp4VideoData);
            return false;
        }

        private VideoData EmptyFmp4VideoData()
        {
            return new VideoData
            {
                StreamType = StreamParamsHelper.StreamType.Main,
                Content = new byte[0],
                RawVideo = new RawVideoData
                {
                    RawDataType = RawDataType.Metadata
                }
            };
        }

        public override void Start()
        {
            _segmenter.Start();
            // The segmenter is started before the source so ValidateFrame can serve the first
            // incoming frames.
            _rawLiveSource.InitRsChannel();
            _rawLiveSource.Start();
            _framesAggregator.Start();
        }

        private async void StopThreadAsync()
        {
            _framesAggregator.Stop();
            // Waits up to 10 ms on a pool thread for the aggregator to finish.
            await System.Threading.Tasks.Task.Run(() => _framesAggregator.WaitToStop(TimeSpan.FromMilliseconds(10)));
        }

        public override void Stop()
        {
            // The async void call returns at its first await, so Stop goes on shutting down the
            // source without waiting for the aggregator.
            StopThreadAsync();

            _rawLiveSource.Stop();
            _rawLiveSource.CloseRsChannel();
            _segmenter.Stop();
        }

        public override VideoOS.Platform.Util.AdaptiveStreaming.IStreamSelectionParams StreamSelectionParams => _rawLiveSource?.StreamSelectionParams;
    }
}
