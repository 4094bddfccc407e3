/*
 * Maps a quality percentage onto PCM capture settings and, for MP3, an average byte rate. The
 * percentage is clamped and then split into three parts: the tens pick a sampling-rate index, the
 * half of each ten picks the channel count, and the units within each half pick a bit-depth step.
 * GetMp3AudioEncoderSettings reuses that split through the private overload, which also reports
 * the inner step. It wraps the result so that rate, depth and channel count are read live from the
 * PcmSourceSettings object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Util;
using VideoOS.Mobile.VideoChannel.Encoding;
using VideoOS.Mobile.VideoChannel.Encoding.SharpDX;

namespace VideoOS.Mobile.Utilities
{
    public class AudioParamsHelper
    {
        /// <summary>
        /// Keyed by a sampling-rate index plus the channel counts the key applies to. A matching
        /// key substitutes another index into the rate table, and more than one matching key makes
        /// SingleOrDefault throw.
        /// </summary>
        private static readonly Dictionary<Tuple<int, List<int>>, int> _samplingRatesIndexReplacements = new Dictionary<Tuple<int, List<int>>, int>();
        private static readonly int[] _samplingRates = new[] { 8000, 11025, 12000, 16000, 22050, 24000, 32000, 44100, 48000 };
        /// <summary>
        /// With nine rates this is 10, so valid percentages are 10..99 and each rate owns one block
        /// of ten.
        /// </summary>
        public static readonly int MinPercentageValue = 100 - 10 * _samplingRates.Length;

        public static IEnumerable<int> SamplingRates { get; } = _samplingRates;

        public const int SamplingRateSwitchStep = 10;
        public const int MaxChannelsCount = 2;
        public const int ChannelsSwitchStep = 5;
        public const int MaxPercentageValue = 100;
        public const int BitsPerSampleSwitchStep = 2;

        public static PcmSourceSettings GetPcmSourceSettings(int percentage)
        {
            return GetPcmSourceSettings(percentage, out _);
        }

        /// <summary>
        /// Get array of algorithm parameters for selected percentage.
        /// </summary>
        /// <param name="percentage">Algorithm accuracy percentage from interval 0..100 (100% is accurate mode).</param>
        /// <param name="innerStep">Inner step value for percentage bound.</param>
        /// <returns>Array of algorithm parameters.</returns>
        static PcmSourceSettings GetPcmSourceSettings(int percentage, out float innerStep)
        {
            var ret = new PcmSourceSettings(null);
            // Clamping to 99 rather than 100 keeps the rate index at most 8, so 100 gives the same
            // settings as 99.
            percentage = Math.Min(percentage, MaxPercentageValue - 1);
            percentage = Math.Max(percentage, MinPercentageValue);
            // Example: 57 gives offset 47, rate index 4 (22050), diffStep 7, channelsValue 1
            // (stereo), bits step 2 (two-byte samples) and innerStep 0.6.
            var indexInArrayIndex = percentage - MinPercentageValue;
            var percentageDiffStepIndex = indexInArrayIndex / SamplingRateSwitchStep;
            var diffStep = indexInArrayIndex % SamplingRateSwitchStep;
            var channelsValue = diffStep / ChannelsSwitchStep;
            var bitsPerSampleStep = diffStep % ChannelsSwitchStep;
            // Ranges from 0.2 to 1.0 in steps of 0.2 and scales the MP3 byte rate.
            innerStep = (bitsPerSampleStep + 1) / (float)ChannelsSwitchStep;

            var replacementKey = _samplingRatesIndexReplacements.Keys
                .SingleOrDefault(t => t.Item1 == percentageDiffStepIndex && t.Item2.Contains(channelsValue + 1));

            ret.SamplingRate = (uint)(replacementKey == null ? _samplingRates[percentageDiffStepIndex] : _samplingRates[_samplingRatesIndexReplacements[replacementKey]]);
            ret.Channels = (PcmSourceSettings.ChannelsType)(channelsValue + 1);
            // Steps 0 and 1 of each half give one-byte samples, and steps 2 to 4 give two-byte
            // samples.
            ret.BitsPerSample = bitsPerSampleStep < BitsPerSampleSwitchStep
                ? PcmSourceSettings.BitsPerSampleType.OneByteInt
                : PcmSourceSettings.BitsPerSampleType.TwoBytesInt;
            return ret;
        }

        class AudioEncoderSettingsWrapper : IAudioEncoderSettingsExt
        {
            public AudioEncoderSettingsWrapper(PcmSourceSettings pcmSourceSettings)
            {
                PcmSourceSettings = pcmSourceSettings;
            }

            public AudioEncoderMf.AudioEncoderTypes EncoderType { get; set; }
            public int SampleRate => (int)PcmSourceSettings.SamplingRate;
            public int BitsPerSample => (int)PcmSourceSettings.BitsPerSample;
            public int ChannelsCount => (int)PcmSourceSettings.Channels;
            public int AvrBytesPerSec { get; set; }
            public PcmSourceSettings PcmSourceSettings { get; }
        }

        public static IAudioEncoderSettingsExt GetMp3AudioEncoderSettings(int percentage, bool pcm = false)
        {
            var ret = GetPcmSourceSettings(percentage, out var innerStep);

            if (!pcm)
            {
                // Unless PCM is requested, the depth is forced to two bytes whatever the step
                // chose, but innerStep still scales the byte rate.
                ret.BitsPerSample = PcmSourceSettings.BitsPerSampleType.TwoBytesInt;
            }

            // For 57: 22050 / 2 * 0.6 * 2 channels = 13230 bytes per second.
            return new AudioEncoderSettingsWrapper(ret)
            {
                EncoderType = AudioEncoderMf.AudioEncoderTypes.Mp3,
                AvrBytesPerSec = (int)((float)ret.SamplingRate / 2 * innerStep * (int)ret.Channels)
            };
        }
    }
}
