/*
 * Parses and writes the fragment layer of an MP4. Read parses the top-level boxes, takes the
 * timescale from mdhd and the track defaults from trex, then walks every moof. For each moof it
 * resolves the track fragment header and hands each trun to ReadTrun, which appends fully resolved
 * samples to one list. WriteFragment is the muxer's reverse: it builds the moof twice to learn its
 * size, then writes the mdat right after it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Boxes;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Extensions;

namespace VideoOS.Mobile.MP4Muxing.FMP4Parser
{
    /// <summary>One sample of a track fragment with every value resolved from its defaults.</summary>
    internal class Fmp4Sample
    {
        public uint Duration;
        public uint Size;
        public uint Flags;
        public int CompositionOffset;
        /// <summary>
        /// Absolute offset of the sample's bytes in the parsed content, counted from the same
        /// origin as the moof's SourceOffset.
        /// </summary>
        public int DataOffset;
    }

    /// <summary>
    /// Reads the top boxes of an MP4 file and the samples of each of its fragments (the first
    /// track fragment of each moof; the muxers write one video track).
    /// </summary>
    internal class Fmp4Fragments
    {
        public List<Box> TopBoxes;
        public uint Timescale;
        /// <summary>
        /// Starts at 1 and is overwritten by every fragment read, so it holds the track of the last
        /// fragment.
        /// </summary>
        public uint TrackId = 1;
        /// <summary>
        /// SequenceNumber and BaseMediaDecodeTime come from the first fragment only. Samples
        /// collects the samples of all fragments in file order.
        /// </summary>
        public uint SequenceNumber;
        public ulong BaseMediaDecodeTime;
        public readonly List<Fmp4Sample> Samples = new List<Fmp4Sample>();
        public int FragmentsCount;

        public static Fmp4Fragments Read(byte[] content)
        {
            var result = new Fmp4Fragments { TopBoxes = Box.Parse(content, 0, content.Length) };
            var moov = result.TopBoxes.FirstOrDefault(b => b.Type == "moov");
            var mdhd = moov?.Find("mdhd");
            if (mdhd != null)
            {
                // The timescale follows version and flags plus the creation and modification
                // times. It sits at 4 + 4 + 4 = 12 for version 0 and at 4 + 8 + 8 = 20 for version
                // 1.
                result.Timescale = mdhd.Payload.ReadUInt32BE(mdhd.Payload[0] == 1 ? 20 : 12);
            }
            var trex = moov?.Find("trex");
            // In trex, version and flags, track ID and sample description index take 12 bytes. The
            // default duration, size and flags follow at 12, 16 and 20; without a trex all three
            // are 0.
            var trexDuration = trex?.Payload.ReadUInt32BE(12) ?? 0;
            var trexSize = trex?.Payload.ReadUInt32BE(16) ?? 0;
            var trexFlags = trex?.Payload.ReadUInt32BE(20) ?? 0;

            foreach (var moof in result.TopBoxes.Where(b => b.Type == "moof"))
            {
                var traf = moof.Children.FirstOrDefault(b => b.Type == "traf");
                if (traf == null)
                {
                    continue;
                }
                // The post-increment means only the first moof that has a traf sets the sequence
                // number and decode time. A moof without an mfhd reads as sequence 1.
                if (result.FragmentsCount++ == 0)
                {
                    result.SequenceNumber = moof.Find("mfhd")?.Payload.ReadUInt32BE(4) ?? 1;
                    var tfdt = traf.Find("tfdt");
                    if (tfdt != null)
                    {
                        result.BaseMediaDecodeTime = tfdt.Payload[0] == 1 ? tfdt.Payload.ReadUInt64BE(4) : tfdt.Payload.ReadUInt32BE(4);
                    }
                }

                var tfhd = traf.Find("tfhd").Payload;
                // Only the low 24 bits are flags. Fields follow the track ID in flag order: base
                // data offset (0x01, 8 bytes), description index (0x02, skipped), then default
                // duration, size and flags.
                var tfhdFlags = tfhd.ReadUInt32BE(0) & 0xFFFFFF;
                result.TrackId = tfhd.ReadUInt32BE(4);
                var pos = 8;
                // Without an explicit base data offset, sample offsets count from the start of
                // this moof. That is what the default-base-is-moof flag written by WriteFragment
                // asks for.
                long baseOffset = moof.SourceOffset;
                if ((tfhdFlags & 0x01) != 0) { baseOffset = (long)tfhd.ReadUInt64BE(pos); pos += 8; }
                if ((tfhdFlags & 0x02) != 0) { pos += 4; }
                var defDuration = trexDuration;
                var defSize = trexSize;
                var defFlags = trexFlags;
                if ((tfhdFlags & 0x08) != 0) { defDuration = tfhd.ReadUInt32BE(pos); pos += 4; }
                if ((tfhdFlags & 0x10) != 0) { defSize = tfhd.ReadUInt32BE(pos); pos += 4; }
                if ((tfhdFlags & 0x20) != 0) { defFlags = tfhd.ReadUInt32BE(pos); }

                foreach (var trun in traf.Children.Where(b => b.Type == "trun"))
                {
                    ReadTrun(trun.Payload, baseOffset, defDuration, defSize, defFlags, result.Samples);
                }
            }
            return result;
        }

        private static void ReadTrun(byte[] trun, long baseOffset, uint defDuration, uint defSize, uint defFlags, List<Fmp4Sample> samples)
        {
            var version = trun[0];
            var flags = trun.ReadUInt32BE(0) & 0xFFFFFF;
            var count = trun.ReadUInt32BE(4);
            var pos = 8;
            var dataOffset = baseOffset;
            if ((flags & 0x001) != 0) { dataOffset += (int)trun.ReadUInt32BE(pos); pos += 4; }
            uint? firstFlags = null;
            if ((flags & 0x004) != 0) { firstFlags = trun.ReadUInt32BE(pos); pos += 4; }
            for (var i = 0; i < count; i++)
            {
                // first_sample_flags (0x004) replace the default flags of sample 0 only. A
                // per-sample flags field (0x400) still overrides them.
                var sample = new Fmp4Sample { Duration = defDuration, Size = defSize, Flags = i == 0 && firstFlags.HasValue ? firstFlags.Value : defFlags };
                if ((flags & 0x100) != 0) { sample.Duration = trun.ReadUInt32BE(pos); pos += 4; }
                if ((flags & 0x200) != 0) { sample.Size = trun.ReadUInt32BE(pos); pos += 4; }
                if ((flags & 0x400) != 0) { sample.Flags = trun.ReadUInt32BE(pos); pos += 4; }
                if ((flags & 0x800) != 0)
                {
                    var value = trun.ReadUInt32BE(pos);
                    // Version 0 offsets are unsigned and have their top bit cleared to fit an int.
                    // Version 1 offsets are signed and reinterpreted as they stand.
                    sample.CompositionOffset = version == 0 ? (int)(value & int.MaxValue) : (int)value;
                    pos += 4;
                }
                // Samples lie back to back. With base 1000, data offset 120 and sizes 500 and 300,
                // the samples start at 1120 and 1620.
                sample.DataOffset = (int)dataOffset;
                dataOffset += sample.Size;
                samples.Add(sample);
            }
        }

        /// <summary>
        /// A moof with one traf (default-base-is-moof, first decode time) whose trun names each
        /// sample's duration, size, flags and, where any is not 0, composition offset; followed
        /// by the mdat it points into.
        /// </summary>
        public static void WriteFragment(Stream stream, uint sequenceNumber, uint trackId, ulong baseMediaDecodeTime, IReadOnlyList<Fmp4Sample> samples, IReadOnlyList<byte[]> payloads)
        {
            // A version 1 trun with flag 0xF01 is used only when some sample has a composition
            // offset. Otherwise flags 0x701 give a data offset plus duration, size and flags per
            // sample.
            var withOffsets = samples.Any(s => s.CompositionOffset != 0);
            Box BuildMoof(int dataOffset) => new Box("moof")
                .Add(Box.Full("mfhd", 0, 0, s => s.WriteUInt32BE(sequenceNumber)))
                .Add(new Box("traf")
                    .Add(Box.Full("tfhd", 0, 0x020000, s => s.WriteUInt32BE(trackId)))
                    .Add(Box.Full("tfdt", 1, 0, s => s.WriteUInt64BE(baseMediaDecodeTime)))
                    .Add(Box.Full("trun", (byte)(withOffsets ? 1 : 0), withOffsets ? 0xF01u : 0x701u, s =>
                    {
                        s.WriteUInt32BE((uint)samples.Count);
                        s.WriteUInt32BE((uint)dataOffset);
                        foreach (var sample in samples)
                        {
                            s.WriteUInt32BE(sample.Duration);
                            s.WriteUInt32BE(sample.Size);
                            s.WriteUInt32BE(sample.Flags);
                            if (withOffsets)
                            {
                                s.WriteUInt32BE((uint)sample.CompositionOffset);
                            }
                        }
                    })));

            // The moof's size does not depend on the data offset value, so a first build with 0
            // measures it. The offset is that size plus the 8-byte mdat header, so a 100-byte moof
            // points at byte 108.
            var moofSize = BuildMoof(0).ToArray().Length;
            BuildMoof(moofSize + 8).Write(stream);
            // The mdat size includes its own 8-byte header. The payloads follow in sample order,
            // matching the sizes listed in trun.
            stream.WriteUInt32BE((uint)(payloads.Sum(p => p.Length) + 8));
            stream.WriteBytes(System.Text.Encoding.ASCII.GetBytes("mdat"));
            foreach (var payload in payloads)
            {
                stream.WriteBytes(payload);
            }
        }
    }
}
