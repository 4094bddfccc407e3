using System;

namespace VideoOS.RemoteClient.Application.Controllers.DigitalZoomController
{
    /// <summary>
    /// Owner of the global digital zoom flag; disposal releases its application event subscription.
    /// </summary>
    public interface IGlobalDigitalZoomController : IDisposable
    {
        event EventHandler GlobalDigitalZoomEnabledChangedEvent;

        /// <summary>
        /// True if the GlobalDigitalZoomEnabled should be used.
        /// False when Digital Zoom for selected view item is set indivually.
        /// </summary>
        bool UseGlobalDigitalZoomSettings { get; }

        bool GlobalDigitalZoomEnabled { get; set; }
    }
}
