using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker
{
    /// <summary>
    /// The QoS tracker of a video channel, as its channel's parameter setter asks it: whether the
    /// requested parameters are accepted, else the ones the tracker allows.
    /// </summary>
    internal class VideoQoSTracker : QoSTracker, IQoSTracker<VideoParams>
    {
        public VideoQoSTracker(VideoChannelOut trackedChannelOut, bool createEnabled, QoSTrackerParams parameters)
            : base(trackedChannelOut, createEnabled, parameters)
        {
        }

        public Tuple<bool, VideoParams> AcceptParameters(VideoParams newParams)
        {
            VideoParams revisedParams = null;
            var accepted = AcceptVideoParameters(newParams, ref revisedParams);
            return Tuple.Create(accepted, revisedParams);
        }
    }

    /// <summary>
    /// What a video channel's QoS tracker may do: apply the server's stream limits, downsample, and
    /// which resampling the client supports.
    /// </summary>
    internal class QoSTrackerParams
    {
        public bool ApplyLimitations { get; set; }

        public bool RequireDownsampling { get; set; }

        public ResamplingType ResamplingType { get; set; }

        public bool FullSizeImage { get; set; }
    }
}
