/*
 * Reads and writes unsigned 16-, 32- and 64-bit integers most significant byte first. Each wider
 * writer or reader is two calls to the next narrower one, high half first. For example,
 * WriteUInt32BE(0x12345678) emits the bytes 12 34 56 78.
 */
using System.IO;

namespace VideoOS.Mobile.MP4Muxing.FMP4Parser.Extensions
{
    /// <summary>
    /// ISO BMFF stores every integer big-endian: these read and write them.
    /// </summary>
    public static class BigEndianExtensions
    {
        public static void WriteUInt16BE(this Stream stream, ushort value)
        {
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }

        public static void WriteUInt32BE(this Stream stream, uint value)
        {
            stream.WriteUInt16BE((ushort)(value >> 16));
            stream.WriteUInt16BE((ushort)value);
        }

        public static void WriteUInt64BE(this Stream stream, ulong value)
        {
            stream.WriteUInt32BE((uint)(value >> 32));
            stream.WriteUInt32BE((uint)value);
        }

        public static void WriteBytes(this Stream stream, byte[] data)
        {
            stream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Readers take an offset into the array and check no bounds beyond the indexer, so reading
        /// past the end throws IndexOutOfRangeException. The 16-, 32- and 64-bit readers need 2, 4
        /// and 8 bytes from offset.
        /// </summary>
        public static ushort ReadUInt16BE(this byte[] data, int offset)
        {
            return (ushort)((data[offset] << 8) | data[offset + 1]);
        }

        public static uint ReadUInt32BE(this byte[] data, int offset)
        {
            return ((uint)data.ReadUInt16BE(offset) << 16) | data.ReadUInt16BE(offset + 2);
        }

        public static ulong ReadUInt64BE(this byte[] data, int offset)
        {
            return ((ulong)data.ReadUInt32BE(offset) << 32) | data.ReadUInt32BE(offset + 4);
        }
    }
}
