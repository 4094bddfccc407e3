using System;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria
{
    /// <summary>
    /// Provides an interface for filter edit controls that define a <see cref="CloseRequested"/> event.
    /// </summary>
    internal interface ICloseableFilterEditControl
    {
        /// <summary>
        /// Event that is raised when something occurs that causes the current search to be cleared.
        /// </summary>
        event EventHandler CloseRequested;
    }
}
