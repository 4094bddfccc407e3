/*
 * A traceable data channel typed by its stream parameters. The parameters can be set directly or
 * handed to ProcessNewStreamParams.
 */
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    public interface IParametrizedDataChannel<TParams> : ITraceableDataChannel 
        where TParams : StreamParams
    {
        TParams StreamParams { get; set; }

        void ProcessNewStreamParams(TParams streamParams);
    }
}
