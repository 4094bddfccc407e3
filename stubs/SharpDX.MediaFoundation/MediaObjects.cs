// Stand-in for SharpDX.MediaFoundation (Media Foundation is Windows-only): media types, samples,
// buffers, topologies and the factory that makes them.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SharpDX.Multimedia;

namespace SharpDX.MediaFoundation
{
    public class MediaType : MediaAttributes
    {
    }

    /// <summary>
    /// A block of native memory with a maximum and a current length.
    /// </summary>
    public class MediaBuffer : ComObject
    {
        private readonly IntPtr _data;
        private readonly bool _owned;

        /// <summary>
        /// A buffer over memory that someone else holds (a COM buffer's pointer).
        /// </summary>
        public MediaBuffer(IntPtr nativePtr) : base(nativePtr)
        {
        }

        internal MediaBuffer(int maxLength) : base(IntPtr.Zero)
        {
            _data = Marshal.AllocHGlobal(maxLength);
            _owned = true;
            MaxLength = maxLength;
        }

        public int MaxLength { get; }

        public int CurrentLength { get; set; }

        /// <summary>
        /// A buffer made from a native pointer returns a zero pointer here, because only the owning
        /// constructor sets the memory.
        /// </summary>
        public IntPtr Lock(out int maxLength, out int currentLength)
        {
            maxLength = MaxLength;
            currentLength = CurrentLength;
            return _data;
        }

        public void Unlock()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (_owned)
                Marshal.FreeHGlobal(_data);
            base.Dispose(disposing);
        }
    }

    public class Sample : MediaAttributes
    {
        private readonly List<MediaBuffer> _buffers = new List<MediaBuffer>();

        public long SampleTime { get; set; }

        public long SampleDuration { get; set; }

        public int BufferCount => _buffers.Count;

        public void AddBuffer(MediaBuffer buffer) => _buffers.Add(buffer);

        public MediaBuffer GetBufferByIndex(int index) => _buffers[index];
    }

    public enum TopologyType
    {
        OutputNode = 0,
        SourceStreamNode = 1,
        TransformNode = 2,
        TeeNode = 3
    }

    public class TopologyNode : MediaAttributes
    {
        public TopologyNode(TopologyType type)
        {
            NodeType = type;
        }

        public TopologyType NodeType { get; }

        public ComObject Object { get; set; }
    }

    public class Topology : MediaAttributes
    {
        private readonly List<TopologyNode> _nodes = new List<TopologyNode>();

        public int NodeCount => _nodes.Count;

        public void AddNode(TopologyNode node) => _nodes.Add(node);
    }

    public static class MediaFactory
    {
        /// <summary>
        /// Does nothing here, unlike Media Foundation's MFStartup.
        /// </summary>
        public static void Startup(int version, int flags)
        {
        }

        public static void Shutdown()
        {
        }

        public static Sample CreateSample() => new Sample();

        /// <summary>
        /// Only minLength is used here; the media type, duration and alignment are ignored, whereas
        /// Media Foundation also sizes the buffer from them.
        /// </summary>
        public static void CreateMediaBufferFromMediaType(MediaType mediaType, long duration, int minLength, int minAlignment, out MediaBuffer buffer)
        {
            buffer = new MediaBuffer(minLength);
        }

        public static void CreateTopologyNode(TopologyType nodeType, out TopologyNode node)
        {
            node = new TopologyNode(nodeType);
        }

        /// <summary>
        /// Sets the audio attributes of the media type from the first wave format.
        /// </summary>
        public static void InitMediaTypeFromWaveFormatEx(MediaType mediaType, WaveFormat[] waveFormat, int cbBufSize)
        {
            // No subtype is set and cbBufSize is ignored, unlike Media Foundation's own call.
            var format = waveFormat[0];
            mediaType.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Audio);
            mediaType.Set(MediaTypeAttributeKeys.AudioSamplesPerSecond, format.SampleRate);
            mediaType.Set(MediaTypeAttributeKeys.AudioNumChannels, format.Channels);
            mediaType.Set(MediaTypeAttributeKeys.AudioBitsPerSample, format.BitsPerSample);
            mediaType.Set(MediaTypeAttributeKeys.AudioBlockAlignment, format.BlockAlign);
            mediaType.Set(MediaTypeAttributeKeys.AudioAvgBytesPerSecond, format.AverageBytesPerSecond);
        }
    }
}
