using System.IO;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Extensions;

namespace VideoOS.Mobile.MP4Muxing.FMP4Parser.Boxes.Implementations.SampleEntries
{
    /// <summary>
    /// 'avcC': the H.264 sequence and picture parameter sets (NAL units without start code),
    /// with NAL lengths of four bytes in the samples.
    /// </summary>
    public class AvcDecoderConfigurationBox : Box
    {
        public AvcDecoderConfigurationBox(byte[] spsData, byte[] ppsData)
            : base("avcC")
        {
            SpsData = spsData;
            PpsData = ppsData;
        }

        public byte[] SpsData { get; }
        public byte[] PpsData { get; }

        protected override void WritePayload(Stream stream)
        {
            stream.WriteByte(1);            // configurationVersion
            stream.WriteByte(SpsData[1]);   // AVCProfileIndication
            stream.WriteByte(SpsData[2]);   // profile_compatibility
            stream.WriteByte(SpsData[3]);   // AVCLevelIndication
            stream.WriteByte(0xFF);         // lengthSizeMinusOne = 3
            stream.WriteByte(0xE1);         // one SPS
            stream.WriteUInt16BE((ushort)SpsData.Length);
            stream.WriteBytes(SpsData);
            stream.WriteByte(1);            // one PPS
            stream.WriteUInt16BE((ushort)PpsData.Length);
            stream.WriteBytes(PpsData);
        }
    }
}
