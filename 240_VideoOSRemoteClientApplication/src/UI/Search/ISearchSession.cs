namespace VideoOS.RemoteClient.Application.UI.Search
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="for"/>.
    /// </summary>
    public interface ISearchSession
    {
    }
}
