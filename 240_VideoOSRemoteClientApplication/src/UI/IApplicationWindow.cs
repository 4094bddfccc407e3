namespace VideoOS.RemoteClient.Application.UI
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="ApplicationWindowBase"/>.
    /// </summary>
    public interface IApplicationWindow
    {
    }
}
