/*
 * Wraps a JPEG live source for one camera and exposes transcoding settings as setters that apply
 * to it. The base constructor calls the overridden CreateRsChannel, so _jpegLiveSource already
 * exists when this constructor body runs. Callers can wrap a batch of setter calls between
 * BeginParamsChange and EndParamsChange, which suspend and resume settings updates on the live
 * source. After CloseRsChannel clears the field, every setter does nothing and
 * StreamSelectionParams returns null.
 */
using VideoOS.Platform.Live;
using VideoOS.Platform.Util.AdaptiveStreaming;
using VideoData = VideoOS.Mobile.Portable.VideoChannel.VideoData;
using VideoParams = VideoOS.Mobile.Portable.VideoChannel.Params.VideoParams;

namespace VideoOS.Mobile.VideoSource
{
    public class JpegLiveVideoSource : LiveStreamSource<VideoData>, IRsTranscodedVideo, IAdaptiveStreamingVideo
    {
        JPEGLiveSource _jpegLiveSource;

        public JpegLiveVideoSource(VideoOS.Platform.Item camera, bool allowUpscaling, VideoParams videoParams)
            : base(camera)
        {
            // The field is non-null here only if CreateRsChannel, called from the base
            // constructor, created the JPEG source.
            if (_jpegLiveSource != null)
            {
                _jpegLiveSource.SetKeepAspectRatio(true, false);

                // Compression level is cast to int and goes through SetQuality, the same path
                // later quality changes use.
                SetQuality((int)videoParams.CompressionLvl);
                _jpegLiveSource.KeyFramesOnly = videoParams.KeyFramesOnly;
                _jpegLiveSource.AllowUpscaling = allowUpscaling;
            }
        }

        public override bool CreateRsChannel()
        {
            _jpegLiveSource = new JPEGLiveSource(Item);
            _jpegLiveSource.ConnectTimeout = LiveSourceConfiguration.Instance.ToolkitConnectTimeout;
            LiveSource = _jpegLiveSource;

            return LiveSource != null;
        }

        public override bool CloseRsChannel()
        {
            // Cleared before the base closes the channel, so setters called from now on are
            // skipped.
            _jpegLiveSource = null;
            return base.CloseRsChannel();
        }

        public void BeginParamsChange()
        {
            _jpegLiveSource?.SuspendSettingsUpdate();
        }

        public void SetWidthHeight(int width, int height)
        {
            if (_jpegLiveSource != null)
            {
                // Both dimensions are stored before the SetWidthHeight call that applies them
                // together.
                _jpegLiveSource.Width = width;
                _jpegLiveSource.Height = height;
                _jpegLiveSource.SetWidthHeight();
            }
        }


        public void SetCropping(double left, double top, double width, double height)
        {
            _jpegLiveSource?.SetCropRectangle(left, top, width, height);
        }

        public void SetQuality(int quality)
        {
            if (_jpegLiveSource != null)
            {
                _jpegLiveSource.Compression = quality;
            }
        }

        public void SetFPS(int fps)
        {
            if (_jpegLiveSource != null)
            {
                _jpegLiveSource.FPS = fps;
            }
        }

        public void SetCustomData(object data)
        {
            if (_jpegLiveSource != null)
            {
                _jpegLiveSource.CustomData = data;
            }
        }

        public void EndParamsChange()
        {
            _jpegLiveSource?.ResumeSettingsUpdate();
        }

        public IStreamSelectionParams StreamSelectionParams => _jpegLiveSource?.StreamSelectionParams;
    }
}
