using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using NativeProxies;

namespace NativeProxies {
    /// <summary>
    /// Native image consumer proxy, laid out as an opaque 32-byte block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct CmUnmanagedImageConsumerProxy
    {
        /// <summary>
        /// The only declared field sits at offset 0 and fills 8 bytes; Size pads the remaining 24.
        /// </summary>
        long m_pImageConsumer;
    }
}
