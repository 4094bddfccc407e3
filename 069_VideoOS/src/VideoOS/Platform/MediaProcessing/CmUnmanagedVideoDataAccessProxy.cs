/*
 * Declares an opaque 32-byte value type; its lone long fills only eight bytes.
 */
using System.Runtime.InteropServices;

namespace VideoOS.Platform.MediaProcessing
{
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct CmUnmanagedVideoDataAccessProxy
    {
        private long _storage;
    }
}
