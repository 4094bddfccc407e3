/*
 * Describes an audio decoder stage for a media processing toolkit chain. Its channel count,
 * sampling rate and bits per sample are written as attributes of an "audio_decoder" element, each
 * paired with the key under which it can be updated. UpdateConfiguration later pushes the same
 * values as key/value pairs, but only those that pass its checks. For all three values, zero means
 * unset.
 */
using System;
using System.Globalization;
using System.Xml;
using static VideoOS.Platform.Util.InternalMediaService;
using VideoOS.Platform;

namespace VideoOS.Platform.Util.ToolkitXmlProviders
{
    /// <summary>
    /// Xml provider to configure audio decoder
    /// </summary>
    public class AudioDecoderXmlProvider : MediaProcessingToolkitXmlProvider
    {
        /// <summary>
        /// Each setting has three names: the attribute that holds the value, the key under which
        /// updates are sent, and the attribute that carries that key into the XML.
        /// </summary>
        private const string ChannelsName = "channels";
        private const string ChannelsKey = "channels_key";
        private const string ChannelsUpdateKey = "channels_update_key";

        private const string SamplingRateName = "sampling_rate";
        private const string SamplingRateKey = "sampling_rate_key";
        private const string SamplingRateUpdateKey = "sampling_rate_update_key";
        private const string BitsPerSampleName = "bits_per_sample";
        private const string BitsPerSampleKey = "bits_per_sample_key";
        private const string BitsPerSampleUpdateKey = "bits_per_sample_update_key";

        public AudioDecoderXmlProvider()
        {
            Channels = 0;
            SamplingRate = 0;
            BitsPerSample = 0;
        }

        /// <summary>
        /// Should be used to force decoder configuration by hints from source
        /// </summary>
        /// <param name="connectParams">ConnectParams obtained from source</param>
        public AudioDecoderXmlProvider(PcmAudioConnectParams connectParams)
        {
            // Takes the decoder settings straight from the source's PCM parameters instead of
            // leaving them at zero.
            Channels = connectParams.Channels;
            SamplingRate = connectParams.SampleRate;
            BitsPerSample = connectParams.BitsPerSample;
        }

        public uint Channels { get; set; }
        public uint SamplingRate { get; set; }
        public uint BitsPerSample { get; set; }

        #region Overrides of MediaProcessingToolkitXmlProvider

        /// <summary>
        /// Opens "audio_decoder" without closing it, because WriteTransformationEnd closes it after
        /// any chained child has written, so the child's XML nests inside. Invariant culture keeps,
        /// for example, 44100 as "44100" on any locale.
        /// </summary>
        protected override void WriteTransformationStart(XmlWriter xw)
        {
            xw.WriteStartElement("audio_decoder");
            xw.WriteAttributeString(ChannelsName, Channels.ToString(CultureInfo.InvariantCulture));
            xw.WriteAttributeString(ChannelsUpdateKey, ChannelsKey);
            xw.WriteAttributeString(SamplingRateName, SamplingRate.ToString(CultureInfo.InvariantCulture));
            xw.WriteAttributeString(SamplingRateUpdateKey, SamplingRateKey);
            xw.WriteAttributeString(BitsPerSampleName, BitsPerSample.ToString(CultureInfo.InvariantCulture));
            xw.WriteAttributeString(BitsPerSampleUpdateKey, BitsPerSampleKey);
        }

        protected override void WriteTransformationEnd(XmlWriter xw)
        {
            xw.WriteEndElement();
        }

        public override void UpdateConfiguration(Action<string, string> configurationUpdater)
        {
            if (Channels > 0)
            {
                configurationUpdater(ChannelsKey, Channels.ToString(CultureInfo.InvariantCulture));
            }
            if (SamplingRate > 0)
            {
                configurationUpdater(SamplingRateKey, SamplingRate.ToString(CultureInfo.InvariantCulture));
            }

            // Only 8 or 16 is forwarded. A value of 24 or 0 sends no update, even though the XML
            // attribute still shows that value.
            if (BitsPerSample == 8 || BitsPerSample == 16)
            {
                configurationUpdater(BitsPerSampleKey, BitsPerSample.ToString(CultureInfo.InvariantCulture));
            }
        }
        #endregion
    }
}
