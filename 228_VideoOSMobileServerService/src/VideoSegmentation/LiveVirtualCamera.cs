using System;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Server.Service.VideoSource;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation
{
    internal class PlaylistEventArgs : EventArgs
    {
        public System.Collections.Generic.IEnumerable<VideoData> Playlist { get; set; }
        public VideoOS.Platform.Live.LiveStatusEventArgs StatusEventArgs { get; set; }
        public PlaylistEventArgs()
        {

        }
    }

    /// <summary>
    /// A virtual camera object supporting duplication
    /// </summary>
    internal class LiveVirtualCamera : VirtualCameraBase
    {
        private const string LiveSegmentLocationAlias = "Live";

        /// <summary>
        /// Live segments are capped at 20, the same limit playback uses.
        /// </summary>
        private readonly int MaxSegmentsQueueSize = 20;

        /// <summary>
        /// Subscribers to playlist events
        /// </summary>
        private EventHandler PlaylistEvent;

        /// <summary>
        /// A list of subscribers to playlist events
        /// </summary>
        private System.Collections.Generic.List<Guid> _playlistSources;

        /// <summary>
        /// Returns the number of playlist subscribers
        /// </summary>
        public int PlaylistCount
        {
            get
            {
                if (_playlistSources != null)
                    return _playlistSources.Count;
                return 0;
            }
        }

        public LiveVirtualCamera(VideoOS.Platform.Item camera) : base(camera)
        {
            Initialize();
        }

        protected override SegmenterBase CreateSegmenter(VideoOS.Platform.Item camera = null)
        {
            return new LiveSegmenter(camera, Segmenter.SegmentType.Gop, new Portable.VideoChannel.Params.VideoParams());
        }


        /// <summary>
        /// Initializes the instance
        /// </summary>
        private void Initialize()
        {
            SegmentTypeAlias = LiveSegmentLocationAlias;
            _playlistSources = new System.Collections.Generic.List<Guid>();
        }

        /// <summary>
        /// Removes a segment from the Segments list on overflow
        /// </summary>
        /// <param name="segment">The segment with metadata information</param>
        protected override void OnSegmentReady(VirtualSegment segment)
        {
            base.OnSegmentReady(segment);

            // Trims to the cap before LastSegment is set and subscribers are notified of the new
            // segment.
            if (Segments.Count >= MaxSegmentsQueueSize)
            {
                lock (Segments)
                {
                    Segments.RemoveAt(0);
                }
            }
            // Kept so subscribers attaching later immediately get a playlist for the latest
            // segment.
            LastSegment = segment;


            if (PlaylistEvent != null)
                PlaylistEvent(this, CreatePlaylistEventArgs(segment));
        }

        /// <summary>
        /// Notifications on segmentation errors
        /// </summary>
        /// <param name="faultCode">The fault code</param>
        protected override void OnSegmentationError(SegmentationFaultCode faultCode)
        {
            base.OnSegmentationError(faultCode);

            if (PlaylistEvent != null)
            {
                PlaylistEvent(this, CreatePlaylistEventArgs(faultCode));
                // Subscribers are notified first. A lost connection keeps the camera running, and
                // any other fault stops it, but only when there are subscribers.
                if (faultCode != SegmentationFaultCode.CameraConnLost)
                    Stop();
            }
        }

        protected override void CompleteSegmentInformation(ref SegmentInformation segmentInformation)
        {
            base.CompleteSegmentInformation(ref segmentInformation);

            // fake live playback time setting
            segmentInformation.Speed = 1.0;
            segmentInformation.Offset = 0.0;
        }

        /// <summary>
        /// Creates playlist event arguments for invocation on new segment
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        private PlaylistEventArgs CreatePlaylistEventArgs(VirtualSegment segment, uint errorCode = 0)
        {
            // Live status of the segment travels with the playlist; a null segment gives null
            // status.
            Platform.Live.LiveStatusEventArgs liveArgs = (segment != null) ? segment.LiveStatusEventArgs : null;
            return CreatePlaylistEventArgs(GeneratePlaylist(segment, errorCode), liveArgs);
        }

        /// <summary>
        /// Creates playlist event arguments for invocation on a segmentation fault
        /// </summary>
        /// <param name="fault"></param>
        /// <returns></returns>
        private PlaylistEventArgs CreatePlaylistEventArgs(SegmentationFaultCode fault)
        {
            switch(fault)
            {
                case SegmentationFaultCode.CameraConnLost:
                    var argc = new Platform.Live.LiveStatusEventArgs();
                    argc.ChangedStatusFlags = Platform.Live.StatusFlags.CameraConnectionLost;
                    argc.CurrentStatusFlags = Platform.Live.StatusFlags.CameraConnectionLost;
                    // Connection loss is reported as a status with no playlist, so clients can
                    // tell it from a normal segment.
                    return CreatePlaylistEventArgs(null, argc);
                default:
                    // Any other fault yields a null playlist with no status, since
                    // GeneratePlaylist returns null for a null segment.
                    return CreatePlaylistEventArgs((VirtualSegment) null, SegmentationErrorConstants.NonFatalError);
            }
        }

        /// <summary>
        /// Creates playlist event arguments for invocation on new segment ready
        /// </summary>
        /// <param name="playlist">The list of GOPs containing the current segment</param>
        /// <param name="liveArgs">The live events associated with the VirtualSegment</param>
        /// <returns>Playlist event arguments</returns>
        private PlaylistEventArgs CreatePlaylistEventArgs(System.Collections.Generic.IEnumerable<VideoData> playlist, VideoOS.Platform.Live.LiveStatusEventArgs liveArgs)
        {
            return new PlaylistEventArgs() { Playlist = playlist, StatusEventArgs = liveArgs };
        }

        /// <summary>
        /// Add a playlist channel to reflect request for a new stream
        /// </summary>
        /// <param name="videoId">The if of the request</param>
        private void AddPlaylistChannel(Guid videoId)
        {
            // Duplicate video ids are not added twice, so PlaylistCount counts distinct streams.
            // The check is outside the lock.
            if (!_playlistSources.Contains(videoId))
            {
                lock (_playlistSources)
                {
                    _playlistSources.Add(videoId);
                }
            }
        }

        /// <summary>
        /// Remove a playlist channel to reflect closing of a stream
        /// </summary>
        /// <param name="videoId">The id of the steam to close</param>
        private void RemovePlaylistChannel(Guid videoId)
        {
            lock (_playlistSources)
            {
                _playlistSources.Remove(videoId);
            }
        }

        /// <summary>
        /// Event attachment of new playlist subscriber to reflect new stream request
        /// </summary>
        /// <param name="subscriber">The subscriber to attach to event</param>
        public void AttachPlaylistSource(ref SegmentedLivePlaylistSource subscriber)
        {
            if (subscriber == null)
                return;

            // Sent before subscribing, so a new subscriber gets the current segment without
            // waiting for the next one.
            if(LastSegment != null)
                subscriber.PlaylistEventHandler(this, CreatePlaylistEventArgs(LastSegment));

            AddPlaylistChannel(subscriber.VideoId);
            PlaylistEvent += subscriber.PlaylistEventHandler;
        }

        /// <summary>
        /// Event detachment of playlist subscriber to reflect closing of event stream
        /// </summary>
        /// <param name="subscriber">The subscriber to detach from event</param>
        public void DetachPlaylistSource(ref SegmentedLivePlaylistSource subscriber)
        {
            // With no handlers attached the video id is not removed either, so PlaylistCount can
            // stay above zero.
            if (PlaylistEvent == null)
                return;

            RemovePlaylistChannel(subscriber.VideoId);
            PlaylistEvent -= subscriber.PlaylistEventHandler;
        }


        /// <summary>
        /// Get a segment by its name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public override VirtualSegment GetSegment(string name)
        {
            // Live segments are not consumed by a download; they stay until trimmed by the cap.
            // The search takes no lock.
            VirtualSegment virtualSegment = Segments.Find(x => x.FileName == name);
            return virtualSegment;
        }
    }
}
