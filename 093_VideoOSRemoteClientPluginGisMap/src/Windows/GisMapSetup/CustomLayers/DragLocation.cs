namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup.CustomLayers
{
    /// <summary>
    /// Where a dragged layer would drop relative to the list item under it.
    /// </summary>
    public enum DragLocation
    {
        None,
        Top,
        Bottom
    }
}
