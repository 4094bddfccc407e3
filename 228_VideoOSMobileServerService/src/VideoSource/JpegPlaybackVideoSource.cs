/*
 * Turns a camera's recordings into JPEG frames for playback, each time a video channel asks for a
 * frame. JpegVideoWrapper forwards each seek to the platform JPEG source and packs the result as
 * one transcoded VideoData. JpegPlaybackVideoSourceBase builds that wrapper and passes the
 * channel's size, cropping and quality to the source, batching them between BeginParamsChange and
 * EndParamsChange. JpegPlaybackVideoSourceExt plays at a client speed: its worker thread asks for
 * the next or previous frame once the frame is due, and ShowVideoData sets the next due time from
 * the gap between recorded frames. JpegPlaybackVideoSourceCustom instead seeks to whatever time a
 * shared playback controller reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities.Rects;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.VideoChannel;
using VideoOS.Mobile.Server.Service.VideoSource.Controllers;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoData = VideoOS.Mobile.Portable.VideoChannel.VideoData;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    /// <summary>
    /// Playback of a camera's recordings as JPEG frames through the platform's JPEG video source.
    /// </summary>
    internal class JpegVideoWrapper : IVideoWrapper
    {
        private readonly JPEGVideoSource _jpegVideoSource;

        public JpegVideoWrapper(Item item)
        {
            _jpegVideoSource = new JPEGVideoSource(item);
        }

        public VideoOS.Platform.Data.VideoSource VideoSource => _jpegVideoSource;

        /// <summary>
        /// Returns null when the platform gave no JPEGData, which covers a seek that found nothing.
        /// Otherwise it returns exactly one frame. Begin and end time are both the frame's own
        /// time, and each frame is marked as a key frame because a JPEG is a complete image on its
        /// own.
        /// </summary>
        private static IEnumerable<VideoData> GetData(object data)
        {
            var jpeg = data as JPEGData;
            if (jpeg == null)
                return null;
            return new[]
            {
                new VideoData
                {
                    BeginTimeUtc = jpeg.DateTime,
                    EndTimeUtc = jpeg.DateTime,
                    PrevTimeUtc = jpeg.PreviousDateTime,
                    Content = jpeg.Bytes,
                    StreamType = StreamParamsHelper.StreamType.Transcoded,
                    ContainsKeyFrame = true,
                    Transcoded = new TranscodedVideoData
                    {
                        Width = jpeg.Width,
                        Height = jpeg.Height,
                        CroppingDefined = jpeg.CroppingDefined,
                        CroppingRectangle = new FloatRectExt(jpeg.CropX, jpeg.CropY, jpeg.CropWidth, jpeg.CropHeight, 0),
                        HardwareDecodingStatus = jpeg.HardwareDecodingStatus,
                        CustomData = jpeg.CustomData
                    }
                }
            };
        }

        public IEnumerable<VideoData> Get(DateTime dateTime) => GetData(_jpegVideoSource.Get(dateTime));

        public IEnumerable<VideoData> GetAtOrBefore(DateTime dateTime) => GetData(_jpegVideoSource.GetAtOrBefore(dateTime));

        public IEnumerable<VideoData> GetNearest(DateTime dateTime) => GetData(_jpegVideoSource.GetNearest(dateTime));

        /// <summary>The first frame after the time.</summary>
        public IEnumerable<VideoData> GetNext(DateTime dateTime) =>
            GetData(_jpegVideoSource.Get(dateTime.AddTicks(1), TimeSpan.MaxValue, 1)?.FirstOrDefault());

        /// <summary>The last frame before the time.</summary>
        public IEnumerable<VideoData> GetPrevious(DateTime dateTime) => GetData(_jpegVideoSource.GetAtOrBefore(dateTime.AddTicks(-1)));

        public IEnumerable<VideoData> GetBegin() => GetData(_jpegVideoSource.GetBegin());

        public IEnumerable<VideoData> GetEnd() => GetData(_jpegVideoSource.GetEnd());

        /// <summary>
        /// These parameterless moves take no time, so each step is made from wherever the wrapped
        /// JPEGVideoSource currently stands.
        /// </summary>
        public IEnumerable<VideoData> GetPrevious() => GetData(_jpegVideoSource.GetPrevious());

        public IEnumerable<VideoData> GetNext() => GetData(_jpegVideoSource.GetNext());

        public IEnumerable<VideoData> GetPreviousSequence() => GetData(_jpegVideoSource.GetPreviousSequence());

        public IEnumerable<VideoData> GetNextSequence() => GetData(_jpegVideoSource.GetNextSequence());
    }

    /// <summary>
    /// JPEG VideoSource for Playback: goes to the recordings as commanded, with the size, cropping
    /// and quality the channel sets.
    /// </summary>
    internal class JpegPlaybackVideoSourceBase : PlaybackVideoSourceBase<JPEGVideoSource>, IRsTranscodedVideo
    {
        /// <summary>
        /// The JpegVideoWrapper is handed to the base class. The base then reaches the same
        /// JPEGVideoSource through PlaybackVideoSource, which is where the constructor sets
        /// upscaling and aspect-ratio handling.
        /// </summary>
        public JpegPlaybackVideoSourceBase(Item camera, bool allowUpscaling, DateTime startTime, PlaybackParamsHelper.SeekType seekType)
            : base(new JpegVideoWrapper(camera), startTime, seekType)
        {
            PlaybackVideoSource.AllowUpscaling = allowUpscaling;
            PlaybackVideoSource.SetKeepAspectRatio(true, false);
        }

        #region IRsTranscodedVideo implementation

        /// <summary>
        /// Starts a batch of settings; it must be paired with EndParamsChange, or the source stays
        /// suspended and the later size, crop and quality changes are not applied.
        /// </summary>
        public void BeginParamsChange()
        {
            PlaybackVideoSource.SuspendSettingsUpdate();
        }

        /// <summary>
        /// The two properties only store the size. The parameterless SetWidthHeight call afterwards
        /// is what applies them to the source.
        /// </summary>
        public void SetWidthHeight(int width, int height)
        {
            PlaybackVideoSource.Width = width;
            PlaybackVideoSource.Height = height;
            PlaybackVideoSource.SetWidthHeight();
        }

        public void SetCropping(double left, double top, double width, double height)
        {
            PlaybackVideoSource.SetCropRectangle(left, top, width, height);
        }

        /// <summary>
        /// The channel's quality value is passed on unchanged as the source's Compression.
        /// </summary>
        public void SetQuality(int quality)
        {
            PlaybackVideoSource.Compression = quality;
        }

        /// <summary>
        /// Playback frames come as the playback moves (its speed or commands), not at a frame rate.
        /// </summary>
        public void SetFPS(int fps)
        {
        }

        public void SetCustomData(object data)
        {
            PlaybackVideoSource.CustomData = data;
        }

        public void EndParamsChange()
        {
            PlaybackVideoSource.ResumeSettingsUpdate();
        }

        #endregion
    }

    /// <summary>
    /// JPEG playback that plays at the client's speed (forward or backward, frame by frame with the
    /// recording's own gaps divided by the speed) and stops at the end of the recordings or outside
    /// the requested time range.
    /// </summary>
    internal class JpegPlaybackVideoSourceExt : JpegPlaybackVideoSourceBase, IPlaybackSpeed
    {
        /// <summary>
        /// Caps the wait between two frames at one second of recording time, before it is divided
        /// by the speed, so long pauses in a recording do not stall playback.
        /// </summary>
        private static readonly TimeSpan MaxFrameGap = TimeSpan.FromSeconds(1);
        private readonly TimeRange _timeRange;
        private double _speed;
        /// <summary>
        /// DateTime.MaxValue means no frame is pending, so the worker thread does nothing until
        /// Speed or ShowVideoData sets a real time.
        /// </summary>
        private DateTime _nextFrameDueUtc = DateTime.MaxValue;
        /// <summary>
        /// DateTime.MinValue means no frame has been shown yet, so the first frame gets a zero gap.
        /// </summary>
        private DateTime _lastFrameTime = DateTime.MinValue;

        public JpegPlaybackVideoSourceExt(Item item, bool allowUpscaling, DateTime startTime, PlaybackParamsHelper.SeekType seekType, TimeRange timeRange = null)
            : base(item, allowUpscaling, startTime, seekType)
        {
            _timeRange = timeRange;
        }

        public override double Speed
        {
            get { return _speed; }
            set
            {
                _speed = value;
                // Any speed other than zero makes a frame due at once; zero parks the worker. The
                // matching direction flag replaces only the bits under ModeMask in the playback
                // status.
                _nextFrameDueUtc = value != 0 ? DateTime.UtcNow : DateTime.MaxValue;
                _playbackStatus.SetFlag(value > 0 ? PlaybackFlags.Forward : value < 0 ? PlaybackFlags.Backward : PlaybackFlags.Stop, PlaybackFlags.ModeMask);
            }
        }

        /// <summary>
        /// IPlaybackSpeed view of Speed; reading or setting it goes through the same setter, with
        /// the same scheduling.
        /// </summary>
        public double PlaybackSpeed
        {
            get { return Speed; }
            set { Speed = value; }
        }

        /// <summary>
        /// Does nothing while stopped or before the due time. The due time is set to MaxValue
        /// before the move, so only one move is asked for per frame. The next due time comes back
        /// through ShowVideoData, or the playback stops through OnFailedCommand.
        /// </summary>
        protected override void OnWorkerThread()
        {
            if (_speed == 0 || DateTime.UtcNow < _nextFrameDueUtc)
                return;
            _nextFrameDueUtc = DateTime.MaxValue;
            DatabaseMove(_speed > 0 ? PlaybackParamsHelper.SeekType.FrameNext : PlaybackParamsHelper.SeekType.FramePrevious);
        }

        protected override void ShowVideoData(IEnumerable<VideoData> videoDatas)
        {
            // Frames outside the requested range stop playback without being shown. Without a
            // range, every frame is shown.
            var time = videoDatas?.FirstOrDefault()?.BeginTimeUtc;
            if (time.HasValue && _timeRange != null && (time.Value < _timeRange.Begin || time.Value > _timeRange.End))
            {
                Speed = 0;
                return;
            }
            base.ShowVideoData(videoDatas);
            if (time.HasValue)
            {
                // Duration() makes the gap positive when playing backward. Example: frames 200 ms
                // apart at speed 2 give a wait of 100 ms. A 5 s gap is first capped to 1 s, so at
                // speed -0.5 it gives a wait of 2 s.
                var gap = _lastFrameTime == DateTime.MinValue ? TimeSpan.Zero : (time.Value - _lastFrameTime).Duration();
                if (gap > MaxFrameGap)
                    gap = MaxFrameGap;
                _lastFrameTime = time.Value;
                // If Speed became 0 in the meantime, the due time stays at MaxValue and no further
                // frame is requested.
                if (_speed != 0)
                    _nextFrameDueUtc = DateTime.UtcNow + TimeSpan.FromTicks((long)(gap.Ticks / Math.Abs(_speed)));
            }
        }

        protected override void OnFailedCommand(PlaybackCommand command)
        {
            // No frame further in the playing direction: the playback stops there.
            if (command.Command == PlaybackParamsHelper.SeekType.FrameNext || command.Command == PlaybackParamsHelper.SeekType.FramePrevious)
                Speed = 0;
        }
    }

    /// <summary>
    /// JPEG playback in a playback group: shows the frame at the time the group's controller is at.
    /// </summary>
    internal class JpegPlaybackVideoSourceCustom : JpegPlaybackVideoSourceBase
    {
        /// <summary>
        /// The group's shared controller; this source only follows the times it reports.
        /// </summary>
        private readonly IPlaybackController _playbackController;
        /// <summary>
        /// Identifies this source's registration with the controller, so Close can remove it.
        /// </summary>
        private Guid _clientId;

        public JpegPlaybackVideoSourceCustom(Item item, IPlaybackController playbackController, bool allowUpscaling, DateTime startTime, PlaybackParamsHelper.SeekType seekType)
            : base(item, allowUpscaling, startTime, seekType)
        {
            _playbackController = playbackController;
        }

        public override void Init()
        {
            base.Init();
            // Each time the controller reports is shown as the frame at or before that time; the
            // state callback and the reset flag are not used. The client is registered after
            // base.Init, so the source is ready before the first time arrives.
            _clientId = _playbackController.RegisterClient(state => { }, (utcTime, reset) => GoToTime(utcTime, PlaybackParamsHelper.SeekType.TimeOrBefore), clientProvidesFeedback: false);
        }

        public override void Close()
        {
            // Unregisters before closing, so the controller stops calling GoToTime on a closed
            // source.
            _playbackController.UnregisterClient(_clientId);
            base.Close();
        }
    }
}
