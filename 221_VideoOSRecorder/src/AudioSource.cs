using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Recorder
{
    /// <summary>
    /// A decoded message split into fixed-duration PCM packets, together with the wave format that
    /// the packets are in.
    /// </summary>
    internal sealed class AudioSource
    {
        /// <summary>
        /// Outgoing Sampling rate not changed
        /// </summary>
        public int OutgoingAudioWaveFormatSamplesPerSecond { get; private set; }
        /// <summary>
        /// Outgoing Audio wave format in bits per sample
        /// </summary>
        public int OutgoingWaveFormatBitsPerSample { get; private set; }
        /// <summary>
        /// Outgoing Audio wave format in channel count 
        /// </summary>
        public int OutgoingWaveFormatChannels { get; private set; }
        /// <summary>
        /// Packages that was loaded from file
        /// </summary>
        public IEnumerable<byte[]> Packages { get; private set; }
        /// <summary>
        /// Packages pr second
        /// </summary>
        public int PackagesPrSecond { get; private set; }

        public AudioSource(int outgoingAudioWaveFormatSamplesPerSecond,
            int outgoingWaveFormatBitsPerSample,
            int outgoingWaveFormatChannels,
            int packagesPrSecond,
            IEnumerable<byte[]> packages)
        {
            this.OutgoingAudioWaveFormatSamplesPerSecond = outgoingAudioWaveFormatSamplesPerSecond;
            this.OutgoingWaveFormatBitsPerSample = outgoingWaveFormatBitsPerSample;
            this.OutgoingWaveFormatChannels = outgoingWaveFormatChannels;
            this.Packages = packages;
            this.PackagesPrSecond = packagesPrSecond;
        }
    }
}
