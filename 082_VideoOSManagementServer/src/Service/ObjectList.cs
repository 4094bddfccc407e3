using System;

namespace VideoOS.Management.Server.Service
{
    /// <summary>
    /// Cached List of objects
    /// </summary>
    class ObjectList
    {
        /// <summary>
        /// UTC time after which the background refresh reloads the entry. It is set to now to force
        /// an early reload.
        /// </summary>
        internal DateTime ValidUntil { get; set; }
        internal string[] AllObjects { get; set; }
    }
}
