namespace VideoOS.RemoteClient.Application.Common.Permission
{
    /// <summary>
    /// The user's rights on public search templates; implemented by <see cref="SearchTemplatePermissions"/>.
    /// </summary>
    public interface ISearchTemplatePermissions
    {
        bool ReadPublicSearch { get; }

        bool CreatePublicSearch { get; }

        bool EditPublicSearch { get; }

        bool DeletePublicSearch { get; }
    }
}
