namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="ImageContentType"/>.
    /// </summary>
    public interface IContentTypePlugin
    {
    }
}
