using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Extensions;

namespace VideoOS.Mobile.MP4Muxing.FMP4Parser.Boxes
{
    /// <summary>
    /// One ISO BMFF box: a four-character type, its own payload and its child boxes. Boxes read
    /// from a file keep their payload as bytes (containers are split into children); boxes that
    /// the muxer builds override <see cref="WritePayload"/>.
    /// </summary>
    public class Box
    {
        private static readonly HashSet<string> _containerTypes = new HashSet<string>
        {
            "moov", "trak", "mdia", "minf", "stbl", "mvex", "moof", "traf", "dinf", "edts", "mfra"
        };

        public Box(string type, byte[] payload = null)
        {
            Type = type;
            Payload = payload ?? new byte[0];
        }

        public string Type { get; }

        /// <summary>Payload bytes before the children (after the size and type).</summary>
        public byte[] Payload { get; set; }

        public List<Box> Children { get; } = new List<Box>();

        /// <summary>Offset of the box in the data it was read from; -1 for a built box.</summary>
        public int SourceOffset { get; private set; } = -1;

        public Box Add(Box child)
        {
            Children.Add(child);
            return this;
        }

        /// <summary>First child (depth first) of the given type, or null.</summary>
        public Box Find(string type)
        {
            foreach (var child in Children)
            {
                if (child.Type == type)
                {
                    return child;
                }
                var found = child.Find(type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        protected virtual void WritePayload(Stream stream)
        {
            stream.WriteBytes(Payload);
        }

        public void Write(Stream stream)
        {
            var body = new MemoryStream();
            WritePayload(body);
            foreach (var child in Children)
            {
                child.Write(body);
            }
            stream.WriteUInt32BE((uint)(body.Length + 8));
            stream.WriteBytes(Encoding.ASCII.GetBytes(Type));
            body.WriteTo(stream);
        }

        public byte[] ToArray()
        {
            var stream = new MemoryStream();
            Write(stream);
            return stream.ToArray();
        }

        /// <summary>A full box: its payload starts with a version byte and 24 bits of flags.</summary>
        public static Box Full(string type, byte version, uint flags, Action<Stream> writeFields)
        {
            var stream = new MemoryStream();
            stream.WriteUInt32BE(((uint)version << 24) | (flags & 0xFFFFFF));
            writeFields?.Invoke(stream);
            return new Box(type, stream.ToArray());
        }

        /// <summary>
        /// Reads the boxes standing between offset and end. Container boxes are split into their
        /// children; a size past the end throws.
        /// </summary>
        public static List<Box> Parse(byte[] data, int offset, int end)
        {
            var boxes = new List<Box>();
            while (offset + 8 <= end)
            {
                long size = data.ReadUInt32BE(offset);
                var type = Encoding.ASCII.GetString(data, offset + 4, 4);
                var header = 8;
                if (size == 1)
                {
                    size = (long)data.ReadUInt64BE(offset + 8);
                    header = 16;
                }
                else if (size == 0)
                {
                    size = end - offset;
                }
                if (size < header || offset + size > end)
                {
                    throw new InvalidDataException($"Box '{type}' at {offset} has size {size} past the end {end}");
                }

                var box = new Box(type) { SourceOffset = offset };
                var bodyStart = offset + header;
                var boxEnd = (int)(offset + size);
                if (_containerTypes.Contains(type))
                {
                    box.Children.AddRange(Parse(data, bodyStart, boxEnd));
                }
                else
                {
                    box.Payload = new byte[boxEnd - bodyStart];
                    Buffer.BlockCopy(data, bodyStart, box.Payload, 0, box.Payload.Length);
                }
                boxes.Add(box);
                offset = boxEnd;
            }
            return boxes;
        }
    }
}
