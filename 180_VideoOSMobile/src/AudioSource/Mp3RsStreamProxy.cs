/*
 * Re-encodes another stream's audio through an AudioEncoder. SetSource takes over the source
 * stream's OnData, and the content of every AudioData it delivers goes into the encoder. Each
 * encoded chunk is then published through this proxy's own OnData as a new single-item AudioData.
 * Start and Stop drive only the encoder; the source stream itself is neither started nor stopped
 * here.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.VideoChannel.Encoding;
using VideoOS.Mobile.VideoSource;

namespace VideoOS.Mobile.AudioSource
{
    /// <summary>
    /// The class transforms the PCM audio data from the proxy stream to MP3 format.
    /// </summary>
    public class Mp3RsStreamProxy: RsStreamProxy<AudioData>, IControl
    {
        private AudioEncoder _audioEncoder;

        public Mp3RsStreamProxy(IRsStream<AudioData> proxy, IAudioEncoderSettingsExt audioEncoderSettingsExt) : this(audioEncoderSettingsExt)
        {
            SetSource(proxy);
        }

        public Mp3RsStreamProxy(IAudioEncoderSettingsExt audioEncoderSettingsExt)
        {
            _audioEncoder = new AudioEncoder(audioEncoderSettingsExt);
            _audioEncoder.OnTransformedData = OnEncodedData;
        }

        public override void SetSource(IRsStream<AudioData> proxy)
        {
            base.SetSource(proxy);
            // The handler is assigned, not added, so it replaces any handler the source already
            // had and this proxy becomes its OnData consumer.
            proxy.OnData = OnProxyData;
        }

        private void OnProxyData(IEnumerable<AudioData> data)
        {
            // A null batch is ignored, and the items in a batch are fed to the encoder in order.
            if (data == null)
            {
                return;
            }

            foreach (var audioData in data)
            {
                _audioEncoder.OnInputData(audioData.Content); // PCM
            }
        }

        private void OnEncodedData(Byte[] encodedBytes) // MP3
        {
            OnData?.Invoke(new []{new AudioData(encodedBytes)});
        }

        public override OnStreamData<AudioData> OnData { get; set; }

        public void Start()
        {
            _audioEncoder.Start();
        }

        public void Stop()
        {
            _audioEncoder?.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The encoder is disposed whatever the value of disposing.
            Disposing.DisposeMember(ref _audioEncoder);
        }
    }
}
