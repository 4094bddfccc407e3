/*
 * Exposes a live client's settable video parameters and its read-only connection quality.
 */
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoSource.Deprecated
{
    internal interface ILiveClient
    {
        VideoParams VideoParams { get; set; }
        ConnectionQuality ConnQuality { get; }
    }
}
