/*
 * Adds a single mode-change notification to the full IBrowseController contract.
 */
using System;

namespace VideoOS.RemoteClient.Application.Controllers.BrowseController
{
    public interface IBrowseControllerForAsyncPlayback : IBrowseController
    {
        event EventHandler BrowseControllerModeChanged;
    }
}
