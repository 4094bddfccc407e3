using System.Linq;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    /// <summary>
    /// What the quality tracker and the pause/resume commands ask of a video channel: its video
    /// parameters, the user and camera it serves, its transport's pause and queue size.
    /// </summary>
    public partial class VideoChannelOut
    {
        private readonly UserContext _userContext;

        public VideoParams VideoParams
        {
            get { return StreamParams; }
            set { StreamParams = value; }
        }

        public string UserName => _userContext?.LoginSettings?.FirstOrDefault()?.UserName ?? string.Empty;

        public string CameraName => SourceName;

        public bool IsPaused
        {
            get { return TransportChannelStreamOutWrapper?.IsPaused == true; }
            set
            {
                if (TransportChannelStreamOutWrapper != null)
                    TransportChannelStreamOutWrapper.IsPaused = value;
            }
        }

        public void InflateQueueSize()
        {
            TransportChannelStreamOutWrapper?.InflateQueueSize();
        }

        public void DeflateQueueSize()
        {
            TransportChannelStreamOutWrapper?.DeflateQueueSize();
        }
    }
}
