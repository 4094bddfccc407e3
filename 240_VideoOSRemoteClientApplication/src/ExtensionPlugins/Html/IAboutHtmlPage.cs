namespace VideoOS.RemoteClient.Application.ExtensionPlugins.Html
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="AboutHtmlPageBase"/>.
    /// </summary>
    public interface IAboutHtmlPage
    {
    }
}
