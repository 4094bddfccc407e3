namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="ToolBarItemSendCameraToSmartWall"/>.
    /// </summary>
    public interface IMenuToolBarItem
    {
    }
}
