using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.VideoChannel;

namespace VideoOS.Mobile.MP4Muxing.FMP4Parser.Mp4MuxerCodecs
{
    /// <summary>
    /// Splits the Annex B payload of a GBD frame (NAL units behind 00 00 01 or 00 00 00 01
    /// start codes) into its NAL units, without start codes.
    /// </summary>
    public static class NalUnits
    {
        public static List<byte[]> Split(GbdVideoData frame)
        {
            var units = new List<byte[]>();
            var buffer = frame?.ByteBuffer;
            if (buffer == null)
            {
                return units;
            }
            var data = buffer.data;
            var end = buffer.offset + buffer.lenWritten;
            var start = -1;
            var i = buffer.offset;
            while (i + 2 < end)
            {
                if (data[i] == 0 && data[i + 1] == 0 && data[i + 2] == 1)
                {
                    if (start >= 0)
                    {
                        AddUnit(units, data, start, i);
                    }
                    i += 3;
                    start = i;
                }
                else
                {
                    i++;
                }
            }
            if (start >= 0)
            {
                AddUnit(units, data, start, end);
            }
            return units;
        }

        /// <summary>Zero bytes before the next start code belong to it (four-byte start codes).</summary>
        private static void AddUnit(List<byte[]> units, byte[] data, int start, int end)
        {
            while (end > start && data[end - 1] == 0)
            {
                end--;
            }
            if (end > start)
            {
                var unit = new byte[end - start];
                Buffer.BlockCopy(data, start, unit, 0, unit.Length);
                units.Add(unit);
            }
        }
    }
}
