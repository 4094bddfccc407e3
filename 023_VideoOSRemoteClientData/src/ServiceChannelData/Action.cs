using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    /// <summary>
    /// Describes Action
    /// </summary>
    public enum Action
    {
        /// <summary>
        /// Unknown action
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Added
        /// </summary>
        Added,

        /// <summary>
        /// Updated
        /// </summary>
        Updated,

        /// <summary>
        /// Deleted
        /// </summary>
        Deleted,

        // Values the desktop client (240) reads in its video wall, manual recording and configuration
        // change handlers
        Invalidate,

        Deactivated,

        EnableItem,
    }
}
