/*
 * Two parser states for chunked HTTP bodies: reading a chunk header or chunk data.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    internal enum ChunkState
    {
        ChunkHeader,
        ChunkData
    }
}
