using System;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Throughout the channels are in the byte block interleaved.
    /// Thus in Stereo are first two bytes Left channel and the next two bytes are the Right channel if samples are represented in two bytes. 
    /// </summary>
    public class PcmSourceSettings : IPcmSourceSettings
    {
        /// <summary>
        /// The enum values are the channel counts, so a cast to int gives the number of channels.
        /// </summary>
        public enum ChannelsType // number of channels in PCM block 
        {
            Mono = 1,
            Stereo = 2
        }

        public enum BitsPerSampleType
        {
            /// <summary>
            /// Values are bit counts, so 16 divided by 8 gives 2 bytes per sample per channel.
            /// </summary>
            OneByteInt = 8,

            TwoBytesInt = 16,
        }

        /// <summary>
        /// With the defaults of mono, 16 bits and 8000 Hz, the byte rate is 8000 × 1 × 2 = 16000
        /// bytes per second.
        /// </summary>
        private const uint DefaultSamplingRate = 8000;

        private readonly Action<PcmSourceSettings> _onChange;

        private ChannelsType _channels = ChannelsType.Mono;
        private BitsPerSampleType _bitsPerSample = BitsPerSampleType.TwoBytesInt;
        private uint _samplingRate = DefaultSamplingRate;

        public PcmSourceSettings(Action<PcmSourceSettings> onChange)
        {
            // onChange may be null, and then changes raise no notification.
            _onChange = onChange;
        }

        /// <summary>
        /// Number of PCM audio channels.
        /// </summary>
        public ChannelsType Channels
        {
            get { return _channels; }
            set
            {
                // Every set raises onChange, even when the value is unchanged.
                _channels = value;
                OnChangeInternal();
            }
        }

        /// <summary>
        /// How many bits is one sample represented.
        /// </summary>
        public BitsPerSampleType BitsPerSample
        {
            get { return _bitsPerSample; }
            set
            {
                _bitsPerSample = value;
                OnChangeInternal();
            }
        }

        /// <summary>
        /// Every one second there are 'SamplingRate' samples on every channel.
        /// </summary>
        public uint SamplingRate
        {
            get { return _samplingRate; }
            set
            {
                _samplingRate = value;
                OnChangeInternal();
            }
        }

        private void OnChangeInternal()
        {
            if (_onChange != null)
            {
                _onChange(this);
            }
        }

        public void InitFromAnother(PcmSourceSettings other)
        {
            if (other == null)
                return;

            // Only values that differ are assigned, so copying can raise up to three onChange
            // calls, in the order bits, channels, rate, each seeing a partly updated object.
            if (BitsPerSample != other.BitsPerSample)
                BitsPerSample = other.BitsPerSample;

            if (Channels != other.Channels)
                Channels = other.Channels;

            if (SamplingRate != other.SamplingRate)
                SamplingRate = other.SamplingRate;
        }
    }
}
