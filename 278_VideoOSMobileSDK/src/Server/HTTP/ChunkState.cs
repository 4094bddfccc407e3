/*
 * Marks whether an HTTP chunked body is at a chunk header or data.
 */
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server.HTTP
{
    enum ChunkState
    {
        ChunkHeader,
        ChunkData
    }
}
