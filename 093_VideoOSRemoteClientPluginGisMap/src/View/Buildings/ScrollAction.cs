namespace VideoOS.RemoteClient.Plugin.GisMap.View.Buildings
{
    /// <summary>
    /// How the level navigator scrolls after a snap.
    /// </summary>
    public enum ScrollAction
    {
        None,
        ScrollUp,
        ScrollDown
    }
}
