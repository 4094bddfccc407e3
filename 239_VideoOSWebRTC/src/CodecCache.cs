using System;
using System.Collections.Concurrent;

namespace VideoOS.WebRTC
{
    /// <summary>
    /// Codec per camera is kept in a static dictionary, so every CodecCache instance shares the
    /// same entries for the life of the process.
    /// </summary>
    public class CodecCache : ICodecCache
    {
        private static ConcurrentDictionary<System.Guid, string> VideoCodecCacheList = new();

        /// <summary>
        /// Get codec by id from cache list
        /// </summary>
        /// <returns>if codec is not present return empty string, if yes return codec param</returns>
        public string GetCodec(Guid cameraId, out string codec)
        {
            // On a miss the out parameter is set to null by TryGetValue while the return value is
            // an empty string, so callers must test the return value rather than the out value.
            if (VideoCodecCacheList.TryGetValue(cameraId, out codec) == false)
            {
                return string.Empty;
            }

            return codec;
        }

        /// <summary>
        /// Update codec
        /// </summary>
        public bool UpdateCodec(Guid cameraId, string newCodec, string oldCodec)
        {
           // Succeeds only if the key exists and its current value equals oldCodec; a concurrent
           // change or a missing key leaves the entry untouched and returns false.
           return VideoCodecCacheList.TryUpdate(cameraId, newCodec, oldCodec);
        }

        /// <summary>
        /// Add codec to cache. Will be added only if key not present, to update existing use <see cref="UpdateCodec"/>
        /// </summary>
        public void AddCodec(Guid cameraId, string Codec)
        {
            // An existing entry is kept as is; the result of TryAdd is discarded, so a caller
            // cannot tell whether its codec was stored.
            VideoCodecCacheList.TryAdd(cameraId, Codec);
        }

        /// <summary>
        /// Check if codec exits in cache
        /// </summary>
        public bool ContainsKey(Guid cameraId)
        {
            return VideoCodecCacheList.ContainsKey(cameraId);
        }
    }
}
