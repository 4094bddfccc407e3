/*
 * Main-window message manager that uses only the base behaviour, so its playback indications are
 * sent with no destination FQID.
 */
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager;

internal class MainWindowMessageManager : MessageManagerBase<IMainWindowManager>
{
    public MainWindowMessageManager(IMainWindowManager windowManager, FQID windowFQID) : base(windowManager, windowFQID)
    {
    }
}
