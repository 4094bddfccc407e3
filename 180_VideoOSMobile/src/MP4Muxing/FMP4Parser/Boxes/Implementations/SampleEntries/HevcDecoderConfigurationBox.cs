using System.Collections.Generic;
using System.IO;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Extensions;

namespace VideoOS.Mobile.MP4Muxing.FMP4Parser.Boxes.Implementations.SampleEntries
{
    /// <summary>
    /// 'hvcC': the H.265 video, sequence and picture parameter sets (NAL units without start
    /// code), with NAL lengths of four bytes in the samples. Profile, tier and level are copied
    /// from the SPS; 4:2:0 and 8 bits are written as chroma format and depths.
    /// </summary>
    public class HevcDecoderConfigurationBox : Box
    {
        public HevcDecoderConfigurationBox(byte[] vpsData, byte[] spsData, byte[] ppsData)
            : base("hvcC")
        {
            VpsData = vpsData;
            SpsData = spsData;
            PpsData = ppsData;
        }

        public byte[] VpsData { get; }
        public byte[] SpsData { get; }
        public byte[] PpsData { get; }

        protected override void WritePayload(Stream stream)
        {
            // After the two-byte NAL header and one byte of ids, the SPS holds profile_tier_level:
            // 1 byte space/tier/profile, 4 bytes compatibility, 6 bytes constraints, 1 byte level.
            var rbsp = RemoveEmulationPrevention(SpsData);
            stream.WriteByte(1);                            // configurationVersion
            stream.Write(rbsp, 3, 12);
            stream.WriteUInt16BE(0xF000);                   // min_spatial_segmentation_idc
            stream.WriteByte(0xFC);                         // parallelismType
            stream.WriteByte(0xFD);                         // chroma_format_idc = 1
            stream.WriteByte(0xF8);                         // bit_depth_luma_minus8
            stream.WriteByte(0xF8);                         // bit_depth_chroma_minus8
            stream.WriteUInt16BE(0);                        // avgFrameRate
            stream.WriteByte(0x0B);                         // one temporal layer, lengthSizeMinusOne = 3
            stream.WriteByte(3);                            // numOfArrays
            WriteArray(stream, 32, VpsData);
            WriteArray(stream, 33, SpsData);
            WriteArray(stream, 34, PpsData);
        }

        private static void WriteArray(Stream stream, byte nalType, byte[] nal)
        {
            stream.WriteByte((byte)(0x80 | nalType));       // array_completeness
            stream.WriteUInt16BE(1);
            stream.WriteUInt16BE((ushort)nal.Length);
            stream.WriteBytes(nal);
        }

        /// <summary>Drops the 0x03 that follows each 00 00 inside a NAL unit.</summary>
        private static byte[] RemoveEmulationPrevention(byte[] nal)
        {
            var result = new List<byte>(nal.Length);
            var zeros = 0;
            foreach (var b in nal)
            {
                if (zeros >= 2 && b == 3)
                {
                    zeros = 0;
                    continue;
                }
                zeros = b == 0 ? zeros + 1 : 0;
                result.Add(b);
            }
            return result.ToArray();
        }
    }
}
