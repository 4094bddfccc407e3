/*
 * A data channel that also exposes its footage parameters.
 */
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    public interface IFootageChannel : IDataChannel
    {
        FootageParams FootageParams { get; }
    }
}
