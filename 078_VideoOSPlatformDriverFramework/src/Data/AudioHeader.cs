using System;
using System.Globalization;

namespace VideoOS.Platform.DriverFramework.Data
{
    /// <summary>
    /// Class containing header information for a audio packet
    /// </summary>
    [Serializable]
    public sealed class AudioHeader : BaseDataHeader
    {
        /// <summary>
        /// Byte offsets into HeaderData; fields are big-endian. Length 42 covers all fields, the
        /// last being the 2-byte subtype at offsets 30..31.
        /// </summary>
        internal const int AudioHeaderLength = 42;
        internal const int CodecTypeAddress = 6;
        internal const int EpochTimestampAddress = 12;
        internal const int SampleCountAddress = 20;
        internal const int ChannelCountAddress = 24;
        internal const int BitsPerSampleAddress = 25;
        internal const int FrequencyAddress = 26;
        internal const int CodecSubtypeAddress = 30;

        /// <summary>
        /// The codec type
        /// </summary>
        public uint CodecType
        {
            // Only 2 bytes are stored; values above 65535 lose their upper bits on set.
            get => Get2Bytes(CodecTypeAddress);
            set => Set2Bytes(CodecTypeAddress, value);
        }

        /// <summary>
        /// Sets the codec subtype.
        /// </summary>
        /// <value>The codec subtype.</value>
        public uint CodecSubtype
        {
            get => Get2Bytes(CodecSubtypeAddress);
            set => Set2Bytes(CodecSubtypeAddress, value);
        }

        /// <summary>
        /// The timestamp of when the data was generated
        /// </summary>
        public DateTime Timestamp
        {
            // The 8 bytes hold milliseconds since 1970 UTC, so sub-millisecond precision is
            // dropped on set.
            get => EpochToDateTime((long)Get8Bytes(EpochTimestampAddress));
            set => Set8bytes(EpochTimestampAddress, (ulong)DateTimeToEpoch(value));
        }

        /// <summary>
        /// Number of audio channels
        /// </summary>
        public int ChannelCount
        {
            // A single byte: values outside 0..255 wrap when cast, e.g. 256 is stored as 0.
            get => HeaderData[ChannelCountAddress];
            set => HeaderData[ChannelCountAddress] = (byte)value;
        }

        /// <summary>
        /// Accuracy of the signal, e.g. 8 or 16, etc...
        /// </summary>
        public int BitsPerSample
        {
            get => HeaderData[BitsPerSampleAddress];
            set => HeaderData[BitsPerSampleAddress] = (byte)value;
        }

        /// <summary>
        /// The frequency of the audio signal
        /// </summary>
        public int Frequency
        {
            get => (int)Get4Bytes(FrequencyAddress);
            // 4 bytes big-endian; a negative value is sign-extended by the ulong cast and only its
            // low 32 bits are kept, reading back as the same int.
            set => Set4Bytes(FrequencyAddress, (ulong)value);
        }

        /// <summary>
        /// The number of audio samples
        /// </summary>
        public int SampleCount
        {
            get => (int)Get4Bytes(SampleCountAddress);
            set => Set4Bytes(SampleCountAddress, (ulong)value);
        }

        /// <summary/>
        protected override ulong HeaderLength => AudioHeaderLength;

        /// <summary/>
        public override HeaderType HeaderType => HeaderType.Audio;

        /// <summary/>
        public AudioHeader()
        {
        }

        /// <summary/>
        public AudioHeader(byte[] headerData)
            : base(headerData)
        {
        }

        /// <summary/>
        public override BaseDataHeader Clone() => new AudioHeader(HeaderData);
        /// <summary/>
        public override string ToString()
        {
            // Guards a header built from too-short data so ToString never indexes past the array.
            if (HeaderData == null || (ulong)HeaderData.Length < HeaderLength)
            {
                return "No Header";
            }

            return string.Format(CultureInfo.InvariantCulture, "Audio - Codec:{0}-{1}, Seq:{2}, Time:{3:o}, C:{4}, Bits:{5}, Freq:{6}, Cnt:{7}", CodecType, CodecSubtype, SequenceNumber, Timestamp, ChannelCount, BitsPerSample, Frequency, SampleCount);
        }
    }
}
