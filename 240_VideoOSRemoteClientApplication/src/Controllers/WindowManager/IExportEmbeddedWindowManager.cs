using VideoOS.RemoteClient.Application.Controllers.WorkroomController;

namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
    /// <summary>
    /// The window manager of an export preview; implemented by <see cref="ExportEmbeddedWindowManager"/>.
    /// </summary>
    public interface IExportEmbeddedWindowManager
    {
        IWorkroomController WorkroomController { get; }
    }
}
