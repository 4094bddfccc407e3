/*
 * Publishes a microphone's live audio as encoder output. Corrected PCM from the base class goes
 * into an AudioEncoder built from the extended encoder settings, and each chunk the encoder
 * returns is published through NotifySubscribers.
 */
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.VideoChannel.Encoding;
using VideoOS.Platform;

namespace VideoOS.Mobile.AudioSource.LiveSource
{
    public class Mp3LiveAudioSource : BasePcmLiveAudioSource
    {
        private AudioEncoder _audioEncoder;

        public Mp3LiveAudioSource(Item microphone, IAudioEncoderSettingsExt audioEncoderSettingsExt, IStreamSourceSettings streamSourceSettings) : base(microphone, audioEncoderSettingsExt.PcmSourceSettings, streamSourceSettings)
        {
            _audioEncoder = new AudioEncoder(audioEncoderSettingsExt);
            _audioEncoder.OnTransformedData = OnEncodedData;
        }

        private void OnEncodedData(byte[] bytes)
        {
            NotifySubscribers(bytes);
        }

        public override void Start()
        {
            // The encoder is started before base.Start and stopped after base.Stop, so it is
            // running for the whole time this source runs.
            _audioEncoder.Start();
            base.Start();
        }

        public override void Stop()
        {
            base.Stop();
            _audioEncoder?.Stop();
        }

        protected override void OnPcmData(byte[] pcmData)
        {
            _audioEncoder.OnInputData(pcmData);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The encoder is disposed only on explicit disposal, not from a finalizer.
            if (disposing)
                Disposing.DisposeMember(ref _audioEncoder);
        }
    }
}
