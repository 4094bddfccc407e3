namespace VideoOS.RemoteClient.Application.Common.Permission
{
    /// <summary>
    /// The overall permissions of the logged-in user; implemented by <see cref="OverallPermissions"/>.
    /// </summary>
    public interface IOverallPermissions
    {
        ISearchTemplatePermissions SearchTemplatePermissions { get; }
    }
}
