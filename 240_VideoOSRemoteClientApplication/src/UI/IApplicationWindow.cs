using VideoOS.RemoteClient.Application.Controllers.WindowManager;

namespace VideoOS.RemoteClient.Application.UI
{
    /// <summary>
    /// The client's windows, which their window manager initializes; implemented by <see cref="ApplicationWindowBase"/>.
    /// </summary>
    public interface IApplicationWindow
    {
        void Initialize(IRegularWindowManager windowManager);
    }
}
