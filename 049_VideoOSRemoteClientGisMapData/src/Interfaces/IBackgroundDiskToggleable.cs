namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A device layer whose items' background disks are shown or hidden from the map layer visibility menu.
    /// </summary>
    public interface IBackgroundDiskToggleable
    {
        bool IsBackgroundDiskVisible { get; }

        void SetBackgroundDiskVisibility(bool value, bool updateViewPoint = true);
    }
}
