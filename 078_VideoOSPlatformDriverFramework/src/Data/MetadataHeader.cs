/*
 * Builds and reads the fixed 32-byte header of a metadata packet using BaseDataHeader's big-endian
 * byte helpers. A new header gets its type byte, the MetadataType value and the current UTC time.
 * A header built from bytes is checked and copied by the base constructor and kept as received.
 */
using System;
using System.Globalization;

namespace VideoOS.Platform.DriverFramework.Data
{
    /// <summary>
    /// Class containing header for a metadata packet
    /// </summary>
    public sealed class MetadataHeader : BaseDataHeader
    {
        internal const int MetaDataHeaderLength = 32;
        internal const byte MetadataType = 3;
        internal const int MetadataTypeAddress = 6;
        internal const int TimestampAddress = 12;

        /// <summary>
        /// Timestamp of when the video was created
        /// </summary>
        public DateTime Timestamp
        {
            // Reads eight big-endian bytes at offset 12 as milliseconds since 1970 UTC, so a
            // stored 1000 means one second past that epoch.
            get => EpochToDateTime((long)Get8Bytes(TimestampAddress));
            set => Set8bytes(TimestampAddress, (ulong)DateTimeToEpoch(value));
        }

        /// <summary/>
        protected override ulong HeaderLength => MetaDataHeaderLength;

        /// <summary/>
        public override HeaderType HeaderType => HeaderType.Metadata;

        /// <summary/>
        public MetadataHeader()
        {
            // This fills only the low byte of the two-byte field at offset 6; the high byte stays
            // zero from allocation.
            HeaderData[MetadataTypeAddress + 1] = MetadataType;
            Timestamp = DateTime.UtcNow;
        }

        /// <summary/>
        public MetadataHeader(byte[] headerData)
            : base(headerData)
        {
        }

        /// <summary/>
        public override BaseDataHeader Clone() => new MetadataHeader(HeaderData);

        /// <summary/>
        public override string ToString()
        {
            // Timestamp and SequenceNumber index into HeaderData, so this check must come before
            // formatting.
            if (HeaderData == null || (ulong)HeaderData.Length < HeaderLength)
            {
                return "No Header";
            }

            return string.Format(CultureInfo.InvariantCulture, "Metadata - Seq:{0}, Time:{1:o}", SequenceNumber, Timestamp);
        }
    }
}
