namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="PlatformVideoControl"/>.
    /// </summary>
    public interface IPlatformVideoControl
    {
    }
}
