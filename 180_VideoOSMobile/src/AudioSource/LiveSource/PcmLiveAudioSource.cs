/*
 * Publishes a microphone's corrected live PCM without encoding: OnPcmData hands each chunk
 * straight to NotifySubscribers.
 */
using VideoOS.Platform;
using VideoOS.Platform.Util;

namespace VideoOS.Mobile.AudioSource.LiveSource
{
    public class PcmLiveAudioSource : BasePcmLiveAudioSource
    {
        public PcmLiveAudioSource(Item microphone,
                                  PcmSourceSettings pcmSourceSettings,
                                  IStreamSourceSettings streamSourceSettings) : base(microphone,
                                                                                     pcmSourceSettings,
                                                                                     streamSourceSettings) // no encoder settings
        {
        }

        protected override void OnPcmData(byte[] pcmData)
        {
            // The corrector's output array is published unchanged, so its length reflects any
            // overlap trimming.
            NotifySubscribers(pcmData);
        }
    }
}
