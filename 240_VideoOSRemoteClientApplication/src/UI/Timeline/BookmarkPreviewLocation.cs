namespace VideoOS.RemoteClient.Application.UI.Timeline
{
    /// <summary>
    /// Where a bookmark preview opens relative to the timeline.
    /// </summary>
    public enum BookmarkPreviewLocation
    {
        Below,
        Above
    }
}
