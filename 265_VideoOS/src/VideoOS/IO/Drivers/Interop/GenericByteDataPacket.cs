using System;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers.Interop
{
    /// <summary>
    /// The 32-byte big-endian header of a generic byte data video packet, as the drivers write it
    /// (data type, total length, codec, sequence number, flags, sync and picture time stamps in
    /// milliseconds since 1970).
    /// </summary>
    internal sealed class GenericByteDataPacket
    {
        internal const int HeaderLength = 32;
        internal const ushort VideoDataType = 0x0010;
        private const byte SyncFrameFlag = 0x01;
        private static readonly DateTime Date1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private GenericByteDataPacket(byte[] header)
        {
            Header = header;
        }

        internal byte[] Header { get; }

        internal ushort DataType => (ushort)Read(0, 2);

        internal ulong TotalLength => Read(2, 4);

        internal ushort SequenceNumber => (ushort)Read(8, 2);

        internal bool IsSyncFrame => (Header[11] & SyncFrameFlag) != 0;

        internal bool HasSyncTime => Read(12, 8) != 0;

        internal DateTime FrameTime => Date1970.AddMilliseconds(Read(20, 8));

        /// <summary>
        /// Reads the header of a video packet; null where the buffer holds none or its length does
        /// not match.
        /// </summary>
        internal static unsafe GenericByteDataPacket TryRead(ReadOnlySharedBuffer buffer)
        {
            if (buffer == null || buffer.Data == null || buffer.Length < HeaderLength)
            {
                return null;
            }
            byte[] header = new byte[HeaderLength];
            for (int i = 0; i < HeaderLength; i++)
            {
                header[i] = buffer.Data[i];
            }
            var packet = new GenericByteDataPacket(header);
            if (packet.DataType != VideoDataType || packet.TotalLength != buffer.Length)
            {
                return null;
            }
            return packet;
        }

        internal static void WriteTotalLength(byte[] target, ulong totalLength)
        {
            for (int i = 0; i < 4; i++)
            {
                target[2 + i] = (byte)(totalLength >> (8 * (3 - i)));
            }
        }

        private ulong Read(int offset, int count)
        {
            ulong value = 0;
            for (int i = 0; i < count; i++)
            {
                value = (value << 8) | Header[offset + i];
            }
            return value;
        }
    }
}
