namespace VideoOS.RemoteClient.Application.Common.Permission
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="SearchTemplatePermissions"/>.
    /// </summary>
    public interface ISearchTemplatePermissions
    {
    }
}
