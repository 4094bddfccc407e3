using System;
using System.Globalization;

namespace VideoOS.Platform.DriverFramework.Data
{
    /// <summary>Header for video samples</summary>
    public sealed class VideoHeader : BaseDataHeader
    {
        /// <summary>
        /// Byte offsets into HeaderData. The 8-byte timestamps sit at 12..19 and 20..27, so all
        /// fields fit inside the 32-byte header.
        /// </summary>
        internal const int VideoHeaderLength = 32;
        internal const int CodecTypeAddress = 6;
        internal const int SyncFrameAddress = 11;
        internal const int TimestampSyncAddress = 12;
        internal const int TimestampFrameAddress = 20;

        /// <summary>
        /// Gets or sets the codec code.
        /// </summary>
        /// <value>
        /// The codec code.
        /// </value>
        public uint CodecType
        {
            // Only two bytes are stored, so a value above 0xFFFF cannot round-trip through this
            // property.
            get{return Get2Bytes(CodecTypeAddress);}
            set { Set2Bytes(CodecTypeAddress, value); }
        }

        /// <summary>
        ///     The timestamp of the closest previous sync frame in UTC.
        /// </summary>
        public DateTime TimestampSync
        {
            get
            {
                // Stored as an unsigned 8-byte epoch value and cast back to long, so the setter
                // and getter must use the same epoch conversion.
                return EpochToDateTime((long)Get8Bytes(TimestampSyncAddress));
            }
            set
            {
                Set8bytes(TimestampSyncAddress, (ulong)DateTimeToEpoch(value));
            }
        }

        /// <summary>The timestamp of this frame.</summary>
        public DateTime TimestampFrame
        {
            get
            {
                return EpochToDateTime((long)Get8Bytes(TimestampFrameAddress));
            }
            set
            {
                Set8bytes(TimestampFrameAddress, (ulong)DateTimeToEpoch(value));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a sync frame.
        /// </summary>
        public bool SyncFrame
        {
            // Only bit 0 is read. The setter always writes the whole byte as 0 or 1.
            get { return (HeaderData[SyncFrameAddress] & 0x01) == 1; }
            set { HeaderData[SyncFrameAddress] = (byte)(value ? 1 : 0); }
        }
        

        /// <summary>
        /// Gets the length of the header.
        /// </summary>
        protected override UInt64 HeaderLength
        {
            // Must equal VideoHeaderLength. ToString compares the buffer size against this value.
            get { return 32; }
        }



        /// <summary>
        ///     Gets the type of the header.
        /// </summary>
        /// <value>
        ///     The type of the header.
        /// </value>
        
        public override HeaderType HeaderType
        {
            get { return HeaderType.Video; }
        }

        /// <summary>Initializes a new instance of the <see cref="VideoHeader"/> class.</summary>
        public VideoHeader()
        {
            // The sync and frame timestamps start out identical, as if this were its own sync
            // frame, until the caller sets them.
            TimestampFrame = TimestampSync = DateTime.UtcNow;
        }

        /// <summary>Initializes a new instance of the <see cref="VideoHeader" /> class.</summary>
        /// <param name="headerData">The header data.</param>
        public VideoHeader(byte[] headerData) : base(headerData)
        {
        }


        public override BaseDataHeader Clone()
        {
            // Passes the same HeaderData array to the new header. Whether the bytes are copied
            // depends on the base constructor.
            return new VideoHeader(HeaderData);
        }

        public override string ToString()
        {
            // A missing or short buffer is reported as text instead of failing on out-of-range
            // reads.
            if (HeaderData == null || (UInt64)HeaderData.Length < HeaderLength)
            {
                return @"No Header";
            }
                        
            return string.Format(CultureInfo.InvariantCulture, "Video - Codec:{0}, Seq:{1}, Time:{2:o}", 
                CodecType, SequenceNumber, TimestampFrame);
        }
    }
}
