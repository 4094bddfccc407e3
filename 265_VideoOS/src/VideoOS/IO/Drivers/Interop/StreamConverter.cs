using System;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers.Interop
{
    /// <summary>
    /// Joins the raw buffers of one frame, as a driver hands them over, into one generic byte data
    /// packet: the first buffer's header, with the total length of all, and every buffer's payload.
    /// </summary>
    public class StreamConverter : IDisposable
    {
        /// <summary>
        /// The normalized packet of the frame; throws <see cref="FormatException"/> where a buffer
        /// is no generic byte data video packet.
        /// </summary>
        public unsafe ReadOnlySharedBuffer ConvertFrames(ReadOnlySharedBuffer[] rawDriverData)
        {
            if (rawDriverData == null || rawDriverData.Length == 0)
            {
                throw new ArgumentException("No frame data.", nameof(rawDriverData));
            }
            GenericByteDataPacket first = null;
            ulong totalLength = GenericByteDataPacket.HeaderLength;
            foreach (ReadOnlySharedBuffer buffer in rawDriverData)
            {
                GenericByteDataPacket header = GenericByteDataPacket.TryRead(buffer);
                if (header == null)
                {
                    throw new FormatException("The stream data is not in the generic byte data format.");
                }
                first = first ?? header;
                totalLength += buffer.Length - GenericByteDataPacket.HeaderLength;
            }

            byte[] result = new byte[totalLength];
            Array.Copy(first.Header, result, GenericByteDataPacket.HeaderLength);
            GenericByteDataPacket.WriteTotalLength(result, totalLength);
            long position = GenericByteDataPacket.HeaderLength;
            foreach (ReadOnlySharedBuffer buffer in rawDriverData)
            {
                for (ulong i = GenericByteDataPacket.HeaderLength; i < buffer.Length; i++)
                {
                    result[position++] = buffer.Data[i];
                }
            }
            return new ReadOnlySharedBuffer(result);
        }

        public void Dispose()
        {
        }
    }
}
