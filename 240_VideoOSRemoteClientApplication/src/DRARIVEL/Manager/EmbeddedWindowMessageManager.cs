/*
 * Embedded-window variant of the non-main message manager; it hands its window manager and window
 * FQID to the base unchanged.
 */
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager;

internal class EmbeddedWindowMessageManager : NonMainWindowMessageManagerBase<IEmbeddedWindowManager>
{
    public EmbeddedWindowMessageManager(IEmbeddedWindowManager windowManager, FQID windowFQID) : base(windowManager,
        windowFQID)
    {
    }
}
