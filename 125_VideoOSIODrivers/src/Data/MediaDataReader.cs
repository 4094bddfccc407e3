using System;
using System.Linq;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers.Data;
using VideoOS.IO.Drivers.DriverFrameworkShared;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers.Data
{
    /// <summary>
    /// Converter between a 'native' PlaybackData package to a <see cref="DriverBrowseMediaResponse"/>
    /// </summary>
    internal class MediaDataReader : IMediaDataReader
    {
        private static readonly DateTime Date1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Convert a <see cref="PlaybackReadResponse"/> to a <see cref="DriverBrowseMediaResponse"/>.
        /// The <see cref="PlaybackReadResponse.Frames"/> is converted to a list of <see cref="DriverBrowseFrameResponse"/> while <see cref="PlaybackReadResponse.Previous"/>, <see cref="PlaybackReadResponse.Next"/> and <see cref="PlaybackReadResponse.SequenceNumber"/> are copied over 1:1.
        /// </summary>
        /// <param name="data">The <see cref="PlaybackReadResponse"/> to convert.</param>
        /// <returns>The created <see cref="DriverBrowseMediaResponse"/></returns>
        public DriverBrowseMediaResponse GetMediaData(PlaybackReadResponse data)
        {
            // Frames keep their input order. The same HeaderAndData array is both wrapped as the
            // frame buffer and read for its timestamp.
            var driverResponse = new DriverBrowseMediaResponse((from frame in data.Frames
                select new DriverBrowseFrameResponse(new ReadOnlySharedBuffer(frame.HeaderAndData),
                    FetchDate(frame.HeaderAndData), frame.AnyMotion
                )).ToArray(),
                data.Previous, data.Next, data.SequenceNumber, null);

            return driverResponse;
        }


        /// <summary>
        /// The timestamp is the 8 bytes at offset 12, read big-endian, so a frame shorter than 20
        /// bytes throws IndexOutOfRangeException.
        /// </summary>
        private static DateTime FetchDate(byte[] data)
        {
            return EpochToDateTime((long)Get8Bytes(data, 12));
        }

        /// <summary>
        /// Big-endian: data[offset] is the high byte. For example, 0x01 0x02 gives 0x0102 = 258.
        /// </summary>
        private static uint Get2Bytes(byte[] data, int offset)
        {
            return ((uint)data[offset] << 8) + (data[offset + 1]);
        }

        private static ulong Get4Bytes(byte[] data, int offset)
        {
            // The uint shift stays within 32 bits, because the upper pair only fills bits 16 to
            // 31.
            return ((ulong)(Get2Bytes(data, offset) << 16) + Get2Bytes(data, offset + 2));
        }

        private static ulong Get8Bytes(byte[] data, int offset)
        {
            return ((Get4Bytes(data, offset) << 32) + Get4Bytes(data, offset + 4));
        }

        /// <summary>
        /// The input is milliseconds since 1970-01-01 UTC, and each millisecond is 10000 ticks. For
        /// example, 1000 gives 1970-01-01 00:00:01 UTC.
        /// </summary>
        private static DateTime EpochToDateTime(long epocTime)
        {
            return new DateTime((epocTime * 10000) + Date1970.Ticks, DateTimeKind.Utc);
        }
    }
}
