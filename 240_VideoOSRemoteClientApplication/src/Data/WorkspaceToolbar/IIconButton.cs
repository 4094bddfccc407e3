namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="WorkspaceToolBarItemReloadCameraViewItems"/>.
    /// </summary>
    public interface IIconButton
    {
    }
}
