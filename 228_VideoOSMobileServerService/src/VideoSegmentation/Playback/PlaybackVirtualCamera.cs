using System;
using System.Collections.Generic;
using VideoOS.Mobile.Server.Service.VideoSource;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation.Playback
{
    /// <summary>
    /// A virtual camera that provides access to segments (each one having a sequence - a segment can consist of multiples sequences
    /// of GOPs (which are sequences of I, P or B frames) from the MobileServers video playback buffer.
    /// </summary>
    internal class PlaybackVirtualCamera : VirtualCameraBase
    {
        /// <summary>
        /// Used as SegmentTypeAlias, which CompleteSegmentInformation copies onto every segment
        /// this camera produces.
        /// </summary>
        private const string PlaybackSegmentLocationAlias = "Playback";
        /// <summary>
        /// Consumed segments kept for repeat downloads; once a sixth is stored the oldest is
        /// dropped.
        /// </summary>
        private const int MaxDownloadedSegments = 5;

        /// <summary>
        /// Access the playback segmenter as a specialized Segmenter as opposed to the more generic base class
        /// </summary>
        private PlaybackSegmenter Segmenter
        {
            // Null if _segmenter was not created by CreateSegmenter here; CreatePlaybackSegment
            // would then throw and be logged.
            get { return _segmenter as PlaybackSegmenter; }
        }

        /// <summary>
        /// Store a list of recently-accessed segments that have been removed from the segment list
        /// to be able for the client to make a second HTTP attempt too download a segment 
        /// even when it has been consumed or removed from the segment list
        /// </summary>
        private List<VirtualSegment> _downloadedSegments;

        /// <summary>
        /// Set to null in Initialize and not read in this class; LastSegment in the base class is a
        /// separate field.
        /// </summary>
        private VirtualSegment _lastSegment;

        /// <summary>
        /// Set by OnSegmentationError and passed to the next playlist generated for a failed
        /// segment, then reset to 0.
        /// </summary>
        private uint _lastError;


        public double Speed { get; set; }
        public Guid Id { get { return CameraId; } }

        /// <summary>
        /// Runs after the base constructor, so the segmenter and its event handlers already exist
        /// when these fields are set.
        /// </summary>
        private void Initialize()
        {
            Speed = 0;
            // Each playback camera gets a fresh Guid, so several playback sessions for the same
            // physical camera get separate Ids.
            CameraId = Guid.NewGuid();
            SegmentTypeAlias = PlaybackSegmentLocationAlias;
            _downloadedSegments = new List<VirtualSegment>();
            _lastSegment = null;
        }

        /// <summary>
        /// The base constructor calls CreateSegmenter before Initialize runs here, so
        /// CreateSegmenter must not rely on fields set in Initialize.
        /// </summary>
        public PlaybackVirtualCamera(VideoOS.Platform.Item camera)
            : base(camera)
        {
            Initialize();
        }

        /// <summary>
        /// Creates a playback segmenter
        /// </summary>
        /// <param name="camera"></param>
        /// <returns></returns>
        protected override SegmenterBase CreateSegmenter(VideoOS.Platform.Item camera = null)
        {
            // The camera argument is ignored; a playback segmenter is fed GOPs directly through
            // CreatePlaybackSegment.
            return new PlaybackSegmenter();
        }

        /// <summary>
        /// Removes the oldest segment if the Segments list has reached capacity 
        /// </summary>
        /// <param name="segment"></param>
        protected override void OnSegmentReady(VirtualSegment segment)
        {
            base.OnSegmentReady(segment);

            // Caps the list at 20 after adding; the count check is outside the lock, so it
            // compares against a value that may change before the removal.
            if (Segments.Count >= 20)
            {
                lock (Segments)
                {
                    Segments.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Get a segment by its name. Segments are removed after access.
        /// When this happens they are stored in a _downloadedSegments list to give the client a second chance to
        /// get a given segment
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public override VirtualSegment GetSegment(string name)
        {
            VirtualSegment virtualSegment;

            // Search under the lock because OnSegmentReady and OnSegmentConsumed change the list.
            lock (Segments)
            {
                virtualSegment = Segments.Find(x => x.FileName == name);
            }

            // Not in the live list: fall back to the last five consumed segments so a repeated
            // HTTP request still succeeds. Such a hit does not fire SegmentConsumed again.
            if (virtualSegment == null)
            {
                // check it out of recently downloaded
                VirtualSegment segment = _downloadedSegments.Find(x => x.FileName.Equals(name));
                return segment;
            }

            // A first successful lookup consumes the segment: it moves to the retry pool and
            // SegmentConsumed fires.
            OnSegmentConsumed(virtualSegment);

            return virtualSegment;

        }

        /// <summary>
        /// Stores a segment in a pool to await zero, one or two additional download attempts
        /// At the end of its life it is removed forever
        /// </summary>
        /// <param name="segment"></param>
        private void StoreForSecondaryDownloadAttempts(VirtualSegment segment)
        {
            _downloadedSegments.Add(segment);

            // Keeps at most MaxDownloadedSegments entries; with 5 stored, adding a sixth evicts
            // the oldest.
            if (_downloadedSegments.Count > MaxDownloadedSegments)
            {
                _downloadedSegments.RemoveAt(0);
            }
        }

        /// <summary>
        /// Removes a segment when it has been accessed and a SegmentConsume event is sent
        /// </summary>
        /// <param name="segment"></param>
        protected void OnSegmentConsumed(VirtualSegment segment)
        {
            // An empty segment list means there is nothing to remove, so nothing is added to the
            // retry pool either.
            if (segment == null || Segments.Count < 1)
                return;

            bool itWorked = false;
            lock (Segments)
            {
                // Stored before removal and under the same lock, so a concurrent GetSegment always
                // finds the segment in one of the two lists.
                StoreForSecondaryDownloadAttempts(segment);
                itWorked = Segments.Remove(segment);
            }

            // Fires only if this call actually removed the segment, so a segment already gone from
            // the list raises no second event.
            if (itWorked && SegmentConsumed != null)
                SegmentConsumed();
        }

        /// <summary>
        /// get the offset of the nearest frame to the target time. This is used for hit and miss seeking
        /// </summary>
        /// <param name="segmentInformation"></param>
        /// <param name="targetDateTime"></param>
        /// <returns></returns>
        private double GetNearestFrameOffset(SegmentInformation segmentInformation, DateTime? targetDateTime)
        {
            // With no target time the offset is 0 seconds rather than the first frame offset.
            if (!targetDateTime.HasValue)
                return 0;
            var firstFrameUtcTime = segmentInformation.FirstFrameUTC;
            var lastFrameUtcTime = segmentInformation.FirstFrameUTC.AddSeconds(segmentInformation.Duration);

            // A target before the segment clamps to the first frame, and a target after its end
            // clamps to the last frame.
            if (targetDateTime < firstFrameUtcTime)
                return segmentInformation.FrameOffsets[0];

            if (targetDateTime > lastFrameUtcTime)
                return segmentInformation.FrameOffsets[segmentInformation.FrameOffsets.Length - 1];

            // Target offset in seconds from the first frame, matching the units of FrameOffsets.
            var targetFrameOffset = (targetDateTime.Value - firstFrameUtcTime).TotalSeconds;
            var closestFrameOffset = segmentInformation.FrameOffsets[0];

            foreach (double frameOffset in segmentInformation.FrameOffsets)
            {
                var currentFrameOffset = (double)frameOffset;
                // Walks the offsets in order and stops as soon as a frame is farther from the
                // target than the current best. Example: offsets 0, 1, 2 and a target of 1.2 give
                // 1.
                if (Math.Abs(targetFrameOffset - currentFrameOffset) > (targetFrameOffset - closestFrameOffset))
                    break;
                closestFrameOffset = currentFrameOffset;
            }

            return closestFrameOffset;
        }



        /// <summary>
        /// calculates the offset for the video segment based on the SeekType and the speed
        /// </summary>
        /// <param name="segmentInformation"></param>
        /// <returns></returns>
        private double CalculateOffset(SegmentInformation segmentInformation)
        {
            // Assumes FrameOffsets is non-empty; an empty array throws here and is caught in
            // CreatePlaybackSegment.
            var lastFrameOffset = segmentInformation.FrameOffsets[segmentInformation.FrameOffsets.Length - 1];

            var seekMode = segmentInformation.Command;
            var targetDateTime = segmentInformation.TargetDateTime;
            var speed = segmentInformation.Speed;

            // A PlaybackStart command with a nonzero speed is treated as a start in the direction
            // of the speed sign. At speed 0 it falls to the default, the first frame.
            if (seekMode == PlaybackParamsHelper.SeekType.PlaybackStart && speed != 0)
            {
                seekMode = speed > 0 ?
                    PlaybackParamsHelper.SeekType.StartStream :
                    PlaybackParamsHelper.SeekType.StartReverseStream;
            }

            switch (seekMode)
            {
                // Forward movement starts at the first frame of the segment.
                case PlaybackParamsHelper.SeekType.SeekAfter:
                case PlaybackParamsHelper.SeekType.StartStream:
                    return segmentInformation.FrameOffsets[0];

                // Backward movement starts at the last frame, so reverse playback runs toward
                // earlier frames.
                case PlaybackParamsHelper.SeekType.SeekBefore:
                case PlaybackParamsHelper.SeekType.StartReverseStream:
                    return lastFrameOffset;

                case PlaybackParamsHelper.SeekType.SeekClosest:
                    return GetNearestFrameOffset(segmentInformation, targetDateTime);

                default:
                    break;
            }

            return segmentInformation.FrameOffsets[0];
        }

        protected override void OnSegmentationError(SegmentationFaultCode faultCode)
        {
            base.OnSegmentationError(faultCode);

            // Only the error code is recorded here; the fault itself is reported in the next
            // failed CreatePlaybackSegment playlist.
            _lastError = SegmentationErrorConstants.NonFatalError;
        }

        /// <summary>
        /// Raised on the thread that consumes a segment, after the Segments lock has been released.
        /// </summary>
        public Action SegmentConsumed { get; set; }

        /// <summary>
        /// Returns null and a playlist built from the last error when no segment is produced. Any
        /// exception returns null with a null playlist.
        /// </summary>
        public VirtualSegment CreatePlaybackSegment(IEnumerable<VideoData> gopList, PlaybackCommand command, out IEnumerable<VideoData> playlist)
        {
            playlist = null;
            try
            {
                var playbackSeg = Segmenter.CreatePlaybackSegment(gopList);
                if (playbackSeg == null)
                {
                    // GeneratePlaylist returns null for a null segment, so the playlist here is
                    // always null.
                    playlist = GeneratePlaylist(null, _lastError);
                    _lastError = 0;
                    return null;
                }
                if (command != null)
                {
                    var segmentedPlaybackCommand = command as SegmentedPlaybackCommand;

                    // Speed from a SegmentedPlaybackCommand wins; otherwise the camera-wide Speed
                    // is used.
                    playbackSeg.SegmentInformation.Speed = segmentedPlaybackCommand != null
                        ? segmentedPlaybackCommand.Speed
                        : Speed;

                    playbackSeg.SegmentInformation.Command = command.Command;

                    playbackSeg.SegmentInformation.TargetDateTime = command.Time;
                    // Must follow setting Speed, Command and TargetDateTime, because
                    // CalculateOffset reads all three.
                    playbackSeg.SegmentInformation.Offset = CalculateOffset(playbackSeg.SegmentInformation);
                }
                // The playlist is built before the segment is added, so the segment is not
                // downloadable until its information is complete.
                playlist = GeneratePlaylist(playbackSeg);
                OnSegmentReady(playbackSeg);

                return playbackSeg;
            }
            catch (Exception ex)
            {
                VideoOS.Mobile.Windows.Log.Log.Debug("PlaybackVirtualCamera.CreatePlaybackSegment", String.Format("ERROR generating segment. Message: {0}", ex.Message));
            }
            return null;
        }

        public override void Stop()
        {
            base.Stop();
            // The retry pool is cleared so consumed segments can no longer be fetched after
            // stopping.
            _downloadedSegments.Clear();
        }
    }
}
