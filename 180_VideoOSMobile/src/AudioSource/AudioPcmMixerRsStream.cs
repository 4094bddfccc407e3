/*
 * Passes an AudioPcmMixerImplementer, built from the given PCM settings, to the RsStreamMuxer base
 * as its implementer; the class adds nothing else.
 */
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.VideoSource;
using VideoOS.Platform.Util;

namespace VideoOS.Mobile.AudioSource
{
    public class AudioPcmMixerRsStream : RsStreamMuxer<AudioData>
    {
        public AudioPcmMixerRsStream(IPcmSourceSettings pcmSourceSettings)
            : base(new AudioPcmMixerImplementer(pcmSourceSettings))
        {
        }
    }
}
