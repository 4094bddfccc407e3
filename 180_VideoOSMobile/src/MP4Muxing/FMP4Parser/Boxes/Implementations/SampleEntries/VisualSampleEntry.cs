using System.IO;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Extensions;

namespace VideoOS.Mobile.MP4Muxing.FMP4Parser.Boxes.Implementations.SampleEntries
{
    /// <summary>
    /// Sample entry of a video track ('avc1', 'hvc1'): picture size and, as its first child, the
    /// decoder configuration box.
    /// </summary>
    public class VisualSampleEntry : Box
    {
        public VisualSampleEntry(string type, ushort width, ushort height)
            : base(type)
        {
            Width = width;
            Height = height;
        }

        public ushort Width { get; }
        public ushort Height { get; }

        protected override void WritePayload(Stream stream)
        {
            stream.WriteBytes(new byte[6]);         // reserved
            stream.WriteUInt16BE(1);                // data_reference_index
            stream.WriteBytes(new byte[16]);        // pre_defined, reserved, pre_defined
            stream.WriteUInt16BE(Width);
            stream.WriteUInt16BE(Height);
            stream.WriteUInt32BE(0x00480000);       // 72 dpi
            stream.WriteUInt32BE(0x00480000);
            stream.WriteUInt32BE(0);                // reserved
            stream.WriteUInt16BE(1);                // frame_count
            stream.WriteBytes(new byte[32]);        // compressorname
            stream.WriteUInt16BE(0x0018);           // depth
            stream.WriteUInt16BE(0xFFFF);           // pre_defined = -1
        }
    }
}
