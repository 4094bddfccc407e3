using System;

namespace VideoOS.Mobile
{
    /// <summary>
    /// The buffer size for copying a stream of a given length: the whole stream when it is small,
    /// at most 1 MB, and at least 4 KB.
    /// </summary>
    public static class BufferSizeDeterminer
    {
        public const int MinBufferSize = 4 * 1024;
        public const int MaxBufferSize = 1024 * 1024;

        public static int GetBufferSize(long streamLength)
        {
            return (int)Math.Min(Math.Max(streamLength, MinBufferSize), MaxBufferSize);
        }
    }
}
