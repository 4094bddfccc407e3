using VideoOS.RemoteClient.Application.Controllers.WindowManager;

namespace VideoOS.RemoteClient.Application.UI
{
    /// <summary>
    /// The client's windows, which their window manager initializes; implemented by <see cref="ApplicationWindowBase"/>.
    /// </summary>
    public interface IApplicationWindow
    {
        void Initialize(IRegularWindowManager windowManager);

        /// <summary>
        /// The window itself (its state and style are read and set by the Windows 10 title fix).
        /// </summary>
        System.Windows.Window ApplicationWindow { get; }

        /// <summary>
        /// The margin that keeps the window's content off its frame.
        /// </summary>
        System.Windows.Thickness ContentMargin { get; set; }
    }
}
