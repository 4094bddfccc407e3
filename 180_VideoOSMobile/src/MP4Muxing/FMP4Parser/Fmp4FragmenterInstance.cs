/*
 * Builds a complete fragmented MP4 in memory from a list of GBD frames. Mux drops unusable frames
 * and asks the implementer registered for the codec type for a sample entry built from the first
 * frame. It then turns every frame into a length-prefixed sample. WriteFtyp and CreateMoov write
 * the header and a movie box with empty sample tables, and Fmp4Fragments.WriteFragment appends one
 * moof and mdat. Between calls the only state is the implementer map and a fragment sequence
 * number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Boxes;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Extensions;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Mp4MuxerCodecs;
using VideoOS.Mobile.Portable.VideoChannel;

namespace VideoOS.Mobile.MP4Muxing.FMP4Parser
{
    /// <summary>
    /// Writes a fragmented MP4 of one video track from GBD frames: ftyp and moov (sample entry
    /// from the codec implementer and the first frame), then one moof and mdat with every frame
    /// as a sample (NAL units with four-byte lengths). Times are in milliseconds from 0; a frame
    /// without duration gets its share of the whole segment duration.
    /// </summary>
    public class Fmp4FragmenterInstance : IFmp4Fragmenter
    {
        private const uint Timescale = 1000;
        private const uint TrackId = 1;
        private const uint SyncSampleFlags = 0x02000000;     // depends on no other sample
        private const uint NonSyncSampleFlags = 0x01010000;  // depends on others, not a sync sample

        /// <summary>
        /// Nine 32-bit entries written row by row into mvhd and tkhd. The first eight are 16.16
        /// fixed point and the last is 2.30, so both 0x00010000 and 0x40000000 mean 1.
        /// </summary>
        private static readonly uint[] _unityMatrix = { 0x00010000, 0, 0, 0, 0x00010000, 0, 0, 0, 0x40000000 };

        /// <summary>
        /// Keyed by each implementer's CodecType; the constructor uses Dictionary.Add, so two
        /// implementers with the same codec type throw ArgumentException.
        /// </summary>
        private readonly Dictionary<uint, IMp4MuxerCodecImpl> _codecImplementers = new Dictionary<uint, IMp4MuxerCodecImpl>();
        /// <summary>
        /// Never reset, and pre-incremented only after a sample entry was built. The first written
        /// fragment is therefore number 1, and calls that return null leave it unchanged.
        /// </summary>
        private uint _sequenceNumber;

        public Fmp4FragmenterInstance(IReadOnlyCollection<IMp4MuxerCodecImpl> codecImplementers)
        {
            foreach (var item in codecImplementers)
            {
                _codecImplementers.Add(item.CodecType, item);
            }
        }

        public byte[] Mux(IReadOnlyList<GbdVideoData> h264Input, Fmp4FragmentInfo fmp4FragmentInfo)
        {
            // Frames that are null or have no ByteBuffer are dropped before counting, so they take
            // no share of the segment duration.
            var frames = h264Input.Where(f => f?.ByteBuffer != null).ToList();
            // Returns null when no usable frame is left or no implementer matches the codec type.
            // Just below, it also returns null when the implementer cannot build a sample entry
            // from the first frame.
            if (frames.Count == 0 || !_codecImplementers.TryGetValue(fmp4FragmentInfo.CodecType, out var codec))
            {
                return null;
            }
            var sampleEntry = codec.CreateVisualSampleEntry(frames[0], fmp4FragmentInfo.CodecOutputParams);
            if (sampleEntry == null)
            {
                return null;
            }

            // This is integer division in milliseconds. A 2000 ms segment of 30 frames gives 66,
            // so thirty default durations sum to 1980 ms, short by the truncated remainder.
            var defaultDuration = (uint)(fmp4FragmentInfo.WholeSegmentDuration.TotalMilliseconds / frames.Count);
            var samples = new List<Fmp4Sample>();
            var payloads = new List<byte[]>();
            foreach (var frame in frames)
            {
                var payload = new MemoryStream();
                // Each NAL unit gets a four-byte big-endian length before its bytes, so a 5-byte
                // unit becomes 9 bytes of payload. Size below is the length of the whole prefixed
                // payload.
                foreach (var unit in NalUnits.Split(frame))
                {
                    payload.WriteUInt32BE((uint)unit.Length);
                    payload.WriteBytes(unit);
                }
                payloads.Add(payload.ToArray());
                samples.Add(new Fmp4Sample
                {
                    Duration = frame.Duration > 0 ? frame.Duration : defaultDuration,
                    Size = (uint)payload.Length,
                    Flags = frame.IsSyncFrame ? SyncSampleFlags : NonSyncSampleFlags
                });
            }
            // Summed as long so adding many durations cannot overflow. The total is then cast to
            // uint for the 32-bit duration fields of mvhd, tkhd and mdhd.
            var duration = (uint)samples.Sum(s => (long)s.Duration);

            var output = new MemoryStream();
            // The order is ftyp, then moov, then the fragment. The fragment's decode time starts
            // at 0 to match the movie's millisecond timeline.
            WriteFtyp(output, sampleEntry.Type);
            CreateMoov(sampleEntry, fmp4FragmentInfo.CodecOutputParams, duration).Write(output);
            Fmp4Fragments.WriteFragment(output, ++_sequenceNumber, TrackId, 0, samples, payloads);

            var content = output.ToArray();
            // The finished bytes and the caller's Fmp4FragmentInfo are passed to
            // Fmp4FragmentInfoParser.Do before the same bytes are returned.
            Fmp4FragmentInfoParser.Do(content, fmp4FragmentInfo);
            return content;
        }

        /// <summary>
        /// Writes major brand iso6 with minor version 0, then the compatible brands. The last brand
        /// is the sample entry's type, such as avc1 or hvc1 from the codec implementers.
        /// </summary>
        private static void WriteFtyp(Stream stream, string codecBrand)
        {
            var ftyp = new MemoryStream();
            ftyp.WriteBytes(Encoding.ASCII.GetBytes("iso6"));
            ftyp.WriteUInt32BE(0);
            foreach (var brand in new[] { "iso6", "isom", "mp41", codecBrand })
            {
                ftyp.WriteBytes(Encoding.ASCII.GetBytes(brand));
            }
            new Box("ftyp", ftyp.ToArray()).Write(stream);
        }

        private static Box CreateMoov(Box sampleEntry, CodecOutputParams size, uint duration)
        {
            // Entry count 1 followed by the single sample entry; trex below refers to it as
            // description index 1.
            var stsd = Box.Full("stsd", 0, 0, s => s.WriteUInt32BE(1));
            stsd.Add(sampleEntry);

            // The stts, stsc, stsz and stco tables carry zero entries because every sample is
            // described by the fragment's trun. The mvex box marks the file as fragmented.
            return new Box("moov")
                .Add(Box.Full("mvhd", 0, 0, s =>
                {
                    s.WriteUInt64BE(0);                 // creation and modification time
                    s.WriteUInt32BE(Timescale);
                    s.WriteUInt32BE(duration);
                    s.WriteUInt32BE(0x00010000);        // rate 1.0
                    s.WriteUInt16BE(0x0100);            // volume 1.0
                    s.WriteBytes(new byte[10]);
                    WriteMatrix(s);
                    s.WriteBytes(new byte[24]);
                    s.WriteUInt32BE(TrackId + 1);       // next_track_ID
                }))
                .Add(new Box("trak")
                    .Add(Box.Full("tkhd", 0, 3, s =>   // enabled, in movie
                    {
                        s.WriteUInt64BE(0);
                        s.WriteUInt32BE(TrackId);
                        s.WriteUInt32BE(0);
                        s.WriteUInt32BE(duration);
                        s.WriteBytes(new byte[16]);     // reserved, layer, group, volume, reserved
                        WriteMatrix(s);
                        // Width and height are written as 16.16 fixed point, so a width of 1920
                        // becomes 0x07800000.
                        s.WriteUInt32BE(size.Width << 16);
                        s.WriteUInt32BE(size.Height << 16);
                    }))
                    .Add(new Box("mdia")
                        .Add(Box.Full("mdhd", 0, 0, s =>
                        {
                            s.WriteUInt64BE(0);
                            s.WriteUInt32BE(Timescale);
                            s.WriteUInt32BE(duration);
                            s.WriteUInt16BE(0x55C4);    // language 'und'
                            s.WriteUInt16BE(0);
                        }))
                        .Add(Box.Full("hdlr", 0, 0, s =>
                        {
                            // The hdlr payload is pre_defined 0, handler type vide, 12 reserved
                            // bytes, and a null-terminated name.
                            s.WriteUInt32BE(0);
                            s.WriteBytes(Encoding.ASCII.GetBytes("vide"));
                            s.WriteBytes(new byte[12]);
                            s.WriteBytes(Encoding.ASCII.GetBytes("VideoHandler\0"));
                        }))
                        .Add(new Box("minf")
                            .Add(Box.Full("vmhd", 0, 1, s => s.WriteBytes(new byte[8])))
                            .Add(new Box("dinf")
                                .Add(Box.Full("dref", 0, 0, s =>
                                {
                                    s.WriteUInt32BE(1);
                                    Box.Full("url ", 0, 1, null).Write(s);   // media in this file
                                })))
                            .Add(new Box("stbl")
                                .Add(stsd)
                                .Add(Box.Full("stts", 0, 0, s => s.WriteUInt32BE(0)))
                                .Add(Box.Full("stsc", 0, 0, s => s.WriteUInt32BE(0)))
                                .Add(Box.Full("stsz", 0, 0, s => s.WriteUInt64BE(0)))
                                .Add(Box.Full("stco", 0, 0, s => s.WriteUInt32BE(0)))))))
                .Add(new Box("mvex")
                    .Add(Box.Full("trex", 0, 0, s =>
                    {
                        // Track defaults stay zero because every trun sample names its own
                        // duration, size and flags. Fmp4Fragments.Read takes these zeros as
                        // defaults wherever a trun omits a field.
                        s.WriteUInt32BE(TrackId);
                        s.WriteUInt32BE(1);             // sample description index
                        s.WriteBytes(new byte[12]);     // default duration, size, flags
                    })));
        }

        /// <summary>
        /// Writes the nine matrix entries, 36 bytes, identically for mvhd and tkhd.
        /// </summary>
        private static void WriteMatrix(Stream stream)
        {
            foreach (var value in _unityMatrix)
            {
                stream.WriteUInt32BE(value);
            }
        }
    }
}
