/*
 * Builds the avc1 sample entry for H.264 by wrapping the first SPS and PPS NAL units of one frame
 * in an avcC box. A frame lacking either yields null, which makes Mux return null.
 */
using System.Linq;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Boxes.Implementations.SampleEntries;
using VideoOS.Mobile.Portable.VideoChannel;

namespace VideoOS.Mobile.MP4Muxing.FMP4Parser.Mp4MuxerCodecs
{
    /// <summary>H.264 frames ('avc1' with 'avcC'); SPS is NAL type 7, PPS type 8.</summary>
    public class H264Mp4MuxerCodec : IMp4MuxerCodecImpl
    {
        public uint CodecType => GbdVideoData.GbdCodecH264;

        public VisualSampleEntry CreateVisualSampleEntry(GbdVideoData frame, CodecOutputParams codecOutputParams)
        {
            var units = NalUnits.Split(frame);
            // The NAL type is the low five bits of the first byte, so 0x67 is type 7. The SPS must
            // be longer than three bytes.
            var sps = units.FirstOrDefault(u => (u[0] & 0x1F) == 7 && u.Length > 3);
            var pps = units.FirstOrDefault(u => (u[0] & 0x1F) == 8);
            if (sps == null || pps == null)
            {
                return null;
            }
            var entry = new VisualSampleEntry("avc1", (ushort)codecOutputParams.Width, (ushort)codecOutputParams.Height);
            entry.Add(new AvcDecoderConfigurationBox(sps, pps));
            return entry;
        }
    }
}
