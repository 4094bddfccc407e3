/*
 * Quality tracker for one stream parameter type. It holds error flags and a quality mode, answers
 * new parameters with a bool and parameters pair, and is told of each sent and dropped frame.
 */
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker
{
    internal interface IQoSTracker<TParams> where TParams : StreamParams
    {
        VideoQoSTracker.ErrorFlagEnum ErrorFlag { get; set; }

        VideoQoSTracker.QualityModeEnum QualityMode { get; set; }

        System.Tuple<bool, TParams> AcceptParameters(TParams newParams);

        void FrameSent();

        void FrameDropped();
    }
}
