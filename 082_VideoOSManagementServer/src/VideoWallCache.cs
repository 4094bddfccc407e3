using System;
using System.Collections.Concurrent;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The video wall that a video wall, monitor or monitor preset id belongs to, as the security manager
    /// has found it in the database (an object keeps its video wall, so an entry stays valid).
    /// </summary>
    internal static class VideoWallCache
    {
        private static readonly ConcurrentDictionary<string, string> VideoWallIds = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The video wall id of the object, or null when it is not cached.
        /// </summary>
        internal static string GetIdFromMonitorOrPreset(string objectId)
        {
            return VideoWallIds.TryGetValue(objectId, out string videoWallId) ? videoWallId : null;
        }

        internal static void AddToCache(string objectId, string videoWallId)
        {
            VideoWallIds[objectId] = videoWallId;
        }
    }
}
