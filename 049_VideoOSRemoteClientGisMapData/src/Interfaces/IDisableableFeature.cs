using System;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// Indicates whether the current feature is disabled and triggers events accordingly if it is or is not.
    /// </summary>
    public interface IDisableableFeature
    {
        /// <summary>
        /// Raised whenever IsDisabled flips, so listeners do not have to poll.
        /// </summary>
        event EventHandler IsDisabledChanged;
        bool IsDisabled { get; }
    }
}
