/*
 * Drives segmented playback for one camera by stepping through recorded data in the direction
 * given by the playback speed. Setting the speed picks a mode of Forward, Reverse or Stop, updates
 * status flags and the playback camera, and queues a FrameNext or FramePrevious move; each segment
 * the playback camera reports as consumed queues the next move, so playback advances segment by
 * segment. Commands run under a lock on the segmented wrapper, which is told the command being
 * run. Successful seeks set Oldest or Newest, and failed steps stop the mode and fall back to
 * sequence steps or a database-start move.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform;
using VideoOS.Mobile.Windows.Log;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Platform.Data;
using VideoOS.Mobile.Server.Service.VideoSegmentation;
using VideoOS.Mobile.Server.Service.VideoSegmentation.Playback;
using PlaybackHelper = VideoOS.Mobile.Portable.VideoChannel.Params.PlaybackParamsHelper;
using PlaybackFlags = VideoOS.Mobile.Portable.VideoChannel.Params.PlaybackFlags;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    internal class SegmentedPlaybackVideoSource : SegmentedPlaybackVideoSourceBase, IPlaybackSpeed
    {
        /// <summary>
        /// The wrapper SegmentedPlaybackVideoSourceBase hands to its base; it serves as the command
        /// lock and receives the playback camera.
        /// </summary>
        private RawSegmentedVideoWrapper SegmentedVideoWrapper => VideoWrapper as RawSegmentedVideoWrapper;

        private double _speed;
        private double _prevSpeed;
        private readonly SequenceDbStartEndChecker _dbStartEndChecker;
        private bool _loggedOn;
        private bool _noNextPlaylistOnDownload;
        /// <summary>
        /// Mode text is compared against the literals Forward, Reverse and Stop in several methods,
        /// so they must stay spelled alike.
        /// </summary>
        private string _mode = "Stop";

        /// <summary>
        /// May be null when the segmentation server returns no camera for the item; every use in
        /// this class checks for null.
        /// </summary>
        private PlaybackVirtualCamera _playbackCamera;

        /// <summary>
        /// Becomes true only after Init, so seeks completed earlier leave the Oldest and Newest
        /// flags untouched.
        /// </summary>
        private bool _initialized = false;

        /// <summary>
        /// Uses first video source from item for video data
        /// </summary>
        /// <param name="item">Camera item</param>
        /// <param name="startTime"></param>
        /// <param name="seekType"></param>
        /// <param name="noNextPlaylistOnDownload"></param>
        public SegmentedPlaybackVideoSource(Item item, DateTime startTime, PlaybackParamsHelper.SeekType seekType = PlaybackParamsHelper.SeekType.Any, bool noNextPlaylistOnDownload = false) : base(item, startTime, seekType)
        {
            _noNextPlaylistOnDownload = noNextPlaylistOnDownload;
            _dbStartEndChecker = new SequenceDbStartEndChecker(item);

            // Get play back camera
            _playbackCamera = SegmentationServer.Instance.RequestPlaybackCamera(item);
            if (_playbackCamera != null)
            {
                // Each segment the camera reports as consumed calls back to queue the next frame
                // move.
                _playbackCamera.SegmentConsumed = OnSegmentConsumed;
            }

            // Set it to wrapper
            SegmentedVideoWrapper.PlaybackCamera = _playbackCamera;
            // SequencePrevious results pass through CheckPrevSequenceData before use; the table is
            // indexed by the seek type's integer value.
            CommandResultCorrectors[(int)PlaybackHelper.SeekType.SequencePrevious] = CheckPrevSequenceData;
        }

        public override void Init()
        {
            // Base setup runs first and the start/end checker next; _initialized is set last so
            // flag checks start only once both are ready.
            base.Init();
            _dbStartEndChecker.Init();
            _initialized = true;
        }

        /// <summary>
        /// Both getter and setter go through PlaybackSpeed, so assigning Speed runs the full mode
        /// switch.
        /// </summary>
        public override double Speed
        {
            get => PlaybackSpeed;
            set => PlaybackSpeed = value;
        }

        public override void Close()
        {
            base.Close();
            InternalClose();
        }

        private void InternalClose()
        {
            // The playback camera may be missing when none was available for the item.
            _playbackCamera?.Stop();
            _dbStartEndChecker.Close();
        }

        #region Playback Speed Members

        /// <summary>
        /// Example: 2.0 gives Forward, the Forward flag with ModeMask and ResetMask, and a
        /// FrameNext move; -1.0 gives Reverse and FramePrevious; 0 gives Stop with only ModeMask
        /// and no move. A move is queued on every assignment, even when the speed is unchanged.
        /// </summary>
        public double PlaybackSpeed
        {
            get { return _speed; }
            set
            {
                _speed = value;
                if (_playbackCamera != null)
                    _playbackCamera.Speed = value;
                if (value > 0)
                {
                    _mode = "Forward";
                    _playbackStatus.SetFlag(PlaybackFlags.Forward, PlaybackFlags.ModeMask | PlaybackFlags.ResetMask);
                }
                else if (value < 0)
                {
                    _mode = "Reverse";
                    _playbackStatus.SetFlag(PlaybackFlags.Backward, PlaybackFlags.ModeMask | PlaybackFlags.ResetMask);
                }
                else
                {
                    _mode = "Stop";
                    _playbackStatus.SetFlag(PlaybackFlags.Stop, PlaybackFlags.ModeMask);
                }

                GenerateNextSegment();
            }
        }

        /// <summary>
        /// The seek is queued rather than run here; the command records the speed in effect now.
        /// </summary>
        public override void GoToTime(DateTime time, PlaybackParamsHelper.SeekType type = PlaybackParamsHelper.SeekType.Any, Action<ErrorCodes> onCompleted = null)
        {
            EnqueuePlaybackCommand(new SegmentedPlaybackCommand() { Command = type, Time = time, OnDone = onCompleted, Speed = Speed });
        }

        public override void DatabaseMove(PlaybackParamsHelper.SeekType type, Action<ErrorCodes> onCompleted = null)
        {
            Action<ErrorCodes> useDone = onCompleted;

            // A SequenceNext request made while in Reverse is queued without the caller's
            // callback, so onCompleted is not passed on.
            if (type == PlaybackParamsHelper.SeekType.SequenceNext && _mode == "Reverse")
            {
                useDone = null;
            }
            var cmd = new SegmentedPlaybackCommand() { Command = type, OnDone = useDone, Speed = Speed };
            DatabaseMove(cmd);
        }



        #endregion

        #region PlaybackVideoSourceBase overrides

        protected override IEnumerable<VideoData> ExecuteCommand(PlaybackCommand command)
        {
            IEnumerable<VideoData> videoDatas;
            // Setting OriginalPlaybackCommand and running the base command under one lock keeps
            // another command on this wrapper from replacing it mid-run.
            lock (SegmentedVideoWrapper)
            {
                SegmentedVideoWrapper.OriginalPlaybackCommand = command;
                videoDatas = base.ExecuteCommand(command);
            }

            return videoDatas;
        }

        /// <summary>
        /// Drops a SequencePrevious result that did not move back in time, unless in Forward mode.
        /// Example: with CurrentTime 10:00:05, a first frame beginning at 10:00:05 or later yields
        /// null, while one at 10:00:02 is kept.
        /// </summary>
        private IEnumerable<VideoData> CheckPrevSequenceData(System.Collections.Generic.IEnumerable<VideoOS.Mobile.Portable.VideoChannel.VideoData> videoDatas)
        {
            if (videoDatas != null
                && videoDatas.Any()
                && _mode != "Forward"
                && videoDatas.First().BeginTimeUtc >= CurrentTime)
            {
                videoDatas = null;
            }

            return videoDatas;
        }
        #endregion

        private void GenerateNextSegment()
        {
            // Zero speed generates no move, which keeps Stop mode still.
            if (Speed == 0)
                return;
            try
            {
                if (_mode == "Reverse")
                {
                    // Each call queues a single frame step; the next comes from the
                    // segment-consumed callback or another speed change.
                    DatabaseMove(PlaybackHelper.SeekType.FramePrevious);
                }
                else if (_mode == "Forward")
                {
                    DatabaseMove(PlaybackHelper.SeekType.FrameNext);
                }
            }
            catch (Exception ex)
            {
                // On failure both logs are written, SafeInit is called, and listeners are told the
                // session status changed.
                Log.Error("SegmentedPlaybackVideoSource.GenerateNextSegment", ex.Message);
                EnvironmentManager.Instance.Log(true, "GenerateNextSegment", ex.Message);
                SafeInit();
                SessionStatusChanged?.Invoke(this, new EventArgs());
            }
        }

        public void OnSegmentConsumed()
        {
            // When set at construction, consumed segments never trigger the next move, so only
            // speed changes advance playback.
            if (_noNextPlaylistOnDownload)
            {
                return;
            }
            GenerateNextSegment();
        }

        /// <summary>
        /// Left empty: advancing comes from speed changes and consumed segments rather than work
        /// here.
        /// </summary>
        protected override void OnWorkerThread()
        {
        }

        protected override void OnSuccesssfullCommand(PlaybackCommand command)
        {
            switch (command.Command)
            {
                case PlaybackHelper.SeekType.DatabaseStart:
                    _playbackStatus.SetFlag(PlaybackFlags.Oldest, false);
                    break;
                case PlaybackHelper.SeekType.DatabaseEnd:
                    _playbackStatus.SetFlag(PlaybackFlags.Newest, false);
                    break;
                case PlaybackHelper.SeekType.Any:
                case PlaybackHelper.SeekType.TimeOrBefore:
                case PlaybackHelper.SeekType.TimeOrAfter:
                    // Time seeks compare the requested time with CurrentTime through the checker;
                    // if both start and end match, Oldest wins because the Newest branch is an
                    // else.
                    if (_initialized)
                    {
                        // Reuses the same ticks labelled as UTC without shifting them; a local
                        // 12:00 stays 12:00.
                        var time = new DateTime(command.Time.Ticks, DateTimeKind.Utc);
                        _dbStartEndChecker.CheckDbStartEnd(time, CurrentTime, out var isStart, out var isEnd);
                        _playbackStatus.ResetFlag(PlaybackFlags.ResetMask);
                        if (isStart)
                            _playbackStatus.SetFlag(PlaybackFlags.Oldest, true);
                        else if (isEnd)
                        {
                            _playbackStatus.SetFlag(PlaybackFlags.Newest, true);
                        }
                    }
                    break;
                default:
                    _playbackStatus.ResetFlag(PlaybackFlags.ResetMask);
                    break;
            };
        }

        protected override void OnFailedCommand(PlaybackCommand command)
        {
            // The mode is captured before being forced to Stop, since the fallbacks below depend
            // on the direction that was active.
            var mode = _mode;
            _mode = "Stop";
            // The field is written directly, bypassing the PlaybackSpeed setter, so no further
            // frame move is queued from here.
            _speed = 0;
            _playbackStatus.BeginChange();
            _playbackStatus.SetFlag(PlaybackFlags.Stop, PlaybackFlags.ModeMask);
            switch (command.Command)
            {
                case PlaybackHelper.SeekType.DatabaseStart:
                case PlaybackHelper.SeekType.DatabaseEnd:
                case PlaybackHelper.SeekType.Any:
                case PlaybackHelper.SeekType.TimeOrBefore:
                case PlaybackHelper.SeekType.TimeOrAfter:
                    _playbackStatus.SetFlag(PlaybackFlags.NoData, false);
                    break;
                case PlaybackHelper.SeekType.SequencePrevious:
                case PlaybackHelper.SeekType.FramePrevious:
                    // Example: in Reverse, a failed FramePrevious falls back to SequencePrevious;
                    // if that also fails, the mode is already Stop, so Oldest is set and
                    // DatabaseStart is queued.
                    if (command.Command == PlaybackHelper.SeekType.FramePrevious && mode == "Reverse")
                    {
                        DatabaseMove(PlaybackHelper.SeekType.SequencePrevious);
                        _playbackStatus.SetFlag(PlaybackFlags.Backward, false);
                    }
                    else
                    {
                        // oldest frame reached - no more data
                        _playbackStatus.SetFlag(PlaybackFlags.Oldest, false);
                        DatabaseMove(PlaybackHelper.SeekType.DatabaseStart);
                    }
                    break;
                case PlaybackHelper.SeekType.SequenceNext:
                case PlaybackHelper.SeekType.FrameNext:
                    // forward mode ended
                    if (command.Command == PlaybackHelper.SeekType.FrameNext && mode == "Forward")
                    {
                        // A failed FrameNext in Forward moves on to the next sequence; a failed
                        // SequenceNext, or FrameNext outside Forward, sets Newest instead.
                        DatabaseMove(PlaybackHelper.SeekType.SequenceNext);
                        _playbackStatus.SetFlag(PlaybackFlags.Forward, false);
                    }
                    else
                    {
                        _playbackStatus.SetFlag(PlaybackFlags.Newest, false);
                    }
                    break;
            };
            _playbackStatus.EndChange();
        }
    }
}
