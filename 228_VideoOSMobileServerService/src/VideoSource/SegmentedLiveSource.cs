/*
 * Presents a camera's live segmenter as a stream source, forwarding the segments and status events
 * it raises to the OnData, OnEvent and OnFail callbacks. InitRsChannel must run before Start so
 * the segmenter's events are wired to this object. Stop and CloseRsChannel stop the segmenter and
 * drop the reference to it.
 */
using VideoOS.Mobile.VideoSource;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.VideoSegmentation;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.Platform.Util.AdaptiveStreaming;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    internal class SegmentedLiveSource : IRsStream<VideoData>, IAdaptiveStreamingVideo
    {
        private LiveSegmenter _liveSegmenter;
        private VideoParams _videoParams;
        public Item Camera { get; }

        public SegmentedLiveSource(Item camera, VideoParams videoParams)
        {
            Camera = camera;
            _videoParams = videoParams;
            // The segmenter is built with minimal-delay segmentation and the caller's video
            // parameters, but it produces nothing until Start.
            _liveSegmenter = new LiveSegmenter(Camera, Segmenter.SegmentType.MinimalDelay, _videoParams);
        }

        private void OnSegmentationError(SegmenterErrorCode error)
        {
            OnFail?.Invoke(new SegmentedFailEventArgs() {ErrorCode = error});
        }
        
        /// <summary>
        /// A notification may carry a segment, a status, both or neither; each non-null part goes
        /// to its own callback, with the segment wrapped in a one-element array.
        /// </summary>
        private void OnSegmentReady(VideoData segment, LiveStatusEventArgs eventArgs)
        {
            if (segment != null)
            {
                OnData?.Invoke(new[] { segment });
            }

            if (eventArgs != null)
            {
                OnEvent?.Invoke(eventArgs);
            }
        }

        #region IVideoSource Standard Methods
        /// <summary>
        /// Nothing to create here, since the segmenter already exists from the constructor.
        /// </summary>
        public bool CreateRsChannel()
        {
            return true;
        }

        public bool InitRsChannel()
        {
            _liveSegmenter.OnSegmentReady += OnSegmentReady;
            _liveSegmenter.OnSegmentationError += OnSegmentationError;
            return true;
        }

        public bool CloseRsChannel()
        {
            Stop();
            return true;
        }
        
        // Event - triggered when new data is received
        public OnStreamData<VideoData> OnData { get; set; }

        public Mobile.VideoSource.OnEventData OnEvent { get; set; }
        public Mobile.VideoSource.OnFailCallback OnFail { get; set; }

        #endregion IVideoSource Standard Methods

        #region IVideoSource Other Methods
        public bool IsPaused { get; set; }

        public void Start()
        {
            _liveSegmenter.Start();
        }

        public void Stop()
        {
            _liveSegmenter?.Stop();
            // Clearing the reference makes a second Stop, such as CloseRsChannel after Stop, do
            // nothing.
            _liveSegmenter = null;
        }

        public ConnectionQuality GetInputConnectionQuality()
        {
            // Returns fixed values of 1 for bandwidth and frame rate rather than measuring the
            // input.
            return new ConnectionQuality() { BandwidthInKB = 1, FPSInTausents = 1 };
        }

        public IStreamSelectionParams StreamSelectionParams => _liveSegmenter.StreamSelectionParams;
        #endregion IVideoSource Other Methods
    }
}
