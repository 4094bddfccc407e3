/*
 * Wraps native Media Foundation exports for managed code. Each private extern returns the raw
 * HRESULT, and its public wrapper passes it to Marshal.ThrowExceptionForHR. That call throws for
 * failure codes and does nothing on success, so an out value is used only after success. MFStartup
 * must run before the other calls and be balanced by MFShutdown. The created objects use the COM
 * interfaces of this namespace, and a ComStream can serve as the IStream for
 * MFCreateMFByteStreamOnStream.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace VideoOS.Mobile.VideoChannel.MediaFoundation
{
    /// <summary>
    /// The Media Foundation functions (mfplat.dll, mf.dll, mfreadwrite.dll) that the MP4 muxer
    /// calls, with failed HRESULTs thrown as exceptions. Windows only.
    /// </summary>
    public static class MFHelper
    {
        /// <summary>MF_VERSION of the Windows 7 and later SDK.</summary>
        private const uint MF_VERSION = 0x00020070;

        /// <summary>MFStartup flags: Media Foundation without its sockets (1), or all of it (0).</summary>
        public const uint MFSTARTUP_NOSOCKET = 1;

        public const uint MFSTARTUP_FULL = 0;

        /// <summary>
        /// ExactSpelling stops the marshaller from probing A- or W-suffixed names, so each entry
        /// point must match the export exactly.
        /// </summary>
        [DllImport("mfplat.dll", ExactSpelling = true, EntryPoint = "MFStartup")]
        private static extern int NativeMFStartup(uint version, uint dwFlags);

        [DllImport("mfplat.dll", ExactSpelling = true, EntryPoint = "MFShutdown")]
        private static extern int NativeMFShutdown();

        [DllImport("mfplat.dll", ExactSpelling = true, EntryPoint = "MFCreateMediaType")]
        private static extern int NativeMFCreateMediaType(out IMFMediaType ppMFType);

        [DllImport("mfplat.dll", ExactSpelling = true, EntryPoint = "MFCreateAttributes")]
        private static extern int NativeMFCreateAttributes(out IMFAttributes ppMFAttributes, uint cInitialSize);

        [DllImport("mfplat.dll", ExactSpelling = true, EntryPoint = "MFCreateMFByteStreamOnStream")]
        private static extern int NativeMFCreateMFByteStreamOnStream(IStream pStream, out IMFByteStream ppByteStream);

        [DllImport("mfplat.dll", ExactSpelling = true, EntryPoint = "MFCreateSample")]
        private static extern int NativeMFCreateSample(out IMFSample ppIMFSample);

        [DllImport("mfplat.dll", ExactSpelling = true, EntryPoint = "MFCreateMemoryBuffer")]
        private static extern int NativeMFCreateMemoryBuffer(uint cbMaxLength, out IMFMediaBuffer ppBuffer);

        [DllImport("mfplat.dll", ExactSpelling = true, EntryPoint = "MFAverageTimePerFrameToFrameRate")]
        private static extern int NativeMFAverageTimePerFrameToFrameRate(ulong unAverageTimePerFrame, out uint punNumerator, out uint punDenominator);

        [DllImport("mf.dll", ExactSpelling = true, EntryPoint = "MFCreateMPEG4MediaSink")]
        private static extern int NativeMFCreateMPEG4MediaSink(IMFByteStream pIByteStream, IMFMediaType pVideoMediaType, IMFMediaType pAudioMediaType, out IMFMediaSink ppIMediaSink);

        [DllImport("mf.dll", ExactSpelling = true, EntryPoint = "MFCreateFMPEG4MediaSink")]
        private static extern int NativeMFCreateFMPEG4MediaSink(IMFByteStream pIByteStream, IMFMediaType pVideoMediaType, IMFMediaType pAudioMediaType, out IMFMediaSink ppIMediaSink);

        [DllImport("mfreadwrite.dll", ExactSpelling = true, EntryPoint = "MFCreateSinkWriterFromMediaSink")]
        private static extern int NativeMFCreateSinkWriterFromMediaSink(IMFMediaSink pMediaSink, IMFAttributes pAttributes, out IMFSinkWriter ppSinkWriter);

        /// <param name="flags">MFSTARTUP_NOSOCKET (1) or MFSTARTUP_FULL (0)</param>
        public static void MFStartup(uint flags) => Marshal.ThrowExceptionForHR(NativeMFStartup(MF_VERSION, flags));

        /// <summary>
        /// Balances MFStartup; each successful startup needs one shutdown.
        /// </summary>
        public static void MFShutdown() => Marshal.ThrowExceptionForHR(NativeMFShutdown());

        /// <summary>
        /// The new media type has no attributes. Callers set the major type, subtype and format
        /// through the IMFAttributes setters.
        /// </summary>
        public static IMFMediaType MFCreateMediaType()
        {
            Marshal.ThrowExceptionForHR(NativeMFCreateMediaType(out var mediaType));
            return mediaType;
        }

        /// <summary>
        /// initialSize is only the starting capacity; the store grows as items are added.
        /// </summary>
        public static void MFCreateAttributes(out IMFAttributes attributes, uint initialSize)
        {
            Marshal.ThrowExceptionForHR(NativeMFCreateAttributes(out attributes, initialSize));
        }

        /// <summary>
        /// The byte stream reads and writes through the given IStream. The managed stream behind a
        /// ComStream therefore receives what the sink writes.
        /// </summary>
        public static void MFCreateMFByteStreamOnStream(IStream stream, out IMFByteStream byteStream)
        {
            Marshal.ThrowExceptionForHR(NativeMFCreateMFByteStreamOnStream(stream, out byteStream));
        }

        public static IMFSample MFCreateSample()
        {
            // The sample starts with no buffers, time or duration; buffers are attached with
            // AddBuffer.
            Marshal.ThrowExceptionForHR(NativeMFCreateSample(out var sample));
            return sample;
        }

        public static IMFMediaBuffer MFCreateMemoryBuffer(uint maxLength)
        {
            // The buffer's current length starts at 0 and must be set after data is copied in
            // under Lock.
            Marshal.ThrowExceptionForHR(NativeMFCreateMemoryBuffer(maxLength, out var buffer));
            return buffer;
        }

        /// <param name="averageTimePerFrame">in units of 100 ns</param>
        public static void MFAverageTimePerFrameToFrameRate(ulong averageTimePerFrame, out uint numerator, out uint denominator)
        {
            // Input is in 100 ns units, so a 40 ms frame interval is passed as 400000.
            Marshal.ThrowExceptionForHR(NativeMFAverageTimePerFrameToFrameRate(averageTimePerFrame, out numerator, out denominator));
        }

        /// <summary>An MPEG-4 sink, fragmented (fMP4) or not.</summary>
        public static IMFMediaSink MFCreateMPEG4MediaSink(IMFByteStream byteStream, IMFMediaType videoMediaType, IMFMediaType audioMediaType, bool fragmented)
        {
            IMFMediaSink sink;
            // The fragmented flag only picks which export creates the sink. Both take the same
            // byte stream and media types, and the chosen one's HRESULT is checked before the sink
            // is returned.
            Marshal.ThrowExceptionForHR(fragmented
                ? NativeMFCreateFMPEG4MediaSink(byteStream, videoMediaType, audioMediaType, out sink)
                : NativeMFCreateMPEG4MediaSink(byteStream, videoMediaType, audioMediaType, out sink));
            return sink;
        }

        public static IMFSinkWriter MFCreateSinkWriterFromMediaSink(IMFMediaSink mediaSink, IMFAttributes attributes)
        {
            Marshal.ThrowExceptionForHR(NativeMFCreateSinkWriterFromMediaSink(mediaSink, attributes, out var sinkWriter));
            return sinkWriter;
        }

        /// <summary>Two 32-bit values in one 64-bit attribute, high first (MFSetAttributeSize/Ratio).</summary>
        public static ulong Pack(uint high, uint low) => ((ulong)high << 32) | low;
    }
}
