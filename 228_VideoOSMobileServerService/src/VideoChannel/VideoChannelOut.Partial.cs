/*
 * Builds the outgoing video channel for one camera or carousel and drives it over its lifetime.
 * The base constructor runs first. Then Initialize builds the QoS tracker, PTZ state and picture
 * dumper, InitCameraResolution seeds the source strides from the cached thumbnail, and
 * ProcessNewStreamParams pushes the first destination size. CreateRsChannel picks a live or
 * playback source from the signal and stream types, and CheckCreateRsChannel wraps carousels and
 * attaches PTZ to live cameras. Frames arrive in OnStreamData, get source sizes stamped on them,
 * may refresh the shared ThumbnailManager entry, and go to the transport wrapper. Parameter
 * changes reconfigure the transcoder, adaptive resolution and queue size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.Utilities.Rects;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.MetaChannel.Helpers;
using VideoOS.Mobile.Server.Service.Utilities;
using VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker;
using VideoOS.Mobile.Server.Service.VideoSource;
using VideoOS.Mobile.Server.Service.VideoSource.Controllers;
using VideoOS.Mobile.TrayController.Common;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using AdaptiveStreaming = VideoOS.Platform.Util.AdaptiveStreaming;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    public partial class VideoChannelOut : BaseDataChannel<VideoParams, VideoData>, IParametrizedDataChannel<StreamParams>, IVideoOutChannel, IPlaybackChannel, IPtzChannel, IVideoOutChannelCarousel
    {
        /// <summary>
        /// Assigned only in CheckCreateRsChannel when the first item is a carousel; for ordinary
        /// cameras it stays null.
        /// </summary>
        public ICarouselControl CarouselController { get; private set; }

        /// <summary>
        /// Queue sizes chosen in OnStreamParamsChange when the method type changes: polling gets
        /// the pull size of 2, any other method gets the push size of 3.
        /// </summary>
        private const int DefaultFrameQueueSizePush = 3;
        private const int DefaultFrameQueueSizePull = 2;

        /// <summary>
        /// Filled from the stream parameters in Initialize.
        /// </summary>
        private readonly ClientRequests _clientRequests = new ClientRequests();

        /// <summary>
        /// Replaced only through the PtzParams setter, and only for live signals; playback keeps
        /// the empty instance created in Initialize.
        /// </summary>
        private PtzParams _ptzParams;
        /// <summary>
        /// Last aspect ratio seen on a transcoded frame; null until the first such frame, which
        /// makes that frame always count as a resolution change.
        /// </summary>
        private AspectRatio _aspect;

        /// <summary>
        /// Created only for live camera items, so for playback or carousels PTZ commands are
        /// skipped and PtzPresets returns null.
        /// </summary>
        private PtzMoverHelper _livePtz;
        private PictureDumper _pictureDumper;
        /// <summary>
        /// Chooses the resampling mantissa sent with the destination size: 1000000 when extended
        /// resampling is on, otherwise 1.
        /// </summary>
        private readonly bool _supportExtendedRf;

        /// <summary>
        /// Holds no value of its own; reads and writes go straight to the transport wrapper, so the
        /// wrapper must exist when this is used.
        /// </summary>
        private int FramesQueueSize
        {
            get { return TransportChannelStreamOutWrapper.FramesQueueSize; }
            set { TransportChannelStreamOutWrapper.FramesQueueSize = value; }
        }

        /// <summary>
        /// QoS tracking is enabled only when the configuration allows it and the stream is
        /// transcoded JPEG or MP4. Extended resampling takes precedence over basic. For example,
        /// supportsResampling true with extended false gives Basic, and both false gives None.
        /// Limits apply to transcoded streams only.
        /// </summary>
        private void Initialize(VideoParams videoParams, bool supportsResampling, bool supportExtendedResampling)
        {
            bool isEnabled = Configuration.InternalConfig.Config.QoSTracker.General.Enabled
                             && videoParams.StreamType == StreamParamsHelper.StreamType.Transcoded
                             && (videoParams.StreamDataType == StreamParamsHelper.StreamDataType.Jpeg ||
                                 videoParams.StreamDataType == StreamParamsHelper.StreamDataType.Mp4);

            var qoSTrackerParams = new QoSTrackerParams
            {
                ApplyLimitations = videoParams.StreamType == StreamParamsHelper.StreamType.Transcoded,
                RequireDownsampling = videoParams.CheckForMask(StreamParamsHelper.VideoParamMask.SrcRect) &&
                                      videoParams.RequiresDownsampling,
                ResamplingType = supportExtendedResampling
                    ? ResamplingType.FloatingPoint
                    : (supportsResampling ? ResamplingType.Basic : ResamplingType.None)
            };

            // OnStreamData and OnFrameSend both call this tracker, so it has to exist before
            // frames flow.
            StreamQoSTracker = new VideoQoSTracker(this, isEnabled, qoSTrackerParams);

            _ptzParams = new PtzParams();

            _clientRequests.Initialize(videoParams);

            // The dumper is started with dumping switched off and a batch of 4 frames.
            // OnStreamParamsChange starts it again whenever the transcoder settings change.
            _pictureDumper = new PictureDumper();
            _pictureDumper.FramesToBeDumped = 4;
            _pictureDumper.Start();
            _pictureDumper.Dumping = false;
        }

        /// <summary>
        /// Private; instances come from CreateChannel. The audit context is passed to the source
        /// only when the source exposes that interface.
        /// </summary>
        private VideoChannelOut(IEnumerable<Item> items, VideoParams streamParams, ChannelParams channelParams, PlaybackParams playbackParams, VideoOS.Mobile.Portable.VideoChannel.Params.LoginParams loginParams, IPlaybackController controller, UserContext auditLog)
            : base(items, streamParams, channelParams, playbackParams, loginParams, controller)
        {
            if (_iHasAuditLogContext != null)
            {
                _iHasAuditLogContext.AuditLogContext = auditLog;
            }
            _userContext = auditLog;

            _supportExtendedRf = loginParams.ExtendedResampling;

            // A batch counts as playable only if its first frame holds a key frame; an empty batch
            // yields null and so false.
            TransportChannelStreamOutWrapper.IsFramePlayabalePredicate = d =>
            {
                VideoData vd = d.FirstOrDefault();
                return vd?.ContainsKeyFrame == true;
            };

             // This order matters: _supportExtendedRf is already set above for
             // ProcessNewStreamParams, and the thumbnail strides are applied before the first
             // parameters are processed.
             Initialize(streamParams, loginParams.SupportsResampling, loginParams.ExtendedResampling);
             InitCameraResolution(streamParams);
             ProcessNewStreamParams(streamParams);
        }

        public static VideoChannelOut CreateChannel(IEnumerable<Item> items, VideoParams streamParams, ChannelParams channelParams, PlaybackParams playbackParams, VideoOS.Mobile.Portable.VideoChannel.Params.LoginParams loginParams, IPlaybackController playbackController, UserContext auditLog)
        {
            return new VideoChannelOut(items, streamParams, channelParams, playbackParams, loginParams, playbackController, auditLog);
        }

        /// <summary>
        /// Reports MP4 whatever the actual stream type is.
        /// </summary>
        public override StreamParamsHelper.StreamDataType GetStreamDataType()
        {
            return StreamParamsHelper.StreamDataType.Mp4;
        }

        /// <summary>
        /// Uses the cached thumbnail's size as the source strides so a crop rectangle can be
        /// normalised before the first frame arrives; with no thumbnail the strides stay as
        /// requested.
        /// </summary>
        private void InitCameraResolution(VideoParams videoParams)
        {
            var thumbnail = ThumbnailManager.Instance[videoParams.CameraId];

            if (thumbnail != null)
            {
                videoParams.SrcStrideX = thumbnail.Width;
                videoParams.SrcStrideY = thumbnail.Height;
            }
        }

        /// <summary>
        /// For non-live signals the setter does nothing. For live signals the new values go to the
        /// PTZ mover before they are stored.
        /// </summary>
        public PtzParams PtzParams
        {
            get { return _ptzParams; }
            set
            {
                if (_streamParams.SignalType == StreamParamsHelper.SignalType.Live)
                {
                    OnPtzParamsChange(value);
                    _ptzParams = value;
                }
            }
        }

        private void OnPtzParamsChange(PtzParams newParams)
        {
            if (_livePtz != null)
            {
                _livePtz.ControlPTZ(newParams);
            }
        }

        /// <summary>
        /// Copies incoming strides into the old parameters, so a crop sent in the same update as
        /// new strides is normalised against the new strides.
        /// </summary>
        private void UpdateSrcStridesFirst(VideoParams oldParams, VideoParams newParams)
        {
            if (newParams.CheckForMask(StreamParamsHelper.VideoParamMask.SrcStrides))
            {
                oldParams.SrcStrideX = newParams.SrcStrideX;
                oldParams.SrcStrideY = newParams.SrcStrideY;
            }
        }

        /// <summary>
        /// All transcoder changes happen between BeginParamsChange and EndParamsChange. Cropping,
        /// output size and FPS are each applied only when present in the update and different from
        /// the old value.
        /// </summary>
        protected override void OnStreamParamsChange(VideoParams oldParams, VideoParams newParams)
        {
            UpdateSrcStridesFirst(oldParams, newParams);
            base.OnStreamParamsChange(oldParams, newParams);
            
            bool changed = false;
            if (_iRsTranscodedVideo != null)
            {
                _iRsTranscodedVideo.BeginParamsChange();
                // Cropping is skipped when the strides are missing or zero, which keeps the
                // division below from dividing by zero.
                if (newParams.CheckForMask(StreamParamsHelper.VideoParamMask.SrcRect) &&
                    oldParams.CompareTo(newParams, (uint)StreamParamsHelper.VideoParamMask.SrcRect) != 0 &&
                    oldParams.CheckForMask(StreamParamsHelper.VideoParamMask.SrcStrides) &&
                    oldParams.SrcStrideX != 0 && oldParams.SrcStrideY != 0)
                {
                    // Turns pixel coordinates into fractions of the source. For example, SrcRect
                    // (480, 270, 1440, 810) on 1920x1080 strides gives 0.25, 0.25, 0.75, 0.75.
                    var cropRect = new FloatRectExt(
                        (double)newParams.SrcRect.Left / oldParams.SrcStrideX,
                        (double)newParams.SrcRect.Top / oldParams.SrcStrideY,
                        (double)newParams.SrcRect.Right / oldParams.SrcStrideX,
                        (double)newParams.SrcRect.Bottom / oldParams.SrcStrideY);
                    _iRsTranscodedVideo.SetCropping(cropRect.Left, cropRect.Top, cropRect.Width, cropRect.Height);
                    changed = true;
                }

                if (newParams.CheckForMask(StreamParamsHelper.VideoParamMask.DstStrides)
                    && oldParams.CompareTo(newParams, (uint)StreamParamsHelper.VideoParamMask.DstStrides) != 0)
                {
                    Log.Instance.LogDebug("VideoChannleOut.OnSrteamParamsChange, SetWidthHeight({Width}, {Hight})", newParams.DestWidth, newParams.DestHeight);
                    _iRsTranscodedVideo.SetWidthHeight(newParams.DestWidth, newParams.DestHeight);
                    changed = true;
                }
                if (newParams.CheckForMask(StreamParamsHelper.VideoParamMask.FPS)
                    && oldParams.CompareTo(newParams, (uint)StreamParamsHelper.VideoParamMask.FPS) != 0)
                {
                    Log.Instance.LogDebug("VideoChannleOut.OnSrteamParamsChange, Set FPS: {FPS}", newParams.FPS);
                    // The cast truncates a fractional rate, so 12.5 fps becomes 12.
                    _iRsTranscodedVideo.SetFPS((int)newParams.FPS);
                    changed = true;
                }
                // to enable resampling on the playback channel when digital zoom is used
                if (newParams.CheckForMask(StreamParamsHelper.VideoParamMask.RequiresDownsampling)
                    && oldParams.CompareTo(newParams, (uint)StreamParamsHelper.VideoParamMask.RequiresDownsampling) != 0)
                {
                    // A downsampling change sends nothing to the transcoder here; it only marks
                    // the update as changed so the seek and dumper restart below still run.
                    changed = true;
                }
                if (changed)
                {
                    // Runs only when some setting changed, and before EndParamsChange.
                    SeekToCurrentTimeIfPaused();
                    _pictureDumper.Start();
                }
                // Closes the BeginParamsChange above, whether or not anything changed.
                _iRsTranscodedVideo.EndParamsChange();
            }
            // Recomputed on every parameter update while adaptive-to-resolution selection is
            // active, even if the destination size is unchanged.
            if (_iRsAdaptiveStreamingVideo?.StreamSelectionParams != null && _iRsAdaptiveStreamingVideo.StreamSelectionParams.StreamSelectionType == AdaptiveStreaming.StreamSelectionType.AdaptiveToResolution)
            {
                var (adaptiveWidth, adaptiveHeight) = CalculateAdaptiveStreamingResolution(newParams.DestWidth, newParams.DestHeight);
                _iRsAdaptiveStreamingVideo.StreamSelectionParams.SetStreamAdaptiveResolution(adaptiveWidth, adaptiveHeight);
                Log.Instance.LogDebug("IAdaptiveStreamingVideo.SetStreamAdaptiveResolution, {Widht} x {Height}", adaptiveWidth, adaptiveHeight);
            }
            // The queue size changes only when the update carries a method type that differs from
            // the current one.
            if (newParams.CheckForMask(StreamParamsHelper.StreamParamMask.MethodType)
                && newParams.MethodType != _streamParams.MethodType)
            {
                FramesQueueSize = newParams.MethodType == StreamParamsHelper.MethodType.Polling
                    ? DefaultFrameQueueSizePull
                    : DefaultFrameQueueSizePush;
            }
        }

        /// <summary>
        /// Calculates the adaptive streaming resolution by applying the configuration setting.
        /// </summary>
        /// <returns>Tuple where Item1 = width and Item2 = height</returns>
        private static (int, int) CalculateAdaptiveStreamingResolution(int requestedWidth, int requestedHeight)
        {
            // In ReduceSize mode both sides are scaled by an integer percentage and truncated. For
            // example, 50% of 1280x720 gives 640x360, and 25% of 1279 gives 319. MinimalStream
            // asks for 1x1. An unknown mode is logged and falls back to the requested size.
            switch (DrarivelConfiguration.Instance.AdaptiveStreamingMode)
            {
                case AdaptiveStreamingMode.Normal:
                    return (requestedWidth, requestedHeight);
                case AdaptiveStreamingMode.ReduceSize:
                    var percentage = InternalConfig.Instance.GeneralSettings.Performance.AdaptiveStreamingReductionPercentage;
                    return ((requestedWidth * percentage) / 100, (requestedHeight * percentage) / 100);
                case AdaptiveStreamingMode.MinimalStream:
                    return (1,1);
                default:
                    Log.Instance.LogError("VideoChannelOutCalculateAdaptiveStreamingResolution, Value '{AdaptiveStreamingMode}' is invalid for Enum type '{AdaptiveStreamingModeTypeName}'.", DrarivelConfiguration.Instance.AdaptiveStreamingMode, nameof(AdaptiveStreamingMode));
                    return (requestedWidth, requestedHeight);
            }
        }

        public List<string> PtzPresets
        {
            // Null for non-live signals or when no PTZ helper exists.
            get { return (_streamParams.SignalType != StreamParamsHelper.SignalType.Live) ? null : _livePtz?.GetPresets(); }
        }

        /// <summary>
        /// Only the first frame of a batch is examined, although the whole batch is forwarded. Any
        /// exception, including one from an empty batch, is logged and swallowed, so the stream
        /// keeps running.
        /// </summary>
        protected override void OnStreamData(IEnumerable<VideoData> data)
        {
            try
            {
                VideoData videoData = data.First();
                ProcessSourceResolution(videoData);
                // The counter goes from 0 to 1 once and is never raised again here, so
                // OnFirstFrame runs only for the first batch.
                if (_framesReceived == 0)
                {
                    OnFirstFrame(videoData);
                    _framesReceived++;
                }

                // Empty when the frame is not transcoded.
                _lastFrameHardwareDecodingStatus = videoData.Transcoded != null ? videoData.Transcoded.HardwareDecodingStatus : string.Empty;

                if (TransportChannelStreamOutWrapper == null)
                {
                    Log.Instance.LogError("VideoChannelOut.OnVideoData, TransportChannelStreamOutWrapper is null");
                    return;
                }
                // The wrapper returns how many frames it dropped, and each one is reported to the
                // QoS tracker separately.
                int dropped = TransportChannelStreamOutWrapper.OnVideoData(data);
                for (var i = 0; i < dropped; i++)
                {
                    StreamQoSTracker.FrameDropped();
                }

                _pictureDumper.OnNewPicture(data);
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "VideoChannelOut.OnVideoData");
            }
        }

        /// <summary>
        /// Acts only on transcoded frames. A new ratio is compared with the stored one using the
        /// ratio's own accuracy, so tiny differences are ignored. Every transcoded frame is then
        /// stamped with the current source strides.
        /// </summary>
        private void ProcessSourceResolution(VideoData data)
        {
            if (data != null)
            {
                if (data.Transcoded != null)
                {
                    var aspect = new AspectRatio(data.Transcoded);
                    if (_aspect == null || Portable.Utilities.Math.Compare(aspect.Ratio, _aspect.Ratio, aspect.Accuracy) != 0)
                    {
                        _aspect = aspect;
                        // Only when no crop rectangle is set, stride Y is recalculated from stride
                        // X. For example, X = 1920 with a ratio of 1.6 gives Y = 1200.
                        if (_streamParams.SrcRect == new IntRect())
                        {
                            // for Hikvision with weird aspect ratio, set the _srcStrideX/Y to reflect about camera aspect
                            _streamParams.SrcStrideY = (int)System.Math.Round(_streamParams.SrcStrideX / aspect.Ratio);
                        }
                        // The stored thumbnail keeps its JPEG data and time but takes the new
                        // dimensions.
                        if (StreamParams.SignalType == StreamParamsHelper.SignalType.Live && !data.Transcoded.CroppingDefined)
                        {
                            // in case that hw decoding sets default cropping 
                            ThumbnailManager.Instance[_streamParams.CameraId] = new Thumbnail
                            {
                                JpegData = ThumbnailManager.Instance[_streamParams.CameraId].JpegData, 
                                Width = _streamParams.SrcStrideX,
                                Height = _streamParams.SrcStrideY,
                                Time = ThumbnailManager.Instance[_streamParams.CameraId].Time
                            };
                        }
                        Log.Instance.LogInformation("VideoChannelOut.ProcessSourceResolution, Source resolution changed to: {StrideX} x {StrideY}", _streamParams.SrcStrideX, _streamParams.SrcStrideY);
                    }
                    data.SourceWidth = _streamParams.SrcStrideX;
                    data.SourceHeight = _streamParams.SrcStrideY;
                }
            }
        }

        /// <summary>
        /// Runs only for live signals. The thumbnail is rebuilt when it has expired, or when it has
        /// no JPEG data and the frame is transcoded.
        /// </summary>
        private void OnFirstFrame(StreamData data)
        {
            VideoData videoData = data as VideoData;
            if (videoData != null && StreamParamsHelper.SignalType.Live == StreamParams.SignalType)
            {
                if (ThumbnailManager.Instance.HasExpired(_streamParams.CameraId) ||
                    (ThumbnailManager.Instance[_streamParams.CameraId].JpegData == null && data.StreamType == StreamParamsHelper.StreamType.Transcoded))
                {
                    // If another stream (other than Transcoded) was for the first frame, 
                    // the aspect ratio may not be the same, wrong thumbnail will be displayed.
                    if (videoData.Transcoded == null ||
                        !videoData.Transcoded.CroppingDefined) // if cropping is defined then HardwareDecoding cuts the image according to cropping, we do not have to do the job
                    {
                        // Non-transcoded first frames still store a thumbnail with dimensions and
                        // time, but no image data.
                        var thumbnail = new Thumbnail { Width = _streamParams.SrcStrideX, Height = _streamParams.SrcStrideY, Time = data.BeginTimeUtc };
                        if (data.StreamType == StreamParamsHelper.StreamType.Transcoded)
                        {
                            thumbnail.JpegData = ((RawData)data).Content;
                        }
                        ThumbnailManager.Instance[_streamParams.CameraId] = thumbnail;
                    }
                }
            }
        }

        /// <summary>
        /// Hooked into the transport wrapper in CreateTransportChannelWrapper, so each frame sent
        /// is counted.
        /// </summary>
        private void OnFrameSend()
        {
            StreamQoSTracker.FrameSent();
        }

        /// <summary>
        /// If the base call throws, the error is logged and the send hook is never attached.
        /// </summary>
        protected override void CreateTransportChannelWrapper(VideoParams streamParams, ChannelParams channelParams)
        {
            try
            {
                base.CreateTransportChannelWrapper(streamParams, channelParams);
                TransportChannelStreamOutWrapper.OnFrameSend = OnFrameSend;
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "VideoChannelOut.CreateTransportChannelWrapper");
            }
        }

        /// <summary>
        /// Only the first item is inspected. A carousel gets a CarouselLiveVideoSource that
        /// receives CreateRsChannel as its factory, and its interfaces are queried directly. Other
        /// kinds go through the base logic. Errors are logged, not rethrown.
        /// </summary>
        protected override void CheckCreateRsChannel(IEnumerable<Item> items, VideoParams streamParams, PlaybackParams playbackParams, IPlaybackController playbackController, VideoOS.Mobile.Portable.VideoChannel.Params.LoginParams loginParams)
        {
            try
            {
                Item citem = items.First();
                object iRsVideoSource = null;
                if (citem.FQID.Kind == CarouselsManager.CarouselKind)
                {
                    var carouselChannel = new CarouselLiveVideoSource(null, streamParams, playbackParams, playbackController, loginParams, citem, CreateRsChannel);
                    CarouselController = carouselChannel;
                    iRsVideoSource = carouselChannel;
                    QueryInterfaces(iRsVideoSource);
                }
                else
                {
                    base.CheckCreateRsChannel(items, streamParams, playbackParams, playbackController, loginParams);
                }

                //// Init pan tilt zoom
                if (streamParams.SignalType == StreamParamsHelper.SignalType.Live &&
                    citem.FQID.Kind == Kind.Camera)
                {
                    _livePtz = new PtzMoverHelper(citem);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "VideoChannelOut.CheckCreateRSChannel");
            }
        }

        /// <summary>
        /// Chooses the source from the signal type, then the stream type. Every other combination
        /// throws, including playback with a non-transcoded stream.
        /// </summary>
        protected override object CreateRsChannel(VideoParams streamParams, PlaybackParams playbackParams, IPlaybackController playbackController, VideoOS.Mobile.Portable.VideoChannel.Params.LoginParams loginParams, IEnumerable<Item> items)
        {
            object source = null;
            Item citem = items.First();

            switch (streamParams.SignalType)
            {
                case StreamParamsHelper.SignalType.Live:
                    
                    // Adaptive selection needs both the server feature flag and client support;
                    // otherwise the default stream is used.
                    var adaptiveStreamingType = ServerFeaturesFlags.AdaptiveStreamingEnabled() && loginParams.SupportsAdaptiveStreaming
                        ? AdaptiveStreaming.StreamSelectionType.AdaptiveToResolution
                        : AdaptiveStreaming.StreamSelectionType.DefaultStream;
                    switch (streamParams.StreamType)
                    {
                        case StreamParamsHelper.StreamType.Transcoded:
                            // The resampling flag passed to the source is the inverse of extended
                            // resampling.
                            source = new Mobile.VideoSource.JpegLiveVideoSource(citem, !loginParams.ExtendedResampling, streamParams)
                                {StreamSelectionParams = {StreamSelectionType = adaptiveStreamingType}};
                            break;
                        case StreamParamsHelper.StreamType.SourceH26X:
                            source = new SegmentedLiveSource(citem, streamParams)
                                {StreamSelectionParams = {StreamSelectionType = adaptiveStreamingType}};
                            break;
                        default:
                            throw new Exception("Wrong state of videoParams.SignalType in VideoChannelOut.CheckCreateRSChannel");
                    }
                    break;
                case StreamParamsHelper.SignalType.Playback:
                    DateTime startTime = PlaybackParamsExtensions.GetStartTimeDefaultValue(playbackParams);
                    var seekType = PlaybackParamsExtensions.GetSeekTypeDefaultValue(playbackParams);
                    var timeRange = PlaybackParamsExtensions.GetTimeRange(playbackParams);
                    if (streamParams.StreamType == StreamParamsHelper.StreamType.Transcoded)
                    {
                        // With a shared playback controller the source starts at the controller's
                        // current time and seeks to the previous frame. Without one, the start
                        // time, seek type and range come from the playback parameters.
                        if (playbackController != null)
                        {
                            // playback group - channel will init the seek
                            source = new JpegPlaybackVideoSourceCustom(citem, playbackController, !loginParams.ExtendedResampling, playbackController.GetPlaybackTime(), PlaybackParamsHelper.SeekType.FramePrevious);
                        }
                        else
                        {
                            source = new JpegPlaybackVideoSourceExt(citem, !loginParams.ExtendedResampling, startTime, seekType, timeRange);
                        }
                    }
                    else
                        throw new Exception("Wrong state of videoParams.SignalType in VideoChannelOut.CheckCreateRSChannel");
                    break;
                default:
                    throw new Exception("Wrong state of videoParams.StreamType in VideoChannelOut.CheckCreateRSChannel");
            }
            return source;
        }

        /// <summary>
        /// The destination size is pushed to the transcoder as custom data before base processing,
        /// and only when the update carries destination strides.
        /// </summary>
        private void ProcessNewStreamParamsInternal(VideoParams streamParams)
        {
            if (streamParams.CheckForMask(StreamParamsHelper.VideoParamMask.DstStrides) && _iRsTranscodedVideo != null)
            {
                var destSize = new JpegLiveCustomData
                {
                    DestHeight = streamParams.DestHeight,
                    DestWidth = streamParams.DestWidth,
                    ResamplingMantisa = (uint)(_supportExtendedRf ? 1000000 : (ulong)1)
                };
                _iRsTranscodedVideo.SetCustomData(destSize);
            }
            base.ProcessNewStreamParams(streamParams);
        }

        public override void ProcessNewStreamParams(VideoParams streamParams)
        {
            ProcessNewStreamParamsInternal(streamParams);
        }

        public override IPlaybackController PlaybackController => _iPlaybackController;

        StreamParams IParametrizedDataChannel<StreamParams>.StreamParams
        {
            get { return StreamParams; }
            // A value that is not VideoParams is stored as null through the as cast.
            set { StreamParams = value as VideoParams; }
        }

        /// <summary>
        /// The interface overload and the override both go through the same internal method.
        /// </summary>
        public void ProcessNewStreamParams(StreamParams streamParams)
        {
            ProcessNewStreamParamsInternal(streamParams as VideoParams);
        }
    }
}
