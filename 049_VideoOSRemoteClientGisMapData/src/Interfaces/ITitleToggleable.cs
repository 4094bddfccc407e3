namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A device layer whose items' titles are shown or hidden from the map layer visibility menu.
    /// </summary>
    public interface ITitleToggleable
    {
        bool IsTitleVisible { get; }

        void SetTitleVisibility(bool value, bool updateViewPoint = true);
    }
}
