/*
 * Marks an upload channel as either Free or Used.
 */
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.VideoUpload
{
    internal enum ChannelState
    {
        Free,
        Used,
    }
}
