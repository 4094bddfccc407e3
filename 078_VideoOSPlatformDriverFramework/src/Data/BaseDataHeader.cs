using System;
using System.Globalization;
using VideoOS.Platform.DriverFramework.Utilities;

namespace VideoOS.Platform.DriverFramework.Data
{
    /// <summary>
    /// Base class for data headers sent to the MeltaLio system
    /// </summary>
    public abstract class BaseDataHeader : IDataHeader
    {
        /// <summary>
        /// Gets the HeaderData byte array
        /// </summary>
        /// <value>The byte array containing header data.</value>
        public byte[] HeaderData { get; private set; }

        // Epoch timestamps are counting milliseconds from Jan 1 1970 00:00:00 GMT
        private readonly DateTime Date1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary/>
        protected BaseDataHeader()
        {
            // Calls the abstract HeaderLength and HeaderType from the base constructor; overrides
            // must therefore return constants, not instance state.
            HeaderData = new byte[HeaderLength];

            // Byte 0 stays 0 and byte 1 holds the type, the same pair the byte[] constructor
            // checks.
            HeaderData[1] = (byte)HeaderType;
        }

        /// <summary/>
        protected BaseDataHeader(byte[] headerData)
        {
            headerData.NullCheck(nameof(headerData));

            // The length check runs before the type-byte check, so a short array is rejected
            // without reading its bytes.
            if ((ulong)headerData.Length < HeaderLength)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "{0} is too short length to contain a header of type {1}, required length: {2}",
                        headerData.Length, HeaderType, HeaderLength), nameof(headerData));
            }

            if (headerData[0] != 0
                || headerData[1] != (byte)HeaderType)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, "Frame header is not of required type: {0}",
                        HeaderType), nameof(headerData));
            }

            // The array is cloned, so later changes by the caller do not alter this header;
            // Clone() relies on this for a deep copy.
            HeaderData = (byte[])headerData.Clone();
        }

        /// <summary/>
        internal const int HeaderTypeAddress = 0;

        /// <summary/>
        internal const int LengthAddress = 2;

        /// <summary/>
        internal const int SequenceNumberAddress = 8;

        /// <summary/>
        public abstract BaseDataHeader Clone();

        /// <summary>
        /// Checks if the header type is the same
        /// </summary>
        /// <param name="headerType"></param>
        /// <returns>True if header type and deep class type matches</returns>
        public bool IsType(HeaderType headerType) => HeaderType == headerType;

        /// <summary/>
        protected abstract ulong HeaderLength { get; }

        /// <summary>
        /// Gets or sets the length of the packet, without the header counted
        /// </summary>
        public ulong Length
        {
            // The stored field counts header plus payload; e.g. an audio payload of 100 bytes is
            // stored as 142. A stored value below the header length wraps around as unsigned.
            get => Get4Bytes(LengthAddress) - HeaderLength;
            set => Set4Bytes(LengthAddress, value + HeaderLength);
        }

        /// <summary>
        /// Gets or sets the sequence number of this packet in the whole stream
        /// </summary>
        public int SequenceNumber
        {
            get => (int)Get2Bytes(SequenceNumberAddress);
            set => Set2Bytes(SequenceNumberAddress, (uint)value);
        }

        /// <summary/>
        public abstract HeaderType HeaderType { get; }

        #region Help member functions
        internal DateTime EpochToDateTime(long epochTime)
        {
            // Inverse of DateTimeToEpoch; e.g. 1000 gives 1970-01-01 00:00:01 UTC. Always returns
            // Utc kind.
            return new DateTime(epochTime * TimeSpan.TicksPerMillisecond + Date1970.Ticks, DateTimeKind.Utc);
        }

        internal long DateTimeToEpoch(DateTime dateTime)
        {
            // Subtracting ignores DateTimeKind, so a Local or Unspecified value is treated as if
            // it were UTC.
            return (dateTime - Date1970).Ticks / TimeSpan.TicksPerMillisecond;
        }

        internal uint Get2Bytes(int offset)
        {
            // Big-endian: the byte at offset is the high byte, e.g. 0x01,0x02 reads as 258.
            return ((uint)HeaderData[offset] << 8) + HeaderData[offset + 1];
        }

        internal ulong Get4Bytes(int offset)
        {
            return ((ulong)Get2Bytes(offset) << 16) + Get2Bytes(offset + 2);
        }

        internal ulong Get8Bytes(int offset)
        {
            return (Get4Bytes(offset) << 32) + Get4Bytes(offset + 4);
        }

        internal void Set8bytes(int ofz, ulong val)
        {
            // High 32 bits go first, keeping the 8-byte value big-endian like the readers.
            Set4Bytes(ofz, val >> 32);
            Set4Bytes(ofz + 4, val);
        }

        internal void Set4Bytes(int ofz, ulong val)
        {
            // Only the low 32 bits of val are written; higher bits are discarded.
            HeaderData[ofz + 0] = (byte)((val >> 24) & 0xFF);
            HeaderData[ofz + 1] = (byte)((val >> 16) & 0xFF);
            HeaderData[ofz + 2] = (byte)((val >> 8) & 0xFF);
            HeaderData[ofz + 3] = (byte)(val & 0xFF);
        }

        internal void Set2Bytes(int ofz, ulong val)
        {
            // Only the low 16 bits are written, e.g. 0x12345 stores 0x23,0x45.
            HeaderData[ofz + 0] = (byte)((val >> 8) & 0xFF);
            HeaderData[ofz + 1] = (byte)(val & 0xFF);
        }
        #endregion
    }
}
