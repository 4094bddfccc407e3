using System;
using System.Collections.Concurrent;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The security tokens of the private view groups by object id (ids compared without regard to case), as the
    /// security manager fills it from the security component and clears it when security objects change.
    /// </summary>
    internal static class PrivateViewGroupTokenCache
    {
        private static readonly ConcurrentDictionary<string, string> _tokens = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal static int Count => _tokens.Count;

        internal static void AddToCache(string objectId, string token)
        {
            _tokens[objectId] = token;
        }

        /// <summary>
        /// The token of the object's private view group; null when the object has none.
        /// </summary>
        internal static string GetPrivateViewGroupToken(string objectId)
        {
            return objectId != null && _tokens.TryGetValue(objectId, out string token) ? token : null;
        }

        internal static void Clear()
        {
            _tokens.Clear();
        }
    }
}
