namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="ContentHolderBase"/>.
    /// </summary>
    public interface IContentHolder
    {
    }
}
