/*
 * A video frame that adds transcoded, raw playback and raw sync data to IVideoDataRaw.
 */
namespace VideoOS.Mobile.Portable.VideoChannel
{
    public interface IVideoData : IVideoDataRaw
    {
        TranscodedVideoData Transcoded { get; }
        RawPlaybackVideoData RawPlayback { get; }
        RawPlaybackSyncData RawSyncData { get; }
    }
}
