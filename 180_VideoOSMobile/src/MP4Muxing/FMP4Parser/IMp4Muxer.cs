using System;
using System.Collections.Generic;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Boxes.Implementations.SampleEntries;
using VideoOS.Mobile.Portable.VideoChannel;

namespace VideoOS.Mobile.MP4Muxing.FMP4Parser
{
    /// <summary>
    /// Turns a group of frames (a GOP or a timed group) into one MP4 segment and fills the
    /// fragment info from what it wrote. Returns null for a codec it has no implementer for.
    /// </summary>
    public interface IMp4Muxer
    {
        byte[] Mux(IReadOnlyList<GbdVideoData> h264Input, Fmp4FragmentInfo fmp4FragmentInfo);
    }

    /// <summary>
    /// Writes the fMP4 boxes itself (init segment, then one moof and mdat for the frames), with
    /// no Media Foundation.
    /// </summary>
    public interface IFmp4Fragmenter : IMp4Muxer
    {
    }

    /// <summary>
    /// What one codec adds to the muxers: the GBD codec type it serves and its sample entry,
    /// built from the parameter sets of a frame; null where the frame holds none.
    /// </summary>
    public interface IMp4MuxerCodecImpl
    {
        uint CodecType { get; }

        VisualSampleEntry CreateVisualSampleEntry(GbdVideoData frame, CodecOutputParams codecOutputParams);
    }

    /// <summary>Picture size of the muxed video.</summary>
    public class CodecOutputParams
    {
        public uint Width { get; set; }
        public uint Height { get; set; }
    }

    public interface IFmp4FragmentInfo
    {
        /// <summary>GBD codec type of the frames (see GbdVideoData.GbdCodecH264).</summary>
        uint CodecType { get; }
        CodecOutputParams CodecOutputParams { get; }
        /// <summary>Time from the first frame to the end of the last.</summary>
        TimeSpan WholeSegmentDuration { get; }
    }

    /// <summary>
    /// Input of a mux (codec, size, duration) and, after it, what the segment holds, as
    /// <see cref="Fmp4FragmentInfoParser"/> read it.
    /// </summary>
    public class Fmp4FragmentInfo : IFmp4FragmentInfo
    {
        public uint CodecType { get; set; }
        public CodecOutputParams CodecOutputParams { get; set; } = new CodecOutputParams();
        public TimeSpan WholeSegmentDuration { get; set; }

        /// <summary>Units per second of the track's times.</summary>
        public uint Timescale { get; set; }
        /// <summary>Length of ftyp and moov at the start of the segment.</summary>
        public int InitSegmentLength { get; set; }
        public int FragmentsCount { get; set; }
        public int SamplesCount { get; set; }
        /// <summary>Sum of the sample durations.</summary>
        public TimeSpan MediaDuration { get; set; }
    }
}
