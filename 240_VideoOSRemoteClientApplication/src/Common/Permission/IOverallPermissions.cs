namespace VideoOS.RemoteClient.Application.Common.Permission
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="OverallPermissions"/>.
    /// </summary>
    public interface IOverallPermissions
    {
    }
}
