using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace NmMediaProcessing
{
    /// <summary>
    /// Native random access video decoder, laid out as an opaque 424-byte block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 424)]
    [NativeCppClass]
    public struct CmRandomAccessVideoDecoderLite
    {
        /// <summary>
        /// The field covers the first 8 bytes; Size reserves the remaining 416 bytes of the
        /// 424-byte block.
        /// </summary>
        long m_pVideoDecoder;
    }
}
