/*
 * Video input channel that passes received MediaData to whichever OnVideoInData handler is
 * assigned.
 */
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    internal interface ITransportChannelVideoIn
    {
        OnVideoInData OnData { get; set; }
    }

    internal delegate void OnVideoInData(MediaData data);
}
