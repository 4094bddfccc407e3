namespace VideoOS.Platform.Util.Pcm
{
    using System;

    /// <summary>
    /// Provides helper methods related to PCM.
    /// </summary>
    public static class PcmHelper
    {
        /// <summary>
        /// Gets the number of bytes required to store PCM data corresponding to given time span.
        /// </summary>
        /// <param name="milliseconds">Time span.</param>
        /// <param name="sampleRate">Sample rate.</param>
        /// <param name="numberOfChannels">Number of channels.</param>
        /// <param name="bytesPerSample">Number of bytes per sample.</param>
        /// <returns>Number of bytes required to store PCM data corresponding to given time span.</returns>
        public static int MillisecondsToBytesCount(double milliseconds, int sampleRate, int numberOfChannels, int bytesPerSample)
        {
            // Rounds to whole sample frames before multiplying by channels and sample size, so the
            // result is always a frame-aligned byte count. Example: 10 ms at 44100 Hz, 2 channels,
            // 2 bytes gives 441 × 2 × 2 = 1764.
            return (int)(Math.Round(milliseconds / 1000.0 * sampleRate) * numberOfChannels * bytesPerSample);
        }

        /// <summary>
        /// Calculates the duration of PCM audio data with given parameters.
        /// </summary>
        /// <param name="bytesCount">Length of PCM audio sample in bytes.</param>
        /// <param name="sampleRate">Sample rate.</param>
        /// <param name="numberOfChannels">Number of channels.</param>
        /// <param name="bytesPerSample">Number of bytes per sample.</param>
        /// <returns>Audio sample length in milliseconds.</returns>
        public static double BytesCountToMilliseconds(int bytesCount, int sampleRate, int numberOfChannels, int bytesPerSample)
        {
            // Cast to double first so partial frames give fractional milliseconds. Example: 1764
            // bytes, 2 channels, 2 bytes, 44100 Hz gives 10 ms. Zero channels, sample size or rate
            // yields infinity or NaN, not an exception.
            return (double)bytesCount / numberOfChannels / bytesPerSample * 1000.0 / sampleRate;
        }

        /// <summary>
        /// Calculates the duration of PCM audio data with given settings.
        /// </summary>
        /// <param name="bytesCount">Length of PCM audio sample in bytes.</param>
        /// <param name="pcmSourceSettings">PCM settings.</param>
        /// <returns>Audio sample length in milliseconds.</returns>
        public static double BytesCountToMilliseconds(int bytesCount, IPcmSourceSettings pcmSourceSettings)
        {
            // Bits are divided by 8 in integer math, so a width that isn't a whole number of bytes
            // is truncated; under 8 bits gives zero and an infinite result.
            return BytesCountToMilliseconds(
                bytesCount,
                (int)pcmSourceSettings.SamplingRate,
                (int)pcmSourceSettings.Channels,
                (int)pcmSourceSettings.BitsPerSample / 8);
        }
    }
}
