/*
 * Extends the microphone definition with PCM format settings: a chosen sample rate, bits per
 * sample and channel count, plus the supported ranges or set of values. The constructor starts
 * from 8000 Hz, 16 bits and one channel, with each range collapsed to that single value, and
 * selects Pcm as both default and only supported codec. GenerateDeviceParameters first emits the
 * base codec entries, then adds each setting as invariant-culture text under the same prefix.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace VideoOS.Platform.Data.HardwareDeviceDefinitions
{
    /// <summary>
    /// This class describe PCM microphone device attributes that can be configured in HardwareDriverSettings.
    /// </summary>
    public class PcmMicrophoneDeviceDefinition : MicrophoneDeviceDefinition
    {
        /// <summary>
        /// Default PCM sample rate.
        /// </summary>
        public const uint DefaultSampleRate = 8000;

        /// <summary>
        /// Default bits per sample.
        /// </summary>
        public const uint DefaultBitsPerSample = 16;

        /// <summary>
        /// Default number of channels.
        /// </summary>
        public const uint DefaultNumberOfChannels = 1;

        private readonly ISet<uint> _bitsPerSampleSet = new HashSet<uint>();

        /// <summary>
        /// Sample rate that will be used for device configuration.
        /// </summary>
        public uint SampleRate { get; set; }

        /// <summary>
        /// Sample rate range - minimum and maximum.
        /// </summary>
        public Tuple<uint, uint> SampleRateRange { get; set; }

        /// <summary>
        /// Bits per sample that will be used for device configuration.
        /// </summary>
        public uint BitsPerSample { get; set; }

        /// <summary>
        /// List of supported bits per sample.
        /// </summary>
        public ISet<uint> BitsPerSampleSet
        {
            get { return _bitsPerSampleSet; }
        }

        /// <summary>
        /// Number of channels that will be used for device configuration.
        /// </summary>
        public uint NumberOfChannels { get; set; }

        /// <summary>
        /// Number of channels range - minimum and maximum.
        /// </summary>
        public Tuple<uint, uint> NumberOfChannelsRange { get; set; }

        /// <summary>
        /// Constructor creates model audio device with most common PCM model settings.
        /// </summary>
        public PcmMicrophoneDeviceDefinition()
            : base()
        {
            // Codec goes through the base setter, which accepts Pcm only because the microphone
            // table lists it. A codec missing from that table would throw here.
            Codec = MediaContent.Pcm;
            CodecSet.Add(MediaContent.Pcm);

            SampleRate = DefaultSampleRate;
            // Ranges are stored as (minimum, maximum). Both values default to 8000, meaning a
            // single fixed rate.
            SampleRateRange = new Tuple<uint, uint>(DefaultSampleRate, DefaultSampleRate);

            BitsPerSample = DefaultBitsPerSample;
            BitsPerSampleSet.Add(DefaultBitsPerSample);

            NumberOfChannels = DefaultNumberOfChannels;
            NumberOfChannelsRange = new Tuple<uint, uint>(DefaultNumberOfChannels, DefaultNumberOfChannels);
        }

        internal override void GenerateDeviceParameters(string prefix, IDictionary<string, string> parameters)
        {
            // The base call runs first, so its CodecSet check throws before any PCM entries are
            // added.
            base.GenerateDeviceParameters(prefix, parameters);
            
            parameters.Add(prefix + "SampleRate", SampleRate.ToString(CultureInfo.InvariantCulture));
            // Ranges are written as minimum-maximum, so the defaults give SampleRateRange
            // "8000-8000".
            parameters.Add(prefix + "SampleRateRange", string.Format(CultureInfo.InvariantCulture, "{0}-{1}", SampleRateRange.Item1, SampleRateRange.Item2));

            parameters.Add(prefix + "BitsPerSample", BitsPerSample.ToString(CultureInfo.InvariantCulture));
            // Aggregate throws on an empty sequence, so BitsPerSampleSet must hold at least one
            // value; the constructor's 16 provides one unless callers clear the set. Two values
            // such as 16 and 8 are joined as "16,8" in set order.
            parameters.Add(prefix + "BitsPerSampleList", BitsPerSampleSet.Select(bps => bps.ToString(CultureInfo.InvariantCulture)).Aggregate((s1, s2) => s1 + "," + s2));

            parameters.Add(prefix + "NumberOfChannels", NumberOfChannels.ToString(CultureInfo.InvariantCulture));
            // With the defaults this gives NumberOfChannelsRange "1-1".
            parameters.Add(prefix + "NumberOfChannelsRange", string.Format(CultureInfo.InvariantCulture, "{0}-{1}", NumberOfChannelsRange.Item1, NumberOfChannelsRange.Item2));
        }
    }
}
