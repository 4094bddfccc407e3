using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using NativeProxies;

namespace NativeProxies
{
    /// <summary>
    /// Native video data access proxy, laid out as an opaque 32-byte block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct CmUnmanagedVideoDataAccessProxy
    {
        /// <summary>
        /// This 8-byte field sits at offset 0; the other 24 of the 32 bytes stay padding.
        /// </summary>
        long m_pVideoDataAccess;
    }
}
