namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="ExportEmbeddedWindowManager"/>.
    /// </summary>
    public interface IExportEmbeddedWindowManager
    {
    }
}
