/*
 * Creates raw video, live PCM audio and raw playback audio sources from a platform Item.
 */
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Live;

namespace VideoOS.WebRTC;

public interface IStreamSourceFactory
{
    RawSource CreateVideoSource(Item item);
    PcmLiveSource CreateLiveAudioSource(Item item);
    RawSource CreatePlaybackAudioSource(Item item);
}
