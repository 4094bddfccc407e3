/*
 * Declares an opaque 32-byte value type that exposes no members.
 */
using System.Runtime.InteropServices;

namespace VideoOS.Platform.MediaProcessing
{
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct CmUnmanagedImageConsumerProxy
    {
        private long _storage;
    }
}
