/*
 * Raw (untranscoded) live video stream for one camera, built on the shared live stream base.
 */
using VideoOS.Platform.Live;
using VideoOS.Platform.Util.AdaptiveStreaming;
using VideoData = VideoOS.Mobile.Portable.VideoChannel.VideoData;

namespace VideoOS.Mobile.VideoSource
{
    public class RawLiveVideoSource : LiveStreamSource<VideoData>, IAdaptiveStreamingVideo
    {
        RawLiveSource _rawLiveSource;

        public RawLiveVideoSource(VideoOS.Platform.Item camera, bool singleFrameQueue = true, bool sendInitialImage = false)
            : base(camera)
        {
            // _rawLiveSource was assigned by CreateRsChannel, which the base constructor called
            // before this body runs.
            _rawLiveSource.SingleFrameQueue = singleFrameQueue;
            _rawLiveSource.SendInitialImage = sendInitialImage;
        }
        public override bool CreateRsChannel()
        {
            _rawLiveSource = new RawLiveSource(Item);
            _rawLiveSource.ConnectTimeout = LiveSourceConfiguration.Instance.ToolkitConnectTimeout;
            LiveSource = _rawLiveSource;

            return LiveSource != null;
        }

        public override bool CloseRsChannel()
        {
            // Cleared before the base closes the channel, so StreamSelectionParams returns null
            // afterwards.
            _rawLiveSource = null;
            return base.CloseRsChannel();
        }

        public IStreamSelectionParams StreamSelectionParams => _rawLiveSource?.StreamSelectionParams;
    }
}
