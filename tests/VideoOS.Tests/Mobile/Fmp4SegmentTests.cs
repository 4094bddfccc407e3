using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoOS.Mobile.MP4Muxing.FMP4Parser;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Boxes;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Mp4MuxerCodecs;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.VideoChannel.Muxing;
using Xunit;

namespace VideoOS.Tests.Mobile
{
    /// <summary>
    /// The live segments the mobile server streams to the web client: a group of H.264 frames muxed into a
    /// fragmented MP4 by the fragmenter that the live segmenter makes (H.264 and H.265 codecs), read back by
    /// the fragment parser and joined by the remuxer.
    /// </summary>
    public class Fmp4SegmentTests
    {
        private static readonly byte[] Sps = { 0x67, 0x42, 0xC0, 0x1E, 0xDA, 0x02, 0x80 };
        private static readonly byte[] Pps = { 0x68, 0xCE, 0x3C, 0x80 };
        private static readonly byte[] Idr = { 0x65, 0x88, 0x84, 0x00, 0x10 };
        private static readonly byte[] Inter = { 0x41, 0x9A, 0x02 };

        private static readonly IMp4MuxerCodecImpl[] LiveSegmenterCodecs = { new H264Mp4MuxerCodec(), new H265Mp4MuxerCodec() };

        /// <summary>A GBD frame: its 32-byte header, then the Annex B NAL units.</summary>
        private static GbdVideoData Frame(bool sync, params byte[][] nalUnits)
        {
            var data = new MemoryStream();
            data.Write(new byte[32], 0, 32);
            foreach (var nal in nalUnits)
            {
                data.Write(new byte[] { 0, 0, 0, 1 }, 0, 4);
                data.Write(nal, 0, nal.Length);
            }
            return new GbdVideoData(data.ToArray()) { IsSyncFrame = sync, Duration = 40 };
        }

        private static List<GbdVideoData> Gop() => new List<GbdVideoData> { Frame(true, Sps, Pps, Idr), Frame(false, Inter), Frame(false, Inter) };

        private static Fmp4FragmentInfo H264Info() => new Fmp4FragmentInfo
        {
            CodecType = GbdVideoData.GbdCodecH264,
            CodecOutputParams = new CodecOutputParams { Width = 640, Height = 480 },
            WholeSegmentDuration = TimeSpan.FromMilliseconds(120)
        };

        [Fact]
        public void H264Gop_MuxedIntoLiveSegment_ParsesBackWithItsFramesAndParameterSets()
        {
            var info = H264Info();

            var segment = new Fmp4FragmenterInstance(LiveSegmenterCodecs).Mux(Gop(), info);

            var boxes = Box.Parse(segment, 0, segment.Length);
            Assert.Equal(new[] { "ftyp", "moov", "moof", "mdat" }, boxes.Select(b => b.Type));
            var sampleDescription = boxes[1].Find("stsd").Payload;
            Assert.Contains(Enumerable.Range(0, sampleDescription.Length - Sps.Length), i => sampleDescription.Skip(i).Take(Sps.Length).SequenceEqual(Sps));
            Assert.Equal(1, info.FragmentsCount);
            Assert.Equal(3, info.SamplesCount);
            Assert.Equal(TimeSpan.FromMilliseconds(120), info.MediaDuration);
            Assert.Equal(boxes[0].ToArray().Length + boxes[1].ToArray().Length, info.InitSegmentLength);
            // Samples are length-prefixed NAL units: SPS, PPS and IDR of the key frame first.
            Assert.Equal(new byte[] { 0, 0, 0, (byte)Sps.Length }.Concat(Sps), boxes[3].Payload.Take(4 + Sps.Length));
        }

        [Fact]
        public void TwoFragments_Joined_BecomeOneFragmentWithAllSamplesInOrder()
        {
            var fragmenter = new Fmp4FragmenterInstance(LiveSegmenterCodecs);
            var first = H264Info();
            var segment1 = fragmenter.Mux(Gop(), first);
            var segment2 = fragmenter.Mux(Gop(), H264Info());
            var twoFragments = segment1.Concat(segment2.Skip(first.InitSegmentLength)).ToArray();

            var joined = Fmp4Remuxer.Do(twoFragments, true);

            var joinedInfo = new Fmp4FragmentInfo();
            Fmp4FragmentInfoParser.Do(joined, joinedInfo);
            Assert.Equal(1, joinedInfo.FragmentsCount);
            Assert.Equal(6, joinedInfo.SamplesCount);
            Assert.Equal(TimeSpan.FromMilliseconds(240), joinedInfo.MediaDuration);
            var mediaData = Box.Parse(twoFragments, 0, twoFragments.Length).Where(b => b.Type == "mdat").SelectMany(b => b.Payload);
            Assert.Equal(mediaData, Box.Parse(joined, 0, joined.Length).Single(b => b.Type == "mdat").Payload);
            Assert.Equal(twoFragments, Fmp4Remuxer.Do(twoFragments, false));
        }

        [Fact]
        public void FramesTheMuxersCannotDescribe_GiveNoSegment()
        {
            // H.265 frames that carry no VPS/SPS/PPS: the fragmenter has no sample entry to write.
            var hevc = new Fmp4FragmentInfo { CodecType = GbdVideoData.GbdCodecH265 };
            Assert.Null(new Fmp4FragmenterInstance(LiveSegmenterCodecs).Mux(Gop(), hevc));

            // A codec the Media Foundation muxer has no implementer for is refused before Media Foundation is asked.
            var muxer = new MfMp4Muxer(true, true, new IMp4MuxerCodecImpl[] { new H264Mp4MuxerCodec() });
            Assert.Null(muxer.Mux(Gop(), hevc));
        }
    }
}
