/*
 * Builds the hvc1 sample entry for H.265 by wrapping the first VPS, SPS and PPS NAL units of one
 * frame in an hvcC box. If any of the three is missing it returns null.
 */
using System.Linq;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Boxes.Implementations.SampleEntries;
using VideoOS.Mobile.Portable.VideoChannel;

namespace VideoOS.Mobile.MP4Muxing.FMP4Parser.Mp4MuxerCodecs
{
    /// <summary>H.265 frames ('hvc1' with 'hvcC'); VPS is NAL type 32, SPS 33, PPS 34.</summary>
    public class H265Mp4MuxerCodec : IMp4MuxerCodecImpl
    {
        public uint CodecType => GbdVideoData.GbdCodecH265;

        public VisualSampleEntry CreateVisualSampleEntry(GbdVideoData frame, CodecOutputParams codecOutputParams)
        {
            var units = NalUnits.Split(frame);
            // The NAL type is bits 1 to 6 of the first byte: 0x40 gives 32, 0x42 gives 33 and 0x44
            // gives 34. The SPS must be longer than 16 bytes.
            var vps = units.FirstOrDefault(u => ((u[0] >> 1) & 0x3F) == 32);
            var sps = units.FirstOrDefault(u => ((u[0] >> 1) & 0x3F) == 33 && u.Length > 16);
            var pps = units.FirstOrDefault(u => ((u[0] >> 1) & 0x3F) == 34);
            if (vps == null || sps == null || pps == null)
            {
                return null;
            }
            var entry = new VisualSampleEntry("hvc1", (ushort)codecOutputParams.Width, (ushort)codecOutputParams.Height);
            entry.Add(new HevcDecoderConfigurationBox(vps, sps, pps));
            return entry;
        }
    }
}
